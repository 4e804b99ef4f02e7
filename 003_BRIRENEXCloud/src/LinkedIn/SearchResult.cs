/*
 * Abstract base for search results that page by sending a new request. Each paging call builds a
 * URL from CursorObjects["url"], PageSize and the current window, then deserializes the response
 * as the concrete type T. The new page goes to the subclass's Append, with Clear called first when
 * the page should replace the shown data rather than extend it. ResultCount, Total and ResultStart
 * bind to _count, _total and _start and track the window. Paging is possible only once a url entry
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public abstract class SearchResult<T> : LinkedinItemBase where T : SearchResult<T>
    {
        /// <summary>
        /// Changed by Next and Prior only; More leaves it as it is.
        /// </summary>
        private int currentPage;

        [DataMember(Name = "_count")]
        public virtual uint? ResultCount
        {
            get;
            set;
        }

        [DataMember(Name = "_total")]
        public virtual uint? Total
        {
            get;
            set;
        }

        [DataMember(Name = "_start")]
        public virtual uint? ResultStart
        {
            get;
            set;
        }

        /// <summary>
        /// With CursorPageCountType.Default the size comes from LinkedIn.DefaultPageCount;
        /// otherwise the stored pageSize is used.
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

        private CursorLoadType cursorLoadType;

        public CursorPageCountType CursorPageCountType
        {
            get;
            set;
        }

        public CursorLoadType CursorLoadType
        {
            get
            {
                return cursorLoadType;
            }
            set
            {
                cursorLoadType = value;
            }
        }

        /// <summary>
        /// Created on first read by the getter, so readers never see null; the paging methods need
        /// its "url" entry.
        /// </summary>
        private Dictionary<String, Object> cursorObjects;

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

        public int CurrentPage
        {
            get
            {
                return currentPage;
            }
            set
            {
                currentPage = value;
            }
        }

        public bool More()
        {
            if (HaveNext())
            {
                // The response is deserialized with this result's Parent and merged by the
                // subclass. Afterwards ResultCount is set to PageSize and ResultStart advances by
                // PageSize, e.g. from 0 to 10 with PageSize 10.
                T res = JsonComponentUtil.LoadFromJson<T>(this.LinkedIn.Get(this.LinkedIn.GetPagingUrl((string)this.CursorObjects["url"], (uint)PageSize, ResultStart + (uint)PageSize, Total)), this.Parent);
                this.Append(res);
                Total = res.Total;
                ResultCount = (uint)PageSize;
                ResultStart = ResultStart + (uint)PageSize;
            }
            return this.HaveNext();
        }

        /// <summary>
        /// Append must merge a newly loaded page of the same type into this instance; Clear must
        /// empty whatever Append fills.
        /// </summary>
        public abstract void Append(T value);
        public abstract void Clear();

        public bool Next()
        {
            if (HaveNext())
            {
                T res = JsonComponentUtil.LoadFromJson<T>(this.LinkedIn.Get(this.LinkedIn.GetPagingUrl((string)this.CursorObjects["url"], (uint)PageSize, ResultStart + (uint)PageSize, Total)), this.Parent);
                // Clearing before Append makes Next replace the shown page instead of accumulating
                // pages as More does.
                this.Clear();
                this.Append(res);
                Total = res.Total;
                ResultCount = (uint)PageSize;
                ResultStart = ResultStart + (uint)PageSize;
                CurrentPage = CurrentPage + 1;
            }
            return this.HaveNext();
        }

        public bool Prior()
        {
            if (HavePrior())
            {
                // The uint comparison clamps the previous start at 0, e.g. start 5 with PageSize
                // 10 requests offset 0 instead of wrapping around.
                T res = JsonComponentUtil.LoadFromJson<T>(this.LinkedIn.Get(this.LinkedIn.GetPagingUrl((string)this.CursorObjects["url"], (uint)PageSize, ResultStart < (uint)PageSize ? (uint)0 : ResultStart - (uint)PageSize, Total)), this.Parent);
                this.Clear();
                this.Append(res);
                Total = res.Total;
                ResultCount = (uint)PageSize;
                ResultStart = ResultStart < (uint)PageSize ? (uint)0 : ResultStart - (uint)PageSize;
                CurrentPage--;
            }
            return this.HavePrior();
        }

        /// <summary>
        /// Without a url entry there is nothing to page. Otherwise this is ResultStart + PageSize
        /// &lt; Total, using PageSize rather than ResultCount. Start 10, size 10, total 25 gives
        /// true; start 20 gives 30 &gt;= 25 and false. A null start or total yields false.
        /// </summary>
        public bool HaveNext()
        {
            if (this.CursorObjects.ContainsKey("url"))
            {
                return ResultStart + PageSize >= Total ? false : ResultStart + PageSize <= Total;
            }
            return false;
        }

        /// <summary>
        /// Requires a url entry and a non-null ResultStart above zero.
        /// </summary>
        public bool HavePrior()
        {
            return CursorObjects.ContainsKey("url") ? ResultStart > 0 : false;
        }

        /// <summary>
        /// Used only when CursorPageCountType is not Default; stays 0 until PageSize is assigned.
        /// </summary>
        private int pageSize;
    }
}
