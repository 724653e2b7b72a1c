/*
 * Tells the user their account is inactive and offers an exit that clears and abandons the
 * session. Page_Load reads DomainName and UserName only inside a try, so the only thing that
 * redirects to SessionExpired.aspx is a session read that throws. The values go into locals of the
 * try block and are not used afterward. Null entries are not checked, so the labels are filled
 * whether or not the names are present.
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


namespace PasswordReset
{
	public class UserAccountInactive : System.Web.UI.Page, IRequiresSessionState
    {
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTop;
        protected System.Web.UI.WebControls.Button btnExit;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
            Utilities.Language.SetCultureInfo();

            try
            {
                string domainName = (string)HttpContext.Current.Session["DomainName"];
                string userName = (string)HttpContext.Current.Session["UserName"];
            }
            catch (System.Exception) 
            {
                Response.Redirect("SessionExpired.aspx");
            }

			// The labels are set on every request, postbacks included.
			lblTitle.Text = Resources.UserAccountInactiveStrings.lblTitle; 
			lblTop.Text = Resources.UserAccountInactiveStrings.lblTop; 
			btnExit.Text = Resources.UserAccountInactiveStrings.btnExit; 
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
		/// Same exit as the other pages: clear the entries, abandon the session, then go to
		/// Exit.aspx.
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
