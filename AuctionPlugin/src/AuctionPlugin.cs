/*
 * Reads this plugin's settings from an XML document the host supplies, picks one server from one
 * of two server lists and builds a base URL from it. GetForm then appends a token made from the
 * current date, a key and the firm ID, and opens a browser form on the result. Host must be set
 * and Initialize must run before GetForm, because GetForm reads the URL that Initialize builds.
 * The two forms are kept in fields so Dispose can close them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.Security.Cryptography;
using PluginInterface;
using System.Text;
using ToolsLibrary.util;
using TradeClientApp.Library;

namespace AuctionPlugin
{
    public class AuctionPlugin : IPlugin
    {
        private int myPluginNO = 5;
        private string myName = "Auction";
        private string myConfigFileName = "Auction.xml";
        private string myDescription = "公司主页系统插件";
        private string myAuthor = "王明";
        private string myText = string.Empty;
        private bool myIsEnable = true;
        private bool myIsNeedLoad = false;
        private DisplayTypes myDisplayType = DisplayTypes.AfterTrade;
  
        private Form myPreLoginForm;
        private Form myLoginedForm;
        private string myIpAddress = string.Empty;
        private int myPort = 0;
        private string myCommunicationUrl = string.Empty;
        
        /// <summary>
        /// Default scheme prefix, replaced by the Http element during Initialize; it is joined to
        /// the address as written, so it must include its own separator.
        /// </summary>
        private string strHttp = "http://";

        private IPluginHost myHost;

        public string Description
        {

            get
            {
                return myDescription;
            }
        }
        public string Author
        {
            get
            {
                return myAuthor;
            }

        }
        public IPluginHost Host
        {
            set
            {
                myHost = value;
            }
            get
            {
                return myHost;
            }

        }
        public int PluginNO
        {
            get
            {
                return myPluginNO;
            }
        }
        public string Name
        {
            get
            {
                return myName;
            }
        }
        public string ConfigFileName
        {
            get
            {
                return myConfigFileName;
            }

        }
        public string Version
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        public string Text
        {
            get
            {
                return myText;
            }
        }

        public bool IsEnable
        {
            get
            {
                return myIsEnable;
            }
        }
        public bool IsNeedLoad
        {
            get
            {
                return myIsNeedLoad;
            }
        }
        public DisplayTypes DisplayType
        {
            get
            {
                return myDisplayType;
            }
        }
        public string IpAddress
        {
            get
            {
                return myIpAddress;
            }
        }
        public int Port
        {
            get
            {
                return myPort;
            }
        }
        public string CommunicationUrl
        {
            get
            {
                return myCommunicationUrl;
            }
        }

        public void Initialize()
        {


            // The config entry is looked up by this plugin's Name; if the host, its table or the
            // entry is missing, the plugin disables itself and every address field stays empty.
            XmlDocument xmlDocPluginInfo =null ;
            if (myHost != null && myHost.HtConfigInfo!=null && myHost.HtConfigInfo[myName]!=null)
            {
                PluginConfigInfo pcinfo = (PluginConfigInfo)myHost.HtConfigInfo[myName];
                xmlDocPluginInfo = pcinfo.XmlDoc;
            }
            if (xmlDocPluginInfo == null)
            {
                myIsEnable = false;
                return;
            }

            string isEnable = string.Empty;
            string strText=string.Empty;
            string strCurTelecomServer = string.Empty;
            string strCurNetcomServer = string.Empty;
            string strCommunicationUrl=string.Empty ;

            //读取插件信息文件
            XmlElement xmePluginInfo = (XmlElement)xmlDocPluginInfo.SelectSingleNode("ConfigInfo");
            // Each element below is optional; a missing element leaves the local or field default
            // in place.
            if (xmePluginInfo.SelectSingleNode("Enable") != null)
            {
                isEnable = xmePluginInfo.SelectSingleNode("Enable").InnerText.Trim();
            }
            if (xmePluginInfo.SelectSingleNode("Text") != null)
            {
                strText = xmePluginInfo.SelectSingleNode("Text").InnerText.Trim();
            }
            if (xmePluginInfo.SelectSingleNode("Http") != null)
            {
                strHttp = xmePluginInfo.SelectSingleNode("Http").InnerText.Trim();
            }
            if (xmePluginInfo.SelectSingleNode("CommunicationUrl") != null)
            { 
                strCommunicationUrl = xmePluginInfo.SelectSingleNode("CommunicationUrl").InnerText.Trim();
            }
            if(xmePluginInfo.SelectSingleNode("CurTelecomServer") != null)
            { 
                strCurTelecomServer = xmePluginInfo.SelectSingleNode("CurTelecomServer").InnerText.Trim();
            }
            if(xmePluginInfo.SelectSingleNode("CurNetcomServer") != null)
            { 
                strCurNetcomServer = xmePluginInfo.SelectSingleNode("CurNetcomServer").InnerText.Trim();
            }

            if (xmePluginInfo.SelectSingleNode("DisplayTypes") != null)
            {
                // The element holds the enum's integer value; int.Parse throws on text that is not
                // a whole number.
                myDisplayType = (DisplayTypes)int.Parse(xmePluginInfo.SelectSingleNode("DisplayTypes").InnerText.Trim());
            }
            // The enable flag is always reassigned here, so a config with no Enable element passes
            // an empty string to StrToBool.
            myIsEnable = Tools.StrToBool(isEnable);
            myText		= strText;

            //读取command 文件
            Hashtable htSystems = myHost.ConfigurationInfo.getSection("Systems");

            //获得通讯方式 电信或网通
            //0 - 电信 1-网通 
            int curServer = Tools.StrToInt((string)htSystems["CurServer"]);
            XmlNode xmeCurAllServer = null;
            int curPluginsServer = -1;
            // Only a CurServer of 0 selects the first group; any other value, including one that
            // fails to parse, selects the second group and its matching current-server element.
            if (curServer == 0)
            { 
                curPluginsServer = Tools.StrToInt(strCurTelecomServer);
                xmeCurAllServer = xmePluginInfo.SelectSingleNode("AllTelecomServer");
            }
            else
            { 
                curPluginsServer = Tools.StrToInt(strCurNetcomServer);
                xmeCurAllServer = xmePluginInfo.SelectSingleNode("AllNetcomServer");
            }

            // An index of -1 asks for a random server: Next(n) returns 0 to n-1, so a list with 3
            // child nodes yields index 0, 1 or 2.
            if (curPluginsServer == -1)
            {
                Random rnd = new Random();
                curPluginsServer = rnd.Next(xmeCurAllServer.ChildNodes.Count);
            }
  
            XmlElement xmeServer = (XmlElement)xmeCurAllServer.ChildNodes[curPluginsServer];
            if (xmeServer.SelectSingleNode("IPAddress") != null)
            {
                myIpAddress = xmeServer.SelectSingleNode("IPAddress").InnerText.Trim();
            }
            if(xmeServer.SelectSingleNode("Port") != null)
            {
                myPort =Tools.StrToInt(xmeServer.SelectSingleNode("Port").InnerText.Trim());
            }

            myCommunicationUrl = strHttp + myIpAddress + ":" + myPort + "/" + strCommunicationUrl + "?a=l&b=";
            
        }
        /// <summary>
        /// No credentials are checked; logon always reports success with a fixed message.
        /// </summary>
        public bool Logon(ref string info)
        {
            info = "登录成功！";
            return true;
        }
        /// <summary>
        /// Password changes are not supported; the call always fails with a fixed message.
        /// </summary>
        public bool chgPWD(string newPWD, string oldPWD, ref string info)
        {
            info = "此插件不支持修改密码！";
            return false;
        }
        public Form GetForm(bool isLoad, ref string info)
        {
            string enKey = "PORTAL_KEY_PLACEHOLDER";
            string portalID = string.Empty;
            string firmID = string.Empty;

            // The logged-in form uses the client's firm ID; the pre-login form uses the fixed ID
            // "000000".
            if (isLoad)
            {
                firmID = TradeClientApp.Library.Global.FirmID;
            }
            else
            {
                firmID = "000000";
            }

            // The date parts are not zero-padded, so month 3 and day 5 give "/3/5", not "/03/05".
            // The server side must build the same string for the token to match, and the token
            // changes when the date changes.
            enKey = DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString()
                                + "/" + DateTime.Now.Day.ToString() + enKey + firmID;		


            MD5CryptoServiceProvider md5=new MD5CryptoServiceProvider();  
            // The key is encoded with the system's default code page, hashed with MD5 and written
            // as 32 lowercase hex characters without dashes. The firm ID is then appended in plain
            // text, so the URL ends "b=<hash>&m=<firm>".
            portalID = BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(enKey))).Replace("-","").ToLower(); 
            portalID = portalID + "&m=" + firmID ;

            // The pre-login form is cached and reused until it is disposed, so repeated calls
            // return the same window.
            if (!isLoad)
            {
                if (myPreLoginForm == null || myPreLoginForm.IsDisposed)
                {
                    myPreLoginForm = new BrowseForm(new Uri(myCommunicationUrl + portalID));
                }

                return myPreLoginForm;

            }

            // A new logged-in form is built on every call, and the field keeps only the latest
            // one.
            myLoginedForm = new BrowseForm(new Uri(myCommunicationUrl + portalID));
            
            return myLoginedForm;
        }

        /// <summary>
        /// Messages from other plugins are ignored.
        /// </summary>
        public void AcceptInfo(PluginCommunicateInfo pluginCommunicateInfo, IPlugin Plugin)
        {

        }
        /// <summary>
        /// Only the forms still held in the two fields and not yet disposed are closed.
        /// </summary>
        public void Dispose()
        {
            if (myPreLoginForm != null && !myPreLoginForm.IsDisposed)
            {
                myPreLoginForm.Close();
            }
            if (myLoginedForm != null && !myLoginedForm.IsDisposed)
            {
                myLoginedForm.Close();
            }
        }
    }
}
