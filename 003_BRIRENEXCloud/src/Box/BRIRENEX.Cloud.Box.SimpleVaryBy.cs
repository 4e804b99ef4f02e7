/*
 * Request body for creating or changing a shared link. It nests shared_link, then the access
 * level, unshare time and permissions, with download and preview flags.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    using System.Diagnostics.CodeAnalysis;
    [Serializable]
    [DataContract]
    internal sealed class SharedLinkRequest
    {
        private SharedLinkSettings _sharedLink;

        #region Properties
        /// <summary>
        /// The getter creates the settings object on first read, so a caller can write
        /// request.SharedLink.Access without building it first. Any read, including one by a
        /// serializer, leaves it non-null.
        /// </summary>
        [DataMember(Name = "shared_link")]
        public SharedLinkSettings SharedLink { get { return this._sharedLink = this._sharedLink ?? new SharedLinkSettings(); } set { this._sharedLink = value; } }
        #endregion

    }

    [Serializable]
    [DataContract]
    internal sealed class SharedLinkSettings
    {
        private SharedLinkPermissions _permissions;

        #region Properties

        [DataMember(Name = "access")]
        public string Access { get; set; }

        [DataMember(Name = "unshared_at")]
        public string UnsharedAt { get; set; }

        /// <summary>
        /// Created lazily in the same way, so CanDownload and CanPreview can be set straight
        /// through Permissions.
        /// </summary>
        [DataMember(Name = "permissions")]
        public SharedLinkPermissions Permissions { get { return this._permissions = this._permissions ?? new SharedLinkPermissions(); } set { this._permissions = value; } }
        #endregion

    }

    [Serializable]
    [DataContract]
    internal sealed class SharedLinkPermissions
    {
        #region Properties

        [DataMember(Name = "can_download")]
        public bool? CanDownload { get; set; }

        [DataMember(Name = "can_preview")]
        public bool? CanPreview { get; set; }
        #endregion

    }
}
