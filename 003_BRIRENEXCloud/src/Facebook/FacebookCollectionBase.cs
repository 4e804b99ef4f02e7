/*
 * Holds a list of Facebook results and the paging links for it, kept in CursorObjects under the
 * keys "next" and "prior". More appends the next page to the list. Next and Prior replace the list
 * with the adjacent page and move CurrentPage by one. CursorLoadType decides which of these may
 * run. Each step fetches a page through Facebook.GetDataObject and then takes that page's links,
 * so the following call continues from there. SetResults loads a first result set together with
 * its links.
 */
using System;
using System.Collections.Generic;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    public class FacebookCollectionBase<T> : FacebookCollectionNormalBase<T>, ICursorSupport where T : class 
    {
        int PageSize_Mutex = 20;

        public virtual int PageSize
        {
            // A stored size applies only when CursorPageCountType is not UseDefault; for example,
            // setting PageSize to 50 while the type is UseDefault still returns
            // Facebook.DefaultPageCount.
            get { return CursorPageCountType != CursorPageCountType.UseDefault ? PageSize_Mutex : Facebook.DefaultPageCount; }
            set { PageSize_Mutex = value; }
        }

        CursorPageCountType CursorPageCountType_Mutex = CursorPageCountType.UseDefault;
        public virtual CursorPageCountType CursorPageCountType
        {
            get { return CursorPageCountType_Mutex; }
            set { CursorPageCountType_Mutex = value; }
        }

        CursorLoadType CursorLoadType_Mutex = CursorLoadType.UseDefault;

        public virtual CursorLoadType CursorLoadType
        {
            // UseDefault defers to Facebook.LoadType, so the effective type follows that setting
            // unless a value is set here.
            get { return CursorLoadType_Mutex != CursorLoadType.UseDefault ? CursorLoadType_Mutex : Facebook.LoadType; }
            set { CursorLoadType_Mutex = value; }
        }

        Dictionary<string, object> CursorObjects_Mutex = new Dictionary<string, object>();

        public bool HaveNext()
        {
            // A link that is present but null or empty counts as absent; a non-string value under
            // the key throws InvalidCastException on the cast.
            return (CursorObjects.ContainsKey("next") && !string.IsNullOrEmpty((string)CursorObjects["next"]));
        }

        public bool HavePrior()
        {
            return (CursorObjects.ContainsKey("prior") && !string.IsNullOrEmpty((string)CursorObjects["prior"]));
        }

        public virtual bool More()
        {
            if (!(CursorObjects.ContainsKey("next") && !string.IsNullOrEmpty((string)CursorObjects["next"])))
                return false;
            // This check runs after the no-link check, so with no next link More returns false
            // whatever the load type is.
            if (CursorLoadType != CursorLoadType.Continues)
            {
                throw new NotSupportedException("Continues load not supported when CursorLoadtype is not set to Continues");
            }
            var result = Facebook.GetDataObject<FacebookCollectionBase<T>>((string)CursorObjects["next"], null);
            // Links are taken from the fetched page even when it holds no items, so the next call
            // follows that page's links.
            CursorObjects = result.CursorObjects;
            if (result.Count > 0)
            {
                _currentPage++;
                AddRange(result);
                ((ICloudComponent)this).Parent = Parent;
            }
            // Unlike Next, this returns true when no next link remains, meaning the whole chain
            // has been appended.
            return (!CursorObjects.ContainsKey("next") || string.IsNullOrEmpty((string)CursorObjects["next"]));
        }

        public virtual bool Next()
        {
            if (!(CursorObjects.ContainsKey("next") && !string.IsNullOrEmpty((string)CursorObjects["next"])))
                return false;
            if (CursorLoadType != CursorLoadType.Tracable)
            {
                throw new NotSupportedException("Tracable load not supported when CursorLoadtype is not set to Tracable");
            }
            var result = Facebook.GetDataObject<FacebookCollectionBase<T>>((string)CursorObjects["next"], null);
            CursorObjects = result.CursorObjects;
            if (result.Count > 0)
            {
                // In Tracable mode the list holds one page at a time, and CurrentPage counts the
                // pages moved, starting from 0.
                Clear();
                _currentPage++;
                AddRange(result);
                ((ICloudComponent)this).Parent = Parent;
            }
            return (CursorObjects.ContainsKey("next") && !string.IsNullOrEmpty((string)CursorObjects["next"]));
        }

        public virtual bool Prior()
        {
            if (!(CursorObjects.ContainsKey("prior") && !string.IsNullOrEmpty((string)CursorObjects["prior"])))
                return false;
            if (CursorLoadType != CursorLoadType.Tracable)
            {
                throw new NotSupportedException("Tracable load not supported when CursorLoadtype is not set to Tracable");
            }
            var result = Facebook.GetDataObject<FacebookCollectionBase<T>>((string)CursorObjects["prior"], null);
            CursorObjects = result.CursorObjects;
            if (result.Count > 0)
            {
                Clear();
                // CurrentPage drops only when the prior page has items, and it is not clamped at
                // 0.
                _currentPage--;
                AddRange(result);
                ((ICloudComponent)this).Parent = Parent;
            }
            return (CursorObjects.ContainsKey("prior") && !string.IsNullOrEmpty((string)CursorObjects["prior"]));
        }

        public Dictionary<string, object> CursorObjects
        {
            get { return CursorObjects_Mutex; }
            set { CursorObjects_Mutex = value; }
        }

        protected int _currentPage = 0;
        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; }
        }

        public TC SetResults<TC>(TC results, object parent) where TC: FacebookCollectionBase<T>
        {
            Clear();
            CursorObjects = results.CursorObjects;
            LoadedFromServer = true;
            AddRange(results);
            ((ICloudComponent)this).Parent = parent;
            // The double cast returns this collection typed as TC and throws InvalidCastException
            // if this instance is not a TC; CurrentPage is left unchanged.
            return (TC)(object)this;
        }
    }
}
