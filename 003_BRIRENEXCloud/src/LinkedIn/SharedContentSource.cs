using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public sealed class SharedContentSource : LinkedinItemBase
    {
        /// <summary>
        /// Application code and name owned by the user
        /// </summary>
        [DataMember(Name="application")]
        public CodeNName Application
        {
            get;
            set;
        }

        /// <summary>
        /// Service provider code and name the application belongs to
        /// </summary>
        [DataMember(Name="serviceProvider")]
        public CodeNName ServiceProvider
        {
            get;
            set;
        }
    }
}
