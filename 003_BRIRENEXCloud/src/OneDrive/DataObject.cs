/*
 * Generic wrapper for JSON answers whose payload sits under a "data" key.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class DataObject<T>
	{
		[DataMember(Name = "data")]
		public T Data { get; set; }
	}
}
