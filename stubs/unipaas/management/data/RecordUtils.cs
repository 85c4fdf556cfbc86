// Stand-in for the maker's record utilities (com.torrimex.unipaas.management.data.RecordUtils): item values as
// the engine stand-in holds them: a BLOB as the hex digits of its text's UTF-8 bytes, any other value as its
// plain text (`set Field.5.1 hello` reads as hello). The engine stand-in has one form per type, so the
// callers' hex/base64 flags choose nothing here.
using System;
using System.Text;
using com.torrimex.util;

namespace com.torrimex.unipaas.management.data
{
    public class RecordUtils
    {
        public static string serializeItemVal(string value, StorageAttribute type, StorageAttribute cellsType, bool toBase64)
        {
            return type == StorageAttribute.BLOB ? BitConverter.ToString(Encoding.UTF8.GetBytes(value)).Replace("-", "") : value;
        }

        /// <summary>the value; hasDotDecPartAccordingToSchema is 1 for a number with a decimal part</summary>
        public static string deSerializeItemVal(string value, StorageAttribute type, int size, bool useHex, StorageAttribute cellsType, out int hasDotDecPartAccordingToSchema)
        {
            hasDotDecPartAccordingToSchema = type == StorageAttribute.NUMERIC && value.Contains(".") ? 1 : 0;
            if (type != StorageAttribute.BLOB)
                return value;
            var bytes = new byte[value.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(value.Substring(2 * i, 2), 16);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
