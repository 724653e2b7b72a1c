/*
 * Every read goes through LoadData, which builds a fresh typed DataSet and fills it from the XML
 * data file. Every write goes through SaveData, which writes a whole DataSet back. Both take the
 * static DataLock, which UserAccount also holds around its load-change-save sequences. File paths
 * come from the BusinessLogic/Settings section and are resolved against the configuration file's
 * directory. The licence count is read from a separate text file, and domain operations go to a
 * DomainController created for each call.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using Quariza.AccountManagement;
using Quariza.Utils;

namespace Quariza.UAMS.BusinessLogic
{
    /// <summary>
    /// Entry to the accounts, question groups and licences kept in the data file named by the
    /// BusinessLogic/Settings section, and to the domain behind them.
    /// </summary>
    public class BusinessSystem
    {
        /// <summary>
        /// Static, so all instances in the process share it. Monitor locks are reentrant, so
        /// UserAccount.Save can hold it while LoadData and SaveData take it again on the same
        /// thread.
        /// </summary>
        internal static readonly object DataLock = new object();
        private IConfiguration m_Configuration;
        private NameValueCollection m_Settings;
        private string m_Directory;

        public BusinessSystem(IConfiguration configuration)
        {
            m_Configuration = configuration;
            // GetPath indexes this collection by setting name: DataFile, LicenseFile and
            // DomainController.
            m_Settings = (NameValueCollection)configuration.GetConfig("BusinessLogic/Settings");
            // Requires the concrete Configuration; any other IConfiguration throws
            // InvalidCastException here.
            m_Directory = Path.GetDirectoryName(((Configuration)configuration).FileName);
        }

        public IUserAccount FindUserAccountByDomainAndName(string domainName, string userName)
        {
            DataSet data = LoadData();
            foreach(DataRow row in data.Tables["UserAccount"].Rows)
            {
                // Both domain and user name are compared ignoring case. The first matching row
                // wins, and the method returns null when no row matches.
                if(string.Compare((string)row["DomainName"], domainName, true) == 0
                    && string.Compare((string)row["UserName"], userName, true) == 0)
                {
                    return new UserAccount(m_Configuration, row);
                }
            }
            return null;
        }

        public IUserAccount CreateUserAccount()
        {
            return new UserAccount(m_Configuration);
        }

        public IQuestionAnswer CreateQuestionAnswer()
        {
            return new QuestionAnswer();
        }

        /// <summary>
        /// The question groups in Id order, each with the questions it offers.
        /// </summary>
        public IQuestionGroups GetQuestionGroups()
        {
            DataSet data = LoadData();
            QuestionGroups questionGroups = new QuestionGroups();
            // Selects all groups sorted by Id. A group's position in this result is what
            // IsChallengePolicyValid matches against the position of an answer.
            foreach(DataRow groupRow in data.Tables["QuestionGroup"].Select("", "Id"))
            {
                QuestionGroup questionGroup = new QuestionGroup();
                // Questions within a group are sorted by QuestionId.
                foreach(DataRow link in data.Tables["QuestionGroupQuestion"].Select("QuestionGroupId = " + groupRow["Id"], "QuestionId"))
                {
                    // Find depends on the primary key that CreateDataSet puts on Question.Id.
                    DataRow questionRow = data.Tables["Question"].Rows.Find(link["QuestionId"]);
                    questionGroup.Questions.Add(new Question((int)questionRow["Id"], (string)questionRow["Text"]));
                }
                questionGroups.Add(questionGroup);
            }
            return questionGroups;
        }

        /// <summary>
        /// The account's stored answers in their order; null when it has none.
        /// </summary>
        public IQuestionAnswers GetQuestionsAndAnswersForUserAccount(int userAccountId)
        {
            QuestionAnswers questionAnswers = ReadQuestionAnswers(LoadData(), userAccountId);
            // An empty result is turned into null, so callers such as Authenticate test for null
            // instead of Count.
            return questionAnswers.Count == 0 ? null : questionAnswers;
        }

        public string GetDomainName()
        {
            return GetDomainController().DomainName;
        }

        /// <summary>
        /// True only where the licence file exists and holds a licence count.
        /// </summary>
        public bool CheckLicenseFile()
        {
            int numberOfLicenses;
            return ReadLicenseFile(out numberOfLicenses);
        }

        public int GetNumberOfLicenses()
        {
            int numberOfLicenses;
            // A missing or unparsable licence file counts as 0 licences, so the check in Save
            // (active registered >= licences) refuses every new account.
            return ReadLicenseFile(out numberOfLicenses) ? numberOfLicenses : 0;
        }

        /// <summary>
        /// The active accounts that have registered answers.
        /// </summary>
        public int GetNumberOfActiveRegisteredUserAccounts()
        {
            DataSet data = LoadData();
            int count = 0;
            // For example, three active accounts of which two have at least one QuestionAnswer row
            // give 2. Inactive accounts never count, even when they have answers.
            foreach(DataRow row in data.Tables["UserAccount"].Select("IsActive = true"))
            {
                if(data.Tables["QuestionAnswer"].Select("UserAccountId = " + row["Id"]).Length > 0)
                {
                    ++count;
                }
            }
            return count;
        }

        public string GetPasswordResetVersion()
        {
            return typeof(BusinessSystem).Assembly.GetName().Version.ToString();
        }

        internal DomainController GetDomainController()
        {
            // A new controller is built on each call from the DomainController path setting.
            return new DomainController(GetPath("DomainController"));
        }

        internal DataSet LoadData()
        {
            // The schema is created before reading, so IgnoreSchema reads the values into the
            // column types set by CreateDataSet (int, bool, UTC DateTime). Elements that fit no
            // defined table or column are dropped.
            DataSet data = CreateDataSet();
            lock(DataLock)
            {
                data.ReadXml(GetPath("DataFile"), XmlReadMode.IgnoreSchema);
            }
            return data;
        }

        internal void SaveData(DataSet data)
        {
            lock(DataLock)
            {
                // Rows deleted with Delete, as in DeleteAnswers, are left out of the written file.
                data.WriteXml(GetPath("DataFile"));
            }
        }

        internal static QuestionAnswers ReadQuestionAnswers(DataSet data, int userAccountId)
        {
            QuestionAnswers questionAnswers = new QuestionAnswers();
            // Sorted by Order, so the result follows the stored order. Add throws 6004 if the file
            // holds two rows for one question of the account.
            foreach(DataRow row in data.Tables["QuestionAnswer"].Select("UserAccountId = " + userAccountId, "Order"))
            {
                QuestionAnswer questionAnswer = new QuestionAnswer();
                questionAnswer.UserAccountId = userAccountId;
                questionAnswer.QuestionId = (int)row["QuestionId"];
                questionAnswer.QuestionText = (string)data.Tables["Question"].Rows.Find(row["QuestionId"])["Text"];
                questionAnswer.Answer.Text = (string)row["Answer"];
                questionAnswer.Order = (int)row["Order"];
                questionAnswers.Add(questionAnswer);
            }
            return questionAnswers;
        }

        private string GetPath(string setting)
        {
            // If the setting is an absolute path, Path.Combine returns it unchanged and ignores
            // m_Directory.
            return Path.Combine(m_Directory, m_Settings[setting]);
        }

        private bool ReadLicenseFile(out int numberOfLicenses)
        {
            numberOfLicenses = 0;
            string licenseFile = GetPath("LicenseFile");
            // Trim lets the number be surrounded by whitespace, so "25\n" gives 25. When the file
            // is missing or not a number, the method returns false with numberOfLicenses set to 0.
            return File.Exists(licenseFile) && int.TryParse(File.ReadAllText(licenseFile).Trim(), out numberOfLicenses);
        }

        private static DataSet CreateDataSet()
        {
            // The DataSet name becomes the root element of the XML that SaveData writes.
            DataSet data = new DataSet("PasswordReset");
            DataTable table = data.Tables.Add("QuestionGroup");
            table.Columns.Add("Id", typeof(int));
            table = data.Tables.Add("Question");
            // Question is the only table with a primary key, which is what Rows.Find needs.
            table.PrimaryKey = new DataColumn[] { table.Columns.Add("Id", typeof(int)) };
            table.Columns.Add("Text", typeof(string));
            table = data.Tables.Add("QuestionGroupQuestion");
            table.Columns.Add("QuestionGroupId", typeof(int));
            table.Columns.Add("QuestionId", typeof(int));
            table = data.Tables.Add("UserAccount");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("DomainName", typeof(string));
            table.Columns.Add("UserName", typeof(string));
            table.Columns.Add("EmailAddress", typeof(string));
            table.Columns.Add("IsActive", typeof(bool));
            // Stored as UTC, which matches UserAccount comparing DisabledUntil with
            // DateTime.UtcNow.
            table.Columns.Add("DisabledUntil", typeof(DateTime)).DateTimeMode = DataSetDateTime.Utc;
            table = data.Tables.Add("QuestionAnswer");
            table.Columns.Add("UserAccountId", typeof(int));
            table.Columns.Add("QuestionId", typeof(int));
            table.Columns.Add("Answer", typeof(string));
            table.Columns.Add("Order", typeof(int));
            table = data.Tables.Add("Announcement");
            table.Columns.Add("Title", typeof(string));
            table.Columns.Add("Text", typeof(string));
            return data;
        }
    }
}
