/*
 * Models CardDAV address books and discovers them from server replies.
 * CardCollection.ContainsSingle turns a multistatus reply into CardDavCard objects, keeping only
 * resources whose resourcetype contains addressbook and recording their supported reports.
 * CardDavCard.Refresh sends local changes first. It then lists the book's contents with a
 * sync-collection REPORT or a PROPFIND. Finally it fetches the bodies of new or changed cards with
 * an addressbook-multiget REPORT, which relies on the ItemState marks the listing pass leaves.
 * CardDavInfo reads the principal's display name and address book home set and points the owning
 * CardDav at that home URL.
 */
using System.Text;

using System.Xml;
using BRIRENEX.Cloud.Base;
using BRIRENEX.vFormats;

namespace BRIRENEX.Cloud.Dav
{
    /// <summary>
    /// One address book. Its items hold vCard data, and it reaches the CardDav client through its
    /// CardCollection's parent.
    /// </summary>
    public sealed class CardDavCard: DavFolder<CardDavItem, CardDavCard, vCard>
    {
 
        /// <summary>
        /// Replaces the base Options with a CardDavOptions so the typed Options property can cast
        /// it, and makes a CardDavItemCollection the item list. _internalItems is set to the same
        /// instance, so both names refer to one collection.
        /// </summary>
        public CardDavCard(CloudStorageFolderCollection<CardDavCard> collection) : base(collection)
        {
            base.Options = new CardDavOptions();
            Items = new CardDavItemCollection(this);
            _internalItems = Items;
            
        }

        /// <summary>
        /// The cast holds because the constructor installs a CardDavOptions; it would throw if
        /// base.Options were later replaced with another type.
        /// </summary>
        public CardDavOptions Options { get { return (CardDavOptions) base.Options; } }

        /// <summary>
        /// Set by CardCollection.ContainsSingle when the resourcetype lists addressbook; only cards
        /// with this flag are kept there.
        /// </summary>
        internal bool IsAddressBook { get; set; }

        /// <summary>
        /// Builds the XML body that lists the book. With SupportSync it is a DAV sync-collection
        /// request asking only for ETags. It carries the stored SyncToken when one exists and
        /// useSyncToken is true, and an empty sync-token otherwise, which under the WebDAV sync
        /// standard asks for a full initial listing. Without sync support it is a PROPFIND body
        /// asking for getetag and getcontenttype.
        /// </summary>
        private string BuildListRequest(bool useSyncToken)
        {
            if (SupportSync)
            {
                var list = new StringBuilder();
                list.Append(
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:sync-collection xmlns:D=\"DAV:\">");
                // A first refresh with no stored token, or a non-synchronizing refresh, sends the
                // empty token form instead.
                if (!string.IsNullOrEmpty(SyncToken) & useSyncToken)
                {
                    list.Append("<D:sync-token>" + SyncToken + "</D:sync-token>");
                }
                else
                {
                    list.Append("<D:sync-token />");
                }
                list.Append("<D:prop><D:getetag /></D:prop></D:sync-collection>");

                return list.ToString();
            }
            return
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:propfind xmlns:D=\"DAV:\"><D:prop><D:getetag/><D:getcontenttype /></D:prop></D:propfind>";
        }

        /// <summary>
        /// Builds an addressbook-multiget body asking for ETag and address-data of every item the
        /// listing pass marked UpdatedInServer or InsertedInServer. Items in any other state are
        /// not fetched, and if none qualify the request lists no href. For example, three items of
        /// which one was updated and one inserted yield two href elements.
        /// </summary>
        private string BuildMultigetRequest()
        {
            var list = new StringBuilder();
            list.Append(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><C:addressbook-multiget xmlns:C=\"urn:ietf:params:xml:ns:carddav\"><D:prop xmlns:D=\"DAV:\"><D:getetag /><C:address-data/></D:prop>");

            for (var i = 0; i < Items.Count; i++)
            {
                
                if (Items[i].ItemState == ItemState.UpdatedInServer || Items[i].ItemState == ItemState.InsertedInServer)
                {
                    // Referer is used as the href exactly as it was received in the listing reply.
                    list.Append("<D:href xmlns:D=\"DAV:\">" + Items[i].Referer + "</D:href>");
                }
            }

            list.Append("</C:addressbook-multiget>");
            return list.ToString();
        }

