/*
 * Query-building enums: comparison operators, And/Or/None joins and sort direction, each numbered
 * from zero.
 */
namespace BRIRENEX.Cloud.MyCloudData.Entities.Enumerations {
	public enum ComparisonOperator { Equal, NotEqual, Like, Greater, GreaterOrEqual, Less, LessOrEqual, StartsWith, EndsWith, Null, NotNull }
	public enum LogicalOperator { And, Or, None }
	public enum SortOrder { Ascending, Descending }
}
