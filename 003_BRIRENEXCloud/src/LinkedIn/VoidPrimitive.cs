/*
 * Holds a response shaped as a total plus an array of longs, with an indexer reading that array
 * directly.
 */
using System;
using System.Collections.Generic;
using BRIRENEX.Cloud.Base;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class VoidPrimitive
    {
        [DataMember(Name = "_total")]
        public int Total
        {
            get;
            set;
        }

        [DataMember(Name = "values")]
        public List<long> Values
        {
            get;
            set;
        }

        /// <summary>
        /// Indexes Values directly, so a null list or an index outside 0..Count-1 throws.
        /// </summary>
        public long this[int index]
        {
            get
            {
                return Values[index];
            }
        }
    }
}
