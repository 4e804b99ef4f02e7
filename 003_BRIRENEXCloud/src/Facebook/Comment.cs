using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// A comment on an object (an item of /{object-id}/comments).
	/// </summary>
	[Serializable, DataContract]
	public class Comment : FacebookItemBase
	{
		[DataMember(Name = "from")]
		public ProfileBase From { get; set; }
		[DataMember(Name = "message")]
		public string Message { get; set; }
		[DataMember(Name = "created_time")]
		public string CreatedTimeString { get; set; }
	}

	public class CommentCollection : FacebookCollectionBase<Comment>
	{
	}
}
