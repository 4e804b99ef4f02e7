/*
 * Data contract for a score entry: user and application deserialize into ApplicationBase objects,
 * and the score member into a nullable long that stays null when absent.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable, DataContract]
	public class Score : FacebookItemBase
	{
		[DataMember(Name = "user")]
		public ApplicationBase User { get; set; }
		[DataMember(Name = "score")]
		public long? ScoreValue { get; set; }
		[DataMember(Name = "application")]
		public ApplicationBase Application { get; set; }
		[DataMember(Name = "type")]
		public string Type { get; set; }
	}
}
