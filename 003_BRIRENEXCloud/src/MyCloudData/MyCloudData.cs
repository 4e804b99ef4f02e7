/*
 * Wraps a remote table-storage REST API behind OAuth 2, covering table schema, field metadata, row
 * data, binary fields, shares and the signed-in user. The constructor sets up the OAuth parameters
 * and hooks the token exchange. InternalBeforeGetOAuth stores the access token that ShouldHandle
 * later puts into the Authorization header of each data and schema request. Those operations start
 * with RequiredActiveState, so Open has to succeed first. Each sends JSON or query parameters
 * through the inherited Get, Post, Put or Delete and turns a CloudWebException into a
 * MyCloudDataException carrying the server's error message. The table list is cached in _tables,
 * which schema-changing calls and Close clear.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.MyCloudData.Entities;
using BRIRENEX.Cloud.MyCloudData.Exceptions;
using BRIRENEX.Cloud.MyCloudData.FieldValues;
using BRIRENEX.Cloud.MyCloudData.MetaData;
using BRIRENEX.Cloud.MyCloudData.Serialization;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.Entities;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.Exceptions;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.MetaData;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.Tables;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.Users;
using BRIRENEX.Cloud.MyCloudData.Shares;
using BRIRENEX.Cloud.MyCloudData.Tables;
using BRIRENEX.Cloud.MyCloudData.Users;

#endregion

namespace BRIRENEX.Cloud.MyCloudData
{
    /// <summary>
    /// Provides access to the MyCloudData cloud storage
    /// </summary>
    [ToolboxBitmap(typeof (MyCloudData))]
    [DesignTimeVisible(true)]
    public class MyCloudData : CloudOAuthBase, IMyCloudDataService
    {
        #region Fields

        /// <summary>
        /// Base address for every endpoint; each request URL appends a path such as /data/table or
        /// /schema/table to it.
        /// </summary>
        private const string ApiUrl = "https://api.tabledata.example/v2";
        /// <summary>
        /// Cached table list. It is filled lazily by Tables or directly by GetTables. Close,
        /// CreateTable, DeleteTable and UpdateTable set it back to null so the next read of Tables
        /// fetches the list again.
        /// </summary>
        private MyCloudDataTableCollection _tables;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MyCloudData"/> class.
        /// </summary>
        public MyCloudData()
        {
            // The scope collection is created empty, so no scopes are added to the authorization
            // request.
            var scopes = new ScopeCollection();

            // The parameters are grouped by the step they belong to. client_id, redirect_uri and
            // response_type go with the Authentication step, and a second client_id and
            // redirect_uri go with GetAuthTokens alongside client_secret, grant_type and code.
            // Only oauth_token is rendered into the header, for AuthenticationHeaderRequest.
            var authenticationValues = new OAuthInitParamCollection
                {
                    {
                        "client_id",
                        new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.Authentication,
                            OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto)
                        },
                    {
                        "redirect_uri",
                        new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.Authentication,
                            OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto)
                        },
                    {
                        "response_type",
                        new OAuthInitParam("", "code", OAuthRequestSteps.Authentication,
                            OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto)
                        },
                    {
                        "client_id",
                        new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens,
                            OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto)
                        },
                    {
                        "client_secret",
                        new OAuthInitParam("", "{APPLICATION_SECRET}", OAuthRequestSteps.GetAuthTokens,
                            OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto)
                        },
                    {
                        "grant_type",
                        new OAuthInitParam("", "authorization_code", OAuthRequestSteps.GetAuthTokens,
                            OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto)
                        },
                    {
                        "code",
                        new OAuthInitParam("", "{VALUE:code}", OAuthRequestSteps.GetAuthTokens,
                            OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto)
                        },
                    {
                        "redirect_uri",
                        new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.GetAuthTokens,
                            OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto)
                        },
                    {
                        "oauth_token",
                        new OAuthInitParam("", "{access_token}", OAuthRequestSteps.AuthenticationHeaderRequest,
                            OAuthRenderLocation.Header, UrlEncodingType.Auto)
                        }
                };

            // Uses OAuth version 2 with the parameter set above; the Authenticator property used
            // below refers to this instance.
            _authenticator = new OAuth(this, OAuthVersion.V2, authenticationValues, scopes);
            // Callback and authorization addresses are fixed here; callers can change them on
            // Authenticator before opening.
            Authenticator.CallBackUrl = "http://127.0.0.1/";
            Authenticator.AuthorizationUrl = "https://api.tabledata.example/login.html#";
            // Hooks the token step so InternalBeforeGetOAuth can exchange the authorization code
            // for an access token.
            Authenticator.BeforeGetAuthTokens += InternalBeforeGetOAuth;


            // Registers this instance as the shared service in MyCloudDataContext, so a
            // later-constructed instance replaces it there.
            MyCloudDataContext.Service = this;
        }

        #endregion

        #region IMyCloudDataService Members

        /// <summary>
        /// Queries the specified query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public MyCloudDataEntityQueryResult Query(MyCloudDataEntityQuery query)
        {
            // Like the other data and schema operations, this fails early through
            // RequiredActiveState before any request is built.
            RequiredActiveState();

            // Serializes the query through EntityQueryModel with justContent false; the same JSON
            // body is reused by GetQueryCount.
            string json = JsonComponentUtil.GetJsonFrom<EntityQueryModel>(query, justContent: false);

            try
            {
                // POSTs the filter to the tablefilter endpoint with the JSON content type and
                // Authorization header from ShouldHandle.
                string response = Post($"{ApiUrl}/data/tablefilter", json, ShouldHandle());

                // Deserializes rows against the query's own MetaData, so the field types in that
                // metadata decide how each value is read back.
                var results = new MyCloudDataEntitySerializer().Deserialize(query.MetaData, response).ToList();


                // A PageSize of 0 means no paging, and only the rows are returned. Otherwise a
                // second request fetches the total count. For PageSize 20 and PageIndex 2 the
                // result gets 20, 2 and the count from tablecount.
                return query.PageSize == 0
                           ? new MyCloudDataEntityQueryResult(results)
                           : new MyCloudDataEntityQueryResult(results, query.PageSize, query.PageIndex,
                                                              GetQueryCount(query));
            }
            catch (Exception ex)
            {
                // Only CloudWebException has a response body to read. Any other exception,
                // including a MyCloudDataException already raised by GetQueryCount, is rethrown
                // unchanged with its stack.
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                // Parses the error body as MyCloudDataApiError and rethrows its Message, so
                // callers see the server's explanation instead of the raw HTTP failure. Each
                // method below uses the same pattern.
                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Gets the query count.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public int GetQueryCount(MyCloudDataEntityQuery query)
        {
            // Called by Query for paged results, and usable on its own to count matching rows
            // without fetching them.
            RequiredActiveState();

            // Same serialization as Query, so the count matches the filter of the page request.
            string json = JsonComponentUtil.GetJsonFrom<EntityQueryModel>(query, justContent: false);
            
            try
            {
                // The tablecount response is read as EntityCountModel and only its Count is
                // returned.
                var auth = JsonComponentUtil.LoadFromJson<EntityCountModel>( Post($"{ApiUrl}/data/tablecount",  json, ShouldHandle()) );
                return auth.Count;
            }
            catch (Exception ex)
            {
                // Non-web exceptions pass through unchanged; web failures become
                // MyCloudDataException below.
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson<MyCloudDataApiError>( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Adds the entity.
        /// </summary>
        /// <param name="entityToAdd">The entity to add.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public long AddEntity(MyCloudDataEntity entityToAdd)
        {
            // Requires an open connection before the metadata request and the insert.
            RequiredActiveState();

            // Fetches the table's field metadata on every call, which costs one extra GET per
            // insert. Both value conversion and field selection depend on that metadata.
            var md = GetTableMetaData(entityToAdd.TableId);

            // Thrown before the try block, so it reaches the caller as a plain Exception and is
            // not wrapped.
            if (md == null)
                throw new Exception("Could not find table");

            // Values are collected as strings keyed by field name and become the Fields of the
            // save model.
            var coll = new Dictionary<string, string>();

            // Iterates the metadata fields rather than the entity's values, so any value whose
            // name is not a field of the table is silently dropped.
            foreach (var m in md.Fields)
            {
                // Binary fields are skipped here; their content is written separately through
                // SaveBlob.
                if (m.DataType == MyCloudDataFieldDataType.Binary)
                    continue;
                // Fields the entity has no entry for are left out of the request entirely.
                if (!entityToAdd.Values.ContainsKey(m.FieldName))
                    continue;
                var callback = entityToAdd.GetValue(m.FieldName);
                // A null value is still sent as an explicit null entry, unlike BuildFieldValues,
                // which omits nulls.
                if (callback == null)
                {
                    coll.Add(m.FieldName, null);
                }
                else
                {
                    // FieldValueConverter turns the value into its client string form according to
                    // the field's declared data type.
                    var prop = new FieldValueConverter().ToClientValue(m.DataType, callback);
                    coll.Add(m.FieldName, prop);
                }
            }




            // Wraps the table id, as text, and the field map in EntityBatchSaveModel for the POST
            // body.
            string json = JsonSerializer.SerializeObject( new EntityBatchSaveModel{TableId = entityToAdd.TableId.ToString(), Fields = coll});
            try
            {
                var response = Post( $"{ApiUrl}/data/table", json, ShouldHandle() );


                // The response is read as a dictionary, and its _ID entry is parsed as a long to
                // give the new row's id. A missing _ID or a non-numeric value throws, and that
                // exception is rethrown unchanged by the catch below.
                return long.Parse( ( ( Dictionary< string, object > )JSonDeserializer.Deserialize( response, 2))["_ID"].ToString() );
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Deletes the entities.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <param name="entityIds">The entity ids.</param>
        public void DeleteEntities(int tableId, IEnumerable<long> entityIds)
        {
            // Requires an open connection before the delete request.
            RequiredActiveState();

            try
            {
                // The ids are joined with commas into one recordid parameter, so ids 5, 7 and 9
                // become recordid=5,7,9 and one request removes them all.
                Delete( $"{ApiUrl}/data/table?tableid={tableId}&recordid={string.Join(",",entityIds)}", handling: ShouldHandle() );
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Updates the entity.
        /// </summary>
        /// <param name="entityToUpdate">The entity to update.</param>
        /// <exception cref="System.Exception"></exception>
        public void UpdateEntity(MyCloudDataEntity entityToUpdate)
        {
            // Requires an open connection before the metadata request and the update.
            RequiredActiveState();

            // As in AddEntity, metadata is fetched per call to drive type conversion and the
            // choice of fields.
            var md = GetTableMetaData(entityToUpdate.TableId);

            if (md == null)
                throw new Exception("Could not find table");

            // Seeds the map with _ID so the server knows which row the PUT targets; the remaining
            // entries are the changed field values.
            var coll = new Dictionary<string, string> {{"_ID", entityToUpdate.Id.ToString()}};

            foreach (var m in md.Fields)
            {
                // Binary fields are never updated through this path; SaveBlob handles them.
                if (m.DataType == MyCloudDataFieldDataType.Binary)
                    continue;
                if (!entityToUpdate.Values.ContainsKey(m.FieldName))
                    continue;
                var prop = entityToUpdate.GetValue(m.FieldName);
                // Explicit nulls are sent so that fields present in Values with a null value are
                // included in the request.
                if (prop == null)
                {
                    coll.Add(m.FieldName, null);
                }
                else
                {
                    var simpleVariable = new FieldValueConverter().ToClientValue(m.DataType, prop);
                    coll.Add(m.FieldName, simpleVariable);
                }
            }


            // Same EntityBatchSaveModel shape as AddEntity, but sent with PUT to update instead of
            // insert.
            string json = JsonSerializer.SerializeObject(new EntityBatchSaveModel { TableId = entityToUpdate.TableId.ToString(), Fields = coll });

            try
            {
                Put($"{ApiUrl}/data/table", json, ShouldHandle());
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Updates the entities.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <param name="entityIds">The entity ids.</param>
        /// <param name="fieldsToUpdate">The fields to update.</param>
        /// <exception cref="System.Exception">Could not find table</exception>
        public void UpdateMultipleEntities(int tableId, IEnumerable<long> entityIds, IDictionary<string, object> fieldsToUpdate)
        {
            // Requires an open connection before the metadata request and the update.
            RequiredActiveState();

            // BuildFieldValues drops null values, so this call cannot set a field to null.
            var coll = BuildFieldValues( tableId, fieldsToUpdate );

            // The ids travel as IdList in EntityBatchDeleteModel, and the same field values are
            // applied to every listed row by one PUT.
            string json = JsonSerializer.SerializeObject(new EntityBatchDeleteModel { TableId = tableId.ToString(), IdList = entityIds, Fields = coll });
            try
            {
                Put( $"{ApiUrl}/data/table", json, ShouldHandle() );
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Shared by UpdateMultipleEntities and UpdateAllEntities. It converts a name-to-value map
        /// into strings using the table's metadata, skipping binary fields, names that are not
        /// fields of the table, and null values. It throws a plain Exception when no metadata comes
        /// back.
        /// </summary>
        private Dictionary< string, string > BuildFieldValues( int tableId, IDictionary< string, object > fieldsToUpdate )
        {
            var md = GetTableMetaData( tableId );

            if( md == null )
                throw new Exception( "Could not find table" );

            var coll = new Dictionary<string, string>();

            foreach (var m in md.Fields)
            {
                if (m.DataType == MyCloudDataFieldDataType.Binary)
                    continue;
                // ContainsKey uses the dictionary's own comparer, so whether matching ignores case
                // depends on the dictionary the caller passes.
                if (!fieldsToUpdate.ContainsKey(m.FieldName))
                    continue;
                var prop = fieldsToUpdate[m.FieldName];
                // Null entries are omitted rather than sent as null, which differs from AddEntity
                // and UpdateEntity.
                if (prop != null)
                {
                    var simpleVariable = new FieldValueConverter().ToClientValue(m.DataType, prop);
                    coll.Add(m.FieldName, simpleVariable);
                }
            }

            return coll;
        }

        /// <summary>
        /// Updates all entities.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <param name="fieldsToUpdate">The fields to update.</param>
        /// <exception cref="System.Exception">Could not find table</exception>
        public void UpdateAllEntities(int tableId, IDictionary<string, object> fieldsToUpdate)
        {
            // Requires an open connection before the metadata request and the update.
            RequiredActiveState();

            // Applies the same conversion rules as UpdateMultipleEntities, including dropping
            // nulls.
            var coll = BuildFieldValues( tableId, fieldsToUpdate );

            string json = JsonSerializer.SerializeObject(new EntityBatchSaveModel { TableId = tableId.ToString(), Fields = coll });

            try
            {
                // The /all path carries no id list, so the field values are sent for the whole
                // table.
                Put($"{ApiUrl}/data/table/all", json, ShouldHandle());
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Gets the BLOB.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="blobFieldName">Name of the BLOB field.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public Stream GetBlob(int tableId, long entityId, string blobFieldName)
        {
            // Requires an open connection before the download.
            RequiredActiveState();


            // The table id, row id and field name are rendered through RequestParameters.Text into
            // the query string.
            var parameters = new RequestParameters();
            parameters["tableid"] = tableId.ToString();
            parameters["id"] = entityId.ToString();
            parameters["fieldname"] = blobFieldName;


            var url = $"{ApiUrl}/data/files?" + ( string )parameters.Text;
            try
            {
                // The download is written into an in-memory CloudStringStream that the caller
                // receives and is responsible for disposing.
                var stream = new CloudStringStream();

                Get(url, stream, ShouldHandle());
                // Rewinds after Get has written the body, so the caller reads from the first byte
                // instead of the end.
                stream.Position = 0;

                return stream;
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Saves the BLOB.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="blobFieldName">Name of the BLOB field.</param>
        /// <param name="fileStream">The file stream.</param>
        /// <exception cref="System.Exception"></exception>
        public void SaveBlob(int tableId, long entityId, string blobFieldName, Stream fileStream)
        {
            // Requires an open connection before the upload.
            RequiredActiveState();

            // Holds only the URL query values; the file itself goes into the separate multipart
            // parameter set below.
            var nameValueCollection = new RequestParameters();
            nameValueCollection["tableid"] = tableId.ToString();
            nameValueCollection["id"] = entityId.ToString();
            nameValueCollection["fieldname"] = blobFieldName;

            var requestParameters = new RequestParameters();

            // Adds the stream as a part named file, using the field name as its file name and a
            // generic binary content type.
            requestParameters.AddStream( "file", blobFieldName, fileStream, "application/octet-stream", null, null, true );
            requestParameters.ContentType = "multipart/form-data";

            // Takes the multipart body stream only after the part and content type are set.
            var buffer = requestParameters.Stream;

            var url = $"{ApiUrl}/data/files?" + ( string )nameValueCollection.Text;
            // ShouldHandle returns a fresh object, so overriding its JSON content type with the
            // multipart one here affects only this request.
            var handling = ShouldHandle();

            handling.ContentType = requestParameters.ContentType;
            // The multipart parameters and flag are attached so the request is sent as a multipart
            // upload instead of a plain body.
            handling.ContentRequestParameters = requestParameters;
            handling.ContainsMultipartRequest = true;
            var result = new CloudStringStream();

            try
            {
	            Post(url, buffer, result, handling);
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Saves the share.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <param name="share">The share.</param>
        /// <exception cref="MyCloudDataException">Error</exception>
        public void SaveShare( int tableId, MyCloudDataTableShare share )
        {
            // Requires an open connection before the share is posted.
            RequiredActiveState();

            // Converts the public share type into the wire model through its explicit conversion
            // operator.
            var model = ( ShareModel )share;

            // The tableId argument overrides whatever table id the conversion produced.
            model.TableId = tableId;


            string json = JsonComponentUtil.GetJsonFrom( ( ShareModel )model );
            try
            {
                Post( $"{ApiUrl}/schema/share/table", json, ShouldHandle() );
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Gets the table shares.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <returns></returns>
        public IEnumerable< MyCloudDataTableShare > GetTableShares( int tableId )
        {
            // Requires an open connection before the shares are fetched.
            RequiredActiveState();
            try
            {
                var parameters = new RequestParameters();
                parameters["tableid"] = tableId.ToString();


                // The table id is passed as a query parameter built by RequestParameters.
                var url = $"{ApiUrl}/schema/share/table?" + ( string )parameters.Text;

                // ToList forces the deferred Select to run inside the try. Conversion errors
                // therefore surface here, and the result does not repeat the conversion each time
                // it is enumerated.
                return JsonComponentUtil.LoadFromJson< IEnumerable< ShareModel > >( Get( url, ShouldHandle() ) )
                                        .Select( shareModel => ( MyCloudDataTableShare )shareModel ).ToList();
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handleds the before get oauth.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="url">The URL.</param>
        /// <param name="handled">if set to <c>true</c> [handled].</param>
        protected void InternalBeforeGetOAuth(object sender, string url, ref bool handled)
        {
            // get response
            var responseStream =
                Post( $"{ApiUrl}/oauth/token", url.Substring(1),
                          new HttpRequestInfo
                          {
                              DontSendAuthorization = true,
                              ContentType = "application/x-www-form-urlencoded"
                          });

            // Parses the token response into MyCloudDataOAuthToken, passing this instance as
            // context to the loader.
            var token = JsonComponentUtil.LoadFromJson< MyCloudDataOAuthToken >( responseStream, this );

            ( ( OAuth )sender ).Values["access_token"] = token.AccessToken;

            // Tells the raising authenticator that the token exchange was done here; the token
            // stored in Values is what ShouldHandle later reads through GetValues.
            handled = true;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
            // Dropping the cache means a reopened instance reloads the table list on first access.
            _tables = null;

            base.Close();
        }

        /// <summary>
        /// Synchronizes this instance.
        /// </summary>
        /// <exception cref="System.NotSupportedException"></exception>
        public override void Sync()
        {
            // This service has no sync operation; callers get NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        /// <exception cref="System.NotSupportedException"></exception>
        public override void Refresh()
        {
            // Refresh is not supported either; fetching again means calling GetTables or clearing
            // state through Close.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Opens the init.
        /// </summary>
        /// <returns></returns>
        protected override bool OpenInit()
        {
            // If OnBeforeOpen returns true, the method reports success at once, without base
            // initialization, without setting _active and without OnAfterOpen.
            if (OnBeforeOpen())
                return true;

            // A failed base initialization is passed up as false and leaves _active unchanged.
            if (!base.OpenInit())
                return false;


            // Marks the instance active before OnAfterOpen runs, so handlers of that hook can
            // already make API calls.
            _active = true;

            OnAfterOpen();
            return true;
        }

        /// <summary>
        /// Opens this instance.
        /// </summary>
        /// <exception cref="MyCloudDataException"></exception>
        public override void Open()
        {
            try
            {
                // CantOpen stops the attempt before BeginOpen, yet the finally block still calls
                // EndOpen on this path.
                if (CantOpen)
                    return;

                BeginOpen();

                // An already active instance is not initialized twice.
                if (Active)
                    return;

                if (OpenInit())
                    _active = true;
            }
            finally
            {
                // Runs on every exit from the try, including exceptions thrown by OpenInit.
                EndOpen();
            }
        }

        /// <summary>
        /// Creates the request information for an authorized JSON request.
        /// </summary>
        /// <returns></returns>
        private HttpRequestInfo ShouldHandle()
        {
            // Builds a new request description per call with a JSON content type and the
            // Authorization header taken from the stored access token. Because the object is never
            // shared, callers can change it without affecting other requests.
            return new HttpRequestInfo
                {
                    ContentType = "application/json",
                    Headers = {["Authorization"] = Authenticator.GetValues("access_token") }
                };
        }

        #endregion

        #region Other

        /// <summary>
        /// Gets the tables.
        /// </summary>
        /// <value>The tables.</value>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public MyCloudDataTableCollection Tables
        {
            // Lazy getter: the first read, or the first read after the cache was cleared, issues a
            // GET through GetTables. GetTables requires an active connection.
            get
            {
                if( _tables == null )
                {
                    _tables = GetTables();
                }
                return _tables;
            }
        }

        /// <summary>
        /// Gets the tables.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public MyCloudDataTableCollection GetTables()
        {
            // Requires an open connection before the table list is fetched.
            RequiredActiveState();

            try
            {
                var response = Get( $"{ApiUrl}/schema/table", ShouldHandle());

                // Each TableModel is converted to MyCloudDataTable through an explicit conversion
                // when it is added to the collection.
                var tables = JsonComponentUtil.LoadFromJson< IEnumerable< TableModel > >( response );


                var collection = new MyCloudDataTableCollection();

                foreach (var t in tables)
                {
                    collection.Add((MyCloudDataTable)t);
                }

                // Refreshes the cache even when GetTables is called directly, so Tables then
                // returns this same collection.
                _tables = collection;

                return collection;
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Gets the name of the table by.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        public MyCloudDataTable GetTableByName(string tableName)
        {
            // Matches names with ordinal comparison that ignores case and returns the first hit,
            // or null when none matches. It reads Tables, so it may trigger a fetch.
            return Tables.FirstOrDefault(t => string.Equals(t.TableName, tableName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets the table by id.
        /// </summary>
        /// <param name="tableId">The table id.</param>
        /// <returns></returns>
        public MyCloudDataTable GetTableById(int tableId)
        {
            // Returns null when no cached table has the id; the lookup goes through Tables and may
            // fetch the list first.
            return Tables.FirstOrDefault(t => t.TableId == tableId);
        }

        /// <summary>
        /// Creates the table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">failed to create table</exception>
        public MyCloudDataTable CreateTable(string tableName)
        {
            // Requires an open connection before the table is created.
            RequiredActiveState();

            // Clears the cache first, so GetTableById at the end loads a fresh list that includes
            // the new table. The cache is cleared even if creation fails.
            _tables = null;

            var model = new CreateTableModel
                        {
                            TableName = tableName
                        };

            string json = JsonComponentUtil.GetJsonFrom(model);
            try
            {
                var response = Post( $"{ApiUrl}/schema/table", json, ShouldHandle());


                var tableModel = JsonComponentUtil.LoadFromJson< TableModel >( response );

                // A TableId of 0 counts as failure. The plain Exception thrown here is not a
                // CloudWebException, so the catch rethrows it unchanged.
                if( tableModel.TableId == 0 )
                    throw new Exception( "failed to create table" );

                // Returns the table object from the refreshed list rather than converting
                // tableModel directly.
                return GetTableById(tableModel.TableId);
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Deletes the table.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <exception cref="System.Exception"></exception>
        public void DeleteTable(int tableId)
        {
            // Requires an open connection before the table is deleted.
            RequiredActiveState();

            // Invalidates the cache before the request; a failed delete still causes a reload on
            // the next Tables read.
            _tables = null;


            var parameters = new RequestParameters();
            parameters["tableid"] = tableId.ToString();

            var url = $"{ApiUrl}/schema/table?"+( string )parameters.Text;
            try
            {
                Delete(url, handling: ShouldHandle());
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;

                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Updates the table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <exception cref="System.Exception"></exception>
        public void UpdateTable(MyCloudDataTable table)
        {
            // Requires an open connection before the rename.
            RequiredActiveState();

            // Cleared so the renamed table shows its new name on the next Tables access.
            _tables = null;

            // Only the name and id are sent, so this call can rename the table but changes nothing
            // else about it.
            var model = new RenameTableModel
                            {
                                NewName = table.TableName, 
                                TableId = table.TableId.ToString()
                            };

            string json = JsonComponentUtil.GetJsonFrom( model);

            try
            {
                Put( $"{ApiUrl}/schema/table", json, ShouldHandle());
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Truncates the table.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <exception cref="System.Exception"></exception>
        public void TruncateTable(int tableId)
        {
            // Requires an open connection before the rows are deleted.
            RequiredActiveState();

            var parameters = new RequestParameters();
            parameters["tableid"] = tableId.ToString();

            try
            {
                // Deletes all rows through the data endpoint without clearing _tables, because
                // only schema is cached.
                var url = $"{ApiUrl}/data/table/all?"+ ( string )parameters.Text;

                Delete(url, handling: ShouldHandle());
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Gets the meta data.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public MyCloudDataTableMetaData GetTableMetaData(int tableId)
        {
            // Requires an open connection before the metadata is fetched.
            RequiredActiveState();

            try
            {
                // Not cached: each call, including those from AddEntity, UpdateEntity and
                // BuildFieldValues, issues its own GET.
                var response = Get( ApiUrl + $"/schema/table/field?tableid={tableId}", ShouldHandle());


                // The parser receives tableId so the resulting metadata is tied to the table it
                // was requested for.
                return new MyCloudDataMetaDataSerializer().Parse(tableId, response);
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Adds the meta data field.
        /// </summary>
        /// <param name="fieldToAdd">The field to add.</param>
        /// <exception cref="System.Exception"></exception>
        public void AddMetaDataField(MyCloudDataFieldMetaData fieldToAdd)
        {
            // Requires an open connection before the field is added.
            RequiredActiveState();

            // The data type is sent in its string form and MaxSize is sent as the Length text.
            var model = new FieldMetaDataModel
                            {
                                TableId = fieldToAdd.TableId.ToString(),
                                FieldName = fieldToAdd.FieldName,
                                DataType = fieldToAdd.DataType.GetStringValue(),
                                Length = fieldToAdd.MaxSize.ToString()
                            };


            try
            {
                var json = JsonComponentUtil.GetJsonFrom( model );

                Post($"{ApiUrl}/schema/table/field", json, ShouldHandle());
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }


            // Runs only after the field was created without error, since a failure above throws
            // first. The two requests are separate, so a failure here leaves the field created
            // without its extra metadata.
            UpdateExtraMetaData(fieldToAdd);
        }

        /// <summary>
        /// Deletes the meta data field.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <exception cref="System.Exception"></exception>
        public void DeleteMetaDataField(int tableId, string fieldName)
        {
            // Requires an open connection before the field is removed.
            RequiredActiveState();

            // The field name is escaped for the query string, so "Unit Price" is sent as
            // Unit%20Price. The numeric table id needs no escaping.
            var url = ApiUrl + $"/schema/table/field?tableid={tableId}&fieldname={Uri.EscapeDataString(fieldName)}";
            try
            {
                Delete(url, handling: ShouldHandle());
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Updates the meta data field.
        /// </summary>
        /// <param name="metaData">The meta data.</param>
        /// <exception cref="System.Exception"></exception>
        public void UpdateMetaDataField(MyCloudDataFieldMetaData metaData)
        {
            // Requires an open connection before the field is changed.
            RequiredActiveState();

            // OldName from OriginalFieldName identifies the existing field, and NewName carries
            // the possibly changed name, so one call can rename and retype a field.
            var model = new UpdateFieldMetaDataModel
                            {
                                TableId = metaData.TableId.ToString(),
                                NewName = metaData.FieldName,
                                OldName = metaData.OriginalFieldName,
                                DataType = metaData.DataType.GetStringValue(),
                                Length = metaData.MaxSize.ToString()
                            };


            try
            {
                string json = JsonComponentUtil.GetJsonFrom( model);
                Put($"{ApiUrl}/schema/table/field", json, ShouldHandle());
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }

            // The extra metadata is saved under metaData.FieldName, the new name after a rename,
            // once the PUT has succeeded.
            UpdateExtraMetaData(metaData);
        }

        /// <summary>
        /// Updates the extra meta data.
        /// </summary>
        /// <param name="metaData">The meta data.</param>
        /// <exception cref="System.Exception"></exception>
        public void UpdateExtraMetaData(MyCloudDataFieldMetaData metaData)
        {
            // Requires an open connection before the extra metadata is saved.
            RequiredActiveState();

            // Optional values stay null when unset. Dates use an invariant ISO-like pattern with
            // milliseconds, and booleans become lowercase text, for example True becomes "true".
            var model = new ColumnMetaDataModel
                        {
                            TableId = metaData.TableId.ToString(),
                            FieldName = metaData.FieldName,
                            FieldLabel = metaData.LabelText,
                            FieldDefaultValue = metaData.DefaultValue,
                            FieldWidth = metaData.Width,
                            FieldOrder = metaData.Order,
                            FieldMask = metaData.Mask,
                            FieldMin = metaData.Minimum,
                            FieldMax = metaData.Maximum,
                            FieldMinDate = metaData.MinimumDate?.ToString( "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture ),
                            FieldMaxDate = metaData.MaximumDate?.ToString( "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture ),
                            FieldVisible = metaData.IsVisible?.ToString().ToLowerInvariant(),
                            FieldEnabled = metaData.IsEnabled?.ToString().ToLowerInvariant(),
                            FieldRequired = metaData.IsRequired?.ToString().ToLowerInvariant(),
                            FieldDescription = metaData.Description,
                            FieldLookupTable = metaData.LookupTable,
                            FieldLookupField = metaData.LookupField,
                            FieldLookupKeyField = metaData.LookupKeyField,
                            FieldTypedField = metaData.TypedFieldType.HasValue ? ( int? )metaData.TypedFieldType.GetValueOrDefault() : null,
                            FieldTypedValues = new List< TypedValue >(),
                        };

            // temp and model refer to the same object; the typed values below are added to the
            // list already assigned in the initializer.
            var temp = model;

            // With no typed values, FieldTypedValues is still sent as an empty list rather than
            // null.
            if( metaData.TypedValues != null && metaData.TypedValues.Any() )
            {
                foreach (var t in metaData.TypedValues)
                {
                    // Copies only DataValue and DisplayValue into the wire type for each typed
                    // value.
                    temp.FieldTypedValues.Add( new TypedValue { DataValue = t.DataValue, DisplayValue = t.DisplayValue } );
                }
            }

            try
            {
                string json = JsonComponentUtil.GetJsonFrom(temp );
                // POSTs to the metadata endpoint, which AddMetaDataField and UpdateMetaDataField
                // both reach through this method after their own request.
                Post($"{ApiUrl}/schema/table/metadata", json, ShouldHandle());
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        /// <summary>
        /// Gets the current user.
        /// </summary>
        /// <returns></returns>
        public MyCloudDataUser GetCurrentUser()
        {
            // Requires an open connection before the user is fetched.
            RequiredActiveState();
            try
            {
                var response = Get( $"{ApiUrl}/user", ShouldHandle() );

                // The user response is read as UserModel and converted to the public user type
                // through its explicit conversion operator.
                return ( MyCloudDataUser )JsonComponentUtil.LoadFromJson< UserModel >( response );
            }
            catch (Exception ex)
            {
                var wex = ex as CloudWebException;

                if( wex == null )
                    throw;


                throw new MyCloudDataException( JsonComponentUtil.LoadFromJson< MyCloudDataApiError >( wex.Response ).Message );
            }
        }

        #endregion
    }
}
