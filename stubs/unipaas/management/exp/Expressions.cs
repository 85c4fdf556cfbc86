// Stand-in for the maker's expression classes (namespaces com.torrimex.unipaas.management.exp and .exp.value):
// expression values and the GUI-side expression evaluator.
using System.Globalization;
using com.torrimex.unipaas.dotnet;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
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
    /// <summary>evaluates the opcodes of the GUI side for a task</summary>
    public class GuiExpressionEvaluator
    {
        /// <summary>(control name, generation) -> logical: whether the named control of the form of the task
        /// that many generations up is visible</summary>
        public const int OP_CTRL_VISIBLE = 1;
        /// <summary>(generation) -> unicode: the title of the form of the task that many generations up</summary>
        public const int OP_WIN_TITLE = 2;
        /// <summary>() -> numeric: the task's depth in the task tree</summary>
        public const int OP_LEVEL = 3;
        /// <summary>() -> unicode: the title of the form of the task's context (triggering) task</summary>
        public const int OP_CALLER_TITLE = 4;

        public class ExpVal : value.ExpVal
        {
            public ExpVal(StorageAttribute attr, bool isNull, string mgVal) : base(attr, isNull, mgVal) { }
            public ExpVal(DNMemberInfo dnMemberInfo) : base(dnMemberInfo) { }
        }

        /// <summary>the opcode's value for the task; null for an opcode not evaluated here</summary>
        protected ExpVal Evaluate(TaskBase task, int opCode, ExpVal[] args)
        {
            switch (opCode)
            {
                case OP_CTRL_VISIBLE:
                    MgFormBase form = AncestorForm(task, args[1]);
                    bool visible = form != null && form.CtrlTab.Controls.Exists(ctrl => ctrl.ControlName == args[0].MgVal.TrimEnd() && ctrl.isVisible());
                    return new ExpVal(StorageAttribute.BOOLEAN, false, visible ? Constants.TRUE_VALUE_STRING : Constants.FALSE_VALUE_STRING);
                case OP_WIN_TITLE:
                    form = AncestorForm(task, args[0]);
                    return new ExpVal(StorageAttribute.UNICODE, false, form != null ? form.Title ?? "" : "");
                case OP_LEVEL:
                    return new ExpVal(StorageAttribute.NUMERIC, false, task.GetTaskDepth().ToString());
                case OP_CALLER_TITLE:
                    var caller = (TaskBase)task.GetContextTask();
                    return new ExpVal(StorageAttribute.UNICODE, false, caller != null && caller.getForm() != null ? caller.getForm().Title ?? "" : "");
                default:
                    return null;
            }
        }

        private static MgFormBase AncestorForm(TaskBase task, ExpVal generation)
        {
            var ancestor = (TaskBase)task.GetTaskAncestor((int)decimal.Parse(generation.MgVal, CultureInfo.InvariantCulture));
            return ancestor != null ? ancestor.getForm() : null;
        }
    }
}
