/*
 * Plain result of a share: optional expiry, link text and visibility.
 */
using System;

namespace BRIRENEX.Cloud.Base
{
    public class ShareResult
    {
        public DateTime? Expiry { get; set; }
        public string? Link { get; set; }
        public ShareVisibility Visibility { get; set; }
    }
    }
