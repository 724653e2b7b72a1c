/*
 * A configuration section handler that turns each View element into a ViewConfig, keyed by its
 * Name attribute, in a Hashtable.
 */
using System.Collections;
using System.Configuration;
using System.Xml;

namespace Quariza.UAMS.Presentation
{
    /// <summary>
    /// The Presentation/Views section: a ViewConfig per view name.
    /// </summary>
    public class PresentationConfig : IConfigurationSectionHandler
    {
        private Hashtable m_Views = new Hashtable();

        public Hashtable Views
        {
            get { return m_Views; }
        }

        /// <summary>
        /// Builds and returns a new instance rather than filling this one. A later View with the
        /// same Name replaces the earlier one.
        /// </summary>
        public object Create(object parent, object configContext, XmlNode section)
        {
            PresentationConfig config = new PresentationConfig();
            foreach(XmlElement view in section.SelectNodes("View"))
            {
                config.Views[view.GetAttribute("Name")] = new ViewConfig(view);
            }
            return config;
        }
    }
}
