/*
 * Contracts that the pages use to reach accounts, questions, answers and announcements, plus the
 * enums they pass. The AuthenticationType given to Authenticate selects between a domain password
 * check and comparing secret answers. ErrorCodes holds the codes pages report.
 */
using System;
using System.Collections;
using System.Data;

namespace Quariza.UAMS
{
    public enum AuthenticationType
    {
        Windows,
        Directory,
        /// <summary>
        /// Checks the account's stored answers instead of a domain password.
        /// </summary>
        SecretData
    }

    /// <summary>
    /// Codes that the pages store for GenericError.aspx or compare with a domain error.
    /// </summary>
    public enum ErrorCodes
    {
        EventLoggingFailure = 1010,
        GroupPolicy = 1011,
        GroupPolicyFailure = 1012,
        PasswordResetFailure = 5001,
        CreateUserAccountFailure = 5003,
        NoLicense = 6003
    }

    public interface IUserAccount
    {
        int Id { get; }
        string DomainName { get; set; }
        string UserName { get; set; }
        string EmailAddress { get; set; }
        bool IsActive { get; }
        bool IsEnabled { get; }
        DateTime DisabledUntil { get; }
        bool IsChallengePolicyValid { get; }
        IQuestionAnswers QuestionAnswers { get; }
        /// <summary>
        /// For SecretData the password argument is ignored; the answers come from QuestionAnswers
        /// instead.
        /// </summary>
        bool Authenticate(AuthenticationType authenticationType, string password);
        bool IsLocked();
        void Unlock();
        void ResetPassword(string newPassword);
        void Save();
        void UpdateRegistrationStatus();
    }

    /// <summary>
    /// Declares no Count; callers needing one use the concrete QuestionAnswers.
    /// </summary>
    public interface IQuestionAnswers : IEnumerable
    {
        IQuestionAnswer this[int index] { get; }
        void Add(IQuestionAnswer questionAnswer);
    }

    public interface IQuestionAnswer
    {
        int QuestionId { get; set; }
        IQuestion Question { get; }
        IAnswer Answer { get; set; }
        int Order { get; set; }
        int UserAccountId { get; set; }
    }

    public interface IQuestion
    {
        int Id { get; }
    }

    public interface IAnswer
    {
        string Text { get; set; }
    }

    public interface IQuestionGroups : IEnumerable
    {
        IQuestionGroup this[int index] { get; }
    }

    /// <summary>
    /// Declares no members, so callers cast to QuestionGroup to reach its questions.
    /// </summary>
    public interface IQuestionGroup
    {
    }

    public interface IAnnouncement
    {
        DataSet GetAllAnnouncements();
        DataSet GetNoAnnouncements(string title, string text);
    }
}
