using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Assets.Scripts.Persistence
{
    /// <summary>
    /// Finds tags in the raw text of a file and reads the number that follows each, without
    /// parsing the file. The file is read from the start only as far as the searches need.
    /// </summary>
    public class QuickFinder : IDisposable
    {
        private const int ChunkSize = 65536;

        private readonly StreamReader _reader;

        private string _text = string.Empty;

        private bool _endOfFile;

        public QuickFinder(string filePath)
        {
            _reader = new StreamReader(filePath, Encoding.UTF8);
        }

        /// <summary>
        /// Where the tag first ends at or after startPos (the position just past it); false, and
        /// position unchanged, when the file does not hold it there.
        /// </summary>
        public bool FindStart(string tag, ref int position, int startPos = 0)
        {
            int index = Find(tag, startPos);
            if (index < 0)
            {
                return false;
            }
            position = index + tag.Length;
            return true;
        }

        /// <summary>
        /// The whole number written after the first tag at or after startPos; false, and value
        /// unchanged, when there is no such tag or no number after it.
        /// </summary>
        public bool FindInt(string tag, ref int value, int startPos = 0)
        {
            string number = NumberAfter(tag, startPos);
            int result;
            if (number == null || !int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return false;
            }
            value = result;
            return true;
        }

        /// <summary>
        /// The number written after the first tag at or after startPos; false, and value unchanged,
        /// when there is no such tag or no number after it.
        /// </summary>
        public bool FindFloat(string tag, ref float value, int startPos = 0)
        {
            string number = NumberAfter(tag, startPos);
            float result;
            if (number == null || !float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return false;
            }
            value = result;
            return true;
        }

        public void Dispose()
        {
            _reader.Dispose();
        }

        private string NumberAfter(string tag, int startPos)
        {
            int position = 0;
            if (!FindStart(tag, ref position, startPos))
            {
                return null;
            }
            while (EnsureLoaded(position + 1) && char.IsWhiteSpace(_text[position]))
            {
                position++;
            }
            int start = position;
            while (EnsureLoaded(position + 1) && IsNumberChar(_text[position]))
            {
                position++;
            }
            return position > start ? _text.Substring(start, position - start) : null;
        }

        private static bool IsNumberChar(char c)
        {
            return char.IsDigit(c) || c == '-' || c == '+' || c == '.' || c == 'e' || c == 'E';
        }

        /// <summary>
        /// The index of the tag at or after startPos, reading more of the file until it is found or
        /// the file ends; -1 when it is not there.
        /// </summary>
        private int Find(string tag, int startPos)
        {
            int searchFrom = startPos;
            while (true)
            {
                int index = IndexOf(tag, searchFrom);
                if (index >= 0)
                {
                    return index;
                }
                if (!ReadChunk())
                {
                    return -1;
                }
                searchFrom = Math.Max(startPos, _text.Length - ChunkSize - tag.Length);
            }
        }

        private int IndexOf(string tag, int searchFrom)
        {
            if (searchFrom >= _text.Length)
            {
                return -1;
            }
            return _text.IndexOf(tag, Math.Max(0, searchFrom), StringComparison.Ordinal);
        }

        private bool EnsureLoaded(int length)
        {
            while (_text.Length < length)
            {
                if (!ReadChunk())
                {
                    return false;
                }
            }
            return true;
        }

        private bool ReadChunk()
        {
            if (_endOfFile)
            {
                return false;
            }
            char[] buffer = new char[ChunkSize];
            int read = _reader.Read(buffer, 0, ChunkSize);
            if (read <= 0)
            {
                _endOfFile = true;
                return false;
            }
            _text += new string(buffer, 0, read);
            return true;
        }
    }
}
