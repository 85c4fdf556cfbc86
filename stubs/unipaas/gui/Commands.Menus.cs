// Stand-in for the maker's GUI command queue, its menus part: a context menu and the activation of a form
// (from the window list), carried out at once.
namespace com.torrimex.unipaas.gui
{
    public static partial class Commands
    {
        public static void ShowContextMenu(GuiMgControl control, GuiMgForm form, int left, int top, int line) { Invoke("SHOW_CONTEXT_MENU", control, form, left, top, line); }
        public static void ActivateForm(GuiMgForm form) { Invoke("ACTIVATE", form); }
    }
}
