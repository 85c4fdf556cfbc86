// Stand-in for the maker's menus (namespace com.torrimex.unipaas.management.gui): the menu manager, the
// window list, menus and their entries, read from a main program's menu XML (its own plainest format, see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.util.Xml;

namespace com.torrimex.unipaas.management.gui
{
    public static class MenuCommand
    {
        public const int PASTE = 1;
        public const int UNINDENT = 2;
    }

    public class MenuManager
    {
        // the menus of each main program, read from its menu XML when first used
        private readonly Dictionary<TaskBase, List<MgMenu>> _menus = new Dictionary<TaskBase, List<MgMenu>>();
        private readonly HashSet<long> _modalContexts = new HashSet<long>();

        public WindowList WindowList { get; private set; }

        public MenuManager()
        {
            WindowList = new WindowList();
        }

        /// <summary>the menus of the main program of the task's component</summary>
        private List<MgMenu> Menus(TaskBase task)
        {
            var mainProg = task != null ? (TaskBase)Manager.MGDataTable.GetMainProgByCtlIdx(task.ContextID, task.getCtlIdx()) : null;
            List<MgMenu> menus;
            if (mainProg == null)
                return new List<MgMenu>();
            if (!_menus.TryGetValue(mainProg, out menus))
                _menus[mainProg] = menus = MgMenu.Read(mainProg);
            return menus;
        }

        /// <summary>a frame's menu bar: the first of its main program's menus; none while its context is modal</summary>
        internal MgMenu GetPulldownMenu(MgFormBase frameForm)
        {
            TaskBase task = frameForm.getTask();
            return task == null || _modalContexts.Contains(task.ContextID) ? null : Menus(task).FirstOrDefault();
        }

        /// <summary>a context is modal while a batch task runs: its frame shows no menu bar</summary>
        public void SetModal(long contextID, bool isModal)
        {
            if (isModal)
                _modalContexts.Add(contextID);
            else
                _modalContexts.Remove(contextID);
        }

        /// <summary>drops the menus read; they are read again from the main programs' menu XML</summary>
        public void destroyAndRebuild() { _menus.Clear(); }

        public void removeApplicationMenus() { _menus.Clear(); }

        public void removeApplicationMenu(string menuFileURL)
        {
            foreach (TaskBase mainProg in _menus.Keys.Where(t => t.getMenusFileURL() == menuFileURL).ToList())
                _menus.Remove(mainProg);
        }

        /// <summary>the menu bar of the context's frame; null when there is none</summary>
        internal MgMenu FrameMenu(long contextID)
        {
            RuntimeContextBase context = Manager.GetRuntimeContext(contextID);
            return context != null && context.FrameForm != null ? (MgMenu)context.FrameForm.getPulldownMenu() : null;
        }

        /// <summary>the action entries of the frame's menu bar follow the task's enabled actions</summary>
        public void refreshMenuActionForTask(TaskBase task) { RefreshActions(FrameMenu(task.ContextID), task); }

        public void RefreshPulldownMenuActions(MgFormBase frameForm) { RefreshActions((MgMenu)frameForm.getPulldownMenu(), frameForm.getTask()); }

        private void RefreshActions(MgMenu menu, TaskBase task)
        {
            if (menu != null && task.ActionManager != null)
                foreach (MenuEntryEvent entry in menu.All(false).OfType<MenuEntryEvent>().Where(e => e.InternalEvent > 0))
                    if (entry.Enabled != task.ActionManager.isEnabled(entry.InternalEvent))
                        Commands.Invoke("MENU_ENABLE", entry, entry.Enabled = !entry.Enabled);
        }

        /// <summary>shows again the texts of the context's frame menu bar</summary>
        public void RefreshMenusText(long contextID)
        {
            MgMenu menu = FrameMenu(contextID);
            if (menu != null)
                foreach (MenuEntry entry in menu.All(false))
                    Commands.Invoke("MENU_TEXT", entry, entry.Text);
        }

        /// <summary>the path of the entry with the uid; empty when there is none</summary>
        public string GetMenuPath(TaskBase mainProg, int menuUid)
        {
            MenuEntry entry = Menus(mainProg).SelectMany(m => m.All(false)).FirstOrDefault(e => e.Uid == menuUid);
            return entry != null ? entry.Path : "";
        }

