/*
 * Implements a CalDAV client component. On open it finds the principal, reads the scheduling and
 * calendar-home paths into CalDavInfo, lists the calendars under the home set, reads the default
 * calendar, and then loads items. CalendarCollection turns the PROPFIND listing into
 * CalDavCalendar objects and keeps only calendar collections. Each calendar refreshes itself with
 * a sync-collection REPORT or a PROPFIND, followed by a calendar-multiget REPORT for items marked
 * inserted or updated on the server. CalDav.Items is a flat copy of the items of selected
 * calendars, rebuilt after each refresh. CalDavInfo's paths must be loaded before the
 * calendar-list and default-calendar requests, because both read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Dav
{
    [ToolboxBitmap(typeof (CalDav))]
    [DesignTimeVisible(true)]
    public class CalDav : DavBase<CalDavItem>, ISynchronizable
    {
        /// <summary>
        /// Close sets this field to null, and the Calendars getter recreates it on the next access.
        /// </summary>
        private CalendarCollection _calendars;
        /// <summary>
        /// Created once in the constructor and never replaced in this class; DispatchInfo refills
        /// its paths on each open.
        /// </summary>
        private CalDavInfo _info;

        #region Constructor and Clones

        /// <summary>
        /// Builds an empty calendar collection, info holder and flat item list, so Items, Calendars
        /// and CalDavInfo can be used before Open.
        /// </summary>
        public CalDav()
        {
            // HTTP verbs this component declares: the WebDAV and CalDAV methods MKCOL, PROPFIND
            // and REPORT in addition to GET, PUT and DELETE.
            SupportedHttpMethods = HttpRequestMethods.Get | HttpRequestMethods.Put | HttpRequestMethods.Delete | HttpRequestMethods.MkCol |
                                   HttpRequestMethods.PropFind | HttpRequestMethods.Report;
            _calendars = new CalendarCollection(this);
            _info = new CalDavInfo(this);
            _items = new List<CalDavItem>();
            // iCalendar media type for item bodies; CardDav sets the vCard type in the same place.
            DavContentType = "text/calendar; charset=utf-8";
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CalendarCollection Calendars
        {
            get
            {
                // Rebuilds the collection after Close has nulled the field, so this getter never
                // returns null.
                _calendars = _calendars ?? new CalendarCollection(this);
                return _calendars;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CalDavInfo CalDavInfo
        {
            get { return _info; }
        }

        /// <summary>
        /// Redeclared with new; it reads and writes the same base value, so base-typed callers see
        /// the same setting.
        /// </summary>
        public new DavServiceProvider DavServiceProvider
        {
            get { return base.DavServiceProvider; }
            set { base.DavServiceProvider = value; }
        }

        #endregion

        #region Privates

        /// <summary>
        /// Sends a PROPFIND to Url, which OpenInit has just set to the principal address. It asks
        /// for the display name, the scheduling inbox and outbox, the user address set and the home
        /// sets, and passes the reply to DispatchInfo. DispatchInfo keeps only the display name and
        /// four of those paths.
        /// </summary>
        protected void LoadCalDavInfo()
        {
            CalDavInfo.DispatchInfo(PropFind(Url,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:propfind xmlns:D=\"DAV:\"><D:prop><D:displayname /><schedule-inbox-URL xmlns=\"urn:ietf:params:xml:ns:caldav\" /><schedule-outbox-URL xmlns=\"urn:ietf:params:xml:ns:caldav\" /><calendar-user-address-set xmlns=\"urn:ietf:params:xml:ns:caldav\" /><default-calendar-URL xmlns=\"http://icewarp.com/ns/\" /><default-tasks-URL xmlns=\"http://icewarp.com/ns/\" /><default-contacts-URL xmlns=\"http://icewarp.com/ns/\" /><calendar-home-set xmlns=\"urn:ietf:params:xml:ns:caldav\" /><addressbook-home-set xmlns=\"urn:ietf:params:xml:ns:carddav\" /></D:prop></D:propfind>",
                0));
        }

        /// <summary>
        /// Lists the collections under CalDavInfo.HomeSetPath and rebuilds Calendars from the
        /// reply. ContainsSingle clears the collection first and keeps only calendar collections
        /// with an OK status. HomeSetPath must already be set by LoadCalDavInfo.
        /// </summary>
        protected void LoadCalendarsList()
        {
            Calendars.ContainsSingle(PropFind(CalDavInfo.HomeSetPath,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:propfind xmlns:D=\"DAV:\"><D:prop><D:getetag /><D:displayname /><D:resourcetype /><supported-calendar-component-set xmlns=\"urn:ietf:params:xml:ns:caldav\" /><supported-address-data xmlns=\"urn:ietf:params:xml:ns:carddav\" /><xmpp-uri xmlns=\"http://calendarserver.org/ns/\" /><calendar-color xmlns=\"http://apple.com/ns/ical/\" /><D:supported-report-set /></D:prop></D:propfind>",
                1));
        }

        /// <summary>
        /// Walks response, then propstat, then prop by local name, ignoring namespaces. Each
        /// schedule-default-calendar-URL element's text becomes Calendars.DefaultFolderReferer.
        /// InnerText joins all nested text, so the value of an href child is what gets stored. If
        /// several responses carry the property, the last one wins; if none do, the previous value
        /// stays.
        /// </summary>
        protected override void DispatchDefaults(string xmlData)
        {
            // An empty or null reply changes nothing, and LoadXml is never called with an empty
            // string.
            if (string.IsNullOrEmpty(xmlData))
            {
                return;
            }
            var doc = new XmlDocument();
            doc.LoadXml(xmlData);
            for (int i = 0; i < doc.DocumentElement.ChildNodes.Count; i++)
            {
                string name = doc.DocumentElement.ChildNodes[i].LocalName;
                if (name == "response")
                {
                    for (int j = 0; j < doc.DocumentElement.ChildNodes[i].ChildNodes.Count; j++)
                    {
                        name = doc.DocumentElement.ChildNodes[i].ChildNodes[j].LocalName;
                        if (name == "propstat")
                        {
                            for (int k = 0; k < doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes.Count; k++)
                            {
                                name = doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].LocalName;
                                if (name == "prop")
                                {
                                    for (int l = 0;
                                         l < doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes.Count;
                                         l++)
                                    {
                                        name =
                                            doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l]
                                                .LocalName;
                                        if (name == "schedule-default-calendar-URL")
                                        {
                                            Calendars.DefaultFolderReferer =
                                                doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes
                                                    [l].InnerText;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the scheduling inbox for its default calendar URL; needs CalDavInfo.InboxPath from
        /// LoadCalDavInfo.
        /// </summary>
        protected void LoadDefaultCalendar()
        {
            DispatchDefaults(PropFind(CalDavInfo.InboxPath,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:propfind xmlns:D=\"DAV:\"><D:prop><schedule-default-calendar-URL xmlns=\"urn:ietf:params:xml:ns:caldav\" /></D:prop></D:propfind>",
                0));
        }

        #endregion

        #region Public member

        //This will be the main or base URL for your calendar services server.
        public new string UrlAddress
        {
            // Only the Url provider returns the configured address. The two named providers return
            // fixed server addresses and ignore it, and any other enum value throws
            // ArgumentOutOfRangeException. Because the property is declared with new, callers
            // reading UrlAddress through a base-typed reference get base.UrlAddress.
            get
            {
                switch (DavServiceProvider)
                {
                    case DavServiceProvider.Url:
                        return base.UrlAddress;
                    case DavServiceProvider.Yahoo:
                        return "https://caldav.calendar.yahoo.com";
                    case DavServiceProvider.Apple:
                        return "https://caldav.icloud.com";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // The setter always stores into the base property, even though the getter ignores that
            // value for the named providers.
            set { base.UrlAddress = value; }
        }

        /// <summary>
        /// Points Url back at the service's start address and drops every known calendar, so each
        /// open rediscovers from an empty list.
        /// </summary>
        protected override void Reset()
        {
            Url = UrlAddress;
            Calendars.Clear();
        }

        /// <summary>
        /// Runs discovery in a fixed order: principal address, CalDavInfo paths, calendar list,
        /// default calendar, then items. Each step reads state stored by the step before it (Url or
        /// CalDavInfo), so the order must not change. If base.OpenInit returns false, none of these
        /// steps run.
        /// </summary>
        protected override bool OpenInit()
        {
            // Paired with OnEndWork in the finally block, so the end event fires even when a
            // request or a parse throws.
            OnBeginWork();
            try
            {
                if (base.OpenInit())
                {
                    OnBeforeOpen();
                    Reset();
                    LoadPricipalAddress();
                    // LoadCalDavInfo sends its request to this principal address.
                    Url = PrincipalAddress;
                    LoadCalDavInfo();
                    // Url becomes the home set merged onto the principal URL; the calendar-list
                    // request itself passes HomeSetPath directly.
                    Url = MergerPath(Url, CalDavInfo.HomeSetPath);
                    LoadCalendarsList();
                    LoadDefaultCalendar();
                    // Loads calendar items using the current Synchronizing value, then rebuilds
                    // the flat Items list.
                    Refresh();
                    OnAfterOpen();
                    return true;
                }
                return false;
            }
            finally
            {
                OnEndWork();
            }
        }

        /// <summary>
        /// Rebuilds Items from scratch, in collection order, from calendars whose Selected flag is
        /// true. Clearing first keeps items from being duplicated across refreshes.
        /// </summary>
        protected internal override void FillItems()
        {
            Items.Clear();
            foreach (CalDavCalendar item in Calendars)
            {
                if (item.Selected)
                {
                    foreach (CalDavItem davItem in item.Items)
                    {
                        Items.Add(davItem);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps Synchronizing true while Refresh runs, so calendars send their saved sync tokens.
        /// The flag is cleared in finally even if a request fails.
        /// </summary>
        public override void Sync()
        {
            Synchronizing = true;
            try
            {
                Refresh();
            }
            finally
            {
                Synchronizing = false;
            }
        }

        public void SyncToServer()
        {
            Calendars.SyncToServer();
        }

        public void LoadFromSynchronizer()
        {
        }

        /// <summary>
        /// Refreshes every non-system calendar with the current Synchronizing value, then rebuilds
        /// Items. The base Refresh is not called, so Synchronizing is not replaced by
        /// ForceSynchronize here.
        /// </summary>
        public override void Refresh()
        {
            Calendars.Refresh(Synchronizing);
            FillItems();
        }

        #endregion Public member

        /// <summary>
        /// Returns true when the referer equals the inbox, outbox or home-set path, ignoring case.
        /// A null referer or an unset path never matches. Example: referer /u/Inbox/ with InboxPath
        /// /u/inbox/ gives true, so CalendarCollection.Refresh skips that folder.
        /// </summary>
        public bool IsSystemFolder(string referer)
        {
            return referer != null && 
                ((CalDavInfo.InboxPath != null && referer.ToLower() == CalDavInfo.InboxPath.ToLower()) ||
                (CalDavInfo.OutboxPath != null && referer.ToLower() == CalDavInfo.OutboxPath.ToLower()) ||
                (CalDavInfo.HomeSetPath != null && referer.ToLower() == CalDavInfo.HomeSetPath.ToLower()));
        }

        public override void Close()
        {
            base.Close();
            // With the field null, the next Calendars access builds a fresh, empty collection.
            _calendars = null;
            Items.Clear();
        }


        /// <summary>
        /// Removes items in state DeletedInServer from the flat Items list and from each calendar's
        /// own Items, keeping the rest in order. Example: states Inserted, DeletedInServer,
        /// UpdatedInServer leave Inserted and UpdatedInServer in both lists.
        /// </summary>
        public override void CleanUp()
        {
            // Copies the list before clearing it, because the list is refilled while the copy is
            // enumerated.
            var deleted = Items.ToList();
            Items.Clear();
            foreach (CalDavItem davItem in deleted)
            {

                if (davItem.ItemState != ItemState.DeletedInServer)
                {
                    Items.Add(davItem);
                }
            }

            foreach (var folder in Calendars)
            {
                // Same copy-then-refill step for each calendar's own items.
                var deletedItems = folder.Items.ToList();
                folder.Items.Clear();
                foreach (CalDavItem itemse in deletedItems)
                {
                    if (itemse.ItemState != ItemState.DeletedInServer)
                    {
                        folder.Items.Add(itemse);
                    }
                }
            }
        }

    }

    /// <summary>
    /// One calendar collection on the server, identified by its Referer href. Its requests go
    /// through the owning CalDav, reached via Collection.Parent, which must be a CalDav.
    /// </summary>
    public sealed class CalDavCalendar : DavFolder<CalDavItem, CalDavCalendar, vFormats.vCalendar>
    {
        public CalDavCalendar(CloudStorageFolderCollection<CalDavCalendar> parent) : base(parent)
        {
            Options = new CalDavOptions();
            Items = new CalDavItemCollection(this);
            // Points _internalItems at the same collection as Items, so the base class and this
            // class share one item list.
            _internalItems = Items;
        }

        #region Overrides of CloudStorageFolderBase

        public override bool IsSystemFolder
        {
            // Delegates to CalDav.IsSystemFolder with this calendar's Referer.
            get { return (((CalendarCollection)Collection).Parent as CalDav).IsSystemFolder(Referer); }
        }

        /// <summary>
        /// Set by CalendarCollection.ContainsSingle when resourcetype has a child in the CalDAV
        /// namespace; only folders with this set are kept.
        /// </summary>
        public bool IsCalendarFolder { get; set; }

        /// <summary>
        /// Flags OR'ed together from the comp names in supported-calendar-component-set; stays at
        /// its default when the server lists none.
        /// </summary>
        public vComponents SupportedComponents { get; set; }

        /// <summary>
        /// Pushes local state first, then fetches the href and etag list: by a sync-collection
        /// REPORT when SupportSync is true, otherwise by a PROPFIND. Next it fetches the bodies of
        /// items in state InsertedInServer or UpdatedInServer with one multiget REPORT. It pushes
        /// again in finally.
        /// </summary>
        public override void Refresh(bool synchronizing)
        {
            try
            {
                LoadFromSynchronizer();
                SyncToServer();

                if (SupportSync)
                {
                    // The & is the non-short-circuit boolean AND, so DispatchList gets true only
                    // when the server supports sync and this refresh is synchronizing.
                    Items.DispatchList((((CalendarCollection)Collection).Parent as CalDav).Report(Referer, BuildSyncRequest(synchronizing), 1), SupportSync & synchronizing);
                }
                else
                {
                    Items.DispatchList((((CalendarCollection)Collection).Parent as CalDav).PropFind(Referer, BuildSyncRequest(synchronizing), 1), SupportSync & synchronizing);
                }
                // The multiget body is built from item states as DispatchList leaves them, so this
                // call must come after the listing call.
                Items.DispatchListData((((CalendarCollection)Collection).Parent as CalDav).Report(Referer, BuildMultiGetRequest(), 1));
            }

            finally
            {
                // Runs even when a request or a parse above throws.
                SyncToServer();
            }

        }

        /// <summary>
        /// Builds a calendar-multiget body asking for getetag and calendar-data, with one href per
        /// item in state InsertedInServer or UpdatedInServer, in Items order. Example: three items
        /// with only the second updated give one href element. When no item matches, the body holds
        /// only the prop element.
        /// </summary>
        private string BuildMultiGetRequest()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><C:calendar-multiget xmlns:C=\"urn:ietf:params:xml:ns:caldav\"><D:prop xmlns:D=\"DAV:\"><D:getetag /><C:calendar-data /></D:prop>");

            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].ItemState == ItemState.InsertedInServer || Items[i].ItemState == ItemState.UpdatedInServer)
                {
                    sb.Append("<D:href xmlns:D=\"DAV:\">" + Items[i].Referer +
                              "</D:href>");
                }
            }
            sb.Append("</C:calendar-multiget>");
            return sb.ToString();

           
        }

        /// <summary>
        /// Chooses the listing body. Without sync support it is a PROPFIND for getetag and
        /// getcontenttype; otherwise it is a DAV sync-collection request. The saved SyncToken is
        /// sent only on a synchronizing refresh with a non-empty token, and every other case sends
        /// an empty sync-token element, which asks for the whole collection. Example: token abc
        /// with synchronizing false still sends the empty element.
        /// </summary>
        private string BuildSyncRequest(bool synchronizing)
        {
            if (!SupportSync)
            {
                return
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:propfind xmlns:D=\"DAV:\"><D:prop><D:getetag /><D:getcontenttype /></D:prop></D:propfind>";

            }
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?><D:sync-collection xmlns:D=\"DAV:\">");
            if (!string.IsNullOrEmpty(SyncToken) && synchronizing)
            {
                sb.Append("<D:sync-token>" + SyncToken + "</D:sync-token>");
            }
            else
            {
                sb.Append("<D:sync-token />");
            }
            sb.Append("<D:prop><D:getetag /><D:getcontenttype /></D:prop></D:sync-collection>");
            return sb.ToString();
        }
        #endregion
    }

    /// <summary>
    /// Calendar folders of one CalDav component; Parent must be that CalDav, because CalDavCalendar
    /// casts it.
    /// </summary>
    public sealed class CalendarCollection : CloudStorageFolderCollection<CalDavCalendar>
    {
        public CalendarCollection(CloudBase parent) : base(parent)
        {
        }

        #region Overrides of CloudBaseCollection

        public override CalDavCalendar Add(string referer)
        {
            // Returns a new calendar bound to this collection, with the given referer.
            return new CalDavCalendar(this) {Referer = referer};
        }

        #endregion

        #region Overrides of CloudStorageFolderCollection<CalDavCalendar>

        /// <summary>
        /// Replaces the contents with the calendars found in a PROPFIND multistatus reply. Each
        /// response becomes a CalDavCalendar built from its href and its first propstat only:
        /// display name, resourcetype, component set and supported reports. Later propstat blocks
        /// are skipped. Elements are matched by local name, except for the CalDAV namespace test
        /// inside resourcetype and the DAV: report child.
        /// </summary>
        internal override void ContainsSingle(string xmlData)
        {
            // Clears before the empty check, so an empty or null reply leaves the collection
            // empty.
            Clear();
            if (string.IsNullOrEmpty(xmlData))
            {
                return;
            }
            var doc = new XmlDocument();
            doc.LoadXml(xmlData);
            for (int i = 0; i < doc.DocumentElement.ChildNodes.Count; i++)
            {
                string name = doc.DocumentElement.ChildNodes[i].LocalName;
                if (name == "response")
                {
                    // Counts propstat blocks in this response; only the first one is read.
                    int ctr = 0;
                    var item = new CalDavCalendar(this);
                    for (int j = 0; j < doc.DocumentElement.ChildNodes[i].ChildNodes.Count; j++)
                    {
                        name = doc.DocumentElement.ChildNodes[i].ChildNodes[j].LocalName;
                        switch (name)
                        {
                            case "href":
                                item.Referer = doc.DocumentElement.ChildNodes[i].ChildNodes[j].InnerText;
                                break;
                            case "propstat":
                                ctr++;
                                for (int k = 0; k < doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes.Count; k++)
                                {
                                    if (ctr == 1)
                                    {
                                        name = doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].LocalName;
                                        switch (name)
                                        {
                                            case "status":
                                                // Status is stored only when this propstat is the
                                                // response's second child node, as when href is the
                                                // first child.
                                                if (j == 1)
                                                {
                                                    item.Status =
                                                        doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                            .InnerText;
                                                }
                                                break;
                                            case "prop":
                                                for (int l = 0;
                                                     l <
                                                     doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes
                                                         .Count;
                                                     l++)
                                                {
                                                    name = doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes
                                                        [l].LocalName;
                                                    switch (name)
                                                    {
                                                        case "displayname":
                                                            item.DisplayText =
                                                                doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes
                                                                    [k].ChildNodes[l].InnerText;
                                                            break;
                                                        case "resourcetype":
                                                            for (int m = 0;
                                                                 m <
                                                                 doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes
                                                                     [k].ChildNodes[l].ChildNodes.Count;
                                                                 m++)
                                                            {
                                                                // Any child in the CalDAV namespace, such as its
                                                                // calendar element, marks the folder as a calendar.
                                                                if (
                                                                    doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes
                                                                        [k].ChildNodes[l].ChildNodes[m].NamespaceURI ==
                                                                    "urn:ietf:params:xml:ns:caldav")
                                                                {
                                                                    item.IsCalendarFolder = true;
                                                                }
                                                            }
                                                            break;
                                                        case "supported-calendar-component-set":
                                                            for (int m = 0;
                                                                 m <
                                                                 doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes
                                                                     [k].ChildNodes[l].ChildNodes.Count;
                                                                 m++)
                                                            {
                                                                // Only comp elements with a name attribute count,
                                                                // and names other than the four handled ones are
                                                                // ignored. Example: VEVENT and VTODO give vEvent |
                                                                // vTodo.
                                                                if (
                                                                    (doc.DocumentElement.ChildNodes[i].ChildNodes[j]
                                                                         .ChildNodes[k].ChildNodes[l].ChildNodes[m]
                                                                         .LocalName == "comp") &&
                                                                    doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes
                                                                        [k].ChildNodes[l].ChildNodes[m].Attributes["name"] !=
                                                                    null)
                                                                {
                                                                    name =
                                                                        doc.DocumentElement.ChildNodes[i].ChildNodes[j]
                                                                            .ChildNodes[k].ChildNodes[l].ChildNodes[m]
                                                                            .Attributes["name"].Value;
                                                                    switch (name)
                                                                    {
                                                                        case "VTODO":
                                                                            item.SupportedComponents |= vComponents.vTodo;
                                                                            break;
                                                                        case "VEVENT":
                                                                            item.SupportedComponents |= vComponents.vEvent;
                                                                            break;
                                                                        case "VPOLL":
                                                                            item.SupportedComponents |= vComponents.vPoll;
                                                                            break;
                                                                        case "VJOURNAL":
                                                                            item.SupportedComponents |= vComponents.vJournal;
                                                                            break;
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        case "supported-report-set":
                                                            for (int m = 0;
                                                                 m <
                                                                 doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes
                                                                     [k].ChildNodes[l].ChildNodes.Count;
                                                                 m++)
                                                            {
                                                                name = doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes
                                                                    [k].ChildNodes[l].ChildNodes[m].LocalName;
                                                                if (name == "supported-report")
                                                                {
                                                                    // Each supported-report is expected to hold a report
                                                                    // child in the DAV: namespace. Every element under
                                                                    // that child is converted by
                                                                    // Tools.StringToCalDavReport and OR'ed into
                                                                    // Options.ReportTypes.
                                                                    for (int n = 0;
                                                                         n <
                                                                         doc.DocumentElement.ChildNodes[i].ChildNodes[j]
                                                                             .ChildNodes[k].ChildNodes[l].ChildNodes[m]["report", "DAV:"].ChildNodes
                                                                             .Count;
                                                                         n++)
                                                                    {
                                                                        item.Options.ReportTypes = item.Options.ReportTypes |
                                                                                                   Tools.StringToCalDavReport(
                                                                                                       doc.DocumentElement.ChildNodes
                                                                                                           [i].ChildNodes[j].ChildNodes
                                                                                                           [k].ChildNodes[l].ChildNodes
                                                                                                           [m]["report", "DAV:"].ChildNodes[n].LocalName);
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

                                break;
                        }
                    }
                    // Keeps a response only when it is marked as a calendar folder and its
                    // CloudStatus is HTTP 200. Collections without a CalDAV-namespace resourcetype
                    // child, such as address books, are dropped.
                    if (item.IsCalendarFolder && item.CloudStatus.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        Add(item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Refreshes each calendar in turn, skipping the inbox, outbox and home set as judged by
        /// IsSystemFolder. An exception from one calendar stops the remaining ones.
        /// </summary>
        public override void Refresh(bool synchronizing)
        {
            foreach (var calendar in this)
            {
                if (!calendar.IsSystemFolder)
                {
                    calendar.Refresh(synchronizing);
                }
            }
        }
    }
}
