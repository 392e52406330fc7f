/*
 * A toolbar that drives a WebView2Extended browser and shows its state. Assigning Browser moves
 * the event subscriptions to the new instance and refreshes the toolbar. Every browser event ends
 * in UpdateControls, which rebuilds state from the browser's current properties: which buttons are
 * enabled, the padlock image and tooltip, and the status image and message. Button clicks and
 * Enter in the address box are passed on to the matching browser calls. Item layout, images and
 * texts come from InitializeComponent, which must run before any member here touches the items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.RD.WebView2.Classes;
using PELSANIA.RALSAVEL.RD.WebView2.Enumerators;
using PELSANIA.RALSAVEL.RD.WebView2.Extensions;
using PELSANIA.RALSAVEL.RD.WebView2.Forms;
using PELSANIA.RALSAVEL.RD.WebView2.Properties;
using Microsoft.Web.WebView2.Core;

namespace PELSANIA.RALSAVEL.RD.WebView2.Controls
{
    public partial class BrowserNavigator : ToolStrip
    {
        /// <summary>
        /// The browser this toolbar controls; null until Browser is set. It should change only
        /// through the Browser setter so that event subscriptions stay paired with the instance
        /// they were made on.
        /// </summary>
        private WebView2Extended browser;

        public BrowserNavigator()
            : base()
        {
            // Creates every toolbar item; the visibility properties and UpdateControls dereference
            // those items, so nothing may use them before this call.
            InitializeComponent();
        }

        /// <summary>
        /// The setter detaches handlers from the old browser before replacing it, so the old
        /// instance stops driving this toolbar. It then attaches to the new one and refreshes. With
        /// null, UpdateControls disables every button and leaves the images and message as they
        /// were.
        /// </summary>
        [Category("Browser")]
        public WebView2Extended Browser
        {
            get
            {
                return browser;
            }

            set
            {
                // This must come before the assignment; afterwards the old instance could no
                // longer be reached to remove the handlers.
                if (browser != null)
                {
                    UnsubscribeEvents();
                }

                browser = value;

                if (value != null)
                {
                    SubscribeEvents();
                }

                // This runs even when value is null, so clearing Browser also disables the
                // buttons.
                UpdateControls();
            }
        }

        #region Properties

        /// <summary>
        /// These visibility switches store no state of their own; each reads and writes the Visible
        /// flag of one designer item.
        /// </summary>
        [Category("Buttons")]
        public bool GoBackVisible
        {
            get
            {
                return GoBackButton.Visible;
            }
            set
            {
                GoBackButton.Visible = value;
            }
        }

        [Category("Buttons")]
        public bool GoForwardVisible
        {
            get
            {
                return GoForwardButton.Visible;
            }
            set
            {
                GoForwardButton.Visible = value;
            }
        }

        [Category("Buttons")]
        public bool HomeVisible
        {
            get
            {
                return HomeButton.Visible;
            }
            set
            {
                HomeButton.Visible = value;
            }
        }

        [Category("Buttons")]
        public bool ZoomInVisible
        {
            get
            {
                return ZoomInButton.Visible;
            }
            set
            {
                ZoomInButton.Visible = value;
            }
        }

        [Category("Buttons")]
        public bool ZoomOutVisible
        {
            get
            {
                return ZoomOutButton.Visible;
            }
            set
            {
                ZoomOutButton.Visible = value;
            }
        }

        [Category("Buttons")]
        public bool Zoom100Visible
        {
            get
            {
                return Zoom100Button.Visible;
            }
            set
            {
                Zoom100Button.Visible = value;
            }
        }

        [Category("Buttons")]
        public bool ReloadVisible
        {
            get
            {
                return ReloadButton.Visible;
            }
            set
            {
                ReloadButton.Visible = value;
            }
        }

        [Category("Buttons")]
        public bool SecurityVisible
        {
            get
            {
                return SecurityImage.Visible;
            }
            set
            {
                SecurityImage.Visible = value;
            }
        }

        [Category("Buttons")]
        public bool ActionVisible
        {
            get
            {
                return ActionImage.Visible;
            }
            set
            {
                ActionImage.Visible = value;
            }
        }

        [Category("Buttons")]
        public bool AddressVisible
        {
            get
            {
                return AddressTextBox.Visible;
            }
            set
            {
                AddressTextBox.Visible = value;
            }
        }

        /// <summary>
        /// Unlike its neighbours, this forwards to ReadOnly, so the box stays visible but its text
        /// cannot be edited.
        /// </summary>
        [Category("Buttons")]
        public bool AddressReadOnly
        {
            get
            {
                return AddressTextBox.ReadOnly;
            }
            set
            {
                AddressTextBox.ReadOnly = value;
            }
        }

        [Category("Buttons")]
        public bool MessageVisible
        {
            get
            {
                return MessageText.Visible;
            }
            set
            {
                MessageText.Visible = value;
            }
        }

        #endregion

        #region Browser

        /// <summary>
        /// All six events end in UpdateControls. Any event added here must also be removed in
        /// UnsubscribeEvents, or a replaced browser keeps updating this toolbar.
        /// </summary>
        private void SubscribeEvents()
        {
            browser.BrowserStageChanged += Browser_BrowserStageChanged;
            browser.SSLStatusChanged += Browser_SSLStatusChanged;
            browser.NavigateStatusChanged += Browser_NavigateStatusChanged;

            browser.NavigationStarting += Browser_NavigationStarting;
            browser.NavigationCompleted += Browser_NavigationCompleted;

            // Needed because IsInitialized becomes true only here; without it the buttons would
            // stay disabled until the next stage change.
            browser.CoreWebView2InitializationCompleted += Browser_CoreWebView2InitializationCompleted;
        }

        private void UnsubscribeEvents()
        {
            browser.BrowserStageChanged -= Browser_BrowserStageChanged;
            browser.SSLStatusChanged -= Browser_SSLStatusChanged;
            browser.NavigateStatusChanged -= Browser_NavigateStatusChanged;

            browser.NavigationStarting -= Browser_NavigationStarting;
            browser.NavigationCompleted -= Browser_NavigationCompleted;

            browser.CoreWebView2InitializationCompleted -= Browser_CoreWebView2InitializationCompleted;
        }

        private void UpdateControls()
        {
            // Everything is disabled when there is no browser, before initialization, or while
            // loading. The && chain short-circuits, so the browser dereferences on the following
            // lines run only when enabled is already true.
            bool enabled = browser != null && browser.IsInitialized && browser.Stage != BrowserStage.Initializing && browser.Stage != BrowserStage.NavigationStarting;

            HomeButton.Enabled = enabled && browser.HomePage != null;
            GoBackButton.Enabled = enabled && browser.CanGoBack;
            GoForwardButton.Enabled = enabled && browser.CanGoForward;

            ZoomInButton.Enabled = enabled;
            ZoomOutButton.Enabled = enabled;
            Zoom100Button.Enabled = enabled;

            ReloadButton.Enabled = enabled && browser.Source != null;
            SecurityImage.Enabled = enabled && browser.Source != null && !browser.Source.IsEmpty() && !browser.Source.IsUnc && !browser.Source.IsFile && !browser.Source.IsLoopback;

            // The switch is on a nullable value, so with no browser, or a status not listed, the
            // current image stays unchanged.
            switch (browser?.SSLStatus)
            {
                case SSLContent.NoSSL:
                    SecurityImage.Image = Resources.padlock_open_16px;
                    break;

                case SSLContent.Partial:
                    SecurityImage.Image = Resources.padlock_partial_16px;
                    break;

                case SSLContent.Full:
                    SecurityImage.Image = Resources.padlock_16px;
                    break;
            }

            // Reads the DescriptionAttribute of the enum member named by SSLStatus. It yields null
            // when there is no browser or no attribute; the tooltip then ends with a newline and a
            // lone period.
            string description = browser?.SSLStatus.GetType().GetMember(browser.SSLStatus.ToString()).FirstOrDefault()?.GetCustomAttribute<DescriptionAttribute>()?.Description;
            SecurityImage.ToolTipText = $"Kliknij tu aby zobaczyć certyfikat strony.\n{description}.";

            // Only the listed stages change anything, and each sets its own mix of message and
            // image. Initializing changes the message but not the image. A canceled navigation
            // keeps the success image but shows a message.
            switch (browser?.Stage)
            {
                case BrowserStage.Initializing:

                    SetMessage("Proszę czekać, trwa ładowanie portalu ...");
                    break;

                case BrowserStage.NavigationStarting:

                    SetMessage("Proszę czekać, trwa ładowanie strony ...");
                    ActionImage.Image = Resources.hourglass_16px;
                    break;

                case BrowserStage.NavigationSuccess:

                    ActionImage.Image = Resources.internet_ok_2_16px;
                    SetMessage("");
                    break;

                case BrowserStage.NavigationCanceled:

                    ActionImage.Image = Resources.internet_ok_2_16px;
                    SetMessage("Niedostępny link");
                    break;

                case BrowserStage.NavigationError:

                    ActionImage.Image = Resources.internet_error_16px;
                    // Shows the browser's own error text in red; a later SetMessage call resets
                    // the colour to black.
                    SetError(browser?.ErrorText);
                    break;
            }
        }

        #endregion

        #region Browser Event Handlers

        /// <summary>
        /// These handlers ignore their arguments; UpdateControls reads everything again from the
        /// browser, so the order in which events arrive does not matter.
        /// </summary>
        private void Browser_BrowserStageChanged(object sender, BrowserStage browserStage)
        {
            UpdateControls();
        }

        private void Browser_SSLStatusChanged(object sender, SSLContent sslContent)
        {
            UpdateControls();
        }

        private void Browser_NavigateStatusChanged(object sender, WebView2NavigateStatus navigateStatus)
        {
            UpdateControls();
        }

        /// <summary>
        /// Resetting the colour here stops an earlier red error from tinting the next normal
        /// message.
        /// </summary>
        public void SetMessage(string message)
        {
            MessageText.ForeColor = Color.Black;
            MessageText.Text = message;
        }

        /// <summary>
        /// The chosen colour stays until the next SetMessage or SetError call.
        /// </summary>
        public void SetMessage(string message, Color color)
        {
            MessageText.ForeColor = color;
            MessageText.Text = message;
        }

        public void SetError(string message)
        {
            MessageText.ForeColor = Color.Red;
            MessageText.Text = message;
        }

        private void Browser_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            UpdateControls();
        }

        private void Browser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            UpdateControls();
        }

        private void Browser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            UpdateControls();
        }

        #endregion

        #region Controls Handlers

        private void GoBackButton_Click(object sender, EventArgs e)
        {
            browser?.GoBack();
        }

        private void GoForwardButton_Click(object sender, EventArgs e)
        {
            browser?.GoForward();
        }

        private void HomeButton_Click(object sender, EventArgs e)
        {
            browser.GoHome();
        }

        private void ZoomInButton_Click(object sender, EventArgs e)
        {
            browser?.ZoomIn();
        }

        private void ZoomOutButton_Click(object sender, EventArgs e)
        {
            browser?.ZoomOut();
        }

        private void Zoom100Button_Click(object sender, EventArgs e)
        {
            browser.Zoom100();
        }

        private void ReloadButton_Click(object sender, EventArgs e)
        {
            browser?.Reload();
        }

        /// <summary>
        /// When there is no certificate, the click does nothing. The dialog is parented to the form
        /// that holds this toolbar, and any exception is shown to the user with its text instead of
        /// being rethrown.
        /// </summary>
        private void SecurityImage_Click(object sender, EventArgs e)
        {
            try
            {
                X509Certificate2 certificate = browser?.Certificate;
                if (certificate != null)
                {
                    X509Certificate2UI.DisplayCertificate(certificate, this.FindForm().Handle);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(@"Nie można wyświetlić informacji o certyfikacie.
" + ex.Message);
            }
        }

        /// <summary>
        /// Opens a modal AboutForm owned by this toolbar and disposes it once it closes.
        /// </summary>
        private void ActionImage_Click(object sender, EventArgs e)
        {
            using (AboutForm aboutForm = new AboutForm(browser))
            {
                aboutForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Pressing Enter navigates to the typed text. Text that is not an absolute URI is
        /// ignored.
        /// </summary>
        private void AddressTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && Uri.TryCreate(AddressTextBox.Text, UriKind.Absolute, out Uri uri))
            {
                browser?.NavigateAsync(uri);
            }
        }

        #endregion
    }
}
