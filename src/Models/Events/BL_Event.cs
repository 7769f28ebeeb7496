/*
 * Manages one user's scheduler events through a single SchedulerDBEntities context per instance,
 * with the usual create, read, update and delete plus a sync exchange with a mobile client. Sync
 * keys each event by CId: events created on the web get "W" plus their database Id, and mobile
 * events keep the Cid they arrive with. Synced marks the rows still to send: updateEvent clears
 * it, getEventsToSync reads it, and the sync-update methods set it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Scheduler_Web.Models.Events
{
    public class BL_Event
    {
        /// <summary>
        /// Every method reads and saves through this one context, so entities loaded by one call
        /// stay tracked for later calls on the same instance.
        /// </summary>
        private SchedulerDBEntities entity = new SchedulerDBEntities();

        /// <summary>
        /// Returns -1 without saving when this user already has an event whose title, note, date
        /// and time all match, ignoring case; otherwise it inserts the event and returns 0.
        /// </summary>
        public int addNewEvent(Event e)
        {

            bool exist =entity.Events.Where(y => y.Title.Equals(e.Title, StringComparison.InvariantCultureIgnoreCase) && y.Note.Equals(e.Note, StringComparison.InvariantCultureIgnoreCase) && y.Date.Equals(e.Date, StringComparison.InvariantCultureIgnoreCase) && y.Time.Equals(e.Time, StringComparison.InvariantCultureIgnoreCase) && y.UserId == e.UserId).Any();

            if (exist)
            {
                return -1;
            }

            // The event is saved before its CId is set, so that its database Id exists when getId
            // looks the row up again.
            entity.Events.Add(e);
            entity.SaveChanges();

            int id = getId(e);

            if (id != -1)
            {
                // For example, an Id of 42 gives the CId "W42".
                e.CId = "W" + id;
                entity.SaveChanges();
            }


            return 0;
        }

        /// <summary>
        /// Finds the stored row that matches e on Id, title, note, date, time and user, and returns
        /// its Id.
        /// </summary>
        public int getId(Event e)
        {
            Event ev = entity.Events.Where(y => y.Id == e.Id && y.Title == e.Title && y.Note == e.Note && y.Date == e.Date && y.Time == e.Time && y.UserId == e.UserId).First();

            if (ev != null)
            {
                return ev.Id;
            }

            else
            {
                return -1;
            }
        }

        public List<Event> getAllEvents(int uId)
        {
            List<Event> list= entity.Events.Where(y => y.UserId == uId).ToList();

            return list;
        }


        //send list of cid of Events having uId
        public List<EventSerial> getCidOfAllEvents(int uId)
        {
            // Copies only the CId of each of the user's events. deleteEventsFromMobileToWeb
            // receives the same EventSerial shape.
            List<Event> list = entity.Events.Where(y => y.UserId == uId).ToList();

            List<EventSerial> list_ser = new List<EventSerial>();

            EventSerial es;
            foreach (Event e in list)
            {
                es = new EventSerial();
                es.Cid = e.CId;
                list_ser.Add(es);
            }

            return list_ser;
        }



        //send list of events not synced
        public List<EventClass> getEventsToSync(int uId)
        {
            // Filters in memory. Only rows whose Synced equals false are copied, and the copies
            // carry no Id or UserId.
            List<Event> list = entity.Events.Where(y => y.UserId == uId).ToList();

            List<EventClass> list_notSynced = new List<EventClass>();

            EventClass ec;

            foreach (Event e in list)
            {
                if (e.Synced == false)
                {
                    ec = new EventClass();
                    ec.Cid = e.CId;
                    ec.Title = e.Title;
                    ec.Note = e.Note;
                    ec.Date = e.Date;
                    ec.Time = e.Time;


                    list_notSynced.Add(ec);
                }

            }
            return list_notSynced;
        }

        //update to synced
        public void updateEventsSync(int uId)
        {
            // Sets Synced to true on each unsynced event of the user and saves after every change.
            // updateEventSynced does the same.
            List<Event> list = entity.Events.Where(y => y.UserId == uId).ToList();

            foreach (Event e in list)
            {
                if (e.Synced == false)
                {
                    e.Synced = true;
                    entity.SaveChanges();
                }
            }

        }

        public Event getEvent(int id)
        {
            Event e = entity.Events.Where(y => y.Id == id).FirstOrDefault();

            if (e != null)
            {
                return e;

            }
            return null;
        }

        public bool deleteEvent(int id)
        {

            // Returns false and changes nothing when no event has this Id.
            Event e = entity.Events.Where(y => y.Id == id).FirstOrDefault();

            if (e != null)
            {
                entity.Events.Remove(e);
                entity.SaveChanges();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears Synced so that the edit shows up in the next getEventsToSync. Returns false when
        /// the Id is unknown.
        /// </summary>
        public bool updateEvent(int id, string title, string note, string date, string time)
        {
            Event e = entity.Events.Where(y => y.Id == id).FirstOrDefault();

            if (e != null)
            {
                e.Title = title;
                e.Note = note;
                e.Date = date;
                e.Time = time;

                e.Synced = false;

                entity.SaveChanges();

                return true;
            }
            return false;
        }


        //update all to Synced
        public void updateEventSynced(int userId)
        {
            List<Event> events = entity.Events.Where(y => y.UserId == userId).ToList<Event>();

            if (events != null)
            {
                foreach (Event e in events)
                {
                    if (e.Synced == false)
                    {
                        e.Synced = true;
                        entity.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Each Cid already stored for this user updates that row, and any other Cid is inserted as
        /// a new row. Both paths set Synced to true.
        /// </summary>
        public void addUpdateEventsFromMobileToWeb(List<EventClass> list_mobile, int userId)
        {
            List<Event> events = getAllEvents(userId);

            //no events in web
            if (events ==null)
            {
                Event x;
                foreach (EventClass ec in list_mobile)
                {
                    //add
                    x = new Event();

                    x.Title = ec.Title;
                    x.Note = ec.Note;
                    x.Date = ec.Date;
                    x.Time = ec.Time;
                    x.UserId = userId;
                    x.CId = ec.Cid;
                    x.Synced = true;
                    entity.Events.Add(x);
                    entity.SaveChanges();
                }
            }
            else if (events!=null)
            {
                //events exist in web
                bool check;
                Event e;
                Event eAdd;

                foreach (EventClass x in list_mobile)
                {
                    // Matching uses only the user and the Cid, so a "W42" sent back from mobile
                    // updates the row with that CId instead of adding a copy.
                    check = entity.Events.Where(y => y.UserId == userId && y.CId == x.Cid).Any();

                    // event exists
                    if (check == true)
                    {
                        e = entity.Events.Where(y => y.UserId == userId && y.CId == x.Cid).First();

                        e.Title = x.Title;
                        e.Note = x.Note;
                        e.Date = x.Date;
                        e.Time = x.Time;
                        e.Synced = true;
                        entity.SaveChanges();
                    }

                    else
                    {
                        //add
                        eAdd = new Event();
                        eAdd.Title = x.Title;
                        eAdd.Note = x.Note;
                        eAdd.Date = x.Date;
                        eAdd.Time = x.Time;
                        eAdd.UserId = userId;
                        eAdd.CId = x.Cid;
                        eAdd.Synced = true;
                        entity.Events.Add(eAdd);
                        entity.SaveChanges();
                    }

                }
            }
        }

        /// <summary>
        /// Deletes each web event of the user whose CId is missing from the mobile list. For
        /// example, web CIds W1 and W2 with a mobile list of only W1 remove W2, and an empty list
        /// removes all of the user's events.
        /// </summary>
        public void deleteEventsFromMobileToWeb(List<EventSerial> serial_mobile, int userId)
        {
            List<Event> events = getAllEvents(userId);

            bool exist;
            foreach (Event e in events)
            {
                exist = false;
                foreach (EventSerial x in serial_mobile)
                {
                    if (e.CId == x.Cid)
                    {
                        exist = true;
                    }
                }
                if (exist == false)
                {
                    // The loop runs over the list that getAllEvents already built, so removing
                    // rows through deleteEvent does not disturb it.
                    deleteEvent(e.Id);
                }
            }


        }

    }
}
