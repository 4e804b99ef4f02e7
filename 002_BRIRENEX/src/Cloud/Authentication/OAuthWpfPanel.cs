/*
 * Runs an OAuth sign-in in a WPF browser window. The primary panel, made with the public
 * constructor, only holds the window settings. Each RequestForPanel call builds a child panel that
 * copies those settings and reuses the primary's Form and Browser, or else creates an
 * OAuthWPFDefaultFrm; it then navigates to the given address and shows the window. When the
 * child's browser reaches CallBackUrl, the child reads the result from the address, detaches,
 * closes the window and hands the values to OAuth to finish the logon. Closing the window also
 * makes the child let go of the shared form and browser.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using BRIRENEX.Cloud.Base;
using System.Windows.Navigation;
using System.Collections.Specialized;
using BRIRENEX.Common;
using System.Security;
using System.ComponentModel;

namespace BRIRENEX.Cloud.Authentication
{
    [DesignTimeVisible(true)]
    public class OAuthWpfPanel : OAuthPanelBase
    {
        private WebBrowser _browser;
        private Window _form;
        public ResizeMode ResizeMode {get; set;}

        /// <summary>
        /// The primary panel defaults to a 640 by 480 window at 0,0 and never acts on navigation
        /// itself.
        /// </summary>
        public OAuthWpfPanel()
            :base()
        {
            IsPrimaryPanel = true;
            Width = 640;
            Height = 480;
            Top = 0;
            Left = 0;
            ResizeMode = System.Windows.ResizeMode.NoResize;
        }

        /// <summary>
        /// Assigning the parent's Form and Browser through the setters also hooks this child's
        /// Closed and Navigated handlers onto them.
        /// </summary>
        protected OAuthWpfPanel(OAuthWpfPanel parent, OAuth oAuth)
            :base(parent, oAuth)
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
            WindowState = parent.WindowState;
            ResizeMode = parent.ResizeMode;
        }

        private WindowState _windowState;
        public System.Windows.WindowState WindowState
        {
            get
            {
                return _windowState;
            }
            set
            {
                _windowState = value;
            }
        } 

        /// <summary>
        /// Width, Height, Left and Top are kept as text on the base class: setting 640 stores
        /// "640", and the getter parses it back to 640.
        /// </summary>
        public int Width
        {
            get 
            {
                return Convert.ToInt32(base.Width); 
            }
            set 
            {
                base.Width = value.ToString();
            }
        }

        public int Height
        {
            get 
            {
                return Convert.ToInt32(base.Height); 
            }
            set 
            {
                base.Height = value.ToString();
            }
        }

        public int Left
        {
            get 
            {
                return Convert.ToInt32(base.Left); 
            }
            set 
            {
                base.Left = value.ToString();
            }
        }

        public int Top
        {
            get 
            {
                return Convert.ToInt32(base.Top); 
            }
            set 
            {
                base.Top = value.ToString();
            }
        }

        private string _cancelButtonText = "Cancel";
        public string CancelButtonText
        {
            get
            {
                return _cancelButtonText;
            }
            set
            {
                _cancelButtonText = value;
            }
        }

        private bool _showCancelButton = true;
        public bool ShowCancelButton
        {
            get
            {
                return _showCancelButton;
            }
            set
            {
                _showCancelButton = value;
            }
        }

        /// <summary>
        /// Moves the Navigated handler from the old browser to the new one; setting null only
        /// detaches it.
        /// </summary>
        public WebBrowser Browser
        {
            get
            {
                return _browser;
            }
            set
            {
                if(_browser != null)
                {
                    _browser.Navigated -= new System.Windows.Navigation.NavigatedEventHandler(InternalNavigating);
                }
                if (value != null)
                {
                    value.Navigated += new System.Windows.Navigation.NavigatedEventHandler(InternalNavigating);
                }
                _browser = value;
            }
        }

        private bool _showModal = true;
        public bool ShowModal
        {
            get
            {
                return _showModal;
            }
            set
            {
                _showModal = value;
            }
        }

        /// <summary>
        /// Same pattern as Browser, for the window's Closed event.
        /// </summary>
        public System.Windows.Window Form
        {
            get
            {
                return _form;
            }
            set
            {
                if (_form != null)
                {
                    _form.Closed -= new EventHandler(InternalFormClose);
                }
                if (value != null)
                {
                    value.Closed += new EventHandler(InternalFormClose);
                }
                _form = value;
            }
        }

        public override bool AsyncPanel
        {
            get { return true; }
        }

        /// <summary>
        /// ShowDialog blocks until the window closes, while Show returns at once; the result tells
        /// whether there was a form.
        /// </summary>
        public bool ShowForm()
        {
            if (_form != null)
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
            return _form != null;
        }

        public bool CloseForm()
        {
            if (_form != null)
            {
                // Closing raises Closed, which runs InternalFormClose.
                _form.Close();
            }
            return _form != null;
        }

        private void InternalNavigating(object sender, NavigationEventArgs e)
        {
            if (IsPrimaryPanel)
            {
                return;
            }
            // Both addresses are uppercased before CloudBase.AbsoluteUrl, so letter case does not
            // stop the match.
            if(CloudBase.AbsoluteUrl(e.Uri.ToString().ToUpper())
                == CloudBase.AbsoluteUrl(CallBackUrl.ToUpper()))
            {
                
                // Takes the query without its "?", or else the fragment without its "#":
                // ".../cb?code=abc" gives "code=abc", ".../cb#access_token=x" gives
                // "access_token=x", and neither gives an empty string.
                string query = string.IsNullOrEmpty(e.Uri.Query) || e.Uri.Query == "?" 
                    ? (string.IsNullOrEmpty(e.Uri.Fragment) || e.Uri.Fragment == "#" 
                        ? "" : e.Uri.Fragment.Substring(1, e.Uri.Fragment.Length - 1)) 
                    : e.Uri.Query.Substring(1, e.Uri.Query.Length -1);
                NameValueCollection qscoll = UrlUtility.ParseQueryString(query);
                // Detaching first keeps further navigations in this browser from reaching this
                // handler; CloseForm then clears Form and Browser through InternalFormClose.
                Browser = null;
                CloseForm();
                // Tokens are requested only after OAuth has read the callback values, and Logon
                // runs last.
                OAuth.ReadResultQuery(qscoll);
                OAuth.GetAuthTokens();
                ((IAuthenticator)OAuth).Logon();
            }
        }

        private void InternalFormClose(object sender, EventArgs e)
        {
            // A child panel lets go of the shared form and browser, so it takes no later sign-in's callback.
            if (!IsPrimaryPanel)
            {
                Form = null;
                Browser = null;
            }
        }

        /// <summary>
        /// A new window is made only when the primary panel was given neither a Form nor a Browser;
        /// the window then takes its size, position, title, resize mode and state from this primary
        /// panel.
        /// </summary>
        public override void RequestForPanel(string url, OAuth oAuth)
        {
            OAuthWpfPanel panel = new OAuthWpfPanel(this, oAuth);
            if (panel.Form == null && panel.Browser == null)
            {
                panel.Form = new OAuthWPFDefaultFrm();
                panel.Browser = ((OAuthWPFDefaultFrm)panel.Form).Browser;
                ((OAuthWPFDefaultFrm)panel.Form).Panel.Visibility = panel.ShowCancelButton && ShowModal ? Visibility.Visible : Visibility.Hidden;
                ((OAuthWPFDefaultFrm)panel.Form).Button.Content = CancelButtonText;
            }
            if (panel.Form != null)
            {
                // Manual sizing lets the copied Width and Height take effect.
                panel.Form.SizeToContent = System.Windows.SizeToContent.Manual;
                panel.Form.Width = Width;
                panel.Form.Height = Height;
                panel.Form.Top = Top;
                panel.Form.Left = Left;
                panel.Form.Title = FormText;
                panel.Form.ResizeMode = ResizeMode;
                panel.Form.WindowState = WindowState;
            }
            // Navigation starts before showing because ShowDialog does not return until the window
            // closes.
            panel.Browser.Navigate(url);
            panel.ShowForm();
        }
    }
}
