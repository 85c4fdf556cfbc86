// Stand-in for the maker's GUI command queue, its editing part: where the caret stands in a control's text,
// and a character posted to a control, which the control hands on as a key of the person.
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas.gui
{
    public static partial class Commands
    {
        /// <summary>the caret's line begins with a blank or a tab</summary>
        public static bool getHasIndent(GuiMgControl control)
        {
            var ctrl = (MgControlBase)control;
            string text = ctrl.Text ?? "";
            int lineStart = ctrl.Caret > 0 ? text.LastIndexOf('\n', ctrl.Caret - 1) + 1 : 0;
            return lineStart < text.Length && (text[lineStart] == ' ' || text[lineStart] == '\t');
        }

        /// <summary>the caret is on the text's first line</summary>
        public static bool getIsTopOfTextBox(MgControlBase control, int line)
        {
            return control.Caret == 0 || (control.Text ?? "").LastIndexOf('\n', control.Caret - 1) < 0;
        }

        /// <summary>the caret is on the text's last line</summary>
        public static bool getIsEndOfTextBox(MgControlBase control, int line)
        {
            return (control.Text ?? "").IndexOf('\n', control.Caret) < 0;
        }

        public static void postCharEvent(GuiMgControl control, int line, char chr)
        {
            var ctrl = (MgControlBase)control;
            Invoke("POST_CHAR", control, line, chr);
            Manager.EventsManager.AddKeyboardEvent(ctrl.getForm(), ctrl, Modifiers.NOT_USED, 0, ctrl.Caret, ctrl.Caret, chr.ToString(), null, true, null, 0);
        }
    }
}
