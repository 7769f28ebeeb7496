/*
 * Sync endpoints for a mobile client, which sends its username, password and a JSON payload as
 * query parameters on each call. GetnSetData applies the client's events, SMS records and profiles
 * to the web store, collects the user's records still to be synced, marks them synced and returns
 * them. GetnSetSerials applies the client's deletions and returns the cid lists for the user's
 * records. Both stop early when the credentials resolve to -1.
 */
using Newtonsoft.Json;
using Scheduler_Web.Models.Events;
using Scheduler_Web.Models.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Scheduler_Web.Controllers
{
    public class GetAndSetController : Controller
    {
        //
        // GET: /GetAndSet/

        public ActionResult Index()
        {
            return View();
        }

        [HttpGet]
        public JsonResult GetnSetData(String username, String password, String jsonString)
        {
            // A result of -1 means the credentials match no user, and the reply is then a bare
            // JSON string instead of the usual object, so a client has to handle both shapes.
            if (UtilityClass.getLoginUserID(username, password) == -1)
            {
                return Json("User does not exists", JsonRequestBehavior.AllowGet);
            }
            // The keys in jsonString map onto the Event, Sms and Profile properties of
            // JsonDataObject, and any section the client leaves out stays null and is skipped
            // below.
            JsonDataObject mobileData = JsonConvert.DeserializeObject<JsonDataObject>(jsonString);


            BL_Event event_var = new BL_Event();
            Models.Smss.BL_Sms sms_var = new Models.Smss.BL_Sms();
            Models.Profiles.BL_Profile profile_var = new Models.Profiles.BL_Profile();

            //add records to database
            if (mobileData.Event != null)
            {
                // In this method the user id is recomputed from the credentials on every call
                // instead of being held in a local variable.
                event_var.addUpdateEventsFromMobileToWeb(mobileData.Event, UtilityClass.getLoginUserID(username, password));
            }

            if (mobileData.Sms != null)
            {
                sms_var.addUpdateSMSFromMobileToWeb(mobileData.Sms, UtilityClass.getLoginUserID(username, password));
            }

            if (mobileData.Profile != null)
            {
                profile_var.addUpdateProfileFromMobileToWeb(mobileData.Profile, UtilityClass.getLoginUserID(username, password));
            }


            //create object to be retrived for mobile app

            List<EventClass> list_of_event = event_var.getEventsToSync(UtilityClass.getLoginUserID(username, password));

            List<Models.Sms.SmsClass> list_of_sms = sms_var.getSmsToSync(UtilityClass.getLoginUserID(username, password));

            List<Models.Profilee.ProfileClass> list_of_profile = profile_var.getProfilesToSync(UtilityClass.getLoginUserID(username, password));

            // The property names of this anonymous object, event_list, sms_list and profile_list,
            // become the JSON keys the client receives.
            var dataobj = new { event_list = list_of_event, sms_list = list_of_sms, profile_list = list_of_profile };

            
            //mark records as synced
            if (list_of_event != null)
            {
                // The lists were already fetched above, so the records marked here are still in
                // this response. Marking first would change what was collected.
                event_var.updateEventsSync(UtilityClass.getLoginUserID(username, password));
            }

            if (list_of_sms != null)
            {
                sms_var.updateSmsSync(UtilityClass.getLoginUserID(username, password));
            }

            if (list_of_profile != null)
            {
                profile_var.updateProfileSync(UtilityClass.getLoginUserID(username, password));
            }


            return Json(dataobj, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult GetnSetSerials(String username, String password, String jsonString)
        {
            if (UtilityClass.getLoginUserID(username, password) == -1)
            {
                return Json("User does not exists", JsonRequestBehavior.AllowGet);
            }
            // Event_Serial, Sms_Serial and Profile_Serial in the payload carry the deletions, and
            // an absent section stays null and is skipped.
            JsonSerialObject mobileData = JsonConvert.DeserializeObject<JsonSerialObject>(jsonString);

            BL_Event event_var = new BL_Event();
            Models.Smss.BL_Sms sms_var = new Models.Smss.BL_Sms();
            Models.Profiles.BL_Profile profile_var = new Models.Profiles.BL_Profile();

            //remove event(serials) from database

            if (mobileData.Event_Serial != null)
            {
                // All three deletions are applied before the cid lists below are read, so the
                // reply reflects the state after this call's deletions.
                event_var.deleteEventsFromMobileToWeb(mobileData.Event_Serial, UtilityClass.getLoginUserID(username, password));
            }

            if (mobileData.Sms_Serial != null)
            {
                sms_var.deleteSMSFromMobileToWeb(mobileData.Sms_Serial, UtilityClass.getLoginUserID(username, password));
            }

            if (mobileData.Profile_Serial != null)
            {
                profile_var.deleteProfilesFromMobileToWeb(mobileData.Profile_Serial, UtilityClass.getLoginUserID(username, password));
            }

            List<EventSerial> list_of_cid = event_var.getCidOfAllEvents(UtilityClass.getLoginUserID(username, password));

            List<Models.Sms.SmsSerial> list_of_sms_cid = sms_var.getCidOfAllSms(UtilityClass.getLoginUserID(username, password));

            List<Models.Profile_Serial.ProfileSerial> list_of_profile_cid = profile_var.getCidOfAllProfiles(UtilityClass.getLoginUserID(username, password));

            // The keys event_serial_list, sms_serial_list and profile_serial_list name the three
            // cid lists in the JSON reply.
            var dataobj = new { event_serial_list = list_of_cid, sms_serial_list = list_of_sms_cid, profile_serial_list = list_of_profile_cid };

            return Json(dataobj, JsonRequestBehavior.AllowGet);
        }

    }
}
