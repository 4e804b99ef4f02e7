/*
 * Data-contract model of a friends list whose members are held as plain strings, not as profiles.
 */
using System;
using System.Runtime.Serialization;

using BRIRENEX.Common;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable]
	
	[DataContract]
	public class FriendsList:FacebookItemBase

	{
		[DataMember(Name="id")]
		public override string Id { get; set; }
		[DataMember(Name="name")]
		public string Name { get; set; }
		[DataMember(Name="list_type")]
		public string ListType { get; set; }
		/// <summary>
		/// Members carries no DataMember, so serialization leaves it untouched.
		/// </summary>
		public StringList Members{ get; set; }
	}
}
