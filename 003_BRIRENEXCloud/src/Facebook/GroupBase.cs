/*
 * Data-contract base for groups that binds id, name, administrator, bookmark_order and version.
 * Group builds on it.
 */
using System;
using System.Runtime.Serialization;


namespace BRIRENEX.Cloud.Facebook
{
	[Serializable]
	
	[DataContract]
	public class GroupBase:FacebookItemBase

	{
		[DataMember(Name="id")]
		public override string Id { get; set; }
		[DataMember(Name="name")]
		public string Name { get; set; }
		[DataMember(Name="administrator")]
		public string Administrator { get; set; }
		/// <summary>
		/// BookmarkOrder and Version bind to JSON numbers read into long fields.
		/// </summary>
		[DataMember(Name="bookmark_order")]
		public long BookmarkOrder { get; set; }
		[DataMember(Name="version")]
		public long Version { get; set; }
	}
}
