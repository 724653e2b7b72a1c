using System;
using System.Data;
using Quariza.UAMS.BusinessLogic;
using Quariza.Utils;

namespace Quariza.UAMS
{
    /// <summary>
    /// A domain user's registration: e-mail, secret answers and the administrator's flags, kept in
    /// the data file; password, lock-out and unlock go to the domain.
    /// </summary>
    public class UserAccount : IUserAccount
    {
        private BusinessSystem m_BusinessSystem;
        private int m_Id;
        private string m_DomainName;
        private string m_UserName;
        private string m_EmailAddress;
        private bool m_IsActive = true;
        private DateTime m_DisabledUntil = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
        private QuestionAnswers m_QuestionAnswers = new QuestionAnswers();

        public UserAccount(IConfiguration configuration)
        {
            m_BusinessSystem = new BusinessSystem(configuration);
        }

        internal UserAccount(IConfiguration configuration, DataRow row)
            : this(configuration)
        {
            m_Id = (int)row["Id"];
            m_DomainName = (string)row["DomainName"];
            m_UserName = (string)row["UserName"];
            m_EmailAddress = row["EmailAddress"] as string;
            m_IsActive = (bool)row["IsActive"];
            if(row["DisabledUntil"] != DBNull.Value)
            {
                m_DisabledUntil = (DateTime)row["DisabledUntil"];
            }
            m_QuestionAnswers = BusinessSystem.ReadQuestionAnswers(row.Table.DataSet, m_Id);
        }

        public int Id
        {
            get { return m_Id; }
        }

        public string DomainName
        {
            get { return m_DomainName; }
            set { m_DomainName = value; }
        }

        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        public string EmailAddress
        {
            get { return m_EmailAddress; }
            set { m_EmailAddress = value; }
        }

        public bool IsActive
        {
            get { return m_IsActive; }
        }

        /// <summary>
        /// The time (UTC) until which an administrator has disabled the account.
        /// </summary>
        public DateTime DisabledUntil
        {
            get { return m_DisabledUntil; }
        }

        public bool IsEnabled
        {
            get { return m_DisabledUntil <= DateTime.UtcNow; }
        }

        /// <summary>
        /// True when the account holds one answer per current question group, the answer of each
        /// order being one of its group's questions.
        /// </summary>
        public bool IsChallengePolicyValid
        {
            get
            {
                IQuestionGroups questionGroups = m_BusinessSystem.GetQuestionGroups();
                if(((QuestionGroups)questionGroups).Count != m_QuestionAnswers.Count)
                {
                    return false;
                }
                for(int i = 0; i < m_QuestionAnswers.Count; ++i)
                {
                    if(!((QuestionGroup)questionGroups[i]).Questions.Exists(question => question.Id == m_QuestionAnswers[i].QuestionId))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public IQuestionAnswers QuestionAnswers
        {
            get { return m_QuestionAnswers; }
        }

        /// <summary>
        /// Windows and Directory check the password with the domain. SecretData checks the answers
        /// given in QuestionAnswers against the stored ones of the same order, ignoring case; a
        /// disabled account or one without answers fails.
        /// </summary>
        public bool Authenticate(AuthenticationType authenticationType, string password)
        {
            if(authenticationType != AuthenticationType.SecretData)
            {
                return m_BusinessSystem.GetDomainController().CheckPassword(m_DomainName, m_UserName, password);
            }
            if(!IsEnabled)
            {
                return false;
            }
            IQuestionAnswers storedAnswers = m_BusinessSystem.GetQuestionsAndAnswersForUserAccount(m_Id);
            if(storedAnswers == null)
            {
                return false;
            }
            foreach(IQuestionAnswer stored in storedAnswers)
            {
                IQuestionAnswer given = null;
                foreach(IQuestionAnswer questionAnswer in m_QuestionAnswers)
                {
                    if(questionAnswer.Order == stored.Order)
                    {
                        given = questionAnswer;
                    }
                }
                if(given == null || string.Compare(given.Answer.Text, stored.Answer.Text, true) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsLocked()
        {
            return m_BusinessSystem.GetDomainController().IsLockedOut(m_UserName);
        }

        public void Unlock()
        {
            m_BusinessSystem.GetDomainController().Unlock(m_UserName);
        }

        public void ResetPassword(string newPassword)
        {
            m_BusinessSystem.GetDomainController().SetPassword(m_UserName, newPassword);
        }

        /// <summary>
        /// Writes the e-mail address and the answers; a new account gets its Id. Throws 6004 when
        /// two answers share a question, and 6002 when a new account finds the licences filled.
        /// </summary>
        public void Save()
        {
            // Adding the answers to a new collection refuses a question chosen twice (6004).
            QuestionAnswers distinctAnswers = new QuestionAnswers();
            foreach(IQuestionAnswer questionAnswer in m_QuestionAnswers)
            {
                distinctAnswers.Add(questionAnswer);
            }
            lock(BusinessSystem.DataLock)
            {
                DataSet data = m_BusinessSystem.LoadData();
                DataTable accounts = data.Tables["UserAccount"];
                DataRow row;
                if(m_Id == 0)
                {
                    if(m_BusinessSystem.GetNumberOfActiveRegisteredUserAccounts() >= m_BusinessSystem.GetNumberOfLicenses())
                    {
                        throw new BusinessLogicLayerException(6002);
                    }
                    m_Id = 1 + (accounts.Rows.Count == 0 ? 0 : (int)accounts.Compute("MAX(Id)", ""));
                    row = accounts.Rows.Add(m_Id, m_DomainName, m_UserName, null, m_IsActive);
                }
                else
                {
                    row = accounts.Select("Id = " + m_Id)[0];
                }
                row["EmailAddress"] = m_EmailAddress;
                DeleteAnswers(data);
                foreach(IQuestionAnswer questionAnswer in m_QuestionAnswers)
                {
                    data.Tables["QuestionAnswer"].Rows.Add(m_Id, questionAnswer.QuestionId, questionAnswer.Answer.Text, questionAnswer.Order);
                }
                m_BusinessSystem.SaveData(data);
            }
        }

        /// <summary>
        /// Removes the account's stored answers, so that a new registration starts empty.
        /// </summary>
        public void UpdateRegistrationStatus()
        {
            lock(BusinessSystem.DataLock)
            {
                DataSet data = m_BusinessSystem.LoadData();
                DeleteAnswers(data);
                m_BusinessSystem.SaveData(data);
            }
        }

        private void DeleteAnswers(DataSet data)
        {
            foreach(DataRow answer in data.Tables["QuestionAnswer"].Select("UserAccountId = " + m_Id))
            {
                answer.Delete();
            }
        }
    }
}
