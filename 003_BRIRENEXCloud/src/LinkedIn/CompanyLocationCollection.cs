namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Plain list of CompanyLocation items, with all behaviour from its base.
    /// </summary>
    public class CompanyLocationCollection : LinkedinCollectionBase<CompanyLocation>
    {
    }
}
