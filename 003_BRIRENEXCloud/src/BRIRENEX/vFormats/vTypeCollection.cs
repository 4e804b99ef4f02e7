using System.Collections.Generic;
using System.Text;
using BRIRENEX.Cloud;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// Holds a series of values of one vType and writes them to a vCard or iCalendar stream.
    /// </summary>
    /// <typeparam name="TvType"></typeparam>
    public class vTypeCollection<TvType> : List<TvType> , ICloudIterative, IvStreamWriter, IvType 
        where TvType : vTypeBase
    {
        /// <summary>
        /// Gets or sets the value type.
        /// </summary>
        public vValueType ValueType { get; set; }

        /// <summary>
        /// Creates the instances added by the Add method.
        /// </summary>
        protected CloudActivator<TvType> CloudActivator { get; set; }

        public vTypeCollection()
        {
            CloudActivator = new CloudActivator<TvType>();
            ValueType = CloudActivator.GetInstance().ValueType;
        }

        /// <summary>
        /// Creates a new item and adds it to the collection.
        /// </summary>
        /// <returns>A vType</returns>

        #region Cloud Iterative Handlers
        public virtual TvType Add()
        {
            TvType value = CloudActivator.GetInstance();
            base.Add(value);
            value.PropertyName = PropertyName;
            return value;
        }

        void ICloudIterative.RemoveAt(int index)
        {
            base.RemoveAt(index);
        }

        object ICloudIterative.Add()
        {
            return this.Add();
        }

        void ICloudIterative.Clear()
        {
            this.Clear();
        }

        void ICloudIterative.Remove(object item)
        {
            base.Remove((TvType)item);
        }
        #endregion

        #region IvType Required Implementations
        bool IvType.Required { get; set; }
        bool IvType.FillIfEmpty { get; set; }
        int IvType.Order { get; set; }
        bool IvType.IsIterative { get { return true; } }
        string IvType.Text { get; set; }
        bool IvType.IsMultiLine { get; set; }
        #endregion

        public void AppendToStringBuilder(StringBuilder sb, vFormatType formatType, int formatVersion)
        {
            foreach (TvType item in this)
            {
                if (((IvStreamWriter)item).IsComponent())
                {
                    item.AppendToStringBuilder(sb, formatType, formatVersion);
                    continue;
                }
                var sbTemp = new StringBuilder();
                item.AppendToStringBuilder(sbTemp, formatType, formatVersion);
                vUtility.FoldLines(sb, sbTemp.ToString());
            }
        }

        public bool IsComponent()
        {
            return true;
        }

        public string PropertyName { get; set; }
        
    }
}
