/*
 * Checks the pages a visitor reaches without signing in, against the host that SiteFixture starts.
 * They cover the frames and their language, the links from the start and information pages, the
 * redirects for missing or timed sessions, and the about box. xUnit makes a new SiteTests for each
 * test, so each test gets a new Browser with an empty cookie jar while sharing the one host and
 * sandbox. Tests that change the sandbox's data file put it back in a finally block, since every
 * later test reads the same file.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The pages that need no sign-in, through the host.
    /// </summary>
    [Collection("Site")]
    public class SiteTests
    {
        readonly SiteFixture m_Site;
        readonly Browser m_Browser;

        public SiteTests(SiteFixture site)
        {
            m_Site = site;
            m_Browser = new Browser(site);
        }

        [Fact]
        public void TheStartPageLeadsToTheContainerWhichFramesTheTarget()
        {
            // The root page sends the browser on to the container with GettingStarted as target.
            // The redirect text is checked in the HTML rather than followed.
            Assert.Contains("url=PasswordResetContainer.aspx?Target=GettingStarted", m_Browser.Get(""));
            string html = m_Browser.Get("PasswordResetContainer.aspx?Target=Register");
            // The regex accepts the hidden field's id either before or after its value, so the
            // assertion holds whichever attribute comes first.
            Assert.Matches("id=\"hfTitle\"[^>]*value=\"Example Company Password Self-Service\"|value=\"Example Company Password Self-Service\"[^>]*id=\"hfTitle\"", html);
            Assert.Contains("value=\"mailto:helpdesk@example.com\"", html);
            Assert.Contains("src=\"TopFrame.aspx\"", html);
            Assert.Contains("src=\"LeftFrame.aspx\"", html);
            // The container passes its Target on to the bottom frame's URL.
            Assert.Contains("src=\"BottomFrame.aspx?Target=Register\"", html);
        }

        [Theory]
        [InlineData("de-DE,de;q=0.8", "TopFrame-de-DE.htm")]
        [InlineData("pt-BR", "TopFrame-pt-BR.htm")]
        [InlineData("es", "TopFrame-es-ES.htm")]
        [InlineData("fr-CA", "TopFrame-fr-FR.htm")]
        [InlineData("en-GB", "TopFrame.htm")]
        [InlineData("ja-JP", "TopFrame.htm")]
        [InlineData(null, "TopFrame.htm")]
        public void TheTopFrameFollowsTheBrowsersLanguage(string language, string page)
        {
            // Get does not follow, so Location holds the static page chosen. A matching region is
            // used directly, and a language alone or another region maps to one region (es to
            // es-ES, fr-CA to fr-FR). Anything else, or no header at all when language is null,
            // falls back to TopFrame.htm.
            m_Browser.Get("TopFrame.aspx", language);
            Assert.Equal("/" + page, m_Browser.Location);
            // The chosen file must exist and carry a heading.
            Assert.Contains("<h1>", m_Browser.Get(page));
        }

        [Fact]
        public void TheLeftFrameListsTheAnnouncementsOrSaysThereAreNone()
        {
            // With the data file unchanged, the frame shows the no-announcements text.
            Assert.Contains(Sandbox.Text("LeftFrameStrings", "txtNoAnnouncements"), m_Browser.Get("LeftFrame.aspx"));
            string data = File.ReadAllText(m_Site.Sandbox.DataFile);
            try
            {
                // Inserts one announcement as the last child of the PasswordReset root. The second
                // request to the same page must then show it in place of the no-announcements
                // text.
                File.WriteAllText(m_Site.Sandbox.DataFile, data.Replace("</PasswordReset>",
                    "<Announcement><Title>Maintenance</Title><Text>The service stops on Sunday.</Text></Announcement></PasswordReset>"));
                string html = m_Browser.Get("LeftFrame.aspx");
                Assert.Contains("Maintenance", html);
                Assert.Contains("The service stops on Sunday.", html);
                Assert.DoesNotContain(Sandbox.Text("LeftFrameStrings", "txtNoAnnouncements"), html);
            }
            finally
            {
                File.WriteAllText(m_Site.Sandbox.DataFile, data);
            }
        }

        [Theory]
        [InlineData("ResetPassword", "ResetEntry.aspx")]
        [InlineData("Register", "RegistrationWelcome.aspx")]
        [InlineData("UpdateRegistration", "UpdateRegistrationEntry.aspx")]
        [InlineData("GettingStarted", "GettingStarted.aspx")]
        public void TheBottomFrameShowsTheTargetsPage(string target, string page)
        {
            // The bottom frame embeds the target's page. That page is then loaded on its own and
            // must not show an error page.
            Assert.Contains("src=\"" + page + "\"", m_Browser.Get("BottomFrame.aspx?Target=" + target));
            Assert.DoesNotContain("Server Error", m_Browser.Get(page));
        }

        [Theory]
        [InlineData("ibtnRegister.x", "RegistrationWelcome.aspx")]
        [InlineData("ibtnResetPassword.x", "ResetEntry.aspx")]
        [InlineData("ibtnUpdateRegistration.x", "UpdateRegistrationEntry.aspx")]
        public void GettingStartedLeadsToEachJob(string button, string page)
        {
            // The registration body text shows that GettingStarted itself rendered before an image
            // button is clicked. Click then follows the redirect, so Page names the job's first
            // page.
            Assert.Contains(Sandbox.Text("GettingStartedStrings", "lblRegistrationBody"), m_Browser.Get("GettingStarted.aspx"));
            m_Browser.Click(button);
            Assert.Equal(page, m_Browser.Page);
        }

        [Theory]
        [InlineData("SessionExpired.aspx", "btnReset", "ResetEntry.aspx")]
        [InlineData("SessionExpired.aspx", "btnRegister", "RegistrationWelcome.aspx")]
        [InlineData("SessionTimedOut.aspx", "btnReset", "ResetEntry.aspx")]
        [InlineData("SessionTimedOut.aspx", "btnRegister", "RegistrationWelcome.aspx")]
        [InlineData("Exit.aspx", "btnReset", "ResetEntry.aspx")]
        [InlineData("Exit.aspx", "btnRegister", "RegistrationWelcome.aspx")]
        public void InformationPagesLeadOn(string page, string button, string next)
        {
            // Each information page offers the same two buttons, and the redirect after the click
            // is followed.
            m_Browser.Get(page);
            m_Browser.Click(button);
            Assert.Equal(next, m_Browser.Page);
        }

        [Theory]
        [InlineData("QAChallenge.aspx")]
        [InlineData("UserAccountDisabled.aspx")]
        [InlineData("Register.aspx")]
        [InlineData("UpdateRegistration.aspx")]
        [InlineData("ResetPassword.aspx")]
        public void PagesOfASignedInUserSendASessionWithoutOneToSessionExpired(string page)
        {
            // The new Browser has no session, and Get leaves the redirect unfollowed so its target
            // can be read.
            m_Browser.Get(page);
            Assert.Equal("/SessionExpired.aspx", m_Browser.Location);
        }

        [Fact]
        public void ExitClosesTheBrowserInThePage()
        {
            string html = m_Browser.Get("Exit.aspx");
            Assert.Contains("function CloseBrowser()", html);
            // The button must carry its name before its onclick handler, which calls the script
            // defined on the page.
            Assert.Matches("name=\"btnCloseBrowser\"[^>]*onclick=\"CloseBrowser\\(\\);", html);
        }

        [Theory]
        [InlineData("Register.aspx", true)]
        [InlineData("UpdateRegistration.aspx", true)]
        [InlineData("AccountUnlocked.aspx", true)]
        [InlineData("ResetPassword.aspx", false)]
        public void TimedPagesGoToSessionTimedOutWhenTheirViewHasATimeOut(string page, bool timed)
        {
            // Reaches the pages through ResetEntry and three challenge answers. ResetPassword
            // expects no timer because the fixture set its view's time-out to 0.
            Browser browser = SignIn.ToChallenge(m_Site, "member", "a1", "a2", "a3");
            string html = browser.Get(page);
            // Decoding first lets the check match the script whether or not the page escapes its
            // quotes.
            Assert.Equal(timed, System.Web.HttpUtility.HtmlDecode(html).Contains("onload=\"window.setTimeout(function() { window.location.href = 'SessionTimedOut.aspx'; }, "));
        }

        [Fact]
        public void TheAboutBoxShowsVersionLicencesAndTitle()
        {
            string html = m_Browser.Get("WebForm1.aspx");
            // The product-name text is a format string filled with the version 1.0.0.0.
            Assert.Contains(string.Format(Sandbox.Text("AboutStrings", "lblProductName"), "1.0.0.0"), html);
            // Counts accounts whose IsActive is "true" and that have at least one QuestionAnswer
            // row with their Id. For example, three active accounts of which two have answers give
            // 2, and this count and 0 fill the licence text.
            int active = m_Site.Sandbox.Rows("UserAccount").Count(a => (string)a.Element("IsActive") == "true"
                && m_Site.Sandbox.Rows("QuestionAnswer").Any(q => (string)q.Element("UserAccountId") == (string)a.Element("Id")));
            Assert.Contains(string.Format(Sandbox.Text("AboutStrings", "lblLicensesUsed"), active, 0), html);
            Assert.Contains(Sandbox.Text("AboutStrings", "lblCopyrightText"), html);
            Assert.Contains(Sandbox.Text("AboutStrings", "lblTrademark"), html);
            // The title may have whitespace round it.
            Assert.Matches("<title>\\s*" + Sandbox.Text("AboutStrings", "title") + "\\s*</title>", html);
        }
    }
}
