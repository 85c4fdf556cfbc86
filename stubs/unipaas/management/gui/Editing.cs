// Stand-in for the maker's picture and value classes (namespace com.torrimex.unipaas.management.gui):
// pictures, validation results, display conversion.
using System.Globalization;
using System.Text;
using com.torrimex.util;

namespace com.torrimex.unipaas.management.gui
{
    public static class BlobType
    {
        public const int CONTENT_TYPE_UNKNOWN = 0;
    }

    /// <summary>a picture (display format) of a value of a type: a number N (N free positions) or a template of
    /// positions X (any character), A (a letter), # (a digit), U (any, upper-cased); any other character is a
    /// mask character, shown as is</summary>
    public class PIC
    {
        private readonly string _mask;
        private readonly StorageAttribute _type;

        public PIC(string picture, StorageAttribute type, int compIdx)
        {
            int size;
            _mask = int.TryParse(picture, out size) ? new string('X', size) : picture ?? "";
            _type = type;
        }

        public StorageAttribute getAttr() { return _type; }

        public bool picIsMask(int pos) { return pos < _mask.Length && "XA#U".IndexOf(_mask[pos]) < 0; }

        /// <summary>the character as the position takes it: as is, changed (upper-cased, the mask character),
        /// or '\0' when the position refuses it</summary>
        public char validateChar(char chr, int pos)
        {
            if (pos >= _mask.Length)
                return '\0';
            switch (_mask[pos])
            {
                case 'X': return chr;
                case 'A': return char.IsLetter(chr) ? chr : '\0';
                case '#': return char.IsDigit(chr) || (_type == StorageAttribute.NUMERIC && (chr == '-' || chr == '.')) ? chr : '\0';
                case 'U': return char.ToUpperInvariant(chr);
                default: return _mask[pos];
            }
        }

        /// <summary>the characters as the positions from pos take them, mask characters put in between; null when
        /// one refuses its character</summary>
        internal string validateChars(string text, int pos)
        {
            var taken = new StringBuilder();
            foreach (char chr in text)
            {
                // a character typed at a mask position goes to the next position that takes input
                while (picIsMask(pos + taken.Length) && chr != _mask[pos + taken.Length])
                    taken.Append(_mask[pos + taken.Length]);
                taken.Append(validateChar(chr, pos + taken.Length));
            }
            return taken.ToString().IndexOf('\0') < 0 ? taken.ToString() : null;
        }
    }

    public class ValidationDetails
    {
        private readonly string _dispValue;
        private readonly bool _isNull;

        public ValidationDetails(string dispValue, bool isNull)
        {
            _dispValue = dispValue;
            _isNull = isNull;
        }

        public string getDispValue() { return _dispValue; }
        public bool getIsNull() { return _isNull; }
    }

    public class DisplayConvertor
    {
        public static DisplayConvertor Instance { get; } = new DisplayConvertor();

        /// <summary>the value of a display value: its picture's mask characters left out; a number in its
        /// plain form (empty is 0); null when a numeric value is not a number</summary>
        public string disp2mg(string dispValue, string rangeStr, PIC pic, int compIdx, int blobContentType)
        {
            var value = new StringBuilder();
            for (int i = 0; i < dispValue.Length; i++)
                if (!pic.picIsMask(i))
                    value.Append(dispValue[i]);
            if (pic.getAttr() != StorageAttribute.NUMERIC)
                return value.ToString();
            decimal number;
            string text = value.ToString().Trim();
            if (text.Length == 0)
                return "0";
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? number.ToString("0.#############################", CultureInfo.InvariantCulture) : null;
        }
    }

    /// <summary>a number as the engine holds it</summary>
    public class NUM_TYPE
    {
        private long _value;

        public void NUM_4_LONG(int value) { _value = value; }
        public string toXMLrecord() { return _value.ToString(); }
    }
}
