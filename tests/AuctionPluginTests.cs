/*
 * xUnit tests that load AuctionPlugin.dll through the stub PluginHost, as the trade client would,
 * and check what the plug-in exposes. They cover its enabled state, title and server URL from its
 * settings, and its logon and password replies. They also cover which form GetForm returns before
 * and after logon, and that Dispose closes open forms. Global.FirmID is static, so a value one
 * test sets stays for later tests.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using PluginInterface;
using TradeClientApp;
using TradeClientApp.Library;
using Xunit;

namespace Tests
{
    public class AuctionPluginTests
    {
        /// <summary>
        /// Plug-in settings with two telecom servers (ports 1 and 2) and one netcom server (port
        /// 3). The current indexes pick telecom entry 1 (port 2) and netcom entry 0 (port 3), which
        /// is why CurServer "0" yields port 2 and "1" yields port 3.
        /// </summary>
        private const string myServers = "<CommunicationUrl>p</CommunicationUrl><CurTelecomServer>1</CurTelecomServer>"
            + "<CurNetcomServer>0</CurNetcomServer><AllTelecomServer><S><IPAddress>127.0.0.1</IPAddress><Port>1</Port></S>"
            + "<S><IPAddress>127.0.0.1</IPAddress><Port>2</Port></S></AllTelecomServer>"
            + "<AllNetcomServer><S><IPAddress>127.0.0.1</IPAddress><Port>3</Port></S></AllNetcomServer>";

        // Loads the plug-in as the trade client does: with the shipped settings, or with its own beside a copy.
        private static IPlugin Load(string curServer, string configInfo)
        {
            // A fresh Guid-named temporary directory per call, so each test has its own host
            // settings and Auction.xml.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string pluginFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AuctionPlugin.dll");
            if (configInfo != null)
            {
                // The source argument is read before the assignment, so the original DLL is copied
                // and pluginFile then names the copy. Load therefore finds the Auction.xml written
                // beside it. With configInfo null, the DLL beside the test binaries and its
                // shipped settings are used.
                File.Copy(pluginFile, pluginFile = Path.Combine(dir, "AuctionPlugin.dll"));
                File.WriteAllText(Path.Combine(dir, "Auction.xml"), "<ConfigInfo>" + configInfo + "</ConfigInfo>");
            }
            File.WriteAllText(Path.Combine(dir, "TradeClient.xml"), "<C><Systems><CurServer>" + curServer + "</CurServer></Systems></C>");
            return new PluginHost(Path.Combine(dir, "TradeClient.xml")).Load(pluginFile);
        }

        /// <summary>
        /// Expected form title for a firm: today's date as yyyy/M/d, the key and the firm ID,
        /// MD5-hashed into lower-case hex without dashes. Port 2 is the server that CurServer "0"
        /// picks from myServers.
        /// </summary>
        private static string Url(string firmID)
        {
            string key = DateTime.Now.ToString("yyyy/M/d", CultureInfo.InvariantCulture) + "PORTAL_KEY_PLACEHOLDER" + firmID;
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
            return "http://127.0.0.1:2/p?a=l&b=" + BitConverter.ToString(hash).Replace("-", "").ToLower() + "&m=" + firmID;
        }

        [Fact]
        public void InitializeReadsTheShippedSettings()
        {
            IPlugin plugin = Load("0", null);
            Assert.True(plugin.IsEnable);
            Assert.Equal("网上竞拍", plugin.Text);
            Assert.Equal("http://127.0.0.1:8765/auction/login?a=l&b=", plugin.CommunicationUrl);
        }

        [Theory]
        [InlineData("0", "http://127.0.0.1:2/p?a=l&b=")]
        [InlineData("1", "http://127.0.0.1:3/p?a=l&b=")]
        public void InitializeTakesTheChosenServerOfTheHostsLine(string curServer, string url)
        {
            Assert.Equal(url, Load(curServer, myServers).CommunicationUrl);
        }

        [Fact]
        public void PluginWithoutHostOrItsSettingsStaysDisabled()
        {
            // Initialize without a Host must not throw and leaves the plug-in disabled. The same
            // holds when a Host is set but, not loaded through PluginHost.Load, it has no settings
            // entry under the plug-in's name.
            AuctionPlugin.AuctionPlugin plugin = new AuctionPlugin.AuctionPlugin();
            plugin.Initialize();
            Assert.False(plugin.IsEnable);

            plugin = new AuctionPlugin.AuctionPlugin();
            plugin.Host = new PluginHost(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TradeClient.xml"));
            plugin.Initialize();
            Assert.False(plugin.IsEnable);
        }

        [Fact]
        public void LogonSucceeds()
        {
            string info = null;
            Assert.True(Load("0", myServers).Logon(ref info));
            Assert.Equal("登录成功！", info);
        }

        [Fact]
        public void ChangingThePasswordIsRefused()
        {
            string info = null;
            Assert.False(Load("0", myServers).chgPWD("new", "old", ref info));
            Assert.Equal("此插件不支持修改密码！", info);
        }

        [Fact]
        public void FormBeforeLogonIsFirm000000sUntilDisposed()
        {
            IPlugin plugin = Load("0", myServers);
            string info = null;
            Form form = plugin.GetForm(false, ref info);
            Assert.Equal(Url("000000"), form.Text);
            // Before logon the same form comes back until it is disposed; only then is a new one
            // made.
            Assert.Same(form, plugin.GetForm(false, ref info));
            form.Dispose();
            Assert.NotSame(form, plugin.GetForm(false, ref info));
        }

        [Fact]
        public void FormAfterLogonIsNewForTheLoggedInFirm()
        {
            IPlugin plugin = Load("0", myServers);
            string info = null;
            // GetForm(true) builds the URL from Global.FirmID, so it is set first.
            Global.FirmID = "123456";
            Form form = plugin.GetForm(true, ref info);
            Assert.Equal(Url("123456"), form.Text);
            Assert.NotSame(form, plugin.GetForm(true, ref info));
        }

        [Fact]
        public void DisposeClosesTheOpenForms()
        {
            IPlugin plugin = Load("0", myServers);
            string info = null;
            Form preLoginForm = plugin.GetForm(false, ref info);
            Form loginedForm = plugin.GetForm(true, ref info);
            // Both forms are shown so Dispose has open forms of each kind to close.
            preLoginForm.Show();
            loginedForm.Show();
            plugin.Dispose();
            Assert.True(preLoginForm.IsDisposed && loginedForm.IsDisposed);
        }
    }
}
