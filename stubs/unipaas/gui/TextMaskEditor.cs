// Stand-in for the maker's text mask editor (com.torrimex.unipaas.gui.TextMaskEditor): edits a control's text
// through its picture: a typed character, or the dragged text on a drop, goes in over the selection, each
// character as the picture takes it at its position.
using System;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas.gui
{
    public class TextMaskEditor
    {
        /// <summary>result codes: the text changed; the picture refused a character (the text stays); the editor has no such action</summary>
        public const int DONE = 0, REFUSED = 1, NOT_HANDLED = 2;

        /// <summary>a character posted to a rich edit control: it goes in at the caret as it is</summary>
        public int PostChar(MgControlBase ctrl, string chr)
        {
            return Insert(ctrl, chr, ctrl.Caret, ctrl.Caret, false);
        }

        public int ProcessAction(MgControlBase ctrl, int actionCode, string chr, int selectStart, int selectEnd, ImeParam imeParam)
        {
            return actionCode == EventCode.KEY ? Insert(ctrl, chr, selectStart, selectEnd, true) : NOT_HANDLED;
        }

        /// <summary>an action at the caret; a drop puts the dragged text there</summary>
        public int ProcessAction(MgControlBase ctrl, int actionCode, string chr, ImeParam imeParam)
        {
            return actionCode == EventCode.DROP ? Insert(ctrl, Manager.DragData, ctrl.Caret, ctrl.Caret, true)
                                                : ProcessAction(ctrl, actionCode, chr, ctrl.Caret, ctrl.Caret, imeParam);
        }

        private static int Insert(MgControlBase ctrl, string text, int start, int end, bool byPicture)
        {
            string value = ctrl.Text ?? "";
            start = Math.Max(0, Math.Min(start, value.Length));
            end = Math.Max(start, Math.Min(end, value.Length));
            string inserted = byPicture ? ctrl.getPIC().validateChars(text ?? "", start) : text;
            bool refused = inserted == null;
            if (refused)
                Commands.addAsync(CommandType.BEEP, ctrl);
            else
            {
                ctrl.Text = value.Substring(0, start) + inserted + value.Substring(end);
                ctrl.Caret = start + inserted.Length;
                ctrl.ModifiedByUser = true;
                Commands.addAsync(CommandType.SET_VALUE, ctrl, ctrl.getDisplayLine(false), ctrl.Text);
            }
            Commands.beginInvoke();
            return refused ? REFUSED : DONE;
        }
    }
}
