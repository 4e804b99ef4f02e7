/*
 * Data contract for the account info reply, holding the user's display name, uid, country,
 * referral link and quota. It also lazily owns the folder collection that the Dropbox component
 * exposes as Folders.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Dropbox {
	[Serializable]
	[DataContract]
	public class Account : DropboxItemBase {
		[DataMember(Name = "referral_link")]
		public string ReferralLink {
			get; set;
		}

		[DataMember(Name = "display_name")]
		public string DisplayName {
			get; set;
		}

		[DataMember(Name = "uid")]
		public string UId {
			get; set;
		}

		[DataMember(Name = "country")]
		public string Country {
			get; set;
		}

		[DataMember(Name = "quota_info")]
		public QuoteInfo QuoteInfo {
			get; set;
		}

		#region Folder
		public DropboxFolderCollection _folders;

		/// <summary>
		/// Created on first read with a single "Dropbox" entry, with this account passed to the
		/// collection's constructor; every Account from GetAccountInfo starts a new one.
		/// </summary>
		public DropboxFolderCollection Folders {
			get {
				if (_folders is null) {
					_folders = new DropboxFolderCollection(this) {
						"Dropbox"
					};
				}
				return _folders;
			}
		}
		#endregion

		protected override void Init() {
			base.Init();
		}
	}
}
