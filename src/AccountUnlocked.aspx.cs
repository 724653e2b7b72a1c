namespace PasswordReset
{
	using System;
	using System.Configuration;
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
	/// Confirmation page after unlocking. It needs the session's domain and user name and an
	/// optional inactivity timeout.
	/// </summary>
	public class AccountUnlocked : System.Web.UI.Page
	{
		private string m_DomainName;
		private string m_UserName;
		private Configuration m_Configuration;
		protected Quariza.WebControls.TimedNavigator TimedNavigator1;
		protected System.Web.UI.WebControls.Label lblTitle;
		protected System.Web.UI.WebControls.Label lblTopTitle;
		protected System.Web.UI.WebControls.Label lblTopBody;
		protected System.Web.UI.WebControls.Button btnReset;
		protected System.Web.UI.WebControls.Button btnExit;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl pageBody;


		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Get the current culture info set based on the browser language setting
			Utilities.Language.SetCultureInfo();

		    // Get Domain Name and User Name from the session object
			try
			{
				// A missing key gives null, not an exception. Only a missing session reaches the
				// catch.
				m_DomainName = (string)HttpContext.Current.Session["DomainName"];
				m_UserName = (string)HttpContext.Current.Session["UserName"];
			}
			catch(System.Exception)
			{
				Response.Redirect("SessionExpired.aspx");
			}

			m_Configuration = new Configuration(HttpRuntime.AppDomainAppPath + "web.config");

            PresentationConfig config = (PresentationConfig)m_Configuration.GetConfig("Presentation/Views");
            // The view key "AccountUnlocked" must exist under Presentation/Views. Otherwise
            // viewConfig is null and the TimeOut check fails.
            ViewConfig viewConfig = (ViewConfig)config.Views["AccountUnlocked"];
            // The navigator is configured only when the timeout is positive. Zero turns the
            // timeout off.
            if (viewConfig.TimeOut > 0)
            {
               this.TimedNavigator1.TimeOut = viewConfig.TimeOut;
               this.TimedNavigator1.ParentBody = this.pageBody;
            }

			// Display text
			this.lblTitle.Text = Resources.AccountUnlockedStrings.lblTitle;
			this.lblTopTitle.Text = Resources.AccountUnlockedStrings.lblTopTitle;
			this.lblTopBody.Text = Resources.AccountUnlockedStrings.lblTopBody;			
			this.btnReset.Text = Resources.AccountUnlockedStrings.btnReset;
			this.btnExit.Text = Resources.AccountUnlockedStrings.btnExit;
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
			// Goes straight to ResetPassword.aspx and depends on the session still holding the
			// account identity.
			Response.Redirect("ResetPassword.aspx");
		}	

		protected void btnExit_Click(object sender, System.EventArgs e)
		{
			// now clear out the session
			HttpContext.Current.Session.RemoveAll();
			// Clearing the session before Exit.aspx means later pages cannot act for this user.
			HttpContext.Current.Session.Abandon();

			Response.Redirect("Exit.aspx");
		}
	}
}
