/*
 * Pages through results one window at a time and keeps the loaded items in this collection itself.
 * Each page is fetched from the address stored under CursorObjects["url"], using the LinkedIn
 * component's GetPagingUrl and Get. ResultStart, ResultCount and Total describe the last loaded
 * window, and they must be set together with the url entry before any paging call. Next and Prior
 * replace the items with the adjacent page, and More appends the following page. HaveNext and
 * HavePrior decide whether any request is made.
 */
using System;
using System.Collections.Generic;
using BRIRENEX.Cloud.Base;



namespace BRIRENEX.Cloud.LinkedIn
{
    public class LinkedInCursroredCollection<T> : LinkedinCollectionBase<T>, ICursorSupport where T : LinkedinItemBase
    {


        /// <summary>
        /// Created on first read of CursorObjects and reset by Init; the paging methods read its
        /// "url" entry, and a missing entry raises KeyNotFoundException.
        /// </summary>
        private Dictionary<String, Object> cursorObjects;
        /// <summary>
        /// With CursorPageCountType.Default the size comes from LinkedIn.DefaultPageCount and the
        /// stored value is ignored; otherwise the stored value is used, 20 unless changed.
        /// </summary>
        public int PageSize 
        { 
            get 
            { 
                return (CursorPageCountType == CursorPageCountType.Default) ? LinkedIn.DefaultPageCount : pageSize;
            }
            set
            {
                pageSize = value;
            }
        }
        private int pageSize = 20;

        public CursorPageCountType CursorPageCountType { get; set; }

        public CursorLoadType CursorLoadType { get; set; }

        /// <summary>
        /// Offset, size and total of the loaded window; a null in any of them makes HaveNext false,
        /// and a null ResultStart makes HavePrior false.
        /// </summary>
        public uint? ResultStart { get; set; }

        public uint? ResultCount { get; set; }

        public uint? Total { get; set; }

        /// <summary>
        /// More keeps the current items and appends the next page. It then copies ResultStart,
        /// ResultCount and Total from the response, so the items accumulate while the counters
        /// describe only the newest page.
        /// </summary>
        public Boolean More()
        {
            if (HaveNext())
            {
                CurrentPage++;
                
                // The next offset is ResultStart plus PageSize, e.g. 20 + 20 = 40; ResultStart and
                // Total must be non-null here or Value throws.
                string lnk = this.LinkedIn.GetPagingUrl((string)CursorObjects["url"], (uint)PageSize, (uint)(ResultStart.Value + PageSize), Total.Value);
                LinkedinValues<LinkedInCursroredCollection<T>> rez = JsonComponentUtil.LoadFromJson<LinkedinValues<LinkedInCursroredCollection<T>>>(this.LinkedIn.Get(lnk), this.LinkedIn);
                this.AddRange(rez.Values);
                ResultStart = rez.ResultStart;
                ResultCount = rez.ResultCount;
                Total = rez.Total;
                Parent = Parent;
            }
            return HaveNext();        
        }

        /// <summary>
        /// Next discards the current items and loads the page after them. Unlike More, it computes
        /// ResultStart itself and sets ResultCount to PageSize, even when the returned page is
        /// shorter.
        /// </summary>
        public Boolean Next()
        {
            if (HaveNext())
            {
                CurrentPage++;
                string lnk = this.LinkedIn.GetPagingUrl((string)CursorObjects["url"], (uint)PageSize, (uint)(ResultStart.Value + PageSize), Total.Value);
                LinkedinValues<LinkedInCursroredCollection<T>> rez = JsonComponentUtil.LoadFromJson<LinkedinValues<LinkedInCursroredCollection<T>>>(this.LinkedIn.Get(lnk), this.LinkedIn);
                Clear();
                this.AddRange(rez.Values);
                // From start 20 with PageSize 20 and Total 45 this gives start 40 and count 20, so
                // HaveNext sees 60 >= 45 and reports no further page.
                ResultStart = (uint)(ResultStart.Value + PageSize);
                ResultCount = (uint)PageSize;
                Total = rez.Total;
                Parent = Parent;
            }
            return HaveNext();
        }

        public int CurrentPage
        {
            get;
            set;
        }

        /// <summary>
        /// Prior moves back one page, replacing the items, and returns whether a page exists before
        /// the new one.
        /// </summary>
        public Boolean Prior()
        {
            if (HavePrior())
            {
                CurrentPage--;
                // Done in long so a start below PageSize clamps to 0 instead of wrapping around in
                // uint, e.g. start 10 with PageSize 20 gives 0.
                long start = ((long)ResultStart.Value - PageSize) < 0 ? 0 : ResultStart.Value - PageSize;
                string lnk = LinkedIn.GetPagingUrl((string)CursorObjects["url"], (uint)PageSize, (uint)start, Total.Value);
                LinkedinValues<LinkedInCursroredCollection<T>> rez = JsonComponentUtil.LoadFromJson<LinkedinValues<LinkedInCursroredCollection<T>>>(this.LinkedIn.Get(lnk), this.LinkedIn);
                Clear();
                this.AddRange(rez.Values);
                ResultStart = (uint)start;
                ResultCount = (uint)PageSize;
                Total = rez.Total;
                Parent = Parent;
            }
            return HavePrior();
        }

        /// <summary>
        /// Effectively ResultStart + ResultCount &lt; Total. Start 0, count 20, total 45 gives
        /// true; start 40, count 20 gives 60 &gt;= 45 and false. Lifted nullable comparisons make
        /// both branches false when any value is null.
        /// </summary>
        public Boolean HaveNext()
        {
            return ((ResultStart + ResultCount) >= Total) ? false : ((ResultStart + ResultCount) <= Total);
        }

        /// <summary>
        /// True only when ResultStart is non-null and above zero.
        /// </summary>
        public Boolean HavePrior()
        {
            return ResultStart > 0;
        }

        /// <summary>
        /// The getter replaces a null field with a new empty dictionary, so readers never see null,
        /// even after null is assigned.
        /// </summary>
        public Dictionary<String, Object> CursorObjects
        {
            get
            {
                cursorObjects = cursorObjects == null ? new Dictionary<string, object>() : cursorObjects;
                return cursorObjects;
            }
            set
            {
                cursorObjects = value;
            }
        }

        /// <summary>
        /// Init discards all stored cursor entries, including the url, so paging cannot proceed
        /// until the url is set again.
        /// </summary>
        public override void Init()
        {
            cursorObjects = new Dictionary<string, object>();
        }
    }


}
