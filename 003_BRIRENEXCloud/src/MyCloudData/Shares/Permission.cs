/*
 * Four share permissions, Create through Delete, numbered 0 to 3.
 */
namespace BRIRENEX.Cloud.MyCloudData.Shares {
    public enum Permission { Create, Read, Update, Delete }
}
