/*
 * Service item that carries only a name and a description, inheriting the parent link and client
 * lookup from LiveItemBase.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class ResourceProperty : LiveItemBase
	{
		[DataMember(Name = "name")]
		public string Name
		{
			get;
			set;
		}
		[DataMember(Name = "description")]
		public string Description
		{
			get;
			set;
		}
	}
}
