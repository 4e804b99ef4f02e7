using System.Web;

namespace BRIRENEX.Cloud
{
    /// <summary>
    /// Content types from file extensions or names.
    /// </summary>
    public static class MimeType
    {
        /// <summary>
        /// The content type for an extension such as ".png"; application/octet-stream when unknown.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            return GetMimeType(extension, "application/octet-stream");
        }

        /// <summary>
        /// The content type for an extension or file name; defaultValue when it is null, empty or
        /// unknown.
        /// </summary>
        public static string GetMimeType(string extensionOrName, string defaultValue)
        {
            if (string.IsNullOrEmpty(extensionOrName))
            {
                return defaultValue;
            }
            string mimeType = MimeMapping.GetMimeMapping(extensionOrName);
            return mimeType == "application/octet-stream" ? defaultValue : mimeType;
        }
    }
}
