// Stand-in for the WebView2 SDK's Windows Forms control, which needs Windows and the Edge WebView2
// runtime. It draws nothing; the stand-in CoreWebView2 beside it does the browser's part.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
        public string BrowserExecutableFolder { get; set; }

        public string UserDataFolder { get; set; }
    }

    public class WebView2 : Control
    {
        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public CoreWebView2 CoreWebView2 { get; private set; }

        // Setting it navigates, initializing first when needed.
        public Uri Source
        {
            get
            {
                return new Uri(CoreWebView2?.Source ?? "about:blank");
            }

            set
            {
                EnsureCoreWebView2Async();
                CoreWebView2?.Navigate(value.AbsoluteUri);
            }
        }

        public double ZoomFactor { get; set; } = 1;

        public bool CanGoBack => CoreWebView2?.CanGoBack ?? false;

        public bool CanGoForward => CoreWebView2?.CanGoForward ?? false;

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public void GoBack()
        {
            CoreWebView2?.GoBack();
        }

        public void GoForward()
        {
            CoreWebView2?.GoForward();
        }

        public void Reload()
        {
            CoreWebView2?.Reload();
        }

        /// <summary>
        /// The first call creates the CoreWebView2 and its user data folder and raises
        /// CoreWebView2InitializationCompleted before the task completes. It fails as the runtime
        /// does off an STA thread and with a browser executable folder that does not exist.
        /// </summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 != null)
                return Task.FromResult(true);

            Exception error = null;
            string executableFolder = CreationProperties?.BrowserExecutableFolder;
            if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            {
                error = new COMException("The application called an interface that was marshalled for a different thread.", unchecked((int)0x8001010E));
            }
            else if (executableFolder != null && !Directory.Exists(executableFolder))
            {
                error = new DirectoryNotFoundException($"The browser executable folder '{executableFolder}' does not exist.");
            }
            else
            {
                if (CreationProperties?.UserDataFolder != null)
                    Directory.CreateDirectory(CreationProperties.UserDataFolder);

                CoreWebView2 = new CoreWebView2();
                CoreWebView2.NavigationStarting += (sender, e) => NavigationStarting?.Invoke(this, e);
                CoreWebView2.NavigationCompleted += (sender, e) => NavigationCompleted?.Invoke(this, e);
            }

            CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(error));
            return error == null ? Task.FromResult(true) : Task.FromException(error);
        }
    }
}
