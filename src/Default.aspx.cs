/*
 * Declares a page class whose Load handler is empty, so the page renders only what its markup
 * defines.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Quariza.UAMS;
using Quariza.UAMS.BusinessLogic;
using Quariza.Utils;

public class _Default : System.Web.UI.Page
{
	protected System.Web.UI.HtmlControls.HtmlForm form1;

	protected void Page_Load(object sender, System.EventArgs e)
	{
	}
}
