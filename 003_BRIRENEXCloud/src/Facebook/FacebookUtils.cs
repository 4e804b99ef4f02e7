/*
 * Declares Facebook option sets, the Facebook component interface and small interfaces for
 * comments and likes; there is no behavior here. Most enums take values from zero in declaration
 * order, so stored numbers depend on that order. EducationStatus and RelationshipStatus are bit
 * flags with explicit values.
 */
using System;

using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    public enum GroupPrivacy
    {
        Open,
        Closed,
        Secret,
        None
    }

    public enum EventPrivacy
    {
        Open,
        Secret,
        Friends,
        None
    }

    public enum CouponType
    {
        InStoryOnly,
        InStoryAndOnline,
        OnlineOnly
    }

    /// <summary>
    /// Alum is 3, the OR of HighSchool and UnderGrad, so a value of 3 reads as Alum and
    /// HasFlag(HighSchool) and HasFlag(UnderGrad) are both true for it.
    /// </summary>
    [Flags()]
    public enum EducationStatus
    {
        HighSchool = 1,
        UnderGrad = 2,
        Alum = 3,
        None = 0
    }

    /// <summary>
    /// Every status except Unknown is its own bit, so Married | Engaged is 12. Unknown is 0, so
    /// HasFlag(Unknown) is true for every value and Unknown must be tested with ==.
    /// </summary>
    [Flags()]
    public enum RelationshipStatus
    {
        Unknown = 0,
        Single = 1,
        InARelationship = 2,
        Married = 4,
        Engaged = 8,
        ItsComplicated = 16,
        InAnOpenRelationship = 32,
        Widowed = 64,
        Separated = 128,
        Divorced = 256,
        InACivilUnion = 512,
        InADomesticPartnership = 1024
    }

    public enum FeedPrivacy
    {
        Everyone,
        AllFriends,
        FriendsOfFriends,
        Custom,
        Self
    }

    public enum OrderStatus
    {
        Placed,
        Settled,
        Disputed,
        Refunded,
        Cancelled,
        None
    }

    public enum PageSettingType
    {
        UsersCanPost,
        UsersCanPostPhotos,
        UsersCanRTagPhotos,
        UsersCanPostVideos
    }


    /// <summary>
    /// Everyone is the only member and also the default value 0.
    /// </summary>
    public enum PostPrivacy
    {
        Everyone
    }

    public enum PostType
    {
        Link,
        Photo,
        Video,
        Other
    }


    /// <summary>
    /// None comes last with value 12, so default(PostStatus) is MobileStatusUpdate rather than
    /// None.
    /// </summary>
    public enum PostStatus
    {
        MobileStatusUpdate,
        CreatedNote,
        AddedPhotos,
        AddedVideo,
        SharedStory,
        CreatedGroup,
        CreatedEvent,
        WallPost,
        AppCreatedStory,
        PublishedStory,
        TaggedInPhoto,
        ApprovedFriend,
        None
    }

    /// <summary>
    /// Values run from Self (0) to Unknown (4), and None and Unknown are separate members.
    /// </summary>
    public enum ActivityPricacy
    {
        Self,
        Everyone,
        AllFriends,
        None,
        Unknown
    }

    /// <summary>
    /// Like the Box and Dropbox interfaces, it extends ICloudComponent and exposes the service
    /// object.
    /// </summary>
    public interface IFacebookComponent : ICloudComponent
    {
        Facebook Facebook { get; }
    }

    public interface ICommentable
    {
        String CreateComment(String message);
        String DeleteComment(String commentId);
    }

    public interface ILikable
    {
        bool Like();
        bool Unlike();
    }

    /// <summary>
    /// Members take values from 0 upward in declaration order: user permissions first, then the
    /// matching friends permissions, then the rest. Inserting a member shifts every later value.
    /// </summary>
    public enum Permissions
    {
        Email,
        PublishActions,
        UserAboutMe,
        UserActionsBooks,
        UserActionsMusic,
        UserActionsNews,
        UserActionsVideo,
        UserActivities,
        UserBirthday,
        UserEducationHistory,
        UserEvents,
        UserFriends, 
        UserGamesActivity,
        UserGroups,
        UserHometown,
        UserInterests,
        UserLikes,
        UserLocation, 
        UserNotes,
        UserPhotos,
        UserQuestions,
        UserRelationshipDetails,
        UserRelationships,
        UserReligionPolitics, 
        UserStatus,
        UserSubscriptions,
        UserVideos,
        UserWebsite,
        UserWorkHistory,
        FriendsAboutMe,
        FriendsActionsBooks, 
        FriendsActionsMusic,
        FriendsActionsNews,
        FriendsActionsVideo,
        FriendsActivities,
        FriendsBirthday,
        FriendsEducationHistory,
        FriendsEvents,
        FriendsGamesActivity,
        FriendsGroups,
        FriendsHometown,
        FriendsInterests,
        FriendsLikes,
        FriendsLocation,
        FriendsNotes,
        FriendsPhotos,
        FriendsQuestions,
        FriendsRelationshipDetails,  
        FriendsRelationships, 
        FriendsReligionPolitics,
        FriendsStatus,
        FriendsSubscriptions,
        FriendsVideos,
        FriendsWebsite,
        FriendsWorkHistory,
        AdsManagement, 
        AdsRead,
        CreateEvent,
        CreateNote,
        ExportStream,
        FriendsOnlinePresence,
        ManageFriendlists,
        ManageNotifications,
        ManagePages,
        PhotoUpload,
        PublishStream,
        ReadFriendlists,
        ReadInsights,
        ReadMailbox,
        ReadPageMailboxes,
        ReadRequests,
        ReadStream,
        RsvpEvent,
        ShareItem,
        Sms,
        StatusUpdate,
        UserOnlinePresence,
        VideoUpload,
        XmppLogin
    }

    public enum PictureSize
    {
        Small,
        Medium,
        Large
    }
}
