/*
 * Implements the CardDAV counterpart of CalDav. On open it finds the principal, reads the address
 * book home set into a new CardDavInfo, lists collections through CardCollection, and loads their
 * cards with either Sync or a plain Refresh, depending on ForceSynchronize. Items is a flat copy
 * of the cards of every collection, rebuilt after each refresh. CalDavInfo parses the principal's
 * PROPFIND reply for CalDav into the inbox, outbox, user address and calendar home paths that
 * CalDav's later requests use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Dav
{
    [ToolboxBitmap(typeof (CardDav))]
    [DesignTimeVisible(true)]
    public class CardDav : DavBase<CardDavItem>, ISynchronizable
    {
        /// <summary>
        /// Close sets this field to null, and the Cards getter recreates it on the next access.
        /// </summary>
        private CardCollection _cards;

        #region Constructor and Clones

        /// <summary>
        /// Declares the same verb set as CalDav; item bodies are vCard text in UTF-8.
        /// </summary>
        public CardDav()
        {
            SupportedHttpMethods = HttpRequestMethods.Get | HttpRequestMethods.Put | HttpRequestMethods.Delete | HttpRequestMethods.MkCol |
                                   HttpRequestMethods.PropFind | HttpRequestMethods.Report;
            _cards = new CardCollection(this);
            _items = new List<CardDavItem>();
            DavContentType = "text/vcard; charset=utf-8";
        }

        #endregion

        #region Overrides of DavBase<CardDavItem>

        /// <summary>
        /// Points Url back at the service's start address and empties the collection list before
        /// discovery.
        /// </summary>
        protected override void Reset()
        {
            Url = UrlAddress;
            Cards.Clear();
        }

        public new string UrlAddress
        {
            // Only the Url provider returns the configured address. The named providers return
            // fixed addresses, and any other value throws ArgumentOutOfRangeException. Because the
            // property is declared with new, base-typed callers read base.UrlAddress.
            get
            {
                switch (DavServiceProvider)
                {
                    case DavServiceProvider.Url:
                        return base.UrlAddress;
                    case DavServiceProvider.Yahoo:
                        return "https://carddav.address.yahoo.com";
                    case DavServiceProvider.Apple:
                        return "https://contacts.icloud.com";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            set { base.UrlAddress = value; }
        }

        #endregion

        #region Public Properties


        /// <summary>
        /// Replaced by a new instance on each LoadHomeSet; null until the first open reaches that
        /// step.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CardDavInfo CardDavInfo { get; set; }

        public new DavServiceProvider DavServiceProvider
        {
            get { return base.DavServiceProvider; }
            set { base.DavServiceProvider = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CardCollection Cards
        {
            get
            {
                // Rebuilds the collection after Close has nulled the field, so this getter never
                // returns null.
                _cards = _cards ?? new CardCollection(this);
                return _cards;
            }
        }

        #endregion

        #region Privates

        /// <summary>
        /// Discards any previous info, builds a fresh CardDavInfo for this component and lets
        /// WithPriority read the home-set reply into it.
        /// </summary>
        protected void DispatchHomeSet(string xmlData)
        {
            CardDavInfo = new CardDavInfo(this);
            CardDavInfo.WithPriority(xmlData);
        }

        /// <summary>
        /// Asks the principal for its display name and addressbook-home-set; PrincipalAddress must
        /// already be loaded.
        /// </summary>
        protected void LoadHomeSet()
        {
            DispatchHomeSet(PropFind(PrincipalAddress,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:propfind xmlns:D=\"DAV:\"><D:prop><D:displayname /><addressbook-home-set xmlns=\"urn:ietf:params:xml:ns:carddav\" /></D:prop></D:propfind>",
                0));
        }

        /// <summary>
        /// Forwards the reply to CardCollection.ContainsSingle, which rebuilds the address book
        /// list.
        /// </summary>
        protected void DispatchCardsList(string xmlData)
        {
            Cards.ContainsSingle(xmlData);
        }

        /// <summary>
        /// Lists the collections at Url, which OpenInit has just set to the principal address. The
        /// body is the same property request CalDav uses for its calendar list.
        /// </summary>
        protected void LoadCardsList()
        {
            DispatchCardsList(PropFind(Url,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:propfind xmlns:D=\"DAV:\"><D:prop><D:getetag /><D:displayname /><D:resourcetype /><supported-calendar-component-set xmlns=\"urn:ietf:params:xml:ns:caldav\" /><supported-address-data xmlns=\"urn:ietf:params:xml:ns:carddav\" /><xmpp-uri xmlns=\"http://calendarserver.org/ns/\" /><calendar-color xmlns=\"http://apple.com/ns/ical/\" /><D:supported-report-set /></D:prop></D:propfind>",
                1));
        }

        /// <summary>
        /// Runs discovery in order: principal address, home set, collection list, then items. With
        /// ForceSynchronize set, Sync runs and keeps Synchronizing true during the refresh;
        /// otherwise a plain Refresh runs. If base.OpenInit returns false, none of these steps run.
        /// </summary>
        protected override bool OpenInit()
        {
            if (base.OpenInit())
            {
                OnBeforeOpen();
                Reset();
                LoadPricipalAddress();
                Url = PrincipalAddress;
                LoadHomeSet();
                LoadCardsList();
                if (ForceSynchronize)
                {
                    Sync();
                }
                else
                {
                    Refresh();
                }
                OnAfterOpen();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds Items from every card collection in order; unlike CalDav, there is no Selected
        /// filter.
        /// </summary>
        protected internal override void FillItems()
        {
            Items.Clear();
            foreach (CardDavCard item in Cards)
            {
                foreach (CardDavItem davCard in item.Items)
                {
                    Items.Add(davCard);
                }
            }
        }

        /// <summary>
        /// Synchronizing is true only while Refresh runs and is cleared in finally, even on
        /// failure.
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
            Cards.SyncToServer();
        }

        public void LoadFromSynchronizer()
        {
        }

        /// <summary>
        /// Passes the current Synchronizing value to every collection, then rebuilds the flat list.
        /// </summary>
        public override void Refresh()
        {
            Cards.Refresh(Synchronizing);
            FillItems();
        }

        #endregion Privates

        public override void Close()
        {
            base.Close();
            // With the field null, the next Cards access builds a new collection; the flat item
            // list is emptied as well.
            _cards = null;
            _items.Clear();
        }
    }

    /// <summary>
    /// Holds the paths discovered from the CalDAV principal and one options object per path.
    /// BaseUri is the owning CalDav, whose DisplayText DispatchInfo sets.
    /// </summary>
    public class CalDavInfo
    {
        internal CalDav BaseUri { get; set; }
        /// <summary>
        /// The options objects start non-null; their setters accept any value, including null.
        /// </summary>
        private CalDavOptions _outbox = new CalDavOptions();
        private CalDavOptions _home = new CalDavOptions();
        private CalDavOptions _inbox = new CalDavOptions();
        private CalDavOptions _user = new CalDavOptions();

        public CalDavInfo(CalDav parent)
        {
            BaseUri = parent;
        }

        public bool HaveInbox { get; set; }
        public bool HaveOutbox { get; set; }

        public CalDavOptions OutBoxOptions
        {
            get { return _outbox; }
            set { _outbox = value; }
        }

        public CalDavOptions HomeSetOptions
        {
            get { return _home; }
            set { _home = value; }
        }

        public CalDavOptions InboxBoxOptions
        {
            get { return _inbox; }
            set { _inbox = value; }
        }

        public CalDavOptions UserSetOptions
        {
            get { return _user; }
            set { _user = value; }
        }

        /// <summary>
        /// Each path stays null until DispatchInfo finds the matching href; CalDav.IsSystemFolder
        /// treats null as no match.
        /// </summary>
        public string InboxPath { get; set; }
        public string OutboxPath { get; set; }
        public string HomeSetPath { get; set; }
        public string UserSetPath { get; set; }

        /// <summary>
        /// Walks response, then propstat, then prop by local name. It copies the display name to
        /// the parent and takes the href text of the inbox, outbox, user address set and calendar
        /// home set properties. Other requested properties are ignored. If several href children or
        /// responses occur, the last one wins; properties missing from the reply keep their
        /// previous values, since nothing is cleared first.
        /// </summary>
        public void DispatchInfo(string xmlData)
        {
            // An empty or null reply leaves every path as it was.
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
                                        switch (name)
                                        {
                                            case "displayname":
                                                BaseUri.DisplayText =
                                                    doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                        .ChildNodes[l].InnerText;
                                                break;
                                            case "schedule-inbox-URL":
                                                for (int m = 0;
                                                     m <
                                                     doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                         .ChildNodes[l].ChildNodes.Count;
                                                     m++)
                                                {
                                                    name =
                                                        doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                            .ChildNodes[l].ChildNodes[m].LocalName;
                                                    if (name == "href")
                                                    {
                                                        InboxPath =
                                                            doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                                .ChildNodes[l].ChildNodes[m].InnerText;
                                                    }
                                                }
                                                break;
                                            case "schedule-outbox-URL":
                                                for (int m = 0;
                                                     m <
                                                     doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                         .ChildNodes[l].ChildNodes.Count;
                                                     m++)
                                                {
                                                    name =
                                                        doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                            .ChildNodes[l].ChildNodes[m].LocalName;
                                                    if (name == "href")
                                                    {
                                                        OutboxPath =
                                                            doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                                .ChildNodes[l].ChildNodes[m].InnerText;
                                                    }
                                                }
                                                break;
                                            case "calendar-user-address-set":
                                                for (int m = 0;
                                                     m <
                                                     doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                         .ChildNodes[l].ChildNodes.Count;
                                                     m++)
                                                {
                                                    name =
                                                        doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                            .ChildNodes[l].ChildNodes[m].LocalName;
                                                    if (name == "href")
                                                    {
                                                        UserSetPath =
                                                            doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                                .ChildNodes[l].ChildNodes[m].InnerText;
                                                    }
                                                }
                                                break;
                                            case "calendar-home-set":
                                                for (int m = 0;
                                                     m <
                                                     doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                         .ChildNodes[l].ChildNodes.Count;
                                                     m++)
                                                {
                                                    name =
                                                        doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                            .ChildNodes[l].ChildNodes[m].LocalName;
                                                    if (name == "href")
                                                    {
                                                        HomeSetPath =
                                                            doc.DocumentElement.ChildNodes[i].ChildNodes[j].ChildNodes[k]
                                                                .ChildNodes[l].ChildNodes[m].InnerText;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
