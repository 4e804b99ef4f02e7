/*
 * Stands in for the outside services' hosts, which can't be reached here. One HttpListener on
 * 127.0.0.1 serves them all; for each service host a WebRequest prefix hands WebRequest.Create a
 * request for the same path and query on the listener, with the original host as the first path
 * segment (https://api.dropbox.com/1/account/info -> http://127.0.0.1:PORT/api.dropbox.com/1/account/info).
 * The code under test keeps its absolute https:// addresses and its own WebRequest.Create calls.
 * Requests are handled one at a time, under one lock, so the handlers need no locking of their own.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandIns
{
    public static class StandInServer
    {
        internal static readonly object Sync = new object();

        // "host/path-prefix" -> handler; the longest prefix that a request's address starts with wins.
        private static readonly Dictionary<string, Action<StandInRequest>> routes =
            new Dictionary<string, Action<StandInRequest>>(StringComparer.OrdinalIgnoreCase);

        private static HttpListener listener;

        /// <summary>
        /// The listener's address, e.g. "http://127.0.0.1:40123/". A request for https://host/path
        /// arrives as BaseUrl + "host/path".
        /// </summary>
        public static string BaseUrl { get; private set; }

        /// <summary>
        /// Starts the listener and points the services' hosts at it. Only the first call in a process
        /// does anything.
        /// </summary>
        public static void Start()
        {
            lock (Sync)
            {
                if (listener != null)
                {
                    return;
                }
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                BaseUrl = "http://127.0.0.1:" + port + "/";
                listener = new HttpListener();
                listener.Prefixes.Add(BaseUrl);
                listener.Start();
                new Thread(Serve) { IsBackground = true, Name = "StandInServer" }.Start();

                // Sign-in pages and token addresses (SignIn.cs); the callback is where a page with no
                // redirect_uri sends the browser.
                Route("https://www.dropbox.com/1/oauth2/authorize", SignIn.Authorize("https://127.0.0.1"));
                Route("https://api.dropbox.com/1/oauth2/token", SignIn.Token);
                Route("https://accounts.google.com/o/oauth2/auth", SignIn.Authorize("http://127.0.0.1/"));
                Route("https://accounts.google.com/o/oauth2/token", SignIn.Token);
                Route("https://www.facebook.com/dialog/oauth", SignIn.Authorize("https://www.facebook.com/connect/login_success.html"));
                Route("https://www.facebook.com/connect/login_success.html", SignIn.Landing);
                Route("https://graph.facebook.com/oauth/access_token", SignIn.FormToken);
                Route("https://www.linkedin.com/uas/oauth2/authorization", SignIn.Authorize("https://127.0.0.1"));
                Route("https://www.linkedin.com/uas/oauth2/accessToken", SignIn.Token);
                Route("https://login.live.com/oauth20_authorize.srf", SignIn.Authorize("https://login.live.com/oauth20_desktop.srf"));
                Route("https://login.live.com/oauth20_desktop.srf", SignIn.Landing);
                Route("https://login.live.com/oauth20_token.srf", SignIn.Token);
                Route("https://api.instagram.com/oauth/authorize", SignIn.Authorize("http://127.0.0.1"));
                Route("https://api.instagram.com/oauth/access_token", SignIn.Token);
                Route("https://foursquare.com/oauth2/authorize", SignIn.Authorize("http://127.0.0.1/"));
                Route("https://foursquare.com/oauth2/access_token", SignIn.Token);
                Route("https://www.flickr.com/services/oauth/request_token", SignIn.RequestToken);
                Route("https://www.flickr.com/services/oauth/authorize", SignIn.AuthorizeToken);
                Route("https://www.flickr.com/services/oauth/access_token", SignIn.AccessToken);
                Route("https://api.tabledata.example/login.html", SignIn.Authorize("http://127.0.0.1/"));
                Route("https://api.tabledata.example/v2/oauth/token", SignIn.Token);

                // Services, one file each.
                Route("https://api.dropbox.com/1/", Dropbox.Handle);
                Route("https://api-content.dropbox.com/1/", Dropbox.Handle);
                Route("https://api.tabledata.example/v2/", MyCloudData.Handle);
                Route("https://www.googleapis.com/drive/v2/", Google.DriveApi);
                Route("https://www.googleapis.com/upload/drive/v2/", Google.DriveApi);
                Route("https://www.googleapis.com/calendar/v3/", Google.CalendarApi);
                Route("https://www.google.com/m8/feeds/", Google.ContactsApi);
                Route("https://picasaweb.google.com/data/", Google.PicasaApi);
                Route("https://lh3.googleusercontent.com/", Google.PicasaImage);
                Route("https://api.linkedin.com/v1/", LinkedIn.Handle);
                Route("https://api.flickr.com/services/", Flickr.Handle);
                Route("https://up.flickr.com/services/", Flickr.Handle);
                Route("https://live.staticflickr.com/", Flickr.Handle);
                Route("https://api.foursquare.com/v2/", FourSquare.Handle);
                Route("https://apis.live.net/v5.0/", Live.Handle);
                Route("https://api.instagram.com/v1/", Instagram.Handle);
                Route("https://scontent.cdninstagram.com/", Instagram.Image);
                Route("https://graph.facebook.com/v2.8/", Facebook.Handle);
            }
        }

        private static void Route(string url, Action<StandInRequest> handler)
        {
            var uri = new Uri(url);
            routes[uri.Host + uri.AbsolutePath] = handler;
            WebRequest.RegisterPrefix(uri.Scheme + "://" + uri.Host + "/", new Creator());
        }

        private sealed class Creator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                HttpWebRequest request = WebRequest.CreateHttp(BaseUrl + uri.Host + uri.PathAndQuery);
                request.Proxy = null;
                return request;
            }
        }

        private static void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                StandInRequest request = null;
                try
                {
                    request = new StandInRequest(context);
                    lock (Sync)
                    {
                        Action<StandInRequest> handler = Find(request.Host + request.RawPath);
                        if (handler == null)
                        {
                            request.SendJson(404, Json.Object("error", "No stand-in answers " + request.Host + request.RawPath));
                        }
                        else
                        {
                            handler(request);
                        }
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        context.Response.StatusCode = 500;
                        context.Response.Close(System.Text.Encoding.UTF8.GetBytes(ex.ToString()), false);
                    }
                    catch (Exception)
                    {
                        // the client has gone
                    }
                }
            }
        }

        private static Action<StandInRequest> Find(string target)
        {
            Action<StandInRequest> found = null;
            int length = -1;
            foreach (KeyValuePair<string, Action<StandInRequest>> route in routes)
            {
                if (route.Key.Length > length && target.StartsWith(route.Key, StringComparison.OrdinalIgnoreCase))
                {
                    found = route.Value;
                    length = route.Key.Length;
                }
            }
            return found;
        }
    }
}
