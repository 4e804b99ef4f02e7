/*
 * Data-contract model of an application's basic record, binding the JSON keys id, name,
 * canvas_name and namespace to string properties by their DataMember names.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable]
	
	[DataContract]
	public class ApplicationBase:FacebookItemBase

	{
		[DataMember(Name="id")]
		public override string Id { get; set; }
		[DataMember(Name="name")]
		public string Name { get; set; }
		[DataMember(Name="canvas_name")]
		public string CanvasName { get; set; }
		[DataMember(Name="namespace")]
		public string Namespace { get; set; }
	}
}
