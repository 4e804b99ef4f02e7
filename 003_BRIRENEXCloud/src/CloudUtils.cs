/*
 * Declares URL encoding choices for parameters and a delegate returning a T from arguments.
 */
using System.Linq.Expressions;
using System.Security.Permissions;

namespace BRIRENEX.Cloud
{
    public enum UrlEncodingType
    {
        Rfc2396,
        Rfc1738,
        NoEncode,
        Auto
    }

    public delegate T ObjectActivator<T>(params object[] args);
}
