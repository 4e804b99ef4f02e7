/*
 * Data contracts for Foursquare JSON responses: venues with their stats, specials, tips and
 * photos, users, and the geocode data that a venue search can return. Raw fields that need
 * conversion are mapped into protected properties and exposed through computed getters. Enum
 * values are parsed case-insensitively from strings, Unix times are turned into DateTime, and
 * counts or lists are read from nested objects, with zero or null when those objects are missing.
 * Venues derives from FourSquareItemBase, so after SetParent it can find its owning FourSquare
 * component.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.FourSquare
{
    [Serializable]
    [DataContract]
    public class Special
    {

        [DataMember(Name = "id")]
        public string ID { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Enum.TryParse ignores case; an unknown or missing type string leaves c at
        /// default(FourSquareSpecial), the zero value. The setter discards assignments, so only the
        /// mapped string decides the value.
        /// </summary>
        public FourSquareSpecial Type
        {
            get { FourSquareSpecial c;  Enum.TryParse(TypeString, true, out c);  return c;  }
            set { }
        }

        [DataMember(Name = "type")]
        protected string TypeString { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Specials
    {

        [DataMember(Name = "items")]
        public List<Special> Items { get; set; }

    }

    [Serializable]
    [DataContract]
    public class Stats
    {

        [DataMember(Name = "checkinsCount")]
        public int CheckInsCount { get; set; }

        [DataMember(Name = "usersCount")]
        public int UsersCount { get; set; }

        [DataMember(Name = "tipCount")]
        public int TipCount { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Tip
    {

        [DataMember(Name = "id")]
        public string ID { get; set; }

        [DataMember(Name = "text")]
        public string Text { get; set; }

        /// <summary>
        /// The raw createdAt text is converted by BRIRENEXBase.UnixToDateTime on each read of
        /// Created.
        /// </summary>
        [DataMember(Name = "createdAt")]
        protected string _Created { get; set; }

        public DateTime Created
        {
            get { return BRIRENEXBase.UnixToDateTime(_Created); }
        }
        
        [DataMember(Name = "like")]
        public bool Liked { get; set; }

        [DataMember(Name = "likes")]
        protected Likes _Likes { get; set; }

        public string Likes
        {
            // Returns the count held in the likes object, so the likes element must be present
            // before this is read.
            get { return _Likes.Count; }
        }

        [DataMember(Name = "user")]
        public User User { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Tips
    {

        [DataMember(Name = "items")]
        public List<Tip> Items { get; set; }
    }

    [Serializable]
    [DataContract]
    public class TipsResponse
    {

        [DataMember(Name = "tips")]
        public Tips Tips { get; set; }
    }

    [Serializable]
    [DataContract]
    public class User
    {

        [DataMember(Name = "id")]
        public string ID { get; set; }	

        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }

        [DataMember(Name = "lastName")]
        public string LastName { get; set; }

        public FourSquareGender Gender
        {
            // Follows the same rule as Special.Type: parsing ignores case, and an unknown or
            // missing gender gives the zero value of FourSquareGender. Writes are ignored and
            // GenderString remains the source.
            get {FourSquareGender c; Enum.TryParse(GenderString, true, out c); return c;}
            set { }
        }

        [DataMember(Name = "gender")]
        public string GenderString { get; set; }

        [DataMember(Name = "homeCity")]
        public string City { get; set; }

        [DataMember(Name = "bio")]
        public string Bio { get; set; }

        [DataMember(Name = "photo")]
        public Photo Photo { get; set; }

        [DataMember(Name = "contact")]
        public Contact Contact { get; set; }

        [DataMember(Name = "friends")]
        protected Friends _Friends { get; set; }

        public int FriendsCount
        {
            // Zero when the response has no friends element; CheckInsCount below treats a missing
            // checkins element the same way.
            get { return _Friends != null ? _Friends.Count : 0; }
        }

        [DataMember(Name = "checkins")]
        protected CheckInsCount _CheckIns { get; set; }

        public int CheckInsCount
        {
            get { return _CheckIns != null ? _CheckIns.Count : 0; }
        }
    }

    /// <summary>
    /// Root of a users response; GetProfile reads Response.User from it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserProfile :ProfileBase
    {
        
        [DataMember(Name = "meta")]
        public Meta Meta { get; set; }

        [DataMember(Name="response")]
        public Response Response { get; set; }    
    }

    /// <summary>
    /// A venue as returned by a search or by GetVenue. Nested photos, specials and here-now data
    /// come from protected fields exposed through getters that tolerate their absence.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Venue
    {

        [DataMember(Name = "id")]
        public string ID { get; set; }

        [DataMember(Name ="name")]
        public string Name { get; set; }

        [DataMember(Name = "rating")]
        public double Rating { get; set; }

        [DataMember(Name = "canonicalUrl")]
        public string URL { get; set; }

        [DataMember(Name="url")]
        public string Website { get; set; }

        [DataMember(Name = "contact")]
        public Contact Contact { get; set; }

        [DataMember(Name = "location")]
        public Location Location { get; set; }

        [DataMember(Name = "photos")]
        protected Photos _Photos { get; set; }

        public List<Photo> Photos
        {
            get
            {
                // Returns the items of the first photo group only; null when photos are missing or
                // no group exists.
                return _Photos != null ? _Photos.Groups.Count > 0 ? _Photos.Groups[0].Items : null : null;
            }
        }
        

        [DataMember(Name = "stats")]
        public Stats Stats { get; set; }

        [DataMember(Name = "hereNow")]
        protected HereNow HereNow { get; set; }

        public int HereNowCount
        {
            // Zero when the hereNow element is absent.
            get { return HereNow != null ? HereNow.Count : 0; }
        }

        [DataMember(Name = "specials")]
        protected Specials _Specials { get; set; }

        public List<Special> Specials
        {
            // Null, not an empty list, when the venue has no specials element.
            get { return _Specials != null ? _Specials.Items : null; }
        }

        [DataMember(Name = "hours")]
        public Hours Hours { get; set; }

        [DataMember(Name = "categories")]
        public List<Category> Categories { get; set; }

    }
    [Serializable]
    [DataContract]
    public class VenueMeta
    {
        
        [DataMember(Name = "code")]
        public string Code { get; set; }
    }
    [Serializable]
    [DataContract]
    public class VenueResponse
    {
        
        /// <summary>
        /// GetNearbyVenues returns the Venues list, while GetVenue reads Venue from this same
        /// response type.
        /// </summary>
        [DataMember(Name = "venues")]
        public List<Venue> Venues { get; set; }

        [DataMember(Name = "venue")]
        public Venue Venue { get; set; }

    }
    [Serializable]
    [DataContract]
    public class Venues:FourSquareItemBase
    {
        
        [DataMember(Name = "meta")]
        public VenueMeta Meta { get; set; }

        [DataMember(Name = "response")]
        public VenueResponse Response { get; set; }

        [DataMember(Name = "geocode")]
        protected Geocode Geocode { get; set; }

        public GeoLocation Location
        {
            // Null when the response has no geocode element.
            get { return Geocode != null ? Geocode.Location : null; }
        }
    }

    /* GEO */

    [DataContract]
    public class Geocode
    {
        
        [DataMember(Name = "feature")]
        public GeoLocation Location { get; set; }
    }

    [DataContract]
    public class GeoLocation
    {
        
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name="cc")]
        public string CountryCode { get; set; }

        [DataMember(Name = "geometry")]
        public Geometry Geometry { get; set; }

    }

    [DataContract]
    public class Geometry
    {
        
        [DataMember(Name = "center")]
        public Coordinates Center { get; set; }
        
        [DataMember(Name = "bounds")]
        public Bounds Bounds { get; set; }
    }

    /// <summary>
    /// The box is given by its north-east and south-west corners.
    /// </summary>
    [DataContract]
    public class Bounds
    {

        [DataMember(Name = "ne")]
        public Coordinates NorthEast { get; set; }


        [DataMember(Name = "sw")]
        public Coordinates Southwest { get; set; }
    }

    [DataContract]
    public class Coordinates
    {

        [DataMember(Name = "lat")]
        public double Latitude { get; set; }

        [DataMember(Name = "lng")]
        public double Longitude { get; set; }
    }
}
