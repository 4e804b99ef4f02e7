/*
 * Reply shape shared by Share, Media and CopyRef. Url holds the link (CopyRef for a copy
 * reference), and Expires keeps the raw timestamp string from the JSON.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Dropbox {
	[Serializable]
	[DataContract]
	public class DropboxShare : DropboxItemBase {
		/// <summary>
		/// Share url
		/// </summary>
		[DataMember(Name = "url")]
		public string Url {
			get; set;
		}

		/// <summary>
		/// Copy reference, from CopyRef.
		/// </summary>
		[DataMember(Name = "copy_ref")]
		public string CopyRef {
			get; set;
		}

		/// <summary>
		/// A timestamp for when the link will expire.
		/// </summary>
		[DataMember(Name = "expires")]
		public string Expires {
			get; set;
		}
	}
}
