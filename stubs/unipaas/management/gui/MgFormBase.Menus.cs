// Stand-in for the maker's form base class, its menus part: a frame's menu bar and toolbar, the editing
// actions' menu entries and the internal help window shown for a form.
using com.torrimex.unipaas.gui;

namespace com.torrimex.unipaas.management.gui
{
    public partial class MgFormBase
    {
        // the help window (a form with help="Y") opened over this form
        internal MgFormBase _internalHelpForm;

        /// <summary>a frame's menu bar (an MgMenu); none for another form and while the context is modal</summary>
        public object getPulldownMenu() { return IsFrame ? Manager.MenuManager.GetPulldownMenu(this) : null; }

        public bool ShouldCreateToolbar { get { return getPulldownMenu() != null; } }

        /// <summary>shows the toolbar of the frame's menu bar</summary>
        public void SetToolBar()
        {
            var menu = (MgMenu)getPulldownMenu();
            if (menu != null)
                Commands.addAsync(CommandType.SET_TOOLBAR, this, menu.getToolbar(this));
        }

        /// <summary>enables the menu entries of an editing action (a MenuCommand)</summary>
        public void EnableActionMenu(int menuCommand, bool enable) { Commands.Invoke("ENABLE_ACTION_MENU", this, menuCommand, enable); }

        /// <summary>the open internal help window of this form; a help window is its own</summary>
        public MgFormBase GetInternalHelpWindowForm() { return IsHelpWindow ? this : _internalHelpForm != null && _internalHelpForm.Opened ? _internalHelpForm : null; }

        public void CloseInternalHelp()
        {
            MgFormBase helpForm = GetInternalHelpWindowForm();
            if (helpForm != null)
                Manager.Abort(helpForm, null);
        }
    }
}
