/*
 * Plain data shape for a profile: text fields for its settings and its date and time span, with
 * UserId and Synced nullable so either can be unset.
 */
using System;
using System.Web;

namespace Scheduler_Web.Models
{
    public class Profile
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string RingingMode { get; set; }
        public string Wifi { get; set; }
        public string Flashlight { get; set; }
        public string Date { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public Nullable<int> UserId { get; set; }
        public string CId { get; set; }
        public Nullable<bool> Synced { get; set; }
    }
}
