/*
 * Serves the web pages and AJAX endpoints for the logged-in user's profiles, which hold a title,
 * ringing mode, wifi and flashlight settings, and a date with from and to values. The user id
 * comes from the session credentials, and all reads and writes go through BL_Profile. The page
 * actions return a view or redirect to the home index, and the add, delete and update actions
 * answer with JSON. Edit, delete and update first check ownership through ownsProfile.
 */
using Scheduler_Web.Models;
using Scheduler_Web.Models.Profiles;
using Scheduler_Web.Models.Utility;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Scheduler_Web.Controllers
{
    public class ProfileController : Controller
    {

        /// <summary>
        /// A single BL_Profile serves each controller instance, and every action here uses it.
        /// </summary>
        BL_Profile bl_profile = new BL_Profile();
        public ActionResult NewProfile()
        {
            // The redirect happens only when both session keys are null, and login and logout set
            // and clear them together.
            if (Session["username"] == null && Session["password"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                return View();
            }



        }

        [HttpGet]
        public ActionResult AddNewProfile(string title, string ringingMode, string wifi, string flashlight, string date,
                    string from, string to)
        {
            if (Session["username"] == null && Session["password"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            // The user id is resolved again from the session credentials on each request, because
            // only the username and password are stored.
            int currentUserId = UtilityClass.getLoginUserID(Session["username"].ToString(), Session["password"].ToString());

            Profile prof = new Profile();
            prof.Title = title;
            prof.RingingMode = ringingMode;
            prof.Wifi = wifi;
            prof.Flashlight = flashlight;
            prof.Date = date;
            prof.From = from;
            prof.To = to;
            prof.UserId = currentUserId;
            // New profiles start unsynced, so the next GetnSetData call can pick them up and then
            // mark them synced.
            prof.Synced = false;
            int result = bl_profile.addNewProfile(prof);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        public ActionResult ViewProfiles()
        {
            if (Session["username"] == null && Session["password"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                int currentUserId = UtilityClass.getLoginUserID(Session["username"].ToString(), Session["password"].ToString());
                return View(bl_profile.getAllProfiles(currentUserId));
            }
        }

        public JsonResult DeleteProfile(int id)
        {
            // Because && short-circuits, deleteProfile is called only for an existing profile
            // owned by the current user, and otherwise the answer is false.
            bool result = ownsProfile(id) && bl_profile.deleteProfile(id);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        public ActionResult EditProfile(int id)
        {
            // A missing id or another user's profile sends the browser to the home index instead
            // of showing the edit form.
            if (!ownsProfile(id))
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                return View(bl_profile.getProfile(id));
            }

        }

        public JsonResult UpdateProfile(int id, string title, string ringingMode, string wifi, string flashlight, string date,
                    string from, string to)
        {
            // The update runs only after ownsProfile passes, and every field is passed on as the
            // raw string received from the request.
            bool result = ownsProfile(id) && bl_profile.updateProfile(id, title, ringingMode, wifi, flashlight, date, from, to);
            return Json(result, JsonRequestBehavior.AllowGet);
        }       

        // True when the record exists and belongs to the logged-in user.
        private bool ownsProfile(int id)
        {
            var record = bl_profile.getProfile(id);
            // Checking for a null record and a null username first keeps the later ToString and id
            // lookup from running on missing values, so those cases return false.
            return record != null && Session["username"] != null
                && record.UserId == UtilityClass.getLoginUserID(Session["username"].ToString(), Session["password"].ToString());
        }
    }
}
