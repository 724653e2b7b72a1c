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
    /// Display welcome message if user registers successfully.
    /// </summary>
    public class RegistrationSuccessful : System.Web.UI.Page
    {
        /// <summary>
        /// Container for all the labels and controls on the form.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTopTitle;
        protected System.Web.UI.WebControls.Label lblTopBody;
        protected System.Web.UI.WebControls.Button btnExit;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        private string m_DomainName;
        private string m_UserName;

        /// <summary>
        /// Initializes the strings on the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The session is abandoned during the first load. A postback, such as the Exit click,
            // therefore skips this block, and the labels keep their text from view state.
            if(!IsPostBack)
            {
                Language.SetCultureInfo();

                // Same session checks as the other pages. Each redirect ends the request before
                // the session is cleared.
                try
                {
                    m_DomainName = (string)Context.Session["DomainName"];
                    m_UserName = (string)Context.Session["UserName"];
                }
                catch(Exception)
                {
                    Response.Redirect("SessionExpired.aspx");
                }
                if(m_DomainName == null || m_UserName == null)
                {
                    Response.Redirect("SessionExpired.aspx");
                }

                // Remove the data from the session object to prevent unauthorized access.
                Context.Session.RemoveAll();
                Context.Session.Abandon();
            
                // The labels use the names copied into fields above, because the session has
                // already been cleared.
                lblTitle.Text = Resources.RegistrationSuccessfulStrings.lblTitle;
                string logonName = m_DomainName + "\\" + m_UserName;
                lblTopTitle.Text = Resources.RegistrationSuccessfulStrings.lblTopTitle;
                lblTopBody.Text = string.Format(Resources.RegistrationSuccessfulStrings.lblTopBody, logonName);
                btnExit.Text = Resources.RegistrationSuccessfulStrings.btnExit;
            }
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
        /// Exit the current web session and force the user to close both windows.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnExit_Click(object sender, System.EventArgs e)
        {
            // The session was already abandoned on first load; this clears whatever a postback may
            // have started.
            Context.Session.RemoveAll();
            Context.Session.Abandon();
            Response.Redirect("Exit.aspx");
        }

        protected new DefaultProfile Profile
        {
            get { return (DefaultProfile) Context.Profile; }
        }

        protected new ASP.global_asax ApplicationInstance
        {
            get { return (ASP.global_asax) Context.ApplicationInstance; }
        }
    }
}
