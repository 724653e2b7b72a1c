/*
 * Makes a user prove a directory identity before reaching the registration pages. Page_Load
 * localizes every label on each request and fills in the domain on first display.
 * btnContinue_Click authenticates the typed credentials, looks the account up through
 * BusinessSystem, and then either redirects or shows a bad-credentials message. Domain and user
 * name reach the next page through session state, and failures pass an error code in session to
 * GenericError.aspx. btnExit_Click clears the session and leaves.
 */
namespace PasswordReset
{
    using System;
    using System.Configuration;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.SessionState;
    using Resources;
    using Utilities;
    using Quariza.Utils;
    using Quariza.UAMS;
    using Quariza.UAMS.BusinessLogic;

    /// <summary>
    /// IRequiresSessionState gives the handler read-write session access, which the session writes
    /// below depend on.
    /// </summary>
    public class UpdateRegistrationEntry : System.Web.UI.Page, IRequiresSessionState
    {
        protected System.Web.UI.WebControls.Button Button1;
        /// <summary>
        /// Assigned in Page_Load, which ASP.NET runs before postback control events, so
        /// btnContinue_Click can rely on it being set.
        /// </summary>
        protected System.Web.SessionState.HttpSessionState m_Session;
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTopTitle;
        protected System.Web.UI.WebControls.Label lblTopBody;
        protected System.Web.UI.WebControls.Label lblPanelTitle;
        protected System.Web.UI.WebControls.Label lblDomainName;
        protected System.Web.UI.WebControls.TextBox tbDomainName;
        protected System.Web.UI.WebControls.Label lblUserName;
        protected System.Web.UI.WebControls.TextBox tbUserName;
        protected System.Web.UI.WebControls.Label lblPassword;
        protected System.Web.UI.WebControls.TextBox tbPassword;
        protected System.Web.UI.WebControls.Label lblMessage;
        protected System.Web.UI.WebControls.Button btnContinue;
        protected System.Web.UI.WebControls.Button btnExit;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        #region Protected Members

        /// <summary>
        /// Page load event
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the argument passed in when event is triggered</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Utilities.Language.SetCultureInfo();
            // AppDomainAppPath ends with a directory separator, so appending the file name gives
            // the full path of the application's web.config.
            string applicationDirectoryPath = System.Web.HttpRuntime.AppDomainAppPath;

            IConfiguration Config =
                new Quariza.Utils.Configuration(applicationDirectoryPath + "web.config");

            m_Session = System.Web.HttpContext.Current.Session;
            BusinessSystem bizSystem = new BusinessSystem(Config);

            lblTitle.Text = Resources.UpdateRegistrationEntryStrings.lblTitle;
            lblTopTitle.Text = Resources.UpdateRegistrationEntryStrings.lblTopTitle;
            lblTopBody.Text = Resources.UpdateRegistrationEntryStrings.lblTopBody;

            lblPanelTitle.Text = Resources.UpdateRegistrationEntryStrings.lblPanelTitle;
            lblDomainName.Text = Resources.UpdateRegistrationEntryStrings.lblDomainName;
            lblUserName.Text = Resources.UpdateRegistrationEntryStrings.lblUserName;
            lblPassword.Text = Resources.UpdateRegistrationEntryStrings.lblPassword;
            // Cleared on every load so a message set by an earlier postback does not reappear;
            // btnContinue_Click sets it again when credentials fail.
            lblMessage.Text = "";

            btnContinue.Text = Resources.UpdateRegistrationEntryStrings.btnContinue;
            btnExit.Text = Resources.UpdateRegistrationEntryStrings.btnExit;
            
            // Only on first display: on postbacks the box keeps whatever the user typed, because
            // posted data restores it.
            if (!IsPostBack)
            {
                tbDomainName.Text = bizSystem.GetDomainName();
            }
        }
               
