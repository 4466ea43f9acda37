// Stand-in for the trade client's plug-in contract (PluginInterface), which can't be had:
// only the members that the plug-in and this host use.
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace PluginInterface
{
    public enum DisplayTypes
    {
        AfterTrade
    }

    public interface IPlugin
    {
        IPluginHost Host { get; set; }
        string Name { get; }
        string ConfigFileName { get; }
        string Text { get; }
        bool IsEnable { get; }
        string CommunicationUrl { get; }
        void Initialize();
        bool Logon(ref string info);
        bool chgPWD(string newPWD, string oldPWD, ref string info);
        Form GetForm(bool isLoad, ref string info);
        void Dispose();
    }

    public interface IPluginHost
    {
        Hashtable HtConfigInfo { get; }
        ConfigurationInfo ConfigurationInfo { get; }
    }

    public class PluginCommunicateInfo
    {
    }

    public class PluginConfigInfo
    {
        private XmlDocument myXmlDoc = new XmlDocument();

        public PluginConfigInfo(string fileName)
        {
            myXmlDoc.Load(fileName);
        }

        public XmlDocument XmlDoc
        {
            get
            {
                return myXmlDoc;
            }
        }
    }

    // The host's own settings file: each section is an element whose children are its keys.
    public class ConfigurationInfo : PluginConfigInfo
    {
        public ConfigurationInfo(string fileName) : base(fileName)
        {
        }

        public Hashtable getSection(string sectionName)
        {
            Hashtable htSection = new Hashtable();
            foreach (XmlNode xnKey in XmlDoc.DocumentElement.SelectSingleNode(sectionName).ChildNodes)
            {
                htSection[xnKey.Name] = xnKey.InnerText.Trim();
            }
            return htSection;
        }
    }
}
