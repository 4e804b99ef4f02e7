/*
 * Declares the Flickr component interface and Flickr option sets; SafetyLevel and ContentType
 * start at 1, so the default value 0 has no name.
 */
using System;

using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Flickr
{
    public interface IFlickrComponent 
    {
        object Parent { get; set; }
        Flickr Flickr { get; }
    }

    public enum SafetyLevel
    {
        Safe = 1,
        Moderate = 2,
        Restricted = 3
    }

    public enum ContentType
    {
        Photo = 1,
        Screenshot = 2,
        Other = 3
    }

    [Flags()]
    public enum Privacy
    {
        Public = 0x1,
        Family = 0x2,
        Friends = 0x4
    }
}