        /// <summary>
        /// Continue button click event
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the argument passed in when event is triggered</param>
        protected void btnContinue_Click(object sender, EventArgs e)
        {     
            String domain = tbDomainName.Text;
            String username = tbUserName.Text;
            // Both flags start false, so a failed lookup combined with failed authentication falls
            // through to the bad-credentials message.
            bool authenticated = false;
            bool userFound = false;

            string applicationDirectoryPath = System.Web.HttpRuntime.AppDomainAppPath;

            IConfiguration Config =
                new Quariza.Utils.Configuration(applicationDirectoryPath + "web.config");

            BusinessSystem bizSystem = new BusinessSystem(Config);
            IUserAccount userAccount =
                new UserAccount(Config);
            userAccount.DomainName = domain;
            userAccount.UserName = username;

            try
            {
                // Checks the password against the directory before the account lookup. If this
                // call does not throw, the lookup below runs whether it returned true or false.
                authenticated = userAccount.Authenticate(AuthenticationType.Directory, tbPassword.Text);
            }
            catch (Quariza.UAMS.BusinessLogic.BusinessLogicLayerException exception)
            {
                // Code 6005 is forwarded unchanged for GenericError to display; any other
                // business-logic code is reported as NotAuthorized.
                if (exception.ErrorCode == 6005)
                {
                    System.Web.HttpContext.Current.Session["ErrorCode"] =
                        exception.ErrorCode;
                }
                else
                {
                    System.Web.HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.NotAuthorized;
                }
                // Response.Redirect(url) ends the response by throwing ThreadAbortException, so on
                // these error paths the lookup after the try block is never reached.
                Response.Redirect("GenericError.aspx");
            }
            catch (Quariza.AccountManagement.AccountManagementException)
            {
                System.Web.HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.Generic;
                Response.Redirect("GenericError.aspx");
            }
            catch (Exception)
            { 
                System.Web.HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.Generic;
                Response.Redirect("GenericError.aspx");            
            }
            
            // Replaces the object used for authentication with the stored account, or with null
            // when no account matches the domain and name.
            userAccount = bizSystem.FindUserAccountByDomainAndName(domain, username);

            if (userAccount != null)
            {
                userFound = true;
            }

            lblMessage.Text = "";

            if (userFound)
            {
                // An inactive account goes to UserAccountInactive.aspx whether or not the password
                // was right.
                if (userAccount.IsActive)
                {
                    if (authenticated)
                    {
                        // Written before the redirect so the target page can read which account it
                        // is serving.
                        m_Session.Add("DomainName", domain);
                        m_Session.Add("UserName", username);

                        // Example: a found, active, authenticated user whose
                        // IsChallengePolicyValid is true goes to UpdateRegistration.aspx; when it
                        // is false, the same user goes to Register.aspx.
                        if (userAccount.IsChallengePolicyValid == true)
                        {
                            Response.Redirect("UpdateRegistration.aspx");
                        }
                        else
                        {
                            Response.Redirect("Register.aspx");
                        }
                    }
                    else
                    {
                        lblMessage.Text =
                            Resources.UpdateRegistrationEntryStrings.txtBadCredentials;
                    }
                }
                else
                {
                    Response.Redirect("UserAccountInactive.aspx");
                }
            }
            else if (authenticated)
            {
                // An authenticated user with no stored account goes straight to Register.aspx with
                // the same two session keys.
                m_Session.Add("DomainName", domain);
                m_Session.Add("UserName", username);
                Response.Redirect("Register.aspx");
            }
            else
            {
                lblMessage.Text =
                    Resources.UpdateRegistrationEntryStrings.txtBadCredentials;
            }
        }

        /// <summary>
        /// Exit button click event
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the argument passed in when event is triggered</param>
        protected void btnExit_Click(object sender, EventArgs e)
        {
            // RemoveAll empties the session at once, while Abandon ends it only after the current
            // request. Together they make sure the stored values are already gone before Exit.aspx
            // loads.
            System.Web.HttpContext.Current.Session.RemoveAll();
            System.Web.HttpContext.Current.Session.Abandon();

            Response.Redirect("Exit.aspx");
        }

        #endregion

        #region Initialisation

        /// <summary>
        /// Page init event
        /// </summary>
        /// <param name="e">the argument passed in when event is triggered</param>
        override protected void OnInit(EventArgs e)
        {
            // Same order as the error page: local setup first, then the base Init handling.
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