        /// <summary>the index (from 1) of the menu of that name (public name); 0 when there is none</summary>
        public int GetMenuIdx(TaskBase mainProg, string entryName, bool isPublic)
        {
            return Menus(mainProg).FindIndex(m => (isPublic ? m.PublicName : m.Name) == entryName) + 1;
        }

        // changes each entry of that name in the task's menus; whether there was one
        private bool ByName(TaskBase task, string entryName, string command, object value, Action<MenuEntry> change)
        {
            List<MenuEntry> entries = Menus(task).SelectMany(m => m.All(false)).Where(e => e.Name == entryName).ToList();
            foreach (MenuEntry entry in entries)
            {
                change(entry);
                Commands.Invoke(command, entry, value);
            }
            return entries.Count > 0;
        }

        public bool MenuCheckByName(TaskBase task, string entryName, bool check) { return ByName(task, entryName, "MENU_CHECK", check, e => e.Checked = check); }
        public bool MenuShowByName(TaskBase task, string entryName, bool show) { return ByName(task, entryName, "MENU_SHOW", show, e => e.Visible = show); }
        public bool MenuEnableByName(TaskBase task, string entryName, bool enable) { return ByName(task, entryName, "MENU_ENABLE", enable, e => e.Enabled = enable); }
        public bool SetMenuName(TaskBase task, string entryName, string entryText) { return ByName(task, entryName, "MENU_TEXT", entryText, e => e.Text = entryText); }

        // the entries under the menu bar's entry at the path ("" the menu bar); null when the path or the menu index is not found
        private List<MenuEntry> EntriesAt(TaskBase mainProg, int menuIndex, string menuPath, out MenuEntry parent)
        {
            List<MgMenu> menus = Menus(mainProg);
            parent = menus.Count > 0 ? menus[0].All(false).FirstOrDefault(e => e.Path == menuPath) : null;
            if (menuIndex < 1 || menuIndex > menus.Count)
                return null;
            return menuPath == "" ? menus[0].Entries : parent != null ? parent.Entries : null;
        }

        /// <summary>adds the entries of the main program's menu (counted from 1) under the menu bar's entry at the path</summary>
        public bool MenuAdd(TaskBase mainProg, TaskBase task, int menuIndex, string menuPath)
        {
            MenuEntry parent;
            List<MenuEntry> entries = EntriesAt(mainProg, menuIndex, menuPath, out parent);
            if (entries == null)
                return false;
            List<MenuEntry> added = MgMenu.Read(mainProg)[menuIndex - 1].Entries;
            foreach (MenuEntry entry in added)
            {
                entry.Parent = parent;
                Commands.Invoke("MENU_ADD", entry);
            }
            entries.AddRange(added);
            return true;
        }

        /// <summary>removes from under the menu bar's entry at the path the entries named as the menu's entries</summary>
        public bool MenuRemove(TaskBase mainProg, TaskBase task, int menuIndex, string menuPath)
        {
            MenuEntry parent;
            List<MenuEntry> entries = EntriesAt(mainProg, menuIndex, menuPath, out parent);
            List<MenuEntry> removed = entries == null ? new List<MenuEntry>()
                : entries.Where(e => Menus(mainProg)[menuIndex - 1].Entries.Any(m => m.Name == e.Name)).ToList();
            foreach (MenuEntry entry in removed)
            {
                Commands.Invoke("MENU_REMOVE", entry);
                entries.Remove(entry);
            }
            return removed.Count > 0;
        }

        /// <summary>the main program's menus as its menu XML gives them</summary>
        public bool MenuReset(TaskBase mainProg, TaskBase task)
        {
            if (Menus(mainProg).Count == 0)
                return false;
            _menus.Remove(mainProg);
            Commands.Invoke("MENU_RESET", Menus(mainProg)[0]);
            return true;
        }
    }

    /// <summary>the open forms, in the order they were opened, and the current one</summary>
    public class WindowList
    {
        private readonly List<MgFormBase> _forms = new List<MgFormBase>();
        private int _current;

        public int LastProcessedAction { get; set; }
        public bool SourceIsKbd { get; set; }

        internal void Add(MgFormBase form)
        {
            _forms.Add(form);
            _current = _forms.Count - 1;
        }

        internal void Remove(MgFormBase form)
        {
            int idx = _forms.IndexOf(form);
            if (_forms.Remove(form) && idx <= _current && _current > 0)
                _current--;
        }

