namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The schools of a user's education.
	/// </summary>
	public class EducationCollection : FacebookCollectionBase<School>
	{
	}
}
