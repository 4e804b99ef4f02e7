/*
 * Data contract for one language entry on a profile: its id, the language itself and a proficiency
 * object.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class Language : LinkedinItemBase
    {
        [DataMember(Name="id")]
        public String Id
        {
            get;
            set;
        }

        /// <summary>
        /// The nested "language" object is read as a generic IdBase rather than a type of its own.
        /// </summary>
        [DataMember(Name="language")]
        public IdBase Detail
        {
            get;
            set;
        }

        [DataMember(Name="proficiency")]
        public Proficiency Proficiency
        {
            get;
            set;
        }
    }
}
