namespace BRIRENEX.Cloud.LinkedIn
{
    using System;
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class VolunteerExperienceCollection : LinkedinCollectionBase<VolunteerExperience> { }

    /// <summary>
    /// Volunteer Opprtunites class for voluteer object
    /// </summary>
    [DataContract,System.Serializable]
    public class VolunteerExperience : LinkedinItemBase
    {
      
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <returns>
        /// The identifier.
        /// </returns>
        [DataMember(Name="id")]
        public string Id {get; set;}

        /// <summary>
        /// Gets or sets the Volunteer Role.
        /// </summary>
        /// <returns>
        /// voluteer role.
        /// </returns>
        [DataMember(Name="role")]
        public String Role {get; set;}


        [DataMember(Name="organization")]
        public IdBase OrganizationName {get; set;}

        [DataMember(Name="cause")]
        public IdBase CauseName {get; set;}



    }

}
