// Stand-in for the maker's GUI command queue (com.torrimex.unipaas.gui.Commands). The renderer is not
// rebuilt: each command is recorded and printed as a `gui:` line when the queue is invoked; forms,
// controls and other GUI objects print as their stable names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas.gui
{
    public enum CommandType
    {
        ACTIVATE_FORM, ADD_ACCESS_KEYS_TO_COMPONENTS, BRING_WINDOW_TO_FRONT, CONTROL_SET_FOCUS, CREATE_GUI_MG_FORM,
        CREATE_LABEL, DESTROY_GUI_MG_FORM, FORM_SET_COLUMN_SORT_MARK, GET_FRAME_MENUS, GET_TOOLBAR, GUI_SYSTEM_MODAL,
        INITIAL_FORM_LAYOUT, MENU_DESTROY, MENU_INIT, REMOVE_MENU_TOOLBAR, REMOVE_OLD_MENU_BAR, RTETIMER_START,
        SET_ALIGNMENT, SET_CARET, SET_ENABLE, SET_FLAT_EDIT_ON_CLASSIC_THEME, SET_FORM_CLOSABLE, SET_FORM_ICON,
        SET_LANGUAGE, SET_MIN_MAX_CLOSE_BUTTONS, SET_SIZE, SET_TEXT, SET_TIMER_STATE, SET_TOOLTIP_TIMEOUT, SET_VISIBLE,
        SET_WINDOW_BORDERS, SET_WINDOW_POSITION, SPECIAL_user_env_all_paint, TEXT_SIZE_FACTORING, UNIMGFORM_SETFOCUS,
        UPDATE_CTRLS_MAP_ADD, UPDATE_CTRLS_MAP_REMOVE, XP_THEMES_ENABLE,
        // the library's own commands
        OPEN_FORM, CREATE_CONTROL, CLOSE_FORM, SET_VALUE, SET_FOCUS, SET_SELECTION, SET_PROPERTY, SET_TOOLBAR, BEEP,
        CREATE_TREE_NODE, DELETE_TREE_NODE, MOVE_TREE_NODE, SET_TREE_NODE_EXPANDED, SET_TREE_NODE_CHILDREN_RETRIEVED,
        SELECT_TREE_NODE, SHOW_TREE_TEMP_EDITOR, ALLOW_TREE_UPDATE, CLEAN_TREE,
        CLEAR_ROW, SET_ROW_VISIBLE, SELECT_ROW, MARK_ROW, CLEAR_TABLE, REFRESH_TABLE, SUSPEND_PAINT, RESUME_PAINT, INSERT_ROWS,
        REMOVE_ROWS, TOGGLE_ALTERNATE_COLOR_FOR_FIRST_ROW, SET_VSCROLL_THUMB_POS, SET_VIRTUAL_ITEMS_COUNT, SET_VSCROLL_PAGE_SIZE
    }

    public static partial class Commands
    {
        private static readonly List<string> _queue = new List<string>();

        public static void addAsync(CommandType commandType, params object[] args)
        {
            if (args != null && args.Length == 1 && args[0] is MgTimer)
                ((MgTimer)args[0]).Running = commandType == CommandType.RTETIMER_START;
            lock (_queue)
                _queue.Add("gui: " + commandType + (args != null && args.Length > 0 ? " " + Format(args) : ""));
        }

        /// <summary>carries out the queued commands</summary>
        public static void beginInvoke()
        {
            lock (_queue)
            {
                foreach (string command in _queue)
                    Console.WriteLine(command);
                _queue.Clear();
            }
        }

        /// <summary>a command carried out at once, after the queued ones</summary>
        internal static void Invoke(string command, params object[] args)
        {
            lock (_queue)
            {
                beginInvoke();
                Console.WriteLine("gui: " + command + (args.Length > 0 ? " " + Format(args) : ""));
            }
        }

        /// <summary>the printed form of values: GUI objects by their stable names</summary>
        public static string Format(params object[] args)
        {
            return string.Join(" ", args.Select(FormatOne));
        }

        private static string FormatOne(object value)
        {
            if (value == null) return "null";
            if (value is bool) return (bool)value ? "true" : "false";
            if (value is char) return (char)value == '\0' ? "\\0" : value.ToString();
            if (value is string) return (string)value == "" ? "\"\"" : (string)value;
            if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            if (value is IEnumerable) return "[" + string.Join(",", ((IEnumerable)value).Cast<object>().Select(FormatOne)) + "]";
            return value.ToString();
        }

        // ---- the GUI's own answers and actions ----
        public static void MapWidget(object widget) { Invoke("MAP_WIDGET", widget); }
        public static void ClearImagesCache() { Invoke("CLEAR_IMAGES_CACHE"); }
        /// <summary>a message box on the form; the answer is the button the person chose (a queued `user answer N`), else 2 (cancelled)</summary>
        public static int messageBox(GuiMgForm form, string title, string message, int style)
        {
            Invoke("MESSAGE_BOX", form, title, message, style);
            string[] answer = GuiUser.NextAnswer();
            return answer != null ? int.Parse(answer[0]) : 2;
        }
        public static void OpenFormDesigner(MgFormBase form, bool adminMode) { Invoke("OPEN_FORM_DESIGNER", form, adminMode); }


    }
}
