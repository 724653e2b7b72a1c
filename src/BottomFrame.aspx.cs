using System;
using System.ComponentModel;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PasswordReset
{
	/// <summary>
	/// Chooses the page shown in the bottom frame from the Target query string value.
	/// </summary>
	public class BottomFrame : System.Web.UI.Page
	{
        /// <summary>
        /// Stays null when Target is missing or matches none of the four values checked in
        /// Page_Load.
        /// </summary>
        protected string m_Target;

        protected new DefaultProfile Profile
        {
            get { return (DefaultProfile) Context.Profile; }
        }

        protected new ASP.global_asax ApplicationInstance
        {
            get { return (ASP.global_asax) Context.ApplicationInstance; }
        }

        protected void Page_Load(object sender, System.EventArgs e)
		{
			// The == comparison is ordinal and case-sensitive, so "resetpassword" matches nothing.
			// Each match returns at once, so at most one target is set.
			if (Request.QueryString["Target"] == "ResetPassword")
			{
				m_Target = "ResetEntry.aspx";
                return;
			}
			if (Request.QueryString["Target"] == "Register")
			{
				m_Target = "RegistrationWelcome.aspx";
                return;
			}
            if (Request.QueryString["Target"] == "UpdateRegistration")
            {
                m_Target = "UpdateRegistrationEntry.aspx";
                return;
            }
            if (Request.QueryString["Target"] == "GettingStarted")
            {
                m_Target = "GettingStarted.aspx";
                return;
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
    }
}
