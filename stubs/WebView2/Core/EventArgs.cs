// Stand-in for the WebView2 SDK's event arguments and enumerations: the members that src/ reads,
// under the SDK's names. The real runtime fills them; here the stand-in CoreWebView2 does.
using System;

namespace Microsoft.Web.WebView2.Core
{
    /// <summary>
    /// Holds only some of the SDK's statuses, numbered in order from 0, so apart from Unknown their
    /// numbers differ from the SDK's.
    /// </summary>
    public enum CoreWebView2WebErrorStatus
    {
        Unknown,
        CertificateIsInvalid,
        Timeout,
        ConnectionAborted,
        ConnectionReset,
        CannotConnect,
        HostNameNotResolved,
        OperationCanceled,
        UnexpectedError
    }

    /// <summary>
    /// Only All is defined here, while the SDK has one member for each kind of resource.
    /// </summary>
    public enum CoreWebView2WebResourceContext
    {
        All
    }

    public enum CoreWebView2KeyEventKind
    {
        KeyDown,
        KeyUp,
        SystemKeyDown,
        SystemKeyUp
    }

    public class CoreWebView2Environment
    {
        private CoreWebView2Environment()
        {
        }
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2InitializationCompletedEventArgs(Exception initializationException)
        {
            InitializationException = initializationException;
        }

        public bool IsSuccess => InitializationException == null;

        public Exception InitializationException { get; }
    }

    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
        internal CoreWebView2NavigationStartingEventArgs(string uri, ulong navigationId)
        {
            Uri = uri;
            NavigationId = navigationId;
        }

        public string Uri { get; }

        public ulong NavigationId { get; }

        public bool Cancel { get; set; }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2NavigationCompletedEventArgs(ulong navigationId, bool isSuccess, CoreWebView2WebErrorStatus webErrorStatus, int httpStatusCode)
        {
            NavigationId = navigationId;
            IsSuccess = isSuccess;
            WebErrorStatus = webErrorStatus;
            HttpStatusCode = httpStatusCode;
        }

        public ulong NavigationId { get; }

        public bool IsSuccess { get; }

        public CoreWebView2WebErrorStatus WebErrorStatus { get; }

        public int HttpStatusCode { get; }
    }

    public class CoreWebView2WebResourceRequest
    {
        internal CoreWebView2WebResourceRequest(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }
    }

    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
    {
        internal CoreWebView2WebResourceRequestedEventArgs(string uri)
        {
            Request = new CoreWebView2WebResourceRequest(uri);
        }

        public CoreWebView2WebResourceRequest Request { get; }
    }

    public class CoreWebView2NewWindowRequestedEventArgs : EventArgs
    {
        internal CoreWebView2NewWindowRequestedEventArgs(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }

        public bool Handled { get; set; }
    }

    public class CoreWebView2DownloadStartingEventArgs : EventArgs
    {
        internal CoreWebView2DownloadStartingEventArgs()
        {
        }

        public bool Cancel { get; set; }
    }

    public class CoreWebView2AcceleratorKeyPressedEventArgs : EventArgs
    {
        internal CoreWebView2AcceleratorKeyPressedEventArgs()
        {
        }

        /// <summary>
        /// Nothing sets these two properties, so VirtualKey is always 0 and KeyEventKind always
        /// KeyDown, whereas the SDK gives the key that was pressed.
        /// </summary>
        public uint VirtualKey { get; }

        public CoreWebView2KeyEventKind KeyEventKind { get; }

        public bool Handled { get; set; }
    }
}
