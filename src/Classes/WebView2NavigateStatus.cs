using System.Net;
using Microsoft.Web.WebView2.Core;

namespace PELSANIA.RALSAVEL.RD.WebView2.Classes
{
    public class WebView2NavigateStatus
    {
        public WebView2NavigateStatus(CoreWebView2WebErrorStatus webErrorStatus, HttpStatusCode httpStatusCode)
        {
            WebErrorStatus = webErrorStatus;
            HttpStatusCode = httpStatusCode;
        }

        public CoreWebView2WebErrorStatus WebErrorStatus { get; }

        public HttpStatusCode HttpStatusCode { get; }

        // The HTTP code is named only when the server answered; 0 means that there was no answer.
        public string Text => HttpStatusCode == 0
            ? $"Błąd ładowania strony: {WebErrorStatus}"
            : $"Błąd ładowania strony: {WebErrorStatus}, kod HTTP {(int)HttpStatusCode}";
    }
}
