/*
 * Carries one event's sync fields between web and mobile: Cid, title, note, date and time, each a
 * plain string with no checks. BL_Event fills these in getEventsToSync and reads them in
 * addUpdateEventsFromMobileToWeb, where Cid picks the row to update.
 */
using System.Web;

namespace Scheduler_Web.Models.Events
{
    public class EventClass
    {
        string cid;
        string title;
        string note;
        string date;
        string time;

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
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }
        public string Note
        {
            get
            {
                return note;
            }
            set
            {
                note = value;
            }
        }
        public string Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }
        public string Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
            }
        }
    }
}
