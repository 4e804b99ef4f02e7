/*
 * Contact entry with names, friend and favourite flags, linked user id, email hashes, update time
 * and birthday. Flags and birthday parts are nullable, so keys missing from the JSON stay null.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class Contact : LiveItemBase
	{
		[DataMember(Name = "id")]
		public string Id
		{
			get;
			set;
		}
		[DataMember(Name = "first_name")]
		public string FirstName
		{
			get;
			set;
		}
		[DataMember(Name = "last_name")]
		public string LastName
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
		[DataMember(Name = "is_friend")]
		public bool? IsFriend
		{
			get;
			set;
		}
		[DataMember(Name = "is_favorite")]
		public bool? IsFavorite
		{
			get;
			set;
		}
		[DataMember(Name = "user_id")]
		public string UserId
		{
			get;
			set;
		}
		[DataMember(Name = "email_hashes")]
		public string EmailHashes
		{
			get;
			set;
		}
		/// <summary>
		/// Kept as the raw string; no parsed DateTime view is offered here.
		/// </summary>
		[DataMember(Name = "updated_time")]
		public string UpdatedTime
		{
			get;
			set;
		}
		/// <summary>
		/// Day and month arrive as separate numbers, and no year is mapped.
		/// </summary>
		[DataMember(Name = "birth_day")]
		public int? BirthDay
		{
			get;
			set;
		}
		[DataMember(Name = "birth_month")]
		public int? BirthMonth
		{
			get;
			set;
		}
	}
}
