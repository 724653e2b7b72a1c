using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using Quariza.Utils;
using Quariza.UAMS;
using Quariza.UAMS.Presentation;


namespace PasswordReset
{
    public class ResetSuccessful : System.Web.UI.Page, IRequiresSessionState
    {
        protected System.Web.UI.WebControls.Label lblTitle; 
		protected System.Web.UI.WebControls.Label lblTopTitle; 
		protected System.Web.UI.WebControls.Label lblTopBody; 
		protected System.Web.UI.WebControls.Button btnExit; 

        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        private string m_DomainName = null;
        private string m_UserName = null;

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


        protected void Page_Load(object sender, System.EventArgs e)
        {
            // A postback reaches btnExit_Click without these session checks, which matters because
            // the first request has already emptied the session.
            if (!IsPostBack)
            {
                Utilities.Language.SetCultureInfo();

                try
                {
                    m_DomainName = (string)HttpContext.Current.Session["DomainName"];
                    m_UserName = (string)HttpContext.Current.Session["UserName"];
                }
                catch (System.Exception) 
                {
                    Response.Redirect("SessionExpired.aspx");
                }
                if (m_DomainName == null || m_UserName == null)
                {
                    Response.Redirect("SessionExpired.aspx");
                }

                // The names were copied into fields first, so they are still available for the
                // labels below. Because the session is emptied here, reloading the page finds no
                // names and redirects to SessionExpired.aspx.
                HttpContext.Current.Session.RemoveAll();
                HttpContext.Current.Session.Abandon();

                lblTitle.Text = Resources.ResetSuccessfulStrings.lblTitle; 
				lblTopTitle.Text = Resources.ResetSuccessfulStrings.lblTopTitle; 

                string domain_user = m_DomainName + @"\" + m_UserName;
				lblTopBody.Text = String.Format(Resources.ResetSuccessfulStrings.lblTopBody, HttpUtility.HtmlEncode(domain_user)); 

				btnExit.Text = Resources.ResetSuccessfulStrings.btnExit; 
            }
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary> 
        ///    Required method for Designer support - do not modify 
        ///    the contents of this method with the code editor.
        /// </summary> 
        private void InitializeComponent()
        {

        }


		protected void btnExit_Click(object sender, System.EventArgs e) 
		{ 
            // Ends whatever session the postback carries before leaving for Exit.aspx.
            HttpContext.Current.Session.RemoveAll();
            HttpContext.Current.Session.Abandon();
            Response.Redirect("Exit.aspx"); 
		} 
    }
}
