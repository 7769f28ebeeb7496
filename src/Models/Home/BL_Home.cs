/*
 * Checks logins against the Users table and adds new users through one SchedulerDBEntities context
 * per instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Scheduler_Web.Models.Home
{
    public class BL_Home
    {
        private SchedulerDBEntities entity = new SchedulerDBEntities();

        public bool validateUser(User u)
        {
            // The result is true when any stored user has exactly this username and password, and
            // false when none does.
            List<User> list = entity.Users.Where(y => y.Username==u.Username && y.Password==u.Password).ToList<User>();

            foreach (User x in list)
            {
                if (x.Username == u.Username && x.Password == u.Password)
                {
                    return true;
                }
            }
            return false;
        }

        public void addUser(User u)
        {
            entity.Users.Add(u);
            entity.SaveChanges();
        }
    }
}
