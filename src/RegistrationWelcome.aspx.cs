using System;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;

using Utilities;

namespace PasswordReset
{
    /// <summary>
    /// Introduces new users to the password reset service, and tells them how to register to use it.
    /// </summary>
    public class RegistrationWelcome : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTopTitle;
        protected System.Web.UI.WebControls.Label lblTopBody;
        protected System.Web.UI.WebControls.Button btnRegister;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        /// <summary>
        /// Handles calling the SetCultureInfo method to alter strings if necessary, as well as
        /// initializing the strings on the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // No session values are read here, so the page works before any names are stored.
            Language.SetCultureInfo();

            // Set on every request, postbacks included.
            this.lblTitle.Text = Resources.RegistrationWelcomeStrings.lblTitle;
            this.lblTopTitle.Text = Resources.RegistrationWelcomeStrings.lblTopTitle;
            this.lblTopBody.Text = Resources.RegistrationWelcomeStrings.lblTopBody;
            this.btnRegister.Text = Resources.RegistrationWelcomeStrings.btnRegister;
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
        /// Send the user on to the register page upon clicking register.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnRegister_Click(object sender, System.EventArgs e)
        {
            // This page stores nothing in the session. The domain and user names read by later
            // registration pages must be set elsewhere first.
            Response.Redirect("RegistrationEntry.aspx");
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
