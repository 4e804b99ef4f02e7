/*
 * Data-contract classes that mirror the JSON of Foursquare API replies, so a deserializer can fill
 * them directly. The top-level reply classes derive from FourSquareItemBase and hold a response
 * member. That member is built from nested wrapper classes that follow the JSON key path down to
 * lists of check-ins, photos, categories or venues. Some classes keep the raw serialized value in
 * a protected member and expose a computed property instead: the icon and photo URLs, the check-in
 * time and the open state. None of the classes holds shared state or needs calls in any order;
 * each is filled once by deserialization and then read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;



namespace BRIRENEX.Cloud.FourSquare
{
    /// <summary>
    /// Holds the two halves of an icon address from the JSON, and URL joins them around a fixed
    /// "bg_32" segment.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class Icon
    {
        /// <summary>
        /// Prefix and Suffix are protected but still marked DataMember, so the serializer fills
        /// them while callers read only the joined URL.
        /// </summary>
        [DataMember(Name = "prefix")]
        protected string Prefix { get; set; }

        [DataMember(Name = "suffix")]
        protected string Suffix { get; set; }

        public string URL
        {
            get
            {
                // This is plain concatenation: prefix "p/" and suffix ".png" give "p/bg_32.png". A
                // null part concatenates as empty, so with both parts null the result is just
                // "bg_32".
                return Prefix + "bg_32" + Suffix;
            }
        }
    }

    /// <summary>
    /// One node of a category tree: SubCategories has the same type, so nested "categories" arrays
    /// in the JSON map to any depth.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class Category
    {
        [DataMember(Name = "id")]
        public string ID { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "pluralName")]
        public string PluralName { get; set; }

        [DataMember(Name = "shortName")]
        public string ShortName { get; set; }

        [DataMember(Name = "primary")]
        public bool Primary { get; set; }

        [DataMember(Name = "icon")]
        protected Icon Icon { get; set; }
        public string IconURL
        {
            get
            {
                // Requires Icon to be set. When the JSON had no icon object, Icon is null and
                // reading IconURL throws NullReferenceException.
                return this.Icon.URL;
            }
        }

        [DataMember(Name = "categories")]
        public List<Category> SubCategories { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class CategoryResponse
    {
        [DataMember(Name = "categories")]
        public List<Category> Categories { get; set; }
    }

    /// <summary>
    /// Root of a check-in list reply: the JSON path response.checkins.items maps through
    /// CheckInsResponse and CheckIns to a List&lt;CheckIn&gt;.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class FourSquareCheckIns: FourSquareItemBase
    {
        [DataMember(Name = "response")]
        public CheckInsResponse Response { get; set; }
    }

    /// <summary>
    /// Root of a single check-in reply: response.checkin maps through CheckInResponse to one
    /// CheckIn.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class FourSquareCheckIn: FourSquareItemBase
    {
        [DataMember(Name = "response")]
        public CheckInResponse Response { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class CheckInsResponse
    {
        [DataMember(Name = "checkins")]
        public CheckIns CheckIns { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class CheckInResponse
    {
        [DataMember(Name = "checkin")]
        public CheckIn CheckIn { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class CheckIns
    {
        [DataMember(Name = "items")]
        public List<CheckIn> Items { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class CheckIn
    {
        [DataMember(Name = "id")]
        public string ID { get; set; }

        [DataMember(Name = "shout")]
        public string Shout { get; set; }

        [DataMember(Name = "createdAt")]
        protected string _Created { get; set; } //a  unix based string of seconds

        /// <summary>
        /// Computed on every read from the raw createdAt string through
        /// BRIRENEXBase.UnixToDateTime. Nothing is cached, and the serialized form stays the
        /// string.
        /// </summary>
        public DateTime Created
        {
            get
            {
                return BRIRENEX.Common.BRIRENEXBase.UnixToDateTime(_Created);
            }
        }
        [DataMember(Name = "venue")]
        public Venue Venue { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class CheckInsCount
    {
        [DataMember(Name = "count")]
        public int Count { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class Contact
    {
        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "phone")]
        public string Phone { get; set; }

        [DataMember(Name = "facebook")]
        public string Facebook { get; set; }

        [DataMember(Name = "twitter")]
        public string Twitter { get; set; }
    }    

    [Serializable]
    [DataContractAttribute]
    public class FourSquareCategories: FourSquareItemBase
    {
        [DataMember(Name = "response")]
        public CategoryResponse Response { get; set; }
    }

    /// <summary>
    /// Root of a photo reply: meta holds the status object, and response.photos.items maps through
    /// PhotoResponse and PhotoItems to a List&lt;Photo&gt;.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class FourSquarePhotos: FourSquareItemBase
    {
        [DataMember(Name = "meta")]
        public VenueMeta Meta { get; set; }

        [DataMember(Name = "response")]
        public PhotoResponse Response { get; set; }
    }

    /// <summary>
    /// Root of a tips reply, shaped like FourSquarePhotos but with TipsResponse as its response
    /// type.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class FourSquareTips: FourSquareItemBase
    {
        [DataMember(Name = "meta")]
        public VenueMeta Meta { get; set; }

        [DataMember(Name = "response")]
        public TipsResponse Response { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class Friends
    {
        [DataMember(Name = "count")]
        public int Count { get; set; }
    }

    /// <summary>
    /// One photo group inside Photos.Groups; this is a second list shape for photos, beside
    /// PhotoItems.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class Group
    {
        [DataMember(Name = "items")]
        public List<Photo> Items { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class HereNow
    {
        [DataMember(Name = "count")]
        public int Count { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class Hours
    {
        [DataMember(Name = "status")]
        public string Status { get; set; }
        /// <summary>
        /// isOpen is kept as text and only turned into the enum when IsOpen is read.
        /// </summary>
        [DataMember(Name = "isOpen")]
        protected string IsOpenString { get; set; }
        public FourSquareIsOpen IsOpen
        {
            get
            {
                FourSquareIsOpen aResult;
                // The parse ignores case. If the text is null or names no member, TryParse returns
                // false and aResult holds default(FourSquareIsOpen), the enum's zero value, which
                // the getter then returns. Numeric text such as "1" also parses, to the member
                // with that value.
                Enum.TryParse<FourSquareIsOpen>(IsOpenString, true, out aResult);
                return aResult;
            }
            set { }
        }
    }

    /// <summary>
    /// Venue list wrapper; SimilarVenueResponse uses it for the similarVenues.items path.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class Items
    {
        [DataMember(Name = "items")]
        public List<Venue> Venues { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class Likes
    {
        /// <summary>
        /// Count is kept as a string here, unlike the int counts in CheckInsCount, Friends and
        /// HereNow.
        /// </summary>
        [DataMember(Name = "count")]
        public string Count { get; set; }
    }    

    [Serializable]
    [DataContractAttribute]
    public class Location
    {
        [DataMember(Name = "address")]
        public string Address { get; set; }

        [DataMember(Name = "crossStreet")]
        public string CrossStreet { get; set; }

        /// <summary>
        /// Property names follow the JSON keys except lat, lng and cc, which map to Latitude,
        /// Longitude and CountryCode.
        /// </summary>
        [DataMember(Name = "lat")]
        public double Latitude { get; set; }

        [DataMember(Name = "lng")]
        public double Longitude { get; set; }

        [DataMember(Name = "postalCode")]
        public string PostalCode { get; set; }

        [DataMember(Name = "city")]
        public string City { get; set; }

        [DataMember(Name = "state")]
        public string State { get; set; }

        [DataMember(Name = "country")]
        public string Country { get; set; }

        [DataMember(Name = "cc")]
        public string CountryCode { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class Meta
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public sealed class OAuthToken
    {
        /// <summary>
        /// Only access_token is mapped; the class has no members for any other fields in the token
        /// reply.
        /// </summary>
        [DataMember(Name = "access_token")]
        public string AccessToken { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class Photo
    {
        [DataMember(Name = "id")]
        public string ID { get; set; }

        /// <summary>
        /// createdAt stays a raw string here, while CheckIn converts the same key to a DateTime.
        /// </summary>
        [DataMember(Name = "createdAt")]
        public string Created { get; set; }

        [DataMember(Name = "prefix")]
        protected string Prefix { get; set; }

        [DataMember(Name = "suffix")]
        protected string Suffix { get; set; }

        public string ImageURL
        {
            get
            {
                // The size segment is fixed: prefix "a/" and suffix "/b.jpg" give
                // "a/100x100/b.jpg".
                const string aSizing = "100x100";
                return Prefix + aSizing + Suffix;
            }
        }
    }

    [Serializable]
    [DataContractAttribute]
    public class PhotoMeta
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class PhotoResponse
    {
        [DataMember(Name = "photos")]
        public PhotoItems Photos { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class PhotoItems
    {
        [DataMember(Name = "items")]
        public List<Photo> Items { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class Photos
    {
        [DataMember(Name = "groups")]
        public List<Group> Groups { get; set; }
    }
    [Serializable]
    [DataContractAttribute]
    public class ProfileBase : FourSquareItemBase
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class Response
    {
        [DataMember(Name = "user")]
        public User User { get; set; }
    }

    [Serializable]
    [DataContractAttribute]
    public class SimilarVenueResponse
    {
        [DataMember(Name = "similarVenues")]
        public Items SimilarVenues { get; set; }
    }

    /// <summary>
    /// Root of a similar-venues reply: response.similarVenues.items maps through
    /// SimilarVenueResponse and Items to a List&lt;Venue&gt;.
    /// </summary>
    [Serializable]
    [DataContractAttribute]
    public class SimilarVenues: FourSquareItemBase
    {
        [DataMember(Name = "response")]
        public SimilarVenueResponse Response { get; set; }
    }
}
