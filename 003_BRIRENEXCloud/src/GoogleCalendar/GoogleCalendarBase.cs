/*
 * Lets objects built from calendar JSON find the GoogleCalendar that loaded them. They follow
 * Parent links, which GoogleCalendar.AddToSet sets on the top-level result.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleCalendar
{
    public interface IGoogleCalendarComponent
    {
        object Parent { get; set; }

        GoogleCalendar GoogleCalendar { get; }
    }

    [Serializable]
    [DataContractAttribute]
    public abstract class GoogleCalendarItemBase : IGoogleCalendarComponent
    {
        /// <summary>
        /// Reachable from outside only through the explicit interface implementation below.
        /// </summary>
        protected object Parent { get; set; }
        object IGoogleCalendarComponent.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }

        // walk up the tree structure to find the GoogleCalendar object
        protected GoogleCalendar GoogleCalendar
        {
            get
            {
                // Each ancestor that is not a GoogleCalendar is cast to IGoogleCalendarComponent
                // to step up a level, so every link below the GoogleCalendar must implement it.
                // The walk returns null if the chain ends first.
                for (object anObj = Parent; anObj != null; anObj = ((IGoogleCalendarComponent)anObj).Parent)
                {
                    if (anObj is GoogleCalendar)
                    {
                        return (GoogleCalendar)anObj;
                    }
                }
                return null;
            }
        }
        GoogleCalendar IGoogleCalendarComponent.GoogleCalendar
        {
            get
            {
                return GoogleCalendar;
            }
        }
    }
}
