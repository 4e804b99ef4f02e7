/*
 * Folder entry: a FileObject plus a nullable item count read from the "count" key.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class Folder : FileObject
	{
		[DataMember(Name = "count")]
		public int? Count
		{
			get;
			set;
		}
	}
}
