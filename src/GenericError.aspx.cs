/*
 * Shows a localized error page whose message is chosen by an integer error code that other pages
 * leave in session state under "ErrorCode". Page_Load sets the culture, fills the fixed title and
 * maps the code to one of several resource strings. A code that matches no case leaves the body
 * label as the markup defines it. The session value is read but not removed here, so it stays for
 * later requests in the same session.
 */
namespace PasswordReset
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.SessionState;
    using Resources;
    using Quariza.Utils;
    using Quariza.UAMS;
    using Quariza.UAMS.BusinessLogic;

    /// <summary>
    /// Generic err string
    /// </summary>
    public class GenericError : System.Web.UI.Page, IRequiresSessionState
    {
        /// <summary>
        /// Bound to the controls with the same IDs in the page markup; Page_Load writes only the
        /// two labels.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTopText;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        #region Protected Members

        /// <summary>
        /// Page load event
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the argument passed in when event is triggered</param>
        protected void Page_Load(object sender, EventArgs e)
        {           
            // Runs before any resource string is read, so whatever culture it sets applies to
            // every lookup below.
            Utilities.Language.SetCultureInfo();
            lblTitle.Text = Resources.GenericErrorStrings.lblTitle;
            // Default when the session holds no code; a message then appears only if one of the
            // cases below has the value 0.
            int nErrorCode = 0;

            if (System.Web.HttpContext.Current.Session["ErrorCode"] != null)
            {
                // Unboxing cast: the stored object must be a boxed int, so a code stored as any
                // other type throws InvalidCastException here.
                nErrorCode =
                    (int)System.Web.HttpContext.Current.Session["ErrorCode"];
            }

            // The cases mix two enumerations, ErrorCode and ErrorCodes, with the literal 6002, all
            // compared as int. For example, a session value of (int)ErrorCode.NotAuthorized shows
            // errNotAuthorized.
            switch (nErrorCode)
            {
                case (int)ErrorCode.Generic:
                lblTopText.Text =
                    Resources.GenericErrorStrings.errGeneric;
                break;

                case (int)ErrorCodes.EventLoggingFailure:
                lblTopText.Text =
                    Resources.GenericErrorStrings.errCannotResetPassword;
                break;

                case (int)ErrorCode.PasswordReset:
                lblTopText.Text =
                    Resources.GenericErrorStrings.errPasswordReset;
                break;

                case (int)ErrorCode.UnlockAccount:
                lblTopText.Text =
                    Resources.GenericErrorStrings.errUnlockAccount;
                break;

                case (int)ErrorCode.Registration:
                lblTopText.Text =
                    Resources.GenericErrorStrings.errRegistration;
                break;

                case (int)ErrorCode.NotAuthorized:
                lblTopText.Text =
                    Resources.GenericErrorStrings.errNotAuthorized;
                break;

                case 6002:
                lblTopText.Text =
                    Resources.GenericErrorStrings.errMaxNumberOfRegisteredAccountUsersExceeded;
                break;

                case (int)ErrorCodes.NoLicense:
                lblTopText.Text =
                    Resources.GenericErrorStrings.errBadLicenseFile;
                break;
            }
        }                      
        #endregion

        #region Initialisation

        /// <summary>
        /// Page init event
        /// </summary>
        /// <param name="e">the argument passed in when event is triggered</param>
        override protected void OnInit(EventArgs e)
        {
            // Runs before base.OnInit, so any setup placed there comes before the base Init
            // handling.
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {    
        }
        #endregion         
    }
}
