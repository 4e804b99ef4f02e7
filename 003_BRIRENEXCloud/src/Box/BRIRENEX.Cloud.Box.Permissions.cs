/*
 * Actions the current user may take on a Box item or shared link, as reported by the server. Each
 * flag is nullable, so null means the response did not mention that action, which is not the same
 * as an explicit false.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public class Permissions : BoxItembase
    {
        #region Properties
        [DataMember(Name = "can_download")]
        public bool? CanDownload { get; set; }

        [DataMember(Name = "can_preview")]
        public bool? CanPreview { get; set; }

        [DataMember(Name = "can_upload")]
        public bool? CanUpload { get; set; }

        [DataMember(Name = "can_rename")]
        public bool? CanRename { get; set; }

        [DataMember(Name = "can_delete")]
        public bool? CanDelete { get; set; }

        [DataMember(Name = "can_share")]
        public bool? CanShare { get; set; }

        [DataMember(Name = "can_invite_collaborator")]
        public bool? CanInviteCollaborator { get; set; }

        [DataMember(Name = "can_set_share_access")]
        public bool? CanSetShareAccess { get; set; }

        #endregion

    }
}
