// Stand-in for the maker's picture and value classes (namespace com.torrimex.unipaas.management.gui):
// pictures, validation results, display conversion.
using com.torrimex.util;

namespace com.torrimex.unipaas.management.gui
{
    public static class BlobType
    {
        public const int CONTENT_TYPE_UNKNOWN = 0;
    }

    /// <summary>a picture (display format) of a value of a type</summary>
    public class PIC
    {
        private readonly string _picture;
        private readonly StorageAttribute _type;

        public PIC(string picture, StorageAttribute type, int compIdx)
        {
            _picture = picture ?? "";
            _type = type;
        }

        public bool picIsMask(int pos) { return false; }
        public char validateChar(char chr, int pos) { return chr; }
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

        public string disp2mg(string dispValue, string rangeStr, PIC pic, int compIdx, int blobContentType)
        {
            return dispValue;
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
