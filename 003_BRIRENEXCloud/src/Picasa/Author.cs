/*
 * Author whose Name and Id getters create an empty PropertyValue on first read, so callers can
 * read Value without a null check. NickName has no such default and may be null.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Picasa
{
	[Serializable]
	[DataContract]
	public class Author
	{
		protected PropertyValue _name;

		protected PropertyValue _id;

		[DataMember(Name = "name")]
		public PropertyValue Name
		{
			get
			{
				this._name = this._name ?? new PropertyValue();
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}
		[DataMember(Name = "gphoto$nickname")]
		public PropertyValue NickName
		{
			get;
			set;
		}
		[DataMember(Name = "gphoto$user")]
		public PropertyValue Id
		{
			get
			{
				this._id = this._id ?? new PropertyValue();
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}
	}
}
