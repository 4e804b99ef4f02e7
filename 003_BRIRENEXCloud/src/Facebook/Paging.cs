/*
 * Data contract carrying the "previous" and "next" members of a response as plain strings, with no
 * parsing.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable, DataContract]
	public class Paging
	{
		[DataMember(Name = "previous")]
		public string Previous { get; set; }
		[DataMember(Name = "next")]
		public string Next { get; set; }
	}
}
