namespace BRIRENEX.Cloud.LinkedIn
{
    using System;
    using System.Runtime.Serialization;
    /// <summary> Recommendation info class. </summary>
    /// <remarks>
    /// http://developer.linkedin.com/documents/endorsements-api
    /// <para>	http://developer.linkedin.com/documents/recommendations-api </para></remarks>
    [DataContract,System.Serializable]
    public class Recommendation : LinkedinItemBase
    {
        #region Properties

        /*! \brief	Canonical identifier of the touch */

        [DataMember(Name = "id")]
        public string Id { get; set; }


        /*! \brief	The type of recommendation. The current recommendation type is [[]]. */

        [DataMember(Name = "recommendation-type")]
        public string RecommendationType { get; set; }


        /*! \brief	The full text of the recommendation. */

        [DataMember(Name = "recommendationText")]
        public string RecommendationText { get; set; }

        /*! \brief	An array of recommender (person) objects, which contain information about the person that made the recommendation. */

        [DataMember(Name = "recommender")]
        public PersonBaseCollection Recommender { get; set; }



        #endregion Properties
    }

    [CollectionDataContract]
    public class RecommendationCollection : LinkedinCollectionBase<Recommendation> { }
}
