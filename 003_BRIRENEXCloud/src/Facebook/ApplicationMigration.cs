  
  /*
   * Item type on the Facebook item base that adds no members of its own.
   */
  namespace BRIRENEX.Cloud.Facebook
  {
    public class ApplicationMigration : FacebookItemBase
    {
      
    }
}
