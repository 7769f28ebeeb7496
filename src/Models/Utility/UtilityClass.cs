/*
 * Returns the Id of the first user whose username and password both match, or -1 when none does,
 * and disposes its database context afterward.
 */
using System.Linq;

namespace Scheduler_Web.Models.Utility
{
    public class UtilityClass
    {
        public static int getLoginUserID(string username, string password)
        {
            using (SchedulerDBEntities entity = new SchedulerDBEntities())
            {
                User user = entity.Users.FirstOrDefault(y => y.Username == username && y.Password == password);
                return user == null ? -1 : user.Id;
            }
        }
    }
}
