using System;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;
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

    /// <summary>
    /// Shows the values of the task the form is attached to again
    /// </summary>
    internal void ReinitControls()
    {
      refreshControls(false);
      Commands.beginInvoke();
    }

    /// <summary>
    /// Keeps the state the user gave the form, for the forms user state file
    /// </summary>
    internal void SaveUserState()
    {
      FormUserState.GetInstance().Save(this);
    }

    /// <summary>
    /// The main program's form of a parallel context is created on a hidden mediator form rather than in the MDI frame
    /// (no flicker); it is the context's frame, mapped on the MDI frame's objects by InitGuiObjectsForMDIFrame
    /// </summary>
    internal void InitMainProgramFormForParallelContext()
    {
      RuntimeContext context = ContextsManager.GetRuntimeContext(getTask().ContextID);
      context.FrameForm = this;
      context.IsMDI = true;
      Commands.addAsync(CommandType.CREATE_GUI_MG_FORM, null, this, ConcreteWindowType, Title, false, false, false);
    }

    /// <summary>
    /// Maps the frame of a parallel context (and its status bar) on the MDI frame of the global context's main program
    /// </summary>
    internal void InitGuiObjectsForMDIFrame()
    {
      Task globalMainProg = RTEmanager.GetMainProgram(ContextsManager.GlobalcontextID, 0);
      ContextsManager.GetRuntimeContext(getTask().ContextID).CreateControlsMapEntriesForMDIFrame(globalMainProg.getForm());
    }

    #endregion

    #region table

    /// <summary>
    /// The row's controls take the values the engine hands over. dataCtrlPairs: "DIT=VALUE" pairs separated by ';'
    /// (DIT the control's one-based dit index). With repeatableOnly the controls outside the table keep theirs;
    /// else they show theirs (line 0).
    /// </summary>
    internal void DisplayRow(int rowIdx, bool repeatableOnly, string dataCtrlPairs)
    {
      foreach (string pair in dataCtrlPairs.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
      {
        int eq = pair.IndexOf('=');
        MgControlBase ctrl = getCtrl(int.Parse(pair.Substring(0, eq)) - 1);
        if (ctrl.IsRepeatable || !repeatableOnly)
          Commands.addAsync(CommandType.SET_VALUE, ctrl, ctrl.IsRepeatable ? rowIdx : 0, pair.Substring(eq + 1));
      }
      Commands.beginInvoke();
    }

    /// <summary>
    /// The row's controls on fields show their fields' default values
    /// </summary>
    internal void SetRowToDefaultValues(int rowIdx)
    {
      for (int i = 0; i < CtrlTab.getSize(); i++)
      {
        MgControlBase ctrl = getCtrl(i);
        if (ctrl.IsRepeatable && ctrl.getField() != null)
          Commands.addAsync(CommandType.SET_VALUE, ctrl, rowIdx, ctrl.getField().getMagicDefaultValue());
      }
      Commands.beginInvoke();
    }

    /// <summary>
    /// Clears the row's tag data (what the table keeps for the row's controls)
    /// </summary>
    internal void ClearRow(int rowIdx)
    {
      Commands.addAsync(CommandType.CLEAR_ROW, getTableCtrl(), rowIdx);
    }

    internal void SetTableRowVisibility(int rowIdx, bool show)
    {
      Rows[rowIdx].Visible = show;
      Commands.addAsync(CommandType.SET_ROW_VISIBLE, getTableCtrl(), rowIdx, show);
      Commands.beginInvoke();
    }

    internal int GetHiddenRowsCountInTable()
    {
      return Rows.FindAll(row => !row.Visible).Count;
    }

    /// <summary>
    /// Selects the row; Int32.MinValue selects none
    /// </summary>
    internal void SelectRow(int rowIdx, bool multiMark)
    {
      Commands.addAsync(CommandType.SELECT_ROW, getTableCtrl(), rowIdx == Int32.MinValue ? (object)"none" : rowIdx, multiMark);
    }

    internal void MarkRow(int rowIdx, bool isMarked)
    {
      Commands.addAsync(CommandType.MARK_ROW, getTableCtrl(), rowIdx, isMarked);
      Commands.beginInvoke();
    }

    internal void ClearTable()
    {
      Commands.addAsync(CommandType.CLEAR_TABLE, getTableCtrl());
      Commands.beginInvoke();
    }

    internal void refreshTable()
    {
      refreshTable(false);
    }

    internal void refreshTable(bool refreshAllRows)
    {
      Commands.addAsync(CommandType.REFRESH_TABLE, getTableCtrl(), refreshAllRows);
      Commands.beginInvoke();
    }

    internal void SuspendPaint(int ditIdx)
    {
      Commands.addAsync(CommandType.SUSPEND_PAINT, getCtrl(ditIdx - 1));
      Commands.beginInvoke();
    }

    internal void ResumePaint(int ditIdx)
    {
      Commands.addAsync(CommandType.RESUME_PAINT, getCtrl(ditIdx - 1));
      Commands.beginInvoke();
    }

    /// <summary>
    /// Inserts count new (shown) rows at rowStart
    /// </summary>
    internal void InsertRows(int rowStart, int count, bool manipulateEditors)
    {
      for (int i = 0; i < count; i++)
        Rows.Insert(rowStart, new TableRow());
      Commands.addAsync(CommandType.INSERT_ROWS, getTableCtrl(), rowStart, count, manipulateEditors);
    }

    /// <summary>
    /// Removes count rows from rowStart on
    /// </summary>
    internal void RemoveRows(int rowStart, int count, bool manipulateEditors)
    {
      Rows.RemoveRange(rowStart, count);
      Commands.addAsync(CommandType.REMOVE_ROWS, getTableCtrl(), rowStart, count, manipulateEditors);
    }

    internal void ToggleAlternateColorForFirstRow()
    {
      Commands.addAsync(CommandType.TOGGLE_ALTERNATE_COLOR_FOR_FIRST_ROW, getTableCtrl());
    }

    internal void SetVScrollThumbPos(int index)
    {
      Commands.addAsync(CommandType.SET_VSCROLL_THUMB_POS, getTableCtrl(), index);
      Commands.beginInvoke();
    }

    /// <summary>
    /// The count of records the table's scrollbar spans (its rows are a page of them)
    /// </summary>
    internal void SetTableVirtualItemsCount(int count)
    {
      Commands.addAsync(CommandType.SET_VIRTUAL_ITEMS_COUNT, getTableCtrl(), count);
      Commands.beginInvoke();
    }

    internal void SetVScrollPageSize(int pageSize)
    {
      Commands.addAsync(CommandType.SET_VSCROLL_PAGE_SIZE, getTableCtrl(), pageSize);
      Commands.beginInvoke();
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
