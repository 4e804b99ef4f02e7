using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A vCard or iCalendar text read from and written to a stream in UTF-8.
    /// </summary>
    public abstract class vFormat : vComponent
    {
        private static readonly Encoding Utf8 = new UTF8Encoding(false);

        protected vFormat(string name) : base(name)
        {
        }

        /// <summary>
        /// Replaces the content with the text read from the stream's current position.
        /// Folded lines are joined; CRLF and LF line ends are both read.
        /// </summary>
        public void LoadFromStream(Stream stream)
        {
            vProperties = ((vFormat)Activator.CreateInstance(GetType())).vProperties;
            string text;
            using (var reader = new StreamReader(stream, Utf8, true, 1024, true))
            {
                text = reader.ReadToEnd();
            }
            text = Regex.Replace(text, "\r?\n[ \t]", "");
            using (var lineReader = new AXUtilities(vProperties))
            {
                lineReader.NullableInt = this as IvFormatInfo;
                foreach (string line in text.Split('\n'))
                {
                    string contentLine = line.TrimEnd('\r');
                    if (contentLine.Length > 0)
                        lineReader.PerformClone(contentLine);
                }
            }
        }

        /// <summary>
        /// Writes the content over the stream (which is emptied first) with CRLF line ends and lines folded at 75 characters,
        /// and leaves the stream at position 0.
        /// </summary>
        public void SaveToStream(Stream stream)
        {
            var info = (IvFormatInfo)this;
            var sb = new StringBuilder();
            AppendToStringBuilder(sb, info.FormatType, info.FormatVersion);
            string text = sb.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n");
            byte[] bytes = Utf8.GetBytes(text);
            stream.SetLength(0);
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0;
        }
    }
}
