// Stand-in for the maker's library entry point, its editing part: a control's text as the person left it, the
// clipboard (one for the process, not the system's) and the drag's data.
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas
{
    public static partial class Manager
    {
        private static string _clipboard;

        /// <summary>the data of the drag (the text of the control it was set from)</summary>
        internal static string DragData { get; private set; }

        /// <summary>the control a drag began from and is not dropped yet; null when none</summary>
        internal static MgControlBase DragSource { get; set; }

        public static string GetCtrlVal(MgControlBase control) { return control.Text ?? ""; }

        public static void ClipboardWrite(MgControlBase control, string text) { _clipboard = text; }

        /// <summary>the clipboard's text; null when it holds none</summary>
        public static string ClipboardRead() { return _clipboard; }

        public static void DragSetData(MgControlBase control, int line)
        {
            DragData = GetCtrlVal(control);
        }

        public static void BeginDrag(MgControlBase control, MgFormBase form, int line)
        {
            DragSource = control;
            Commands.Invoke("BEGIN_DRAG", control, form, line, DragData ?? "");
        }
    }
}
