/*
 * Work entry pairing a name with an employer held as a WorkCollection, inheriting the parent link
 * from LiveItemBase.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class Work : LiveItemBase
	{
		[DataMember(Name = "employer")]
		public WorkCollection Employer
		{
			get;
			set;
		}
		[DataMember(Name = "name")]
		public string Name
		{
			get;
			set;
		}
	}
}
