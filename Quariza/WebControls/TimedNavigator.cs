using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Quariza.WebControls
{
    /// <summary>
    /// Sends the browser to NavigateUrl once TimeOut seconds have passed on the page, through an
    /// onload script on ParentBody. It renders nothing itself.
    /// </summary>
    public class TimedNavigator : Control
    {
        private int m_TimeOut;
        private HtmlGenericControl m_ParentBody;
        private string m_NavigateUrl;

        public int TimeOut
        {
            get { return m_TimeOut; }
            set { m_TimeOut = value; }
        }

        public HtmlGenericControl ParentBody
        {
            get { return m_ParentBody; }
            set { m_ParentBody = value; }
        }

        public string NavigateUrl
        {
            get { return m_NavigateUrl; }
            set { m_NavigateUrl = value; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if(m_TimeOut > 0)
            {
                m_ParentBody.Attributes["onload"] = "window.setTimeout(function() { window.location.href = '"
                    + m_NavigateUrl + "'; }, " + (m_TimeOut * 1000) + ");";
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}
