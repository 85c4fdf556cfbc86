// Stand-in for the maker's XML reader (com.torrimex.util.Xml.XmlParser): a cursor over XML text.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace com.torrimex.util.Xml
{
    public class XmlParser
    {
        private readonly string _xmlData;
        private int _currIndex;

        public XmlParser(string data)
        {
            _xmlData = data ?? string.Empty;
        }

        public string getXMLdata() { return _xmlData; }
        public int getCurrIndex() { return _currIndex; }
        public void setCurrIndex(int index) { _currIndex = index; }

        /// <summary>the name of the next tag ("/name" for an end tag) from the current index, without moving; null at the end</summary>
        public string getNextTag()
        {
            int start = _xmlData.IndexOf('<', Math.Max(0, _currIndex));
            if (start < 0 || start + 1 >= _xmlData.Length)
                return null;
            int end = start + 1;
            while (end < _xmlData.Length && !char.IsWhiteSpace(_xmlData[end]) && _xmlData[end] != '>'
                   && (_xmlData[end] != '/' || end == start + 1))
                end++;
            return _xmlData.Substring(start + 1, end - start - 1);
        }

        /// <summary>moves past the end of the next tag</summary>
        public void setCurrIndex2EndOfTag()
        {
            int end = _xmlData.IndexOf('>', Math.Max(0, _currIndex));
            _currIndex = end < 0 ? _xmlData.Length : end + 1;
        }

        /// <summary>reads the text of the next element and moves past its end tag</summary>
        public string GetCurrentElementValue()
        {
            setCurrIndex2EndOfTag();
            if (_currIndex > 1 && _xmlData[_currIndex - 2] == '/')
                return string.Empty; // <empty/>
            int endOfValue = _xmlData.IndexOf('<', _currIndex);
            if (endOfValue < 0)
                endOfValue = _xmlData.Length;
            string value = System.Net.WebUtility.HtmlDecode(_xmlData.Substring(_currIndex, endOfValue - _currIndex));
            _currIndex = endOfValue;
            setCurrIndex2EndOfTag();
            return value;
        }

        /// <summary>the attributes of the next tag; moves past it</summary>
        internal Dictionary<string, string> ReadAttributes()
        {
            int start = _xmlData.IndexOf('<', Math.Max(0, _currIndex));
            setCurrIndex2EndOfTag();
            var attributes = new Dictionary<string, string>();
            if (start < 0)
                return attributes;
            foreach (Match match in Regex.Matches(_xmlData.Substring(start, _currIndex - start), "([\\w.:-]+)\\s*=\\s*\"([^\"]*)\""))
                attributes[match.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(match.Groups[2].Value);
            return attributes;
        }

        /// <summary>whether the tag just read ended with "/>"</summary>
        internal bool WasEmptyTag()
        {
            return _currIndex > 1 && _xmlData[_currIndex - 2] == '/';
        }
    }
}
