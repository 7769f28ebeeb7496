/*
 * Carries one profile in the flat string form exchanged with the phone: getProfilesToSync fills it
 * from stored rows and addUpdateProfileFromMobileToWeb copies it back into them. It has no Id,
 * user or sync flag, so Cid is the only field that links it to a stored row, and the stored From
 * and To travel as FromTime and ToTime.
 */
namespace Scheduler_Web.Models.Profilee
{
    public class ProfileClass
    {
        private string cid;
        private string title;
        private string ringingMode;
        private string wifi;
        private string flashlight;
        private string date;

        private string fromTime;
        private string toTime;

        public string Cid
        {
            get { return cid; }
            set { cid = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string RingingMode
        {
            get { return ringingMode; }
            set { ringingMode = value; }
        }

        public string Wifi
        {
            get { return wifi; }
            set { wifi = value; }
        }

        public string Flashlight
        {
            get { return flashlight; }
            set { flashlight = value; }
        }

        public string Date
        {
            get { return date; }
            set { date = value; }
        }



        public string FromTime
        {
            get { return fromTime; }
            set { fromTime = value; }
        }

        public string ToTime
        {
            get { return toTime; }
            set { toTime = value; }
        }


    }


}
