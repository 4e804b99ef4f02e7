using System;
using System.Runtime.Serialization;


namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Tables
{
    /// <summary>
    /// Serializable Class representing a single Table instance
    /// </summary>
    [Serializable]
    [DataContract]
    internal class CreateTableModel
    {

        [DataMember(Name = "tablename", IsRequired = false)]
        public string TableName { get; set; }

    }
}
