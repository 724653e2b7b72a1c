/*
 * Drives the registration pages through a browser against the shared site fixture. Each test signs
 * in from one of the entry pages, posts the question-and-answer form, and checks the page reached
 * and the rows left in the sandbox data file. SignIn opens a fresh browser for each call, so every
 * flow starts without a session. Rows builds the three-row form post, and Answers and EmailAddress
 * read the data file back to show what a save actually stored. Expected texts come from the site's
 * resource files, so the assertions follow the wording the pages use.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Signing in to register or to change a registration, and saving it, through the host.
    /// </summary>
    [Collection("Site")]
    public class RegistrationTests
    {
        /// <summary>
        /// Shared host from the "Site" collection fixture. Every test in the collection sees the
        /// same site and sandbox, so a save made by one test persists for the others.
        /// </summary>
        readonly SiteFixture m_Site;

        public RegistrationTests(SiteFixture site)
        {
            m_Site = site;
        }

        /// <summary>
        /// Loads the chosen entry page and presses Continue with the domain, user name and
        /// password, then returns the browser on whatever page the site routed to. For example,
        /// SignIn("RegistrationEntry", "newbie") ends on Register.aspx, because newbie has a domain
        /// account but no data-file row. The defaults are the seeded domain password and domain.
        /// </summary>
        Browser SignIn(string entry, string userName, string password = "Password1", string domain = "EXAMPLE")
        {
            Browser browser = new Browser(m_Site);
            browser.Get(entry + ".aspx");
            browser.Click("btnContinue", "tbDomainName", domain, "tbUserName", userName, "tbPassword", password);
            return browser;
        }

        static string[] Selected(string html)
        {
            // Returns the values of options rendered as selected, in page order, so three
            // dropdowns on questions 1, 2 and 3 give { "1", "2", "3" }. The pattern only matches
            // when selected is written before value.
            return Regex.Matches(html, "<option selected=\"selected\" value=\"(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        static string[] Rows(string email, string question1, string question2, string question3, string answer, string confirm)
        {
            // The first two rows always pick fixed answers with matching confirmations, so a test
            // can provoke a mismatch in the third row alone by passing different answer and
            // confirm values.
            return new[] { "tbEmail", email, "ctl00$ddlQuestion", question1, "ctl01$ddlQuestion", question2, "ctl02$ddlQuestion", question3,
                "ctl00$tbAnswer", "one", "ctl00$tbAnswerConfirm", "one", "ctl01$tbAnswer", "two", "ctl01$tbAnswerConfirm", "two",
                "ctl02$tbAnswer", answer, "ctl02$tbAnswerConfirm", confirm };
        }

        string[] Answers(string userName)
        {
            // Single throws unless exactly one account has the name. The account's QuestionAnswer
            // rows are ordered by Order and rendered as "questionId:answer", so member, seeded
            // with questions 1, 2, 3, gives "1:a1", "2:a2", "3:a3".
            string id = (string)m_Site.Sandbox.Rows("UserAccount").Single(a => (string)a.Element("UserName") == userName).Element("Id");
            return m_Site.Sandbox.Rows("QuestionAnswer").Where(q => (string)q.Element("UserAccountId") == id)
                .OrderBy(q => (int)q.Element("Order")).Select(q => q.Element("QuestionId").Value + ":" + q.Element("Answer").Value).ToArray();
        }

        string EmailAddress(string userName)
        {
            // Reads the stored address fresh from the data file; Single fails the test if the name
            // is missing or repeated.
            return (string)m_Site.Sandbox.Rows("UserAccount").Single(a => (string)a.Element("UserName") == userName).Element("EmailAddress");
        }

        [Fact]
        public void TheWelcomeLeadsToTheSignInWithTheDomain()
        {
            Browser browser = new Browser(m_Site);
            browser.Get("RegistrationWelcome.aspx");
            browser.Click("btnRegister");
            Assert.Equal("RegistrationEntry.aspx", browser.Page);
            // The domain box must be prefilled, and the pattern accepts the value attribute on
            // either side of the name.
            Assert.Matches("value=\"EXAMPLE\" name=\"tbDomainName\"|name=\"tbDomainName\"[^>]* value=\"EXAMPLE\"", browser.Html);
        }

        /// <summary>
        /// Each row pairs an entry page and an account with the page it must reach. A wrong
        /// password stays on the entry page, and an unknown domain ends in the generic error. No
        /// stored answers, or too few (misfit keeps two), goes to Register, and a registered
        /// account goes to UpdateRegistration. The inactive idle goes to its own page, on the
        /// update entry even with a wrong password. The lowercase domain row still reaches
        /// UpdateRegistration.
        /// </summary>
        [Theory]
        [InlineData("RegistrationEntry", "member", "Wrong", "EXAMPLE", "RegistrationEntry.aspx", "RegistrationEntryStrings", "txtBadCredentials")]
        [InlineData("RegistrationEntry", "member", "Password1", "ELSEWHERE", "GenericError.aspx", "GenericErrorStrings", "errGeneric")]
        [InlineData("RegistrationEntry", "newbie", "Password1", "EXAMPLE", "Register.aspx", null, null)]
        [InlineData("RegistrationEntry", "member", "Password1", "example", "UpdateRegistration.aspx", null, null)]
        [InlineData("RegistrationEntry", "misfit", "Password1", "EXAMPLE", "Register.aspx", null, null)]
        [InlineData("RegistrationEntry", "idle", "Password1", "EXAMPLE", "UserAccountInactive.aspx", "UserAccountInactiveStrings", "lblTop")]
        [InlineData("UpdateRegistrationEntry", "member", "Wrong", "EXAMPLE", "UpdateRegistrationEntry.aspx", "UpdateRegistrationEntryStrings", "txtBadCredentials")]
        [InlineData("UpdateRegistrationEntry", "newbie", "Wrong", "EXAMPLE", "UpdateRegistrationEntry.aspx", "UpdateRegistrationEntryStrings", "txtBadCredentials")]
        [InlineData("UpdateRegistrationEntry", "member", "Password1", "ELSEWHERE", "GenericError.aspx", "GenericErrorStrings", "errGeneric")]
        [InlineData("UpdateRegistrationEntry", "newbie", "Password1", "EXAMPLE", "Register.aspx", null, null)]
        [InlineData("UpdateRegistrationEntry", "member", "Password1", "EXAMPLE", "UpdateRegistration.aspx", null, null)]
        [InlineData("UpdateRegistrationEntry", "misfit", "Password1", "EXAMPLE", "Register.aspx", null, null)]
        [InlineData("UpdateRegistrationEntry", "idle", "Wrong", "EXAMPLE", "UserAccountInactive.aspx", null, null)]
        public void TheSignInPagesRouteEachAccount(string entry, string userName, string password, string domain, string page, string resource, string key)
        {
            Browser browser = SignIn(entry, userName, password, domain);
            Assert.Equal(page, browser.Page);
            // A null resource means the reached page has no text checked here.
            if (resource != null)
            {
                Assert.Contains(Sandbox.Text(resource, key), browser.Html);
            }
            if (page == "Register.aspx" || page == "UpdateRegistration.aspx")
            {
                Assert.Contains(domain + "\\" + userName, browser.Html);
            }
        }

        [Fact]
        public void RegisterShowsTheAccountAndStartsEachGroupOnAnotherQuestion()
        {
            string html = SignIn("RegistrationEntry", "misfit").Html;
            Assert.Contains("EXAMPLE\\misfit", html);
            Assert.Matches("value=\"misfit@example.com\"", html);
            // misfit stores only questions 1 and 2, yet the three dropdowns select 1, 2 and 3, one
            // per row. The e-mail box is prefilled with the seeded address.
            Assert.Equal(new[] { "1", "2", "3" }, Selected(html));
        }

        [Fact]
        public void RegisterRefusesMismatchedAnswersAndAQuestionChosenTwice()
        {
            Browser browser = SignIn("RegistrationEntry", "newbie");
            // Only the third row differs ("three" against "four"), so the answer check fails.
            browser.Click("btnContinue", Rows("n@example.com", "1", "2", "3", "three", "four"));
            Assert.Contains(Sandbox.Text("RegisterStrings", "errAnswerMismatch"), browser.Html);
            // Now the answers match, but rows one and three both pick question 1; the page stays
            // on Register and shows the duplicate error.
            browser.Click("btnContinue", Rows("n@example.com", "1", "2", "1", "three", "three"));
            Assert.Equal("Register.aspx", browser.Page);
            Assert.Contains(Sandbox.Text("RegisterStrings", "errDuplicateQuestion"), browser.Html);
        }

        [Fact]
        public void AHeldAccountRegistersAgainAndANewOneFindsTheLicencesFilled()
        {
            Browser browser = SignIn("RegistrationEntry", "rereg");
            // rereg is registered, so sign-in lands on UpdateRegistration; loading Register
            // directly makes the held account register again.
            browser.Get("Register.aspx");
            // "Three" against "three" is accepted, so the confirmation ignores case. The answer is
            // stored as typed in the answer box, which gives 6:Three below.
            browser.Click("btnContinue", Rows("again@example.com", "4", "5", "6", "Three", "three"));
            Assert.Equal("RegistrationSuccessful.aspx", browser.Page);
            Assert.Contains(string.Format(Sandbox.Text("RegistrationSuccessfulStrings", "lblTopBody"), "EXAMPLE\\rereg"), browser.Html);
            Assert.Equal("again@example.com", EmailAddress("rereg"));
            Assert.Equal(new[] { "4:one", "5:two", "6:Three" }, Answers("rereg"));
            // A successful registration ends the session, so Register.aspx no longer names the
            // account.
            Assert.DoesNotContain("rereg", browser.Get("Register.aspx"));

            // newbie has no data row, so saving needs a new licence. The copied configuration
            // grants none, so the save fails and no UserAccount row is added.
            browser = SignIn("RegistrationEntry", "newbie");
            browser.Click("btnContinue", Rows("n@example.com", "1", "2", "3", "three", "three"));
            Assert.Equal("GenericError.aspx", browser.Page);
            Assert.Contains(Sandbox.Text("GenericErrorStrings", "errMaxNumberOfRegisteredAccountUsersExceeded"), browser.Html);
            Assert.DoesNotContain(m_Site.Sandbox.Rows("UserAccount"), a => (string)a.Element("UserName") == "newbie");
        }

        [Fact]
        public void UpdateRegistrationShowsTheStoredRegistrationAndSavesItsChanges()
        {
            Browser browser = SignIn("UpdateRegistrationEntry", "updater");
            Assert.Matches("value=\"updater@example.com\"", browser.Html);
            // updater's answers are stored with questions 3, 1, 2 at Order 0..2, and the dropdowns
            // show them in that order.
            Assert.Equal(new[] { "3", "1", "2" }, Selected(browser.Html));
            // Only the second row's question is posted, changed to 6, so rows one and three keep 3
            // and 2. "New" against "new" passes the case-insensitive confirmation and is stored as
            // New.
            browser.Click("btnContinue", "tbEmail", "changed@example.com", "ctl01$ddlQuestion", "6",
                "ctl00$tbAnswer", "x", "ctl00$tbConfirmAnswer", "x", "ctl01$tbAnswer", "New", "ctl01$tbConfirmAnswer", "new", "ctl02$tbAnswer", "z", "ctl02$tbConfirmAnswer", "z");
            Assert.Equal("RegistrationSuccessful.aspx", browser.Page);
            Assert.Equal("changed@example.com", EmailAddress("updater"));
            Assert.Equal(new[] { "3:x", "6:New", "2:z" }, Answers("updater"));
        }

        [Fact]
        public void UpdateRegistrationRefusesMismatchedAnswersAndAQuestionChosenTwice()
        {
            Browser browser = SignIn("UpdateRegistrationEntry", "dupper");
            // The first row's answer and confirmation differ.
            browser.Click("btnContinue", "ctl00$tbAnswer", "x", "ctl00$tbConfirmAnswer", "y", "ctl01$tbAnswer", "y", "ctl01$tbConfirmAnswer", "y", "ctl02$tbAnswer", "z", "ctl02$tbConfirmAnswer", "z");
            Assert.Contains(Sandbox.Text("UpdateRegistrationStrings", "errAnswerMismatch"), browser.Html);
            // Answers now match, but the third row moves to question 1 and duplicates the first
            // row.
            browser.Click("btnContinue", "ctl02$ddlQuestion", "1", "ctl00$tbAnswer", "x", "ctl00$tbConfirmAnswer", "x", "ctl01$tbAnswer", "y", "ctl01$tbConfirmAnswer", "y", "ctl02$tbAnswer", "z", "ctl02$tbConfirmAnswer", "z");
            Assert.Equal("UpdateRegistration.aspx", browser.Page);
            Assert.Contains(Sandbox.Text("UpdateRegistrationStrings", "errDuplicateQuestion"), browser.Html);
            // Neither refused post reached the data file, so dupper keeps its seeded a{id}
            // answers.
            Assert.Equal(new[] { "1:a1", "2:a2", "3:a3" }, Answers("dupper"));
        }

        /// <summary>
        /// Covers Exit right after sign-in from each entry, where member lands on
        /// UpdateRegistration, and after loading Register or UpdateRegistration directly.
        /// </summary>
        [Theory]
        [InlineData("RegistrationEntry", null)]
        [InlineData("UpdateRegistrationEntry", null)]
        [InlineData("RegistrationEntry", "Register.aspx")]
        [InlineData("RegistrationEntry", "UpdateRegistration.aspx")]
        public void ExitEndsTheSession(string entry, string page)
        {
            Browser browser = SignIn(entry, "member");
            if (page != null)
            {
                browser.Get(page);
            }
            browser.Click("btnExit");
            Assert.Equal("Exit.aspx", browser.Page);
            // After exit the session no longer holds member, so Register.aspx no longer names it.
            Assert.DoesNotContain("member", browser.Get("Register.aspx"));
        }
    }
}
