/*
 * Builds the ordered list of OAuth init parameters. Order matters, because OAuth keeps the first
 * parameter for each key and skips later duplicates.
 */
using System.Collections.Generic;

namespace BRIRENEX.Cloud.Authentication
{
    /// <summary>
    /// Implements a collection of OAuthInitParam objects.
    /// </summary>
    public class OAuthInitParamCollection : List<OAuthInitParam>
    {
        public OAuthInitParam Add(string key, string scope, string value, OAuthRequestSteps step)
        {
            // Both Content and QueryString are set, so RequestAuthentication puts these parameters
            // in the query string, never in the body.
            OAuthInitParam param = new OAuthInitParam(key, scope, value, step,
                OAuthRenderLocation.Content | OAuthRenderLocation.QueryString, UrlEncodingType.Auto);
            base.Add(param);
            return param;
        }

        #region Insertion/deletion operations for indexes and objects

        /// <summary>
        /// Adds an OAuthInitParam to the list.
        /// </summary>
        public void Add(string key, OAuthInitParam item)
        {
            // The key argument overwrites the item's own Key before the item is added.
            item.Key = key;
            base.Add(item);
        }
        
        public OAuthInitParam AddHeaderParam(string key, string scope, string value, OAuthRequestSteps step)
        {
            OAuthInitParam param = new OAuthInitParam(key, scope, value, step,
                 OAuthRenderLocation.Header, UrlEncodingType.Auto);
            base.Add(param);
            return param;
        }
        #endregion
    }
}
