/*
 * Serves the web pages and AJAX endpoints for the logged-in user's events, taking the identity
 * from the session and working through BL_Event. The add, delete and update actions answer with
 * JSON, and the page actions return a view or redirect to the home index. Edit, delete and update
 * all pass through ownsEvent before they touch a record.
 */
using Scheduler_Web.Models;
using Scheduler_Web.Models.Events;
using Scheduler_Web.Models.Utility;
using System;
using System.Web;
using System.Web.Mvc;

namespace Scheduler_Web.Controllers
{
    public class EventController : Controller
    {
        /// <summary>
        /// A single BL_Event serves each controller instance, and every action below reads and
        /// writes events through it.
        /// </summary>
        private BL_Event bl_event = new BL_Event();
        public ActionResult NewEvent()
        {
            // The redirect happens only when both session keys are null, and HomeController sets
            // and clears the two keys together.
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
        public ActionResult AddNewEvent(string title, string note, string date, string time)
        {   
            if (Session["username"] == null && Session["password"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            
            // The user id is not kept in the session, so it is looked up again from the stored
            // username and password on each request.
            int currentUserId = UtilityClass.getLoginUserID(Session["username"].ToString(),Session["password"].ToString());
            
            Event eventt = new Event();
            eventt.Title = title;
            eventt.Note = note;
            eventt.Date = date;
            eventt.Time = time;
            eventt.UserId = currentUserId;
            // New records start with Synced false, and GetnSetData later collects the user's
            // events to sync and then marks them synced.
            eventt.Synced = false;
            int result = bl_event.addNewEvent(eventt);
            // The integer from addNewEvent goes back to the caller unchanged, and AllowGet is
            // needed because this action answers GET.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        public ActionResult ViewEvents()
        {
            
            if (Session["username"] == null && Session["password"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                int currentUserId = UtilityClass.getLoginUserID(Session["username"].ToString(), Session["password"].ToString());
                return View(bl_event.getAllEvents(currentUserId));
            }  
        }

        public JsonResult DeleteEvent(int id)
        {
            // The && short-circuits, so deleteEvent runs only after ownsEvent passes, and a
            // missing or foreign id returns false without deleting anything.
            bool result = ownsEvent(id) && bl_event.deleteEvent(id);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        public ActionResult EditEvent(int id)
        {
            if (!ownsEvent(id))
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                return View(bl_event.getEvent(id));
            }

        }

        public JsonResult UpdateEvent(int id, string title, string note, string date, string time)
        {
            bool result = ownsEvent(id) && bl_event.updateEvent(id, title, note, date, time);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        // True when the record exists and belongs to the logged-in user.
        private bool ownsEvent(int id)
        {
            var record = bl_event.getEvent(id);
            // The null checks come before the ToString calls and the user-id lookup, so a missing
            // record or an absent username returns false rather than throwing.
            return record != null && Session["username"] != null
                && record.UserId == UtilityClass.getLoginUserID(Session["username"].ToString(), Session["password"].ToString());
        }
    }

   
}
