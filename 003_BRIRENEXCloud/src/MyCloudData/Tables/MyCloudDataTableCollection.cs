/*
 * Ordered, indexable list of MyCloudDataTable objects with no added behavior.
 */
using System.Collections.ObjectModel;

namespace BRIRENEX.Cloud.MyCloudData.Tables
{
	public class MyCloudDataTableCollection : Collection<MyCloudDataTable>
	{
	}
}