        /// <summary>
        /// Refreshes this address book in a fixed order: load saved state, send local changes, list
        /// server resources, then fetch bodies. The listing must come before the multiget, because
        /// BuildMultigetRequest selects items by the states DispatchList sets. All requests use
        /// depth 1, so only direct members are listed.
        /// </summary>
        public override void Refresh(bool synchronizing)
        {
            try
            {
                LoadFromSynchronizer();
                SyncToServer();
                if (SupportSync)
                {
                    // SupportSync is true in this branch, so the flag passed equals synchronizing.
                    // A non-synchronizing call therefore clears the items and relists them with an
                    // empty sync token.
                    Items.DispatchList(((CardDav)((CardCollection)Collection).Parent).Report(Referer, BuildListRequest(synchronizing), 1), SupportSync & synchronizing);
                   
                }
                else
                {
                    
                   // Without sync support the flag passed is always false, so every refresh clears
                   // the items and rebuilds them from the PROPFIND reply.
                   Items.DispatchList(((CardDav)((CardCollection)Collection).Parent).PropFind(Referer, BuildListRequest(synchronizing), 1), SupportSync & synchronizing);
                    
                }

                // The multiget reply fills StringData of the marked items. It is always sent as a
                // REPORT, even when the listing used PROPFIND.
                Items.DispatchListData(((CardDav)((CardCollection)Collection).Parent).Report(Referer, BuildMultigetRequest(), 1));
            }

            finally
            {
                // SaveToSynchronizer runs even when a request or parse above throws.
                SaveToSynchronizer();
            }
        }


    }
    /// <summary>
    /// Collection of address books under a CloudBase parent, which CardDavCard casts to CardDav
    /// when sending requests.
    /// </summary>
    public sealed class CardCollection : CloudStorageFolderCollection<CardDavCard>
    {
        public CardCollection(CloudBase parent): base(parent)
        {

        }


      
        /// <summary>
        /// Returns a new card tied to this collection with the given referer; this body does not
        /// insert it.
        /// </summary>
        public override CardDavCard Add(string referer)
        {
            return new CardDavCard(this){Referer = referer};
        }

