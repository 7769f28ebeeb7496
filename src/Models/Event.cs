/*
 * A scheduled event record: title, note, date and time held as strings, an optional owning user
 * id, a CId string and a nullable sync flag.
 */
using System;

namespace Scheduler_Web.Models
{
    public class Event
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Note { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public Nullable<int> UserId { get; set; }
        public string CId { get; set; }
        public Nullable<bool> Synced { get; set; }
    }
}
