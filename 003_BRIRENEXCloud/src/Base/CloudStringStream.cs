using System.IO;
using System.Text;

namespace BRIRENEX.Cloud.Base
{
    /// <summary>
    /// A memory stream that also reads and writes its whole content as UTF-8 text.
    /// </summary>
    public class CloudStringStream : MemoryStream
    {
        public string StringData
        {
            get { return Encoding.UTF8.GetString(ToArray()); }
            set
            {
                SetLength(0);
                if (value != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(value);
                    Write(bytes, 0, bytes.Length);
                }
                Position = 0;
            }
        }
    }
}
