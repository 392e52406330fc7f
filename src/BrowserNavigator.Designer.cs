namespace PELSANIA.RALSAVEL.RD.WebView2.Controls
{
    partial class BrowserNavigator
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserNavigator));
            this.HomeButton = new System.Windows.Forms.ToolStripButton();
            this.ZoomInButton = new System.Windows.Forms.ToolStripButton();
            this.ZoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.Zoom100Button = new System.Windows.Forms.ToolStripButton();
            this.ReloadButton = new System.Windows.Forms.ToolStripButton();
            this.ActionImage = new System.Windows.Forms.ToolStripButton();
            this.SecurityImage = new System.Windows.Forms.ToolStripButton();
            this.MessageText = new System.Windows.Forms.ToolStripLabel();
            this.Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.GoBackButton = new System.Windows.Forms.ToolStripButton();
            this.GoForwardButton = new System.Windows.Forms.ToolStripButton();
            this.AddressTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.SuspendLayout();
            // 
            // HomeButton
            // 
            this.HomeButton.BackColor = System.Drawing.Color.White;
            this.HomeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.HomeButton.Image = ((System.Drawing.Image)(resources.GetObject("HomeButton.Image")));
            this.HomeButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HomeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.HomeButton.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.HomeButton.Name = "HomeButton";
            this.HomeButton.Size = new System.Drawing.Size(29, 22);
            this.HomeButton.ToolTipText = "Wróć do głównej strony.";
            this.HomeButton.Click += new System.EventHandler(this.HomeButton_Click);
            // 
            // ZoomInButton
            // 
            this.ZoomInButton.BackColor = System.Drawing.Color.White;
            this.ZoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ZoomInButton.Image = ((System.Drawing.Image)(resources.GetObject("ZoomInButton.Image")));
            this.ZoomInButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ZoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ZoomInButton.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.ZoomInButton.Name = "ZoomInButton";
            this.ZoomInButton.Size = new System.Drawing.Size(29, 22);
            this.ZoomInButton.ToolTipText = "Powiększ wyświetlaną stronę.";
            this.ZoomInButton.Click += new System.EventHandler(this.ZoomInButton_Click);
            // 
            // ZoomOutButton
            // 
            this.ZoomOutButton.BackColor = System.Drawing.Color.White;
            this.ZoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ZoomOutButton.Image = ((System.Drawing.Image)(resources.GetObject("ZoomOutButton.Image")));
            this.ZoomOutButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ZoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ZoomOutButton.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.ZoomOutButton.Name = "ZoomOutButton";
            this.ZoomOutButton.Size = new System.Drawing.Size(29, 22);
            this.ZoomOutButton.ToolTipText = "Pomniejsz wyświetlaną stronę.";
            this.ZoomOutButton.Click += new System.EventHandler(this.ZoomOutButton_Click);
            // 
            // Zoom100Button
            // 
            this.Zoom100Button.BackColor = System.Drawing.Color.White;
            this.Zoom100Button.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.Zoom100Button.Image = ((System.Drawing.Image)(resources.GetObject("Zoom100Button.Image")));
            this.Zoom100Button.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.Zoom100Button.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Zoom100Button.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.Zoom100Button.Name = "Zoom100Button";
            this.Zoom100Button.Size = new System.Drawing.Size(60, 22);
            this.Zoom100Button.Text = "100%";
            this.Zoom100Button.ToolTipText = "Ustaw wielkość wyświetlania strony na 100%.";
            this.Zoom100Button.Click += new System.EventHandler(this.Zoom100Button_Click);
            // 
            // ReloadButton
            // 
            this.ReloadButton.BackColor = System.Drawing.Color.White;
            this.ReloadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ReloadButton.Image = ((System.Drawing.Image)(resources.GetObject("ReloadButton.Image")));
            this.ReloadButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ReloadButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ReloadButton.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.ReloadButton.Name = "ReloadButton";
            this.ReloadButton.Size = new System.Drawing.Size(29, 22);
            this.ReloadButton.ToolTipText = "Załaduj stronę ponownie.";
            this.ReloadButton.Click += new System.EventHandler(this.ReloadButton_Click);
            // 
            // ActionImage
            // 
            this.ActionImage.BackColor = System.Drawing.Color.White;
            this.ActionImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ActionImage.Image = ((System.Drawing.Image)(resources.GetObject("ActionImage.Image")));
            this.ActionImage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ActionImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ActionImage.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.ActionImage.Name = "ActionImage";
            this.ActionImage.Size = new System.Drawing.Size(29, 22);
            this.ActionImage.ToolTipText = "Aktualny stan przeglądarki.";
            this.ActionImage.Click += new System.EventHandler(this.ActionImage_Click);
            // 
            // SecurityImage
            // 
            this.SecurityImage.BackColor = System.Drawing.Color.White;
            this.SecurityImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SecurityImage.Image = ((System.Drawing.Image)(resources.GetObject("SecurityImage.Image")));
            this.SecurityImage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.SecurityImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SecurityImage.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.SecurityImage.Name = "SecurityImage";
            this.SecurityImage.Size = new System.Drawing.Size(29, 22);
            this.SecurityImage.ToolTipText = "Informacja o tym czy strona jest bezpieczna.";
            this.SecurityImage.Click += new System.EventHandler(this.SecurityImage_Click);
            // 
            // MessageText
            // 
            this.MessageText.BackColor = System.Drawing.Color.White;
            this.MessageText.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.MessageText.Name = "MessageText";
            this.MessageText.Size = new System.Drawing.Size(0, 22);
            // 
            // Separator1
            // 
            this.Separator1.Name = "Separator1";
            this.Separator1.Size = new System.Drawing.Size(6, 25);
            // 
            // Separator2
            // 
            this.Separator2.Name = "Separator2";
            this.Separator2.Size = new System.Drawing.Size(6, 25);
            // 
            // Separator3
            // 
            this.Separator3.Name = "Separator3";
            this.Separator3.Size = new System.Drawing.Size(6, 25);
            // 
            // GoBackButton
            // 
            this.GoBackButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.GoBackButton.Image = ((System.Drawing.Image)(resources.GetObject("GoBackButton.Image")));
            this.GoBackButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.GoBackButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.GoBackButton.Name = "GoBackButton";
            this.GoBackButton.Size = new System.Drawing.Size(29, 22);
            this.GoBackButton.ToolTipText = "Idź do poprzedniej strony.";
            this.GoBackButton.Click += new System.EventHandler(this.GoBackButton_Click);
            // 
            // GoForwardButton
            // 
            this.GoForwardButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.GoForwardButton.Image = ((System.Drawing.Image)(resources.GetObject("GoForwardButton.Image")));
            this.GoForwardButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.GoForwardButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.GoForwardButton.Name = "GoForwardButton";
            this.GoForwardButton.Size = new System.Drawing.Size(29, 22);
            this.GoForwardButton.ToolTipText = "Idź do następnej strony.";
            this.GoForwardButton.Click += new System.EventHandler(this.GoForwardButton_Click);
            // 
            // AddressTextBox
            // 
            this.AddressTextBox.AcceptsReturn = true;
            this.AddressTextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.AddressTextBox.Name = "AddressTextBox";
            this.AddressTextBox.ShortcutsEnabled = false;
            this.AddressTextBox.Size = new System.Drawing.Size(100, 25);
            this.AddressTextBox.ToolTipText = "Adres strony Web";
            this.AddressTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AddressTextBox_KeyDown);
            // 
            // BrowserNavigator
            // 
            this.BackColor = System.Drawing.Color.White;
            this.CanOverflow = false;
            this.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.GoBackButton,
            this.GoForwardButton,
            this.HomeButton,
            this.Separator1,
            this.ZoomInButton,
            this.ZoomOutButton,
            this.Zoom100Button,
            this.Separator2,
            this.ReloadButton,
            this.ActionImage,
            this.SecurityImage,
            this.Separator3,
            this.AddressTextBox,
            this.MessageText});
            this.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.Size = new System.Drawing.Size(100, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStripButton HomeButton;
        private System.Windows.Forms.ToolStripButton ZoomInButton;
        private System.Windows.Forms.ToolStripButton ZoomOutButton;
        private System.Windows.Forms.ToolStripButton Zoom100Button;
        private System.Windows.Forms.ToolStripButton ReloadButton;
        private System.Windows.Forms.ToolStripButton ActionImage;
        private System.Windows.Forms.ToolStripButton SecurityImage;
        private System.Windows.Forms.ToolStripLabel MessageText;
        private System.Windows.Forms.ToolStripSeparator Separator1;
        private System.Windows.Forms.ToolStripSeparator Separator2;
        private System.Windows.Forms.ToolStripSeparator Separator3;
        private System.Windows.Forms.ToolStripButton GoBackButton;
        private System.Windows.Forms.ToolStripButton GoForwardButton;
        private System.Windows.Forms.ToolStripTextBox AddressTextBox;
    }
}
