/*
 * Restricts the extended WebView2 control to two domain families and locks down the browser engine
 * once it has initialized. The constructor adds the allowed URL patterns, and the
 * InitializationCompleted override tightens the engine settings after the base class has attached
 * its handlers.
 */
using Microsoft.Web.WebView2.Core;

namespace PELSANIA.RALSAVEL.RD.WebView2.Controls
{
    public class WebBrowser: WebView2Extended
    {
        public WebBrowser()
        {            
            // Each pattern matches an http or https URL whose host is the named domain or any
            // subdomain of it, with an optional port and an optional path, query or fragment.
            Filter.Include.Add(@"^http(s|)\:\/\/([^\/\?#@\:\s]+\.)*erpsuite\.example(\:\d+)?([\/\?#].*)?$");
            Filter.Include.Add(@"^http(s|)\:\/\/([^\/\?#@\:\s]+\.)*vendorgroup\.example(\:\d+)?([\/\?#].*)?$");
        }

        protected override void InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            base.InitializationCompleted(sender, e);

            if (e.IsSuccess)
            {
                // These settings turn off developer tools, context menus, the built-in error page,
                // browser accelerator keys, the status bar, script dialogs, host objects and web
                // messages, and replace the user agent string.
                CoreWebView2.Settings.AreDevToolsEnabled = false;
                CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                CoreWebView2.Settings.IsBuiltInErrorPageEnabled = false;
                CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                CoreWebView2.Settings.IsStatusBarEnabled = false;
                CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = false;
                CoreWebView2.Settings.AreHostObjectsAllowed = false;
                CoreWebView2.Settings.IsWebMessageEnabled = false;

                CoreWebView2.Settings.UserAgent = "RALSAVELWebBrowser";
            }
        }
    }
}
