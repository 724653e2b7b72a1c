using System;
using System.ComponentModel;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;

using Utilities;

namespace PasswordReset
{
	/// <summary>
	/// Tells the user that the session has timed out and offers to start over.
	/// </summary>
	public class SessionTimedOut : System.Web.UI.Page
	{
        /// <summary>
        /// Container for all the labels and controls on the form.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTopText;
        protected System.Web.UI.WebControls.Button btnReset;
        protected System.Web.UI.WebControls.Button btnRegister;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected new DefaultProfile Profile
        {
            get { return (DefaultProfile) Context.Profile; }
        }

        protected new ASP.global_asax ApplicationInstance
        {
            get { return (ASP.global_asax) Context.ApplicationInstance; }
        }

        /// <summary>
        /// Handles calling the SetCultureInfo method to alter strings if necessary, as well as
        /// initializing the strings on the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
		{
			// No session values are read, so the page works after the session has expired.
			Language.SetCultureInfo();

            this.lblTitle.Text = Resources.SessionTimedOutStrings.lblTitle;
			this.lblTopText.Text = Resources.SessionTimedOutStrings.lblTopText;
			this.btnReset.Text = Resources.SessionTimedOutStrings.btnReset;
			this.btnRegister.Text = Resources.SessionTimedOutStrings.btnRegister;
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
        /// Redirect to the Reset workflow upon clicking reset password.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnReset_Click(object sender, System.EventArgs e)
        {
            // Restarts at ResetEntry, which stores fresh names in the session.
            Response.Redirect("ResetEntry.aspx");
        }

        /// <summary>
        /// Redirect to the Register workflow upon clicking register.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnRegister_Click(object sender, System.EventArgs e)
        {
            // Restarts registration at the welcome page, which reads nothing from the session.
            Response.Redirect("RegistrationWelcome.aspx");
        }
    }
}
