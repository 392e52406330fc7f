/*
 * Exercises WebView2Extended against local TestServer instances, mostly inside Host.Sta with a
 * browser created by Host.Browser. The tests cover navigation through Go, GoHome and Source, stage
 * and error reporting, counts of SSL and plain content, the reported certificate, zoom limits,
 * keyboard shortcuts, new-window requests, cancelled downloads, and setup through the static
 * folder settings. Each test creates and disposes its own servers and browser. The setup test
 * restores the static Utilities.WebView2 folders in a finally block because other tests share
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.RD.WebView2.Controls;
using PELSANIA.RALSAVEL.RD.WebView2.Enumerators;
using Xunit;

namespace PELSANIA.RALSAVEL.RD.WebView2.Tests
{
    public class WebView2ExtendedTests
    {
        [Fact]
        public void NavigatesToAPageThroughEachWayIn()
        {
            Host.Sta(() =>
            {
                using (var server = new TestServer())
                using (var browser = Host.Browser<WebView2Extended>())
                {
                    server.Add("/", "<p>start</p>");
                    server.Add("/next", "<p>next</p>");
                    var stages = new List<BrowserStage>();
                    int completed = 0;
                    browser.BrowserStageChanged += (sender, stage) => stages.Add(stage);
                    browser.NavigationCompleted += (sender, e) => completed++;
                    browser.HomePage = new Uri(server.Url("127.0.0.1", "/"));

                    browser.Go(server.Url("127.0.0.1", "/next"));
                    // The assertions run straight after Go, so Go returns only after the
                    // navigation has finished, having raised exactly Starting and then Success.
                    Assert.Equal(new List<BrowserStage> { BrowserStage.NavigationStarting, BrowserStage.NavigationSuccess }, stages);
                    Assert.Equal(server.Url("127.0.0.1", "/next"), browser.Source.AbsoluteUri);

                    browser.GoHome();
                    Assert.Equal(browser.HomePage, browser.Source);

                    browser.Source = new Uri(server.Url("127.0.0.1", "/next"));
                    Assert.Equal(server.Url("127.0.0.1", "/next"), browser.Source.AbsoluteUri);
                    // There are three completions, one each for Go, GoHome and the Source setter.
                    Assert.Equal(3, completed);
                }
            });
        }

        [Fact]
        public void ReportsNavigationErrorsUntilTheNextSuccess()
        {
            Host.Sta(() =>
            {
                using (var server = new TestServer())
                using (var browser = Host.Browser<WebView2Extended>())
                {
                    server.Add("/", "<p>start</p>");
                    // Binding to port 0 lets the operating system pick a free port. Stopping the
                    // listener then leaves a port where connections are refused.
                    var closed = new TcpListener(IPAddress.Loopback, 0);
                    closed.Start();
                    int closedPort = ((IPEndPoint)closed.LocalEndpoint).Port;
                    closed.Stop();

                    browser.Go($"http://127.0.0.1:{closedPort}/");
                    Assert.Equal(BrowserStage.NavigationError, browser.Stage);
                    // The error text is the fixed prefix followed by the name of the web error
                    // status.
                    Assert.Equal("Błąd ładowania strony: CannotConnect", browser.ErrorText);

                    browser.Go(server.Url("127.0.0.1", "/missing"));
                    Assert.Equal(BrowserStage.NavigationError, browser.Stage);
                    // A 404 does reach the server, so the web status is Unknown and the HTTP
                    // status code is appended to the text.
                    Assert.Equal("Błąd ładowania strony: Unknown, kod HTTP 404", browser.ErrorText);

                    browser.Go(server.Url("127.0.0.1", "/"));
                    Assert.Equal(BrowserStage.NavigationSuccess, browser.Stage);
                    // A successful navigation clears ErrorText back to null.
                    Assert.Null(browser.ErrorText);
                }
            });
        }

        [Fact]
        public void SslStatusCountsEachMainNavigationsResources()
        {
            Host.Sta(() =>
            {
                using (var https = new TestServer(true))
                using (var http = new TestServer())
                using (var browser = Host.Browser<WebView2Extended>())
                {
                    // The page, the image and the script all load over HTTPS, so the counts are 3
                    // secure and 0 plain.
                    https.Add("/full", "<img src=\"/a.png\"><script src=\"b.js\"></script>");
                    // This HTTPS page pulls one image from the plain server, giving 1 secure and 1
                    // plain, which is Partial.
                    https.Add("/partial", $"<img src=\"{http.Url("127.0.0.1", "/a.png")}\">");
                    // A plain page and its same-server image give 0 secure and 2 plain, which is
                    // NoSSL.
                    http.Add("/", "<img src=\"/a.png\">");

                    browser.Go(https.Url("127.0.0.1", "/full"));
                    Assert.Equal(SSLContent.Full, browser.SSLStatus);
                    Assert.Equal((3u, 0u), (browser.SSLContentCount, browser.NoSSLContentCount));

                    browser.Go(https.Url("127.0.0.1", "/partial"));
                    Assert.Equal(SSLContent.Partial, browser.SSLStatus);
                    Assert.Equal((1u, 1u), (browser.SSLContentCount, browser.NoSSLContentCount));

                    browser.Go(http.Url("127.0.0.1", "/"));
                    Assert.Equal(SSLContent.NoSSL, browser.SSLStatus);
                    Assert.Equal((0u, 2u), (browser.SSLContentCount, browser.NoSSLContentCount));

                    // A failed navigation does not keep the next one from being counted anew.
                    browser.Go(https.Url("127.0.0.1", "/missing"));
                    browser.Go(https.Url("127.0.0.1", "/full"));
                    Assert.Equal(SSLContent.Full, browser.SSLStatus);
                    Assert.Equal((3u, 0u), (browser.SSLContentCount, browser.NoSSLContentCount));
                }
            });
        }

        [Fact]
        public void CertificateIsTheRemoteHttpsPagesOnly()
        {
            Host.Sta(() =>
            {
                using (var https = new TestServer(true))
                using (var http = new TestServer())
                using (var browser = Host.Browser<WebView2Extended>())
                {
                    https.Add("/", "<p>secure</p>");
                    http.Add("/", "<p>plain</p>");
                    // A file with a unique name in the temp folder gives a file: URI that involves
                    // no server at all.
                    string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".html");
                    File.WriteAllText(file, "<p>local</p>");

                    // No page yet, and a plain HTTP page, have no certificate.
                    Assert.Null(browser.Certificate);
                    browser.Go(http.Url(Host.Portal, "/"));
                    Assert.Null(browser.Certificate);

                    browser.Go(https.Url(Host.Portal, "/"));
                    // The thumbprints are compared, so the reported certificate must be the one
                    // Host serves for the portal host.
                    Assert.Equal(Host.Certificate.Thumbprint, browser.Certificate.Thumbprint);

                    // The same HTTPS server reached by IP address reports no certificate.
                    browser.Go(https.Url("127.0.0.1", "/"));
                    Assert.Null(browser.Certificate);

                    browser.Go(new Uri(file).AbsoluteUri);
                    Assert.Equal(BrowserStage.NavigationSuccess, browser.Stage);
                    Assert.Null(browser.Certificate);
                    File.Delete(file);
                }
            });
        }

        [Fact]
        public void ZoomStepsByAQuarterWithinItsBounds()
        {
            // This test runs without Host.Sta and without a page, so zoom works on a control that
            // was never initialised.
            using (var browser = new WebView2Extended())
            {
                // Twenty steps of 0.25 up from 1 would reach 6, so ending at 5 shows the upper
                // bound. Twenty steps down from 5 would reach 0, so ending at 0.25 shows the lower
                // bound.
                for (int i = 0; i < 20; i++)
                    browser.ZoomIn();
                Assert.Equal(5, browser.ZoomFactor);

                for (int i = 0; i < 20; i++)
                    browser.ZoomOut();
                Assert.Equal(0.25, browser.ZoomFactor);

                browser.Zoom100();
                Assert.Equal(1, browser.ZoomFactor);
            }
        }

        [Fact]
        public void KeysReloadZoomAndMoveThroughHistory()
        {
            Host.Sta(() =>
            {
                using (var server = new TestServer())
                using (var browser = Host.Browser<WebView2Extended>())
                {
                    server.Add("/a", "<p>a</p>");
                    server.Add("/b", "<p>b</p>");
                    server.Add("/home", "<p>home</p>");
                    browser.HomePage = new Uri(server.Url("127.0.0.1", "/home"));
                    browser.Go(server.Url("127.0.0.1", "/a"));
                    browser.Go(server.Url("127.0.0.1", "/b"));

                    // Alt+Left goes back from /b to /a, which makes forward navigation possible.
                    Host.Press(browser, Keys.Alt | Keys.Left);
                    Assert.Equal("/a", browser.Source.AbsolutePath);
                    Assert.True(browser.CanGoForward);

                    Host.Press(browser, Keys.Alt | Keys.Right);
                    Assert.Equal("/b", browser.Source.AbsolutePath);

                    // Alt+Home loads the home page as a new navigation, which drops the forward
                    // entry for /b.
                    Host.Press(browser, Keys.Alt | Keys.Home);
                    Assert.Equal("/home", browser.Source.AbsolutePath);
                    Assert.False(browser.CanGoForward);

                    int requests = server.UserAgents.Count;
                    // F5 reloads the current page, which takes exactly one new server request and
                    // leaves the path unchanged.
                    Host.Press(browser, Keys.F5);
                    Assert.Equal(requests + 1, server.UserAgents.Count);
                    Assert.Equal("/home", browser.Source.AbsolutePath);

                    // Ctrl+plus and Ctrl+minus each move one 0.25 step: 1 goes to 1.25 and then
                    // back to 1.
                    Host.Press(browser, Keys.Control | Keys.Oemplus);
                    Assert.Equal(1.25, browser.ZoomFactor);
                    Host.Press(browser, Keys.Control | Keys.OemMinus);
                    Assert.Equal(1, browser.ZoomFactor);
                }
            });
        }

        [Fact]
        public void NewWindowsLoadInTheControlAndDownloadsAreCancelled()
        {
            Host.Sta(() =>
            {
                using (var server = new TestServer())
                using (var browser = Host.Browser<WebView2Extended>())
                {
                    server.Add("/", "<p>start</p>");
                    server.Add("/popup", "<p>popup</p>");
                    // The third argument supplies the status line and an attachment header, which
                    // turn the response into a download.
                    server.Add("/report", "report", "200 OK\r\nContent-Disposition: attachment; filename=report.txt");
                    browser.Go(server.Url("127.0.0.1", "/"));

                    // The new-window request loads in this control, replacing the current page.
                    browser.CoreWebView2.RequestNewWindow(server.Url("127.0.0.1", "/popup"));
                    Assert.Equal("/popup", browser.Source.AbsolutePath);

                    bool? cancelled = null;
                    browser.CoreWebView2.DownloadStarting += (sender, e) => cancelled = e.Cancel;
                    browser.Go(server.Url("127.0.0.1", "/report"));
                    Assert.True(cancelled);
                    // The cancelled download leaves the popup page shown.
                    Assert.Equal("/popup", browser.Source.AbsolutePath);
                }
            });
        }

        [Fact]
        public void SetupPassesTheFoldersAndFailedInitializationThrows()
        {
            // The cache path is unique for each run, and the missing folder sits inside it and is
            // never created.
            string cache = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string missing = Path.Combine(cache, "missing-runtime");
            // The static default is saved so the finally block can restore it for other tests.
            string defaultCache = Utilities.WebView2.BrowserCacheFolder;
            try
            {
                Host.Sta(() =>
                {
                    Utilities.WebView2.BrowserCacheFolder = cache;
                    using (var browser = Host.Browser<WebView2Extended>())
                    {
                        // Explicit initialisation with the new cache setting creates that folder.
                        browser.EnsureCoreWebView2Async().GetAwaiter().GetResult();
                        Assert.True(browser.IsInitialized);
                        Assert.True(Directory.Exists(cache));
                    }

                    // With the executable folder pointing at a path that does not exist, the
                    // initialisation that Go triggers throws a message naming that path.
                    Utilities.WebView2.BrowserExecutableFolder = missing;
                    using (var browser = Host.Browser<WebView2Extended>())
                    {
                        var error = Assert.ThrowsAny<Exception>(() => browser.Go("http://127.0.0.1/"));
                        Assert.Contains(missing, error.Message);
                    }
                });

                // Off an STA thread, as the runtime requires.
                Utilities.WebView2.BrowserExecutableFolder = null;
                // This browser is created outside Host.Sta, on the test thread itself.
                using (var browser = new WebView2Extended())
                {
                    var error = Assert.ThrowsAny<Exception>(() => browser.Go("http://127.0.0.1/"));
                    // The exact message is checked, and the inner exception carries the HResult.
                    Assert.Equal("Aplikacja wywołująca musi być w trybie STA (single threaded apartment)!", error.Message);
                    Assert.Equal(unchecked((int)0x8001010E), error.InnerException.HResult);
                }
            }
            finally
            {
                // Both static folders are reset and the temp cache is deleted recursively, even if
                // an assertion failed.
                Utilities.WebView2.BrowserCacheFolder = defaultCache;
                Utilities.WebView2.BrowserExecutableFolder = null;
                Directory.Delete(cache, true);
            }
        }
    }
}
