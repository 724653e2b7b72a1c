/*
 * Numeric codes that pages store in session under ErrorCode before redirecting to
 * GenericError.aspx.
 */
namespace PasswordReset
{
    public enum ErrorCode 
    {
        Generic = 5000,
        PasswordReset = 5001,
        UnlockAccount = 5002,
        Registration = 5003,
        NotAuthorized = 5004,
        TooBusy = 5005
    };
}//namespace PasswordReset
