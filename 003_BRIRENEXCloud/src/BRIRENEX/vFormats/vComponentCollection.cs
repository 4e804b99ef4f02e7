/*
 * A typed list of child components that can also be driven through the untyped ICloudIterative
 * interface and written as part of its parent. New items come from the factory given at
 * construction, so an item added through the interface is a fully declared component.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// The components of one kind inside a component (the VEVENTs of a VCALENDAR, the VCARDs of a vCard file).
    /// </summary>
    public class vComponentCollection<T> : List<T>, ICloudIterative, IvType, IvStreamWriter
        where T : vComponent
    {
        private readonly Func<T> _create;

        internal vComponentCollection(Func<T> create)
        {
            _create = create;
        }

        internal int Order { get; set; }

        object ICloudIterative.Add()
        {
            // Creates the item with the factory and appends it. It is returned so the caller can
            // fill it in.
            T item = _create();
            Add(item);
            return item;
        }

        void ICloudIterative.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        void ICloudIterative.Clear()
        {
            Clear();
        }

        void ICloudIterative.Remove(object item)
        {
            // The cast throws InvalidCastException for an object that isn't a T. A null passes the
            // cast, and List.Remove then returns false.
            Remove((T)item);
        }

        public void AppendToStringBuilder(StringBuilder sb, vFormatType formatType, int formatVersion)
        {
            // Writes the items in list order, passing on the caller's format type and version. An
            // empty list writes nothing.
            foreach (T item in this)
                item.AppendToStringBuilder(sb, formatType, formatVersion);
        }

        public bool IsComponent()
        {
            return true;
        }

        #region IvType
        bool IvType.Required { get; set; }
        bool IvType.FillIfEmpty { get; set; }
        /// <summary>
        /// Maps IvType.Order onto the internal Order, so the value set by DeclareComponents is seen
        /// through both.
        /// </summary>
        int IvType.Order { get { return Order; } set { Order = value; } }
        /// <summary>
        /// Reports iterative in every case, since the list holds any number of components.
        /// </summary>
        bool IvType.IsIterative { get { return true; } }
        string IvType.Text { get; set; }
        bool IvType.IsMultiLine { get; set; }
        string IvType.PropertyName { get; set; }
        #endregion
    }
}
