/*
 * Supplies the default sign-in window: a docked WebBrowser fills the form above a bottom strip
 * that holds a Cancel button. Read-only properties expose all three so the panel code can navigate
 * the browser, hide the strip and relabel the button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRENEX.Cloud.Authentication
{
    [DesignTimeVisible(false)]
    public class OAuthDefaultForm : Form
    {
        private IContainer components;
        private Panel panel1;
        private Button button1;
        private WebBrowser webBrowser1;

        public WebBrowser WebBrowser
        {
            get { return webBrowser1; }
        }

        public Button Button
        {
            get { return button1; }
        }

        public Panel Panel
        {
            get { return panel1; }
        }

        public OAuthDefaultForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult closes the form when it was opened with ShowDialog, and that is the
        /// only case in which the OAuth panel leaves this button visible.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        private void webBrowser1_Validating(object sender, CancelEventArgs e)
        {
        }

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new Panel();
            button1 = new Button();
            webBrowser1 = new WebBrowser();
            panel1.SuspendLayout();
            SuspendLayout();
            panel1.Controls.Add(button1);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 271);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(762, 28);
            panel1.TabIndex = 1;
            button1.Dock = DockStyle.Right;
            button1.Location = new System.Drawing.Point(687, 0);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 28);
            button1.TabIndex = 0;
            button1.Text = "Cancel";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            webBrowser1.Location = new System.Drawing.Point(0, 0);
            webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            webBrowser1.Name = "webBrowser1";
            webBrowser1.ScriptErrorsSuppressed = true;
            webBrowser1.Size = new System.Drawing.Size(762, 299);
            webBrowser1.TabIndex = 0;
            webBrowser1.Navigating += webBrowser1_Navigating;
            webBrowser1.Validating += webBrowser1_Validating;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(762, 299);
            Controls.Add(panel1);
            Controls.Add(webBrowser1);
            Name = "OAuthDefaultForm";
            Text = "OAuth Default Panel";
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
