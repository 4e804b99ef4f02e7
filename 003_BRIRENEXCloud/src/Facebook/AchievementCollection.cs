  /*
   * Collection type for achievements, built on the shared collection base.
   */
  namespace BRIRENEX.Cloud.Facebook
  {
    public class AchievementCollection : FacebookCollectionBase<Achievement>
    {

    }
}
