/*
 * Keeps a user's profiles in the SchedulerDBEntities store and exchanges them with the phone,
 * matching rows by CId. Profiles added on the web get a CId of "W" plus their Id, while rows
 * arriving from the phone keep the CId they come with. A sync pass reads unsynced rows as
 * ProfileClass through getProfilesToSync, and a separate call to updateProfileSync or
 * updateProfileSynced then flags them synced; an edit on the web clears the flag again. Uploads
 * from the phone go through addUpdateProfileFromMobileToWeb for inserts and edits and
 * deleteProfilesFromMobileToWeb for removals, all on one shared context.
 */
using Scheduler_Web.Models.Profilee;
using Scheduler_Web.Models.Profile_Serial;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Scheduler_Web.Models.Profiles
{
    public class BL_Profile
    {
        /// <summary>
        /// One context per BL_Profile instance; every method reads and saves through it, so rows
        /// loaded by one call stay tracked for the next, and each SaveChanges writes all pending
        /// changes on it.
        /// </summary>
        SchedulerDBEntities entity = new SchedulerDBEntities();

        public int addNewProfile(Profile profile) 
        {
            // A profile counts as a duplicate only when the same user already has one whose every
            // field matches, ignoring case; e.g. title "Work" against a stored "work" with all
            // else equal returns -1 and nothing is saved.
            bool any = entity.Profiles.Where(y => 
                                     y.Title.Equals(profile.Title, StringComparison.InvariantCultureIgnoreCase) && 
                                     y.RingingMode.Equals(profile.RingingMode, StringComparison.InvariantCultureIgnoreCase) &&
                                     y.Wifi.Equals(profile.Wifi, StringComparison.InvariantCultureIgnoreCase) &&
                                     y.Flashlight.Equals(profile.Flashlight, StringComparison.InvariantCultureIgnoreCase) &&
                                     y.Date.Equals(profile.Date, StringComparison.InvariantCultureIgnoreCase) &&
                                     y.From.Equals(profile.From, StringComparison.InvariantCultureIgnoreCase) &&
                                     y.To.Equals(profile.To, StringComparison.InvariantCultureIgnoreCase) && 
                                     y.UserId == profile.UserId
                ).Any();
         
            if (any) { 
                return -1; // Profile already exists.
            }
            else
            {
                entity.Profiles.Add(profile);
                // Saved first so the row is stored before getId looks it up; the CId is built from
                // that Id and so needs a second save.
                entity.SaveChanges(); 

                // Client Identifier.
                int pId = getId(profile);

                if (pId != -1)
                {
                    // e.g. Id 42 gives CId "W42".
                    profile.CId = "W" + pId;
                    entity.SaveChanges();
                }

                return 0; // Profile added successfully.

            }
        }

        public int getId(Profile profile) 
        { 
            // Matches on Id plus every field with exact comparison, so it finds the row
            // addNewProfile has just saved.
            Profile p = entity.Profiles.Where(
                    y => y.Id == profile.Id &&
                        y.Title == profile.Title && 
                        y.RingingMode == profile.RingingMode &&
                        y.Wifi == profile.Wifi &&
                        y.Flashlight == profile.Flashlight &&
                        y.Date == profile.Date &&
                        y.From == profile.From &&
                        y.To == profile.To && 
                        y.UserId == profile.UserId).First(); 
            
            if(p != null)
            {
                return p.Id;
            }

            return -1;
        }

        public List<Profile> getAllProfiles(int uId)
        {
            return entity.Profiles.Where(y => y.UserId == uId).ToList();
        }

        //getCids for one to one synchronisity on profiles...
        public List<ProfileSerial> getCidOfAllProfiles(int uId)
        {
            // One ProfileSerial per profile of the user, in query order; the list is empty when
            // the user has none.
            List<Profile> all_profiles = entity.Profiles.Where(y => y.UserId == uId ).ToList();

            List<ProfileSerial> cids = new List<ProfileSerial>();



            foreach (var profile in all_profiles)
            {
                ProfileSerial profileSerial = new ProfileSerial();
                profileSerial.Cid = profile.CId;
                cids.Add(profileSerial); 
            }

            return cids;
        }


        /// <summary>
        /// Only reads: the Synced flags stay false until updateProfileSync or updateProfileSynced
        /// runs, so calling this twice in a row returns the same profiles.
        /// </summary>
        public List<ProfileClass> getProfilesToSync(int uId)
        {
            List<Profile> all_profiles = entity.Profiles.Where(y => y.UserId == uId).ToList();
            List<ProfileClass> toSync = new List<ProfileClass>();



            foreach (var profile in all_profiles)
            {
                if (profile.Synced == false)
                {

                    ProfileClass toSyncProfile = new ProfileClass();
                    toSyncProfile.Cid = profile.CId;
                    toSyncProfile.Title = profile.Title;
                    toSyncProfile.RingingMode = profile.RingingMode;
                    toSyncProfile.Wifi = profile.Wifi;
                    toSyncProfile.Flashlight = profile.Flashlight;
                    toSyncProfile.Date = profile.Date;
                    toSyncProfile.FromTime = profile.From;
                    toSyncProfile.ToTime = profile.To;
                    toSync.Add(toSyncProfile); 

                }

            }

           
            return toSync;
        }

        
        /// <summary>
        /// Sets Synced to true on each unsynced profile of the user, saving once per changed row; a
        /// user with no unsynced rows gets no save.
        /// </summary>
        public void updateProfileSync(int uId)
        {
            List<Profile> all_profiles = entity.Profiles.Where(y => y.UserId == uId).ToList();
           
            foreach (var profile in all_profiles)
            {
                if (profile.Synced == false)
                {

                    //do synced column changing to true..... 

                    profile.Synced = true;

                    entity.SaveChanges();

                }

            }

        }

        public Profile getProfile(int id)
        { 
            // Gives null when no profile has this Id.
            Profile profile = entity.Profiles.Where(y => y.Id == id).FirstOrDefault(); 
            if(profile != null)
            {
                return profile;
            } 

            return null;
        }

        
        /// <summary>
        /// Returns false without saving when no row has that Id; deleteProfilesFromMobileToWeb
        /// removes rows through here one at a time.
        /// </summary>
        public bool deleteProfile(int id)
        {
            Profile profile = entity.Profiles.Where(y => y.Id == id).FirstOrDefault();

           

            if (profile != null)
            {
                entity.Profiles.Remove(profile);
                entity.SaveChanges();

               

                return true;
            }
            else
            {
                return false;
            }

        }


        /// <summary>
        /// Overwrites every field of the profile and marks it unsynced, so the phone gets the
        /// edit; leaves CId as it is; returns false when the Id is not found.
        /// </summary>
        public bool updateProfile(int id, string title, string ringingMode, string wifi, string flashlight, string date, string from, string to)
        {
            Profile profile =  entity.Profiles.Where(y => y.Id == id).FirstOrDefault();

            if (profile != null)
            {
                profile.Title = title; 
                profile.RingingMode = ringingMode; 
                profile.Wifi = wifi; 
                profile.Flashlight = flashlight; 
                profile.Date = date; 
                profile.From = from; 
                profile.To = to; 
                profile.Synced = false;

                entity.SaveChanges();
                return true;
            }
            else
            {
                return false;
            }

        }


        /// <summary>
        /// Flags the user's unsynced profiles the same way updateProfileSync does.
        /// </summary>
        public void updateProfileSynced(int userId) {
            
            List<Profile> profiles = entity.Profiles.Where(y => y.UserId == userId).ToList();


            if (profiles != null)
            {
                foreach (var profile in profiles)
                {
                    if (profile.Synced == false)
                    {

                        //do synced column changing to true..... 

                        profile.Synced = true;

                        entity.SaveChanges();

                    }

                }

            }  
        }

        /// <summary>
        /// CId is the only key deciding between update and insert; the other fields never do. Every
        /// row written here is marked synced, so getProfilesToSync does not send it back to the
        /// phone.
        /// </summary>
        public void addUpdateProfileFromMobileToWeb(List<ProfileClass> list_mobile, int userId)
        {
            //cases:
            //1-not existing C_id either because it's just a new one, or because it was deleted in the web (either synced or not), 
            //2-existing c_id which might get updated if not synced  
            
            List<Profile> list_web = getAllProfiles(userId);

            if (list_web == null)
            {
                //if the list was empty i'm sure all case 1
                foreach (var mob in list_mobile)
                {
                    Profile p = new Profile();
                    p.Title = mob.Title;
                    p.RingingMode = mob.RingingMode;
                    p.Wifi = mob.Wifi;
                    p.Flashlight = mob.Flashlight;
                    p.Date = mob.Date;
                    p.From = mob.FromTime; 
                    p.To = mob.ToTime;

                    p.UserId = userId;
                    p.CId = mob.Cid;
                    p.Synced = true;

                    entity.Profiles.Add(p);
                    entity.SaveChanges();

                }

            }
            else if (list_web != null)
            {
                foreach (var mob in list_mobile)
                {   
                    // Looks for a row of this user with the phone's CId; e.g. "W42" sent back by
                    // the phone overwrites that row's fields, while a CId the user has no row for
                    // inserts a new one.
                    if (entity.Profiles.Where(y => y.UserId == userId && y.CId == mob.Cid).Any())
                    {
                        //if exists a c_id, just update the profile .... changes syncd to true as well..... 

                        Profile m = entity.Profiles.Where(y => y.UserId == userId && y.CId == mob.Cid).First();

                        m.Title = mob.Title;
                        m.RingingMode = mob.RingingMode;
                        m.Wifi = mob.Wifi;
                        m.Flashlight = mob.Flashlight;
                        m.Date = mob.Date;
                        m.From = mob.FromTime;
                        m.To = mob.ToTime;
                        m.Synced = true;

                        // Saved per item, so a failure part way through leaves the earlier items
                        // stored.
                        entity.SaveChanges();
                    }
                    else
                    {
                        //else... we have to add it as a new profile as c-id didn't match to be updated
                        Profile p = new Profile();
                        p.Title = mob.Title;
                        p.RingingMode = mob.RingingMode;
                        p.Wifi = mob.Wifi;
                        p.Flashlight = mob.Flashlight;
                        p.Date = mob.Date;
                        p.From = mob.FromTime;
                        p.To = mob.ToTime;

                        p.UserId = userId;
                        // The phone's CId is kept as it is, unlike addNewProfile, which builds one
                        // from the Id.
                        p.CId = mob.Cid;
                        p.Synced = true;

                        entity.Profiles.Add(p);
                        entity.SaveChanges();


                    }
                }
            }

        }


        //new deletion check on Profiles
        public void deleteProfilesFromMobileToWeb(List<ProfileSerial> serial_mobile, int userId )
        {
            //cases:
            //1-we have an extra c-id, so the profile needs to be deleted..
            //2-everything's fine.
            
            //what we have in the /profilesTable
            List<Profile> list_web = getAllProfiles(userId);

            // Any web row whose CId is absent from the phone's list is deleted, including rows
            // added on the web that the phone has not yet received; e.g. web W1, W2, W3 against
            // phone W1, W3 deletes W2, and an empty phone list deletes every profile of the user.
            foreach (var web in list_web)
            {
                //assuming there's no deleted c-id
                bool foundCid = false;

                //what we just received from the phone with the just changed cids.. 
                foreach (var serial in serial_mobile)
                {

                    // A row with a null CId matches only a null Cid from the phone.
                    if (web.CId == serial.Cid)
                    {
                        foundCid = true;
                    } 
                }

                if (!foundCid)
                {
                    deleteProfile(web.Id);
                }
                 
            }
        }




    }
}
