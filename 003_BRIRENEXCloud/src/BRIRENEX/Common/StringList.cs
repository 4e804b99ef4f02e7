using System;
using System.Collections.Generic;

namespace BRIRENEX.Common
{
    /// <summary>
    /// A list of strings that can also be read and written as one text: CommaText joins and splits
    /// the items at Delimiter, Text at line breaks. In a data contract it is a JSON string array.
    /// </summary>
    public class StringList : List<string>
    {
        public StringList()
        {
            Delimiter = ',';
        }

        /// <summary>
        /// Creates the list from a text, one item per line.
        /// </summary>
        public StringList(string text) : this()
        {
            Text = text;
        }

        /// <summary>
        /// The character CommaText puts between the items; a comma unless set.
        /// </summary>
        public char Delimiter { get; set; }

        /// <summary>
        /// The items joined by Delimiter; setting it replaces the items (null or empty clears them).
        /// </summary>
        public string CommaText
        {
            get { return string.Join(Delimiter.ToString(), this); }
            set
            {
                Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    AddRange(value.Split(Delimiter));
                }
            }
        }

        /// <summary>
        /// The items as lines; setting it replaces the items (null or empty clears them).
        /// </summary>
        public string Text
        {
            get { return string.Join(Environment.NewLine, this); }
            set
            {
                Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    AddRange(value.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None));
                }
            }
        }
    }
}
