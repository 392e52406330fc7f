using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.RD.WebView2.Controls;
using PELSANIA.RALSAVEL.RD.WebView2.Enumerators;
using PELSANIA.RALSAVEL.RD.WebView2.Forms;
using Xunit;
using WebBrowser = PELSANIA.RALSAVEL.RD.WebView2.Controls.WebBrowser;

namespace PELSANIA.RALSAVEL.RD.WebView2.Tests
{
    public class BrowserNavigatorTests
    {
        /// <summary>
        /// These are the items that Enabled checks, in this order, and Where keeps the order, so
        /// the expected arrays below list the enabled names in this same order.
        /// </summary>
        private static readonly string[] Buttons = { "GoBackButton", "GoForwardButton", "HomeButton", "ZoomInButton", "ZoomOutButton", "Zoom100Button", "ReloadButton", "SecurityImage" };

        private static string[] Enabled(BrowserNavigator navigator)
        {
            return Buttons.Where(name => navigator.Items[name].Enabled).ToArray();
        }

        [Fact]
        public void ButtonsAndMessageFollowTheBrowsersStage()
        {
            Host.Sta(() =>
            {
                using (var server = new TestServer())
                using (var browser = Host.Browser<WebBrowser>())
                using (var navigator = new BrowserNavigator())
                {
                    server.Add("/", "<p>a</p>");
                    server.Add("/b", "<p>b</p>");
                    browser.HomePage = new Uri(server.Url(Host.Portal, "/"));
                    navigator.Browser = browser;
                    ToolStripItem message = navigator.Items["MessageText"];
                    // Before the first navigation no item is enabled and the message says the
                    // portal is loading.
                    Assert.Empty(Enabled(navigator));
                    Assert.Equal("Proszę czekać, trwa ładowanie portalu ...", message.Text);

                    var starting = new List<string>();
                    // Records the enabled items and the message at the moment the stage turns to
                    // NavigationStarting, before the page loads.
                    browser.BrowserStageChanged += (sender, stage) =>
                    {
                        if (stage == BrowserStage.NavigationStarting)
                            starting.AddRange(Enabled(navigator).Append(message.Text));
                    };
                    browser.Go(server.Url(Host.Portal, "/"));
                    // While the page is starting nothing is enabled, so only the page-loading
                    // message is recorded.
                    Assert.Equal(new[] { "Proszę czekać, trwa ładowanie strony ..." }, starting);
                    Assert.Equal("", message.Text);
                    // After success the message is cleared, and back and forward stay disabled
                    // because only one page has been visited.
                    Assert.Equal(new[] { "HomeButton", "ZoomInButton", "ZoomOutButton", "Zoom100Button", "ReloadButton", "SecurityImage" }, Enabled(navigator));

                    browser.Go(server.Url(Host.Portal, "/b"));
                    // A second page gives the history an entry to go back to.
                    Assert.Contains("GoBackButton", Enabled(navigator));

                    // Calls the core directly with the server's IP address instead of the portal
                    // host name, bypassing Go. The navigator must then report the link as
                    // unavailable in black, not as a red error.
                    browser.CoreWebView2.Navigate(server.Url("127.0.0.1", "/"));
                    Assert.Equal(("Niedostępny link", Color.Black), (message.Text, message.ForeColor));

                    browser.Go(server.Url(Host.Portal, "/missing"));
                    // /missing was never added, so TestServer answers 404. The stub turns that
                    // WebException into a failed completion with Unknown and code 404, which
                    // WebView2NavigateStatus.Text renders as this message, shown in red.
                    Assert.Equal(("Błąd ładowania strony: Unknown, kod HTTP 404", Color.Red), (message.Text, message.ForeColor));

                    // Detaching disables every item, and the second null assignment checks that
                    // detaching twice does not throw.
                    navigator.Browser = null;
                    Assert.Empty(Enabled(navigator));
                    navigator.Browser = null;
                }
            });
        }

