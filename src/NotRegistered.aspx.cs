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
	/// Summary description for NotRegistered.
	/// </summary>
	public class NotRegistered : System.Web.UI.Page
	{
		/// <summary>
		/// Page shown when the account has no registration. It offers to register or to exit.
		/// </summary>
		protected System.Web.UI.WebControls.Label lblTitle;
		protected System.Web.UI.WebControls.Label lblTopTitle;
		protected System.Web.UI.WebControls.Label lblTopBody;
		protected System.Web.UI.WebControls.Button btnRegister;
		protected System.Web.UI.WebControls.Button btnExit;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Get the current culture info set based on the browser language setting
			Utilities.Language.SetCultureInfo();

			// Display text
			this.lblTitle.Text = Resources.NotRegisteredStrings.lblTitle;
			this.lblTopTitle.Text = Resources.NotRegisteredStrings.lblTopTitle;
			this.lblTopBody.Text = Resources.NotRegisteredStrings.lblTopBody;		
			this.btnRegister.Text = Resources.NotRegisteredStrings.btnRegister;
			this.btnExit.Text = Resources.NotRegisteredStrings.btnExit;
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

	
		/// <summary>
		/// The session is cleared before going to Exit.aspx, so going back cannot reuse the domain
		/// and user name.
		/// </summary>
		protected void btnExit_Click(object sender, System.EventArgs e)
		{
			// now clear out the session
			HttpContext.Current.Session.RemoveAll();
			HttpContext.Current.Session.Abandon();

			Response.Redirect("Exit.aspx");
		}

		protected void btnRegister_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("RegistrationWelcome.aspx");
		}
	}
}
