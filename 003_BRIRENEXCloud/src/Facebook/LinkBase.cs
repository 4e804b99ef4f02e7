/*
 * Data-contract base for link items that adds name and link URL to a commentable, likable item.
 */
using System;
using System.Runtime.Serialization;


namespace BRIRENEX.Cloud.Facebook
{
	[Serializable]
	
	[DataContract]
	public class LinkBase:CommentableLikableItemBase

	{

		[DataMember(Name="name")]
		public string Name { get; set; }
		[DataMember(Name="link")]
		public string LinkUrl { get; set; }
    }
}
