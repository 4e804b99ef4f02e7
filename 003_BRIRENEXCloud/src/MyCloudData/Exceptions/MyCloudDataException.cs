using System;

namespace BRIRENEX.Cloud.MyCloudData.Exceptions
{
    /// <summary>
    /// An error answered by the MyCloudData service, with the service's message.
    /// </summary>
    public class MyCloudDataException : Exception
    {
        public MyCloudDataException(string message)
            : base(message)
        {
        }
    }
}
