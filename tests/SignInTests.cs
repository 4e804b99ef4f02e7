/*
 * Exercises a Dropbox component end to end: signing in through the WinForms login panel, restoring
 * saved tokens, sending its own requests with their events, the anti-freeze waiting form and the
 * browser emulation registry value. Tests that show forms run inside Ui.Run on an STA thread, and
 * the rest call the component directly. SignedIn is the shared setup: it sets the key and a fresh
 * panel through Ui.WithLoginPanel, then activates the component. The assertions expect the
 * profile's display name to equal that key.
 */
using System.Net;
using System.Windows.Forms;
using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Dropbox;
using BRIRENEX.Cloud.Winforms.Registry;
using BRIRENEX.Common.AntiFreeze;
using Microsoft.Win32;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    /// <summary>
    /// Joins the StandIns collection, so StandInFixture starts StandInServer once before any of
    /// these tests run.
    /// </summary>
    [Collection("StandIns")]
    public class SignInTests
    {
        private static Dropbox SignedIn(string key)
        {
            var dropbox = new Dropbox();
            // The key and panel are set before Active is switched on, and the callers then expect
            // the component to be active and signed in.
            Ui.WithLoginPanel(dropbox, dropbox.Authenticator, key);
            dropbox.Active = true;
            return dropbox;
        }

        [Fact]
        public void SignInThroughLoginPanel()
        {
            Ui.Run(() =>
            {
                var dropbox = SignedIn("panel-user");
                Assert.True(dropbox.Active);
                Assert.True(dropbox.Authenticator.SignedIn);
                Assert.Equal("panel-user", dropbox.UserProfile.DisplayName);

                // Closing is expected to clear both Active and the authenticator's signed-in
                // state.
                dropbox.Close();
                Assert.False(dropbox.Active);
                Assert.False(dropbox.Authenticator.SignedIn);

                // One panel with the program's own form and browser signs in again, and for a second component.
                var form = new OAuthDefaultForm();
                var panel = new OAuthWinformsPanel { Form = form, Browser = form.WebBrowser };
                dropbox.Authenticator.OAuthPanel = panel;
                dropbox.Active = true;
                var second = new Dropbox();
                // WithLoginPanel returns the component it was given, so the chain then replaces
                // the fresh panel it installed with the shared one.
                Ui.WithLoginPanel(second, second.Authenticator, "second-user").Authenticator.OAuthPanel = panel;
                second.Active = true;
                Assert.Equal("second-user", second.UserProfile.DisplayName);
                // The first component still answers as panel-user after the second signed in
                // through the same panel, so each component keeps its own tokens.
                Assert.Equal("panel-user", JsonComponentUtil.LoadFromJson<Account>(dropbox.Get(Dropbox.ApiBase + "/account/info")).DisplayName);
            });
        }

        [Fact]
        public void SignInWithSavedTokens()
        {
            Ui.Run(() =>
            {
                var first = SignedIn("saved-user");
                first.Authenticator.EncryptionKey = "key";
                string tokens = first.Authenticator.GetTokens();
                // With an EncryptionKey set, the exported token string must not contain the raw
                // access token; the second component sets the same key before reading it back.
                Assert.DoesNotContain(first.Authenticator.GetValues("access_token"), tokens);

                var second = new Dropbox();
                second.Authenticator.EncryptionKey = "key";
                second.Authenticator.SetTokens(tokens);
                second.Open();
                Assert.True(second.Active);
                Assert.Equal("saved-user", second.UserProfile.DisplayName);
                Assert.Equal(TokensValidation.TokensAreValid, second.TestTokens());

                var refused = new Dropbox();
                // A token written straight into Values that was never issued must be reported as
                // invalid or expired.
                refused.Authenticator.Values["access_token"] = "not-issued";
                Assert.Equal(TokensValidation.InvalidTokensOrExpired, refused.TestTokens());
            });
        }

        [Fact]
        public void SendOwnRequest()
        {
            var dropbox = new Dropbox();
            dropbox.Authenticator.SetTokens("access_token=" + SignIn.IssueToken("own-request"));
            dropbox.Open();
            // A handler sees each request's URL before it is sent and after its answer is read; one that handles a request stops it.
            var answered = new System.Collections.Generic.List<string>();
            // Requests this handler marks as handled are not sent, and they raise no
            // AfterHttpRequest.
            dropbox.BeforeHttpRequest += (object sender, HttpRequestContext context, ref bool handled) => handled = context.Url.Contains("/skipped.txt");
            dropbox.AfterHttpRequest += (sender, context) => answered.Add(context.Method + " " + context.Url);

            Assert.Equal("own-request", JsonComponentUtil.LoadFromJson<Account>(dropbox.Get(Dropbox.ApiBase + "/account/info")).DisplayName);
            Assert.True(JsonComponentUtil.LoadFromJson<MetaData>(dropbox.Post(Dropbox.ApiBase + "/fileops/create_folder?root=dropbox&path=own", "")).IsDir);
            Assert.Equal("/own/a.txt", JsonComponentUtil.LoadFromJson<MetaData>(dropbox.Put(Dropbox.ApiContentBase + "/files_put/dropbox/own/a.txt", "text")).Path);
            Assert.Equal("text", dropbox.Get(Dropbox.ApiContentBase + "/files/dropbox/own/a.txt"));
            dropbox.Put(Dropbox.ApiContentBase + "/files_put/dropbox/own/skipped.txt", "text");
            // Four answered requests: the GET, POST, PUT and GET above. The PUT to skipped.txt was
            // stopped and is not counted.
            Assert.Equal(4, answered.Count);
            // The recorded PUT URL has a query string after the path, so only its start is
            // compared.
            Assert.StartsWith("PUT " + Dropbox.ApiContentBase + "/files_put/dropbox/own/a.txt?", answered[2]);

            // An error status raises Error; unhandled, the component's exception follows.
            int errors = 0;
            dropbox.Error += (object sender, CloudResponse response, System.IO.Stream content, ref bool handled) => errors++;
            // The counting handler leaves handled false, so the 404 still surfaces as a
            // CloudWebException.
            var error = Assert.ThrowsAny<CloudWebException>(() => dropbox.Get(Dropbox.ApiContentBase + "/files/dropbox/missing.txt"));
            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
            dropbox.Error += (object sender, CloudResponse response, System.IO.Stream content, ref bool handled) => handled = true;
            dropbox.Get(Dropbox.ApiContentBase + "/files/dropbox/missing.txt");
            // The first handler ran for both failing GETs, giving 2. The second GET threw nothing
            // because the later handler set handled.
            Assert.Equal(2, errors);
        }

        [Fact]
        public void RequestWithoutTokenIsRefused()
        {
            var dropbox = new Dropbox();
            // No tokens were set, so the request is expected to fail with 401.
            var error = Assert.ThrowsAny<CloudWebException>(() => dropbox.Get(Dropbox.ApiBase + "/account/info"));
            Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
        }

        [Fact]
        public void AntiFreezeShowsWaitingForm()
        {
            Ui.Run(() =>
            {
                var main = new Form();
                main.Show();
                var dropbox = new Dropbox { AntiFreeze = new WinFormsAntiFreeze { ShowWaitingPanel = true } };
                dropbox.Authenticator.SetTokens("access_token=" + SignIn.IssueToken("anti-freeze"));
                bool mainEnabled = true;
                int openForms = 0;
                // Samples the UI while Open works: main should be disabled and a second form open.
                // Afterwards main is enabled again and is the only open form.
                dropbox.WorkingProgress += (sender, type, context, count, length) =>
                {
                    mainEnabled = main.Enabled;
                    openForms = Application.OpenForms.Count;
                };
                dropbox.Open();
                Assert.False(mainEnabled);
                Assert.Equal(2, openForms);
                Assert.True(main.Enabled);
                Assert.Equal(1, Application.OpenForms.Count);
                main.Close();
            });
        }

        [Fact]
        public void SetBrowserEmulation()
        {
            WebBrowserVersionEmulation.EnsureIEVersion(WebBrowserVersionEmulation.Version.IE11);
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
            {
                // The value is named after the running process's executable and is expected to
                // hold 11000 once IE11 emulation is ensured.
                Assert.Equal(11000, key.GetValue(System.Diagnostics.Process.GetCurrentProcess().ProcessName + ".exe"));
            }
        }
    }
}
