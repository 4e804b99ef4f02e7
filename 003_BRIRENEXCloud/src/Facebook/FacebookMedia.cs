using System.IO;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The content of a photo or video: the file name and stream to upload, or the address it is
	/// read from.
	/// </summary>
	public class FacebookMedia
	{
		public string FileName { get; set; }
		public Stream Stream { get; set; }
		public string Url { get; set; }
	}
}
