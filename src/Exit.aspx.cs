namespace PasswordReset
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Quariza.UAMS;
	using Quariza.UAMS.BusinessLogic;
	using Quariza.Utils;
	using Quariza.UAMS.Presentation;

	/// <summary>
	///		Summary description for Exit.
	/// </summary>
	public class Exit : System.Web.UI.Page
	{
		/// <summary>
		/// Page shown after the session is cleared. It offers to start a reset or registration
		/// again, or to close the browser.
		/// </summary>
		protected System.Web.UI.WebControls.Label lblTitle;
		protected System.Web.UI.WebControls.Label lblTopText;
		protected System.Web.UI.WebControls.Label lblMsgText;
		protected System.Web.UI.WebControls.Button btnReset;
		protected System.Web.UI.WebControls.Button btnRegister;
		protected System.Web.UI.WebControls.Button btnCloseBrowser;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Get the current culture info set based on the browser language setting
			Utilities.Language.SetCultureInfo();

			// Display text
			lblTitle.Text			= PasswordReset.Resources.ExitStrings.lblTitle;
			lblTopText.Text			= PasswordReset.Resources.ExitStrings.lblTopText;
			lblMsgText.Text			= PasswordReset.Resources.ExitStrings.lblMsgText;
			btnReset.Text			= PasswordReset.Resources.ExitStrings.btnReset;
			btnRegister.Text		= PasswordReset.Resources.ExitStrings.btnRegister;
			btnCloseBrowser.Text	= PasswordReset.Resources.ExitStrings.btnCloseBrowser;
			// Closing runs in the browser through the page's CloseBrowser script. Nothing happens
			// on the server when this button is clicked.
			btnCloseBrowser.Attributes.Add("onclick", "CloseBrowser();");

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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion

		protected void btnReset_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ResetEntry.aspx");
		}

		protected void btnRegister_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("RegistrationWelcome.aspx");
		}

		protected void btnCloseBrowser_Click(object sender, System.EventArgs e)
		{

		}
	}
}
