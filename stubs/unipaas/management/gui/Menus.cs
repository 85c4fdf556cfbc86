// Stand-in for the maker's menus (namespace com.torrimex.unipaas.management.gui): the menu manager, the
// window list, menus and their entries.
using System;
using System.Collections.Generic;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.tasks;

namespace com.torrimex.unipaas.management.gui
{
    public static class MenuCommand
    {
        public const int PASTE = 1;
        public const int UNINDENT = 2;
    }

    public class MenuManager
    {
        public WindowList WindowList { get; private set; }

        public MenuManager()
        {
            WindowList = new WindowList();
        }

        public void SetModal(long contextID, bool isModal) { }
        public void destroyAndRebuild() { }
        public void removeApplicationMenu(string menuFileURL) { }
        public void removeApplicationMenus() { }
        public void refreshMenuActionForTask(TaskBase task) { }
        public void RefreshPulldownMenuActions(MgFormBase frameForm) { }
        public void RefreshMenusText(long contextID) { }
        public string GetMenuPath(TaskBase mainProg, int menuUid) { return ""; }
        public int GetMenuIdx(TaskBase mainProg, string entryName, bool isPublic) { return 0; }
        public bool MenuCheckByName(TaskBase task, string entryName, bool check) { return false; }
        public bool MenuShowByName(TaskBase task, string entryName, bool show) { return false; }
        public bool MenuEnableByName(TaskBase task, string entryName, bool enable) { return false; }
        public bool MenuAdd(TaskBase mainProg, TaskBase task, int menuIndex, string menuPath) { return false; }
        public bool MenuRemove(TaskBase mainProg, TaskBase task, int menuIndex, string menuPath) { return false; }
        public bool MenuReset(TaskBase mainProg, TaskBase task) { return false; }
        public bool SetMenuName(TaskBase task, string entryName, string entryText) { return false; }
    }

    /// <summary>the open forms, in the order they were opened</summary>
    public class WindowList
    {
        private readonly List<MgFormBase> _forms = new List<MgFormBase>();

        public int LastProcessedAction { get; set; }
        public bool SourceIsKbd { get; set; }

        internal void Add(MgFormBase form) { _forms.Add(form); }
        internal void Remove(MgFormBase form) { _forms.Remove(form); }
        public int GetCount() { return _forms.Count; }
        public MgFormBase GetNext() { return null; }
        public MgFormBase GetPrevious() { return null; }
        public void CloseAllWindow() { }
        public void RemoveAll() { _forms.Clear(); }
    }

    public class MgMenu
    {
        public int CtlIdx { get; private set; }

        public object getToolbar(MgFormBase form) { return null; }
    }

    public class MenuEntry : GuiMenuEntry
    {
        public override MenuType menuType() { return MenuType.MENU; }
    }

    public class MenuEntryProgram : MenuEntry
    {
        public int Idx { get; private set; }
        public int Comp { get; private set; }
        public char SourceContext { get; private set; }
        public int ReturnCtxIdVee { get; private set; }
        public List<string> MainProgVars { get; private set; }

        public MgMenu getParentMgMenu() { return null; }
        public override MenuType menuType() { return MenuType.PROGRAM; }
    }

    public class MenuEntryOSCommand : MenuEntry
    {
        public string OsCommand { get; private set; }
        public bool Wait { get; private set; }
        public CallOsShow Show { get; private set; }

        public override MenuType menuType() { return MenuType.OS_COMMAND; }
    }

    public class MenuEntryEvent : MenuEntry
    {
        public string DestinationContext { get; private set; }
        public KeyboardItem KbdEvent { get; private set; }
        public List<string> MainProgVars { get; private set; }
        public int UserEvtIdx { get; private set; }
        public int UserEvtCompIndex { get; private set; }
        public int InternalEvent { get; private set; }
    }
}
