/*
 * Internal data contract mapping the id member onto ExternalHttpIp as a string.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable, DataContract]
	internal class VariableSlot
	{
		[DataMember(Name = "id")]
		public string ExternalHttpIp { get; set; }
	}
}
