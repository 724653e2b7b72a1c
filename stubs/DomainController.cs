// Stand-in for the Windows domain's account service. It keeps the domain's name, its minimum
// password length and its accounts (name, password, locked) in an XML file, and writes changes back.
using System;
using System.Xml;

namespace Quariza.AccountManagement
{
    /// <summary>
    /// The domain that holds the users' accounts.
    /// </summary>
    public class DomainController
    {
        private static readonly object s_Lock = new object();
        private string m_AccountsFile;

        public DomainController(string accountsFile)
        {
            m_AccountsFile = accountsFile;
        }

        public string DomainName
        {
            get { return Load().DocumentElement.GetAttribute("Name"); }
        }

        /// <summary>
        /// True when the user exists in the domain and the password is the user's.
        /// </summary>
        public bool CheckPassword(string domainName, string userName, string password)
        {
            XmlDocument document = Load();
            if(string.Compare(domainName, document.DocumentElement.GetAttribute("Name"), true) != 0)
            {
                throw new AccountManagementException(1355, 0, 0, "The domain " + domainName + " is not served.");
            }
            XmlElement account = FindAccount(document, userName);
            return account != null && account.GetAttribute("Password") == password;
        }

        public bool IsLockedOut(string userName)
        {
            return GetAccount(Load(), userName).GetAttribute("Locked") == "true";
        }

        public void Unlock(string userName)
        {
            lock(s_Lock)
            {
                XmlDocument document = Load();
                GetAccount(document, userName).SetAttribute("Locked", "false");
                document.Save(m_AccountsFile);
            }
        }

        /// <summary>
        /// Sets a new password; the domain's policy refuses one that is too short (1011/1001) or
        /// the same as the current one (1011/1002).
        /// </summary>
        public void SetPassword(string userName, string newPassword)
        {
            lock(s_Lock)
            {
                XmlDocument document = Load();
                XmlElement account = GetAccount(document, userName);
                int minPasswordLength = int.Parse(document.DocumentElement.GetAttribute("MinPasswordLength"));
                if(newPassword.Length < minPasswordLength)
                {
                    throw new AccountManagementException(1011, 1001, minPasswordLength, "The password is too short.");
                }
                if(newPassword == account.GetAttribute("Password"))
                {
                    throw new AccountManagementException(1011, 1002, minPasswordLength, "The password is the current one.");
                }
                account.SetAttribute("Password", newPassword);
                document.Save(m_AccountsFile);
            }
        }

        private XmlDocument Load()
        {
            XmlDocument document = new XmlDocument();
            lock(s_Lock)
            {
                document.Load(m_AccountsFile);
            }
            return document;
        }

        private static XmlElement FindAccount(XmlDocument document, string userName)
        {
            foreach(XmlElement account in document.DocumentElement.GetElementsByTagName("Account"))
            {
                if(string.Compare(account.GetAttribute("Name"), userName, true) == 0)
                {
                    return account;
                }
            }
            return null;
        }

        private static XmlElement GetAccount(XmlDocument document, string userName)
        {
            XmlElement account = FindAccount(document, userName);
            if(account == null)
            {
                throw new AccountManagementException(2221, 0, 0, "The user " + userName + " is not in the domain.");
            }
            return account;
        }
    }
}
