namespace PasswordReset
{
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.SessionState;
	using System.Web.UI;
    using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using Quariza.Utils;
	using Quariza.UAMS;
	using Quariza.UAMS.BusinessLogic;
	using Quariza.UAMS.Presentation;

	/// <summary>
	/// Target of the redirect when the session cannot be read. It needs no session state itself.
	/// </summary>
	public class SessionExpired : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblTitle;
		protected System.Web.UI.WebControls.Label lblTopText;
		protected System.Web.UI.WebControls.Button btnReset;
		protected System.Web.UI.WebControls.Button btnRegister;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		/// <summary>
		/// Reads nothing from the session, so it works after the session has expired.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Get the current culture info set based on the browser language setting
			Utilities.Language.SetCultureInfo();

			// Display text
			this.lblTitle.Text = Resources.SessionExpiredStrings.lblTitle;
			this.lblTopText.Text = Resources.SessionExpiredStrings.lblTopText;
			this.btnReset.Text = Resources.SessionExpiredStrings.btnReset;
			this.btnRegister.Text = Resources.SessionExpiredStrings.btnRegister;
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
	}
}
