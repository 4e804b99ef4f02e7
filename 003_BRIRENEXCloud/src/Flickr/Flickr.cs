/*
 * Component that signs in to the photo service over OAuth 1.0 and wraps its REST, upload and
 * replace endpoints. The constructor registers which OAuth parameters are sent at each sign-in
 * step, along with the endpoint URLs. Each read method follows the same path: GetParameters builds
 * the common fields, the method adds its argument, SignUrl turns the set into a URL, Get fetches
 * JSON, CreateTarget links the result back to this component, and the result is cached in a
 * private field that a read-only property exposes. Write methods build the same fields by hand and
 * POST them as authentication parameters. Open must succeed first, and it loads Profile, which
 * GetSets() without arguments needs.
 */
using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.ComponentModel;
  using System.Drawing;
  using System.IO;
  using System.Net;
  using BRIRENEX.Cloud.Base;
  using BRIRENEX.Cloud.Authentication;


  namespace BRIRENEX.Cloud.Flickr
  {
    [DesignTimeVisible(true)]
    [ToolboxBitmap(typeof(Flickr))]
    public class Flickr : CloudOAuthBase
    {
      /// <summary>
      /// All REST reads and writes are signed against this URL; upload and replace post to their
      /// own endpoints.
      /// </summary>
      private readonly string RestUrl = "https://api.flickr.com/services/rest";
      /// <summary>
      /// Each cache holds only the result of the latest matching Get call, so sizes fetched for a
      /// second photo replace those of the first; ReloadAll sets them all to null.
      /// </summary>
      private List<Size> _Sizes;
      private Profile _Profile;
      private PhotoInfo _Info;
      private List<Photo> _Photos;
      private List<PhotoSet> _Sets;
      private List<Comment> _Comments;
      private PhotoLocation _Location;
 
      public Flickr() : base()
      {
	ScopeCollection s = new ScopeCollection();
	// Each entry pairs a value template in braces with the steps it is sent in, combined as flags,
	// the places it is rendered, and its URL-encoding mode.
	OAuthInitParamCollection i = new OAuthInitParamCollection();

	//Request OAuth Tokens
	i.Add("oauth_callback", new OAuthInitParam("", @"{CALLBACKURL}", OAuthRequestSteps.GetTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
	i.Add("oauth_consumer_key", new OAuthInitParam("", @"{APPLICATION_KEY}", OAuthRequestSteps.GetTokens | OAuthRequestSteps.GetAuthTokens | OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
	i.Add("oauth_nonce", new OAuthInitParam("", @"{OAUTH_NONCE}", OAuthRequestSteps.GetTokens | OAuthRequestSteps.GetAuthTokens | OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
	i.Add("oauth_signature_method", new OAuthInitParam("", @"{OAUTH_SIGNATURE_METHOD}", OAuthRequestSteps.GetTokens | OAuthRequestSteps.GetAuthTokens | OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
	i.Add("oauth_timestamp", new OAuthInitParam("", @"{OAUTH_TIMESTAMP}", OAuthRequestSteps.GetTokens | OAuthRequestSteps.GetAuthTokens | OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
	// oauth_token is registered again below with the consent-window token; the two entries name
	// different steps, so each step gets only one of them.
	i.Add("oauth_token", new OAuthInitParam("", @"{ACCESS_TOKEN}", OAuthRequestSteps.GetTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));

	
	//Authentication - from consent window.
	i.Add("oauth_token", new OAuthInitParam("", @"{OAUTH_TOKEN}", OAuthRequestSteps.GetAuthTokens | OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
	// At the authorization step the callback is encoded as RFC 1738 rather than chosen
	// automatically.
	i.Add("oauth_callback", new OAuthInitParam("", @"{CALLBACKURL}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Rfc1738));
	// The consent request asks for the "delete" permission level.
	i.Add("perms", new OAuthInitParam("", @"delete", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));


	//Acquire Access Tokens
	i.Add("oauth_verifier", new OAuthInitParam("", @"{OAUTH_VERIFIER}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
	i.Add("oauth_version", new OAuthInitParam("", @"{OAUTH_VERSION}", OAuthRequestSteps.GetTokens | OAuthRequestSteps.GetAuthTokens | OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
	i.Add("oauth_signature", new OAuthInitParam("", @"{OAUTH_SIGNATURE}", OAuthRequestSteps.GetTokens | OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));

	// The OAuth object is created for version 1, and the URLs below are used in order: request
	// token, consent page, access token.
	_authenticator = new OAuth(this, OAuthVersion.V1, i, null);
	// After consent, the callback goes to the local loopback address.
	Authenticator.CallBackUrl = "http://127.0.0.1";
	Authenticator.RequestTokensUrl = @"https://www.flickr.com/services/oauth/request_token";
	Authenticator.AuthorizationUrl = @"https://www.flickr.com/services/oauth/authorize";
	Authenticator.AccessTokenUrl = @"https://www.flickr.com/services/oauth/access_token";
      }

      /// <summary>
      /// Opens the file for shared reading, and passes its path as the multipart file name. The
      /// stream is closed only after the upload returns.
      /// </summary>
      public PhotoUploadResult UploadPhoto(string filename, string title = null, string description = null, Privacy? privacy = null, SafetyLevel? safety = null, ContentType? contentType = null, bool? hidden = false)
      {
	using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
	{
	  return UploadPhoto(filename, fs, title, description, privacy, safety, contentType, hidden);
	}
      }

      /// <summary>
      /// Builds two sets: a holds the fields that are signed, and rp is the multipart body. Each
      /// option is written to both so that the signature covers what the body sends.
      /// </summary>
      public PhotoUploadResult UploadPhoto(string filename, Stream stream, string title = null, string description = null, Privacy? privacy = null, SafetyLevel? safety = null, ContentType? contentType = null, bool? hidden = false)
      {
	RequestParameters a = new RequestParameters();
	a["oauth_consumer_key"] = Authenticator.OAuthApplication.Key;
	a["nojsoncallback"] = "1";
	a["format"] = "json";
	a["oauth_nonce"] = Authenticator.Nonce;
	a["oauth_signature_method"] = "HMAC-SHA1";
	a["oauth_timestamp"] = Authenticator.OAuthTimeStamp;
	a["oauth_token"] = Authenticator.OAuthToken;
	a["oauth_version"] = "1.0";
	a["method"] = "flickr.people.getUploadStatus";

	var rp = new RequestParameters();
	rp.AddStream("photo", filename, stream);
	
	if (!string.IsNullOrEmpty(title))
	{
	  rp.AddString("title", title);
	  a["title"] = title;
	}

	if (!string.IsNullOrEmpty(description))
	{
	  rp.AddString("description", description);
	  a["description"] = description;
	}

	if (privacy.HasValue)
	{
	  // Privacy is tested as flags, so each set bit adds its own field; for example, Public|Family
	  // sends is_public=1 and is_family=1 and leaves out is_friend.
	  if ((privacy.Value & Privacy.Public) > 0)
	  {
	    rp["is_public"] = "1";
	    a["is_public"] = "1";
          }

	  if ((privacy.Value & Privacy.Friends) > 0)
	  {
	    rp["is_friend"] = "1";
	    a["is_friend"] = "1";
          }

	  if ((privacy.Value & Privacy.Family) > 0)
	  {
	    rp["is_family"] = "1";
	    a["is_family"] = "1";
          }
        }

	if (safety.HasValue)
	{
	  // Safety level and content type are sent as the enum's integer value.
	  rp["safety_level"] = ((int)safety.Value).ToString();
	  a["safety_level"] = ((int)safety.Value).ToString();
        }

	if (contentType.HasValue)
	{
	  rp["content_type"] = ((int)contentType.Value).ToString();
	  a["content_type"] = ((int)contentType.Value).ToString();
        }

	if (hidden.HasValue)
	{
	  // true sends "2" and false sends "1". The default is false, so leaving out the argument
	  // still sends hidden=1; only an explicit null leaves the field out.
	  rp["hidden"] = hidden.Value ? "2" : "1";
	  a["hidden"] = hidden.Value ? "2" : "1";
        }

	var o = new CloudStringStream();
	Stream s = rp.Stream;
	// The query string carries a fresh set of common parameters, and the body is the multipart
	// stream. Post writes the response text into o.
	Post(@"https://up.flickr.com/services/upload/?" + GetParameters("flickr.people.getUploadStatus").Text, s, o, new HttpRequestInfo { ContentType = rp.ContentType, AuthenticationRequestParameters = a, ContainsMultipartRequest = true });
	// The collected response text is parsed into the result object, which is linked to this
	// component.
	return JsonComponentUtil.LoadFromXml<PhotoUploadResult>(o.StringData, this);
      }

      /// <summary>
      /// Follows the same two-set pattern as the upload, but posts to the replace endpoint with the
      /// new file for an existing photo.
      /// </summary>
      public PhotoUploadResult ReplacePhoto(string photoId, string fileName, Stream stream)
      {
	RequestParameters a = new RequestParameters();
	a["oauth_consumer_key"] = Authenticator.OAuthApplication.Key;
	a["nojsoncallback"] = "1";
	a["format"] = "json";
	a["oauth_nonce"] = Authenticator.Nonce;
	a["oauth_signature_method"] = "HMAC-SHA1";
	a["oauth_timestamp"] = Authenticator.OAuthTimeStamp;
	a["oauth_token"] = Authenticator.OAuthToken;
	a["oauth_version"] = "1.0";
	a["method"] = "flickr.people.getUploadStatus";

	var rp = new RequestParameters();
	rp.AddStream("photo", fileName, stream);

	// photo_id is added only when it is not empty; null and "" both skip it.
	if (!string.IsNullOrEmpty(photoId))
	{
	  rp["photo_id"] = photoId;
	  a["photo_id"] = photoId;
	}
	
	var o = new CloudStringStream();
	Stream s = rp.Stream;
	
	Post(@"https://api.flickr.com/services/replace/?" + GetParameters("flickr.people.getUploadStatus").Text, s, o, new HttpRequestInfo { ContentType = rp.ContentType, AuthenticationRequestParameters = a, ContainsMultipartRequest = true });
	return JsonComponentUtil.LoadFromXml<PhotoUploadResult>(o.StringData, this);
      }

      /// <summary>
      /// Opens the file for shared reading and closes it once the replace call returns.
      /// </summary>
      public PhotoUploadResult ReplacePhoto(string photoId, string fileName)
      {
	using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
	{
	  return ReplacePhoto(photoId, fileName, fs);
	}
      }
 
      /// <summary>
      /// Gets the User's profile
      /// </summary>
      [Browsable(false)]
      public Profile Profile { get { return _Profile; } }
      
      /// <summary>
      /// Gets a list of the User's PhotoSets
      /// </summary>
      [Browsable(false)]
      public List<PhotoSet> Sets { get { return _Sets; } }

      /// <summary>
      /// Gets a list of the Users photos
      /// </summary>
      [Browsable(false)]
      public List<Photo> Photos { get { return _Photos; } }

      /// <summary>
      /// Gets the sizes of the photo - photo must have been populated using
      /// PopulatePhotos or similar.
      /// </summary>
      [Browsable(false)]
      public List<Size> Sizes { get { return _Sizes; } }
      
      /// <summary>
      /// Gets the info for a photo - must have been populated using
      /// PopulatePhotos or similar.
      /// </summary>
      [Browsable(false)]
      public PhotoInfo Info { get { return _Info; } }

      /// <summary>
      /// Gets the location of a photo - must have been populated using
      /// PopulatePhotos or similar.
      /// </summary>
      [Browsable(false)]
      public PhotoLocation Location { get { return _Location; } }

      /// <summary>
      /// Gets the comments for a photo - must have been populated using
      /// PopulatePhotos or similar.
      /// </summary>
      [Browsable(false)]
      public List<Comment> Comments { get { return _Comments; } }

      /// <summary>
      /// Common REST fields: JSON output without a callback wrapper, the OAuth 1.0 fields read from
      /// the authenticator at call time, and the method name. Callers add their own arguments
      /// before SignUrl.
      /// </summary>
      protected RequestParameters GetParameters(string method)
      {
	return new RequestParameters()
	{
	  {"nojsoncallback", "1"},
	  {"format", "json"},
	  {"oauth_consumer_key", Authenticator.OAuthApplication.Key},						  
	  {"oauth_nonce", Authenticator.Nonce},
	  {"oauth_signature_method", "HMAC-SHA1"},
	  {"oauth_timestamp", Authenticator.OAuthTimeStamp},
	  {"oauth_token", Authenticator.OAuthToken},
	  {"oauth_version","1.0"},
	  {"method", method}
	};
      }
      /// <summary>
      /// Get the authenticated user's profile
      /// </summary>
      /// <returns></returns>
      public Profile GetProfile()
      {
	// The active state is checked before any request is sent.
	RequiredActiveState();

	// flickr.test.login answers with the signed-in user, wrapped in a "user" object.
	string url = GetParameters("flickr.test.login").SignUrl(RestUrl);
	FlickrProfile p = JsonComponentUtil.LoadFromJson<FlickrProfile>(Get(url), null);
	// Linking the result to this component lets its items reach the component through the parent
	// chain.
	CreateTarget(p, this);
	_Profile = p.Profile;
	return _Profile;
      }
      
      /// <summary>
      /// Get a list of the authenticated user's sets/albums
      /// </summary>
      /// <returns></returns>
      public List<PhotoSet> GetSets()
      {
	// Profile is null until GetProfile has run, for example through Open; until then this line
	// throws a NullReferenceException.
	return GetSets(this.Profile.Id);
      }

      /// <summary>
      /// Get a list of the user's sets/albums
      /// </summary>
      /// <returns></returns>
      public List<PhotoSet> GetSets(string userId)
      {
	// Only the empty string falls back to the signed-in user, and it needs Profile loaded; null is
	// passed through unchanged as user_id.
	if (userId == "")
	{
	  userId = this.Profile.Id;
	}
	
	RequiredActiveState();

	var p = GetParameters("flickr.photosets.getlist");
	
	p["user_id"] = userId;

	string url = p.SignUrl(RestUrl);

	// The set list sits two levels deep in the response, under PhotoSets.Items.
	FlickrPhotoSets photoSets = JsonComponentUtil.LoadFromJson<FlickrPhotoSets>(Get(url), null);
	CreateTarget(photoSets, this);
	_Sets = photoSets.PhotoSets.Items;
	return _Sets;
      } 

      /// <summary>
      /// Get the photos in a set
      /// </summary>
      /// <param name="photoSetId">set to query</param>
      /// <returns></returns>
      public List<Photo> GetPhotos(string photoSetId)
      {   
	// An empty id returns null without sending a request and leaves the Photos cache as it was.
	// The Get methods below treat an empty id the same way.
	if (photoSetId == "")
	{
	  return null;
	}

	RequiredActiveState();

	var p = GetParameters("flickr.photosets.getPhotos");
	
	p["photoset_id"] = photoSetId;

	string url = p.SignUrl(RestUrl);

	PhotoSetItem photoSetItem = JsonComponentUtil.LoadFromJson<PhotoSetItem>(Get(url), null);
	CreateTarget(photoSetItem, this);
	// GetPhotos and GetPhotoStream share the _Photos field, so Photos reflects whichever of them
	// ran last.
	_Photos = photoSetItem.PhotoSet.Items;
	return _Photos;
      }

      /// <summary>
      /// Get a list of the user's photos
      /// </summary>
      /// <returns></returns>
      public List<Photo> GetPhotoStream(string userId)
      {
	if (userId == "")
	{
	  return null;
	}

	RequiredActiveState();
	
	var p = GetParameters("flickr.people.getPhotos");
	p["user_id"] = userId;

	
	string url = p.SignUrl(RestUrl);

	PhotoStream photoStream = JsonComponentUtil.LoadFromJson<PhotoStream>(Get(url), null);
	CreateTarget(photoStream, this);
	// The user's photos come from Stream.Items in the response.
	_Photos = photoStream.Stream.Items;
	return _Photos;
      }

      /// <summary>
      /// Gets the available sizes a photo can be
      /// </summary>
      /// <param name="photoId"></param>
      /// <returns></returns>
      public List<Size> GetSizes(string photoId)
      {
	if (photoId == "")
	{
	  return null;
	}

	RequiredActiveState();
	
	var p = GetParameters("flickr.photos.getSizes");
	p["photo_id"] = photoId;
	string url = p.SignUrl(RestUrl);

	FlickrSizes flickrSize = JsonComponentUtil.LoadFromJson<FlickrSizes>(Get(url), null);
	CreateTarget(flickrSize, this);
	// The list sits under Sizes.Items; each entry carries the width, height, label and download
	// URL for one size.
	_Sizes = flickrSize.Sizes.Items;
	return _Sizes;
      }

      /// <summary>
      /// Retrieves info on the photo.
      /// </summary>
      /// <param name="photoId"></param>
      /// <returns></returns>
      public PhotoInfo GetInfo(string photoId)
      {
	if (photoId == "")
	{
	  return null;
	}

	RequiredActiveState();
	
	var p = GetParameters("flickr.photos.getInfo");
	p["photo_id"] = photoId;
	
	string url = p.SignUrl(RestUrl);
	FlickrPhoto photo = JsonComponentUtil.LoadFromJson<FlickrPhoto>(Get(url), null);
	  
	CreateTarget(photo, this);
	// The details are cached in Info until the next GetInfo call or ReloadAll.
	_Info = photo.Photo;
	return _Info;
      } 

      /// <summary>
      /// Gets the location supplied to the photo
      /// </summary>
      /// <param name="photoId"></param>
      /// <returns></returns>
      public PhotoLocation GetLocation(string photoId)
      {
	if (photoId == "")
	{
	  return null;
	}

	RequiredActiveState();
	
	var p = GetParameters("flickr.photos.geo.getLocation");
	p["photo_id"] = photoId;
	
	string url = p.SignUrl(RestUrl);
	FlickrLocation photo = JsonComponentUtil.LoadFromJson<FlickrLocation>(Get(url), null);
	  
	CreateTarget(photo, this);
	// The location is cached in Location until the next GetLocation call or ReloadAll.
	_Location = photo.Location;
	return _Location;
      } 

      /// <summary>
      /// Gets all the comments for a photo
      /// </summary>
      /// <param name="photoId"></param>
      /// <returns></returns>
      public List<Comment> GetComments(string photoId)
      {
	if (photoId == "")
	{
	  return null;
	}

	RequiredActiveState();
	
	var p = GetParameters("flickr.photos.comments.getList");
	p["photo_id"] = photoId;
	
	string url = p.SignUrl(RestUrl);
	FlickrComments comments = JsonComponentUtil.LoadFromJson<FlickrComments>(Get(url), null);
	  
	CreateTarget(comments, this);
	// The comments come from Comments.Items and are cached in Comments.
	_Comments = comments.Comments.Items;
	return _Comments;
      }  

      /// <summary>
      /// Delete a photo
      /// </summary>
      /// <param name="photoId"></param>
      /// <returns></returns>
      public string DeletePhoto(string photoId)
      {
	if (photoId == "")
	{
	  return null;
	}

	RequiredActiveState();
	
	// One parameter set serves both as the signed authentication parameters and as the query of
	// the signed URL, and the body is empty.
	var req = new HttpRequestInfo();

	var p = new RequestParameters();
	p["photo_id"] = photoId;
	p["nojsoncallback"] = "1";
	p["format"] = "json";
	p["oauth_consumer_key"] = Authenticator.OAuthApplication.Key;
	p["oauth_nonce"] = Authenticator.Nonce;
	p["oauth_signature_method"] = "HMAC-SHA1";
	p["oauth_timestamp"] = Authenticator.OAuthTimeStamp;
	p["oauth_token"] = Authenticator.OAuthToken;
	p["oauth_version"] = "1.0";
	p["method"] = "flickr.photos.delete";
	
	req.AuthenticationRequestParameters = p;
	
	string url = p.SignUrl(RestUrl);

	// Returns the raw response text and does not remove the photo from any cached list.
	return Post(url, "", req);
      }

      /// <summary>
      /// Deletes a photoset
      /// </summary>
      /// <param name="photoSetId"></param>
      /// <returns></returns>
      public string DeleteSet(string photoSetId)
      {
	if (photoSetId == "")
	{
	  return null;
	}

	RequiredActiveState();
	
	var req = new HttpRequestInfo();
	
	var p = new RequestParameters();
	p["photoset_id"] = photoSetId;
	p["nojsoncallback"] = "1";
	p["format"] = "json";
	p["oauth_consumer_key"] = Authenticator.OAuthApplication.Key;
	p["oauth_nonce"] = Authenticator.Nonce;
	p["oauth_signature_method"] = "HMAC-SHA1";
	p["oauth_timestamp"] = Authenticator.OAuthTimeStamp;
	p["oauth_token"] = Authenticator.OAuthToken;
	p["oauth_version"] = "1.0";
	p["method"] = "flickr.photosets.delete";
	
	req.AuthenticationRequestParameters = p;
	
	string url = p.SignUrl(RestUrl); 

	// Returns the raw response text; Sets still lists the deleted set until GetSets or ReloadAll
	// runs.
	return Post(url, "", req);
      }

      /// <summary>
      /// Create a new photoset
      /// </summary>
      /// <param name="title"></param>
      /// <param name="description"></param>
      /// <param name="primaryPhotoId"></param>
      public void CreateSet(string title, string description, string primaryPhotoId)
      {
	RequiredActiveState();
	
	var req = new HttpRequestInfo();

	var p = new RequestParameters();
	
	// Empty strings leave their field out of the request.
	if (title != "") { p["title"] = title; }
	if (description != "") { p["description"] = description; }
	if (primaryPhotoId != "") { p["primary_photo_id"] = primaryPhotoId; }

	p["nojsoncallback"] = "1";
	p["format"] = "json";
	p["oauth_consumer_key"] = Authenticator.OAuthApplication.Key;
	p["oauth_nonce"] = Authenticator.Nonce;
	p["oauth_signature_method"] = "HMAC-SHA1";
	p["oauth_timestamp"] = Authenticator.OAuthTimeStamp;
	p["oauth_token"] = Authenticator.OAuthToken;
	p["oauth_version"] = "1.0";
	p["method"] = "flickr.photosets.create";
	
	req.AuthenticationRequestParameters = p;
	
	string url = p.SignUrl(RestUrl); 

	// The response is discarded, so the new set's id is not returned to the caller.
	Post(url, "", req);
      }

      /// <summary>
      /// Adds a photo to a photo set
      /// </summary>
      /// <param name="photoId"></param>
      /// <param name="photoSetId"></param>
      public void AddPhoto(string photoId, string photoSetId)
      {
	// If either id is empty, the method returns without a request or any error.
	if (photoId == "" || photoSetId == "")
	{
	  return;
	}

	RequiredActiveState();
	
	var req = new HttpRequestInfo();

	var p = new RequestParameters();
	p["photo_id"] = photoId;
	p["photoset_id"] = photoSetId;

	p["nojsoncallback"] = "1";
	p["format"] = "json";
	p["oauth_consumer_key"] = Authenticator.OAuthApplication.Key;
	p["oauth_nonce"] = Authenticator.Nonce;
	p["oauth_signature_method"] = "HMAC-SHA1";
	p["oauth_timestamp"] = Authenticator.OAuthTimeStamp;
	p["oauth_token"] = Authenticator.OAuthToken;
	p["oauth_version"] = "1.0";
	p["method"] = "flickr.photosets.addPhoto";
	
	req.AuthenticationRequestParameters = p;
	
	string url = p.SignUrl(RestUrl); 

	Post(url, "", req);
      }

      /// <summary>
      /// Sets the tags for a photo.
      /// </summary>
      /// <param name="photoId"></param>
      /// <param name="tags"></param>
      public void SetTags(string photoId, List<string> tags)
      {
	// Nothing is sent for an empty photo id, or for a null or empty tag list.
	if (photoId == "" || tags == null || tags.Count <= 0)
	{
	  return;
	}

	RequiredActiveState();
	
	var req = new HttpRequestInfo();

	var p = new RequestParameters();
	p["photo_id"] = photoId;
	// Tags are joined with single spaces; for example, ["sea", "sky"] becomes "sea sky".
	p["tags"] = String.Join(" ", tags);
	p["nojsoncallback"] = "1";
	p["format"] = "json";
	p["oauth_consumer_key"] = Authenticator.OAuthApplication.Key;
	p["oauth_nonce"] = Authenticator.Nonce;
	p["oauth_signature_method"] = "HMAC-SHA1";
	p["oauth_timestamp"] = Authenticator.OAuthTimeStamp;
	p["oauth_token"] = Authenticator.OAuthToken;
	p["oauth_version"] = "1.0";
	p["method"] = "flickr.photos.setTags";
	
	req.AuthenticationRequestParameters = p;
	
	string url = p.SignUrl(RestUrl); 

	Post(url, "", req);
      }

      protected HttpRequestInfo GetMyRequestInfo()
      {
	// Builds a JSON request whose Authorization header carries the authenticator's "access_token"
	// value.
	return new HttpRequestInfo { Headers = { { "Authorization", Authenticator.GetValues("access_token") } }, ContentType = "application/json" };
      }

      public void DownloadFile(string url, string fileName)
      {
	using (var wc = new WebClient())
	{
	  // Uses a plain WebClient, so the request carries no OAuth parameters.
	  wc.DownloadFile(url, fileName);
	}
      }
 
      public override void Close()
      {
	// Caches are cleared before the base class closes, so no data from the closed session stays
	// readable.
	ReloadAll();
	base.Close();
      }

      /// <summary>
      /// Resets all the Flickr data
      /// </summary>
      public void ReloadAll()
      {
	_Profile = null;
	_Sets = null;
	_Photos = null;
	_Info = null;
	_Comments = null;
	_Location = null;
	_Sizes = null;
      }

      public override void Refresh()
      {
	// Refresh only clears the caches. The properties stay null until the matching Get methods are
	// called again.
	ReloadAll();
      }
 
      protected override bool OpenInit()
      {
	// A true result from OnBeforeOpen ends the open early and reports success, with no sign-in and
	// no profile loaded.
	if (OnBeforeOpen())
	{
	  return true;
	}

	if (base.OpenInit())
	{
	  // The profile is loaded before OnAfterOpen, so that handler can read Profile.
	  _active = true;
	  GetProfile();

	  OnAfterOpen();
	  
	  return true;
	}

	return false;
      }

      public override void Open()
      {
	try
	{
	  if (CantOpen)
	  {
	    return;
	  }

	  BeginOpen();

	  if (Active == true)
	  {
	    return;
	  }

	  // Only a true result from OpenInit marks the component active.
	  if (OpenInit() == true)
	  {
	    _active = true;
	    GetProfile();
	  }
	}
	finally
	{
	  // EndOpen runs on every exit, including exceptions and the CantOpen return, which happens
	  // before BeginOpen.
	  EndOpen();
	}
      }
      
      internal void CreateTarget(object target, object parent)
      {
	// Only objects that implement IFlickrComponent get a parent; any other object, or null, is
	// left unchanged.
	if (target is IFlickrComponent)
	{
	  (target as IFlickrComponent).Parent = parent;
	}
      }
    }
}
