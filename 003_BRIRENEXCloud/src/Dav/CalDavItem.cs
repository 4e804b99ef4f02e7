/*
 * Holds one calendar resource of a CalDAV collection and reads server multistatus replies into
 * such items. CalDavItem wraps a vCalendar, derives its display text from component summaries and,
 * on save, refuses an empty calendar and names itself after its first component.
 * CalDavItemCollection first reads a listing reply through DispatchList, which adds, updates or
 * removes items and tags each with an ItemState. It then reads a data reply through
 * DispatchListData, which fills StringData only for items already in the collection by href, so
 * the listing must be dispatched first. CalDavOptions only forwards option parsing to its base.
 */
using System.Text;
using System.Xml;
using BRIRENEX.Cloud.Base;
using BRIRENEX.vFormats;

namespace BRIRENEX.Cloud.Dav
{
    /// <summary>
    /// Sealed item type whose payload is a vCalendar, kept by the DavItem base in vFormat.
    /// </summary>
    public sealed class CalDavItem:DavItem<vCalendar, CalDavItem>
    {

        /// <summary>
        /// Typed alias for vFormat; reads and writes go straight to the base field, so both names
        /// always refer to the same vCalendar.
        /// </summary>
        public vCalendar vCalendar { get { return vFormat; } set { vFormat = value; } }

        /// <summary>
        /// Every item starts with an empty vCalendar and a string-backed content stream, so
        /// SaveToStream can inspect the component lists right after construction. The parent is
        /// expected to be a CalDavItemCollection, because CloudObject casts it.
        /// </summary>
        public CalDavItem(object parent):base(parent)
        {
            _vFormat = new vCalendar();
            _contentStream = new CloudStringStream();
        }

        /// <summary>
        /// Builds text from the Summary of every event, then every to-do, then every journal,
        /// joined by " , ". For an event "A" and a to-do "B" it returns "A , B". Only when no
        /// summary text results does it fall back to the stored base text, and then to "Empty".
        /// </summary>
        public override string DisplayText
        {
            get
            {
                // Guards against a null assigned through the vCalendar setter.
                if (vFormat == null)
                    return "Empty";
                var vVal = new StringBuilder();
                foreach (var vEvent in vFormat.vEvents)
                {
                    // The separator is added only once something has been written, so the first
                    // summary has no leading comma. A component with an empty Summary still causes
                    // a separator: summaries "A", "", "B" give "A ,  , B".
                    if (vVal.Length > 0)
                        vVal.Append(" , ");

                    vVal.Append(vEvent.Summary);
                }

                foreach (var vTodo in vFormat.vTodos)
                {
                    if (vVal.Length > 0)
                        vVal.Append(" , ");

                    vVal.Append(vTodo.Summary);

                }

                foreach (var vJournal in vFormat.vJournals)
                {
                    if (vVal.Length > 0)
                        vVal.Append(" , ");

                    vVal.Append(vJournal.Summary);
                }

                // Component summaries take priority over a displayname received from the server;
                // the base value is used only when no summary text exists.
                if (!string.IsNullOrEmpty(vVal.ToString()))
                    return vVal.ToString();
                if (!string.IsNullOrEmpty(base.DisplayText))
                    return base.DisplayText;
                return "Empty";
            }
            set
            {
                // The setter writes only the base field, so a value set here shows only while the
                // calendar yields no summary text.
                base.DisplayText = value;

            }
        }


        /// <summary>
        /// Reaches the owning cloud object by walking four links: this item's collection, that
        /// collection's CalDavCalendar, the calendar's CalendarCollection, and that collection's
        /// parent. A link of any other type throws InvalidCastException. The setter rewrites the
        /// CalendarCollection's parent rather than anything held by this item.
        /// </summary>
        protected internal override CloudBase CloudObject
        {
            get { return (CloudBase)((CalendarCollection)((CalDavCalendar)((CalDavItemCollection)Parent).Parent).Collection).Parent; }
            set
            {
                ((CalendarCollection)((CalDavCalendar)((CalDavItemCollection)Parent).Parent).Collection).Parent = value;
            }
        }

        /// <summary>
        /// Refuses a calendar that has no event, to-do, journal or time zone before the base writes
        /// anything. After the base has saved, an item with no Referer is named after the Id of its
        /// first component plus ".ics". The component is chosen in the order event, to-do, journal,
        /// time zone, so an event with Id "x1" gives "x1.ics". A Referer already set is kept.
        /// </summary>
        protected override void  SaveToStream()
        {
            if (vCalendar.vEvents.Count == 0 && vCalendar.vTodos.Count == 0 && vCalendar.vJournals.Count == 0 &&
                vCalendar.vTimeZones.Count == 0)
                throw new System.NotSupportedException("Cannot store empty vCalendar");
            base.SaveToStream();
            if (string.IsNullOrEmpty(Referer))
            {
                var refer = "";
                if (vCalendar.vEvents.Count != 0)
                    refer = vCalendar.vEvents[0].Id ;
                else if (vCalendar.vTodos.Count != 0)
                    refer = vCalendar.vTodos[0].Id ;
                else if (vCalendar.vJournals.Count != 0)
                    refer = vCalendar.vJournals[0].Id;
                else if(vCalendar.vTimeZones.Count != 0)
                    refer = vCalendar.vTimeZones[0].Id ;

                // Because of the throw above, at least one list is non-empty, so one of the
                // branches always assigns a component Id to refer.
                Referer = refer +".ics";
            }
        }

    }

