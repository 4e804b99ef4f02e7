/*
 * Comment feed: the "entry" array fills Comments and the "rel" string is kept in Next. Comments
 * stays null when no entries arrive.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Picasa
{
	[Serializable]
	[DataContract]
	public class PicasaCommentFeed
	{
		[DataMember(Name = "entry")]
		public List<Comment> Comments
		{
			get;
			set;
		}
		[DataMember(Name = "rel")]
		public string Next
		{
			get;
			set;
		}
	}
}
