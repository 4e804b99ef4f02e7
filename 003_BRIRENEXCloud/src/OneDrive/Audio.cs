/*
 * Audio file entry that adds title, artist, album, album artist, genre, duration and picture to
 * every FileObject field, so it reads the same JSON shape plus these keys.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class Audio : FileObject
	{
		[DataMember(Name = "title")]
		public string Title
		{
			get;
			set;
		}
		[DataMember(Name = "artist")]
		public string Artist
		{
			get;
			set;
		}
		[DataMember(Name = "album")]
		public string Album
		{
			get;
			set;
		}
		[DataMember(Name = "album_artist")]
		public string AlbumArtist
		{
			get;
			set;
		}
		[DataMember(Name = "genre")]
		public string Genre
		{
			get;
			set;
		}
		/// <summary>
		/// Nullable, so a missing duration stays null instead of becoming zero.
		/// </summary>
		[DataMember(Name = "duration")]
		public int? Duration
		{
			get;
			set;
		}
		[DataMember(Name = "picture")]
		public string Picture
		{
			get;
			set;
		}
	}
}
