/*
 * Tests the business layer directly, without the web host. Each test gets its own sandbox holding
 * only web.config and App_Data, a Configuration read from that web.config, and a BusinessSystem
 * built on it, so writes stay inside that test's copy. Tests call Find again after a change to see
 * what the data file kept.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Quariza.UAMS;
using Quariza.UAMS.BusinessLogic;
using Quariza.UAMS.Presentation;
using Quariza.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules that the jobs rest on, through BusinessSystem and UserAccount made from a
    /// Configuration of a copy of the site's web.config.
    /// </summary>
    public class RulesTests : System.IDisposable
    {
        /// <summary>
        /// false copies only the configuration and the data folder, not the whole site.
        /// </summary>
        readonly Sandbox m_Sandbox = new Sandbox(false);
        readonly Configuration m_Config;
        readonly BusinessSystem m_System;

        public RulesTests()
        {
            m_Config = new Configuration(Path.Combine(m_Sandbox.Site, "web.config"));
            m_System = new BusinessSystem(m_Config);
        }

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so every test's
        /// temporary folder is removed.
        /// </summary>
        public void Dispose()
        {
            m_Sandbox.Dispose();
        }

        IUserAccount Find(string name)
        {
            // Searches with a lowercase domain and an uppercase name, so these tests depend on the
            // lookup ignoring case for both; it returns null when nothing matches, as for newbie.
            return m_System.FindUserAccountByDomainAndName("example", name.ToUpper());
        }

        IQuestionAnswer NewAnswer(int questionId, int order)
        {
            IQuestionAnswer questionAnswer = m_System.CreateQuestionAnswer();
            questionAnswer.QuestionId = questionId;
            // The answer text x{questionId} differs from the seeded a{questionId}.
            questionAnswer.Answer = new Answer { Text = "x" + questionId };
            questionAnswer.Order = order;
            return questionAnswer;
        }

        [Fact]
        public void ViewsGiveTheirTimeOutAndLabels()
        {
            PresentationConfig views = (PresentationConfig)m_Config.GetConfig("Presentation/Views");
            // The timeouts are the ones the copied web.config sets for these views.
            Assert.Equal(600, ((ViewConfig)views.Views["Register"]).TimeOut);
            Assert.Equal(0, ((ViewConfig)views.Views["ResetEntry"]).TimeOut);
            Assert.Equal("mailto:helpdesk@example.com", ((ViewConfig)views.Views["MainToolBar"]).GetLabel("HelpDeskURL", "neutral"));
            // A label found under neutral is not returned for de, so there is no fallback between
            // cultures.
            Assert.Null(((ViewConfig)views.Views["MainToolBar"]).GetLabel("HelpDeskURL", "de"));
        }

        [Fact]
        public void AQuestionChosenTwiceIsRefusedByAddAndBySave()
        {
            IUserAccount account = Find("member");
            // member already holds question 2, so Add refuses the new row at once.
            BusinessLogicLayerException refused = Assert.Throws<BusinessLogicLayerException>(() => account.QuestionAnswers.Add(NewAnswer(2, 3)));
            Assert.Equal(6004, refused.ErrorCode);

            // Changing an existing row to duplicate question 1 is caught only by Save, which
            // throws the same code and stores nothing.
            account.QuestionAnswers[1].QuestionId = 1;
            Assert.Equal(6004, Assert.Throws<BusinessLogicLayerException>(() => account.Save()).ErrorCode);
            Assert.Equal(2, Find("member").QuestionAnswers[1].QuestionId);
        }

        [Fact]
        public void WithoutLicencesANewAccountIsRefusedWhileAHeldOneSaves()
        {
            // The copied configuration has no valid licence file and so no licences.
            Assert.False(m_System.CheckLicenseFile());
            Assert.Equal(0, m_System.GetNumberOfLicenses());

            IUserAccount account = m_System.CreateUserAccount();
            account.DomainName = "EXAMPLE";
            account.UserName = "newbie";
            account.QuestionAnswers.Add(NewAnswer(1, 0));
            // A new account is refused on Save, and nothing is written.
            Assert.Equal(6002, Assert.Throws<BusinessLogicLayerException>(() => account.Save()).ErrorCode);
            Assert.Null(Find("newbie"));

            // Editing an account that already exists saves without any licence.
            IUserAccount held = Find("member");
            held.EmailAddress = "new@example.com";
            held.QuestionAnswers[0].QuestionId = 4;
            held.QuestionAnswers[0].Answer.Text = "Changed";
            held.Save();
            IUserAccount saved = Find("member");
            Assert.Equal("new@example.com", saved.EmailAddress);
            Assert.Equal(4, saved.QuestionAnswers[0].QuestionId);
            Assert.Equal("Changed", saved.QuestionAnswers[0].Answer.Text);
        }

        [Fact]
        public void SecretAnswersMustMatchTheStoredOnesOnAnEnabledAccount()
        {
            IUserAccount account = Find("answerer");
            string[] given = { "A4", "a5", "A6" };
            // Setting the answers on the loaded account and passing an empty secret makes
            // Authenticate compare them with the stored ones. A4 and A6 match a4 and a6, so case
            // is ignored.
            for (int i = 0; i < 3; ++i)
            {
                account.QuestionAnswers[i].Answer.Text = given[i];
            }
            Assert.True(account.Authenticate(AuthenticationType.SecretData, ""));
            account.QuestionAnswers[2].Answer.Text = "a5";
            Assert.False(account.Authenticate(AuthenticationType.SecretData, ""));

            // benched keeps its seeded answers but is disabled until a future time, which
            // Authenticate refuses.
            IUserAccount disabled = Find("benched");
            Assert.False(disabled.IsEnabled);
            Assert.False(disabled.Authenticate(AuthenticationType.SecretData, ""));
            Assert.True(Find("member").IsEnabled);
        }

        [Fact]
        public void TheChallengePolicyFollowsTheQuestionGroups()
        {
            Assert.True(Find("member").IsChallengePolicyValid);
            Assert.False(Find("misfit").IsChallengePolicyValid);

            XDocument data = XDocument.Load(m_Sandbox.DataFile);
            // misfit stores only two questions and fails. Removing the row that places question 2
            // in group 2 makes member's stored set fail as well.
            data.Root.Elements("QuestionGroupQuestion").First(e => (string)e.Element("QuestionGroupId") == "2" && (string)e.Element("QuestionId") == "2").Remove();
            data.Save(m_Sandbox.DataFile);
            Assert.False(Find("member").IsChallengePolicyValid);
        }

        [Fact]
        public void UpdateRegistrationStatusEmptiesTheStoredAnswers()
        {
            int before = m_System.GetNumberOfActiveRegisteredUserAccounts();
            IUserAccount account = Find("rereg");
            // Clearing the status deletes the stored answers, lowers the active registered count
            // by one, and makes the lookup of answers return null.
            account.UpdateRegistrationStatus();
            Assert.Null(m_System.GetQuestionsAndAnswersForUserAccount(account.Id));
            Assert.Empty(Find("rereg").QuestionAnswers.Cast<object>());
            Assert.Equal(before - 1, m_System.GetNumberOfActiveRegisteredUserAccounts());
        }
    }
}
