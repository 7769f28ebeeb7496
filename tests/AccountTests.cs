/*
 * Tests sign-up, login, logout and access control over HTTP against the running site, each with
 * fresh Site sessions that keep their own cookies. Pages and record actions must redirect
 * anonymous visitors to the root, and login needs a POST with the right password.
 */
using System.Net;
using Xunit;

namespace Scheduler_Web.Tests
{
    public class AccountTests
    {
        [Fact]
        public void PagesRedirectToLoginWithoutSession()
        {
            var site = new Site();
            foreach (var page in new[] { "/Home/Home", "/Event/NewEvent", "/Event/ViewEvents", "/Event/EditEvent/1",
                                         "/Sms/NewSms", "/Sms/ViewSms", "/Sms/EditSms/1",
                                         "/Profile/NewProfile", "/Profile/ViewProfiles", "/Profile/EditProfile/1",
                                         "/Event/AddNewEvent?title=A", "/Sms/AddNewSms?contactNo=A", "/Profile/AddNewProfile?title=A" })
                site.AssertRedirectsToLogin(page);
        }

        [Fact]
        public void SignUpLogInReachesHomeAndLogOutEndsTheSession()
        {
            var site = new Site();
            Assert.Contains("Register", site.Text("/Home/SignUp"));
            Assert.Contains("VerifytoLogin", site.Text("/Home/Index"));
            site.SignUpAndLogIn();
            Assert.Contains("/Event/NewEvent", site.Text("/Home/Home"));

            // Logout answers with a redirect rather than a page, and afterwards Home/Home sends
            // the same session back to login.
            Assert.Equal(HttpStatusCode.Found, site.Get("/Home/Logout").StatusCode);
            site.AssertRedirectsToLogin("/Home/Home");
        }

        [Fact]
        public void RegisteringAnExistingUserAgainAnswersTrue()
        {
            var site = new Site();
            var name = site.SignUpAndLogIn();
            // Register answers true for a name that is already taken, while Site.SignUpAndLogIn
            // expects false for a new one.
            Assert.True(site.Post("/Home/Register", $"uname={name}&pass=pw&email=other@example.com").GetBoolean());
        }

        [Fact]
        public void WrongPasswordOrPasswordInTheUrlDoesNotLogIn()
        {
            var site = new Site();
            var name = site.SignUpAndLogIn();
            var other = new Site();
            Assert.False(other.Post("/Home/VerifytoLogin", $"uname={name}&pass=wrong").GetBoolean());
            // A GET to VerifytoLogin is not found, so credentials in the query string cannot log
            // in, and the session stays anonymous.
            Assert.Equal(HttpStatusCode.NotFound, other.Get($"/Home/VerifytoLogin?uname={name}&pass=pw").StatusCode);
            other.AssertRedirectsToLogin("/Home/Home");
        }
    }
}
