/*
 * Fills the dialog's one label with a snapshot of a WebView2Extended browser: its address, stage,
 * SSL status with its description, resource counts, error text and zoom. The text is set only in
 * the constructor, so the dialog does not follow later changes.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.RD.WebView2.Controls;

namespace PELSANIA.RALSAVEL.RD.WebView2.Forms
{
    public partial class AboutForm : Form
    {
        /// <summary>
        /// Shows the browser's current state; a null browser is reported as missing.
        /// </summary>
        public AboutForm(WebView2Extended browser)
        {
            InitializeComponent();

            if (browser == null)
            {
                StateLabel.Text = "Przeglądarka nie jest podłączona.";
                return;
            }

            // Looks up the Description attribute on the enum member that SSLStatus names. A member
            // without one gives null, and the line then shows the name alone.
            string description = browser.SSLStatus.GetType().GetField(browser.SSLStatus.ToString()).GetCustomAttribute<DescriptionAttribute>()?.Description;
            StateLabel.Text = $@"Adres: {browser.Source}
Stan: {browser.Stage}
Zabezpieczenie: {browser.SSLStatus} {description}
Zasoby zabezpieczone: {browser.SSLContentCount}, niezabezpieczone: {browser.NoSSLContentCount}
Błąd: {browser.ErrorText ?? "brak"}
Powiększenie: {browser.ZoomFactor * 100}%";
        }
    }
}