        public int GetCount() { return _forms.Count; }
        public MgFormBase GetNext() { return Step(1); }
        public MgFormBase GetPrevious() { return Step(-1); }

        private MgFormBase Step(int step)
        {
            if (_forms.Count == 0)
                return null;
            _current = (_current + step + _forms.Count) % _forms.Count;
            return _forms[_current];
        }

        public void CloseAllWindow()
        {
            foreach (MgFormBase form in _forms.ToList())
                Manager.Abort(form, null);
        }

        public void RemoveAll() { _forms.Clear(); }
    }

    /// <summary>a menu of a main program; the first one is the menu bar of its frames</summary>
    public class MgMenu
    {
        internal readonly List<MenuEntry> Entries = new List<MenuEntry>();
        internal string Name, PublicName;
        public int CtlIdx { get; private set; }

        /// <summary>reads the main program's menu XML: menu elements of nested entry elements</summary>
        internal static List<MgMenu> Read(TaskBase mainProg)
        {
            var parser = new XmlParser(Encoding.Unicode.GetString(mainProg.getMenusContent()));
            var menus = new List<MgMenu>();
            string tag;
            while ((tag = parser.getNextTag()) != null)
            {
                if (tag != "menu")
                {
                    parser.setCurrIndex2EndOfTag();
                    continue;
                }
                Dictionary<string, string> attributes = parser.ReadAttributes();
                var menu = new MgMenu { Name = MenuEntry.Attr(attributes, "name", ""), PublicName = MenuEntry.Attr(attributes, "public", ""), CtlIdx = mainProg.getCtlIdx() };
                if (!parser.WasEmptyTag())
                    menu.Entries.AddRange(MenuEntry.Read(parser, menu, null));
                menus.Add(menu);
            }
            return menus;
        }

        /// <summary>the entries, depth first; when available, only the shown and enabled ones the user reaches</summary>
        internal IEnumerable<MenuEntry> All(bool available) { return MenuEntry.Walk(Entries, available); }

        internal MenuEntry getEntryByAccessKey(KeyboardItem keyboardItem) { return All(true).FirstOrDefault(e => keyboardItem.equals(e.AccessKey)); }

        public object getToolbar(MgFormBase form) { return "toolbar:" + form.getTask().getTaskTag(); }

        public override string ToString() { return "menu:" + Name; }
    }

    /// <summary>a menu entry: a submenu of entries, or a program, an OS command or an event to run</summary>
    public class MenuEntry : GuiMenuEntry
    {
        private static int _lastUid;
        internal readonly List<MenuEntry> Entries = new List<MenuEntry>();
        internal readonly MgMenu Menu;
        internal readonly int Uid = ++_lastUid;
        internal readonly string Name;
        internal readonly KeyboardItem AccessKey;
        internal MenuEntry Parent;
        internal string Text;
        internal bool Checked, Visible = true, Enabled = true;

        internal MenuEntry(MgMenu menu, Dictionary<string, string> attributes)
        {
            Menu = menu;
            Name = Attr(attributes, "name", "");
            Text = Attr(attributes, "text", Name);
            AccessKey = Key(Attr(attributes, "key", null));
        }

        /// <summary>the entry names from the menu's top, joined by \</summary>
        internal string Path { get { return (Parent != null ? Parent.Path + "\\" : "") + Name; } }

        /// <summary>reads entry elements up to the end tag of their menu or entry</summary>
        internal static List<MenuEntry> Read(XmlParser parser, MgMenu menu, MenuEntry parent)
        {
            var entries = new List<MenuEntry>();
            string tag;
            while ((tag = parser.getNextTag()) != null && !tag.StartsWith("/"))
            {
                Dictionary<string, string> attributes = parser.ReadAttributes();
                bool empty = parser.WasEmptyTag();
                string type = Attr(attributes, "type", null);
                MenuType kind = type != null ? (MenuType)Enum.Parse(typeof(MenuType), type, true) : MenuType.MENU;
                MenuEntry entry = kind == MenuType.PROGRAM ? new MenuEntryProgram(menu, attributes)
                    : kind == MenuType.OS_COMMAND ? new MenuEntryOSCommand(menu, attributes)
                    : kind == MenuType.MENU ? new MenuEntry(menu, attributes) : new MenuEntryEvent(menu, attributes, kind);
                entry.Parent = parent;
                if (!empty)
                    entry.Entries.AddRange(Read(parser, menu, entry));
                entries.Add(entry);
            }
            parser.setCurrIndex2EndOfTag();
            return entries;
        }

