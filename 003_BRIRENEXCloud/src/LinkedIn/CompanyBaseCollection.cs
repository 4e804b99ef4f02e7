namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Plain list of CompanyBase items, with all behaviour from its base.
    /// </summary>
    public class CompanyBaseCollection : LinkedinCollectionBase<CompanyBase>
    {
    }
}
