/*
 * The state of a resumable upload between calls: the session address that the first request
 * returns, and the byte range the server reports as received when the upload is not complete.
 */
namespace BRIRENEX.Cloud.GoogleDrive
{
    public class ResumableUploadRequest
    {
        public string Location { get; set; }

        public long? StartRange { get; set; }

        public long? EndRange { get; set; }
    }
}
