// Stand-in for the maker's utility library (namespace com.torrimex.util): the members the runtime calls.
using System;
using System.Linq;
using System.Threading;

namespace com.torrimex.util
{
    /// <summary>storage attribute of a value, by the letter the engine uses for it</summary>
    public enum StorageAttribute
    {
        NONE = ' ',
        ALPHA = 'A',
        NUMERIC = 'N',
        BOOLEAN = 'L',
        UNICODE = 'U',
        BLOB = 'O',
        BLOB_VECTOR = 'V',
        DOTNET = 'E',
        IMAGE = 'I'
    }

    public enum MgControlType
    {
        CTRL_TYPE_TEXT,
        CTRL_TYPE_LABEL,
        CTRL_TYPE_BUTTON,
        CTRL_TYPE_CHECKBOX,
        CTRL_TYPE_RADIO,
        CTRL_TYPE_COMBO,
        CTRL_TYPE_LIST,
        CTRL_TYPE_TAB,
        CTRL_TYPE_TABLE,
        CTRL_TYPE_COLUMN,
        CTRL_TYPE_TREE,
        CTRL_TYPE_SUBFORM,
        CTRL_TYPE_RICH_EDIT,
        CTRL_TYPE_DOTNET
    }

    public static class Constants
    {
        public const string TRUE_VALUE_STRING = "1";
        public const string FALSE_VALUE_STRING = "0";
        public const int NO_VALUE_SET = -1;
    }

    public static class Misc
    {
        [ThreadStatic] private static int _threadRole; // 1: GUI thread, 2: work thread

        public static void MarkGuiThread() { _threadRole = 1; }
        public static void MarkWorkThread() { _threadRole = 2; }
        public static bool IsGuiThread() { return _threadRole == 1; }

        public static bool CompareByteArray(byte[] first, byte[] second, int count)
        {
            if (first == null || second == null || first.Length < count || second.Length < count)
                return false;
            for (int i = 0; i < count; i++)
                if (first[i] != second[i])
                    return false;
            return true;
        }

        public static string GetCommaSeperatedString(int[] values)
        {
            return values == null ? string.Empty : string.Join(",", values.Select(v => v.ToString()));
        }
    }

    /// <summary>the Japanese date utility: the extra eras (gengo) added to the built-in ones</summary>
    public class UtilDateJpn
    {
        private static readonly UtilDateJpn _instance = new UtilDateJpn();
        public string ExtraGengo { get; private set; }

        public static UtilDateJpn getInstance() { return _instance; }

        public void addExtraGengo(string extraGengo)
        {
            ExtraGengo = extraGengo;
            Console.WriteLine("gui: UtilDateJpn addExtraGengo " + extraGengo);
        }
    }
}
