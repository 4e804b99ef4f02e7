/*
 * Map position as nullable latitude, longitude and altitude, so any coordinate missing from the
 * JSON stays null rather than zero.
 */
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	public class Location
	{
		[DataMember(Name = "latitude")]
		public double? Latitude
		{
			get;
			set;
		}
		[DataMember(Name = "longitude")]
		public double? Longitude
		{
			get;
			set;
		}
		[DataMember(Name = "altitude")]
		public double? Altitude
		{
			get;
			set;
		}
	}
}
