/*
 * List of network update entries that also carries the response's "_count" and "_start" values as
 * nullable numbers.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [CollectionDataContract]
    public class NetworkUpdateCollection : LinkedinCollectionBase<NetworkUpdates>
    {     
        /// <summary>
        /// Nullable so an absent key stays null rather than reading as 0.
        /// </summary>
        [DataMember(Name="_count")]
        public Nullable<long> Count
        {
            get;
            set;
        }

        [DataMember(Name="_start")]
        public Nullable<long> Start
        {
            get;
            set;
        }
    }
}
