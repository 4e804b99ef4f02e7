/*
 * Comment on an item, holding its id, author, text and creation time.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class Comment : LiveItemBase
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
		[DataMember(Name = "message")]
		public string Message
		{
			get;
			set;
		}
		/// <summary>
		/// Parsed from CreatedTimeString on every read; with no setter, the time changes only
		/// through that string.
		/// </summary>
		public DateTime CreatedTime
		{
			get
			{
				return Utility.Iso8601ToDateTime(CreatedTimeString);
			}
		}
		[DataMember(Name = "created_time")]
		public string CreatedTimeString
		{
			get;
			set;
		}
	}
}
