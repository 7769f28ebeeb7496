/*
 * Handles sign-up, login and logout for the web pages. A successful login stores the username and
 * password in the session, and the other controllers read those two keys to decide whether to
 * redirect and to look up the user id. Logout clears them.
 */
using Scheduler_Web.Models;
using Scheduler_Web.Models.Home;
using System;
using System.Web;
using System.Web.Mvc;

namespace Scheduler_Web.Controllers
{
    public class HomeController : Controller
    {
        private BL_Home bl_home = new BL_Home();
        public ActionResult Index()
        {
           
            return View();
        }

        public ActionResult SignUp()
        {
            return View();
        }

        public ActionResult Home()
        {
            if (Session["username"] == null && Session["password"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
               return View();  
            }
        }

        [HttpPost]
        public JsonResult Register(string uname, string pass, string email)
        {
            User user = new User();
            bool result = false;
            user.Username = uname;
            user.Password = pass;
            user.Email = email;

            // When validateUser returns true, nothing is stored and the answer is true. Only when
            // it returns false is the user added, and the answer is then false.
            if (bl_home.validateUser(user))
            {
                result = true;          
            }
            else
            {
                bl_home.addUser(user);
                result = false;
            }

            return Json(result, JsonRequestBehavior.AllowGet);


        }

        [HttpPost]
        public JsonResult VerifytoLogin(string uname, string pass)
        {
            User user = new User();
            bool result = false;
            user.Username = uname;
            user.Password = pass;

            if (bl_home.validateUser(user))
            {
                // Both keys are set together here, and the other controllers test them and pass
                // them to getLoginUserID.
                Session["username"] = uname;
                Session["password"] = pass;

                result = true;
            }
            else
            {
                
                result = false;
            }

            return Json(result, JsonRequestBehavior.AllowGet);


        }

        public ActionResult Logout()
        {
            // Clearing the whole session removes both keys, so the guarded pages redirect to Index
            // afterwards.
            Session.Clear();
            return RedirectToAction("Index");
        }


    }
}
