/*
 * An account record pairing a numeric Id with username, password and email strings.
 */
namespace Scheduler_Web.Models
{
    public class User
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
    }
}
