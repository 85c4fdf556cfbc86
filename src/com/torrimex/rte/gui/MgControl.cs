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

    /// <summary>
    /// Shows each property given by an expression whose value changed
    /// </summary>
    internal void refreshControlPropsOnExpression()
    {
      foreach (Property prop in Properties)
        if (prop.isExpression())
          prop.RefreshDisplay(false);
    }

    /// <summary>
    /// Shows again the value the control holds, dropping what the GUI shows instead
    /// </summary>
    internal void SetPrevValue()
    {
      Commands.addAsync(CommandType.SET_VALUE, this, getDisplayLine(false), Text);
    }

    /// <summary>
    /// Sends the boolean property by logic nesting: a control nested in this one shows its own value and its
    /// container's; this control shows val when updateThis, else its computed value only passes on
    /// </summary>
    internal void updatePropertyLogicNesting(int propId, CommandType commandType, bool val, bool updateThis)
    {
      if (updateThis)
        Commands.addAsync(commandType, this, val);
      else
        val = GetComputedBooleanProperty(propId, true);
      foreach (MgControlBase ctrl in getForm().CtrlTab.Controls)
        if (ctrl.getParent() == this)
          ((MgControl)ctrl).updatePropertyLogicNesting(propId, commandType, val && ctrl.GetComputedBooleanProperty(propId, true), true);
    }
  }
}
