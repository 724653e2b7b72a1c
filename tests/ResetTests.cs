/*
 * Walks the reset path against the shared site: entry page, secret-question challenge, then unlock
 * or a new password. Tests check the page reached, the resource texts shown and the domain file
 * afterwards. Challenge and NewPassword build on the shared SignIn helper, which brings a browser
 * session to the challenge for a given account. NewPassword answers with the seeded a1..a3 and
 * posts a password pair. Tests that change state (unlocking, removing a domain account, setting a
 * password) each use their own seeded account.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Answering the secret questions to unlock the account or set a new password, through the
    /// host; the sessions stand behind ResetEntry's licence check, as it sets them.
    /// </summary>
    [Collection("Site")]
    public class ResetTests
    {
        readonly SiteFixture m_Site;

        public ResetTests(SiteFixture site)
        {
            m_Site = site;
        }

        /// <summary>
        /// Passes straight through to the shared helper; answers may be empty when a test only
        /// inspects the challenge page.
        /// </summary>
        Browser Challenge(string userName, params string[] answers)
        {
            return SignIn.ToChallenge(m_Site, userName, answers);
        }

        Browser NewPassword(string userName, string password, string confirm)
        {
            // a1..a3 are the seeded answers for questions 1..3, so this passes the challenge for
            // any account seeded with those questions.
            Browser browser = Challenge(userName, "a1", "a2", "a3");
            browser.Click("btnContinue", "tbNewPassword", password, "tbConfirmPassword", confirm);
            return browser;
        }

        [Fact]
        public void ResetEntryOffersTheDomainAndStopsAtTheLicence()
        {
            Browser browser = new Browser(m_Site);
            Assert.Matches("value=\"EXAMPLE\" name=\"tbDomainName\"|name=\"tbDomainName\"[^>]* value=\"EXAMPLE\"", browser.Get("ResetEntry.aspx"));
            // The copied configuration holds no licences, so Continue stops at the licence check
            // before any challenge.
            browser.Click("btnContinue", "tbUserName", "answerer");
            Assert.Equal("GenericError.aspx", browser.Page);
            Assert.Contains(Sandbox.Text("GenericErrorStrings", "errBadLicenseFile"), browser.Html);
        }

        [Fact]
        public void TheChallengeAsksTheQuestionsInOrderWithFocusOnTheFirst()
        {
            string html = Challenge("answerer").Html;
            int first = html.IndexOf("What is your favourite book?");
            int second = html.IndexOf("What was the model of your first car?");
            // Exactly one of the two spellings, plain or with an encoded apostrophe, should be
            // found, so adding both indexes plus one yields the found index. For example, 500 +
            // (-1) + 1 = 500. If neither is found the sum is -1, and the assert fails.
            int third = html.IndexOf("What is your mother&#39;s maiden name?") + html.IndexOf("What is your mother's maiden name?") + 1;
            Assert.True(first > 0 && first < second && second < third, html);
            // Takes the id the page gives the first answer box, then expects the body's onload to
            // focus that id.
            string firstBox = Regex.Match(html, "name=\"rptQuestionAnswer\\$ctl00\\$tbAnswer\"[^>]* id=\"(\\w+)\"").Groups[1].Value;
            Assert.Contains("onload=\"document.all." + firstBox + ".focus();\"", html);
        }

        /// <summary>
        /// answerer stores a4, a5, a6. Changed case still passes, so answers compare ignoring case.
        /// A repeated a4 in the third row fails, and the challenge is shown again. ghost has a
        /// data-file row but no domain account, which ends in the unlock error.
        /// </summary>
        [Theory]
        [InlineData("answerer", "A4", "a5", "A6", "ResetPassword.aspx", null)]
        [InlineData("answerer", "a4", "a5", "a4", "QAChallenge.aspx", "QAChallengeStrings.txtIncorrect")]
        [InlineData("ghost", "a1", "a2", "a3", "GenericError.aspx", "GenericErrorStrings.errUnlockAccount")]
        public void TheAnswersAndTheAccountDecideWhereTheChallengeLeads(string userName, string answer1, string answer2, string answer3, string page, string text)
        {
            Browser browser = Challenge(userName, answer1, answer2, answer3);
            Assert.Equal(page, browser.Page);
            if (text != null)
            {
                // The text argument holds the resource and the key joined by a dot.
                Assert.Contains(Sandbox.Text(text.Split('.')[0], text.Split('.')[1]), browser.Html);
            }
        }

        [Fact]
        public void RightAnswersUnlockALockedOutAccount()
        {
            Browser browser = Challenge("lockedout", "a1", "a2", "a3");
            Assert.Equal("AccountUnlocked.aspx", browser.Page);
            // The unlock is read back from the domain file itself, not from the page.
            Assert.Equal("false", m_Site.Sandbox.DomainAccount("lockedout", "Locked"));
            browser.Click("btnReset");
            Assert.Equal("ResetPassword.aspx", browser.Page);
            Assert.Contains("EXAMPLE\\lockedout", browser.Html);
        }

        [Fact]
        public void ADisabledAccountIsToldUntilWhen()
        {
            Browser browser = Challenge("benched", "a1", "a2", "a3");
            Assert.Equal("UserAccountDisabled.aspx", browser.Page);
            // The seeded UTC instant is converted to local time and written with en-US's full
            // date/time pattern, which the page is expected to show.
            string until = new DateTime(2099, 1, 1, 12, 0, 0, DateTimeKind.Utc).ToLocalTime().ToString("F", new CultureInfo("en-US"));
            Assert.Contains(string.Format(Sandbox.Text("UserAccountDisabledStrings", "lblTop"), until), browser.Html);
            browser.Click("btnExit");
            Assert.Equal("Exit.aspx", browser.Page);
        }

        [Fact]
        public void APasswordCannotBeSetForAnAccountTheDomainDoesNotHold()
        {
            Browser browser = Challenge("leaver", "a1", "a2", "a3");
            XDocument domain = XDocument.Load(m_Site.Sandbox.DomainFile);
            // leaver passed the challenge while still in the domain. Removing the account only now
            // makes the password step the one that fails.
            domain.Root.Elements().Single(a => (string)a.Attribute("Name") == "leaver").Remove();
            domain.Save(m_Site.Sandbox.DomainFile);
            browser.Click("btnContinue", "tbNewPassword", "Another99", "tbConfirmPassword", "Another99");
            Assert.Equal("GenericError.aspx", browser.Page);
            Assert.Contains(Sandbox.Text("GenericErrorStrings", "errPasswordReset"), browser.Html);
        }

        [Fact]
        public void BackLeadsToResetEntry()
        {
            Browser browser = Challenge("answerer");
            browser.Click("btnBack");
            Assert.Equal("ResetEntry.aspx", browser.Page);
        }

        [Fact]
        public void AccountUnlockedExitEndsTheSession()
        {
            Browser browser = SignIn.ToReset(m_Site, "answerer");
            // AccountUnlocked.aspx is opened directly rather than reached through a challenge.
            browser.Get("AccountUnlocked.aspx");
            browser.Click("btnExit");
            Assert.Equal("Exit.aspx", browser.Page);
            // After exit the challenge page no longer names the account.
            Assert.DoesNotContain("answerer", browser.Get("QAChallenge.aspx"));
        }

        [Fact]
        public void ResetPasswordAsksForTheChallengeOfTheAccountInTheSession()
        {
            Browser browser = SignIn.ToReset(m_Site, "answerer");
            browser.Get("ResetPassword.aspx");
            // Without a passed challenge, ResetPassword redirects to the challenge.
            Assert.Equal("/QAChallenge.aspx", browser.Location);
            browser = Challenge("answerer", "a4", "a5", "a6");
            browser.Get("ResetEntry.aspx");
            // Naming member at ResetEntry after answerer passed replaces the session's account.
            // The earlier pass does not carry over, so the redirect returns.
            browser.Click("btnContinue", "tbUserName", "member");
            browser.Get("ResetPassword.aspx");
            Assert.Equal("/QAChallenge.aspx", browser.Location);
        }

        [Fact]
        public void ResetPasswordShowsTheAccountAndThePolicy()
        {
            string html = Challenge("answerer", "a4", "a5", "a6").Html;
            Assert.Contains("<b>EXAMPLE\\answerer</b>", html);
            // The policy text follows the domain file's minimum length of 8.
            Assert.Contains("A password has at least 8 characters and differs from the current one.", html);
        }

        /// <summary>
        /// The rows cover, in turn, a confirmation differing only in case, six characters under the
        /// minimum of 8, and member's current password.
        /// </summary>
        [Theory]
        [InlineData("Another99", "another99", "txtMismatch")]
        [InlineData("Short1", "Short1", "errPasswordTooShort")]
        [InlineData("Password1", "Password1", "errPasswordViolatesPolicy")]
        public void ResetPasswordRefusesAPasswordThatBreaksTheRules(string password, string confirm, string key)
        {
            Browser browser = NewPassword("member", password, confirm);
            Assert.Equal("ResetPassword.aspx", browser.Page);
            // Each message is formatted with the minimum, 8; a text without a placeholder is left
            // unchanged by string.Format.
            Assert.Contains(string.Format(Sandbox.Text("ResetPasswordStrings", key), 8), browser.Html);
            // The domain password stays as seeded after any refusal.
            Assert.Equal("Password1", m_Site.Sandbox.DomainAccount("member", "Password"));
        }

        [Fact]
        public void AGoodPasswordIsSetInTheDomain()
        {
            Browser browser = NewPassword("changer", "Another99", "Another99");
            Assert.Equal("ResetSuccessful.aspx", browser.Page);
            Assert.Contains(string.Format(Sandbox.Text("ResetSuccessfulStrings", "lblTopBody"), "EXAMPLE\\changer"), browser.Html);
            // A successful reset ends the session.
            Assert.DoesNotContain("changer", browser.Get("QAChallenge.aspx"));

            browser = new Browser(m_Site);
            browser.Get("RegistrationEntry.aspx");
            // The new password signs in, and changer is registered, so it routes to
            // UpdateRegistration.
            browser.Click("btnContinue", "tbUserName", "changer", "tbPassword", "Another99");
            Assert.Equal("UpdateRegistration.aspx", browser.Page);
        }

        /// <summary>
        /// The account pages are opened directly in a session set for member, so only their text
        /// and where their buttons lead are checked.
        /// </summary>
        [Theory]
        [InlineData("NotRegistered.aspx", "btnRegister", "RegistrationWelcome.aspx", "NotRegisteredStrings", "lblTopBody")]
        [InlineData("NotRegistered.aspx", "btnExit", "Exit.aspx", "NotRegisteredStrings", "lblTopBody")]
        [InlineData("UserAccountInactive.aspx", "btnExit", "Exit.aspx", "UserAccountInactiveStrings", "lblTop")]
        public void AccountPagesSayWhyAndLeadOn(string page, string button, string next, string resource, string key)
        {
            Browser browser = SignIn.ToReset(m_Site, "member");
            Assert.Contains(Sandbox.Text(resource, key), browser.Get(page));
            browser.Click(button);
            Assert.Equal(next, browser.Page);
        }
    }
}
