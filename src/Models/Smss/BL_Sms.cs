/*
 * Stores, edits and syncs one user's scheduled SMS rows between the web database and a mobile
 * client. A row added on the web gets a client id of "W" plus its database Id. That client id is
 * the key used to match mobile lists for updates and deletions. A Synced flag tracks what the
 * mobile side still needs: web edits clear it, getSmsToSync returns only cleared rows, and
 * updateSmsSync or updateSmsSynced set it again. All methods share one context, so rows loaded by
 * one call stay tracked for later saves.
 */
using Scheduler_Web.Models.Sms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Scheduler_Web.Models.Smss
{
    using Sm = Scheduler_Web.Sm;

    public class BL_Sms
    {
        /// <summary>
        /// One context per BL_Sms instance; every method reads and saves through it, so loaded rows
        /// stay tracked for the instance's lifetime.
        /// </summary>
        SchedulerDBEntities entity = new SchedulerDBEntities();

        public int addNewSms(Sm sms)
        {
            // Duplicate check: a row for the same user with equal SendTo, Message, Date and Time,
            // compared ignoring case, blocks the insert.
            bool exists = entity.Sms.Any(y => y.SendTo.Equals(sms.SendTo, StringComparison.InvariantCultureIgnoreCase)
                && (y.Message.Equals(sms.Message, StringComparison.InvariantCultureIgnoreCase))
                && (y.Date.Equals(sms.Date, StringComparison.InvariantCultureIgnoreCase))
                && (y.Time.Equals(sms.Time, StringComparison.InvariantCultureIgnoreCase))
                && y.UserId == sms.UserId);
            
            if (exists)
            {
                // -1 means a duplicate was found and nothing was saved; 0 means the row was added.
                return -1;
            }
            entity.Sms.Add(sms);
            entity.SaveChanges();
            // The first save stores the row. The matching row's Id then forms the client id, e.g.
            // Id 42 gives CId "W42", and the second save writes it.
            int smsId = getId(sms);
            if(smsId != -1)
            {
                sms.CId = "W" + smsId;
                entity.SaveChanges();
            }
            return 0;
        }

        public int getId(Sm sms)
        {
            // Matches on Id and every content field, so it finds the row just saved by addNewSms.
            var data = entity.Sms.First(y => y.Id == sms.Id
                        && y.SendTo == sms.SendTo
                        && y.Message == sms.Message
                        && y.Date == sms.Date
                        && y.Time == sms.Time
                        && y.UserId == sms.UserId);

            if (data != null)
            {
                return data.Id;
            }
            return -1;
        }

        public List<Sm> getAllSms(int uId)
        {
            return entity.Sms.Where(y => y.UserId == uId).ToList();
        }

        /// <summary>
        /// Returns only the client ids of the user's rows, one SmsSerial per row, in the order the
        /// query yields them.
        /// </summary>
        public List<SmsSerial> getCidOfAllSms(int uId)
        {
            List<Sm> allSms = entity.Sms.Where(y => y.UserId == uId).ToList();

            List<SmsSerial> serial_list = new List<SmsSerial>();
            SmsSerial serial;
            foreach (Sm sms in allSms)
            {
                serial = new SmsSerial();
                serial.Cid = sms.CId;
                serial_list.Add(serial);
            }

            return serial_list;
        }

        public List<SmsClass> getSmsToSync(int uId)
        {
            List<Sm> allSms = entity.Sms.Where(y => y.UserId == uId).ToList();

            List<SmsClass> sms_list = new List<SmsClass>();
            SmsClass sms;
            foreach (Sm s in allSms)
            {
                // Only rows whose Synced flag is false, that is, added or edited on the web since
                // they were last marked synced, go into the list for the mobile side.
                if (s.Synced == false)
                {
                    sms = new SmsClass();
                    sms.Cid = s.CId;
                    sms.SendTo = s.SendTo;
                    sms.Message = s.Message;
                    sms.Date = s.Date;
                    sms.Time = s.Time;
                    sms_list.Add(sms);
                }
            }
            return sms_list;
        }

        /// <summary>
        /// Sets Synced on each unsynced row of the user, saving after every row, so those rows drop
        /// out of the next getSmsToSync result.
        /// </summary>
        public void updateSmsSync(int uId)
        {
            List<Sm> allSms = entity.Sms.Where(y => y.UserId == uId).ToList();

            foreach (Sm s in allSms)
            {
                if (s.Synced == false)
                {
                    s.Synced = true;
                    entity.SaveChanges();
                }
            }
        }

        public Sm getSms(int id)
        {
            // Returns the row with this Id, or null if none exists.
            var data = entity.Sms.FirstOrDefault(y => y.Id == id);
            if (data != null)
            {
                return data;
            }
            return null;
        }

        /// <summary>
        /// Returns false without saving when no row has this Id.
        /// </summary>
        public bool deleteSms(int id)
        {
            var data = entity.Sms.FirstOrDefault(y => y.Id == id);
            if (data != null)
            {
                entity.Sms.Remove(data);
                entity.SaveChanges();
                return true;
            }
            return false;
        }

        public bool updateSms(int id, string contactNo, string message, string date, string time)
        {
            var data = entity.Sms.FirstOrDefault(y => y.Id == id);
            if (data != null)
            {
                data.SendTo = contactNo;
                data.Message = message;
                data.Date = date;
                data.Time = time;
                // Clearing Synced puts the edited row back into the getSmsToSync list.
                data.Synced = false;
                entity.SaveChanges();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same effect as updateSmsSync: each unsynced row of the user is flagged synced and saved
        /// one at a time.
        /// </summary>
        public void updateSmsSynced(int userId)
        {
            var data = entity.Sms.Where(y => y.UserId == userId).ToList();
            if (data != null)
            {
                foreach (Sm s in data)
                {
                    if(s.Synced == false)
                    {
                        s.Synced = true;
                        entity.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Merges the mobile list into the user's rows. Each entry is matched by UserId and CId; a
        /// matching row takes the mobile values, otherwise a new row is inserted with the mobile
        /// CId.
        /// </summary>
        public void addUpdateSMSFromMobileToWeb(List<SmsClass> list_mobile, int userId)
        {
            List<Sm> allSms = getAllSms(userId);

            if(allSms == null)
            {
                foreach(SmsClass sms in list_mobile)
                {
                    Sm s = new Sm();
                    s.SendTo = sms.SendTo;
                    s.Message = sms.Message;
                    s.Date = sms.Date;
                    s.Time = sms.Time;
                    s.UserId = userId;
                    s.CId = sms.Cid;
                    // Rows taken from the mobile side are stored as synced, so getSmsToSync does
                    // not send them back.
                    s.Synced = true;
                    entity.Sms.Add(s);
                    entity.SaveChanges();
                }
            }
            else if(allSms != null)
            {
                foreach (SmsClass sms in list_mobile)
                {
                    // The lookup uses only the client id, so a mobile entry overwrites whatever
                    // content the web row had.
                    bool exists = entity.Sms.Any(y => y.UserId == userId && y.CId == sms.Cid);
                    if (exists)
                    {
                        Sm s = entity.Sms.First(y => y.UserId == userId && y.CId == sms.Cid);
                        s.SendTo = sms.SendTo;
                        s.Message = sms.Message;
                        s.Date = sms.Date;
                        s.Time = sms.Time;
                        s.Synced = true;
                        entity.SaveChanges();
                    }
                    else
                    {
                        Sm s = new Sm();
                        s.SendTo = sms.SendTo;
                        s.Message = sms.Message;
                        s.Date = sms.Date;
                        s.Time = sms.Time;
                        s.UserId = userId;
                        s.CId = sms.Cid;
                        s.Synced = true;
                        entity.Sms.Add(s);
                        entity.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every web row of the user whose CId is absent from the mobile list. For example,
        /// web rows W1 and W2 with mobile serials [W1] remove W2, and an empty mobile list removes
        /// all the user's rows.
        /// </summary>
        public void deleteSMSFromMobileToWeb(List<SmsSerial> serial_mobile, int userId)
        {
            List<Sm> list_web = getAllSms(userId);
            bool found = false;
            foreach (Sm sms_web in list_web)
            {
                found = false;
                foreach(SmsSerial serial in serial_mobile)
                {
                    if(sms_web.CId == serial.Cid)
                    {
                        found = true;
                    }
                }
                if (found == false)
                {
                    // deleteSms saves after each removal, so rows deleted before a failure stay
                    // deleted.
                    deleteSms(sms_web.Id);
                }
            }
        }
    }
}
