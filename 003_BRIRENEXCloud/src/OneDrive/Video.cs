/*
 * Video entry built on Photo that adds a nullable duration and a bit rate. BitRate is not
 * nullable, so a missing key leaves it at 0.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class Video : Photo
	{
		[DataMember(Name = "duration")]
		public double? Duration
		{
			get;
			set;
		}
		[DataMember(Name = "bitrate")]
		public double BitRate
		{
			get;
			set;
		}
	}
}
