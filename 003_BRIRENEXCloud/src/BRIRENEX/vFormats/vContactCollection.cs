using System.Collections.Generic;
using BRIRENEX.Common;

namespace BRIRENEX.vFormats
{
    public class vContactCollection : System.Collections.Generic.List<vContact>
    {
        public vContact Add()
        {
            vContact result = new vContact();
            this.Add(result);
            return result;
        }      
      
    }
}
