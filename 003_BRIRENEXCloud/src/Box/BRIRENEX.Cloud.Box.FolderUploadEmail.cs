/*
 * The upload e-mail address of a Box folder with its access level, which is kept as text and
 * exposed as SharedLinkAccess.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public class FolderUploadEmail : BoxItembase
    {
        #region Properties
        public SharedLinkAccess Access
        {
            get
            {
                var ret = SharedLinkAccess.None;
                if (string.IsNullOrEmpty(AccessString))
                    return ret;
                // Parsing ignores case. A null, empty or unrecognised string gives None rather
                // than whatever TryParse leaves behind on failure.
                if (!Enum.TryParse(AccessString, true, out ret)) ret = SharedLinkAccess.None;
                return ret;
            }
            set
            {
                // For example, None is written as "none".
                this.AccessString = value.ToString().ToLower();
            }
        }

        [DataMember(Name = "access")]
        public string AccessString { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }

        #endregion
    }
}
