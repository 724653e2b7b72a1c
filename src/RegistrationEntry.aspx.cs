/*
 * Lets a user who knows a Windows password start or update their registration. On every request,
 * Page_Load sets all localized labels, resets the message to a non-breaking space, and on the
 * first request prefills the domain from BusinessSystem.GetDomainName. btnContinue_Click
 * authenticates a new UserAccount with the typed domain, name and password. On an exception it
 * stores an error code in session and goes to GenericError.aspx. It then looks up the account to
 * choose Register.aspx, UpdateRegistration.aspx or UserAccountInactive.aspx. Valid credentials put
 * DomainName and UserName into session for the pages that follow; btnExit_Click clears and
 * abandons the session.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using Quariza.Utils;
using Quariza.UAMS;
using Quariza.UAMS.BusinessLogic;
using Quariza.UAMS.Presentation;
using Quariza.AccountManagement;


namespace PasswordReset
{
    public class RegistrationEntry : System.Web.UI.Page, IRequiresSessionState
    {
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
        protected System.Web.UI.WebControls.Button Button1;
        /// <summary>
        /// Captured in Page_Load, which runs before the click handlers, so btnContinue_Click can
        /// rely on it being set.
        /// </summary>
        private System.Web.SessionState.HttpSessionState m_Session;

        protected new System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return (System.Web.Profile.DefaultProfile)this.Context.Profile;
            }
        }
        protected new ASP.global_asax ApplicationInstance
        {
            get
            {
                return (ASP.global_asax)this.Context.ApplicationInstance;
            }
        }


        protected void Page_Load(object sender, System.EventArgs e)
        {
            Utilities.Language.SetCultureInfo();

            string dir = System.Web.HttpRuntime.AppDomainAppPath;
            Configuration config = new Configuration(dir + "web.config");
            m_Session = HttpContext.Current.Session;

            BusinessSystem sys = new BusinessSystem(config);

            lblTitle.Text = Resources.RegistrationEntryStrings.lblTitle; 
			lblTopTitle.Text = Resources.RegistrationEntryStrings.lblTopTitle; 
			lblTopBody.Text = Resources.RegistrationEntryStrings.lblTopBody; 			
			lblPanelTitle.Text = Resources.RegistrationEntryStrings.lblPanelTitle; 
			lblDomainName.Text = Resources.RegistrationEntryStrings.lblDomainName; 
			lblUserName.Text = Resources.RegistrationEntryStrings.lblUserName; 
			lblPassword.Text = Resources.RegistrationEntryStrings.lblPassword; 
			// Reset on every request; since Page_Load runs before the click handler, a message set
			// by btnContinue_Click shows only on that response. The Label writes the text as
			// markup, so it renders as a space.
			lblMessage.Text = @"&nbsp;"; 
			btnContinue.Text = Resources.RegistrationEntryStrings.btnContinue; 
			btnExit.Text = Resources.RegistrationEntryStrings.btnExit; 

            // Prefilled only on the first request, so a domain the user edits survives postbacks.
            if (!IsPostBack)
			{ 
				tbDomainName.Text = sys.GetDomainName();
			}
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary> 
        ///    Required method for Designer support - do not modify 
        ///    the contents of this method with the code editor.
        /// </summary> 
        private void InitializeComponent()
        {

        }


        protected void btnContinue_Click(object sender, System.EventArgs e)
        {

            string domain = tbDomainName.Text;
            string userName = tbUserName.Text;
            bool isRegistered = false;
            bool goodCredentials = false;

            string dir = System.Web.HttpRuntime.AppDomainAppPath;
            // A fresh Configuration and BusinessSystem are built here rather than reused from
            // Page_Load.
            Configuration config = new Configuration(dir + "web.config");
            BusinessSystem sys = new BusinessSystem(config);
            // This object carries only the domain and name, for authentication; the variable is
            // later replaced by the looked-up account.
            IUserAccount userAccount = new UserAccount(config);
            userAccount.DomainName = domain;
            userAccount.UserName = userName;

            try
            {
                goodCredentials = userAccount.Authenticate(AuthenticationType.Windows, tbPassword.Text);
            }
            catch (BusinessLogicLayerException bex)
            {
                // Business-layer code 6005 is stored as NotAuthorized (5004); any other code is
                // stored unchanged, so GenericError.aspx can receive values outside the ErrorCode
                // enum.
                if (bex.ErrorCode == 6005)
                {
                    HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.NotAuthorized;
                }
                else
                {
                    HttpContext.Current.Session["ErrorCode"] = bex.ErrorCode;
                }
                // The redirect ends the request, so the lookup below runs only when Authenticate
                // returned without throwing.
                Response.Redirect("GenericError.aspx");
            }
            catch (AccountManagementException) 
            {
                HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.Generic; 
                Response.Redirect("GenericError.aspx");
            } 
            catch (System.Exception) 
            {
                HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.Generic; 
                Response.Redirect("GenericError.aspx");
            }


            // Does the user account exist?
            userAccount = sys.FindUserAccountByDomainAndName(domain, userName);
            // The lookup runs even when the password was wrong. A null result means not
            // registered, and userAccount is dereferenced only in the registered branch.
            if (userAccount != null)
            {
                isRegistered = true;
            }

            // Session.Add overwrites an existing key, so a repeated attempt replaces the names
            // stored earlier.
            if (goodCredentials == true)
            {
                // Save constants we need in the ResetChallenge stuff.
                m_Session.Add("DomainName", domain);
                m_Session.Add("UserName", userName);
                // An unregistered account and an account whose challenge policy is no longer valid
                // both end at Register.aspx.
                if (isRegistered == false)
                {
                    Response.Redirect("Register.aspx");
                }
                else
                {
                    if (userAccount.IsActive == true)   // Did admin deactivate it?
                    {
                        if (userAccount.IsChallengePolicyValid == true)
                        {
                            // We know the user name, they know the password and they are already registered
                            Response.Redirect("UpdateRegistration.aspx");
                        }
                        else
                        {
                            // The N:M QA policy as changed.  Require a re-registration.
                            Response.Redirect("Register.aspx");
                        }
                    }
                    else
                    {
                        // The user account has been deactivated by the admin.
                        Response.Redirect("UserAccountInactive.aspx");
                    }
                }
            }
            else
            {
                // We don't know the user name or the password is bad.
                lblMessage.Text = Resources.RegistrationEntryStrings.txtBadCredentials;
            }
        }
		/// <summary>
		/// RemoveAll empties the session at once, while Abandon takes effect when the request ends.
		/// </summary>
		protected void btnExit_Click(object sender, System.EventArgs e) 
		{ 
            HttpContext.Current.Session.RemoveAll();
            HttpContext.Current.Session.Abandon();
            Response.Redirect("Exit.aspx"); 
		} 
    }
}