        /// <summary>
        /// Rebuilds the collection from a multistatus reply describing candidate address books.
        /// Every response builds a CardDavCard from its href, status, displayname, resourcetype and
        /// supported reports. The card is added only when its resourcetype contains addressbook, so
        /// other resources are dropped.
        /// </summary>
        internal override void ContainsSingle(string xmlData)
        {
            // The collection is emptied even when xmlData is empty, leaving no address books.
            Clear();
            if (string.IsNullOrEmpty(xmlData))
                return;
            var xmlitem = new XmlDocument();
            xmlitem.LoadXml(xmlData);
            for (var j = 0; j < xmlitem.DocumentElement.ChildNodes.Count; j++)
            {
                switch (xmlitem.DocumentElement.ChildNodes[j].LocalName)
                {
                    case "response":
                        // A card is created for every response before its contents are known, and
                        // is discarded unless it turns out to be an address book.
                        var book = new CardDavCard(this);
                        for (var l = 0; l < xmlitem.DocumentElement.ChildNodes[j].ChildNodes.Count; l++)
                        {
                            switch (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].LocalName)
                            {

                                
                                case "href":
                                {
                                    book.Referer =  xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText;

                                }
                                    break;
                                case "propstat":
                                    {
                                        for (var o = 0; o < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes.Count;o++ )
                                        {
                                            switch (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].LocalName)
                                            {
                                                case "status":
                                                {
                                                    // With several propstat blocks, the last status read
                                                    // is kept.
                                                    book.Status = xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].InnerText;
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

                                                                case "displayname":
                                                                    {
                                                                        book.DisplayText = xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].InnerText;
                                                                    }
                                                                    break;

                                                                case "resourcetype":
                                                                    {
                                                                        for (var q = 0; q < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].ChildNodes.Count; q++)
                                                                        {
                                                                            // Matching uses the local name only, so addressbook
                                                                            // is accepted under any namespace prefix.
                                                                            if ( xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].ChildNodes[q].LocalName == "addressbook" )
                                                                            {
                                                                                book.IsAddressBook = true;
                                                                            }
                                                                        }
                                                                    }
                                                                break;
                                                                // Each supported-report holds a DAV report element
                                                                // whose children name the report. Each name is
                                                                // mapped by Tools.StringToCalDavReport and OR-ed
                                                                // into ReportTypes, so the value accumulates across
                                                                // all listed reports rather than keeping only the
                                                                // last.
                                                                case "supported-report-set":
                                                                {
                                                                    for (var q = 0; q < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].ChildNodes.Count; q++)
                                                                    {
                                                                        if (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].ChildNodes[q].LocalName == "supported-report")
                                                                        {
                                                                            for (var m = 0; m < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].ChildNodes[q]["report", "DAV:"].ChildNodes.Count; m++)
                                                                            {
                                                                                
                                                                                    book.Options.ReportTypes |=
                                                                                        Tools.StringToCalDavReport(
                                                                                            xmlitem.DocumentElement.
                                                                                                ChildNodes[j].ChildNodes
                                                                                                    [l].ChildNodes[o].
                                                                                                    ChildNodes[p]
                                                                                                    .ChildNodes[q]["report", "DAV:"]
                                                                                                    .ChildNodes[m].
                                                                                                    LocalName);
                                                                                
                                                                            }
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

                                    }
                                break;
                                    
                            }
                        }
                        // Only flagged cards reach the collection; others are dropped along with
                        // their parsed properties.
                        if (book.IsAddressBook)
                            Add(book);
                        break;
                }
            }
        }

        /// <summary>
        /// Refreshes every address book in turn; an exception from one card ends the loop before
        /// the later cards.
        /// </summary>
        public override void Refresh(bool synchronizing)
        {
            foreach (var card in this)
            {
                card.Refresh(synchronizing);
            }
        }
    }

    /// <summary>
    /// Holds what is learned about the CardDAV principal and writes parts of it back onto the
    /// owning CardDav.
    /// </summary>
    public sealed class CardDavInfo
    {
       
        public CardDavInfo(CardDav parent)
        {
            Owner = parent;
        }

        public string AddressBookHomeSet { get; set; }

        internal CardDav Owner { get; set; }

        /// <summary>
        /// Reads a PROPFIND multistatus about the principal. displayname is copied to
        /// Owner.DisplayText. Each href inside addressbook-home-set is stored in AddressBookHomeSet
        /// and set as Owner.Url, so with several hrefs the last one wins. An empty reply changes
        /// nothing.
        /// </summary>
        internal void WithPriority(string xmlData)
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
                        for (var l = 0; l < xmlitem.DocumentElement.ChildNodes[j].ChildNodes.Count; l++)
                        {
                            switch (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].LocalName)
                            {

                                // The response's own href is matched here but not used.
                                case "href":
                                    {
                                        
                                    }
                                break;
                                case "propstat":
                                    {
                                        for (var o = 0; o < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes.Count; o++)
                                        {
                                            switch (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].LocalName)
                                            {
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

                                                                case "displayname":
                                                                {

                                                                    Owner.DisplayText =
                                                                        xmlitem.DocumentElement.ChildNodes[j]. 
                                                                            ChildNodes[l].ChildNodes[o].ChildNodes[p].
                                                                            InnerText;
                                                                }
                                                                break;

                                                                case "addressbook-home-set":
                                                                {
                                                                    for (
                                                                        int q = 0;
                                                                        q <
                                                                        xmlitem.DocumentElement.ChildNodes[j].ChildNodes
                                                                            [l].ChildNodes[o].ChildNodes[p].ChildNodes.
                                                                            Count;
                                                                        q++)
                                                                    {
                                                                        if (
                                                                            xmlitem.DocumentElement.ChildNodes[j]
                                                                                .ChildNodes[l].ChildNodes[o]
                                                                                .ChildNodes[p].ChildNodes[q].LocalName ==
                                                                            "href")
                                                                        {
                                                                            AddressBookHomeSet =
                                                                                xmlitem.DocumentElement.ChildNodes[j]
                                                                                    .ChildNodes[l].ChildNodes[o]
                                                                                    .ChildNodes[p].ChildNodes[q].InnerText;
                                                                            // Changes the owner's Url to the home set href
                                                                            // exactly as received, whether relative or absolute.
                                                                            Owner.Url = AddressBookHomeSet;
                                                                            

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

                                    }
                                break;
                                    
                            }
                        }
                        break;
                }
            }
        }
    }


}
