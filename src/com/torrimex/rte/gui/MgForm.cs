using System;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.util;

namespace com.torrimex.rte.gui
{
  /// <summary>
  /// The runtime's form: a task's form with its table rows, its frame duties and its menus
  /// </summary>
  internal class MgForm : MgFormBase
  {
    internal MgForm()
    {
    }

    public override MgControlBase ConstructMgControl()
    {
      return new MgControl();
    }

    public override MgControlBase ConstructMgControl(MgControlType type, TaskBase task, int parentControl)
    {
      return new MgControl(type, task, parentControl);
    }

    protected override MgControlBase ConstructMgControl(MgControlType type, MgFormBase parentMgForm, int parentControlIdx)
    {
      return new MgControl(type, parentMgForm, parentControlIdx);
    }

    #region form

    /// <summary>
    /// Sets the subform control (of the parent task, one-based dit index) in which this form is shown
    /// </summary>
    internal void SetSubformControl(Task parentTask, int subformDitIdx)
    {
      setSubFormCtrl(parentTask.getCtrl(subformDitIdx - 1));
    }

    /// <summary>
    /// Attaches the form to the (re-opened) task
    /// </summary>
    internal void SetTask(Task task)
    {
      _task = task;
    }

    internal void Activate()
    {
      Commands.addAsync(CommandType.ACTIVATE_FORM, this, isDialog(), Title);
      Commands.beginInvoke();
    }

    internal void ReinitControls()
    {
    }

    internal void SaveUserState()
    {
    }

    internal void InitMainProgramFormForParallelContext()
    {
    }

    internal void InitGuiObjectsForMDIFrame()
    {
    }

    #endregion

    #region table

    internal void DisplayRow(int rowIdx, bool repeatableOnly, string dataCtrlPairs)
    {
    }

    internal void SetRowToDefaultValues(int rowIdx)
    {
    }

    internal void ClearRow(int rowIdx)
    {
    }

    internal void SetTableRowVisibility(int rowIdx, bool show)
    {
    }

    internal int GetHiddenRowsCountInTable()
    {
      return 0;
    }

    internal void SelectRow(int rowIdx, bool multiMark)
    {
    }

    internal void MarkRow(int rowIdx, bool isMarked)
    {
    }

    internal void ClearTable()
    {
    }

    internal void refreshTable()
    {
      refreshTable(false);
    }

    internal void refreshTable(bool refreshAllRows)
    {
    }

    internal void SuspendPaint(int ditIdx)
    {
    }

    internal void ResumePaint(int ditIdx)
    {
    }

    internal void InsertRows(int rowStart, int count, bool manipulateEditors)
    {
    }

    internal void RemoveRows(int rowStart, int count, bool manipulateEditors)
    {
    }

    internal void ToggleAlternateColorForFirstRow()
    {
    }

    internal void SetVScrollThumbPos(int index)
    {
    }

    internal void SetTableVirtualItemsCount(int count)
    {
    }

    internal void SetVScrollPageSize(int pageSize)
    {
    }

    #endregion

    #region menus

    /// <summary>
    /// The entry of the frame's menu bar with that accelerator, among the entries the user can reach
    /// </summary>
    internal MenuEntry getMenuEntrybyAccessKey(KeyboardItem keyboardItem, MenuStyle menuStyle)
    {
      MgFormBase frameForm = getTopMostFrameForm();
      MgMenu menu = frameForm != null ? (MgMenu)frameForm.getPulldownMenu() : null;
      return menu != null ? menu.getEntryByAccessKey(keyboardItem) : null;
    }

    #endregion
  }
}
