/*
 * Data contract holding the usage_stats and flushed_resources members as string lists; either list
 * stays null when its member is absent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable, DataContract]
	public class StaticResources : FacebookItemBase
	{
		[DataMember(Name = "usage_stats")]
		public List<string> UsageStats { get; set; }
		[DataMember(Name = "flushed_resources")]
		public List<string> FlushedResources { get; set; }
	}
}
