/*
 * Two Uri checks: IsEmpty treats a zero-length original string or about:blank as no page, and
 * IsSecure accepts only the https scheme.
 */
using System;

namespace PELSANIA.RALSAVEL.RD.WebView2.Extensions
{
    public static class UriExtensions
    {
        public static bool IsEmpty(this Uri uri)
        {
            return uri.OriginalString.Length == 0 || uri.ToString() == "about:blank";
        }

        public static bool IsSecure(this Uri uri)
        {
            return uri.Scheme == Uri.UriSchemeHttps;
        }
    }
}
