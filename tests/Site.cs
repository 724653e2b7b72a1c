/*
 * Starts the site once for a test collection and gives tests a scripted browser to drive it.
 * SiteFixture copies the site into a Sandbox, edits its web.config, launches the start script on
 * two free loopback ports and polls Exit.aspx until the host answers. xUnit shares that one
 * instance with every class in the "Site" collection and disposes it at the end. Browser keeps
 * cookies across calls and remembers the last response's URL and HTML, so Click must come after a
 * Get or Click whose HTML holds the form. SignIn chains these calls to reach the reset and
 * challenge steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The built site copied to a sandbox, served through ./start on free ports.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Owned by the fixture and disposed in Dispose only after the host has been stopped.
        /// </summary>
        public readonly Sandbox Sandbox = new Sandbox(true);
        public readonly string Address;
        readonly Process m_Host;

        public SiteFixture()
        {
            // ResetPassword's view gets no time-out here, so both branches of the navigator show.
            string config = System.IO.Path.Combine(Sandbox.Site, "web.config");
            // If the exact attribute text is not present, Replace does nothing and the file is
            // written back unchanged.
            System.IO.File.WriteAllText(config, System.IO.File.ReadAllText(config).Replace("Name=\"ResetPassword\" TimeOut=\"300\"", "Name=\"ResetPassword\" TimeOut=\"0\""));
            int port = FreePort();
            Address = "http://127.0.0.1:" + port + "/";
            // The script runs from the sandbox root and takes the HTTP port as its argument.
            // SITE_DIR and a second free port for FASTCGI_PORT go in through the environment,
            // which needs UseShellExecute off.
            ProcessStartInfo start = new ProcessStartInfo("bash", "start " + port) { WorkingDirectory = Sandbox.Root, UseShellExecute = false };
            start.EnvironmentVariables["SITE_DIR"] = Sandbox.Site;
            start.EnvironmentVariables["FASTCGI_PORT"] = FreePort().ToString();
            m_Host = Process.Start(start);
            // Polls once a second until Exit.aspx returns its CloseBrowser script. A failed
            // request is swallowed for the first 120 attempts (about two minutes) and rethrown
            // after that, which fails the fixture.
            for (int i = 0; ; ++i)
            {
                try
                {
                    if (new Browser(this).Get("Exit.aspx").Contains("CloseBrowser"))
                    {
                        break;
                    }
                }
                catch (Exception) when (i < 120)
                {
                }
                Thread.Sleep(1000);
            }
        }

        public void Dispose()
        {
            // Sends SIGTERM through the kill command and waits up to 20 seconds for the host to
            // exit. Only then does it dispose the sandbox the host was serving.
            Process.Start("kill", "-TERM " + m_Host.Id).WaitForExit();
            m_Host.WaitForExit(20000);
            Sandbox.Dispose();
        }

        static int FreePort()
        {
            // Binding to port 0 lets the OS pick an unused loopback port, which is read back and
            // released so the host can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// Ties the fixture to the "Site" collection. xUnit builds one SiteFixture for all test classes
    /// marked [Collection("Site")], runs them one after another and disposes the fixture when they
    /// are done.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// Drives the pages as a browser does: keeps the session cookie, posts a form back with its
    /// fields and the clicked button, and follows redirects.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// Redirects are not followed automatically, so Send can either record a Location or follow
        /// it itself. The shared cookie container keeps the session between calls.
        /// </summary>
        readonly HttpClient m_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) };
        /// <summary>
        /// Url and Html describe the last response. Click reads its form from Html, and relative
        /// pages resolve against Url.
        /// </summary>
        public Uri Url;
        public string Html;

        public Browser(SiteFixture site)
        {
            Url = new Uri(site.Address);
        }

        public string Get(string page, string language = null)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, new Uri(Url, page));
            if (language != null)
            {
                request.Headers.Add("Accept-Language", language);
            }
            return Send(request, false);
        }

        /// <summary>
        /// Posts the form back as a browser would with the field values given (by the end of their
        /// names), clicking the named button; then follows the redirect's Location.
        /// </summary>
        public string Click(string button, params string[] fieldsAndValues)
        {
            // Builds the post from the last page: every input except submit and image buttons,
            // keyed by name, with an empty string when it has no value. An input without a name
            // would give a null key, which Dictionary rejects.
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input [^>]*>"))
            {
                string type = Attribute(input.Value, "type");
                if (type != "submit" && type != "image")
                {
                    form[Attribute(input.Value, "name")] = Attribute(input.Value, "value") ?? "";
                }
            }
            foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // An option counts as chosen only when selected="selected" comes directly before
                // value. Otherwise the first value attribute in the select is posted, as a browser
                // posts the first option.
                Match selected = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                form[select.Groups[1].Value] = selected.Success ? selected.Groups[1].Value : Regex.Match(select.Groups[2].Value, "value=\"([^\"]*)\"").Groups[1].Value;
            }
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
            {
                // Each given name must match exactly one field, either by full name or by the part
                // after a $; e.g. tbUserName matches x$tbUserName. Single throws when none or
                // several match, so only fields already on the page can be set.
                form[form.Keys.Single(name => name == fieldsAndValues[i] || name.EndsWith("$" + fieldsAndValues[i]))] = fieldsAndValues[i + 1];
            }
            // An image button named like ibtnRegister.x is posted with click coordinates under
            // both .x and .y. Any other button is posted with its name and a dummy value.
            if (button.EndsWith(".x"))
            {
                form[button] = "1";
                form[button.Replace(".x", ".y")] = "1";
            }
            else
            {
                form[button] = "x";
            }
            // The first form's action is HTML-decoded, so &amp; in a query string becomes &, and
            // is then resolved against the current URL.
            string action = HttpUtility.HtmlDecode(Regex.Match(Html, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value);
            return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(Url, action)) { Content = new FormUrlEncodedContent(form) }, true);
        }

        string Send(HttpRequestMessage request, bool follow)
        {
            // Blocks on the async calls so the tests stay synchronous.
            HttpResponseMessage response = m_Client.SendAsync(request).Result;
            // Url is set before any redirect is followed, so after following it ends on the final
            // page.
            Url = request.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            // With follow set, the redirect is fetched as a GET through Get, which records
            // Location and checks the status for the final page instead.
            if (follow && response.Headers.Location != null)
            {
                return Get(response.Headers.Location.ToString());
            }
            // Location keeps only the path: a relative or an absolute redirect to
            // SessionExpired.aspx both give /SessionExpired.aspx. It is null when there was no
            // redirect.
            Location = response.Headers.Location == null ? null : new Uri(Url, response.Headers.Location).AbsolutePath;
            // Any 5xx response fails the test with the page's HTML as the message.
            Assert.True((int)response.StatusCode < 500, Html);
            return Html;
        }

        /// <summary>
        /// Set by the last response that was not followed, so after Click it describes the page the
        /// redirect reached.
        /// </summary>
        public string Location;

        public string Page
        {
            get { return Url.AbsolutePath.TrimStart('/'); }
        }

        static string Attribute(string tag, string name)
        {
            // Needs a space before the attribute and double quotes round its value. The value is
            // HTML-decoded, and null means the attribute is absent.
            Match match = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
        }
    }

    /// <summary>
    /// Sessions that stand behind the licence check, set as ResetEntry sets them.
    /// </summary>
    public static class SignIn
    {
        /// <summary>
        /// Fills the user name on ResetEntry and clicks Continue. The browser is left holding that
        /// session on whatever page the redirect reaches.
        /// </summary>
        public static Browser ToReset(SiteFixture site, string userName)
        {
            Browser browser = new Browser(site);
            browser.Get("ResetEntry.aspx");
            browser.Click("btnContinue", "tbUserName", userName);
            return browser;
        }

        public static Browser ToChallenge(SiteFixture site, string userName, params string[] answers)
        {
            Browser browser = ToReset(site, userName);
            browser.Get("QAChallenge.aspx");
            // answers must be empty or hold at least three entries. The first three fill the three
            // challenge rows, any further ones are ignored, and one or two throw
            // IndexOutOfRangeException.
            if (answers.Length > 0)
            {
                browser.Click("btnContinue", "ctl00$tbAnswer", answers[0], "ctl01$tbAnswer", answers[1], "ctl02$tbAnswer", answers[2]);
            }
            return browser;
        }
    }
}
