/*
 * Storage quota and available space as nullable longs, so sizes beyond the int range fit and
 * missing keys stay null.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public sealed class DriveInfo
	{
		[DataMember(Name = "quota")]
		public long? Quota
		{
			get;
			set;
		}
		[DataMember(Name = "available")]
		public long? Available
		{
			get;
			set;
		}
	}
}
