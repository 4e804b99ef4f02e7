  /*
   * Collection type for application accounts, built on the shared collection base.
   */
  namespace BRIRENEX.Cloud.Facebook
  {
    public class ApplicationAccountCollection : FacebookCollectionBase<ApplicationAccount>
    {
      
    }
}
