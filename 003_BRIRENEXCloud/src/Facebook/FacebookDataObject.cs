/*
 * Maps a Facebook response envelope (data, error and paging) and the error's fields onto
 * data-contract types for serialization.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
    [DataContract]
    [System.Serializable]
    public class FacebookDataObject<T> where T : class
    {
        [DataMember(Name = "data")]
        public T Data { get; set; }

        [DataMember(Name = "error")] 
        public FacebookError Error { get; set; }

        [DataMember(Name = "paging")]
        public Paging Paging { get; set; }
    }

    [DataContract]
    public class FacebookError
    {
        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        /// <summary>
        /// Code and subcode are kept as strings, not numbers.
        /// </summary>
        [DataMember(Name = "code")]
        public string Code { get; set; }

        [DataMember(Name = "error_subcode")]
        public string ErrorSubCode { get; set; }
    }
}
