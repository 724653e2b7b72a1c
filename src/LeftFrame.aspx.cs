/*
 * Shows the announcement list for the left frame. On the first request only, it sets the culture,
 * builds an Announcement from the web.config at the application root, and binds the result of
 * GetAllAnnouncements to the repeater. When that data set is null, or its first table has no rows,
 * the repeater is bound to what GetNoAnnouncements returns for the localized no-announcements
 * text. Postbacks run none of this.
 */
using System;
using System.ComponentModel;
using System.Data;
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
	public class LeftFrame : System.Web.UI.Page, IRequiresSessionState
    {
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Repeater rptAnnouncements;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        /// <summary>
        /// Hides the base Profile with a typed view of the same context profile; the cast throws
        /// InvalidCastException if the profile is of another type.
        /// </summary>
        protected new System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return (System.Web.Profile.DefaultProfile)this.Context.Profile;
            }
        }
        /// <summary>
        /// Typed view of the application instance; the cast throws if the instance is not
        /// ASP.global_asax.
        /// </summary>
        protected new ASP.global_asax ApplicationInstance
        {
            get
            {
                return (ASP.global_asax)this.Context.ApplicationInstance;
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
		{
            // Labels and data binding are set only on the first request, not on postbacks.
            if (!IsPostBack)
            {
                Utilities.Language.SetCultureInfo();

                string dir = System.Web.HttpRuntime.AppDomainAppPath;
                Configuration config = new Configuration(dir + "web.config");

				lblTitle.Text = Resources.LeftFrameStrings.lblTitle; 
				
				IAnnouncement iAnnouncement = new Announcement(config);

                System.Data.DataSet dataSet = iAnnouncement.GetAllAnnouncements();
                if (dataSet != null)
                {
                    // Only the first table is consulted; rows in any later tables are ignored when
                    // choosing between the real list and the placeholder.
                    if (dataSet.Tables[0].Rows.Count > 0)
                    {
                        rptAnnouncements.DataSource = dataSet;
                        rptAnnouncements.DataBind();
                    }
                    else
                    {
                        rptAnnouncements.DataSource = iAnnouncement.GetNoAnnouncements(@"", Resources.LeftFrameStrings.txtNoAnnouncements);
                        rptAnnouncements.DataBind();
                    }
                }
                else
                {
                    rptAnnouncements.DataSource = iAnnouncement.GetNoAnnouncements(@"", Resources.LeftFrameStrings.txtNoAnnouncements);
                    rptAnnouncements.DataBind();
                }
            }
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so anything wired there exists before the
		/// Init event fires.
		/// </summary>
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
