/*
 * Facebook collection typed to ResultObject; all behavior comes from FacebookCollectionBase.
 */
namespace BRIRENEX.Cloud.Facebook
{
	public class InsightCollection : FacebookCollectionBase<ResultObject>
	{
	}
}
