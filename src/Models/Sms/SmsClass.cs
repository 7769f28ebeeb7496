/*
 * Carries one SMS record: a Cid, the recipient, the message text, and date and time strings.
 */
namespace Scheduler_Web.Models.Sms
{
    public class SmsClass
    {
        public string Cid { get; set; }
        public string SendTo { get; set; }
        public string Message { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
    }
}
