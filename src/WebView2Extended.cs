/*
 * Extends the WinForms WebView2 control with a URL filter that blocks disallowed addresses with a
 * balloon tooltip. It also tracks the navigation stage, the error status and the mix of secure and
 * plain resource requests. InitializationCompleted attaches the core event handlers once the
 * engine is ready. OnNavigationStarting then resets per-page state, OnWebResourceRequested counts
 * requests, and OnNavigationCompleted turns those counts into an SSL status. Stage, NavigateStatus
 * and SSLStatus raise their change events from their private setters. Keyboard shortcuts, zoom
 * steps, home navigation and a lazily fetched server certificate round it out, and Setup must run
 * before initialization.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Net;
using System.Threading.Tasks;
using PELSANIA.RALSAVEL.RD.WebView2.Enumerators;
using PELSANIA.RALSAVEL.RD.WebView2.Classes;
using PELSANIA.RALSAVEL.RD.WebView2.Extensions;
using PELSANIA.RALSAVEL.RD.WebView2.Utilities;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;

namespace PELSANIA.RALSAVEL.RD.WebView2.Controls
{
    public class WebView2Extended : Microsoft.Web.WebView2.WinForms.WebView2
    {
        /// <summary>
        /// Hides the base Source, so the filter applies only when the value is assigned through a
        /// WebView2Extended-typed reference. A disallowed value leaves the current page unchanged
        /// and shows the tooltip instead.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public new System.Uri Source
        {
            get
            {
				return base.Source;
            }

            set
            {
                if (Filter.Matched(value))
                {
                    base.Source = value;
                }
			    else
                {
					ShowNoAccessToolTip(value);
				}
            }
        }

        /// <summary>
        /// Set to true only at the end of a successful InitializationCompleted, after all handlers
        /// are attached; NavigateAsync waits on it.
        /// </summary>
        public bool IsInitialized { get; private set; }

        private BrowserStage stage;
        /// <summary>
        /// Each assignment raises BrowserStageChanged, even when the value is the same as before.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public BrowserStage Stage
        {
            get
            {
                return stage;
            }

            private set
            {
                stage = value;

                BrowserStageChanged?.Invoke(this, stage);
            }
        }

        /// <summary>
        /// Null when there is no error; it is cleared at each allowed navigation start and set only
        /// when a navigation fails with a status other than OperationCanceled.
        /// </summary>
        private WebView2NavigateStatus navigateStatus = null;
        [System.ComponentModel.Browsable(false)]
        public WebView2NavigateStatus NavigateStatus
        {
            get
            {
                return navigateStatus;
            }

            private set
            {
                navigateStatus = value;

                NavigateStatusChanged?.Invoke(this, navigateStatus);
            }
        }

        /// <summary>
        /// Null whenever NavigateStatus is null.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string ErrorText => navigateStatus?.Text;


        /// <summary>
        /// Set to Initial when a main navigation starts and recomputed from the request counters
        /// when that navigation completes successfully.
        /// </summary>
        private SSLContent sslStatus = SSLContent.NoSSL;
        [System.ComponentModel.Browsable(false)]
        public SSLContent SSLStatus
        {
            get
            {
                return sslStatus;
            }

            private set
            {
                sslStatus = value;

                SSLStatusChanged?.Invoke(this, sslStatus);
            }
        }

        /// <summary>
        /// Both counters grow with each web resource request and are zeroed only when a new main
        /// navigation starts.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public uint NoSSLContentCount { get; private set; }

        [System.ComponentModel.Browsable(false)]
        public uint SSLContentCount { get; private set; }

        public event SSLStatusChangedEventHandler SSLStatusChanged;

        /// <summary>
        /// Each read calls GetCertificate, which may block on a network request the first time it
        /// is read for a page.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public X509Certificate2 Certificate => GetCertificate();
        
        /// <summary>
        /// Replacing the filter also changes what FilterInclude, FilterExclude and FilterOptions
        /// return, since those read through to the current instance.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public UriFilter Filter { get; set; } = new UriFilter();

        [System.ComponentModel.Category("Data")]
        public Uri HomePage { get; set; } = null;

        [System.ComponentModel.Category("Data")]
        public List<string> FilterInclude
        {
            get
            {
                return Filter.Include;
            }
        }

        [System.ComponentModel.Category("Data")]
        public List<string> FilterExclude
        {
            get
            {
                return Filter.Exclude;
            }
        }

        [System.ComponentModel.Category("Data")]
        public RegexOptions FilterOptions
        {
            get
            {
                return Filter.Options;
            }
        }

        public event BrowserStageChangedEventHandler BrowserStageChanged;

        public event ErrorStatusChangedEventHandler NavigateStatusChanged;

        public WebView2Extended()
        {                               
			CoreWebView2InitializationCompleted += InitializationCompleted;
		}

        /// <summary>
        /// Id of the navigation whose requests are being counted. It stays non-null from its first
        /// NavigationStarting until its NavigationCompleted, so other NavigationStarting events in
        /// between do not reset the counters.
        /// </summary>
        internal ulong? MainNavigationId { get; private set; }

        /// <summary>
        /// Cache for GetCertificate, disposed and cleared at each allowed navigation start.
        /// </summary>
        private X509Certificate2 certificate = null;

        protected bool controlKeyPressed = false;

        protected bool altKeyPressed = false;

        /// <summary>
        /// Created on first use and reused for each later blocked address.
        /// </summary>
        private ToolTip NoAccessLinkToolTip = null;

		private void ShowNoAccessToolTip(Uri uri)
		{
            if(NoAccessLinkToolTip == null)
            {
                NoAccessLinkToolTip = new ToolTip() 
                { 
                    IsBalloon = true,
                    ToolTipIcon = ToolTipIcon.Info,
                    ToolTipTitle = "Strona jest niedostępna w tej przeglądarce",
                    BackColor = System.Drawing.Color.White,
                    UseFading = false
                };
            }

            // Shows the blocked absolute URI for 1200 ms at the mouse position, converted to
            // control coordinates.
            NoAccessLinkToolTip.Show(uri.AbsoluteUri, this, PointToClient(Control.MousePosition), 1200);
        }
        
		/// <summary>
		/// Throws on failed initialization, mapping one HRESULT to a message saying the caller must
		/// run in single-threaded apartment mode. On success it attaches the handlers and marks the
		/// control initialized.
		/// </summary>
		protected virtual void InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
		{
            if (!e.IsSuccess)
            {
                if (e.InitializationException?.HResult == unchecked((int)0x8001010E))
                {
                    throw new Exception("Aplikacja wywołująca musi być w trybie STA (single threaded apartment)!", e.InitializationException);
                }
                else if (e.InitializationException != null)
                {
                    throw new Exception(e.InitializationException.Message);
                }
                else
                {
                    throw new Exception("Błąd podczas inicjowania WebView2");
                }           
            }

            // The "*" filter with context All sends every request of every type to
            // OnWebResourceRequested, which feeds the SSL counters.
            CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            CoreWebView2.WebResourceRequested += OnWebResourceRequested;
            CoreWebView2.NewWindowRequested += OnNewWindowRequested;
            CoreWebView2.NavigationStarting += OnNavigationStarting;
            CoreWebView2.NavigationCompleted += OnNavigationCompleted;
            CoreWebView2.DownloadStarting += OnDownloadStarting;
            KeyDown += OnControlKeyDown;

            IsInitialized = true;
        }

        /// <summary>
        /// The filter check comes first, so a blocked navigation is cancelled without touching
        /// Stage, NavigateStatus, the certificate or the counters.
        /// </summary>
        protected virtual void OnNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
		{            
            Uri uri = new Uri(e.Uri);

            if (!Filter.Matched(uri))
            {
                ShowNoAccessToolTip(uri);
                e.Cancel = true;
                return;
            }

            Stage = BrowserStage.NavigationStarting;

            NavigateStatus = null;

            certificate?.Dispose();
			certificate = null;

			// Only a start with no main navigation open begins a new count. For example, after a
			// page load completes and MainNavigationId returns to null, the next start sets it,
			// puts SSLStatus to Initial and zeroes both counters.
			if (MainNavigationId == null)
			{
				MainNavigationId = e.NavigationId;

                SSLStatus = SSLContent.Initial;
                NoSSLContentCount = 0;
                SSLContentCount = 0;
            }
		}

		protected virtual void OnNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
		{
            if (e.IsSuccess)
            {
                // Stage changes before the SSL evaluation below, so BrowserStageChanged handlers
                // for a success still see the previous SSLStatus.
                Stage = BrowserStage.NavigationSuccess;
            }
            else
            {
                // Cancelled and failed navigations return before the SSL evaluation; a main
                // navigation that ends so is closed too, so the next navigation resets the counters.
                if (MainNavigationId == e.NavigationId)
                {
                    MainNavigationId = null;
                }

                if (e.WebErrorStatus == CoreWebView2WebErrorStatus.OperationCanceled)
                {
                    Stage = BrowserStage.NavigationCanceled;
                    return;
                }
                else
                {
                    Stage = BrowserStage.NavigationError;
                    // The integer HTTP status is cast straight to HttpStatusCode, so a code
                    // without a named member keeps its numeric value.
                    NavigateStatus = new WebView2NavigateStatus(e.WebErrorStatus, (HttpStatusCode)e.HttpStatusCode);
                    return;
                }                    
            }

            if (MainNavigationId != null && MainNavigationId == e.NavigationId)
			{
                MainNavigationId = null;

                // Worked cases: 0 secure and 0 plain gives Initial; 12 secure and 0 plain gives
                // Full; 12 and 3 gives Partial; 0 and 3 falls through to NoSSL.
                if (NoSSLContentCount == 0 && SSLContentCount == 0)
                {
                    SSLStatus = SSLContent.Initial;
                }
                else if (SSLContentCount > 0 && NoSSLContentCount == 0)
                {
                    SSLStatus = SSLContent.Full;
                }
                else if (SSLContentCount > 0 && NoSSLContentCount > 0)
                {
                    SSLStatus = SSLContent.Partial;
                }
                else
                {
                    SSLStatus = SSLContent.NoSSL;
                }
            }
        }

        protected virtual void OnAcceleratorKeyPressed(object sender, CoreWebView2AcceleratorKeyPressedEventArgs e)
		{
            Keys key = (Keys)e.VirtualKey;

            if(key == Keys.ControlKey)
					controlKeyPressed = e.KeyEventKind == CoreWebView2KeyEventKind.KeyDown || e.KeyEventKind == CoreWebView2KeyEventKind.SystemKeyDown;

            if (key == Keys.Menu)
                altKeyPressed = e.KeyEventKind == CoreWebView2KeyEventKind.KeyDown || e.KeyEventKind == CoreWebView2KeyEventKind.SystemKeyDown;
            
            if (altKeyPressed)
            {
                if (key == Keys.Left || key == Keys.Right)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Suppresses the new window and loads the requested address in this control through the
        /// filtered Source setter, so a disallowed address shows the tooltip instead.
        /// </summary>
        protected virtual void OnNewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            e.Handled = true;
            Source = new Uri(e.Uri);
        }

        protected virtual void OnWebResourceRequested(object sender, CoreWebView2WebResourceRequestedEventArgs e)
        {
            // Each request adds one to exactly one counter, chosen by the IsSecure extension.
            if (new Uri(e.Request.Uri).IsSecure())
                SSLContentCount++;
            else
                NoSSLContentCount++;
        }

        /// <summary>
        /// Checks run in order, and the first match handles the key and returns. F5 reloads except
        /// while Stage is NavigationStarting, that is, between an allowed start and its completion.
        /// Ctrl with plus or minus zooms, and Alt with Left, Right or Home goes back, forward or
        /// home.
        /// </summary>
        private void OnControlKeyDown(object sender, KeyEventArgs e)
        {
                             
            if (e.KeyCode == Keys.F5 && Stage != BrowserStage.NavigationStarting)
            {
                Reload();
                e.Handled = true;
                return;
            }

            if (e.Control && e.KeyCode == Keys.Oemplus)
            {
                ZoomIn();
                e.Handled = true;
                return;
            }

            if (e.Control && e.KeyCode == Keys.OemMinus)
            {
                ZoomOut();
                e.Handled = true;
                return;
            }

            if (e.Alt && e.KeyCode == Keys.Left)
            {
                GoBack();
                e.Handled = true;
                return;
            }

            if (e.Alt && e.KeyCode == Keys.Right)
            {
                GoForward();
                e.Handled = true;
                return;
            }

            if (e.Alt && e.KeyCode == Keys.Home)
            {
                GoHome();
                e.Handled = true;
                return;
            }
        }

        protected virtual void OnDownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
            {
            // Every download is cancelled.
            e.Cancel = true;
        }

        /// <summary>
        /// Points the control at the cache and browser folders from Utilities.WebView2; creation
        /// properties take effect only if they are set before the core is initialized.
        /// </summary>
        public void Setup()
        {
            CreationProperties = new CoreWebView2CreationProperties
            {
                UserDataFolder = Utilities.WebView2.BrowserCacheFolder,
                BrowserExecutableFolder = Utilities.WebView2.BrowserExecutableFolder
            };
        }

        /// <summary>
        /// Requires an initialized CoreWebView2. Unlike the Source setter, a disallowed address is
        /// dropped silently, without the tooltip.
        /// </summary>
        internal virtual void NavigateInternal(Uri uri)
		{
			Focus();

            if (Filter.Matched(uri))
            {
                CoreWebView2.Navigate(uri.AbsoluteUri);
            }            
		}

        /// <summary>
        /// Ensures the core exists, then runs the navigation on the control's UI thread through
        /// Invoke, since Focus and Navigate must be called there.
        /// </summary>
        public async Task NavigateAsync(Uri uri)
		{
            await EnsureCoreWebView2Async(null);
            while (!IsInitialized)
            {
            }

            Invoke(new MethodInvoker(delegate
			{
                Focus();
                NavigateInternal(uri);
            }));
        }

        public void GoHome()
        {
            if (HomePage != null)
            {
                NavigateInternal(HomePage);
            }
        }

        /// <summary>
        /// Steps down by 0.25 while above 0.25: 1.0 goes to 0.75, 0.5, 0.25 and then stops, while a
        /// value such as 0.35 still steps once, to about 0.1.
        /// </summary>
        public void ZoomOut()
        {
            if (ZoomFactor > 0.25)
                ZoomFactor -= 0.25;
        }

        /// <summary>
        /// Steps up by 0.25 while below 5: 4.75 goes to 5.0 and stops, while 4.9 steps once to
        /// 5.15.
        /// </summary>
        public void ZoomIn()
        {
            if (ZoomFactor < 5)
                ZoomFactor += 0.25;
        }

        public void Zoom100()
        {
            ZoomFactor = 1;
        }

        protected X509Certificate2 GetCertificate()
        {
            // The certificate is fetched only once per page, and only for sources that are set and
            // not empty, file, UNC or loopback addresses. This makes a blocking HTTP request with a
            // 5 s timeout and no redirects.
            if (certificate == null && Source != null && !Source.IsEmpty() && !Source.IsFile && !Source.IsUnc && !Source.IsLoopback)
            {
                var request = (HttpWebRequest)WebRequest.Create(Source);
                request.AllowAutoRedirect = false;
                request.Timeout = 5000;

                // The response body is not read; only the connection's certificate is used after
                // the request.
                request.GetResponse().Close();

                // ServicePoint.Certificate holds the certificate that the server presented on the
                // connection used by this request; a plain HTTP page has none and gives null.
                if (request.ServicePoint?.Certificate != null)
                {
                    certificate = new X509Certificate2(request.ServicePoint.Certificate);
                }
            }

            return certificate;
        }

        /// <summary>
        /// Handler types for the BrowserStageChanged, NavigateStatusChanged and SSLStatusChanged
        /// events.
        /// </summary>
        public delegate void BrowserStageChangedEventHandler(object sender, BrowserStage browserStage);

        public delegate void ErrorStatusChangedEventHandler(object sender, WebView2NavigateStatus navigateStatus);

        public delegate void SSLStatusChangedEventHandler(object sender, SSLContent sslContent);

	}
}
