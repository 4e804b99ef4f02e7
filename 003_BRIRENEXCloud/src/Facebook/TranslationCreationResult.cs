/*
 * Data contract whose single member maps the id field onto the inherited Id.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable, DataContract]
	public class TranslationCreationResult : FacebookItemBase
	{
		[DataMember(Name = "id")]
		public override string Id { get; set; }
	}
}
