/*
 * Tells the user their account is disabled and until when. On every request, Page_Load takes
 * DomainName and UserName from session and redirects to SessionExpired.aspx if either is absent or
 * not a string. It then looks up the account through BusinessSystem and puts its DisabledUntil
 * value into the localized lblTop format string. Exit clears and abandons the session.
 */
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


namespace PasswordReset
{
	public class UserAccountDisabled : System.Web.UI.Page, IRequiresSessionState
    {
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTop;
        protected System.Web.UI.WebControls.Button btnExit;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
            Utilities.Language.SetCultureInfo();

            // A missing session entry gives null, which is sent to SessionExpired below.
            string domainName = "";
            string userName = "";
            try
            {
                // A non-string session value makes the cast throw, which the catch turns into a
                // SessionExpired.aspx redirect.
                domainName = (string)HttpContext.Current.Session["DomainName"];
                userName = (string)HttpContext.Current.Session["UserName"];
            }
            catch
            {
                Response.Redirect("SessionExpired.aspx");
            }
            if (domainName == null || userName == null)
            {
                Response.Redirect("SessionExpired.aspx");
            }

            //Fetch the disabled until date from the user account
            string dir = System.Web.HttpRuntime.AppDomainAppPath;
            Configuration config = new Configuration(dir + "web.config");
            BusinessSystem sys = new BusinessSystem(config);
            IUserAccount userAccount = sys.FindUserAccountByDomainAndName(domainName, userName);

			lblTitle.Text = Resources.UserAccountDisabledStrings.lblTitle; 
            // ToLocalTime uses the server's time zone and treats a value of Unspecified kind as
            // UTC. "F" is the current culture's full date and time pattern.
            lblTop.Text = string.Format(Resources.UserAccountDisabledStrings.lblTop, userAccount.DisabledUntil.ToLocalTime().ToString("F"));
			btnExit.Text = Resources.UserAccountDisabledStrings.btnExit; 
		}

		override protected void OnInit(EventArgs e)
		{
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

		/// <summary>
		/// RemoveAll clears the entries immediately; Abandon ends the session when the request
		/// finishes.
		/// </summary>
		protected void btnExit_Click(object sender, System.EventArgs e)
		{
            HttpContext.Current.Session.RemoveAll();
            HttpContext.Current.Session.Abandon();
            Response.Redirect("Exit.aspx");
		}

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
    }
}
