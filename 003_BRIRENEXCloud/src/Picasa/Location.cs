/*
 * Wraps the "gml$Point" position; the getter creates an empty Point when none was read, so
 * coordinate reads never meet null.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Picasa
{
	[Serializable]
	[DataContract]
	public class Location
	{
		private Point _point;

		[DataMember(Name = "gml$Point")]
		public Point Point
		{
			get
			{
				this._point = this._point ?? new Point();
				return this._point;
			}
			set
			{
				this._point = value;
			}
		}
	}
}
