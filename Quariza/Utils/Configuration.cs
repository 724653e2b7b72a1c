using System;
using System.Configuration;
using System.Xml;

namespace Quariza.Utils
{
    /// <summary>
    /// A configuration file in the web.config form; each section is built by the handler that its
    /// configSections declaration names.
    /// </summary>
    public class Configuration : IConfiguration
    {
        private string m_FileName;
        private XmlDocument m_Document = new XmlDocument();

        public Configuration(string fileName)
        {
            m_FileName = fileName;
            m_Document.Load(fileName);
        }

        public string FileName
        {
            get { return m_FileName; }
        }

        /// <summary>
        /// Builds the section at path ("Group/Section"); null when the file has no such section.
        /// </summary>
        public object GetConfig(string path)
        {
            XmlElement root = m_Document.DocumentElement;
            string[] names = path.Split('/');
            string declaration = "configSections";
            for(int i = 0; i < names.Length - 1; ++i)
            {
                declaration += "/sectionGroup[@name='" + names[i] + "']";
            }
            XmlElement section = (XmlElement)root.SelectSingleNode(declaration + "/section[@name='" + names[names.Length - 1] + "']");
            XmlNode node = root.SelectSingleNode(path);
            if(section == null || node == null)
            {
                return null;
            }
            Type handlerType = Type.GetType(section.GetAttribute("type"), true);
            IConfigurationSectionHandler handler = (IConfigurationSectionHandler)Activator.CreateInstance(handlerType);
            // A handler may consume the node it is given (Mono's removes the attributes it reads).
            return handler.Create(null, null, node.Clone());
        }
    }
}
