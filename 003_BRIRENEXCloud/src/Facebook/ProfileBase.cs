/*
 * Base data contract for profile-like items, mapping the name, rsvp_status, id and administrator
 * members to strings; overriding Id here puts the id member into this contract.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable, DataContract]
	public class ProfileBase : FacebookItemBase
	{
		[DataMember(Name = "name")]
		public string Name { get; set; }
		[DataMember(Name = "rsvp_status")]
		public string RsvpStatus { get; set; }
		[DataMember(Name = "id")]
		public override string Id { get; set; }
		[DataMember(Name = "administrator")]
		public string Administrator { get; set; }
	}
}
