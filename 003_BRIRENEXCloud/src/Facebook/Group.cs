/*
 * Extends GroupBase with a group's icon, cover, owner, description, link, privacy and update time.
 * Raw strings are bound from JSON and exposed as typed values through computed properties. It also
 * holds related collections, which are filled outside serialization.
 */
using System;
using System.Runtime.Serialization;

using BRIRENEX.Cloud.Base;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable]
	
	[DataContract]
	public class Group:GroupBase

	{
		[DataMember(Name="icon")]
		public string Icon { get; set; }
		[DataMember(Name="cover")]
		public UserCoverCollection Cover { get; set; }
		[DataMember(Name="owner")]
		public ProfileBase Owner { get; set; }
		[DataMember(Name="description")]
		public string Description { get; set; }
		[DataMember(Name="link")]
		public string Link { get; set; }
		/// <summary>
		/// Privacy parses PrivacyString without regard to case and falls back to GroupPrivacy.None
		/// when parsing fails, for example when the string is null or matches no member. The setter
		/// stores the upper-cased enum name in PrivacyString.
		/// </summary>
		public GroupPrivacy Privacy{get{GroupPrivacy privacy= GroupPrivacy.None; if(!Enum.TryParse(this.PrivacyString,true, out privacy)) privacy= GroupPrivacy.None; return privacy;}
		                                      set{this.PrivacyString=value.ToString().ToUpper();}}
		[DataMember(Name="privacy")]
		public string PrivacyString { get; set; }
		/// <summary>
		/// UpdatedTime parses UpdatedTimeString on each read, and its setter ignores any value.
		/// </summary>
		public DateTime UpdatedTime{get{return BRIRENEX.Common.Utility.Iso8601ToDateTime(UpdatedTimeString);} set{}}
		[DataMember(Name="updated_time")]
		public string UpdatedTimeString { get; set; }
		/// <summary>
		/// Events, Feed, Members, Pictures and Documents have no DataMember, so group JSON never
		/// fills them.
		/// </summary>
		public EventBaseCollection Events{ get; set; }
		public PostCollection Feed{ get; set; }
		public ProfileBaseCollection Members{ get; set; }
		public Http302PictureCollection Pictures{ get; set; }
		public DocumentCollection Documents{ get; set; }
	}
}
