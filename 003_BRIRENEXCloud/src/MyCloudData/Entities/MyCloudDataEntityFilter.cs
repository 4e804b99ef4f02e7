/*
 * Describes one condition of an entity query (a field, its data type, a value and two operators)
 * and turns it into the EntityFilterModel sent in a web call. The shorter constructors chain to
 * the full one, defaulting to ComparisonOperator.Equal and LogicalOperator.And. Properties are set
 * only in the constructor, so a filter cannot change after creation. The explicit conversion
 * formats the value through FieldValueConverter.ToClientValue using DataType, then maps each enum
 * to its wire text.
 */
using System;
using BRIRENEX.Cloud.MyCloudData.Entities.Enumerations;
using BRIRENEX.Cloud.MyCloudData.FieldValues;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.Entities;

namespace BRIRENEX.Cloud.MyCloudData.Entities
{
    public class MyCloudDataEntityFilter
    {
        /// <param name="value">IMPORTANT : if you target a Time ou DateTime field you must provide a UTC value</param>
        public MyCloudDataEntityFilter(string fieldName, MyCloudDataFieldDataType dataType, object value)
            : this(fieldName, dataType, value, ComparisonOperator.Equal)
        {
        }

        /// <param name="value">IMPORTANT : if you target a Time ou DateTime field you must provide a UTC value</param>
        public MyCloudDataEntityFilter(string fieldName, MyCloudDataFieldDataType dataType, object value, ComparisonOperator comparisonOperator)
            : this(fieldName, dataType, value, comparisonOperator, LogicalOperator.And)
        {
        }

        /// <param name="value">IMPORTANT : if you target a Time ou DateTime field you must provide a UTC value</param>
        public MyCloudDataEntityFilter(string fieldName, MyCloudDataFieldDataType dataType, object value, ComparisonOperator comparisonOperator, LogicalOperator logicalOperator)
        {
            FieldName = fieldName;
            DataType = dataType;
            Value = value;
            ComparisonOperator = comparisonOperator;
            LogicalOperator = logicalOperator;
        }

        public string FieldName { get; private set; }

        public MyCloudDataFieldDataType DataType { get; private set; }

        public object Value { get; private set; }

        public ComparisonOperator ComparisonOperator { get; private set; }

        public LogicalOperator LogicalOperator { get; private set; }

        /// <summary>
        /// Conversion du client en structure envoyable dans un appel web
        /// </summary>
        public static explicit operator EntityFilterModel(MyCloudDataEntityFilter source)
        {
            // ToClientValue needs DataType to pick the text format. A Date field gives only the
            // year-month-day part, a DateTime field adds the time to milliseconds, and a null
            // Value stays null.
            var destination = new EntityFilterModel
            {
                FieldName = source.FieldName,
                Value = new FieldValueConverter().ToClientValue(source.DataType, source.Value),
            };
            // Each listed enum member maps to exactly one operator string. A value outside them,
            // such as an integer cast to the enum, throws ArgumentOutOfRangeException and no model
            // is returned.
            switch (source.ComparisonOperator)
            {
                case ComparisonOperator.Equal:
                    destination.ComparisonOperator = "=";
                    break;
                case ComparisonOperator.NotEqual:
                    destination.ComparisonOperator = "<>";
                    break;
                case ComparisonOperator.Like:
                    destination.ComparisonOperator = "LIKE";
                    break;
                case ComparisonOperator.Greater:
                    destination.ComparisonOperator = ">";
                    break;
                case ComparisonOperator.GreaterOrEqual:
                    destination.ComparisonOperator = ">=";
                    break;
                case ComparisonOperator.Less:
                    destination.ComparisonOperator = "<";
                    break;
                case ComparisonOperator.LessOrEqual:
                    destination.ComparisonOperator = "<=";
                    break;
                case ComparisonOperator.StartsWith:
                    destination.ComparisonOperator = "STARTSWITH";
                    break;
                case ComparisonOperator.EndsWith:
                    destination.ComparisonOperator = "ENDSWITH";
                    break;
                // Null and NotNull test the field itself, yet the converted Value is still copied
                // into the model as given.
                case ComparisonOperator.Null:
                    destination.ComparisonOperator = "ISNULL";
                    break;
                case ComparisonOperator.NotNull:
                    destination.ComparisonOperator = "ISNOTNULL";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // And and Or set the text and reach the final return. None returns early and leaves
            // destination.LogicalOperator unassigned by this method.
            switch (source.LogicalOperator)
            {
                case LogicalOperator.And:
                    destination.LogicalOperator = "AND";
                    break;
                case LogicalOperator.Or:
                    destination.LogicalOperator = "OR";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
                // Case order does not matter here: None is matched by its value even though it
                // follows the default label.
                case LogicalOperator.None:
                    return destination;
            }
            return destination;
        }
    }
}
