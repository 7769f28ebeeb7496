/*
 * Holds only an event's Cid, so that BL_Event can delete the events that are not listed.
 */
using System.Web;

namespace Scheduler_Web.Models.Events
{
    public class EventSerial
    {
        string cid;

        public string Cid
        {
            get
            {
                return cid;
            }
            set
            {
                cid = value;
            }
        }   

    }
}
