/*
 * Deserialized reply of ChunkedUpload. UploadId and Offset are the values a caller carries into
 * the next chunk call and into CommitedChunkUpload.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Dropbox {

	[Serializable]
	[DataContract]
	public class ChunkUploadResult : DropboxItemBase {
		/// <summary>
		/// This is the id for the chunked upload, allowing you to use the chunked_upload call to upload another chunk.
		/// </summary>
		[DataMember(Name = "upload_id")]
		public string UploadId {
			get; set;
		}

		/// <summary>
		/// This is the byte offset after applying this chunk.
		/// </summary>
		[DataMember(Name = "offset")]
		public long Offset {
			get; set;
		}

		/// <summary>
		/// This is the time after which your chunked upload will no longer be valid and
		/// you will have to start over from chunk 0.
		/// </summary>
		[DataMember(Name = "expires")]
		public string Expires {
			get; set;
		}
	}
}
