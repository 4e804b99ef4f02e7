/*
 * One page of a Box list response: paging counters, the entries themselves as T, and the sort
 * order. The nullable counters stay null when the response leaves them out.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public sealed class EntriesCollection<T> : BoxItembase
    {
        [DataMember(Name = "limit")]
        public long? Limit { get; set; }
        [DataMember(Name = "offset")]
        public long? Offset { get; set; }
        [DataMember(Name = "total_count")]
        public long? TotalCount { get; set; }
        [DataMember(Name = "entries")]
        public T Entries { get; set; }
        [DataMember(Name = "order")]
        public List<OrderType> Order { get; set; }
    }
}
