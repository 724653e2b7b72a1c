using System;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;

using Quariza.UAMS;
using Quariza.UAMS.BusinessLogic;
using Quariza.UAMS.Presentation;
using Quariza.Utils;
using Quariza.WebControls;
using Utilities;

namespace PasswordReset
{
    /// <summary>
    /// Lets the user choose a new password for the account held in the session.
    /// </summary>
    public class ResetPassword : System.Web.UI.Page
    {
        /// <summary>
        /// Only set up in Page_Load when the view's TimeOut is above zero.
        /// </summary>
        protected TimedNavigator TimedNavigator1;

        /// <summary>
        /// Container for all the labels and controls on the form.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTopText;
        protected System.Web.UI.WebControls.Label lblPanelTitle;
        protected System.Web.UI.WebControls.Label lblMessage;
        protected System.Web.UI.WebControls.Label lblNewPassword;
        protected System.Web.UI.WebControls.TextBox tbNewPassword;
        protected System.Web.UI.WebControls.Label lblConfirmPassword;
        protected System.Web.UI.WebControls.TextBox tbConfirmPassword;
        protected System.Web.UI.WebControls.Label lblPasswordPolicy;
        protected System.Web.UI.WebControls.Button btnContinue;
        protected System.Web.UI.WebControls.Button btnExit;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl pageBody;

        private string m_DomainName;
        private string m_UserName;
        private Configuration m_Configuration;
        
        /// <summary>
        /// Initializes the strings on the form and sets session member fields.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Language.SetCultureInfo();

            // Session can be null when session state is unavailable, and the casts throw if a
            // non-string was stored. Each redirect ends the request.
            try
            {
                m_DomainName = (string)Context.Session["DomainName"];
                m_UserName = (string)Context.Session["UserName"];
            }
            catch(Exception)
            {
                Response.Redirect("SessionExpired.aspx");
            }
            if(m_DomainName == null || m_UserName == null)
            {
                Response.Redirect("SessionExpired.aspx");
            }
            if((string)Context.Session["ChallengePassed"] != m_DomainName + "\\" + m_UserName)
            {
                // Only an account whose secret answers were accepted in this session may be reset.
                Response.Redirect("QAChallenge.aspx");
            }

            // Rebuilt on every request and reused by btnContinue_Click.
            m_Configuration = new Configuration(HttpRuntime.AppDomainAppPath + "web.config");
            PresentationConfig presentationConfig = (PresentationConfig)m_Configuration.GetConfig("Presentation/Views");
            ViewConfig viewConfig = (ViewConfig)presentationConfig.Views["ResetPassword"];
            if(viewConfig.TimeOut > 0)
            {
                // Setting TimeOut == 0 indicates that input times should be unlimited.
                TimedNavigator1.TimeOut = viewConfig.TimeOut;
                TimedNavigator1.ParentBody = pageBody;
            }

            // Policy text comes from the view configuration, not from the resource strings.
            lblPasswordPolicy.Text = viewConfig.GetLabel("PasswordPolicy", "neutral");
            lblTitle.Text = Resources.ResetPasswordStrings.lblTitle;
            lblTopText.Text = Resources.ResetPasswordStrings.lblTopText1 + " <b>" + m_DomainName + "\\" + m_UserName + "</b>" + Resources.ResetPasswordStrings.lblTopText2;
            lblPanelTitle.Text = Resources.ResetPasswordStrings.lblPanelTitle;
            lblNewPassword.Text = Resources.ResetPasswordStrings.lblNewPassword;
            lblConfirmPassword.Text = Resources.ResetPasswordStrings.lblConfirmPassword;
            btnContinue.Text = Resources.ResetPasswordStrings.btnContinue;
            btnExit.Text = Resources.ResetPasswordStrings.btnExit;
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// This method is the event handler for web page initialization.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion

        /// <summary>
        /// This event handler checks that both entered passwords match and resets the user's
        /// password to the new one.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnContinue_Click(object sender, System.EventArgs e)
        {
            // Make sure that the two passwords supplied by the user match. 
            if(string.Compare(tbNewPassword.Text, tbConfirmPassword.Text, false) != 0)
            {
                // The comparison is case-sensitive, unlike the answer check on the registration
                // page, so passwords differing only in case are rejected.
                lblMessage.Text = Resources.ResetPasswordStrings.txtMismatch;
                return;
            }

            BusinessSystem businessSystem = new BusinessSystem(m_Configuration);

            // Check for user's presence in account tree.
            IUserAccount userAccount = businessSystem.FindUserAccountByDomainAndName(m_DomainName, m_UserName);
            // Set only once ResetPassword returns. A policy rejection leaves it false, so the page
            // renders again showing lblMessage.
            bool isSuccess = false;
            try
            {
                userAccount.ResetPassword(tbNewPassword.Text);
                isSuccess = true;
            }
            catch(Quariza.AccountManagement.AccountManagementException exc)
            {
                switch(exc.ErrorCode)
                {
                // This code is passed through unchanged for GenericError to handle.
                case (int)ErrorCodes.EventLoggingFailure:
                    // Increase of user's password bad count, no password changes, or last password change
                    // date modification failed.
                    Context.Session["ErrorCode"] = exc.ErrorCode;
                    Response.Redirect("GenericError.aspx");
                    break;
                case (int)ErrorCodes.GroupPolicy:
                    // Secondary code 1001 is reported as too short, with the minimum length filled
                    // into the message.
                    if(exc.NetApiSecondaryErrorCode == 1001)
                    {
                        // Password too short.
                        lblMessage.Text = string.Format(Resources.ResetPasswordStrings.errPasswordTooShort, exc.MinPasswordLength);
                    }
                    else
                    {
                        lblMessage.Text = Resources.ResetPasswordStrings.errPasswordViolatesPolicy;
                    }
                    break;
                // Falls through to default and is reported as PasswordResetFailure.
                case (int)ErrorCodes.GroupPolicyFailure:
                    // GPO Lookup failure.
                default:
                    // Password reset API failed for some unknown reason, bail.
                    Context.Session["ErrorCode"] = (int)ErrorCodes.PasswordResetFailure;
                    Response.Redirect("GenericError.aspx");
                    break;
                }
            }
            catch(Exception)
            {
                // Password reset API failed for some unknown reason, bail.
                Context.Session["ErrorCode"] = (int)ErrorCodes.PasswordResetFailure;
                Response.Redirect("GenericError.aspx");
            }

            // False only after a policy rejection; every other failure has already redirected.
            if(isSuccess)
            {
                // Password was reset, send to the password success page.
                Response.Redirect("ResetSuccessful.aspx");
            }
        }

    	/// <summary>
		/// End the current web session and force the user to close both windows.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btnExit_Click(object sender, System.EventArgs e)
		{
            Context.Session.RemoveAll();
            Context.Session.Abandon();
            Response.Redirect("Exit.aspx");
		}

        protected new DefaultProfile Profile
        {
            get { return (DefaultProfile) Context.Profile; }
        }

        protected new ASP.global_asax ApplicationInstance
        {
            get { return (ASP.global_asax) Context.ApplicationInstance; }
        }
    }
}
