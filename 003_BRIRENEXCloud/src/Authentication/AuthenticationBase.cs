/*
 * Defines how a cloud component's requests get authenticated, and a base authenticator that adds
 * nothing to them. AuthenticationBase keeps the owning CloudBase. Logon and Logout set Loaded and
 * then hand the work to that owner, which must implement IAuthorizable. Subclasses such as OAuth
 * override CheckForAuthentication and RequestAuthentication to add credentials, while the base
 * versions report success and leave requests unchanged. The file also holds a two-string value
 * type and a comparer that orders it.
 */
using System;
using System.IO;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Authentication
{
    public delegate void CloudAuthenticationEvent(AuthenticationBase sender);
    public delegate void CloudAuthenticationEventHandler(AuthenticationBase sender, out bool handled);
    public delegate void CloudAuthenticationRequestEvent(AuthenticationBase sender, out bool handled, String method, String url, Stream source, Stream responseContent, HttpRequestInfo requestInfo);
    

    public interface IAuthenticator
    {
        string Username { get; set; }
        string Password { get; set; }
        bool Logon();
        bool Logout();
        void Cleanup();
        bool AsyncAuthentication { get; }
        bool CheckForAuthentication();
        bool Loaded {get;}
        /// <summary>
        /// Implementations may replace both the URL and the body stream through the ref parameters;
        /// OAuth appends parameters to url and swaps requestStream for its own content stream.
        /// </summary>
        void RequestAuthentication(String method, ref String url, ref Stream requestStream, Stream responseContent, HttpRequestInfo requestInfo);
    }

    public interface IOAuthPanel
    {
        /// <summary>
        /// OAuth.CheckForAuthentication calls this with the rendered authorization URL and itself,
        /// and reads SignedIn as soon as it returns.
        /// </summary>
        void RequestForPanel(String url, OAuth oAuth);
        bool AsyncPanel { get; }
        object BaseObject { get; }
        bool Opening {get;}
    }

    /// <summary>
    /// Signs the requests of the component that owns it in.
    /// </summary>
    public class AuthenticationBase : IAuthenticator
    {
        private readonly CloudBase _owner;

        public AuthenticationBase(CloudBase owner)
        {
            _owner = owner;
        }

        protected CloudBase Owner
        {
            get { return _owner; }
        }

        public event OAuthHandlerEvent BeforeGetAuthTokens;

        public string Username { get; set; }
        public string Password { get; set; }
        public bool Loaded { get; protected set; }
        public virtual bool AsyncAuthentication
        {
            get { return false; }
        }

        public virtual bool UsingTokens
        {
            get { return false; }
        }

        /// <summary>
        /// handled starts false, and a true result tells GetAuthTokens that a handler has already
        /// dealt with the URL. With several subscribers the ref flag is passed along, so a later
        /// handler sees what an earlier one set.
        /// </summary>
        protected bool OnBeforeGetAuthTokens(string url)
        {
            bool handled = false;
            if (BeforeGetAuthTokens != null)
                BeforeGetAuthTokens(this, url, ref handled);
            return handled;
        }

        /// <summary>
        /// Loaded is set before the owner's login runs, so it stays true even when DoLogin returns
        /// false or throws. The cast throws InvalidCastException if the owner does not implement
        /// IAuthorizable.
        /// </summary>
        public virtual bool Logon()
        {
            Loaded = true;
            return ((IAuthorizable)_owner).DoLogin();
        }

        public virtual bool Logout()
        {
            Loaded = false;
            return ((IAuthorizable)_owner).DoLogout();
        }

        public virtual void Cleanup()
        {
        }

        public virtual bool CheckForAuthentication()
        {
            return true;
        }

        public virtual void LoadSettings()
        {
        }

        public virtual void RequestAuthentication(String method, ref String url, ref Stream requestStream, Stream responseContent, HttpRequestInfo requestInfo)
        {
        }
    }

    class WriteResult   // Value to sort by.
    {
        private string _FilePath;
        private string _FileChunks;

        /// <summary>
        /// The Width argument is kept in _FilePath and Height in _FileChunks; the properties return
        /// them unchanged.
        /// </summary>
        public WriteResult(string Width, string Height)
        {
            this._FilePath = Width;
            this._FileChunks = Height;
        }
        public string Width
        {
            get { return _FilePath; }
        }
        public string Height
        {
            get { return _FileChunks; }
        }
    }

    /// <summary>
    /// Orders by Width, and by Height when the Widths are equal, using culture-sensitive
    /// string.Compare; neither argument may be null, because their properties are read directly.
    /// </summary>
    class FileReader : System.Collections.Generic.IComparer<WriteResult>
    {
        public int Compare(WriteResult x, WriteResult y)
        {
            if (x.Width == y.Width)
            {
                return string.Compare(x.Height, y.Height);
            }
            return string.Compare(x.Width, y.Width);
        }
    }
}
