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
        OPEN_FORM, CREATE_CONTROL, CLOSE_FORM, SET_VALUE, SET_FOCUS, SET_SELECTION, SET_PROPERTY, SET_TOOLBAR, BEEP
    }

    public static partial class Commands
    {
        private static readonly List<string> _queue = new List<string>();

        public static void addAsync(CommandType commandType, params object[] args)
        {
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
        public static int messageBox(GuiMgForm form, string title, string message, int style) { Invoke("MESSAGE_BOX", form, title, message, style); return 0; }
        public static void OpenFormDesigner(MgFormBase form, bool adminMode) { Invoke("OPEN_FORM_DESIGNER", form, adminMode); }

        public static bool canFocus(GuiMgControl control) { return false; }
        public static bool getHasIndent(GuiMgControl control) { return false; }
        public static bool getIsTopOfTextBox(MgControlBase control, int line) { return false; }
        public static bool getIsEndOfTextBox(MgControlBase control, int line) { return false; }
        public static string getSelectedIndice(GuiMgControl control) { return ""; }
        public static void postCharEvent(GuiMgControl control, int line, char chr) { Invoke("POST_CHAR", control, line, chr); }
        public static void setGetSuggestedValueOfChoiceControlOnTagData(MgControlBase control, int line, bool value) { }
        public static void setSuggestedValue(GuiMgControl control, string suggestedValue) { Invoke("SET_SUGGESTED_VALUE", control, suggestedValue); }

        public static int invokeUDP(double contextID) { return 0; }
        public static string fileOpenDialogBox(string caption, string initialDir, string fileName, string filterString, bool checkExist, bool multiSelect) { return ""; }
        public static IntPtr CreateGuiWindow(uint exStyle, string className, string windowName, uint style, int x, int y, int width, int height, IntPtr hwndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lParam) { return IntPtr.Zero; }
        public static void DestroyGuiWindow(IntPtr hWnd) { }
        public static void CreateRichWindow(long contextID, IntPtr ctrlPtr, IntPtr prmPtr, uint style, uint dwExStyle) { }
        public static void printPreviewStart(long contextID, IntPtr ioPtr, int copies, bool enablePDlg, MgFormBase callerForm) { }
        public static void printPreviewSetCursor(IntPtr prnPrevData) { }
        public static void printPreviewUpdate(IntPtr prnPrevData) { }
        public static void printPreviewShow(IntPtr hWnd) { }
        public static IntPtr printPreviewGetActiveForm() { return IntPtr.Zero; }
        public static void printPreviewClose(IntPtr printPreviewData, IntPtr hWnd) { }
        public static int showPrintDialog(IntPtr gpd) { return 0; }
    }
}
