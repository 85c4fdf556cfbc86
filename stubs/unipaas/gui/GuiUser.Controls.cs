// Stand-in for the person at the screen (see GuiUser.cs): choosing an item of a choice control.
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas.gui
{
    public static partial class GuiUser
    {
        private const int ACT_RUNTIME = 461;

        /// <summary>user choose ctrl:TASK.N I [KEYCODE] : the person chooses item I (from 0), by the key KEYCODE; the GUI
        /// shows it selected and hands the engine the runtime action with the chosen index</summary>
        private static void Do_choose(string[] words)
        {
            MgControlBase ctrl = Control(words[1]);
            ctrl.GuiSelection = words[2];
            ctrl.ModifiedByUser = true;
            Manager.EventsManager.AddKeyboardEvent(ctrl.getForm(), ctrl, Modifiers.NOT_USED, words.Length > 3 ? int.Parse(words[3]) : 0,
                                                   0, 0, null, null, false, words[2], ACT_RUNTIME);
        }
    }
}
