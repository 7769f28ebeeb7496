/*
 * Carries one profile's CId so the two sides can compare which profiles exist.
 */
namespace Scheduler_Web.Models.Profile_Serial
{
    public class ProfileSerial
    {
        private string cid; 

        public string Cid
        {
            get { return cid; }
            set { cid = value; }
        }


    }
}
