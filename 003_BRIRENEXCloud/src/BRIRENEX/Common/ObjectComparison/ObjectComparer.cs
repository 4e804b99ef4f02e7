using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BRIRENEX.Common.ObjectComparison
{
    /// <summary>
    /// Compares two objects of the same type property by property.
    /// </summary>
    public static class ObjectComparer
    {
        /// <summary>
        /// Names of the public readable properties whose values differ. Strings and value types
        /// compare with Equals, collections item by item, other objects by their own properties.
        /// </summary>
        public static List<string> GetPropertyDifferencesList(object first, object second)
        {
            var differences = new List<string>();
            foreach (PropertyInfo property in first.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                if (!ValuesEqual(property.GetValue(first, null), property.GetValue(second, null)))
                {
                    differences.Add(property.Name);
                }
            }
            return differences;
        }

        private static bool ValuesEqual(object first, object second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            if (first is string || first.GetType().IsValueType)
            {
                return first.Equals(second);
            }
            if (first is IEnumerable && second is IEnumerable)
            {
                var firstItems = ((IEnumerable)first).Cast<object>().ToList();
                var secondItems = ((IEnumerable)second).Cast<object>().ToList();
                return firstItems.Count == secondItems.Count && firstItems.Zip(secondItems, ValuesEqual).All(equal => equal);
            }
            return first.GetType() == second.GetType() && GetPropertyDifferencesList(first, second).Count == 0;
        }
    }
}
