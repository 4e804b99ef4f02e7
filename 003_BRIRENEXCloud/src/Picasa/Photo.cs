/*
 * Photo entry from the album service holding ids, title, summary, update time, ETag, image link,
 * author, thumbnails with keywords, and a location. Author and Location create an empty object on
 * first read. So a chain such as Location.Point.Latitude never meets null, and it yields -1.0 when
 * no position was sent.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Picasa
{
	[Serializable]
	[DataContract]
	public class Photo
	{
		private Author _author;

		private Location _location;

		[DataMember(Name = "gphoto$id")]
		public PropertyValue Id
		{
			get;
			set;
		}
		[DataMember(Name = "gphoto$albumid")]
		public PropertyValue AlbumId
		{
			get;
			set;
		}
		[DataMember(Name = "title")]
		public PropertyValue Title
		{
			get;
			set;
		}
		[DataMember(Name = "summary")]
		public PropertyValue Summary
		{
			get;
			set;
		}
		[DataMember(Name = "updated")]
		public PropertyDate Updated
		{
			get;
			set;
		}
		[DataMember(Name = "etag")]
		public string ETag
		{
			get;
			set;
		}
		/// <summary>
		/// The "content" object is read as a PropertyUrl and exposed under the name Image.
		/// </summary>
		[DataMember(Name = "content")]
		public PropertyUrl Image
		{
			get;
			set;
		}
		[DataMember(Name = "author")]
		public Author Author
		{
			get
			{
				this._author = this._author ?? new Author();
				return this._author;
			}
			set
			{
				this._author = value;
			}
		}
		/// <summary>
		/// Unlike Album, which uses MediaGroup, this reads "media$group" into Media.
		/// </summary>
		[DataMember(Name = "media$group")]
		public Media Media
		{
			get;
			set;
		}
		[DataMember(Name = "georss$where")]
		public Location Location
		{
			get
			{
				this._location = this._location ?? new Location();
				return this._location;
			}
			set
			{
				this._location = value;
			}
		}
	}
}
