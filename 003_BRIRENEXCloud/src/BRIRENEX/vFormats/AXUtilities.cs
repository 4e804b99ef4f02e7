/*
 * Feeds a vCard or iCalendar stream, one line per PerformClone call, into a tree of vSerializer
 * property sets. The constructor puts the root serializer in focus and at the bottom of a stack.
 * Each nested BEGIN line pushes the focus and moves it to the named component's vProperties, and
 * the matching END line pops back. Any other line is stored in the focused serializer under its
 * property name and decoded with the version held in NullableInt. Dispose decodes whatever value
 * is still current, so it belongs after the last line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BRIRENEX.vFormats;
using BRIRENEX.Cloud;
using BRIRENEX.Common;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// Reads the lines of a vCard or iCalendar stream into the properties of a serializer and its nested components.
    /// </summary>
    internal class AXUtilities : System.IDisposable
    {
        /// <summary>
        /// Built lazily by ValueBuffer; when it is not null, DecodeCurrentValue copies its text
        /// into the current value before decoding and then drops it.
        /// </summary>
        private StringBuilder valueBuffer;

        private StringBuilder ValueBuffer { get { valueBuffer = valueBuffer ?? new StringBuilder(); return valueBuffer; } }
        /// <summary>
        /// Gets and sets the component in focus.
        /// </summary>
        public IvFormatInfo NullableInt { get; set; }
        /// <summary>
        /// Counts the lines read.
        /// </summary>
        public int Creator { get; set; }
        /// <summary>
        /// Kept across calls: only a line whose parsed property name is non-empty replaces it, and
        /// it is reset to empty once a property is stored.
        /// </summary>
        private string CurrentPropertyName { get; set; }
        private vSerializer CurrentSerializer { get; set; }
        private vTypeBase CurrentValue { get; set; }
        private vFormatType FormatType { get; set; }

        private Stack<vSerializer> SerializerStack
        {
            get { return serializerStack; }
        }

        /// <summary>
        /// Does nothing until both a current value and a format-info component exist; FormatVersion
        /// is cast to the vCalendar or vCard version enum according to FormatType, and any other
        /// format type throws ArgumentOutOfRangeException.
        /// </summary>
        private void DecodeCurrentValue()
        {
            if (CurrentValue == null || NullableInt == null)
                return;
            if (valueBuffer != null)
                CurrentValue.Value = valueBuffer.ToString();
            valueBuffer = null;
            switch(NullableInt.FormatType)
            {
                case vFormatType.vCalendar:
                    CurrentValue.Decode((vCalenderVersion)NullableInt.FormatVersion);
                    break;
                case vFormatType.vCard:
                    CurrentValue.Decode((vCardVersion)NullableInt.FormatVersion);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void PerformClone(string line)
        {
            var hea = new vPropertyBase(line);

            if (!string.IsNullOrEmpty(hea.PropertyName))
                CurrentPropertyName = hea.PropertyName;
            Creator++;
            // The first line is not treated as a nested BEGIN when it equals the root's
            // vComponentBegin text, so the root is not pushed twice; it falls through to the
            // BEGIN/END skip below.
            if (Creator != 1 || line != CurrentSerializer.vComponentBegin)
            {
                if (CurrentPropertyName == "BEGIN")
                {
                    SerializerStack.Push(CurrentSerializer); 
                    // hea.Value is the component name after BEGIN; an iterative component gets a
                    // new item per BEGIN, so repeated components each get their own properties.
                    if(((IvType)CurrentSerializer[hea.Value].Value).IsIterative)
                    {
                        var temp = ((ICloudIterative)CurrentSerializer[hea.Value].Value).Add();
                        CurrentSerializer = ((IvPropertiesOwner)temp).vProperties;
                        // Only components implementing IvFormatInfo replace NullableInt; other
                        // nested components keep decoding with the enclosing format and version.
                        if (temp is IvFormatInfo)
                            NullableInt = (IvFormatInfo)temp;
                    }
                    else
                    {
                        if (CurrentSerializer[hea.Value].Value is IvFormatInfo)
                            NullableInt = (IvFormatInfo)CurrentSerializer[hea.Value].Value;
                        CurrentSerializer = ((IvPropertiesOwner) CurrentSerializer[hea.Value].Value).vProperties;
                    }
                    return;
                }
            }
            // END pops only when the whole line equals the focused serializer's vComponentEnd
            // text; with an empty stack the focus becomes null.
            if (CurrentPropertyName == "END" && CurrentSerializer.vComponentEnd == line)
            {
                CurrentSerializer = SerializerStack.Count == 0 ? null : SerializerStack.Pop();
                CurrentValue = null;
                return;
            }
            // A BEGIN or END line that matched neither case above is dropped.
            if (CurrentPropertyName == "BEGIN" || CurrentPropertyName == "END")
            {
                return;
            }

            vProeprty model = CurrentSerializer[CurrentPropertyName];

            // An iterative property gets a new item per line, so repeated properties accumulate
            // instead of overwriting each other.
            if (((IvType)model.Value).IsIterative)
                CurrentValue = (vTypeBase)((ICloudIterative)model.Value).Add();
            else CurrentValue = (vTypeBase)model.Value;

            // Parameters are replaced, not merged, so a reused non-iterative value keeps none from
            // an earlier line.
            CurrentValue.Params.Clear();
            foreach (vParam o in hea.Params)
            {
                CurrentValue.Params.Add(o);
            }
            CurrentValue.Value = hea.Value;
            CurrentPropertyName = "";
            DecodeCurrentValue();
        }

        public AXUtilities(vSerializer serializer)
        { CurrentSerializer = serializer; SerializerStack.Push(serializer);}
        /// <summary>
        /// Field initializers run before the constructor body, so this stack already exists when
        /// the constructor pushes onto it.
        /// </summary>
        private Stack<vSerializer> serializerStack = new Stack<vSerializer>(); 

        public void Dispose()
        {
            DecodeCurrentValue();
        }
    }
}
