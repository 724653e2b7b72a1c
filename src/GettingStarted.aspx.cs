/*
 * Shows a localized starting menu with three image buttons, each sending the user to a different
 * flow: registration, password reset, or updating a registration. Page_Load sets the culture first
 * and then fills every label from the resource strings. The buttons' click handlers are attached
 * in InitializeComponent, which OnInit calls on each request, and each handler only redirects.
 */
namespace PasswordReset
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class GettingStarted : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblTitle;
		protected System.Web.UI.WebControls.Label lblMsg;
		protected System.Web.UI.WebControls.ImageButton ibtnRegister;
		protected System.Web.UI.WebControls.Label lblRegistration;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.Label lblRegistrationBody;
		protected System.Web.UI.WebControls.ImageButton ibtnResetPassword;
		protected System.Web.UI.WebControls.Label lblUnlock;
		protected System.Web.UI.WebControls.HyperLink HyperLink2;
		protected System.Web.UI.WebControls.Label lblUnlockBody;
		protected System.Web.UI.WebControls.ImageButton ibtnUpdateRegistration;
		protected System.Web.UI.WebControls.Label lblUpdateRegistration;
		protected System.Web.UI.WebControls.HyperLink HyperLink3;
		protected System.Web.UI.WebControls.Label lblUpdateRegistrationBody;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		/// <summary>
		/// There is no IsPostBack check, so the culture and label text are set again on every
		/// request, including the postback of a button click.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Get the current culture info set based on the browser language setting
			Utilities.Language.SetCultureInfo();
            
			// Display text
			lblTitle.Text					= PasswordReset.Resources.GettingStartedStrings.lblTitle;
			lblMsg.Text						= PasswordReset.Resources.GettingStartedStrings.lblMsg;
			lblRegistration.Text			= PasswordReset.Resources.GettingStartedStrings.lblRegistration;
			lblRegistrationBody.Text		= PasswordReset.Resources.GettingStartedStrings.lblRegistrationBody;
			lblUnlock.Text					= PasswordReset.Resources.GettingStartedStrings.lblUnlock;
			lblUnlockBody.Text				= PasswordReset.Resources.GettingStartedStrings.lblUnlockBody;
			lblUpdateRegistration.Text		= PasswordReset.Resources.GettingStartedStrings.lblUpdateRegistration;
			lblUpdateRegistrationBody.Text	= PasswordReset.Resources.GettingStartedStrings.lblUpdateRegistrationBody;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent must keep running here on postbacks as well, because the three
			// click handlers are private and are attached only there; without it a click would
			// post back and redirect nowhere.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ibtnRegister.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnRegister_Click);
			this.ibtnResetPassword.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnResetPassword_Click);
			this.ibtnUpdateRegistration.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnUpdateRegistration_Click);
		}
		#endregion

		/// <summary>
		/// The click coordinates in e are ignored, so any click on the image goes to the
		/// registration flow.
		/// </summary>
		private void ibtnRegister_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("RegistrationWelcome.aspx");
		}

		private void ibtnResetPassword_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Response.Redirect ends the current response, so nothing after it in the request
			// runs.
			Response.Redirect("ResetEntry.aspx");
		}

		private void ibtnUpdateRegistration_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("UpdateRegistrationEntry.aspx");
		}
	}
}
