using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PELSANIA.RALSAVEL.RD.WebView2.Classes
{
    public class UriFilter
    {
        public List<string> Include { get; } = new List<string>();

        public List<string> Exclude { get; } = new List<string>();

        public RegexOptions Options { get; set; } = RegexOptions.IgnoreCase;

        public bool Matched(Uri uri)
        {
            // An empty Include list lets every address through; a matching Exclude pattern always
            // blocks it.
            return (Include.Count == 0 || Include.Any(pattern => Regex.IsMatch(uri.AbsoluteUri, pattern, Options)))
                && !Exclude.Any(pattern => Regex.IsMatch(uri.AbsoluteUri, pattern, Options));
        }
    }
}
