/*
 * The envelope the service wraps its lists in: {"_total", "_start", "_count", "values"}. Its
 * Parent is handed on to the values.
 */
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    public class LinkedinValues<T> : ICloudComponent where T : class, new()
    {
        private object _parent;
        private T values;

        [DataMember(Name = "_total")]
        public uint? Total { get; set; }

        [DataMember(Name = "_start")]
        public uint? ResultStart { get; set; }

        [DataMember(Name = "_count")]
        public uint? ResultCount { get; set; }

        // A reply without "values" (an empty list) gives an empty T.
        [DataMember(Name = "values")]
        public T Values { get { return values = values ?? new T(); } set { values = value; } }

        public object Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                if (Values is ICloudComponent)
                    ((ICloudComponent)Values).Parent = value;
            }
        }
    }
}