    /// <summary>
    /// Items of one CalDavCalendar; the parent is cast to CalDavCalendar when a sync token arrives.
    /// </summary>
    public sealed class CalDavItemCollection : DavItemCollection<CalDavItem, vCalendar>
    {

        public CalDavItemCollection(object parent): base(parent)
        {

        }

        /// <summary>
        /// Creates an item bound to this collection with the given referer; unlike Add() below,
        /// this body does not insert it.
        /// </summary>
        public override CalDavItem GetNew(string referer)
        {
            return new CalDavItem(this){Referer = referer};
        }

        /// <summary>
        /// Creates an empty item, inserts it and returns it so the caller can fill vCalendar before
        /// saving.
        /// </summary>
        public CalDavItem Add()
        {
            var item = new CalDavItem(this);
            Add(item);
            return item;
        }

        /// <summary>
        /// Reads a WebDAV multistatus reply listing the calendar's resources. Without
        /// synchronizing, the collection is cleared first and every listed resource becomes a new
        /// InsertedInServer item. With synchronizing, an href matching an existing item marks it
        /// UpdatedInServer and an unknown href is added as InsertedInServer. In both modes, a
        /// response whose status is 404 has its matched item removed. When synchronizing, items the
        /// reply does not mention keep their previous state.
        /// </summary>
        protected internal override void DispatchList(string xmlData, bool synchronizing)
        {
            if (!synchronizing)
                Clear();
            // Clearing happens before this check, so an empty reply in non-synchronizing mode
            // leaves the collection empty.
            if (string.IsNullOrEmpty(xmlData))
                return;
            var xmlitem = new XmlDocument();
            xmlitem.LoadXml(xmlData);
            // Only direct children of the root element are examined; elements other than
            // sync-token and response are ignored.
            for (var j = 0; j < xmlitem.DocumentElement.ChildNodes.Count; j++)
            {
                switch (xmlitem.DocumentElement.ChildNodes[j].LocalName)
                {
                    // A sync-token beside the responses is stored on the parent calendar; the
                    // parent must be a CalDavCalendar or the cast throws.
                    case "sync-token":
                        ((CalDavCalendar) (Parent)).SyncToken = xmlitem.DocumentElement.ChildNodes[j].InnerText;
                        break;
                    case "response":
                        // item is reset for each response and set only when its href is read, so
                        // children appearing before href are skipped by the null check below.
                        CalDavItem item = null ;
                        for (var l = 0; l < xmlitem.DocumentElement.ChildNodes[j].ChildNodes.Count; l++)
                        {
                            if (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].LocalName == "href")
                            {
                                // An href for which CloudBase.GetFileName returns empty ends the
                                // loop over this response's children, so that response produces no
                                // item.
                                if (string.IsNullOrEmpty(CloudBase.GetFileName(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText)))
                                    break;
                                // A response whose own status is 404 names an item deleted on the server.
                                if (CloudBase.SeparateStatus(xmlitem.DocumentElement.ChildNodes[j]["status", "DAV:"]?.InnerText)?.StatusCode == System.Net.HttpStatusCode.NotFound)
                                {
                                    // The item matched by href is handed to Remove, and the loop
                                    // over this response ends.
                                    Remove((CalDavItem)FindItemByReferer(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText));
                                    break;
                                }
                                // Only in synchronizing mode are existing items reused; otherwise
                                // Clear has already emptied the collection, so every response adds
                                // a fresh item.
                                if (synchronizing)
                                {

                                    item = (CalDavItem)FindItemByReferer(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText);
                                    if (item != null)
                                    {
                                        item.ItemState = ItemState.UpdatedInServer;
                                    }
                                    else
                                    {
                                        // AddItem gets an empty referer; the href case of the
                                        // switch below sets Referer on the same pass.
                                        item = AddItem("");
                                        item.ItemState = ItemState.InsertedInServer;
                                    }
                                }
                                else
                                {
                                    item = AddItem("");
                                    item.ItemState = ItemState.InsertedInServer;
                                }
                            }
                            // The href child itself also passes through the switch below, which
                            // copies its text to Referer.
                            if(item == null) continue;
                            switch (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].LocalName)
                            {

                                
                                case "href":
                                {
                                    item.Referer =  xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText;

                                }
                                    break;
                                case "propstat":
                                    {
                                        // Status and properties of each propstat are copied onto
                                        // the item; with several propstat blocks, the last status
                                        // read is kept.
                                        for (var o = 0; o < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes.Count;o++ )
                                        {
                                            switch (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].LocalName)
                                            {
                                                case "status":
                                                {
                                                    item.Status = xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].InnerText;
                                                }
                                                    break;
                                                case "prop":
                                                    {
                                                        for (
                                                            var p = 0;
                                                            p <
                                                            xmlitem.DocumentElement.
                                                                ChildNodes[j].ChildNodes[l].
                                                                ChildNodes[o].
                                                                ChildNodes.Count;
                                                            p++)
                                                        {


                                                            switch (
                                                                xmlitem.DocumentElement.
                                                                    ChildNodes[j].ChildNodes[l].ChildNodes[o]
                                                                    .ChildNodes[p].LocalName)
                                                            {

                                                                case "address-data":
                                                                    {
                                                                        item.StringData = xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].InnerText;

                                                                    }
                                                                    break;

                                                                case "creationdate":
                                                                    {
                                                                        // Empty text leaves CreationDateTime null; otherwise
                                                                        // Convert.ToDateTime parses with the current culture
                                                                        // and throws FormatException on text it cannot read.
                                                                        item.CreationDateTime = string.IsNullOrEmpty(xmlitem.DocumentElement.ChildNodes[j]
                                                                            .ChildNodes[l].ChildNodes[o]
                                                                            .ChildNodes[p].InnerText) ? (System.DateTime?) null : System.Convert.ToDateTime(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].InnerText);

                                                                    }
                                                                    break;
                                                                case "getetag":
                                                                    {
                                                                        item.ETag = xmlitem.DocumentElement.ChildNodes[j]
                                                                            .ChildNodes[l].ChildNodes[o]
                                                                            .ChildNodes[p].InnerText;
                                                                    }
                                                                    break;
                                                                case "getlastmodified":
                                                                    {
                                                                        // Parsed with the invariant culture, so the result
                                                                        // does not depend on the machine's culture settings;
                                                                        // empty text gives null.
                                                                        item.LastModifiedDateTime = string.IsNullOrEmpty(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].InnerText) ? (System.DateTime?)null : System.Convert.ToDateTime(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                    }
                                                                    break;
                                                                case "displayname":
                                                                    {
                                                                        // A server displayname goes into the base field,
                                                                        // which DisplayText shows only when the calendar has
                                                                        // no summaries.
                                                                        item.DisplayText = xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].InnerText;
                                                                    }
                                                                    break;

                                                                case "getcontentlength":
                                                                    {
                                                                        // An empty length becomes 0; any other text must be
                                                                        // an integer string or Convert.ToInt64 throws.
                                                                        item.Size = string.IsNullOrEmpty(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].InnerText)? 0: System.Convert.ToInt64(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].InnerText);

                                                                    }
                                                                    break;


                                                            }
                                                        }
                                                    }
                                                    break;
                                                   

                                            }
                                        }

                                    }
                                break;
                                    
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Second pass of a refresh: reads a reply carrying calendar-data and fills StringData of
        /// items already in the collection, looked up by href through the indexer. It neither
        /// clears nor adds items, so an href the listing pass did not create is ignored.
        /// </summary>
        protected internal override void DispatchListData(string xmlData)
        {
            if (string.IsNullOrEmpty(xmlData))
                return;
            var xmlitem = new XmlDocument();
            xmlitem.LoadXml(xmlData);
            for (var j = 0; j < xmlitem.DocumentElement.ChildNodes.Count; j++)
            {
                switch (xmlitem.DocumentElement.ChildNodes[j].LocalName)
                {
                    case "response":
                        CalDavItem item = null;
                        for (var l = 0; l < xmlitem.DocumentElement.ChildNodes[j].ChildNodes.Count; l++)
                        {
                           
                            switch (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].LocalName)
                            {
                                case "href":
                                    {
                                        // Each href replaces item, so a propstat applies to the
                                        // item named by the nearest preceding href in the same
                                        // response.
                                        item = this[xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText];
                                    }
                                    break;
                                case "propstat":
                                    {
                                        // continue moves on to the next child of the response,
                                        // skipping this propstat when the href matched no item.
                                        if(item == null) 
                                            continue;
                                        for (var o = 0; o < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes.Count; o++)
                                        {
                                            if(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].LocalName == "prop")
                                            {
                                                for (var p = 0; p < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes.Count; p++)
                                                {
                                                    // Only calendar-data is taken; ETag and other
                                                    // properties in this reply are left as DispatchList
                                                    // set them.
                                                    if (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].LocalName == "calendar-data")
                                                        item.StringData = xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].InnerText;
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Option set for CalDAV collections. DispatchDavOptions adds nothing to the base parsing, and
    /// Reportses is only a stored value in this code.
    /// </summary>
    public class CalDavOptions : DavOptions
    {
        public CalDavPermissions Reportses { get; set; }

        public override void DispatchDavOptions(string xmlData)
        {
            base.DispatchDavOptions(xmlData);
        }

    }
}
