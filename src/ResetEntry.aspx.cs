using System;
using System.ComponentModel;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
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
    /// Collects the domain and logon name of a user who wants to reset a password.
    /// </summary>
    public class ResetEntry : System.Web.UI.Page
    {
        /// <summary>
        /// Container for all the labels and controls on the form.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTopTitle;
        protected System.Web.UI.WebControls.Label lblTopBody;
        protected System.Web.UI.WebControls.Label lblPanelTitle;
        protected System.Web.UI.WebControls.Label lblDomainName;
        protected System.Web.UI.WebControls.TextBox tbDomainName;
        protected System.Web.UI.WebControls.Label lblUserName;
        protected System.Web.UI.WebControls.TextBox tbUserName;
        protected System.Web.UI.WebControls.Label lblPanelFooter;
        protected System.Web.UI.WebControls.Button btnContinue;
        protected System.Web.UI.WebControls.Button btnExit;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Button Button1;

        /// <summary>
        /// Set in Page_Load, which runs before the click handlers, so btnContinue_Click can use it.
        /// </summary>
        private System.Web.SessionState.HttpSessionState m_Session;
        /// <summary>
        /// Rebuilt from web.config on every request and reused by btnContinue_Click.
        /// </summary>
        private Configuration m_Configuration;

        protected new DefaultProfile Profile
        {
            get { return (DefaultProfile) Context.Profile; }
        }

        protected new ASP.global_asax ApplicationInstance
        {
            get { return (ASP.global_asax) Context.ApplicationInstance; }
        }

        /// <summary>
        /// Initializes all the strings on the forms and sets the link to the domain name as 
        /// appropriate. Also obtaisn a reference to the session object.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
		{
            m_Session = HttpContext.Current.Session;

			Language.SetCultureInfo();

            m_Configuration = new Configuration(HttpRuntime.AppDomainAppPath + "web.config");
            BusinessSystem businessSystem = new BusinessSystem(m_Configuration);
            PresentationConfig presentationConfig = (PresentationConfig)m_Configuration.GetConfig("Presentation/Views");
            ViewConfig viewConfig = (ViewConfig)presentationConfig.Views["ResetEntry"];
            // Appended to lblTopBody unchanged. Label text is not encoded, so markup in this label
            // is rendered.
            string strHelpLink = viewConfig.GetLabel("Help", "neutral");

            this.lblTitle.Text = Resources.ResetEntryStrings.lblTitle;
            Trace.Write("lblTitle", "Text for title was set");
			this.lblTopTitle.Text = Resources.ResetEntryStrings.lblTopTitle;
            this.lblTopBody.Text = Resources.ResetEntryStrings.lblTopBody + strHelpLink;
			this.lblPanelTitle.Text = Resources.ResetEntryStrings.lblPanelTitle;
			this.lblDomainName.Text = Resources.ResetEntryStrings.lblDomainName;
			this.lblUserName.Text = Resources.ResetEntryStrings.lblUserName;
			this.lblPanelFooter.Text = Resources.ResetEntryStrings.lblPanelFooter;
			this.btnContinue.Text = Resources.ResetEntryStrings.btnContinue;
			this.btnExit.Text = Resources.ResetEntryStrings.btnExit;

            // Initial scenario - when the user first comes to the form have the domain name populated.
            if (!IsPostBack)
            {
                // Only the first request fills the domain; on postback the box keeps what the user
                // typed.
                tbDomainName.Text = businessSystem.GetDomainName();
            }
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
		/// This event handler redirects to the challenge screen if the user exists and is not 
		/// disabled, or redirects to the disabled screen if the user is disabled, or to the not
		/// Registered screen if the user does not exist.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btnContinue_Click(object sender, System.EventArgs e)
		{
			string domain = tbDomainName.Text;
			string account = tbUserName.Text;

            // Put domain name and logon name in session.
            m_Session.Add("DomainName", domain);
            // Stored before the license check and lookup, so the names are in the session for
            // every outcome below. Add replaces values left from an earlier attempt.
            m_Session.Add("UserName", account);

            // Verify that the license file is in place.
			BusinessSystem businessSystem = new BusinessSystem(m_Configuration);
			// A missing license ends the request here, before any account lookup.
			if(!businessSystem.CheckLicenseFile())
			{
                Context.Session["ErrorCode"] = (int)ErrorCodes.NoLicense;
                Response.Redirect("GenericError.aspx");
			}

			// Check for the user in the tree.
            IUserAccount userAccount = businessSystem.FindUserAccountByDomainAndName(domain, account);
			// IsActive is tested before IsEnabled, so an account that is both inactive and
			// disabled goes to the inactive page.
			if(userAccount != null)
			{
                if(userAccount.IsActive)
                {
                    if(userAccount.IsEnabled)
                    {
                        Response.Redirect("QAChallenge.aspx");
                    }
                    else
                    {
                        // User is disabled.
                        Response.Redirect("UserAccountDisabled.aspx");
                    }
                }
                else
                {
                    // User is inactive.
                    Response.Redirect("UserAccountInactive.aspx");
                }
			}
			else
			{
                // User is not registered.
				Response.Redirect("NotRegistered.aspx");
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
	}
}
