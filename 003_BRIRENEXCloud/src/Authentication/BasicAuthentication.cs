using System;
using System.IO;
using System.Text;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Authentication
{
    /// <summary>
    /// HTTP Basic sign-in: the user name and password go with each request.
    /// </summary>
    public class BasicAuthentication : AuthenticationBase
    {
        public BasicAuthentication(CloudBase owner)
            : base(owner)
        {
        }

        public override void RequestAuthentication(String method, ref String url, ref Stream requestStream, Stream responseContent, HttpRequestInfo requestInfo)
        {
            requestInfo.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Username + ":" + Password));
        }
    }
}
