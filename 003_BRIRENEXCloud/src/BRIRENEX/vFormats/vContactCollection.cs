/*
 * Collection of vContact components: the base gets a factory for empty contacts, and Add creates
 * one, stores it and returns it for the caller to fill.
 */
using System.Collections.Generic;
using BRIRENEX.Common;

namespace BRIRENEX.vFormats
{
    public class vContactCollection : vComponentCollection<vContact>
    {
        public vContactCollection() : base(() => new vContact())
        {
        }

        public vContact Add()
        {
            vContact result = new vContact();
            this.Add(result);
            return result;
        }      
      
    }
}
