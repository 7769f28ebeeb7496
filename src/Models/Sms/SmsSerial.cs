/*
 * Holds one SMS client id, for lists exchanged with the mobile side.
 */
using System.Web;

namespace Scheduler_Web.Models.Sms
{
    public class SmsSerial
    {
        private string cid;

        public string Cid { get => cid; set => cid = value; }
    }
}
