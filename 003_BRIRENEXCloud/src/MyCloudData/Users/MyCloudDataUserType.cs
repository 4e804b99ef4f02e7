/*
 * UnKnown is -1, so the zero default of this enum is Free.
 */
namespace BRIRENEX.Cloud.MyCloudData.Users {
    public enum MyCloudDataUserType { UnKnown = -1, Free = 0, Subscription = 1, Admin = 2 }
}
