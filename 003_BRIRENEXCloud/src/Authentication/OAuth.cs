using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Authentication
{
    [Flags()]
    public enum OAuthRequestSteps
    {
        All = 0,
        GetTokens = 1,
        GetAuthTokens = 2,
        Authentication = 4,
        AuthenticationHeaderRequest = 8
    }

    [Flags()]
    public enum OAuthRenderLocation
    {
        Header = 1,
        QueryString = 2,
        Content = 4,
    }

    public enum OAuthSignatureType
    {
        HMACSHA1,
        PlainText,
        RsaSha1
    }

    public enum OAuthVersion
    {
        V1,
        V2
    }
    public delegate void OAuthHandlerEvent(object sender, string url, ref bool handled);
    public delegate void OAuthEvent(object sender, string url);
}
