/*
 * Provides a designer-hostable base component that sends HTTP requests through HttpWebRequest,
 * with one method group per HTTP verb, string overloads that wrap text in CloudStringStream
 * buffers, and static helpers for URLs and status lines. Every verb overload funnels into
 * DoRequest. DoRequest either calls InternalDoRequest directly or, when an AntiFreeze object is
 * set, runs it on a delegate thread and pumps AntiFreeze.DoEvents until it finishes.
 * InternalDoRequest merges the path with Url, lets the Authenticator rewrite the request, fires
 * BeforeHttpRequest, copies the body out in 4096-byte chunks, and reads and decompresses the
 * response into the caller's stream. On a 401 it calls InternalRefreshAccess once and then
 * retries. Active, Open and Close track connection state, and ISupportInitialize holds back an
 * Active change made during designer loading until EndInit, after the Authenticator has loaded its
 * settings.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Reflection;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections.Generic;
using BRIRENEX.Common.Collections;
using BRIRENEX.Common.AntiFreeze;
using BRIRENEX.Cloud.Authentication;
using System.Drawing.Design;


namespace BRIRENEX.Cloud.Base
{
	[DesignTimeVisible(false)]
	public partial class CloudBase : ConnectableComponent, ISupportInitialize, ICloudBase, IAuthorizable
	{
        /// <summary>
        /// Per-instance bag of arbitrary values. The setter replaces the whole dictionary, so code
        /// still holding the old reference keeps seeing the old contents.
        /// </summary>
        private Dictionary<string, object> _StateParameters = new Dictionary<string,object>();
        public Dictionary<string, object> StateParameters 
        { 
            get 
            { 
                return _StateParameters;
            } 
            set 
            { 
                _StateParameters = value; 
            }
        }
        /// <summary>
        /// One cookie jar is shared by every request this component sends, so cookies set by one
        /// response go out on later requests. It is readonly and exposed only through the
        /// getter-only CookieContainer property.
        /// </summary>
        private readonly CookieContainer _cookieContainer = new CookieContainer();
        /// <summary>
        /// Lock object used by the LockCount getter and setter.
        /// </summary>
        protected object InternalCountLock = new object();
        /// <summary>
        /// Holds the connection state. Open and DoLogin set it true and Close sets it false. The
        /// Active setter never writes it directly; it only calls Open or Close.
        /// </summary>
        protected bool _active = false;
        /// <summary>
        /// Defaults to OnDemand, so CheckForLogin passes without asking the authenticator unless
        /// this is changed to Always.
        /// </summary>
        protected AuthenticationRequired _authenticationRequired  = AuthenticationRequired.OnDemand;
        /// <summary>
        /// True between BeginOpen and EndOpen while Open runs. Open returns early when CantOpen
        /// reports it set.
        /// </summary>
        private bool _openLocked;
        /// <summary>
        /// Subclasses can override this to add their own reasons for refusing Open; the base
        /// reports only the open flag.
        /// </summary>
        protected virtual bool CantOpen 
        { 
            get 
            { 
                return _openLocked ;
            } 
        }

        protected virtual void BeginOpen()
        {
            _openLocked = true;
        }

        protected virtual void EndOpen()
        {
            _openLocked = false;
        }

        /// <summary>
        /// Copied to HttpWebRequest.PreAuthenticate on every request; true by default.
        /// </summary>
        private bool _preAuthenticate=true;
        private bool _isNewInstance=true;
        /// <summary>
        /// Component-wide request defaults: content type, Accept, Accept-Encoding and headers.
        /// InternalDoRequest applies these first and then lets the per-call HttpRequestInfo
        /// override them.
        /// </summary>
        private HttpRequestInfo _requestInfo = new HttpRequestInfo();
        /// <summary>
        /// Sent as the User-Agent header on every request unless replaced through UserAgent.
        /// </summary>
        private string _userAgent = "BRIRENEX Cloud SuperPack";
       
        protected AuthenticationType _authenticationType;
        /// <summary>
        /// Close, EndInit, DoLogout, and CheckForLogin under Always all dereference this without a
        /// null check, so those paths need an authenticator assigned.
        /// </summary>
        protected AuthenticationBase _authenticator;
       
        /// <summary>
        /// While null, DisplayText falls back to the runtime type name of the instance, so a
        /// subclass shows its own class name.
        /// </summary>
        private string _displayText;
        private string _username;
        private string _password;
        
        private bool _ignoreCertificates =false;

        /// <summary>
        /// Set by InternalDoRequest while it handles a WebException, including the call to
        /// InternalRefreshAccess; DoRequest reads it.
        /// </summary>
        private bool _InternalRef;

        /// <summary>
        /// Leaves _authenticationType at its default enum value, unlike the container overload,
        /// which sets Basic.
        /// </summary>
        protected CloudBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// Registers the component with the designer container first. A null container makes the
		/// Add call throw NullReferenceException before any field is set.
		/// </summary>
		protected CloudBase(IContainer container)
		{

			container.Add(this);
			_authenticationType = AuthenticationType.Basic;

			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();
		}


        /// <summary>
        /// True only while IAuthorizable.DoLogin runs. CheckForLogin treats it as already
        /// authorised, so the OpenInit called from DoLogin does not demand authentication;
        /// OnAfterOpen also clears it.
        /// </summary>
        protected bool LoggingOn { get; set;}


        /// <summary>
        /// Set by BeginInit and cleared by EndInit. While it is set, the Active setter stores the
        /// requested value in _loadingActive instead of opening or closing, and EndInit replays
        /// that value.
        /// </summary>
        protected bool _loading = false;
        protected bool _loadingActive=false;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool Loading
        { 
            get 
            { 
                return _loading;
            }
            
        }



        #region Private Instance Variables

        protected AuthenticationRequired AuthenticationRequired
        {
            get { return _authenticationRequired; }
            set { _authenticationRequired = value; }
        }

        protected HttpRequestInfo RequestInfo 
        {
            get { return _requestInfo; }
            set { _requestInfo = value; }
        }

        protected bool Initialized { get; set;}

        /// <summary>
        /// Set only for the duration of Sync's call to Refresh, so an override of Refresh can tell
        /// a Sync from a direct call.
        /// </summary>
        protected bool Synchronizing { get; set; }
        
        protected bool ForceSynchronize { get; set; }
        
        protected bool SupportSynchronization { get; set; }
        
        
        protected HttpRequestMethods MethodsToCheckForActiveState { get; set; }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        protected HttpRequestMethods SupportedHttpMethods { get; set;}

        protected virtual bool RestrictMethodExecution { get; set;}

        protected bool PreAuthenticate { get { return _preAuthenticate; } set { _preAuthenticate = value; } }
       
		public bool IsNewInstance
		{
			get { return _isNewInstance; }
			set { _isNewInstance = value; }
		}

        protected AuthenticationBase Authenticator { get { return _authenticator; } set { _authenticator = value; } }

        /// <summary>
        /// Counts DoRequest calls that are waiting on an AntiFreeze-driven request. While it is
        /// above zero, further AntiFreeze-driven DoRequest calls spin on DoEvents, so requests
        /// started from UI events during a wait run one after another.
        /// </summary>
        private int _LockCount = 0;
        
        /// <summary>
        /// Incremental Lock Count, because we don't want reentrance
        /// </summary>
        protected int LockCount
        {
            get { lock (InternalCountLock) { return _LockCount; } }
            set { lock (InternalCountLock) { _LockCount = value; } }
        }
        #endregion
 
        #region Static Member
		private static string MyString
		{
			get
			{
				object [] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true); 
				return (attributes.Length != 0 ? ((AssemblyCopyrightAttribute) attributes[0]).Copyright : "(c) BRIRENEX Software"); 
			}
		}
		
		public static string Author 
		{
			get { return MyString + " Corporation, Cloudpack.net Extensions,Commercial Edition"; }
		}

		public static string Version
		{
			// Reads the version of the executing assembly, which is the assembly containing this
			// class, not the caller's.
			get { return "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}
		#endregion
 

        
        #region Event Handling

        /// <summary>
        /// Raises LoggingOn around the virtual DoLogin so that CheckForLogin inside OpenInit passes
        /// without consulting the authenticator. The finally clears the flag even when DoLogin
        /// throws.
        /// </summary>
        bool IAuthorizable.DoLogin()
        {
            try
            {
                LoggingOn = true;
                return DoLogin();
            }
            finally
            {
                LoggingOn = false;
            }
        }

        bool IAuthorizable.DoLogout()
        {
            return DoLogout();
        }
        #endregion
        #region Interface Implementations

        /// <summary>
        /// The explicit implementation gives ICloudBase callers access to the protected
        /// Authenticator property without making it public on the class.
        /// </summary>
        AuthenticationBase ICloudBase.Authenticator
        {
            get
            {
                return Authenticator;
            }
            set
            {
                Authenticator = value;
            }
        }

        #endregion

        #region Implemented Members

        public string UserAgent 
        { 
            get { return _userAgent; }
            set { _userAgent = value; }
        } 
     
        /// <summary>
        /// When set, DoRequest runs requests on a delegate thread and calls DoEvents on this object
        /// while it waits, and the BeginWork, EndWork and progress notifications are forwarded to
        /// it. When null, requests run synchronously on the caller's thread.
        /// </summary>
        public IAntiFreezeBase AntiFreeze {get;set;}

        #endregion

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CookieContainer CookieContainer 
        { 
            get 
            { 
                return _cookieContainer; 
            } 
        } 
        #region ICloudBase Implemented Members
        #region General Bold
        [Category("Information")]
        public virtual string DisplayText
        {
            get { return _displayText ?? this.GetType().Name; }
            set { _displayText = value;}
        }
       
        /// <summary>
        /// Setting Active during ISupportInitialize loading only records the value. Otherwise a
        /// change calls Open or Close, and setting the current value does nothing. Open leaves
        /// Active false when OpenInit returns false, so reading the property back after setting it
        /// true shows whether opening succeeded.
        /// </summary>
        public bool Active
        {
            get
            {                                                              
                return _active;
            }
            set
            {
                if (_loading)
                {
                    _loadingActive = value;
                    return;
                }
                if (value != _active)
                {
                    if (value == true)
                        Open();
                    else
                        Close();
                }
            }
        }

        
        [Category("General")]
        public bool IgnoreCertificateError {
            get { return _ignoreCertificates; }
            set { _ignoreCertificates = value; }
        }
        #endregion

        #region Authentication 


        /// <summary>
        /// Read-only here; within this class only the container constructor assigns the backing
        /// field, setting it to Basic.
        /// </summary>
        [Category("Authentication")]
        public virtual AuthenticationType AuthenticationType
        {
            get { return _authenticationType; }
        }

        /// <summary>
        /// Interface setters go through the protected virtual properties, so subclass overrides and
        /// the SetUsernamePassword side effect still apply.
        /// </summary>
        string ICloudBase.Username
        {
            get
            {
                return Username;
            }
            set
            {
                Username = value;
            }
        }

        /// <summary>
        /// Each set pushes both Username and Password to the authenticator, so after setting one
        /// and then the other it holds both values.
        /// </summary>
        protected virtual string Username
        {
            get { return _username; }
            set
            { 
                _username = value; 
                SetUsernamePassword(); 
            }
        }

        string ICloudBase.Password
        {
            get
            {
                return Password;
            }
            set
            {
                Password = value;
            }
        }
        protected virtual string Password
        {
            get { return _password; }
            set 
            {  
                _password = value;
                SetUsernamePassword(); 
            }
        }

        protected virtual string Domain { get; set; }

        string ICloudBase.Domain
        {
            get
            {
                return Domain;
            }
            set
            {
                Domain = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public AuthenticationInfo Accounts { get; set; }

        #endregion

        #endregion

        #region HTTP Methods
        #region COPY

        /// <summary>
        /// CheckCanExecute is called with generateError true, so refusing the verb is left to an
        /// override that throws; its return value is not used here.
        /// </summary>
        public virtual CloudResponse Copy(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.Copy, true);
            return DoRequest("COPY", serverPath, requestStream, responseStream, requestInfo);
        }

        public virtual CloudResponse Copy(string serverPath, Stream requestStream, Stream responseStream)
        {
            return Copy(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// Buffers the request text and the response in CloudStringStream objects and returns only
        /// the response text. A non-success status surfaces as the exception from ProcessErrors,
        /// unless the Error event handles it or IgnoreErrors is set, in which case the error body
        /// comes back as the result.
        /// </summary>
        public virtual string Copy(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            CloudStringStream memReq = new CloudStringStream();
            CloudStringStream memRes = new CloudStringStream();
            memReq.StringData = request;
            Copy(serverPath, memReq, memRes, requestInfo);
            return memRes.StringData;
        }

        public virtual string Copy(string serverPath, string request)
        {
            return Copy(serverPath, request, null);
        }
        #endregion

        #region PATCH
        
        public virtual CloudResponse Patch(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.PropPatch, true);
            return DoRequest("PATCH", serverPath, requestStream, responseStream, requestInfo);
        }

        public virtual CloudResponse Patch(string serverPath, Stream requestStream, Stream responseStream)
        {
            return Patch(serverPath, requestStream, responseStream, null);
        }

        public virtual string Patch(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            CloudStringStream memReq = new CloudStringStream();
            CloudStringStream memRes = new CloudStringStream();
            memReq.StringData = request;
            Patch(serverPath, memReq, memRes, requestInfo);
            return memRes.StringData;
        }

        public virtual string Patch(string serverPath, string request)
        {
            return Patch(serverPath, request, null);
        }

        #endregion
        
        #region MOVE

        public virtual CloudResponse Move(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.Copy, true);
            return DoRequest("MOVE", serverPath, requestStream, responseStream, requestInfo);
        }

        public virtual CloudResponse Move(string serverPath, Stream requestStream, Stream responseStream)
        {
            return Move(serverPath, requestStream, responseStream, null);
        }

        public virtual string Move(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            CloudStringStream memReq = new CloudStringStream();
            CloudStringStream memRes = new CloudStringStream();
            memReq.StringData = request;
            Move(serverPath, memReq, memRes, requestInfo);
            return memRes.StringData;
        }

        public virtual string Move(string serverPath, string request)
        {
            return Move(serverPath, request, null);
        }
        #endregion
        #endregion

        #region Events

        public event SimpleEvent BeginWork;
        /// <summary>
        /// Raises BeginWork first and then notifies AntiFreeze. DoRequest pairs this with OnEndWork
        /// in a finally, so every BeginWork is followed by an EndWork even when the request throws.
        /// </summary>
        public void OnBeginWork()
        {
            if (BeginWork != null)
                BeginWork(this);
            if (AntiFreeze != null)
                AntiFreeze.BeginWork(this);
        }

        public event SimpleEvent EndWork;
        public void OnEndWork()
        {
            if (EndWork != null)
                EndWork(this);
            if (AntiFreeze != null)
                AntiFreeze.EndWork(this);
        }

        public event OnError Error;

      
        public event OnWork WorkingProgress;

        /// <summary>
        /// Called once per 4096-byte block while sending and receiving, plus a final call after the
        /// zero-byte read that ends each loop. When receiving, contentlength is the response
        /// ContentLength, which HttpWebResponse reports as -1 when the server sends none.
        /// </summary>
        public void OnWorkingProgress(HttpWorkType worktype, HttpRequestContext requestcontext, long workcount, long contentlength)
        {
            if (WorkingProgress != null)
                WorkingProgress(this, worktype, requestcontext, workcount, contentlength);
            if (AntiFreeze != null)
                AntiFreeze.WorkingProgress(worktype, requestcontext, workcount, contentlength);
        }
        
        public event OnBeforeRequest BeforeHttpRequest;

        /// <summary>
        /// Returns true when a handler sets handled. InternalDoRequest then returns null without
        /// creating a web request, so callers of DoRequest must allow for a null CloudResponse.
        /// </summary>
        public bool OnBeforeHttpRequest(HttpRequestContext requestcontext)
        {
            bool handled = false;
            if (BeforeHttpRequest != null)
                BeforeHttpRequest(this, requestcontext, ref handled);
            return handled;
            
        }

        public event OnAfterRequest AfterHttpRequest;

        public void OnAfterHttpRequest(HttpRequestContext requestcontext)
        {
            if (AfterHttpRequest != null)
                AfterHttpRequest(this, requestcontext);
        }
        #region Open/Close Events

      
        /// <summary>
        /// Copies the delegate to a local before the null check so a handler removed between the
        /// check and the call is still safe to invoke. A true result stops InternalDoRequest from
        /// calling ProcessErrors.
        /// </summary>
        public bool OnError(CloudResponse response, Stream content)
        {
            OnError handler = Error;
            if (handler != null) {
                bool handled=false;
                handler(this, response, content, ref handled);
                return handled;
            }
            return false;
        }

        public event DefaultEvent BeforeOpen;

        public event DefaultEvent AfterOpen;

        #endregion
        #endregion

        #region Methods

        #region Helpers

        public void RequiredActiveState()
        {
            if (!Active)
                throw new RequiredActiveStateException();
        }

        public void RequiredNonActiveState()
        {
            if (Active)
                throw new RequiredNonActiveStateException();
        }

        #region Connection
        /// <summary>
        /// Calling Open while already active returns without running OpenInit again. Active becomes
        /// true only when OpenInit returns true; a false result or an exception leaves the
        /// component closed, and the finally clears the open flag in every case.
        /// </summary>
        public virtual void Open()
        {
            try
            {
                if (CantOpen)
                    return;
                BeginOpen();
                if (Active)
                    return;
                if (OpenInit())
                    _active = true;
            }
            finally
            {
                EndOpen();
            }
        }

        /// <summary>
        /// Runs Refresh with Synchronizing raised. The base Refresh is empty, so a subclass
        /// supplies the actual work.
        /// </summary>
        public virtual void Sync()
        {
            Synchronizing = true;
            try
            {
                Refresh();
            }
            finally
            {
                Synchronizing = false;
            }
        }

        public virtual void Refresh()
        {
        }

		/// <summary>
		/// Logs out through the authenticator before clearing _active, so if Logout throws the
		/// component stays active. Dispose also calls this, so an authenticator must be assigned
		/// before disposing.
		/// </summary>
		public virtual void Close()
		{
           
            this.Authenticator.Logout();
            _active = false;
		}
		#endregion
        #region Single Methods
      
      
        
        
        #region GET
        /// <summary>
        /// Sends no body: the null request stream makes SendRequestStream return without setting
        /// ContentLength or opening a request stream.
        /// </summary>
        public virtual CloudResponse Get(string serverPath, Stream responseStream, HttpRequestInfo requestInfo)
		{
            return DoRequest("GET", serverPath, null, responseStream, requestInfo);
		}

        public virtual CloudResponse Get(string serverPath, Stream responseStream)
		{
			return Get(serverPath, responseStream, null);
		}

        public virtual string Get(string serverPath, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.Get, true);
            CloudStringStream memRes = new CloudStringStream();
            Get(serverPath, memRes, requestInfo);
            return memRes.StringData;
        }

        /// <summary>
        /// The typed null local selects the HttpRequestInfo overload; a bare null literal would be
        /// ambiguous with Get(string, Stream).
        /// </summary>
        public virtual string Get(string serverPath)
        {
            HttpRequestInfo requestInfo = null;
            return Get(serverPath, requestInfo);
        }

        #endregion
         

        #region POST

        public virtual CloudResponse Post(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
		{
			CheckCanExecute(HttpRequestMethods.Post, true);
            return DoRequest("POST", serverPath, requestStream, responseStream, requestInfo);
		}

        public virtual CloudResponse Post(string serverPath, Stream requestStream, Stream responseStream)
		{
            return Post(serverPath, requestStream, responseStream, null);
		}

		public virtual string Post(string serverPath, string request)
		{
            return Post(serverPath, request, null);
		}

        public virtual string Post(string serverPath, string request, HttpRequestInfo requestInfo)
        {
                CloudStringStream memReq = new CloudStringStream();
                CloudStringStream memRes = new CloudStringStream();
                memReq.StringData = request;
                Post(serverPath, memReq, memRes, requestInfo);
                return memRes.StringData;
        }

        #endregion
        #region PUT

        public virtual CloudResponse Put(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
		{
			CheckCanExecute(HttpRequestMethods.Put, true);
		    return DoRequest("PUT", serverPath, requestStream, responseStream, requestInfo);
		}

		public virtual CloudResponse Put(string serverPath, Stream requestStream, Stream responseStream)
		{
            return Put(serverPath, requestStream, responseStream, null);
		}

		public virtual string Put(string serverPath, string request)
		{
			return Put(serverPath, request, null);
		}
        public virtual string Put(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            CloudStringStream memReq = new CloudStringStream();
            CloudStringStream memRes = new CloudStringStream();
            memReq.StringData = request;
            Put(serverPath, memReq, memRes, requestInfo);
            return memRes.StringData;
        }

        #endregion
        #region UPDATE
        public virtual CloudResponse Update(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.Update, true);
            return DoRequest("UPDATE", serverPath, requestStream, responseStream, requestInfo);
        }
        
        public virtual CloudResponse Update(string serverPath, Stream requestStream, Stream responseStream)
		{
            return Update(serverPath, requestStream, responseStream, null);
		}

        public virtual string Update(string serverPath, string request)
        {
            return Update(serverPath, request, null);
        }

        public virtual string Update(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            CloudStringStream memReq = new CloudStringStream();
            CloudStringStream memRes = new CloudStringStream();
            memReq.StringData = request;
            Update(serverPath, memReq, memRes, requestInfo);
            return memRes.StringData;
        }

        #endregion

        #region DELETE

        public virtual CloudResponse Delete(string serverPath, Stream requestStream, Stream responseStream)
		{
            return Delete(serverPath, requestStream, responseStream, null);
		}

        public virtual CloudResponse Delete(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
		{
			CheckCanExecute(HttpRequestMethods.Delete, true);
		    return DoRequest("DELETE", serverPath, requestStream, responseStream, requestInfo);
		}

        /// <summary>
        /// Casting null to string selects Delete(string, string) rather than Delete(string,
        /// HttpRequestInfo).
        /// </summary>
        public virtual string Delete(string serverPath)
        {
            return Delete(serverPath, (string)null);
        }

        public virtual string Delete(string serverPath, string request)
        {
            return Delete(serverPath, request, null);
        }

        public virtual string Delete(string serverPath, HttpRequestInfo handling)
        {
            return Delete(serverPath, null, handling);
        }

        public virtual string Delete(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            CloudStringStream memReq = new CloudStringStream();
            CloudStringStream memRes = new CloudStringStream();
            memReq.StringData = request;
            Delete(serverPath, memReq, memRes, requestInfo);
            return memRes.StringData;
        }

        #endregion
        #endregion

        #endregion
        #region ISupportInitialize Members

        /// <summary>
        /// Marks the start of designer loading so that Active assignments from serialized
        /// properties are only recorded.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            _loading = true;
        }

        /// <summary>
        /// Clears _loading before replaying so that the Active setter really opens. LoadSettings
        /// runs first so Open sees the loaded authenticator settings. A deferred false is not
        /// replayed, because the component starts out inactive anyway.
        /// </summary>
        void ISupportInitialize.EndInit()
        {

            _loading = false;
            Authenticator.LoadSettings();
            if (_loadingActive)
            {
                Active = true;
            }
            
        }

        #endregion
        #endregion
        #region IHttpComponent Members

        /// <summary>
        /// Turns off auto-redirect so that the redirect response itself comes back and its Location
        /// value can be read from the CloudResponse. The buffered body is discarded.
        /// </summary>
        public string GetRedirectUrl(string url)
        {
            HttpRequestInfo requestInfo = new HttpRequestInfo {AllowAutoRedirect=false};

            CloudStringStream memRes = new CloudStringStream();
            
            CloudResponse s = Get(url, memRes, requestInfo);
            return s.RedirectLocation;
        }
        #endregion

        #region Static Base Members

        /// <summary>
        /// Turns PascalCase into lower snake case and converts only ASCII A to Z, where adding 32
        /// gives the lowercase letter. For example, "HttpMethod" becomes "http_method". Consecutive
        /// capitals each get an underscore, so "URLPath" becomes "u_r_l_path". The first character
        /// never gets one.
        /// </summary>
        internal static string ComputeStart(string text)
        {
            StringBuilder stringBuilder = new StringBuilder();
            int num = 0;
            foreach (char c in text)
            {
                num++;
                if (c >= 'A' && c <= 'Z')
                {
                    if (num > 1)
                        stringBuilder.Append("_");
                    stringBuilder.Append(((char)(c + 32)).ToString());
                }
                else
                    stringBuilder.Append(c.ToString());
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns false when no handler is attached. Otherwise it returns whatever the handlers
        /// leave in handled; with several handlers, one ref variable passes through the multicast
        /// call, so each handler sees the value left by the one before.
        /// </summary>
        protected bool OnBeforeOpen() {
			
            if (BeforeOpen != null)  
			{
                bool handled = false;
                BeforeOpen(this, ref handled);
                return handled;
			}
            return false;
		}

		/// <summary>
		/// Clears LoggingOn before raising AfterOpen, so handlers and anything they call see the
		/// login as finished.
		/// </summary>
		protected bool OnAfterOpen() {
			 LoggingOn=false;
		    if (AfterOpen != null) 
			{
                bool handled = false;
                AfterOpen(this, ref handled);
                return handled;

			}
            return false;
		}
        #endregion
        #region Support Methods

        /// <summary>
        /// Pushes the current pair to the authenticator through IAuthenticator. With no
        /// authenticator the values stay only in the fields, and assigning an authenticator later
        /// does not push them, because the Authenticator setter does not call this method.
        /// </summary>
        protected virtual void SetUsernamePassword()
        {
            if (Authenticator != null)
            {
                ((IAuthenticator)Authenticator).Username = Username;
                ((IAuthenticator)Authenticator).Password = Password;
            }
        }

        protected virtual void Reset()
        {
            
        }
		
        /// <summary>
        /// The base returns false without throwing, whatever generateError says, so no verb is
        /// refused unless a subclass overrides this.
        /// </summary>
        protected virtual bool CheckCanExecute(HttpRequestMethods method, bool generateError) {
		   return false;
		}
        
        /// <summary>
        /// Passes without calling the authenticator when a login is in progress or the requirement
        /// is anything other than Always; only under Always does CheckForAuthentication decide.
        /// With the default OnDemand, for example, it returns true at once.
        /// </summary>
        protected virtual bool CheckForLogin()
        {
            return (LoggingOn || AuthenticationRequired != AuthenticationRequired.Always || ((IAuthenticator)Authenticator).CheckForAuthentication());
        }

        /// <summary>
        /// Hook for subclass open work. Its result decides whether Open sets Active; the base only
        /// checks login.
        /// </summary>
        protected virtual bool OpenInit() {
            return CheckForLogin();
        }
        

        #endregion

        #region string/status utility methods

        /// <summary>
        /// Splits at the first space and then at the next one. For "HTTP/1.1 404 Not Found" this
        /// gives Protocol "HTTP", ProtocolVersion "1.1", StatusCode 404 and StatusString "Not
        /// Found", and "HTTP/1.1 200" gives an empty StatusString. Null or empty input returns
        /// null. Input with no space throws ArgumentOutOfRangeException, and a non-numeric code
        /// throws FormatException from Convert.ToInt16.
        /// </summary>
        public static CloudStatus SeparateStatus(string statusString)
        {
            if (string.IsNullOrEmpty(statusString))
                return null;
            CloudStatus status = new CloudStatus();
            var statusParts = new string[]
                                  {
                                      statusString.Substring(0, statusString.IndexOf(' ')),
                                      statusString.Substring(statusString.IndexOf(' ') + 1, statusString.Length - statusString.IndexOf(' ') - 1)
                                  };

            var protocolParts = statusParts[0].Split('/');

            status.Protocol = protocolParts[0];

            if (protocolParts.Length >= 1)
                status.Protocol = protocolParts[0];

            if (protocolParts.Length > 1)
                status.ProtocolVersion = protocolParts[1];

            if (statusParts.Length > 1)
            {
                status.StatusCode = (HttpStatusCode) Convert.ToInt16(statusParts[1].Substring(0,
                                       statusParts[1].IndexOf(" ", StringComparison.Ordinal) == -1
                                           ? statusParts[1].Length
                                           : statusParts[1].IndexOf(" ", StringComparison.Ordinal)));

                status.StatusString = statusParts[1].IndexOf(" ", StringComparison.Ordinal) == -1
                                          ? ""
                                          : statusParts[1].Substring(statusParts[1].IndexOf(" ", StringComparison.Ordinal) + 1);
            }
            return status;
        }
        public static string ExtractDomain(string url)
        {
            if (url.IndexOf("://") != -1)
            {
                url = url.Substring(url.IndexOf("://") + 3, url.Length - (url.IndexOf("://") + 3));
            }
            if (url.IndexOf('/') != -1)
                url = url.Substring(0, url.IndexOf('/'));
            return url;
        }

        public static string AbsoluteUrl(string url)
        {
            return RemoveLastSlash(!string.IsNullOrEmpty(url) && url.IndexOf('?') > -1
                                       ? url.Substring(0, url.IndexOf('?'))
                                       : (!string.IsNullOrEmpty(url) && url.IndexOf('#') > -1
                                              ? url.Substring(0, url.IndexOf('#'))
                                              : url));
        }

        /// <summary>
        /// Removes every trailing slash, not just one: "a//" becomes "a". An all-slash value such
        /// as "///" becomes empty, because i ends at -1 and Substring(0, 0) is empty.
        /// </summary>
        public static string RemoveLastSlash(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var i = value.Length - 1;
            for (; i >= 0; i--)
            {
                if (value[i] != '/')
                    break;
            }
            return value.Substring(0, i + 1);
        }

        public static string ExpandUri(string url)
        {
            if (url.IndexOf("://") != -1)
            {
                url = url.Substring(url.IndexOf("://") + 3, url.Length - (url.IndexOf("://") + 3));
            }
            return url;
        }

        public static string ExtractProtocol(string url)
        {
            if (url.IndexOf("://") != -1)
            {
                return url.Substring(0, url.IndexOf("://"));
            }
            return "";
        }

        public static string ExpandServerPath(string url)
        {
            if (url.IndexOf("://") != -1)
            {
                url = url.Substring(url.IndexOf("://") + 3, url.Length - (url.IndexOf("://") + 3));
            }
            if (url.IndexOf('/') != -1)
            {
                url = url.Substring(url.IndexOf('/') + 1, url.Length - (url.IndexOf('/') + 1));
            }
            return url;
        }

        public static string ExpandProtcolAndDomain(string url)
        {
            int I = 0;
            int Eod = 0;
            for (int i = 0; i < url.Length; i++)
            {
                if (url[i] == '/')
                    I++;
                if (I == 3)
                    break;
                Eod = i;
            }
            return url.Substring(0, Eod + 1);
        }

        public static string MergerPath(string url1, string url2)
        {
            if (String.IsNullOrEmpty(url2))
                return url1;
            if (String.IsNullOrEmpty(url1))
                return url2;
            if (url2.IndexOf("://") != -1)
                return url2;
            for (int i = url1.Length; i > 0; i--)
            {
                if (url1[i-1] != '/')
                {
                    url1 = url1.Substring(0, i);
                    break;
                }
            }
            if (url2[0] == '/')
                return ExpandProtcolAndDomain(url1) + url2;
            return url1 + "/" + url2;
            
        }

       

        #endregion

        /// <summary>
        /// Calls Close whatever the disposing flag, so the authenticator's Logout runs on every
        /// dispose path before the base cleanup.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
            Close();
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		protected void InitializeComponent()
		{
			
		}

	  

		/// <summary>
		/// Add exception type to server errors
		/// </summary>
		protected virtual void ProcessErrors(CloudResponse response, Stream content, Exception originalException)
		{
            // Always throws. The body text is included only when the response was buffered in a
            // CloudStringStream, as the string overloads do; for other streams the message carries
            // just the status code.
            string body = content is CloudStringStream ? ((CloudStringStream)content).StringData : null;
            throw new CloudWebException("Status Code :" +response.StatusCode +"\r\n" + body, body, response.StatusCode);
		}

        /// <summary>
        /// For a gzip or deflate response, the raw bytes are buffered in a MemoryStream and
        /// decompressed into output only after the network stream is drained; otherwise the bytes
        /// go straight to output. Progress counts the bytes as received, compressed or not. The
        /// header comparison is exact, so only those literal values trigger decompression.
        /// </summary>
        protected virtual void GetResponseStream(WebResponse response, Stream output, HttpRequestContext requestContext)
        {
            Stream s = output;
            if (response.Headers["Content-Encoding"] == "gzip" || response.Headers["Content-Encoding"] == "deflate")
                s = new MemoryStream();

            
            using (Stream input = response.GetResponseStream())
            {
                
                byte[] buffer = new byte[4096];
                int Size = 0;
                long workCount = 0;
                do
                {
                    Size = input.Read(buffer, 0, 4096);
                    s.Write(buffer, 0, Size);
                    workCount += Size;
                    OnWorkingProgress(HttpWorkType.Receiving, requestContext, workCount, response.ContentLength);

                } while (Size > 0);
                
            }
            if (response.Headers["Content-Encoding"] == "gzip" || response.Headers["Content-Encoding"] == "deflate")
            {
                Stream gz = null;
                try
                {
                    // Rewinds the buffer that was just filled so the decompressor reads from its
                    // start. Passing leaveOpen true keeps the MemoryStream usable after
                    // gz.Dispose.
                    s.Position = 0;
                    if (response.Headers["Content-Encoding"] == "deflate")
                        gz = new DeflateStream(s, CompressionMode.Decompress, true);
                    else
                        gz = new GZipStream(s, CompressionMode.Decompress, true);
                    gz.Flush();
                    
                    gz.CopyTo(output);
                }
                finally
                {
                    if (gz != null)
                        gz.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the text after the last '/', so "a/b/c.txt" gives "c.txt". A trailing slash
        /// gives an empty string, and a path without '/' comes back whole. Null or empty input is
        /// returned as is.
        /// </summary>
        public static string GetFileName(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            for (int i = path.Length - 1; i > -1; i--)
            {
                if (path[i] == '/')
                    return path.Substring(i + 1, path.Length - i - 1);
            }
            return path;
        }
        
        /// <summary>
        /// Needs a seekable stream. It rewinds to 0 and sets ContentLength from Length before
        /// calling GetRequestStream, because HttpWebRequest refuses a ContentLength change once the
        /// request stream has been taken. The rewind is also what lets a 401 retry resend the same
        /// body.
        /// </summary>
        protected internal void SendRequestStream(Stream requestStream, HttpWebRequest httpWebRequest, HttpRequestContext requestContext)
        {
            if (requestStream == null)
                return;
            requestStream.Position = 0;
            httpWebRequest.ContentLength = requestStream.Length;
            using (Stream connectionStream = httpWebRequest.GetRequestStream())
            {
                byte[] buffer = new byte[4096];
                int workCount = 0;
                int count = 0;

                do
                {
                    count = requestStream.Read(buffer, 0, buffer.Length);
                    workCount += count;
                    // Mono's request stream sends its buffer again on a write of no bytes.
                    if (count > 0)
                        connectionStream.Write(buffer, 0, count);
                    OnWorkingProgress(HttpWorkType.Sending, requestContext, workCount, requestStream.Length);
                } while (count > 0);
            }
        }


        /// <summary>
        /// With AntiFreeze set, this waits until LockCount drops to zero and then starts
        /// InternalDoRequest through BeginInvoke on the HttpDoRequest delegate. It keeps pumping
        /// DoEvents until the completion callback sets done; EndInvoke then returns the result or
        /// rethrows the request's exception on this thread.
        /// </summary>
        protected virtual CloudResponse DoRequest(string method, string url, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            try {
                OnBeginWork();
                // _InternalRef skips the wait, so a request issued while a 401 is being handled
                // runs inline instead of waiting on the LockCount that the triggering request
                // still holds.
                if (this.AntiFreeze != null && !_InternalRef)
                {
                    // Now we should do our loop
                    while (LockCount > 0)
                    {
                        AntiFreeze.DoEvents();
                    }
                    try
                    {
                        // Incremented before the request starts and decremented in the finally, so
                        // a request that throws still lets the next waiting call proceed.
                        LockCount++;
                        bool done = false;
                        HttpDoRequest http = new HttpDoRequest(InternalDoRequest);
                        IAsyncResult ar = http.BeginInvoke(method, url, requestStream, responseStream, requestInfo, (context) => 
                        {
                            done = true; 
                        }, null);
                        while (!done)
                        {
                            AntiFreeze.DoEvents();

                        }
                        return http.EndInvoke(ar);
                    }
                    finally
                    {
                        LockCount--;
                    }
                }
                else
                    return InternalDoRequest(method, url, requestStream, responseStream, requestInfo);
            }
            finally
            {
                OnEndWork();
            }
        }

        private string _url;

        protected internal virtual string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = MergerPath(_url, value);
            }
        }

        public bool IgnoreCertificates (Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) 
        {
          
            return sslPolicyErrors == SslPolicyErrors.None || _ignoreCertificates;
        }


        /// <summary>
        /// Loops so a 401 can be retried. The first 401 calls InternalRefreshAccess, and if that
        /// returns true the whole request is rebuilt from the original URL, authentication
        /// included; count blocks a second retry. Any other WebException that carries a response is
        /// read into responseStream and wrapped in a CloudResponse before error handling.
        /// </summary>
        protected virtual CloudResponse InternalDoRequest ( string method, string url, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo ) 
        {
            int count = 0;
            // Keeps the caller's path, because url is rewritten both by MergerPath and by the
            // authenticator through ref. A retry restarts from it so that the base URL and
            // authentication are not applied twice.
            string firstUrl = url;
            while (true)
            {
                // Form the request & send
                try {
                    // Do checking for Authentication
                    url = MergerPath(Url, url);
                    HttpWebRequest httpWebRequest ;
                    requestInfo = requestInfo ?? new HttpRequestInfo();
                    // Authentication is applied only when the caller does not opt out and there
                    // are tokens or credentials to send. The authenticator may change url and
                    // replace requestStream through the ref parameters.
                    if (!requestInfo.DontSendAuthorization && Authenticator != null)
                    {
                        if (Authenticator.UsingTokens || !String.IsNullOrEmpty(Username) || !String.IsNullOrEmpty(Password))
                            ((IAuthenticator)Authenticator).RequestAuthentication(method, ref url, ref requestStream, responseStream, requestInfo );
                    }    

                    HttpRequestContext requestContext = new HttpRequestContext { Method = method, RequestInfo = requestInfo, RequestStream = requestStream, ResponseStream = responseStream, Url = url };
                    if (OnBeforeHttpRequest(requestContext))
                        return null;
                    httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                    if (_ignoreCertificates)
                        httpWebRequest.ServerCertificateValidationCallback = IgnoreCertificates;
                

                    httpWebRequest.AllowAutoRedirect = requestInfo.AllowAutoRedirect;
                    // DefaultCredentials supplies the current security context's credentials if
                    // the server challenges for integrated authentication.
                    httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
                    httpWebRequest.UserAgent = UserAgent;
                    httpWebRequest.CookieContainer = CookieContainer;
                    httpWebRequest.PreAuthenticate = PreAuthenticate;
                    httpWebRequest.Method = method;
                    // Headers are layered. The component-wide RequestInfo values go first, and
                    // then the per-call requestInfo overrides ContentType, Accept-Encoding, Accept
                    // and any header with the same name, since Headers.Set replaces an existing
                    // value instead of adding a second one.
                    httpWebRequest.ContentType = RequestInfo.ContentType;
                    httpWebRequest.Headers["Accept-Encoding"] = RequestInfo.AcceptEncoding;
                    httpWebRequest.Accept = requestInfo.Accept ?? RequestInfo.Accept;
                    foreach (string key in RequestInfo.Headers.Keys)
                    {
                        httpWebRequest.Headers.Set(key, RequestInfo.Headers[key]);
                    }
                    if (requestInfo != null)
                    {
                        httpWebRequest.ContentType = !String.IsNullOrEmpty(requestInfo.ContentType) ? requestInfo.ContentType : !String.IsNullOrEmpty(RequestInfo.ContentType) ? RequestInfo.ContentType: httpWebRequest.ContentType;
                        httpWebRequest.Headers["Accept-Encoding"] = string.IsNullOrEmpty(requestInfo.AcceptEncoding)
                                                                        ? RequestInfo.AcceptEncoding
                                                                        : requestInfo.AcceptEncoding;
                        foreach (string key in requestInfo.Headers.Keys)
                        {
                            httpWebRequest.Headers.Set(key, requestInfo.Headers[key]);
                        }

                    }

                    SendRequestStream(requestStream, httpWebRequest,
                                  new HttpRequestContext
                                      {
                                          Method = method,
                                          RequestInfo = requestInfo,
                                          RequestStream = requestStream,
                                          Url = url
                                      });
                    // GetResponse throws WebException for error statuses, which the catch below
                    // handles, so the success path never calls ProcessErrors.
                    WebResponse webResponse = httpWebRequest.GetResponse();
                    GetResponseStream(webResponse, responseStream,
                                      new HttpRequestContext
                                      {
                                          Method= method,
                                          RequestInfo= requestInfo,
                                          RequestStream= requestStream,
                                          Url= url
                                      });
                    OnAfterHttpRequest(requestContext);
                    return new CloudResponse((HttpWebResponse) webResponse, responseStream);
                    
                } 
                catch (WebException exception) 
                {
                    try {
                        _InternalRef = true;
                        // Only the first 401 of this call triggers a refresh. Because the base
                        // InternalRefreshAccess returns true, a plain 401 is retried once before
                        // it is reported.
                        if (count == 0 && exception.Response != null && ((HttpWebResponse) exception.Response).StatusCode == HttpStatusCode.Unauthorized)
                            if (InternalRefreshAccess())
                            {
                                count++;
                                url = firstUrl;
                                _InternalRef = false;
                                continue;
                            }
                        // Cleared before the error body is read, so later requests take the normal
                        // AntiFreeze path again.
                        _InternalRef = false;
						HttpWebResponse response = (HttpWebResponse) exception.Response ;
                        // No response means the failure happened before any HTTP reply, such as a
                        // connection or name-resolution error, and the original WebException
                        // propagates.
                        if (response == null)
                            throw;
                        else
							GetResponseStream(response, responseStream,
                                      new HttpRequestContext
                                          {
                                              Method = method,
                                              RequestInfo = requestInfo,
                                              RequestStream = requestStream,
                                              Url = url
                                          });
							OnAfterHttpRequest(new HttpRequestContext { Method = method, RequestInfo = requestInfo, RequestStream = requestStream, ResponseStream = responseStream, Url = url });
							CloudResponse r = new CloudResponse(response, responseStream);
						// With IgnoreErrors set, the error response is returned like a success.
						// Otherwise an Error handler that sets handled also gets it returned;
						// without such a handler, ProcessErrors throws CloudWebException.
						if (requestInfo == null || requestInfo.IgnoreErrors == false)
							if (!OnError(r, responseStream))
								ProcessErrors(r, responseStream, exception);
						return r;
                    }
                    catch (OAuthException) {
                        throw;
                    }
                    catch (CloudWebException) 
                    {
                        throw;
                    }
                    catch {
                        throw exception;
                    }
                    
                }
            }
        }

        protected virtual CloudResponse DoRequest(string method, string url, Stream requestStream, Stream responseStream)
		{
            return DoRequest(method, url, requestStream, responseStream, null);
        }

        /// <summary>
        /// Sets _active directly, bypassing Open and its open flag, then runs OpenInit while the
        /// interface wrapper holds LoggingOn raised, and reports success.
        /// </summary>
        protected virtual bool DoLogin()
        {
            _active = true;
            OpenInit();
            return true;
        }

        /// <summary>
        /// Only clears the authenticator's state; Active is left as it was.
        /// </summary>
        protected virtual bool DoLogout()
        {
            ((IAuthenticator)Authenticator).Cleanup();
           return true;
        }


        /// <summary>
        /// Override this to renew credentials after a 401: returning true makes InternalDoRequest
        /// retry once, and false reports the 401 as an error. The base reports success without
        /// doing anything.
        /// </summary>
        protected virtual bool InternalRefreshAccess() { return true; }




        /// <summary>
        /// Detaches every handler from all eight events declared by this class.
        /// </summary>
        public void ResetEvents()
        {
            AfterOpen = null;
            BeforeOpen = null;
            AfterHttpRequest = null;
            BeforeHttpRequest = null;
			BeginWork = null;
			EndWork = null;
 			Error = null;
            WorkingProgress = null;
        }


        #endregion
        #region IContainerWrapper Members



        // Summary:
        //     Gets the System.ComponentModel.IContainer that contains the System.ComponentModel.Component.
        //
        // Returns:
        //     The System.ComponentModel.IContainer that contains the System.ComponentModel.Component,
        //     if any, or null if the System.ComponentModel.Component does not belong to
        //     a container.
        System.ComponentModel.IContainer ICloudBase.Container
        {
            get { return Container; }
        }

        #endregion


        public override void Dispose()
        {
            base.Dispose();
        }
    }

    #region Custom Exceptions


	/// <summary>
	/// Thrown by RequiredActiveState when the component is not active.
	/// </summary>
	public class RequiredActiveStateException : ComponentException
	{
		public RequiredActiveStateException()
			:base("This method is required activate mode.")
		{ 
			
		}
	}

	/// <summary>
	/// Thrown by RequiredNonActiveState when the component is already active.
	/// </summary>
	public class RequiredNonActiveStateException : ComponentException
	{
		public RequiredNonActiveStateException()
			:base("This method is required in not activated mode.")
		{ 
			
		}
	}
	#endregion
}
