using System;
using System.Collections.Generic;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// The parameters of one property value, in the order they are written.
    /// </summary>
    public class vParamCollection : List<vParam>
    {
        /// <summary>
        /// Gets the first parameter of that name, adding an empty one when there is none.
        /// An added parameter has a null Value and is not written until it gets one.
        /// </summary>
        public vParam this[string name]
        {
            get
            {
                foreach (vParam param in this)
                {
                    if (string.Equals(param.Name, name, StringComparison.OrdinalIgnoreCase))
                        return param;
                }
                return Add(name);
            }
        }

        public vParam Add(string name)
        {
            var param = new vParam { Name = name };
            Add(param);
            return param;
        }

        public vParam Add(string name, string value)
        {
            vParam param = Add(name);
            param.Value = value;
            return param;
        }

        /// <summary>
        /// Quotes a parameter value holding a comma, colon or semicolon; a list of URIs
        /// (DELEGATED-FROM="mailto:a","mailto:b") is quoted item by item. TYPE lists are not quoted.
        /// </summary>
        internal static string Quote(string name, string value)
        {
            if (name == "TYPE" || value.IndexOfAny(new[] { ',', ':', ';' }) < 0)
                return value;
            string[] items = value.Split(',');
            if (items.Length > 1 && Array.TrueForAll(items, item => item.Contains(":")))
                return "\"" + string.Join("\",\"", items) + "\"";
            return "\"" + value + "\"";
        }
    }
}
