// Stand-in for the maker's library entry point (see Manager.cs): the text selection and caret of a control.
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas
{
    public static partial class Manager
    {
        /// <summary>selects the control's whole text, the caret at its start</summary>
        public static void SetSelect(MgControlBase control) { SetSelection(control, 0, (control.Text ?? "").Length, 0); }

        /// <summary>nothing selected, the caret at the start</summary>
        public static void SetUnselect(MgControlBase control) { SetSelection(control, 0, 0, 0); }

        public static void SetSelection(MgControlBase control, int start, int end, int caretPos)
        {
            control.Caret = caretPos;
            Commands.addAsync(CommandType.SET_SELECTION, control, control.getDisplayLine(false), start, end, caretPos);
            Commands.beginInvoke();
        }
    }
}
