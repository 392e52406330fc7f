using System;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.RD.WebView2.Controls;

namespace BrowserDemo
{
    static class Program
    {
        /// <summary>
        /// Hosts the library's controls: the navigator toolbar above a browser that opens the home
        /// page given as the first argument.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            var browser = new PELSANIA.RALSAVEL.RD.WebView2.Controls.WebBrowser { Dock = DockStyle.Fill, HomePage = new Uri(args[0]) };
            var navigator = new BrowserNavigator { Dock = DockStyle.Top };
            var form = new Form { Text = "BrowserDemo", Width = 900, Height = 600 };
            form.Controls.Add(browser);
            form.Controls.Add(navigator);

            navigator.Browser = browser;
            browser.Setup();
            form.Shown += async (sender, e) => await browser.NavigateAsync(browser.HomePage);

            Application.Run(form);
        }
    }
}
