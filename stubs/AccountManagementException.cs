// Stand-in for the Windows domain's account service: the error it reports.
using System;

namespace Quariza.AccountManagement
{
    /// <summary>
    /// Thrown by the domain when a request on an account fails.
    /// </summary>
    public class AccountManagementException : Exception
    {
        private int m_ErrorCode;
        private int m_NetApiSecondaryErrorCode;
        private int m_MinPasswordLength;

        public AccountManagementException(int errorCode, int netApiSecondaryErrorCode, int minPasswordLength, string message)
            : base(message)
        {
            m_ErrorCode = errorCode;
            m_NetApiSecondaryErrorCode = netApiSecondaryErrorCode;
            m_MinPasswordLength = minPasswordLength;
        }

        public int ErrorCode
        {
            get { return m_ErrorCode; }
        }

        public int NetApiSecondaryErrorCode
        {
            get { return m_NetApiSecondaryErrorCode; }
        }

        public int MinPasswordLength
        {
            get { return m_MinPasswordLength; }
        }
    }
}
