using System;
using System.IO;

namespace PELSANIA.RALSAVEL.RD.WebView2.Utilities
{
    public static class WebView2
    {
        // The user data folder of every browser that WebView2Extended.Setup prepares.
        public static string BrowserCacheFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PELSANIA.RALSAVEL.RD.WebView2");

        // The folder of a fixed-version runtime; null takes the installed runtime.
        public static string BrowserExecutableFolder { get; set; } = null;
    }
}