        internal static IEnumerable<MenuEntry> Walk(IEnumerable<MenuEntry> entries, bool available)
        {
            foreach (MenuEntry entry in entries.Where(e => !available || e.Visible && e.Enabled))
            {
                yield return entry;
                foreach (MenuEntry child in Walk(entry.Entries, available))
                    yield return child;
            }
        }

        internal static string Attr(Dictionary<string, string> attributes, string name, string defaultValue)
        {
            string value;
            return attributes.TryGetValue(name, out value) ? value : defaultValue;
        }

        protected static int Int(Dictionary<string, string> attributes, string name) { return int.Parse(Attr(attributes, name, "0")); }

        protected static List<string> Vars(Dictionary<string, string> attributes)
        {
            string vars = Attr(attributes, "vars", null);
            return vars != null ? vars.Split(',').ToList() : null;
        }

        /// <summary>a key written MODIFIER+CODE or CODE (e.g. CTRL+67)</summary>
        protected static KeyboardItem Key(string key)
        {
            if (key == null)
                return null;
            int plus = key.LastIndexOf('+');
            return new KeyboardItem(int.Parse(key.Substring(plus + 1)), plus < 0 ? Modifiers.NOT_USED : (Modifiers)Enum.Parse(typeof(Modifiers), key.Substring(0, plus), true));
        }

        public override MenuType menuType() { return MenuType.MENU; }

        public override string ToString() { return "entry:" + Path; }
    }

    public class MenuEntryProgram : MenuEntry
    {
        public int Idx { get; private set; }
        public int Comp { get; private set; }
        public char SourceContext { get; private set; }
        public int ReturnCtxIdVee { get; private set; }
        public List<string> MainProgVars { get; private set; }

        internal MenuEntryProgram(MgMenu menu, Dictionary<string, string> attributes) : base(menu, attributes)
        {
            Idx = Int(attributes, "program");
            Comp = Int(attributes, "comp");
            SourceContext = Attr(attributes, "source", "\0")[0];
            ReturnCtxIdVee = Int(attributes, "return");
            MainProgVars = Vars(attributes);
        }

        public MgMenu getParentMgMenu() { return Menu; }
        public override MenuType menuType() { return MenuType.PROGRAM; }
    }

    public class MenuEntryOSCommand : MenuEntry
    {
        public string OsCommand { get; private set; }
        public bool Wait { get; private set; }
        public CallOsShow Show { get; private set; }

        internal MenuEntryOSCommand(MgMenu menu, Dictionary<string, string> attributes) : base(menu, attributes)
        {
            OsCommand = Attr(attributes, "command", "");
            Wait = Attr(attributes, "wait", "N") == "Y";
            Show = (CallOsShow)Enum.Parse(typeof(CallOsShow), Attr(attributes, "show", "NORMAL"), true);
        }

        public override MenuType menuType() { return MenuType.OS_COMMAND; }
    }

    /// <summary>an internal event (raised as its keyboard event), a user event or a trigger event (an internal event code)</summary>
    public class MenuEntryEvent : MenuEntry
    {
        private readonly MenuType _kind;

        public string DestinationContext { get; private set; }
        public KeyboardItem KbdEvent { get; private set; }
        public List<string> MainProgVars { get; private set; }
        public int UserEvtIdx { get; private set; }
        public int UserEvtCompIndex { get; private set; }
        public int InternalEvent { get; private set; }

        internal MenuEntryEvent(MgMenu menu, Dictionary<string, string> attributes, MenuType kind) : base(menu, attributes)
        {
            _kind = kind;
            DestinationContext = Attr(attributes, "dest", null);
            KbdEvent = Key(Attr(attributes, "kbd", null));
            MainProgVars = Vars(attributes);
            if (kind == MenuType.USER_EVENT)
            {
                UserEvtIdx = Int(attributes, "event");
                UserEvtCompIndex = Int(attributes, "comp");
            }
            else
                InternalEvent = Int(attributes, "event");
        }

        public override MenuType menuType() { return _kind; }
    }
}
