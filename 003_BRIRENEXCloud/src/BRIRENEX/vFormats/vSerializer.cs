/*
 * Keeps a component's entries twice: in insertion order in _properties for writing, and in a
 * case-insensitive map for lookup. The indexer creates a missing entry on first access. Writing
 * sorts entries by their Order, and LINQ OrderBy is stable, so entries with equal Order keep their
 * insertion order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// The property table of one component: reads through AXUtilities, writes BEGIN, the properties by Order, END.
    /// </summary>
    internal class vSerializer
    {
        /// <summary>
        /// Properties met in the text but not declared by the component are kept as text, after the declared ones.
        /// </summary>
        private const int UnknownOrder = 500;

        private readonly List<vProeprty> _properties = new List<vProeprty>();
        private readonly Dictionary<string, vProeprty> _byName = new Dictionary<string, vProeprty>(StringComparer.OrdinalIgnoreCase);

        public vSerializer(string componentName)
        {
            if (componentName != null)
            {
                vComponentBegin = "BEGIN:" + componentName;
                vComponentEnd = "END:" + componentName;
            }
        }

        public string vComponentBegin { get; private set; }

        public string vComponentEnd { get; private set; }

        public vProeprty this[string propertyOrComponentName]
        {
            get
            {
                vProeprty property;
                if (!_byName.TryGetValue(propertyOrComponentName, out property))
                    property = Add(propertyOrComponentName, Activity.ApplyConneg(propertyOrComponentName, vValueType.xProp, true, false, false, UnknownOrder));
                return property;
            }
        }

        public vProeprty Add(string name, object value)
        {
            var property = new vProeprty(name, value);
            _properties.Add(property);
            // A second Add of the same name replaces only the map entry. Both entries stay in
            // _properties and both are written.
            _byName[name] = property;
            return property;
        }

        public void AppendToStringBuilder(StringBuilder sb, vFormatType formatType, int formatVersion)
        {
            if (vComponentBegin != null)
                sb.AppendLine(vComponentBegin);
            // Every Value must implement IvType and IvStreamWriter, or these casts throw
            // InvalidCastException.
            foreach (vProeprty property in _properties.OrderBy(p => ((IvType)p.Value).Order))
            {
                var writer = (IvStreamWriter)property.Value;
                // Components write their own block straight into sb. A value line is built apart
                // so that FoldLines can fold it.
                if (writer.IsComponent())
                {
                    writer.AppendToStringBuilder(sb, formatType, formatVersion);
                    continue;
                }
                var sbTemp = new StringBuilder();
                writer.AppendToStringBuilder(sbTemp, formatType, formatVersion);
                vUtility.FoldLines(sb, sbTemp.ToString());
            }
            if (vComponentEnd != null)
                sb.AppendLine(vComponentEnd);
        }
    }
}
