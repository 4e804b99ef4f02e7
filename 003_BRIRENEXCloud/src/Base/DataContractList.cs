using System.Collections.Generic;

namespace BRIRENEX.Cloud.Base
{
    /// <summary>
    /// A collection of key value pair based items
    /// </summary>
    public class DataContractList : Dictionary<string, object>
    {}
}
