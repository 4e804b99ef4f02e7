using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Twitter
{
	/// <summary>
	/// How many times a post has been shared ({"count": n}); Facebook's FBPost reads it from "shares".
	/// </summary>
	[Serializable, DataContract]
	public class PostShare
	{
		[DataMember(Name = "count")]
		public long Count { get; set; }
	}
}
