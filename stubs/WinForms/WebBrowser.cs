/*
 * Stands in for System.Windows.Forms.WebBrowser, whose Mono version needs a Gecko engine (gluezilla)
 * that Debian no longer packages, so it never navigates. It has only the members that 004's
 * OAuthDefaultForm and OAuthWinformsPanel use and shows no page. Navigate fetches the address with
 * HttpWebRequest, follows redirects itself, and raises Navigating and then Navigated for each
 * address it reaches: after Navigate has returned, on the thread that made the control (through a
 * WinForms timer, so a modal form that is shown next is up when they come), as a real browser does.
 * An address whose host does not answer (a callback address that nothing serves) ends the
 * navigation, its events still raised. 004's project compiles this file in where the OS is not
 * Windows; the type wins over the framework's (warning CS0436).
 */
using System.Net;

namespace System.Windows.Forms
{
    public class WebBrowser : Control
    {
        private readonly Timer timer = new Timer { Interval = 1 };
        private Uri next;

        public WebBrowser()
        {
            timer.Tick += Timer_Tick;
        }

        public event WebBrowserNavigatingEventHandler Navigating;

        public event WebBrowserNavigatedEventHandler Navigated;

        public bool AllowWebBrowserDrop { get; set; }

        public bool IsWebBrowserContextMenuEnabled { get; set; }

        public bool ScriptErrorsSuppressed { get; set; }

        public void Navigate(string urlString)
        {
            next = new Uri(urlString);
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            Uri url = next;
            next = null;
            var navigating = new WebBrowserNavigatingEventArgs(url, "");
            Navigating?.Invoke(this, navigating);
            if (navigating.Cancel)
            {
                return;
            }
            next = Fetch(url);
            Navigated?.Invoke(this, new WebBrowserNavigatedEventArgs(url));
            if (next != null)
            {
                timer.Start();
            }
        }

        // The address that the page redirects to, or null when the navigation ends with this page.
        private static Uri Fetch(Uri url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.AllowAutoRedirect = false;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    int status = (int)response.StatusCode;
                    string location = response.Headers["Location"];
                    return status >= 300 && status < 400 && location != null ? new Uri(url, location) : null;
                }
            }
            catch (WebException)
            {
                // No answer from the host, or an error page: the browser stays there.
                return null;
            }
        }
    }
}
