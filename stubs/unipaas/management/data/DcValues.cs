// Stand-in for the maker's data-control values (namespace com.torrimex.unipaas.management.data): the item lists
// of a choice control that the engine hands over (PushDcValues), and the base of the builder that splits them.
using System.Linq;
using com.torrimex.util;

namespace com.torrimex.unipaas.management.data
{
    /// <summary>a data-control's values: display values, link values and their null flags</summary>
    public class DcValues
    {
        public int Id { get; internal set; }
        public StorageAttribute Type { get; internal set; }
        public string[] DisplayValues { get; internal set; }
        public string[] LinkValues { get; internal set; }
        public bool[] NullFlags { get; internal set; }
    }

    /// <summary>builds DcValues from the engine's lists: a list is its items as plain text separated by commas;
    /// the null flags are one character an item, '1' for an item whose link value is null</summary>
    public abstract class DcValuesBuilderBase
    {
        public abstract DcValues Build();

        protected DcValues CreateDcValues(bool isVector) { return new DcValues(); }
        protected void SetId(DcValues dcValues, int id) { dcValues.Id = id; }
        protected void SetType(DcValues dcValues, StorageAttribute type) { dcValues.Type = type; }
        protected void SetDisplayValues(DcValues dcValues, string[] values) { dcValues.DisplayValues = values; }
        protected void SetLinkValues(DcValues dcValues, string[] values) { dcValues.LinkValues = values; }
        protected void SetNullFlags(DcValues dcValues, string nullFlags) { dcValues.NullFlags = nullFlags.Select(flag => flag == '1').ToArray(); }
        protected string[] ParseValues(string data, StorageAttribute type, bool useHex) { return data.Split(','); }
    }
}
