namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Plain list of Facet items, with all behaviour from its base.
    /// </summary>
    public class FacetCollection : LinkedinCollectionBase<Facet>
    {
    }
}
