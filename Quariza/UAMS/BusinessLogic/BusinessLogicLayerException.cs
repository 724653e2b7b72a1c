using System;

namespace Quariza.UAMS.BusinessLogic
{
    /// <summary>
    /// A broken business rule: 6002 when a new registration finds the licences filled, 6004 when
    /// one question is chosen twice for an account.
    /// </summary>
    public class BusinessLogicLayerException : Exception
    {
        private int m_ErrorCode;

        public BusinessLogicLayerException(int errorCode)
            : base("Business rule " + errorCode + " was broken.")
        {
            m_ErrorCode = errorCode;
        }

        public int ErrorCode
        {
            get { return m_ErrorCode; }
        }
    }
}
