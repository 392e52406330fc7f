// Stand-in for the WebView2 SDK's CoreWebView2 with the Edge runtime behind it. It draws no page
// and runs no script: it requests each document for real (file, http, https) and raises the
// runtime's events for it in the runtime's order, on the calling thread, within Navigate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Microsoft.Web.WebView2.Core
{
    /// <summary>
    /// Only UserAgent is read by this stub; the other flags are stored but nothing uses them,
    /// whereas the runtime applies each one.
    /// </summary>
    public class CoreWebView2Settings
    {
        public bool AreDevToolsEnabled { get; set; } = true;

        public bool AreDefaultContextMenusEnabled { get; set; } = true;

        public bool IsBuiltInErrorPageEnabled { get; set; } = true;

        public bool AreBrowserAcceleratorKeysEnabled { get; set; } = true;

        public bool IsStatusBarEnabled { get; set; } = true;

        public bool AreDefaultScriptDialogsEnabled { get; set; } = true;

        public bool AreHostObjectsAllowed { get; set; } = true;

        public bool IsWebMessageEnabled { get; set; } = true;

        /// <summary>
        /// The runtime reports the browser's real user agent string; this stub starts with a fixed
        /// one.
        /// </summary>
        public string UserAgent { get; set; } = "Mozilla/5.0 (WebView2 stand-in)";
    }

    public class CoreWebView2
    {
        private readonly List<Regex> resourceFilters = new List<Regex>();

        private readonly List<Uri> history = new List<Uri>();

        private int current = -1;

        private ulong lastNavigationId = 0;

        internal CoreWebView2()
        {
        }

        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();

        public string Source => current < 0 ? "about:blank" : history[current].AbsoluteUri;

        internal bool CanGoBack => current > 0;

        internal bool CanGoForward => current < history.Count - 1;

        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;

        public event EventHandler<CoreWebView2NewWindowRequestedEventArgs> NewWindowRequested;

        public event EventHandler<CoreWebView2DownloadStartingEventArgs> DownloadStarting;

        // The pattern's "*" stands for any run of characters.
        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext resourceContext)
        {
            // The resource context argument is ignored, so every URI that matches the pattern
            // raises the event, whereas the SDK also filters by context.
            resourceFilters.Add(new Regex("^" + Regex.Escape(uri).Replace(@"\*", ".*") + "$"));
        }

        public void Navigate(string uri)
        {
            Load(new Uri(uri), -1);
        }

        internal void GoBack()
        {
            if (CanGoBack)
                Load(history[current - 1], current - 1);
        }

        internal void GoForward()
        {
            if (CanGoForward)
                Load(history[current + 1], current + 1);
        }

        internal void Reload()
        {
            if (current >= 0)
                Load(history[current], current);
        }

        /// <summary>
        /// The stand-in's own page-side call, which the SDK does not have: the page asks for a new
        /// window (a target=_blank link, window.open), as a real page does without the host.
        /// </summary>
        public void RequestNewWindow(string uri)
        {
            // Handled is never read afterwards, so no window opens either way, unlike the runtime,
            // which opens one when the host leaves the request unhandled.
            NewWindowRequested?.Invoke(this, new CoreWebView2NewWindowRequestedEventArgs(uri));
        }

        /// <summary>
        /// One whole navigation. A successful one makes the page the history entry at index, or a
        /// new last entry for index -1.
        /// </summary>
        private void Load(Uri uri, int index)
        {
            ulong id = ++lastNavigationId;
            var starting = new CoreWebView2NavigationStartingEventArgs(uri.AbsoluteUri, id);
            NavigationStarting?.Invoke(this, starting);
            if (starting.Cancel)
            {
                Complete(id, CoreWebView2WebErrorStatus.OperationCanceled, 0);
                return;
            }

            RequestResource(uri);

            string page;
            int code = 0;
            bool download = false;
            try
            {
                page = uri.IsFile ? File.ReadAllText(uri.LocalPath) : Request(uri, ref code, ref download);
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                Complete(id, CoreWebView2WebErrorStatus.Unknown, (int)response.StatusCode);
                return;
            }
            catch (WebException ex)
            {
                Complete(id, ErrorStatus(ex.Status), 0);
                return;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is NotSupportedException)
            {
                Complete(id, CoreWebView2WebErrorStatus.Unknown, 0);
                return;
            }

            if (download)
            {
                // The runtime ends the navigation before it offers the download; the page stays.
                Complete(id, CoreWebView2WebErrorStatus.ConnectionAborted, 0);
                // Cancel is never read and nothing is downloaded, whereas the runtime goes on with
                // the download unless it is cancelled.
                DownloadStarting?.Invoke(this, new CoreWebView2DownloadStartingEventArgs());
                return;
            }

            if (index < 0)
            {
                history.RemoveRange(current + 1, history.Count - current - 1);
                history.Add(uri);
                index = history.Count - 1;
            }
            current = index;

            // Only double-quoted src attributes count as subresources, and they are reported, not
            // fetched; the runtime also loads stylesheets, single-quoted and script-made requests.
            foreach (Match match in Regex.Matches(page, @"src\s*=\s*""([^""]*)""", RegexOptions.IgnoreCase))
            {
                RequestResource(new Uri(uri, match.Groups[1].Value));
            }

            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(id, true, CoreWebView2WebErrorStatus.Unknown, code));
        }

        private string Request(Uri uri, ref int code, ref bool download)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.UserAgent = Settings.UserAgent;

            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                code = (int)response.StatusCode;
                download = (response.Headers["Content-Disposition"] ?? "").StartsWith("attachment", StringComparison.OrdinalIgnoreCase);
                return reader.ReadToEnd();
            }
        }

        private void RequestResource(Uri uri)
        {
            if (resourceFilters.Any(filter => filter.IsMatch(uri.AbsoluteUri)))
                WebResourceRequested?.Invoke(this, new CoreWebView2WebResourceRequestedEventArgs(uri.AbsoluteUri));
        }

        private void Complete(ulong id, CoreWebView2WebErrorStatus status, int code)
        {
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(id, false, status, code));
        }

        private static CoreWebView2WebErrorStatus ErrorStatus(WebExceptionStatus status)
        {
            switch (status)
            {
                case WebExceptionStatus.NameResolutionFailure:
                    return CoreWebView2WebErrorStatus.HostNameNotResolved;
                case WebExceptionStatus.ConnectFailure:
                    return CoreWebView2WebErrorStatus.CannotConnect;
                case WebExceptionStatus.Timeout:
                    return CoreWebView2WebErrorStatus.Timeout;
                case WebExceptionStatus.TrustFailure:
                case WebExceptionStatus.SecureChannelFailure:
                    return CoreWebView2WebErrorStatus.CertificateIsInvalid;
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.ReceiveFailure:
                    return CoreWebView2WebErrorStatus.ConnectionReset;
                default:
                    return CoreWebView2WebErrorStatus.UnexpectedError;
            }
        }
    }
}
