/*
 * Runs an OAuth sign-in inside a Windows Forms window. The designer-placed instance is the primary
 * panel and only holds settings. Each RequestForPanel call builds a child panel that copies those
 * settings, supplies a form and browser (a new OAuthDefaultForm when none was set), navigates to
 * the sign-in address and shows the form. When the child's browser reaches the callback address,
 * the child closes the form, passes the parsed query to the OAuth object, fetches tokens and logs
 * on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.Authentication
{
    [ToolboxBitmap(typeof(OAuthWinformsPanel))]
    [DesignTimeVisible(true)]
    public class OAuthWinformsPanel : OAuthPanelBase
    {
        private WebBrowser browser;
        private Form form;
        private FormWindowState windowState;
        private string cancelButtonText = "Cancel";
        private bool showCancelButton = true;
        private bool showModal = true;
        private FormStartPosition startPosition = FormStartPosition.WindowsDefaultLocation;

        public OAuthWinformsPanel()
        {
            IsPrimaryPanel = true;
            Width = 640;
            Height = 480;
            Top = 0;
            Left = 0;
        }

        /// <summary>
        /// Copies every display setting from the parent. Assigning Form and Browser through their
        /// setters subscribes this child to the shared browser's Navigated event.
        /// </summary>
        protected OAuthWinformsPanel(OAuthWinformsPanel parent, OAuth oAuth)
            : base(parent, oAuth)
        {
            IsPrimaryPanel = false;
            Form = parent.Form;
            Browser = parent.Browser;
            Left = parent.Left;
            Top = parent.Top;
            Width = parent.Width;
            Height = parent.Height;
            CancelButtonText = parent.CancelButtonText;
            ShowCancelButton = parent.ShowCancelButton;
            ShowModal = parent.ShowModal;
            FormText = parent.FormText;
            StartPosition = parent.StartPosition;
            WindowState = parent.WindowState;
        }

        public FormWindowState WindowState
        {
            get { return windowState; }
            set { windowState = value; }
        }

        /// <summary>
        /// The base class keeps size and position as strings, and these wrappers convert them: a
        /// null base value reads as 0 and non-numeric text makes Convert.ToInt32 throw.
        /// </summary>
        public int Width
        {
            get { return Convert.ToInt32(base.Width); }
            set { base.Width = value.ToString(); }
        }

        public int Height
        {
            get { return Convert.ToInt32(base.Height); }
            set { base.Height = value.ToString(); }
        }

        public int Left
        {
            get { return Convert.ToInt32(base.Left); }
            set { base.Left = value.ToString(); }
        }

        public int Top
        {
            get { return Convert.ToInt32(base.Top); }
            set { base.Top = value.ToString(); }
        }

        public string CancelButtonText
        {
            get { return cancelButtonText; }
            set { cancelButtonText = value; }
        }

        public bool ShowCancelButton
        {
            get { return showCancelButton; }
            set { showCancelButton = value; }
        }

        public FormStartPosition StartPosition
        {
            get { return startPosition; }
            set { startPosition = value; }
        }

        /// <summary>
        /// Moves the Navigated handler from the previous browser to the new one, so a replaced
        /// browser no longer drives this panel. Assigning the same browser twice does not subscribe
        /// the handler twice.
        /// </summary>
        public WebBrowser Browser
        {
            get { return browser; }
            set
            {
                if (browser != null)
                {
                    browser.Navigated -= Browser_Navigated;
                }
                if (value != null)
                {
                    value.Navigated += Browser_Navigated;
                }
                browser = value;
            }
        }

        public bool ShowModal
        {
            get { return showModal; }
            set { showModal = value; }
        }

        public Form Form
        {
            get { return form; }
            set
            {
                if (form != null)
                {
                    form.Closed -= Form_Closed;
                }
                if (value != null)
                {
                    value.Closed += Form_Closed;
                }
                form = value;
            }
        }

        public override bool AsyncPanel
        {
            get { return true; }
        }

        /// <summary>
        /// With ShowModal the call blocks in ShowDialog until the form closes; otherwise it returns
        /// at once. The result only says whether a form existed.
        /// </summary>
        public bool ShowForm()
        {
            if (form != null)
            {
                if (ShowModal)
                {
                    Form.ShowDialog();
                }
                else
                {
                    Form.Show();
                }
            }
            return form != null;
        }

        public bool CloseForm()
        {
            if (form != null)
            {
                form.Close();
            }
            return form != null;
        }

        private void Browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Parent and child can share one browser, so both receive Navigated; only the child
            // acts on it.
            if (IsPrimaryPanel)
            {

                return;
            }
            // Both sides are upper-cased, so the callback match ignores case.
            if (CloudBase.AbsoluteUrl(e.Url.ToString().ToUpper()) ==
                CloudBase.AbsoluteUrl(CallBackUrl.ToUpper()) &&
                CloudBase.AbsoluteUrl(e.Url.ToString().ToUpper()) == CloudBase.AbsoluteUrl(CallBackUrl.ToUpper()))
            {
                // Takes the query without its leading '?'. When the query is empty or just '?', it
                // takes the fragment without '#' instead; for example, a callback ending
                // '#code=ab' parses 'code=ab'. If neither part has content, an empty string is
                // parsed.
                var resultQuery = UrlUtility.ParseQueryString((string.IsNullOrEmpty(e.Url.Query) || e.Url.Query == "?"
                        ? string.IsNullOrEmpty(e.Url.Fragment) || e.Url.Fragment == "#"
                              ? ""
                              : e.Url.Fragment.Substring(1, e.Url.Fragment.Length - 1)
                        : e.Url.Query.Substring(1, e.Url.Query.Length - 1)));
                Browser = null;
                CloseForm();
                OAuth.ReadResultQuery(resultQuery);
                OAuth.GetAuthTokens();
                ((IAuthenticator)OAuth).Logon();
            }
        }

        private void Form_Closed(object sender, EventArgs e)
        {
            // A child panel lets go of the shared form and browser, so it takes no later sign-in's callback.
            if (!IsPrimaryPanel)
            {
                Form = null;
                Browser = null;
            }
        }

        public override void RequestForPanel(string url, OAuth oAuth)
        {
            var panel = new OAuthWinformsPanel(this, oAuth);
            // The default form is created only when neither a form nor a browser was configured.
            // Its cancel strip is shown only for modal display, since its button works by setting
            // DialogResult.
            if (panel.Form == null && panel.Browser == null)
            {
                panel.Form = new OAuthDefaultForm();
                panel.Browser = ((OAuthDefaultForm)panel.Form).WebBrowser;
                ((OAuthDefaultForm)panel.Form).Panel.Visible = panel.ShowCancelButton && ShowModal;
                ((OAuthDefaultForm)panel.Form).Button.Text = CancelButtonText;
            }
            if (panel.Form != null)
            {
                panel.Form.Width = Width;
                panel.Form.Height = Height;
                panel.Form.Top = Top;
                panel.Form.Left = Left;
                panel.Form.Text = FormText;
                panel.Form.StartPosition = StartPosition;
                panel.Form.WindowState = WindowState;
            }
            // Navigation starts before the form is shown, so a modal ShowDialog does not hold it
            // back.
            panel.Browser.Navigate(url);
            panel.ShowForm();
        }
    }
}
