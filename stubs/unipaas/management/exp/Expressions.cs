// Stand-in for the maker's expression classes (namespaces com.torrimex.unipaas.management.exp and .exp.value):
// expression values and the GUI-side expression evaluator.
using com.torrimex.unipaas.dotnet;
using com.torrimex.util;

namespace com.torrimex.unipaas.management.exp.value
{
    /// <summary>an expression's value: its storage attribute and its Magic value (a .NET value: its member info)</summary>
    public class ExpVal
    {
        public StorageAttribute Attr { get; private set; }
        public bool IsNull { get; private set; }
        public string MgVal { get; private set; }
        public DNMemberInfo DnMemberInfo { get; private set; }

        public ExpVal(StorageAttribute attr, bool isNull, string mgVal)
        {
            Attr = attr;
            IsNull = isNull;
            MgVal = mgVal;
        }

        public ExpVal(DNMemberInfo dnMemberInfo)
        {
            Attr = StorageAttribute.DOTNET;
            DnMemberInfo = dnMemberInfo;
        }

        public string ToMgVal() { return MgVal; }
    }
}

namespace com.torrimex.unipaas.management.exp
{
    public class GuiExpressionEvaluator
    {
        public class ExpVal : value.ExpVal
        {
            public ExpVal(StorageAttribute attr, bool isNull, string mgVal) : base(attr, isNull, mgVal) { }
            public ExpVal(DNMemberInfo dnMemberInfo) : base(dnMemberInfo) { }
        }
    }
}
