/*
 * Holds the payload that GetnSetData deserializes: three optional lists of events, SMS records and
 * profiles, each left null when its key is absent from the JSON.
 */
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;
using Scheduler_Web.Models;
using Scheduler_Web.Models.Events;

namespace Scheduler_Web.Controllers
{
    public class JsonDataObject
    {
        private List<EventClass> eventt;

        /// <summary>
        /// The client must use the property name Event as the JSON key for this list.
        /// </summary>
        public List<EventClass> Event
        {
            get { return eventt; }
            set { eventt = value; }
        }

        private List<Models.Sms.SmsClass> sms;

        public List<Models.Sms.SmsClass> Sms
        {
            get { return sms; }
            set { sms = value; }
        }

        private List<Models.Profilee.ProfileClass> profile;

        public List<Models.Profilee.ProfileClass> Profile
        {
            get { return profile; }
            set { profile = value; }
        }

      
    }
}
