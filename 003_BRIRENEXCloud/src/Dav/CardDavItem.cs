/*
 * Holds one contact resource of a CardDAV address book and reads server replies into such items.
 * CardDavItem wraps a vCard and shows the server's display name, or else its contacts' names. On
 * save it refuses an empty vCard and names itself after its first contact. CardDavItemCollection
 * takes the listing reply in DispatchList, which adds, updates or removes items and marks their
 * ItemState. It then takes the multiget reply in DispatchListData, which fills address data only
 * for items already present by href. CardDavCard.Refresh calls them in that order.
 */
using System.Text;
using System.Xml;
using BRIRENEX.Cloud.Base;
using BRIRENEX.vFormats;

namespace BRIRENEX.Cloud.Dav
{
    /// <summary>
    /// Sealed item whose payload is a vCard, kept by the DavItem base in vFormat.
    /// </summary>
    public sealed class CardDavItem : DavItem<vCard, CardDavItem>
    {

        

        /// <summary>
        /// Typed alias for vFormat; both names read and write the same value.
        /// </summary>
        public vCard vCard { get { return vFormat; } set { vFormat = value; } }

        /// <summary>
        /// Every item starts with an empty vCard and a string-backed content stream, so
        /// vCard.Contacts can be read immediately.
        /// </summary>
        public CardDavItem(object parent):base(parent)
        {
                _vFormat = new vCard();
                _contentStream = new CloudStringStream();
             
        }

        /// <summary>
        /// Walks item, CardDavItemCollection, CardDavCard, CardCollection, then that collection's
        /// parent; a link of any other type throws InvalidCastException. The setter changes the
        /// CardCollection's parent, not anything held by this item.
        /// </summary>
        protected internal override CloudBase CloudObject
        {
            get { return (CloudBase)((CardCollection)((CardDavCard)((CardDavItemCollection) Parent).Parent).Collection).Parent; }
            set
            {
                ((CardCollection)((CardDavCard)((CardDavItemCollection)Parent).Parent).Collection).Parent = value;
            }
        }

        /// <summary>
        /// Unlike the calendar item, a non-empty stored display name wins here. Otherwise each
        /// contact contributes its FullName, or FirstName and LastName joined by a space, each
        /// followed by a line break, with a comma before every contact after the first. Contacts
        /// with full name "A" and then first name "B", last name "C" give "A", a newline, ",B C", a
        /// newline. The text is "Empty item" only when there are no contacts.
        /// </summary>
        public override string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(base.DisplayText))
                    return base.DisplayText;
                var s = new StringBuilder();
                foreach (vContact contact in vCard.Contacts)
                {
                    if (s.Length > 0)
                        s.Append(",");
                    if (!string.IsNullOrEmpty(contact.FullName))
                        s.AppendLine(contact.FullName);
                    else s.AppendLine(contact.FirstName + " " + contact.LastName);
                }
                if (s.Length != 0)
                    return s.ToString();

