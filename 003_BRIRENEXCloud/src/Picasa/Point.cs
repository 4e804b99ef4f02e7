/*
 * Turns the space-separated "gml$pos" text into a latitude and a longitude. Position is created
 * lazily, so when no position was read each coordinate returns -1.0.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Picasa
{
	[Serializable]
	[DataContract]
	public class Point
	{
		private PropertyValue _position;

		/// <summary>
		/// Protected but still a data member, so JSON fills it while callers see only the parsed
		/// coordinates.
		/// </summary>
		[DataMember(Name = "gml$pos")]
		protected PropertyValue Position
		{
			get
			{
				this._position = this._position ?? new PropertyValue();
				return this._position;
			}
			set
			{
				this._position = value;
			}
		}
		public double Latitude
		{
			get
			{
				string text = "";
				if (!string.IsNullOrEmpty(this.Position.Value))
				{
					string[] array = this.Position.Value.Split(new char[]
					{
						' '
					});
					if (array.Length >= 0)
					{
						text = array[0];
					}
				}
				if (text == "")
				{
					return -1.0;
				}
				// Each dot is swapped for the current culture's decimal separator before
				// double.Parse. So "47.6 -122.3" gives 47.6 even where the separator is a comma.
				// Text that is not a number throws FormatException.
				return double.Parse(text.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
			}
		}
		public double Longitude
		{
			get
			{
				string text = "";
				if (!string.IsNullOrEmpty(this.Position.Value))
				{
					string[] array = this.Position.Value.Split(new char[]
					{
						' '
					});
					// Longitude needs at least two tokens; with only one token it returns -1.0.
					if (array.Length >= 2)
					{
						text = array[1];
					}
				}
				if (text == "")
				{
					return -1.0;
				}
				return double.Parse(text.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
			}
		}
	}
}
