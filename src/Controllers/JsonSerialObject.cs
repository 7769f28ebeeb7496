/*
 * Holds the payload that GetnSetSerials deserializes: per-type lists of serial entries handed to
 * the delete methods of BL_Event, BL_Sms and BL_Profile. A null list makes that type skip its
 * delete.
 */
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;
using Scheduler_Web.Models;
using Scheduler_Web.Models.Events;

namespace Scheduler_Web.Controllers
{
    public class JsonSerialObject
    {
        private List<EventSerial> event_serial;

        /// <summary>
        /// The client must use property names such as Event_Serial as JSON keys, because that is
        /// how they bind here.
        /// </summary>
        public List<EventSerial> Event_Serial
        {
            get { return event_serial; }
            set { event_serial = value; }
        }

        private List<Models.Sms.SmsSerial> sms_serial;

        public List<Models.Sms.SmsSerial> Sms_Serial
        {
            get { return sms_serial; }
            set { sms_serial = value; }
        }

        private List<Models.Profile_Serial.ProfileSerial> profile_serial;

        public List<Models.Profile_Serial.ProfileSerial> Profile_Serial
        {
            get { return profile_serial; }
            set { profile_serial = value; }
        }
    }
}