                return "Empty item";
            }
            set
            {
                // Writes the base field, which the getter prefers over contact names while it is
                // non-empty.
                base.DisplayText = value;

            }
        }

        /// <summary>
        /// Throws before the base writes anything when the vCard has no contact. After saving, an
        /// item without a Referer is named after the first contact's Id plus ".vcf", so Id "c7"
        /// gives "c7.vcf". A Referer already set is kept.
        /// </summary>
        protected override void SaveToStream()
        {
            if(vCard.Contacts.Count == 0)
                throw new System.NotSupportedException("Cannot store empty vCard");
            base.SaveToStream();
            if (string.IsNullOrEmpty(Referer))
            {
                
                Referer = vCard.Contacts[0].Id  + ".vcf";
            }
        }

    }

    /// <summary>
    /// Items of one CardDavCard; the parent is cast to CardDavCard when a sync token arrives.
    /// </summary>
    public sealed class CardDavItemCollection : DavItemCollection<CardDavItem, vCard>
    {

        public CardDavItemCollection(object parent):base(parent)
        {

        }

        /// <summary>
        /// Passes no parent. The sync-token case of DispatchList and CardDavItem.CloudObject both
        /// cast the parent, so they need one set before use.
        /// </summary>
        public CardDavItemCollection()
        {

        }

       
        /// <summary>
        /// Creates an item bound to this collection with the given referer; this body does not
        /// insert it.
        /// </summary>
        public override CardDavItem GetNew(string referer)
        {
            return new CardDavItem(this){Referer = referer};
        }

        /// <summary>
        /// Reads the listing reply of a sync-collection REPORT or a PROPFIND. Without
        /// synchronizing, the items are cleared and every listed contact becomes a new
        /// InsertedInServer item. With synchronizing, an href matching an existing item marks it
        /// UpdatedInServer and an unknown href adds an InsertedInServer item. In both modes, a
        /// response status of 404 removes the matched item. These states decide what
        /// BuildMultigetRequest fetches next.
        /// </summary>
        protected internal override void DispatchList(string xmlData, bool synchronizing)
        {

            // Clearing precedes the empty check, so a non-synchronizing call with no reply leaves
            // no items.
            if (!synchronizing)
                Clear();
            if (string.IsNullOrEmpty(xmlData))
                return;
            var xmlitem = new XmlDocument();
            xmlitem.LoadXml(xmlData);
            for (var j = 0; j < xmlitem.DocumentElement.ChildNodes.Count; j++)
            {
                switch (xmlitem.DocumentElement.ChildNodes[j].LocalName)
                {
                    // Stores the token on the parent card, where BuildListRequest picks it up for
                    // the next synchronizing refresh.
                    case "sync-token":
                        ((CardDavCard) (Parent)).SyncToken = xmlitem.DocumentElement.ChildNodes[j].InnerText;
                        break;
                    case "response":
                        // Reset for every response and set only at its href, so children before
                        // href are skipped.
                        CardDavItem item = null ;
                        for (var l = 0; l < xmlitem.DocumentElement.ChildNodes[j].ChildNodes.Count; l++)
                        {
                            if (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].LocalName == "href")
                            {
                                // An href for which CloudBase.GetFileName returns empty stops the
                                // reading of this response, so it adds no item.
                                if (string.IsNullOrEmpty(CloudBase.GetFileName(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText)))
                                    break;
                                // A response whose own status is 404 names an item deleted on the server.
                                if (CloudBase.SeparateStatus(xmlitem.DocumentElement.ChildNodes[j]["status", "DAV:"]?.InnerText)?.StatusCode == System.Net.HttpStatusCode.NotFound)
                                {
                                    // The item matched by href is handed to Remove, and reading
                                    // this response stops.
                                    Remove((CardDavItem)FindItemByReferer(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText));
                                    break;
                                }
                                // Outside synchronizing, the collection was cleared above, so
                                // every response becomes a new item.
                                if (synchronizing)
                                {
                                    
                                    item = (CardDavItem)FindItemByReferer(xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText);
                                    if (item != null)
                                    {
                                        item.ItemState = ItemState.UpdatedInServer;
                                    }
                                    else
                                    {
                                        // The empty referer is replaced in the same pass, when the
                                        // switch below handles this href.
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
                            // The href child itself also passes through this switch, which copies
                            // its text to Referer.
                            if(item == null) continue;
                            switch (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].LocalName)
                            {

                                
                                case "href":
                                {
                                    item.Referer = xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText;

                                }
                                break;
                                // A status placed directly in the response is stored; a status
                                // inside propstat is not read by this method.
                                case "status":
                                {
                                    item.Status = xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText;
                                }
                                break;
                                case "propstat":
                                    {
                                        // Only prop children of propstat are read, and their
                                        // recognized properties are copied onto the item.
                                        for (var o = 0; o < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes.Count; o++)
                                        {
                                            if (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].LocalName == "prop")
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
                                                                // Empty text gives null; otherwise parsing uses the
                                                                // current culture and throws FormatException on
                                                                // unreadable text.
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
                                                                // Parsed with the invariant culture, independent of
                                                                // machine settings; empty text gives null.
                                                                item.LastModifiedDateTime = string.IsNullOrEmpty(
                                                                    xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l]
                                                                        .ChildNodes[o]
                                                                        .ChildNodes[p].InnerText)
                                                                    ? (System.DateTime?) null
                                                                    : System.Convert.ToDateTime(
                                                                        xmlitem.DocumentElement.
                                                                            ChildNodes[j]
                                                                            .ChildNodes[l]
                                                                            .ChildNodes[o]
                                                                            .ChildNodes[p]
                                                                            .InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                            }
                                                            break;
                                                        case "displayname":
                                                        {
                                                            // A server displayname goes to the base field, which
                                                            // DisplayText prefers over contact names.
                                                            item.DisplayText =
                                                                xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l]
                                                                    .ChildNodes[o].ChildNodes[p].InnerText;
                                                        }
                                                            break;

                                                        case "getcontentlength":
                                                            {
                                                                // Empty text becomes 0; non-numeric text makes
                                                                // Convert.ToInt64 throw.
                                                                item.Size = string.IsNullOrEmpty(
                                                                    xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l]
                                                                        .ChildNodes[o]
                                                                        .ChildNodes[p].InnerText)
                                                                    ? 0
                                                                    : System.Convert.ToInt64(
                                                                        xmlitem.DocumentElement.
                                                                            ChildNodes[j]
                                                                            .ChildNodes[l]
                                                                            .ChildNodes[o]
                                                                            .ChildNodes[p]
                                                                            .InnerText);

                                                            }
                                                            break;


                                                    }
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

        /// <summary>
        /// Reads the addressbook-multiget reply and copies address-data into StringData of items
        /// found by href through the indexer. It neither clears nor adds items, so only hrefs
        /// already in the collection are filled.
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
                        CardDavItem item = null;
                        for (var l = 0; l < xmlitem.DocumentElement.ChildNodes[j].ChildNodes.Count; l++)
                        {
                           
                            switch (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].LocalName)
                            {
                                case "href":
                                    {
                                        // Each href replaces item, so properties apply to the item
                                        // of the nearest preceding href.
                                        item = this[xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].InnerText];
                                    }
                                break;
                                case "propstat":
                                    {
                                        // continue skips this propstat when no item matched the
                                        // href.
                                        if(item == null) 
                                            continue;
                                        for (var o = 0; o < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes.Count; o++)
                                        {
                                            if (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].LocalName == "prop")
                                            {
                                                for (var p = 0; p < xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes.Count; p++)
                                                {
                                                    if (xmlitem.DocumentElement.ChildNodes[j].ChildNodes[l].ChildNodes[o].ChildNodes[p].LocalName == "address-data")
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
    /// Adds no members; CardDavCard fills the inherited ReportTypes from supported-report-set
    /// through this type.
    /// </summary>
    public class CardDavOptions : DavOptions
    {
        
    }
}
