/*
 * Declares the Dropbox component interface, which exposes its Dropbox object, and choices for root
 * type and thumbnail format and size.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Dropbox
{
    public interface IDropboxComponent : ICloudComponent
    {
        Dropbox Dropbox { get; }
    }

    public enum DropboxRootType
    {
        SandBox,
        Dropbox
    }

    public enum ThumbnailFormat
    {
        Jpeg,
        Png
    }

    public enum ThumbnailSize
    {
        S32x32,
        S64x64,
        S128x128,
        S640x480,
        S1024x768
    }
}
