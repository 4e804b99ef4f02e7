/*
 * Common shape of a stored file or folder entry: identity, owner, naming, parent id, size, links,
 * comment settings, sharing and three timestamps. Each timestamp is kept as the raw JSON string. A
 * DateTime property parses that string through Utility.Iso8601ToDateTime on every read. Audio and
 * Folder derive from this type, so any key added here is read for them too.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class FileObject : LiveItemBase
	{
		[DataMember(Name = "id")]
		public string Id
		{
			get;
			set;
		}
		[DataMember(Name = "from")]
		public UserBase From
		{
			get;
			set;
		}
		[DataMember(Name = "name")]
		public string Name
		{
			get;
			set;
		}
		[DataMember(Name = "description")]
		public string Description
		{
			get;
			set;
		}
		[DataMember(Name = "parent_id")]
		public string ParentId
		{
			get;
			set;
		}
		/// <summary>
		/// Nullable long, so a missing size stays null and values past the int range still fit.
		/// </summary>
		[DataMember(Name = "size")]
		public long? Size
		{
			get;
			set;
		}
		[DataMember(Name = "upload_location")]
		public string UploadLocation
		{
			get;
			set;
		}
		[DataMember(Name = "comments_count")]
		public int? CommentsCount
		{
			get;
			set;
		}
		[DataMember(Name = "comments_enabled")]
		public bool? CommentsEnabled
		{
			get;
			set;
		}
		[DataMember(Name = "is_embeddable")]
		public bool? IsEmbeddable
		{
			get;
			set;
		}
		[DataMember(Name = "source")]
		public string Source
		{
			get;
			set;
		}
		[DataMember(Name = "link")]
		public string Link
		{
			get;
			set;
		}
		[DataMember(Name = "type")]
		public string Type
		{
			get;
			set;
		}
		[DataMember(Name = "shared_with")]
		public AlbumShareInfo SharedWith
		{
			get;
			set;
		}
		/// <summary>
		/// The setter discards its value; the time changes only through CreatedTimeString, and each
		/// read parses it again.
		/// </summary>
		public DateTime CreatedTime
		{
			get
			{
				return Utility.Iso8601ToDateTime(CreatedTimeString);
			}
			set
			{
			}
		}
		[DataMember(Name = "created_time")]
		public string CreatedTimeString
		{
			get;
			set;
		}
		public DateTime UpdatedTime
		{
			get
			{
				return Utility.Iso8601ToDateTime(UpdatedTimeString);
			}
			set
			{
			}
		}
		[DataMember(Name = "updated_time")]
		public string UpdatedTimeString
		{
			get;
			set;
		}
		/// <summary>
		/// Same pattern as the other timestamps: assignments are ignored and every read parses
		/// ClientUpdateTimeString.
		/// </summary>
		public DateTime ClientUpdateTime
		{
			get
			{
				return Utility.Iso8601ToDateTime(ClientUpdateTimeString);
			}
			set
			{
			}
		}
		[DataMember(Name = "client_updated_time")]
		public string ClientUpdateTimeString
		{
			get;
			set;
		}
		[DataMember(Name = "sort_by")]
		public string SortBy
		{
			get;
			set;
		}
	}
}