        [Fact]
        public void PadlockShowsTheSslStatus()
        {
            Host.Sta(() =>
            {
                using (var https = new TestServer(true))
                using (var browser = Host.Browser<WebBrowser>())
                using (var navigator = new BrowserNavigator { Browser = browser })
                {
                    // /a.png resolves against the page to the same HTTPS server, so every resource
                    // of this page is secure.
                    https.Add("/full", "<img src=\"/a.png\">");
                    // This image is on plain HTTP. The stub only raises WebResourceRequested for
                    // it and never fetches it, so no server has to listen on port 80.
                    https.Add("/partial", "<img src=\"http://portal.erpsuite.example/a.png\">");
                    https.Add("/none", "");
                    ToolStripItem padlock = navigator.Items["SecurityImage"];

                    var tips = new List<string>();
                    foreach (string page in new[] { "/full", "/partial" })
                    {
                        Image before = padlock.Image;
                        browser.Go(https.Url(Host.Portal, page));
                        // Each navigation must put a different image object on the padlock,
                        // compared by reference.
                        Assert.NotSame(before, padlock.Image);
                        tips.Add(padlock.ToolTipText);
                    }

                    // Each tooltip is the certificate hint, a line break, then the status's
                    // Description followed by a full stop.
                    Assert.Equal(new[] { "Kliknij tu aby zobaczyć certyfikat strony.\nStrona jest w pełni zabezpieczona.", "Kliknij tu aby zobaczyć certyfikat strony.\nCzęść zawartości strony nie jest zabezpieczona." }, tips);
                }
            });
        }

        [Fact]
        public void AddressBoxAndButtonsDriveTheBrowser()
        {
            Host.Sta(() =>
            {
                using (var server = new TestServer())
                using (var browser = Host.Browser<WebBrowser>())
                using (var navigator = new BrowserNavigator { Browser = browser })
                {
                    server.Add("/", "<p>a</p>");
                    server.Add("/b", "<p>b</p>");
                    browser.Go(server.Url(Host.Portal, "/"));

                    var address = (ToolStripTextBox)navigator.Items["AddressTextBox"];
                    address.Text = server.Url(Host.Portal, "/b");
                    // Press calls the text box's protected OnKeyDown with Enter, and an absolute
                    // address navigates at once.
                    Host.Press(address, Keys.Return);
                    Assert.Equal("/b", browser.Source.AbsolutePath);
                    // A bare host name is no absolute address: Enter leaves the page as it is.
                    address.Text = Host.Portal;
                    Host.Press(address, Keys.Return);
                    Assert.Equal("/b", browser.Source.AbsolutePath);

                    ((ToolStripButton)navigator.Items["GoBackButton"]).PerformClick();
                    // Back returns to the page before /b, since the bare host name added nothing
                    // to the history.
                    Assert.Equal("/", browser.Source.AbsolutePath);
                    ((ToolStripButton)navigator.Items["ZoomInButton"]).PerformClick();
                    // Starting from the stub's default zoom of 1, one click gives 1.25.
                    Assert.Equal(1.25, browser.ZoomFactor);
                }
            });
        }

        [Fact]
        public void AboutFormShowsTheBrowsersStateOrItsAbsence()
        {
            Host.Sta(() =>
            {
                using (var server = new TestServer())
                using (var browser = Host.Browser<WebBrowser>())
                {
                    server.Add("/", "<p>a</p>");
                    browser.Go(server.Url(Host.Portal, "/"));

                    using (var about = new AboutForm(browser))
                    {
                        // Controls finds the label by the Name that the designer code gives it.
                        string state = about.Controls["StateLabel"].Text;
                        Assert.Contains(server.Url(Host.Portal, "/"), state);
                        Assert.Contains("NavigationSuccess", state);
                        // An http page has the status NoSSL, so the label shows that name followed
                        // by its Description.
                        Assert.Contains("NoSSL Strona nie jest zabezpieczona", state);
                        // A ZoomFactor of 1 times 100 gives 100%.
                        Assert.Contains("Powiększenie: 100%", state);
                    }

                    // A null browser gets only the not-connected message.
                    using (var about = new AboutForm(null))
                        Assert.Equal("Przeglądarka nie jest podłączona.", about.Controls["StateLabel"].Text);
                }
            });
        }
    }
}
