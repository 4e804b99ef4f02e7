/*
 * A sort key from a Box list response, with the field name in By and the direction, both kept as
 * plain strings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [DataContract]
    public sealed class OrderType
    {
        #region Properties       
        [DataMember(Name = "by")]
        public string By { get; set; }

        [DataMember(Name = "direction")]
        public string Direction { get; set; }
        #endregion
    }
}
