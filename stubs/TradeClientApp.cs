// Stand-in for the trade client, the host program that loads this plug-in, and for its library
// (TradeClientApp.Library), which can't be had: it does the host's part and no more.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using PluginInterface;
using TradeClientApp.Library;

namespace TradeClientApp.Library
{
    public class Global
    {
        public static string FirmID = string.Empty;
    }

    // Mono's WebBrowser loads nothing here: this shows the Uri as its title and what the server answers, or the error.
    public class BrowseForm : Form
    {
        private Uri myUri;
        private TextBox myTextBox = new TextBox();

        public BrowseForm(Uri uri)
        {
            myUri = uri;
            Text = uri.ToString();
            myTextBox.Multiline = true;
            myTextBox.ReadOnly = true;
            myTextBox.Dock = DockStyle.Fill;
            Controls.Add(myTextBox);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                myTextBox.Text = new WebClient().DownloadString(myUri);
            }
            catch (WebException ex)
            {
                myTextBox.Text = ex.Message;
            }
        }
    }
}

namespace TradeClientApp
{
    public class PluginHost : IPluginHost
    {
        private Hashtable myHtConfigInfo = new Hashtable();
        private ConfigurationInfo myConfigurationInfo;

        public PluginHost(string settingsFile)
        {
            myConfigurationInfo = new ConfigurationInfo(settingsFile);
        }

        public Hashtable HtConfigInfo
        {
            get
            {
                return myHtConfigInfo;
            }
        }

        public ConfigurationInfo ConfigurationInfo
        {
            get
            {
                return myConfigurationInfo;
            }
        }

        // Loads the assembly's plug-in with its settings file beside it, and initializes it.
        public IPlugin Load(string pluginFile)
        {
            foreach (Type type in Assembly.LoadFrom(pluginFile).GetTypes())
            {
                if (type.IsClass && typeof(IPlugin).IsAssignableFrom(type))
                {
                    IPlugin plugin = (IPlugin)Activator.CreateInstance(type);
                    string configFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(pluginFile)), plugin.ConfigFileName);
                    myHtConfigInfo[plugin.Name] = new PluginConfigInfo(configFile);
                    plugin.Host = this;
                    plugin.Initialize();
                    return plugin;
                }
            }
            throw new ArgumentException("No plug-in in " + pluginFile);
        }

        // TradeClient.exe PLUGIN.dll [FIRM_ID]
        [STAThread]
        public static void Main(string[] args)
        {
            PluginHost host = new PluginHost(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TradeClient.xml"));
            IPlugin plugin = host.Load(args[0]);
            if (!plugin.IsEnable)
            {
                Console.WriteLine(plugin.Name + " is disabled");
                return;
            }
            Console.WriteLine(plugin.Name + " " + plugin.Text + " " + plugin.CommunicationUrl);
            string info = string.Empty;
            Form form;
            if (args.Length > 1)
            {
                plugin.Logon(ref info);
                Console.WriteLine(info);
                Global.FirmID = args[1];
                form = plugin.GetForm(true, ref info);
            }
            else
            {
                form = plugin.GetForm(false, ref info);
            }
            Application.Run(form);
            plugin.Dispose();
        }
    }
}
