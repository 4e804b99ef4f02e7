/*
 * Wraps a WebDAV-style server behind one generic storage class. Each verb in the Documents region
 * has a method that passes its HttpRequestMethods flag to CheckCanExecute and then hands the verb
 * name, path, streams and optional request info to the inherited DoRequest. Each verb also has
 * string overloads that put the request text into a CloudStringStream and return the reply text
 * read back from a second one. Helpers such as DownloadFrom, UploadTo, MoveTo, Lock, CreateDir and
 * RemoveDir build headers or fixed XML bodies on top of these calls or on inherited Get, Put, Move
 * and Delete. LoadPricipalAddress sends a depth-0 PROPFIND to Url, and DispatchPrincipal stores
 * the returned principal href in BaseAddress, which PrincipalAddress exposes.
 */
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.IO;
using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Cloud.Base;
using System.Xml;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel.Design;


namespace BRIRENEX.Cloud.Dav
{
    /// <summary>
    /// DesignTimeVisible(false) keeps this generic class out of the designer toolbox. The
    /// constructor is protected, so only derived classes create instances, and they supply a
    /// TItemType that derives from CloudStorageItemBase.
    /// </summary>
    [DesignTimeVisible(false)]
    public class DavBase<TItemType> : DavStorageBase<TItemType>
        where TItemType : CloudStorageItemBase
    {
        #region RegionName Private Area

        /// <summary>
        /// Holds the principal address. PrincipalAddress writes it, and so does DispatchPrincipal
        /// whenever a parsed reply contains a current-user-principal href, so the value written
        /// last wins.
        /// </summary>
        private string BaseAddress;

        /// <summary>
        /// Backing field for the DavServiceProvider property. It starts as null until that setter,
        /// or an override of it, assigns a provider.
        /// </summary>
        private DavServiceProvider ChangedSubject;

        #endregion

        #region RegionName Public Area

        /// <summary>
        /// Declared with new only so that the credential appears under the "Authentication"
        /// category in a property grid. Reads and writes go straight to base.Username, so both
        /// names share one value.
        /// </summary>
        [Category("Authentication")]
        public new string Username
        {
            get { return base.Username; }
            set { base.Username = value; }
        }

        /// <summary>
        /// Follows the same pattern as Username: the attribute groups the property in the grid, and
        /// the value itself is stored in base.Password.
        /// </summary>
        [Category("Authentication")]
        public new string Password
        {
            get { return base.Password; }
            set { base.Password = value; }
        }

        #endregion

        /// <summary>
        /// Installs a BasicAuthentication built on this instance and sets the default Accept header
        /// to XML. A derived constructor runs after this one, so it can replace either setting.
        /// </summary>
        protected DavBase()
        {
            Authenticator = new BasicAuthentication(this);

            // Config standard
            this.RequestInfo.Accept = "text/xml";
        }

        /// <summary>
        /// Has no setter and returns whatever base.Items returns. Its contents change only when a
        /// FillItems override fills them.
        /// </summary>
        public List<TItemType> Items
        {
            get { return base.Items; }
        }

        /// <summary>
        /// 在服务端更新当前项目
        /// </summary>
        public void UpdateItems()
        {
            // UpdateItems is the public entry point for a refresh and adds nothing beyond this
            // virtual call. What a refresh actually does is decided by overrides of FillItems.
            this.FillItems();
        }

        /// <summary>
        /// In this class the body is empty, so calling UpdateItems on an instance without an
        /// override leaves Items as it was.
        /// </summary>
        protected internal override void FillItems()
        {
        }

        /// <summary>
        /// Virtual, so derived classes can intercept or redirect it. The default accessors only
        /// read and write ChangedSubject.
        /// </summary>
        protected virtual DavServiceProvider DavServiceProvider
        {
            get { return ChangedSubject; }

            set { ChangedSubject = value; }
        }

        /// <summary>
        /// Virtual auto-property with no initial value, so it reads as null until a caller or a
        /// subclass sets it.
        /// </summary>
        protected virtual string ServerPath
        {
            get;
            set;
        }

        /// <summary>
        /// Copies UrlAddress into the inherited Url. UrlAddress is an auto-property that starts as
        /// null, so set it before Reset runs or Url becomes null. LoadPricipalAddress and MoveTo
        /// both read Url afterwards.
        /// </summary>
        protected override void Reset()
        {
            Url = UrlAddress;
        }

        /// <summary>
        /// Virtual hook whose default body does nothing. Subclasses decide what it clears.
        /// </summary>
        public virtual void CleanUp()
        {
        }

        /// <summary>
        /// Source value that Reset copies into Url. It is virtual, so a subclass can compute it
        /// instead of storing it.
        /// </summary>
        protected virtual string UrlAddress { get; set; }

        /// <summary>
        /// 获取支持的方法的集合
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HttpRequestMethods SupportedMethods
        {
            get
            {
                // Read-only pass-through to the base SupportedHttpMethods. The attributes above
                // hide it from the property grid and stop the designer from writing it into
                // generated code.
                return base.SupportedHttpMethods;
            }
        }

        /// <summary>
        /// Public face of BaseAddress. A value set here is overwritten the next time
        /// DispatchPrincipal finds a principal href in a reply.
        /// </summary>
        protected internal virtual string PrincipalAddress
        {
            get
            {
                return BaseAddress;
            }

            set
            {
                BaseAddress = value;
            }
        }

        /// <summary>
        /// Media type that CreateDir reads. A value starting with "text/calendar" produces a
        /// calendar collection, and any other value produces an address book. It is null until set,
        /// and CreateDir throws on null.
        /// </summary>
        protected internal string DavContentType
        {
            get;

            set;
        }

        /// <summary>
        /// Walks a fixed path below the root element: any child of the root, then a child named
        /// propstat, then prop, then current-user-principal, then href. Names are compared by local
        /// name only, so prefixes such as D: or d: both match as long as the nesting is exact.
        /// </summary>
        protected virtual void DispatchPrincipal(string xmlData)
        {
            // Null or empty text returns at once and leaves BaseAddress as it was. Any other text
            // that is not well-formed XML makes LoadXml throw XmlException.
            if (string.IsNullOrEmpty(xmlData)) return;

            XmlDocument document = new XmlDocument();

            document.LoadXml(xmlData);

            // Each child of the root, typically one response entry, is scanned to the end with no
            // early exit. With several responses or several href elements, the last match decides
            // BaseAddress.
            for (int i = 0; i < document.DocumentElement.ChildNodes.Count; i++)
            {
                // propstat must be a direct child of a root child. A propstat nested one level
                // deeper is never visited.
                for (int j = 0; j < document.DocumentElement.ChildNodes[i].ChildNodes.Count; j++)
                {
                    string name = document.DocumentElement.ChildNodes[i].ChildNodes[j].LocalName;

                    // Siblings such as href or status at this level are read but skipped because
                    // only the local name propstat matches.
                    if (name == "propstat")
                    {
                        for (int k = 0; k < document.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes.Count; k++)
                        {
                            name = document.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].LocalName;

                            if (name == "prop")
                            {
                                // Inside prop, only current-user-principal is followed. A
                                // resourcetype sibling, which LoadPricipalAddress also requests,
                                // is passed over.
                                for (int l = 0; l < document.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes.Count; l++)
                                {
                                    name = document.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].LocalName;

                                    // Example: the reply
                                    // multistatus/response/propstat/prop/current-user-principal/href
                                    // with text "/principals/u1/" sets BaseAddress to
                                    // "/principals/u1/". A reply without this element leaves
                                    // BaseAddress unchanged, with no error.
                                    if (name == "current-user-principal")
                                    {

                                        for (int m = 0; m < document.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes.Count; m++)
                                        {
                                            name = document.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].LocalName;

                                            if (name == "href")
                                            {
                                                // InnerText joins all text under href and is stored
                                                // without trimming or URL resolution. A relative
                                                // href therefore stays relative.
                                                BaseAddress = document.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected virtual void LoadPricipalAddress()
        {
            // Sends PROPFIND with Depth "0", which restricts the answer to the resource at Url
            // itself, and asks only for current-user-principal and resourcetype. The reply text
            // then goes to DispatchPrincipal. Url must already be set, for example through Reset.
            DispatchPrincipal(PropFind(Url, "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:propfind xmlns:D=\"DAV:\"><D:prop><D:current-user-principal /><D:resourcetype /></D:prop></D:propfind>", 0));
        }
        /// <summary>
        /// Allows for retrieval of a resource named serverPath from a server ,Can be used to get HTML files or collections
        /// A client uses GET to retrieve a selected resorce from WebDav
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>        
        /// <example>
        /// GET childCollection/xmlData.xml
        /// will return all the data from the resource named "xmlData.xml" in a collection named "childCollection" within the library that 
        /// url points to 
        /// </example>
        public virtual void DownloadFrom(string serverPath, Stream requestStream, Stream responseStream)
        {
            // Get receives the path and the stream that the body is written into. The request
            // stream is not passed on.
            Get(serverPath, responseStream);
        }

        /// <summary>
        /// 返回当前资源的副本
        /// </summary>
        /// <param name="serverPath">transfered server url path</param>
        /// <param name="request">text of webservice request</param>
        /// <returns>string message for service</returns>
        /// <example>
        /// GET collection/uploadData.xml
        /// </example>
        public virtual string DownloadFrom(string serverPath, string request)
        {
            // The request text goes into a CloudStringStream. After the call, the reply is read
            // back through responseStream.StringData.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;


            // This virtual call resolves to the Stream overload, or to a subclass override of it,
            // so string callers and stream callers share one code path.
            DownloadFrom(serverPath, requestStream, responseStream);

            return responseStream.StringData;
        }

        /// <summary>
        /// Allows for the uploading of a resource or collection to the url 
        /// that the initial DAV handler constructor points to
        /// </summary>
        /// <param name="serverPath"></param>        
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <example>
        /// DAV.Put("uploadData.xml", requestStream);
        /// </example>
        public virtual CloudResponse UploadTo(string serverPath, Stream requestStream, Stream responseStream)
        {
            // Returns Put's CloudResponse unchanged. The string overload below keeps only the body
            // text, so callers that need the status should use this overload.
            return Put(serverPath, requestStream, responseStream);
        }

        /// <summary>
        /// Allows for teh uploading of a resource or collection to the url that the initial DAV handler constructor points to
        /// </summary>
        /// <param name="serverPath">excepted the URL you provided to the DAV handler constructor if noe </param>
        /// <param name="request">the text of request "PUT {uploadData.txt}"</param>
        public virtual string UploadTo(string serverPath, string request)
        {
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            // The CloudResponse from this call is discarded, and only the text written into
            // responseStream is returned. A reply with an empty body therefore gives back whatever
            // StringData holds for an empty stream.
            UploadTo(serverPath, requestStream, responseStream);

            return responseStream.StringData;
        }

        public virtual void MoveTo(string sourcePath, string targetPath)
        {
            // A fresh HttpRequestInfo is created per call, so the Destination header never carries
            // over to another request.
            HttpRequestInfo requestInfo = new HttpRequestInfo();
            // targetPath is combined with Url through MergerPath to form the Destination value,
            // while sourcePath is handed to Move exactly as given.
            requestInfo.Headers["Destination"] = MergerPath(Url, targetPath);
            // No request body is sent. The move is described entirely by the path and the
            // Destination header.
            Move(sourcePath, null, requestInfo);
        }

        public virtual void Lock(string serverPath, string lockType, string timeOut)
        {
            // A new HttpRequestInfo per call keeps this Timeout header out of other requests.
            // timeOut is copied verbatim, so it must already be in the server's format, such as
            // "Second-600".
            HttpRequestInfo requestInfo = new HttpRequestInfo();
            requestInfo.Headers["Timeout"] = timeOut;
            // Scope is always exclusive. lockType is lowercased into the element name, so "Write"
            // becomes <D:write/>, and a null lockType throws NullReferenceException at ToLower.
            // Because requestInfo is typed HttpRequestInfo, this call binds to Lock(string,
            // string, HttpRequestInfo), not to this three-string method.
            Lock(serverPath, "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:lockinfo xmlns:D=\"DAV:\"><D:lockscope><D:exclusive/></D:lockscope><D:locktype><D:" + lockType.ToLower() + "/></D:locktype></D:lockinfo>", requestInfo);
        }

        public virtual void CreateDir(string serverPath)
        {
            // Builds an extended MKCOL body that marks the new collection with a calendar or an
            // address-book resource type. With DavContentType "text/calendar; charset=utf-8" the
            // CalDAV element is added. With "text/vcard" or any other non-null value, the CardDAV
            // element is added. A null DavContentType throws before anything is sent.
            MkCol(serverPath, "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:mkcol xmlns:D=\"DAV:\"><D:set><D:prop><D:resourcetype><D:collection/>" + (DavContentType.StartsWith("text/calendar") ? "<C:calendar xmlns:C=\"urn:ietf:params:xml:ns:caldav\"/>" : "<C:addressbook xmlns:C=\"urn:ietf:params:xml:ns:carddav\"/>") + "</D:resourcetype></D:prop></D:set></D:mkcol>");
        }

        public virtual void RemoveDir(string serverPath)
        {
            // Goes through the inherited Delete with the path as given. No check is made that the
            // path is a collection.
            Delete(serverPath);
        }

        #region RegionName Documents

        /// <summary>
        /// Options
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse Options(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // CheckCanExecute receives the OPTIONS flag and true before anything is sent, and
            // DoRequest is reached only if that call returns normally. Every verb below follows
            // this same two-step order.
            CheckCanExecute(HttpRequestMethods.Options, true);

            // The verb string must match the flag checked above. requestInfo is passed through as
            // is and may be null.
            return DoRequest("OPTIONS", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload for callers with no extra headers. It forwards null as requestInfo.
        /// </summary>
        public virtual CloudResponse Options(string serverPath, Stream requestStream, Stream responseStream)
        {
            return Options(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// Options
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string Options(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form: the request text becomes the request stream, and the reply text is read
            // back from a second CloudStringStream after the call returns.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            // The CloudResponse from the stream overload is dropped here, so string callers get
            // only the body text.
            Options(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Shortest form, which chains through the string overload with null request info.
        /// </summary>
        public virtual string Options(string serverPath, string request)
        {
            return Options(serverPath, request, null);
        }

        /// <summary>
        /// PropFind
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="depth">a integer value of depth</param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse PropFind(string serverPath, Stream requestStream, Stream responseStream, int depth, HttpRequestInfo requestInfo)
        {
            // Checks the PROPFIND flag before touching requestInfo, so a refused call leaves the
            // caller's object unmodified.
            CheckCanExecute(HttpRequestMethods.PropFind, true);

            // A null requestInfo is replaced by a new one because the Depth header has to go
            // somewhere. A caller-supplied object is modified in place and keeps this Depth
            // afterwards.
            requestInfo = requestInfo ?? new HttpRequestInfo();

            // depth is written as decimal text: 0 becomes "0" and 1 becomes "1". Any int is
            // accepted, including negatives, without a range check.
            requestInfo.Headers["Depth"] = depth.ToString();

            return DoRequest("PROPFIND", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Forwards null, so a new HttpRequestInfo carrying only Depth is created above.
        /// </summary>
        public virtual CloudResponse PropFind(string serverPath, Stream requestStream, Stream responseStream, int depth)
        {
            return PropFind(serverPath, requestStream, responseStream, depth, null);
        }

        /// <summary>
        /// PropFind
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="depth"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string PropFind(string serverPath, string request, int depth, HttpRequestInfo requestInfo)
        {
            // Wraps the request text the same way as the other string overloads. depth still ends
            // up in the Depth header.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            PropFind(serverPath, requestStream, responseStream, depth, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// LoadPricipalAddress uses the four-argument string form of this chain with depth 0.
        /// </summary>
        public virtual string PropFind(string serverPath, string request, int depth)
        {
            return PropFind(serverPath, request, depth, null);
        }

        /// <summary>
        /// Report
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="depth"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse Report(string serverPath, Stream requestStream, Stream responseStream, int depth, HttpRequestInfo requestInfo)
        {
            // REPORT is checked against its own flag, independently of PROPFIND.
            CheckCanExecute(HttpRequestMethods.Report, true);

            // Like PropFind, this replaces a null requestInfo and overwrites any Depth already set
            // on a supplied one. PropFind and Report are the only verbs in this class that add a
            // header themselves.
            requestInfo = requestInfo ?? new HttpRequestInfo();

            // Example: depth 1 sends "Depth: 1"; a reused requestInfo that carried "0" from an
            // earlier call now carries "1".
            requestInfo.Headers["Depth"] = depth.ToString();

            return DoRequest("REPORT", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers. A new HttpRequestInfo is created further down to hold
        /// Depth.
        /// </summary>
        public virtual CloudResponse Report(string serverPath, Stream requestStream, Stream responseStream, int depth)
        {
            return Report(serverPath, requestStream, responseStream, depth, null);
        }

        /// <summary>
        /// Report
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="depth"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string Report(string serverPath, string request, int depth, HttpRequestInfo requestInfo)
        {
            // String form of REPORT. The reply body, typically a multistatus document, is returned
            // as text.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            Report(serverPath, requestStream, responseStream, depth, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string Report(string serverPath, string request, int depth)
        {
            return Report(serverPath, request, depth, null);
        }

        /// <summary>
        /// Head
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse Head(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // HEAD is sent with whatever request stream the caller supplies.
            CheckCanExecute(HttpRequestMethods.Head, true);

            return DoRequest("HEAD", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Header-less stream overload for HEAD.
        /// </summary>
        public virtual CloudResponse Head(string serverPath, Stream requestStream, Stream responseStream)
        {
            return Head(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// Head
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string Head(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // The string overloads of HEAD return the reply body text read back from the response
            // stream.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            Head(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains through to the four-argument string form with null request info.
        /// </summary>
        public virtual string Head(string serverPath, string request)
        {
            return Head(serverPath, request, null);
        }

        /// <summary>
        /// MkCol
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse MkCol(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // Generic MKCOL. CreateDir builds its own XML body and sends it through the two-string
            // overload of this family.
            CheckCanExecute(HttpRequestMethods.MkCol, true);

            return DoRequest("MKCOL", serverPath, requestStream, responseStream, requestInfo);
        }


        /// <summary>
        /// Stream overload without headers for MKCOL.
        /// </summary>
        public virtual CloudResponse MkCol(string serverPath, Stream requestStream, Stream responseStream)
        {
            return MkCol(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// MkCol
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string MkCol(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // CreateDir reaches this through the two-string overload, so its MKCOL reply text
            // comes back through here before CreateDir drops it.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            MkCol(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// The overload CreateDir calls, with path and body only.
        /// </summary>
        public virtual string MkCol(string serverPath, string request)
        {
            return MkCol(serverPath, request, null);
        }


        /// <summary>
        /// Trace
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse Trace(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // TRACE has no three-argument stream overload, so stream callers must pass
            // requestInfo, or null, explicitly.
            CheckCanExecute(HttpRequestMethods.Trace, true);

            return DoRequest("TRACE", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Trace
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string Trace(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of TRACE, with the same request and reply stream pattern as the other
            // verbs.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            Trace(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string Trace(string serverPath, string request)
        {
            return Trace(serverPath, request, null);
        }

        /// <summary>
        /// PropPatch
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse PropPatch(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // PROPPATCH is checked against its own flag and sent without adding any header.
            CheckCanExecute(HttpRequestMethods.PropPatch, true);

            return DoRequest("PROPPATCH", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers for PROPPATCH.
        /// </summary>
        public virtual CloudResponse PropPatch(string serverPath, Stream requestStream, Stream responseStream)
        {
            return PropPatch(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// PropPatch
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string PropPatch(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // The string form returns the text of the PROPPATCH reply.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            PropPatch(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string PropPatch(string serverPath, string request)
        {
            return PropPatch(serverPath, request, null);
        }

        /// <summary>
        /// Lock
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse Lock(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // All Lock overloads funnel into this one, including the lockType helper above, which
            // arrives through the string overload with its Timeout header.
            CheckCanExecute(HttpRequestMethods.Lock, true);

            return DoRequest("LOCK", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Header-less stream form of LOCK.
        /// </summary>
        public virtual CloudResponse Lock(string serverPath, Stream requestStream, Stream responseStream)
        {
            return Lock(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// Lock
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string Lock(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // The lockType helper's XML body enters here as request text, and its reply text is
            // then dropped by that helper.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            Lock(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        public virtual string Lock(string serverPath, string request)
        {
            // The null is held in a typed variable because a bare null literal would be ambiguous
            // between Lock(string, string, HttpRequestInfo) and Lock(string, string, string), and
            // the call would not compile.
            HttpRequestInfo requestInfo = null;

            return Lock(serverPath, request, requestInfo);
        }

        /// <summary>
        /// UnLock
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse UnLock(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // UNLOCK is checked with its own flag. No header is added here, so any lock-token
            // header the server expects must already be in requestInfo.
            CheckCanExecute(HttpRequestMethods.Unlock, true);

            return DoRequest("UNLOCK", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Forwards null request info, so no extra header is added here.
        /// </summary>
        public virtual CloudResponse UnLock(string serverPath, Stream requestStream, Stream responseStream)
        {
            return UnLock(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// UnLock
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string UnLock(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of UNLOCK.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            UnLock(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string UnLock(string serverPath, string request)
        {
            return UnLock(serverPath, request, null);
        }

        /// <summary>
        /// Acl
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse Acl(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // ACL is checked against its own flag and sent as given.
            CheckCanExecute(HttpRequestMethods.Acl, true);

            return DoRequest("ACL", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers for ACL.
        /// </summary>
        public virtual CloudResponse Acl(string serverPath, Stream requestStream, Stream responseStream)
        {
            return Acl(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// Acl
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string Acl(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of ACL.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            Acl(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string Acl(string serverPath, string request)
        {
            return Acl(serverPath, request, null);
        }

        /// <summary>
        /// VersionControl
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse VersionControl(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.VersionControl, true);

            // The verb is the hyphenated "VERSION-CONTROL" even though the flag and the method
            // names have no hyphen.
            return DoRequest("VERSION-CONTROL", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse VersionControl(string serverPath, Stream requestStream, Stream responseStream)
        {
            return VersionControl(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// VersionControl
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string VersionControl(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of VERSION-CONTROL.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            VersionControl(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string VersionControl(string serverPath, string request)
        {
            return VersionControl(serverPath, request, null);
        }

        /// <summary>
        /// CheckOut
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse CheckOut(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.CheckOut, true);

            // CHECKOUT is checked with the CheckOut flag.
            return DoRequest("CHECKOUT", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse CheckOut(string serverPath, Stream requestStream, Stream responseStream)
        {
            return CheckOut(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// CheckOut
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string CheckOut(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of CHECKOUT.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            CheckOut(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string CheckOut(string serverPath, string request)
        {
            return CheckOut(serverPath, request, null);
        }

        /// <summary>
        /// CheckIn
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse CheckIn(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.CheckIn, true);

            // CHECKIN is sent after its own flag is checked.
            return DoRequest("CHECKIN", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse CheckIn(string serverPath, Stream requestStream, Stream responseStream)
        {
            return CheckIn(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// CheckIn
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string CheckIn(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of CHECKIN.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            CheckIn(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string CheckIn(string serverPath, string request)
        {
            return CheckIn(serverPath, request, null);
        }

        /// <summary>
        /// UnCheckout
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse UnCheckout(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // The flag is spelled UnCheckOut while the method is UnCheckout. The verb sent is
            // "UNCHECKOUT".
            CheckCanExecute(HttpRequestMethods.UnCheckOut, true);

            return DoRequest("UNCHECKOUT", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse UnCheckout(string serverPath, Stream requestStream, Stream responseStream)
        {
            return UnCheckout(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// UnCheckout
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string UnCheckout(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of UNCHECKOUT.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            UnCheckout(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string UnCheckout(string serverPath, string request)
        {
            return UnCheckout(serverPath, request, null);
        }

        /// <summary>
        /// MkWorkPlace
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse MkWorkPlace(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // The method is named MkWorkPlace, but it checks the MkWorkSpace flag and sends
            // "MKWORKSPACE".
            CheckCanExecute(HttpRequestMethods.MkWorkSpace, true);

            return DoRequest("MKWORKSPACE", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse MkWorkPlace(string serverPath, Stream requestStream, Stream responseStream)
        {
            return MkWorkPlace(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// MkWorkPlace
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string MkWorkPlace(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of MKWORKSPACE.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            MkWorkPlace(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string MkWorkPlace(string serverPath, string request)
        {
            return MkWorkPlace(serverPath, request, null);
        }

        /// <summary>
        /// Label
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse Label(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.Label, true);

            // LABEL is sent once its own flag passes the check.
            return DoRequest("LABEL", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse Label(string serverPath, Stream requestStream, Stream responseStream)
        {
            return Label(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// Label
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string Label(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of LABEL.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            Label(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string Label(string serverPath, string request)
        {
            return Label(serverPath, request, null);
        }

        /// <summary>
        /// Merge
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse Merge(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.Merge, true);

            // MERGE is sent once its own flag passes the check.
            return DoRequest("MERGE", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse Merge(string serverPath, Stream requestStream, Stream responseStream)
        {
            return Merge(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// Merge
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string Merge(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of MERGE.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            Merge(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string Merge(string serverPath, string request)
        {
            return Merge(serverPath, request, null);
        }


        /// <summary>
        /// BaseLine
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse BaseLineControl(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.BaseLineControl, true);

            // The verb is hyphenated as "BASELINE-CONTROL". Like Trace, this family has no
            // three-argument stream overload.
            return DoRequest("BASELINE-CONTROL", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// BaseLine
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string BaseLineControl(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of BASELINE-CONTROL.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            BaseLineControl(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string BaseLineControl(string serverPath, string request)
        {
            return BaseLineControl(serverPath, request, null);
        }

        /// <summary>
        /// MkActivity
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse MkActivity(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.MkActivity, true);

            // MKACTIVITY is checked with its own flag.
            return DoRequest("MKACTIVITY", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse MkActivity(string serverPath, Stream requestStream, Stream responseStream)
        {
            return MkActivity(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// MkActivity
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string MkActivity(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of MKACTIVITY.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            MkActivity(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string MkActivity(string serverPath, string request)
        {
            return MkActivity(serverPath, request, null);
        }

        /// <summary>
        /// OrderPatch
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="requestStream"></param>
        /// <param name="responseStream"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual CloudResponse OrderPatch(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // The flag checked is named OrderPath while the verb sent is "ORDERPATCH". Both names
            // are used as they stand.
            CheckCanExecute(HttpRequestMethods.OrderPath, true);

            return DoRequest("ORDERPATCH", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse OrderPatch(string serverPath, Stream requestStream, Stream responseStream)
        {
            return OrderPatch(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// OrderPatch
        /// </summary>
        /// <param name="serverPath"></param>
        /// <param name="request"></param>
        /// <param name="requestInfo"></param>
        /// <returns></returns>
        public virtual string OrderPatch(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            // String form of ORDERPATCH.
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            OrderPatch(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string OrderPatch(string serverPath, string request)
        {
            return OrderPatch(serverPath, request, null);
        }

        /// <summary>
        /// Sends the plain HTTP verb "PATCH", gated by the DraftDusseaultHttpPatch flag.
        /// </summary>
        public virtual CloudResponse DraftDusseaultHttpPatch(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            CheckCanExecute(HttpRequestMethods.DraftDusseaultHttpPatch, true);

            return DoRequest("PATCH", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse DraftDusseaultHttpPatch(string serverPath, Stream requestStream, Stream responseStream)
        {
            return DraftDusseaultHttpPatch(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// String form of PATCH, which returns the reply body as text.
        /// </summary>
        public virtual string DraftDusseaultHttpPatch(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            DraftDusseaultHttpPatch(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string DraftDusseaultHttpPatch(string serverPath, string request)
        {
            return DraftDusseaultHttpPatch(serverPath, request, null);
        }

        public virtual CloudResponse Search(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // Sends "SEARCH" after checking the Search flag.
            CheckCanExecute(HttpRequestMethods.Search, true);

            return DoRequest("SEARCH", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse Search(string serverPath, Stream requestStream, Stream responseStream)
        {
            return Search(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// String form of SEARCH.
        /// </summary>
        public virtual string Search(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            Search(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string Search(string serverPath, string request)
        {
            return Search(serverPath, request, null);
        }

        public virtual CloudResponse DraftReschkeWebdavSearch(string serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo)
        {
            // Sends the same "SEARCH" verb as Search. The two families differ only in which
            // HttpRequestMethods flag is handed to CheckCanExecute.
            CheckCanExecute(HttpRequestMethods.DraftReschkeWebdavSearch, true);

            return DoRequest("SEARCH", serverPath, requestStream, responseStream, requestInfo);
        }

        /// <summary>
        /// Stream overload without headers.
        /// </summary>
        public virtual CloudResponse DraftReschkeWebdavSearch(string serverPath, Stream requestStream, Stream responseStream)
        {
            return DraftReschkeWebdavSearch(serverPath, requestStream, responseStream, null);
        }

        /// <summary>
        /// String form, identical in shape to Search apart from the flag checked.
        /// </summary>
        public virtual string DraftReschkeWebdavSearch(string serverPath, string request, HttpRequestInfo requestInfo)
        {
            CloudStringStream requestStream = new CloudStringStream();

            CloudStringStream responseStream = new CloudStringStream();

            requestStream.StringData = request;

            DraftReschkeWebdavSearch(serverPath, requestStream, responseStream, requestInfo);

            return responseStream.StringData;
        }

        /// <summary>
        /// Chains to the string overload with null request info.
        /// </summary>
        public virtual string DraftReschkeWebdavSearch(string serverPath, string request)
        {
            return DraftReschkeWebdavSearch(serverPath, request, null);
        }

        #endregion

        /// <summary>
        /// Virtual hook that takes XML text, like DispatchPrincipal. The default body does nothing
        /// with it.
        /// </summary>
        protected virtual void DispatchDefaults(string xmlData)
        {

        }
    }
}
