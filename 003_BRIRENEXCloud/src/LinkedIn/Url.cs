namespace BRIRENEX.Cloud.LinkedIn
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Website mapper class for website object.
    /// </summary>
    [DataContract,System.Serializable]
    public class Url
    {
        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <returns>
        /// The URL.
        /// </returns>

        [DataMember(Name = "url")]
        public string UrlLink { get; set; }



        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <returns>
        /// The name.
        /// </returns>

        [DataMember(Name = "name")]
        public String Name { get; set; }
    }
    public class UrlCollection:LinkedinCollectionBase<Url>{}
}
