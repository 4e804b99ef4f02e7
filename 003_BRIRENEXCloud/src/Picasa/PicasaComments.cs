/*
 * Top-level comments answer whose "feed" object holds the comment list.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Picasa
{
	[Serializable]
	[DataContract]
	public class PicasaComments : PicasaItemBase
	{
		[DataMember(Name = "feed")]
		public PicasaCommentFeed Feed
		{
			get;
			set;
		}
	}
}
