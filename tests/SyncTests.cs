/*
 * Tests the phone sync endpoints: GetnSetData exchanges record lists between the phone and the
 * site, and GetnSetSerials sends the client ids the phone still holds. Records made on the web go
 * out once with a client id of W plus their id, phone records are matched by client id, and web
 * records missing from the serials are deleted.
 */
using System.Linq;
using Xunit;

namespace Scheduler_Web.Tests
{
    public class SyncTests
    {
        /// <summary>
        /// An empty list of each kind, so a call sends nothing from the phone and only reads what
        /// the site returns.
        /// </summary>
        static readonly object NoRecords = new { Event = new object[0], Sms = new object[0], Profile = new object[0] };

        /// <summary>
        /// One record of each kind under the fixed client ids M1, M2 and M3; title fills the Event
        /// and Profile Title and the Sms SendTo, so a second call with a new title updates rather
        /// than adds.
        /// </summary>
        static object PhoneRecords(string title) => new
        {
            Event = new[] { new { Cid = "M1", Title = title, Note = "Note", Date = "2026-12-24", Time = "10:00" } },
            Sms = new[] { new { Cid = "M2", SendTo = title, Message = "Hello", Date = "2026-12-24", Time = "10:00" } },
            Profile = new[] { new { Cid = "M3", Title = title, RingingMode = "Silent", Wifi = "On", Flashlight = "Off", Date = "2026-12-24", FromTime = "09:00", ToTime = "17:00" } },
        };

        /// <summary>
        /// Maps each kind to its controller, its list-page suffix and the JSON property that holds
        /// the name the tests look for.
        /// </summary>
        static readonly (string Controller, string List, string Field)[] Kinds =
            { ("Event", "Events", "Title"), ("Sms", "Sms", "SendTo"), ("Profile", "Profiles", "Title") };

        [Fact]
        public void UnknownUserIsRefused()
        {
            var site = new Site();
            var name = Site.NewName();
            // For a name never registered, both actions answer with a plain JSON string instead of
            // an object.
            Assert.Equal("User does not exists", site.Sync("GetnSetData", name, NoRecords).GetString());
            Assert.Equal("User does not exists", site.Sync("GetnSetSerials", name, new { Event_Serial = new object[0] }).GetString());
        }

        [Fact]
        public void WebRecordsAreSentOnceWithClientIdWAndTheirId()
        {
            var site = new Site();
            var name = site.SignUpAndLogIn();
            site.Json("/Event/AddNewEvent?title=Alpha&note=Note&date=2026-12-24&time=10:00");
            site.Json("/Sms/AddNewSms?contactNo=Alpha&message=Hello&date=2026-12-24&time=10:00");
            site.Json("/Profile/AddNewProfile?title=Alpha&ringingMode=Silent&wifi=On&flashlight=Off&date=2026-12-24&from=09:00&to=17:00");

            // The answer holds event_list, sms_list and profile_list, each with the records the
            // site has not yet sent to the phone.
            var answer = site.Sync("GetnSetData", name, NoRecords);
            foreach (var (kind, listName) in new[] { (Kinds[0], "event_list"), (Kinds[1], "sms_list"), (Kinds[2], "profile_list") })
            {
                var sent = Assert.Single(answer.GetProperty(listName).EnumerateArray());
                Assert.Equal("Alpha", sent.GetProperty(kind.Field).GetString());
                // Cid is W followed by the id from the web edit link, for example W17 for
                // /Event/EditEvent/17.
                Assert.Equal("W" + Assert.Single(site.ListedIds(kind.Controller, kind.List)), sent.GetProperty("Cid").GetString());
            }

            // A second sync returns nothing, so the site remembers which records it already sent.
            answer = site.Sync("GetnSetData", name, NoRecords);
            Assert.Empty(answer.GetProperty("event_list").EnumerateArray());
            Assert.Empty(answer.GetProperty("sms_list").EnumerateArray());
            Assert.Empty(answer.GetProperty("profile_list").EnumerateArray());

            // A web edit of a synced record sends it again.
            site.Json($"/Event/UpdateEvent?id={site.ListedIds("Event", "Events")[0]}&title=Bravo&note=Note&date=2026-12-24&time=10:00");
            site.Json($"/Sms/UpdateSms?id={site.ListedIds("Sms", "Sms")[0]}&contactNo=Bravo&message=Hello&date=2026-12-24&time=10:00");
            site.Json($"/Profile/UpdateProfile?id={site.ListedIds("Profile", "Profiles")[0]}&title=Bravo&ringingMode=Silent&wifi=On&flashlight=Off&date=2026-12-24&from=09:00&to=17:00");
            // After the web updates, each record is sent once more, carrying its new name.
            answer = site.Sync("GetnSetData", name, NoRecords);
            foreach (var (kind, listName) in new[] { (Kinds[0], "event_list"), (Kinds[1], "sms_list"), (Kinds[2], "profile_list") })
                Assert.Equal("Bravo", Assert.Single(answer.GetProperty(listName).EnumerateArray()).GetProperty(kind.Field).GetString());
        }

        [Fact]
        public void PhoneRecordIsAddedThenUpdatedByItsClientId()
        {
            var site = new Site();
            var name = site.SignUpAndLogIn();
            site.Sync("GetnSetData", name, PhoneRecords("Alpha"));
            // The second sync reuses M1 to M3, so the site updates those records in place, and no
            // event comes back to the phone.
            var answer = site.Sync("GetnSetData", name, PhoneRecords("Bravo"));
            Assert.Empty(answer.GetProperty("event_list").EnumerateArray());

            foreach (var kind in Kinds)
            {
                Assert.Single(site.ListedIds(kind.Controller, kind.List));
                var page = site.Text($"/{kind.Controller}/View{kind.List}");
                Assert.Contains("Bravo", page);
                Assert.DoesNotContain("Alpha", page);
            }
        }

        [Fact]
        public void SerialsDeleteTheWebRecordsThePhoneNoLongerLists()
        {
            var site = new Site();
            var name = site.SignUpAndLogIn();
            site.Sync("GetnSetData", name, PhoneRecords("Alpha"));
            site.Json("/Event/AddNewEvent?title=Web&note=Note&date=2026-12-24&time=10:00");
            site.Json("/Sms/AddNewSms?contactNo=Web&message=Hello&date=2026-12-24&time=10:00");
            site.Json("/Profile/AddNewProfile?title=Web&ringingMode=Silent&wifi=On&flashlight=Off&date=2026-12-24&from=09:00&to=17:00");

            // The phone lists only the client ids from its own first sync and leaves out the
            // records made on the web.
            var answer = site.Sync("GetnSetSerials", name, new
            {
                Event_Serial = new[] { new { Cid = "M1" } },
                Sms_Serial = new[] { new { Cid = "M2" } },
                Profile_Serial = new[] { new { Cid = "M3" } },
            });
            // The site answers with the client ids it kept, one for each kind.
            Assert.Equal("M1", Assert.Single(answer.GetProperty("event_serial_list").EnumerateArray()).GetProperty("Cid").GetString());
            Assert.Equal("M2", Assert.Single(answer.GetProperty("sms_serial_list").EnumerateArray()).GetProperty("Cid").GetString());
            Assert.Equal("M3", Assert.Single(answer.GetProperty("profile_serial_list").EnumerateArray()).GetProperty("Cid").GetString());
            foreach (var kind in Kinds)
            {
                var page = site.Text($"/{kind.Controller}/View{kind.List}");
                // The phone records stay, and the web records that were absent from the serials
                // are gone.
                Assert.Contains("Alpha", page);
                Assert.DoesNotContain("Web", page);
            }
        }
    }
}
