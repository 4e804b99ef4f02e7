/*
 * Provides a forward cursor over a JSON string: its methods read the next character, optionally
 * skipping whitespace, read or peek a fixed-length run, step back, and search ahead. All share one
 * position that reads advance and step-backs reduce, never below zero.
 */
using System;

namespace BRIRENEX.Cloud.MyCloudData.Serialization
{
    internal class ManualMapper
    {
        #region Fields

        private readonly string _valueToConvert;

        /// <summary>
        /// Index of the next unread character; ranges from zero to the string's length, where
        /// length means everything has been read.
        /// </summary>
        private int _position;

        #endregion

        #region Constructors and Destructors

        internal ManualMapper(string valueToConvert)
        {
            _valueToConvert = valueToConvert;
        }

        #endregion

        #region Public Methods and Operators

        internal char? JsonInput3()
        {
            while (_valueToConvert.Length > _position)
            {
                // The position advances past whitespace as well, so a null result leaves the
                // cursor at the end.
                var current = _valueToConvert[_position++];
                if (!char.IsWhiteSpace(current))
                {
                    return current;
                }
            }
            return null;
        }

        internal char? NoLayoutsTest()
        {
            if (_valueToConvert.Length > _position)
            {
                return _valueToConvert[_position++];
            }
            return null;
        }

        internal string ResolveBuilder(int count)
        {
            // Either all count characters are read and the position moves, or null is returned and
            // the position stays.
            if (_valueToConvert.Length >= _position + count)
            {
                var result = _valueToConvert.Substring(_position, count);
                _position += count;
                return result;
            }
            return null;
        }

        internal void AddNewEntry()
        {
            if (_position > 0)
            {
                _position--;
            }
        }

        internal void PreviousErrors(int count)
        {
            for (; _position > 0 && count > 0; count--)
            {
                _position--;
            }
        }

        public override string ToString()
        {
            if (_valueToConvert.Length > _position)
            {
                return _valueToConvert.Substring(_position);
            }
            return string.Empty;
        }

        internal string CanDelete(string prefix)
        {
            return string.Concat(new object[] { prefix, " (", _position, "): ", _valueToConvert });
        }

        internal int DoRound(string fieldValue)
        {
            if (_valueToConvert.Length > _position)
            {
                // Distance from the cursor to the next occurrence, compared with the current
                // culture; if the text is absent, IndexOf's -1 minus the position is returned, for
                // example -4 at position 3.
                return _valueToConvert.IndexOf(fieldValue, _position, StringComparison.CurrentCulture) - _position;
            }
            return -1;
        }

        internal string ClearItems(int extraChars)
        {
            // Peeks without moving the cursor; when no more than extraChars characters remain, the
            // whole remainder is returned instead.
            if (_valueToConvert.Length > _position + extraChars)
            {
                return _valueToConvert.Substring(_position, extraChars);
            }
            return ToString();
        }
        #endregion
    }
}
