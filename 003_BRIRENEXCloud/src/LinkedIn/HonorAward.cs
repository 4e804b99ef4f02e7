/*
 * Data-contract item type with no fields beyond those of its base.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class HonorAward : LinkedinItemBase
    {
    }
}
