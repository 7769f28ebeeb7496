/*
 * Drives the Event, Sms and Profile controllers through the same add, list, edit, update and
 * delete steps from the Records table, whose format string puts a record's name into one field.
 * Records are counted and located by the edit links on each list page, and each test signs up new
 * users so their lists start empty.
 */
using System.Collections.Generic;
using Xunit;

namespace Scheduler_Web.Tests
{
    public class RecordTests
    {
        // Controller, the suffix of its list action, and the fields of AddNew/Update with {0} in one of them.
        public static IEnumerable<object[]> Records => new[]
        {
            new object[] { "Event", "Events", "title={0}&note=Note&date=2026-12-24&time=10:00" },
            new object[] { "Sms", "Sms", "contactNo={0}&message=Hello&date=2026-12-24&time=10:00" },
            new object[] { "Profile", "Profiles", "title={0}&ringingMode=Silent&wifi=On&flashlight=Off&date=2026-12-24&from=09:00&to=17:00" },
        };

        [Theory]
        [MemberData(nameof(Records))]
        public void AddListEditAndDelete(string controller, string list, string fields)
        {
            var site = new Site();
            site.SignUpAndLogIn();
            Assert.Contains("AddNew" + controller, site.Text($"/{controller}/New{controller}"));

            // AddNew answers 0 on success; the name fills whichever field holds {0}, for example
            // title=Alpha for Event.
            Assert.Equal(0, site.Json($"/{controller}/AddNew{controller}?" + string.Format(fields, "Alpha")).GetInt32());
            // Exactly one edit link must appear, and its id is reused below for the edit, update
            // and delete calls.
            var id = Assert.Single(site.ListedIds(controller, list));
            Assert.Contains("Alpha", site.Text($"/{controller}/View{list}"));
            // The edit form must prefill the stored name as an input value.
            Assert.Contains("value=\"Alpha\"", site.Text($"/{controller}/Edit{controller}/{id}"));

            // Update takes the id plus the full field set and answers true; the list must then
            // show Bravo and no trace of Alpha.
            Assert.True(site.Json($"/{controller}/Update{controller}?id={id}&" + string.Format(fields, "Bravo")).GetBoolean());
            var page = site.Text($"/{controller}/View{list}");
            Assert.Contains("Bravo", page);
            Assert.DoesNotContain("Alpha", page);

            Assert.True(site.Json($"/{controller}/Delete{controller}?id={id}").GetBoolean());
            Assert.Empty(site.ListedIds(controller, list));
        }

        [Fact]
        public void SameRecordIgnoringCaseIsRefusedButAddedForAnotherUser()
        {
            var site = new Site();
            site.SignUpAndLogIn();
            var other = new Site();
            other.SignUpAndLogIn();
            foreach (var record in Records)
            {
                string controller = (string)record[0], list = (string)record[1], fields = (string)record[2];
                Assert.Equal(0, site.Json($"/{controller}/AddNew{controller}?" + string.Format(fields, "Alpha")).GetInt32());
                // The same name differing only in case is refused with -1 and adds nothing.
                Assert.Equal(-1, site.Json($"/{controller}/AddNew{controller}?" + string.Format(fields, "ALPHA")).GetInt32());
                Assert.Single(site.ListedIds(controller, list));

                // A second user may add the identical record, so the duplicate check is made per
                // user.
                Assert.Equal(0, other.Json($"/{controller}/AddNew{controller}?" + string.Format(fields, "Alpha")).GetInt32());
                Assert.Single(other.ListedIds(controller, list));
            }
        }

        [Fact]
        public void OnlyTheOwnerEditsUpdatesOrDeletesARecord()
        {
            var owner = new Site();
            owner.SignUpAndLogIn();
            var other = new Site();
            other.SignUpAndLogIn();
            var anonymous = new Site();
            foreach (var record in Records)
            {
                string controller = (string)record[0], list = (string)record[1], fields = (string)record[2];
                owner.Json($"/{controller}/AddNew{controller}?" + string.Format(fields, "Alpha"));
                var id = Assert.Single(owner.ListedIds(controller, list));

                // Another logged-in user who opens the owner's edit page is redirected to login.
                other.AssertRedirectsToLogin($"/{controller}/Edit{controller}/{id}");
                foreach (var site in new[] { other, anonymous })
                {
                    // Both the other user and the anonymous session get false from update and
                    // delete, not a redirect, since Json insists on a 200 answer.
                    Assert.False(site.Json($"/{controller}/Update{controller}?id={id}&" + string.Format(fields, "Bravo")).GetBoolean());
                    Assert.False(site.Json($"/{controller}/Delete{controller}?id={id}").GetBoolean());
                }
                // The owner still sees the same single record under its old name.
                Assert.Equal(id, Assert.Single(owner.ListedIds(controller, list)));
                Assert.Contains("Alpha", owner.Text($"/{controller}/View{list}"));
            }
        }
    }
}
