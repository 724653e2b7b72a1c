/*
 * Fills two hidden form fields on every request, postbacks included. The help-desk URL comes from
 * the MainToolBar view and the company name from the MainTitle view, both found under
 * Presentation/Views in the web.config at the application root and read with the "neutral" label
 * argument. The casts to PresentationConfig and ViewConfig throw InvalidCastException if the
 * configuration holds other types.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Quariza.Utils;
using Quariza.UAMS.Presentation;


namespace PasswordReset
{
	public class PasswordResetContainer : System.Web.UI.Page, IRequiresSessionState
	{
        protected System.Web.UI.HtmlControls.HtmlInputHidden hfHelpDeskURL;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hfTitle;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        /// <summary>
        /// Rebuilt on each Page_Load and used only within it.
        /// </summary>
        private Configuration m_Configuration;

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

        /// <summary>
        /// Unlike the first-load-only pages, this runs on every request, so the hidden fields are
        /// refreshed on each postback too.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
		{
            Utilities.Language.SetCultureInfo();

            m_Configuration = new Configuration(System.Web.HttpRuntime.AppDomainAppPath + "web.config");
            PresentationConfig presentationConfig = (PresentationConfig)m_Configuration.GetConfig("Presentation/Views");

            ViewConfig viewConfig = (ViewConfig)presentationConfig.Views["MainToolBar"];
            hfHelpDeskURL.Value = viewConfig.GetLabel("HelpDeskURL", "neutral");

            viewConfig = (ViewConfig)presentationConfig.Views["MainTitle"];
            hfTitle.Value = viewConfig.GetLabel("CompanyName", "neutral");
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
	}
}
