using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.util;

namespace com.torrimex.rte.gui
{
  /// <summary>
  /// The runtime's control
  /// </summary>
  internal class MgControl : MgControlBase
  {
    internal MgControl()
    {
    }

    internal MgControl(MgControlType type, TaskBase task, int parentControl)
      : base(type, task, parentControl)
    {
    }

    internal MgControl(MgControlType type, MgFormBase parentMgForm, int parentControlIdx)
      : base(type, parentMgForm, parentControlIdx)
    {
    }

    internal bool isCheckBox()
    {
      return Type == MgControlType.CTRL_TYPE_CHECKBOX;
    }

    internal bool isTabControl()
    {
      return Type == MgControlType.CTRL_TYPE_TAB;
    }

    /// <summary>
    /// Whether the user changed the control's value since the focus was set on it
    /// </summary>
    internal bool WasModifiedByUser()
    {
      return ModifiedByUser;
    }

    internal void refreshControlPropsOnExpression()
    {
    }

    internal void SetPrevValue()
    {
    }

    internal void updatePropertyLogicNesting(int propId, CommandType commandType, bool val, bool updateThis)
    {
    }
  }
}
