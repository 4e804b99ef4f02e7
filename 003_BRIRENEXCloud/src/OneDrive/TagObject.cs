/*
 * Tag placed on an item by a user, with a nullable X and Y position and a creation time.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public sealed class TagObject : LiveItemBase
	{
		[DataMember(Name = "id")]
		public string Id
		{
			get;
			set;
		}
		[DataMember(Name = "user")]
		public UserBase User
		{
			get;
			set;
		}
		[DataMember(Name = "x")]
		public double? X
		{
			get;
			set;
		}
		[DataMember(Name = "y")]
		public double? Y
		{
			get;
			set;
		}
		/// <summary>
		/// Parsed from CreatedTimeString on every read; assignments are ignored.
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
	}
}
