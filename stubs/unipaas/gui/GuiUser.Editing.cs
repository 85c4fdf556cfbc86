// Stand-in for the person at the screen, editing: types a text into a control, puts the caret, drops a drag.
using System;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas.gui
{
    public static partial class GuiUser
    {
        /// <summary>user type CTRL LINE… : the control's text becomes the lines typed (CTRL ctrl:TASK.N, or wide:TASK
        /// the open wide); the caret ends after them</summary>
        private static void Do_type(string[] words)
        {
            MgControlBase ctrl = Control(words[1]);
            ctrl.Text = string.Join("\n", words, 2, words.Length - 2);
            ctrl.Caret = ctrl.Text.Length;
            ctrl.ModifiedByUser = true;
        }

        /// <summary>user caret CTRL POS : puts the caret at the position in the control's text</summary>
        private static void Do_caret(string[] words)
        {
            Control(words[1]).Caret = int.Parse(words[2]);
        }

        /// <summary>user drop CTRL : drops the drag on the control (the GUI raises the drop event)</summary>
        private static void Do_drop(string[] words)
        {
            MgControlBase ctrl = Control(words[1]);
            if (Manager.DragSource == null)
                throw new ArgumentException("nothing is dragged");
            Manager.DragSource = null;
            Manager.EventsManager.addGuiTriggeredEvent(ctrl, EventCode.DROP, ctrl.getDisplayLine(false));
        }
    }
}
