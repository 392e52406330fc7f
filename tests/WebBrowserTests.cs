/*
 * Tests the host filter that decides which addresses may load, first by calling Filter.Matched on
 * sample URIs and then with a live browser and a local test server. The live tests try every way
 * of reaching a blocked address and check that none of them sends a request. They also check that
 * the browser's WebView2 settings are switched off and that each request carries the browser's
 * user agent.
 */
using System;
using System.Reflection;
using PELSANIA.RALSAVEL.RD.WebView2.Enumerators;
using Xunit;
using WebBrowser = PELSANIA.RALSAVEL.RD.WebView2.Controls.WebBrowser;
using WebView2Extended = PELSANIA.RALSAVEL.RD.WebView2.Controls.WebView2Extended;

namespace PELSANIA.RALSAVEL.RD.WebView2.Tests
{
    public class WebBrowserTests
    {
        [Fact]
        public void FilterAllowsOnlyThePortalsHosts()
        {
            using (var browser = new WebBrowser())
            {
                // These cases allow plain HTTP, a subdomain with a port, path and query, and an
                // upper-case scheme and host with a fragment. So the port, path, query, fragment
                // and letter case of these forms must not stop a portal host from matching.
                foreach (string allowed in new[] { "http://erpsuite.example/", "https://portal.erpsuite.example:8443/app?id=1", "HTTPS://A.B.VENDORGROUP.EXAMPLE/x#y" })
                    Assert.True(browser.Filter.Matched(new Uri(allowed)), allowed);

                // Each of these must be refused: a look-alike suffix, a host with extra letters in
                // front, user info before the real host, the portal name used as user info for
                // another host, a non-HTTP scheme, and a misspelled scheme.
                foreach (string refused in new[] { "https://erpsuite.example.test/", "https://myerpsuite.example/", "https://user@portal.erpsuite.example/", "https://portal.erpsuite.example@evil.test/", "ftp://portal.erpsuite.example/", "httpss://portal.vendorgroup.example/" })
                    Assert.False(browser.Filter.Matched(new Uri(refused)), refused);
            }
        }

        [Fact]
        public void FilterWithoutIncludesAllowsAllButItsExcludes()
        {
            using (var browser = new WebView2Extended())
            {
                // With no include patterns, any URI passes, including a non-HTTP scheme.
                Assert.True(browser.Filter.Matched(new Uri("ftp://anything.test/")));

                // The pattern is a verbatim string, so its backslash reaches the filter unchanged.
                // After it is added, only addresses matching it are refused.
                browser.FilterExclude.Add(@"\.test/");
                Assert.False(browser.Filter.Matched(new Uri("HTTP://ANYTHING.TEST/")));
                Assert.True(browser.Filter.Matched(new Uri("http://anything.example/")));
            }
        }

        [Fact]
        public void BlockedAddressesAreNotLoadedOnAnyWayIn()
        {
            Host.Sta(() =>
            {
                using (var server = new TestServer())
                using (var browser = Host.Browser<WebBrowser>())
                {
                    server.Add("/", "<p>portal</p>");
                    // Both addresses point at the same server and path and differ only in host, so
                    // the filter alone decides which one may load.
                    string portal = server.Url(Host.Portal, "/");
                    string blocked = server.Url("127.0.0.1", "/");
                    // NoAccessLinkToolTip is private, so it is read by reflection to tell whether
                    // the refusal notice was raised.
                    FieldInfo notice = typeof(WebView2Extended).GetField("NoAccessLinkToolTip", BindingFlags.NonPublic | BindingFlags.Instance);
                    browser.Go(portal);
                    int requests = server.UserAgents.Count;

                    browser.Go(blocked);
                    // Go refuses the blocked address quietly: no notice is raised and the stage
                    // stays at the portal's NavigationSuccess.
                    Assert.Null(notice.GetValue(browser));
                    Assert.Equal(BrowserStage.NavigationSuccess, browser.Stage);

                    // Setting Source to a blocked address raises the notice instead.
                    browser.Source = new Uri(blocked);
                    Assert.NotNull(notice.GetValue(browser));

                    // A navigation started directly on CoreWebView2 is cancelled while in
                    // progress, so the stage becomes NavigationCanceled.
                    browser.CoreWebView2.Navigate(blocked);
                    Assert.Equal(BrowserStage.NavigationCanceled, browser.Stage);

                    // A new-window request for a blocked address leaves the portal page in place.
                    browser.CoreWebView2.RequestNewWindow(blocked);
                    Assert.Equal(portal, browser.Source.AbsoluteUri);
                    Assert.Equal(requests, server.UserAgents.Count);
                }
            });
        }

        [Fact]
        public void SettingsAreLockedAndEveryRequestCarriesTheUserAgent()
        {
            Host.Sta(() =>
            {
                using (var server = new TestServer())
                using (var browser = Host.Browser<WebBrowser>())
                {
                    server.Add("/", "<p>portal</p>");
                    browser.Go(server.Url(Host.Portal, "/"));
                    browser.Reload();

                    var settings = browser.CoreWebView2.Settings;
                    Assert.False(settings.AreDevToolsEnabled || settings.AreDefaultContextMenusEnabled || settings.IsBuiltInErrorPageEnabled || settings.AreBrowserAcceleratorKeysEnabled);
                    Assert.False(settings.IsStatusBarEnabled || settings.AreDefaultScriptDialogsEnabled || settings.AreHostObjectsAllowed || settings.IsWebMessageEnabled);
                    Assert.Equal(new[] { "RALSAVELWebBrowser", "RALSAVELWebBrowser" }, server.UserAgents);
                }
            });
        }
    }
}
