/*
 * The viewer's relation to a profile: the distance in the network.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class ProfileRelationToViewer : LinkedinItemBase
    {
        [DataMember(Name = "distance")]
        public int? Distance { get; set; }
    }
}
