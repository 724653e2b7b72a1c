namespace PasswordReset
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Quariza.Utils;
	using Quariza.UAMS;
	using Quariza.UAMS.BusinessLogic;	

	/// <summary>
	///		Summary description for WebForm1.
	/// </summary>
	public class WebForm1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.ImageButton OkButton;
		protected System.Web.UI.WebControls.Label lblProductName;
		protected System.Web.UI.WebControls.Label lblLicensesUsed;
		protected System.Web.UI.WebControls.Label lblCopyrightText;
		protected System.Web.UI.WebControls.Label lblTrademark;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // The culture is set here, before any resource string below is read.
            Utilities.Language.SetCultureInfo();
            string Directory						= System.Web.HttpRuntime.AppDomainAppPath;
			Configuration config					= new Configuration(Directory + "web.config");
			Quariza.UAMS.BusinessLogic.BusinessSystem businessSystem = new BusinessSystem(config);
			int	activeRegisteredUsers				= businessSystem.GetNumberOfActiveRegisteredUserAccounts();
			int numberOfLicenses					= businessSystem.GetNumberOfLicenses();
			string versionText						= businessSystem.GetPasswordResetVersion();
			lblProductName.Text						= String.Format(PasswordReset.Resources.AboutStrings.lblProductName, versionText);
			// The active account count and the license count are passed as format arguments 0 and
			// 1, in that order; for 40 and 100 the resource text receives those two numbers.
			lblLicensesUsed.Text					= String.Format(PasswordReset.Resources.AboutStrings.lblLicensesUsed , activeRegisteredUsers, numberOfLicenses);
			lblCopyrightText.Text					= PasswordReset.Resources.AboutStrings.lblCopyrightText;
			lblTrademark.Text						= PasswordReset.Resources.AboutStrings.lblTrademark;
			// The page title comes from the same resource set as the labels.
			Page.Title								= PasswordReset.Resources.AboutStrings.title;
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
	}
}
