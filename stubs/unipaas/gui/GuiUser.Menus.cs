// Stand-in for the person at the screen, menus part: clicking an entry of a frame's menu bar.
using System;
using System.Linq;
using com.torrimex.unipaas.management;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;

namespace com.torrimex.unipaas.gui
{
    public static partial class GuiUser
    {
        /// <summary>user menu TASK PATH : clicks the entry at the path of the menu bar of the task's context's frame;
        /// the selection is raised through Events</summary>
        private static void Do_menu(string[] words)
        {
            TaskBase task = Task(words[1]);
            MgMenu menu = Manager.MenuManager.FrameMenu(task.ContextID);
            MenuEntry entry = menu != null ? menu.All(true).FirstOrDefault(e => e.Path == words[2]) : null;
            if (entry == null)
                throw new ArgumentException("no menu entry " + words[2]);
            RuntimeContextBase context = Manager.GetRuntimeContext(task.ContextID);
            context.LastClickedMenuUid = entry.Uid;
            Events.OnMenuSelection(entry, context.FrameForm);
        }
    }
}
