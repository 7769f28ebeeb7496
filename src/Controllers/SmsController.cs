/*
 * Serves the web pages and AJAX endpoints for the logged-in user's scheduled SMS records, each
 * holding a recipient number, a message, a date and a time. It takes the user id from the session
 * credentials and works through BL_Sms. The page actions return a view or redirect to the home
 * index, and the add, delete and update actions answer with JSON. Edit, delete and update first
 * pass through ownsSms.
 */
using Scheduler_Web.Models;
using Scheduler_Web.Models.Smss;
using Scheduler_Web.Models.Utility;
using System;
using System.Web;
using System.Web.Mvc;

namespace Scheduler_Web.Controllers
{
    public class SmsController : Controller
    {
        /// <summary>
        /// A single BL_Sms serves each controller instance, and every action below goes through it.
        /// </summary>
        BL_Sms bl_sms = new BL_Sms();

        public ActionResult NewSms()
        {
            // The redirect happens only when both session keys are null.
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
        public ActionResult AddNewSms(string contactNo, string message, string date, string time)
        {
            if (Session["username"] == null && Session["password"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            // The id is looked up from the stored username and password, because the session holds
            // no user id.
            int currentUserId = UtilityClass.getLoginUserID(Session["username"].ToString(), Session["password"].ToString());

            Sm sm = new Sm();
            sm.SendTo = contactNo;
            sm.Message = message;
            sm.Date = date;
            sm.Time = time;
            sm.UserId = currentUserId;
            // New records start unsynced, so GetnSetData can return them to the mobile client and
            // then mark them synced.
            sm.Synced = false;
            int result = bl_sms.addNewSms(sm);
            return Json( result,JsonRequestBehavior.AllowGet);
        }
        public ActionResult ViewSms()
        {
            if (Session["username"] == null && Session["password"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                int currentUserId = UtilityClass.getLoginUserID(Session["username"].ToString(), Session["password"].ToString());
                return View(bl_sms.getAllSms(currentUserId));
                
            }
        }

        public JsonResult DeleteSms(int id)
        {
            // Because && short-circuits, deleteSms is reached only when ownsSms passes, and
            // otherwise the answer is false with nothing deleted.
            bool result = ownsSms(id) && bl_sms.deleteSms(id);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        public ActionResult EditSms(int id)
        {
            if (!ownsSms(id))
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                return View(bl_sms.getSms(id));
            }
        }

        public JsonResult UpdateSms(int id,string contactNo, string message, string date, string time)
        {
            // The update is attempted only for a record owned by the current user, and contactNo
            // is passed on as the record's recipient.
            bool result = ownsSms(id) && bl_sms.updateSms(id, contactNo, message, date, time);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        // True when the record exists and belongs to the logged-in user.
        private bool ownsSms(int id)
        {
            var record = bl_sms.getSms(id);
            // The null checks run before ToString and the user-id lookup, so a missing record or
            // an absent username returns false instead of throwing.
            return record != null && Session["username"] != null
                && record.UserId == UtilityClass.getLoginUserID(Session["username"].ToString(), Session["password"].ToString());
        }
    }
}
