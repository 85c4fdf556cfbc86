// Stand-in for the maker's form base class, its wide part: the top-most form holds the open wide (a larger
// editor of a control's text) and the control it was opened on.
using com.torrimex.unipaas.gui;

namespace com.torrimex.unipaas.management.gui
{
    public partial class MgFormBase
    {
        private MgControlBase _wideControl, _wideParentControl;

        public bool wideIsOpen() { return getTopMostForm()._wideControl != null; }
        public MgControlBase getWideControl() { return _wideControl; }
        public MgControlBase getWideParentControl() { return _wideParentControl; }

        internal void OpenWide(MgControlBase wide, MgControlBase parent)
        {
            _wideControl = wide;
            _wideParentControl = parent;
            Commands.Invoke("OPEN_WIDE", wide, parent, wide.Text);
        }

        /// <summary>closes the wide; its text goes back to the control it was opened on</summary>
        internal void CloseWide()
        {
            MgControlBase parent = _wideParentControl;
            parent.Text = _wideControl.Text;
            Commands.Invoke("CLOSE_WIDE", _wideControl);
            _wideControl = _wideParentControl = null;
            Commands.addAsync(CommandType.SET_VALUE, parent, parent.getDisplayLine(false), parent.Text);
            Commands.beginInvoke();
        }
    }
}
