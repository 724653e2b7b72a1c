namespace PasswordReset
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Resources;

	/// <summary>
	/// Summary description for TopFrame.
	/// </summary>
	public class TopFrame : System.Web.UI.Page
	{
		/// <summary>
		/// Sends the browser to a static header page in the matching language.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				// Get the current culture info set based on the browser language setting
				Utilities.Language.SetCultureInfo();

				// Redirect to the supported language page (english is the default language)
				string languageCulture = Utilities.Language.GetCultureInfo().Name;
				// Only the first two letters of the culture name are compared, so "pt-PT" also
				// gets the pt-BR page. A culture name shorter than two characters would make
				// Substring throw.
				if (languageCulture.Substring(0,2).CompareTo("en") == 0)
				{
					Response.Redirect("TopFrame.htm");
					return;
				}
				else if (languageCulture.Substring(0,2).CompareTo("pt") == 0)
				{
					Response.Redirect("TopFrame-pt-BR.htm");
					return;
				}	
				else if (languageCulture.Substring(0,2).CompareTo("es") == 0)
				{
					Response.Redirect("TopFrame-es-ES.htm");
					return;
				}	
				else if (languageCulture.Substring(0,2).CompareTo("de") == 0)
				{
					Response.Redirect("TopFrame-de-DE.htm");
					return;
				}		
				else if (languageCulture.Substring(0,2).CompareTo("fr") == 0)
				{
					Response.Redirect("TopFrame-fr-FR.htm");
					return;
				}		
				else
				{
					// Any language other than en, pt, es, de or fr falls back to the English
					// header.
					Response.Redirect("TopFrame.htm");
					return;
				}	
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion
	}
}
