/*
 * A job to post (LinkedIn.PostAJob): the company, the position and its terms.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Serialized as the job's request body; with EmitDefaultValue left at its default, properties
    /// never set are still written, as JSON null.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PostAJobRequest : LinkedinItemBase
    {
        [DataMember(Name = "customerJobCode")]
        public string CustomerJobCode { get; set; }

        /// <summary>
        /// Company and Position nest as JSON objects of their own types.
        /// </summary>
        [DataMember(Name = "company")]
        public CompanyBase Company { get; set; }

        [DataMember(Name = "position")]
        public PositionBase Position { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "salary")]
        public string Salary { get; set; }
    }
}
