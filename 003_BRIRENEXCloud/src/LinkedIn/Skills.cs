namespace BRIRENEX.Cloud.LinkedIn
{
	using System;
	using System.Runtime.Serialization;
	public class SkillCollection :LinkedinCollectionBase<Skills>{}

	/// <summary>
	/// Holds linkedin Skills data.
	/// </summary>
	[DataContract,System.Serializable]
	public class Skills : LinkedinItemBase
	{
		/// <summary>
		/// Gets or sets the identifier of the linedin user skills
		/// </summary>
		/// <returns>
		/// The identifier.
		/// </returns>
		[DataMember(Name="id")]
		public string Id {get; set;}
		
		/// <summary>
		/// Gets or sets the detail of the user skill.
		/// </summary>
		/// <returns>
		/// The detail.
		/// </returns>
		[DataMember(Name="skill")]
		public IdBase Detail {get; set;}

	
	}
}
