using System;
using System.Text;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A BEGIN:NAME ... END:NAME block and its properties. A component that carries its own format
    /// (a vCard contact, a vCalendar) reads and writes its values with its own version.
    /// </summary>
    public class vComponent : IvPropertiesOwner, IvStreamWriter
    {
        internal vComponent(string name)
        {
            vProperties = new vSerializer(name);
        }

        internal vSerializer vProperties { get; set; }

        vSerializer IvPropertiesOwner.vProperties
        {
            get { return vProperties; }
            set { vProperties = value; }
        }

        /// <summary>
        /// Declares a property through Activity, the vObject factory.
        /// </summary>
        internal void Declare(string name, vValueType valueType, bool iterative, int order)
        {
            vProperties.Add(name, Activity.ApplyConneg(name, valueType, iterative, false, false, order));
        }

        internal void Declare<TParticipationStatus>(string name, int order)
        {
            vProperties.Add(name, Activity.ApplyConneg<TParticipationStatus>(name, vValueType.vAttendee, true, false, false, order));
        }

        internal void DeclareComponents<T>(string name, Func<T> create, int order) where T : vComponent
        {
            vProperties.Add(name, new vComponentCollection<T>(create) { Order = order });
        }

        internal T GetValue<T>(string name) where T : class
        {
            return (T)vProperties[name].Value;
        }

        public virtual void AppendToStringBuilder(StringBuilder sb, vFormatType formatType, int formatVersion)
        {
            var info = this as IvFormatInfo;
            if (info != null)
            {
                formatType = info.FormatType;
                formatVersion = info.FormatVersion;
            }
            vProperties.AppendToStringBuilder(sb, formatType, formatVersion);
        }

        public bool IsComponent()
        {
            return true;
        }
    }
}
