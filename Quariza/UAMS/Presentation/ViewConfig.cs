using System.Xml;

namespace Quariza.UAMS.Presentation
{
    /// <summary>
    /// One view's settings: its input time-out in seconds (0 = unlimited) and its labels by language.
    /// </summary>
    public class ViewConfig
    {
        private XmlElement m_View;

        public ViewConfig(XmlElement view)
        {
            m_View = view;
        }

        public int TimeOut
        {
            get
            {
                string timeOut = m_View.GetAttribute("TimeOut");
                return timeOut.Length == 0 ? 0 : int.Parse(timeOut);
            }
        }

        /// <summary>
        /// The label's text in the language; null when the view has none.
        /// </summary>
        public string GetLabel(string name, string language)
        {
            XmlNode label = m_View.SelectSingleNode("Label[@Name='" + name + "' and @Language='" + language + "']");
            return label == null ? null : label.InnerText;
        }
    }
}
