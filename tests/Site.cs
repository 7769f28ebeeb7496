/*
 * Each instance acts as one browser session: its cookies carry the login between calls, redirects
 * are left unfollowed so tests can see them, and Text, Json and Post fail the test unless the
 * answer is 200.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Scheduler_Web.Tests
{
    /// <summary>A browser's session with the running site, whose address SITE_URL gives.</summary>
    public class Site
    {
        static readonly string Address = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";

        /// <summary>
        /// With AllowAutoRedirect off, AssertRedirectsToLogin sees the Found status and its
        /// Location itself, not the page it points to.
        /// </summary>
        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
        {
            BaseAddress = new Uri(Address)
        };

        /// <summary>
        /// The N format gives 32 hex digits with no dashes, so each call yields a fresh name.
        /// </summary>
        public static string NewName() => "user" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Blocks on the async call through Result and, unlike Text and Json, leaves the status
        /// unchecked.
        /// </summary>
        public HttpResponseMessage Get(string path) => client.GetAsync(path).Result;

        public string Text(string path) => Body(Get(path));

        public JsonElement Json(string path) => JsonDocument.Parse(Text(path)).RootElement;

        public JsonElement Post(string path, string form) =>
            JsonDocument.Parse(Body(client.PostAsync(path, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result)).RootElement;

        static string Body(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Signs a new user up and logs in; returns the user's name (the password is "pw").</summary>
        public string SignUpAndLogIn()
        {
            var name = NewName();
            // Register answers false for a name not yet taken; then VerifytoLogin answers true and
            // leaves the login in this client's cookies.
            Assert.False(Post("/Home/Register", $"uname={name}&pass=pw&email={name}@example.com").GetBoolean());
            Assert.True(Post("/Home/VerifytoLogin", $"uname={name}&pass=pw").GetBoolean());
            return name;
        }

        /// <summary>The ids in the edit links of a list page, one for each record listed.</summary>
        public int[] ListedIds(string controller, string list) =>
            Regex.Matches(Text($"/{controller}/View{list}"), $"/{controller}/Edit{controller}/(\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();

        /// <summary>
        /// Calls a GetAndSet action with the credentials and data in the query string; the password
        /// is always pw, as SignUpAndLogIn sets it, and the JSON is escaped so it travels as one
        /// parameter.
        /// </summary>
        public JsonElement Sync(string action, string user, object data) =>
            Json($"/GetAndSet/{action}?username={user}&password=pw&jsonString={Uri.EscapeDataString(JsonSerializer.Serialize(data))}");

        public void AssertRedirectsToLogin(string path)
        {
            var response = Get(path);
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Equal("/", response.Headers.Location.OriginalString); // Home/Index, the route's default
        }
    }
}
