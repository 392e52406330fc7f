using System.ComponentModel;

namespace PELSANIA.RALSAVEL.RD.WebView2.Enumerators
{
    public enum SSLContent
    {
        // No resource counted yet; this member has no description.
        Initial,

        [Description("Strona nie jest zabezpieczona")]
        NoSSL,

        [Description("Część zawartości strony nie jest zabezpieczona")]
        Partial,

        [Description("Strona jest w pełni zabezpieczona")]
        Full
    }
}
