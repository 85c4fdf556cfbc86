/*
 * Runtime operations that the engine calls through RteExecutorEndpoint. RegisterHandlers wraps the
 * methods of this partial class in delegates and registers them. Calls then arrive with task IDs,
 * 1-based control indexes (ditIdx, where 0 means no control), context IDs passed as doubles, or
 * raw pointers to marshalled structures. Most handlers find a Task through
 * RTEmanager.TasksManager, reach its form or a control with getCtrl(ditIdx - 1), and queue GUI
 * work with Commands.addAsync, which a later Commands.beginInvoke sends. Shared state lives in the
 * RuntimeContext objects from ContextsManager (last focused task, frame form, clicked control) and
 * in form flags such as ErrorOccured, which UpdateStatusBar sets and SetFocus and ClearStatusBar
 * consume. Interop calls unmarshal ManagedExpVal values or key arrays from pointers, pass them to
 * DNManager, DNSnippetManager or RteExpressionEvaluator, and marshal results back into the
 * caller's memory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using com.torrimex.unipaas;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas.gui;
using com.torrimex.util;
using com.torrimex.rte.exp;
using com.torrimex.unipaas.management.gui;
using com.torrimex.rte.gui;
using com.torrimex.rte.dotnet;
using com.torrimex.rte.data;
using com.torrimex.unipaas.exceptions;
using com.torrimex.unipaas.gui.low;
using com.torrimex.unipaas.util;
using com.torrimex.rte.env;
using com.torrimex.rte.util;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.exp;
using com.torrimex.unipaas.management.exp.value;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.unipaas.bl;
using com.torrimex.unipaas.dotnet;
using DNManager = com.torrimex.rte.dotnet.DNManager;
using SharedTypes_Managed;

namespace com.torrimex.rte {
    /// <summary>
    /// handles the execution of Runtime layer ops
    /// </summary>
    partial class RteExecutor {

        /// <summary>
        /// Static adapter whose members are registered directly in RegisterHandlers, with no
        /// instance. Each call forwards to the DVControlManager of the form that belongs to the
        /// task with the given ID. Inside this class the simple name DVControlManager resolves to
        /// the class itself, so the management.gui type must be named with global::.
        /// </summary>
        private static class DVControlManager {
            /// <summary>
            /// The manager is looked up again on every call rather than cached, so it always
            /// follows the task's current form. The chain needs the ID to name an existing task
            /// that has a form.
            /// </summary>
            private static global::com.torrimex.unipaas.management.gui.DVControlManager GetDVControlManager(int taskID) { return RTEmanager.TasksManager.GetTaskByID(taskID).getForm().DVControlManager; }

            /// <summary>
            /// Load start and load end are plain forwards to the form's manager and take only the
            /// task ID.
            /// </summary>
            internal static void InitiateLoadingDataTable(int taskID) {
                GetDVControlManager(taskID).InitiateLoadingDataTable();
            }

            internal static void TerminateLoadingDataTable(int taskID) {
                GetDVControlManager(taskID).TerminateLoadingDataTable();
            }

            /// <summary>
            /// Returns whatever the manager's InsertRow returns, unchanged, through the endpoint
            /// delegate.
            /// </summary>
            internal static int InsertRow(int taskID) {
                return GetDVControlManager(taskID).InsertRow();
            }

            /// <summary>
            /// Gives two results through ref parameters. nextPosIsn receives the value returned by
            /// the manager's DeleteRow. nextRowIdx is read from DVDataTableObj.CurrRow only after
            /// the delete, so it is the current row as the deletion left it.
            /// </summary>
            internal static void DeleteRow(int taskID, int rowIdx, ref int nextPosIsn, ref int nextRowIdx) {
                global::com.torrimex.unipaas.management.gui.DVControlManager dvControlManager = GetDVControlManager(taskID);
                nextPosIsn = dvControlManager.DeleteRow(rowIdx); //delete from the data structures
                nextRowIdx = dvControlManager.DVDataTableObj.CurrRow;
            }

            /// <summary>
            /// fldIdx is passed through unchanged, unlike the ditIdx - 1 conversion used for
            /// controls in the rest of this class.
            /// </summary>
            internal static void ComputeAndRefreshColumnValue(int taskID, int fldIdx) {
                GetDVControlManager(taskID).ComputeColumnValue(fldIdx);
            }

            /// <summary>
            /// Undoes pending changes for one column at row position pos through the form's
            /// manager.
            /// </summary>
            internal static void RejectColumnChanges(int taskID, int pos, int fldIdx) {
                GetDVControlManager(taskID).RejectColumnChanges(pos, fldIdx);
            }
        }

        /// <summary>
        /// The font and color tables are filled from the content string by the static Environment
        /// class of the rte.env namespace. It is named in full because the using of System makes a
        /// plain Environment ambiguous.
        /// </summary>
        internal void FillFontsTable(String content) {
            global::com.torrimex.rte.env.Environment.FillFontsTable(content);
        }

        internal void FillColorsTable(String content) {
            global::com.torrimex.rte.env.Environment.FillColorsTable(content);
        }

        internal void SetProcessDPIAwareness() {
            Manager.SetProcessDPIAwareness();
        }

        /// <summary>
        /// Setting the logo file name shows the splash form at once with that file.
        /// CloseSplashWindow closes it through the same SpashScreenManager singleton.
        /// </summary>
        internal void SetLogoFileName(String fileName) {
            SpashScreenManager.Instance.ShowSplashForm(fileName);
        }

        /// <summary>
        /// The themes switch is queued as a GUI command with a null target and sent immediately
        /// with beginInvoke, so it does not wait for the next flush.
        /// </summary>
        internal void EnableXPThemes(Boolean enableXPThemes) {
            Commands.addAsync(CommandType.XP_THEMES_ENABLE, null, enableXPThemes);
            Commands.beginInvoke();
        }

        /// <summary>
        /// Parses an XML assembly description with an MgSAXParser driven by AssembliesSaxHandler.
        /// Any exception from parsing or from the handler is written to the current context's log
        /// and is not passed back to the caller.
        /// </summary>
        internal void AddAssembly(String content) {
            try {
                MgSAXParser xmlParser = new MgSAXParser(new global::com.torrimex.unipaas.util.AssembliesSaxHandler());
                xmlParser.Parse(content);
            } catch (Exception e) {
                RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(), e.Message);
            }
        }

        /// <summary>
        /// Assemblies are removed by the integer hash code they are identified by, the same kind of
        /// key the DN object calls take as assemblyHashcode.
        /// </summary>
        internal void RemoveAssembly(int hashcode) {
            ReflectionServices.RemoveAssembly(hashcode);
        }

        internal void ReloadMenus(double contextID, int ctlIdx, String xmlData) {
            // contextID arrives as a double and is cast to long for every RTEmanager and
            // ContextsManager lookup. This cast repeats in every context-based method here.
            Task mainProg = RTEmanager.GetMainProgram((long)contextID, ctlIdx);
            byte[] newMenuData = System.Text.Encoding.Unicode.GetBytes(xmlData);
            if ((mainProg.getMenusContent().Length != newMenuData.Length)
                 || !Misc.CompareByteArray(mainProg.getMenusContent(), newMenuData, newMenuData.Length)) {
                // The new bytes are stored even when no frame form exists. The next ReloadMenus
                // call therefore compares against them and does not rebuild for the same XML
                // again.
                mainProg.setMenusContent(System.Text.Encoding.Unicode.GetBytes(xmlData));
                // The menu is loaded only for mainProg. Therefore, the correct form to send to Gui is
                // the frame form (if there is a frame).
                // If there is no frame, then we may damage everything - but it shouldn't happen since
                // the MenuManager is used only when a frame exists
                MgFormBase formToSendToGui = ContextsManager.GetRuntimeContext((long)contextID).FrameForm;
                // Without a frame form no GUI command is queued and the rebuild is skipped, so
                // only the stored menu content changes.
                if (formToSendToGui != null)
                {
                    // Destroy is queued before the rebuild and init after it, so the GUI removes
                    // the old menu before it is asked to set up the new one. This method does not
                    // call beginInvoke, so both commands wait for a later flush.
                    Commands.addAsync(CommandType.MENU_DESTROY, formToSendToGui);
                    Manager.MenuManager.destroyAndRebuild();
                    Commands.addAsync(CommandType.MENU_INIT, formToSendToGui);
                }
            }
        }

        /// <summary>
        /// Reads saved form state under the fixed key passed here. SaveFormsUserState writes it
        /// back unless DisableFormsUserState has set IsDisabled on the same singleton.
        /// </summary>
        internal void LoadFormsUserState() {
            FormUserState.GetInstance().Read("FormsUserStateOL");
        }

        internal void DisableFormsUserState() {
            FormUserState.GetInstance().IsDisabled = true;
        }

        /// <summary>
        /// IsDisabled suppresses only saving; loading does not check it.
        /// </summary>
        internal void SaveFormsUserState() {
            if (!FormUserState.GetInstance().IsDisabled)
                FormUserState.GetInstance().Write();
        }

        /// <summary>
        /// Insert mode is toggled on the current context, not on a context chosen by the caller.
        /// </summary>
        internal void ToggleInsertMode() {
            ContextsManager.GetRuntimeContext(Manager.GetCurrentContextID()).ToggleInsertMode();
        }

        /// <summary>
        /// Opens a task from XML and adjusts menu modality. The parent form is the current runtime
        /// context's frame form when the parent is the main program, the parent task's own form
        /// otherwise, and null when parentFormTskID finds no task.
        /// </summary>
        internal void OpenTask(double contextID, String xmlData, int parentFormTskID, int triggeringParentTaskID) {
            MgFormBase parentForm = null;
            Task parentTask = RTEmanager.TasksManager.GetTaskByID(parentFormTskID);

            if (parentTask != null)
            {
                parentForm = parentTask.isMainProg() ? Manager.GetCurrentRuntimeContext().FrameForm : parentTask.getForm();
            }
            
            // fillData creates the task from xmlData in the given context, with parentForm as its
            // parent form. The modality step below needs the returned task.
            Task newTask = RTEmanager.TasksManager.fillData((long)contextID, xmlData, parentForm);

            Task triggeringParentTask = RTEmanager.TasksManager.GetTaskByID(triggeringParentTaskID);
            // Modality changes only for non-main tasks, and only in three cases: no triggering
            // parent, a main-program trigger, or a trigger whose IsInteractive differs from the
            // new task. For example, a non-interactive task opened from an interactive one sets
            // modal to true. Two interactive tasks in a row leave the menu state as it is.
            if (!newTask.isMainProg()) {
                if (triggeringParentTask == null || triggeringParentTask.isMainProg() || triggeringParentTask.IsInteractive != newTask.IsInteractive) {
                    Manager.MenuManager.SetModal((long)contextID, !newTask.IsInteractive);
                }
            }
        }

        /// <summary>
        /// Unlike OpenTask, this always sets modal to true. It does so only when the parent is
        /// missing, is the main program, or is interactive; a non-interactive parent leaves the
        /// menu state unchanged.
        /// </summary>
        internal void OpenPartiallyLoadedTask(double contextID, int taskID, int parentTaskID) {
            RTEmanager.TasksManager.OpenPartiallyLoadedTask((long)contextID, taskID, parentTaskID);

            Task parentTask = RTEmanager.TasksManager.GetTaskByID(parentTaskID);
            if (parentTask == null || parentTask.isMainProg() || parentTask.IsInteractive)
            {
                Manager.MenuManager.SetModal((long)contextID, true);
            }
        }

        /// <summary>
        /// Flags the task so later calls such as ShowContextMenu skip it. An unknown ID is only
        /// logged as a warning.
        /// </summary>
        internal void IsClosing(int taskID) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null)
                task.IsClosing = true;
            else
                RTEmanager.CoreExecutor.WriteWarningToLog(Manager.GetCurrentContextID(), "Task " + taskID + " wasn't found.");
        }

        internal void OpenForm(int taskID, int subformParentTaskTag, int subformDitIdx) {
            RTEmanager.TasksManager.OpenForm(taskID, subformParentTaskTag, subformDitIdx);
        }

        internal void ActivateOrphanForm(int newTaskID, int oldTaskID) {
            RTEmanager.TasksManager.ActivateOrphanForm(newTaskID, oldTaskID);
        }

        /// <summary>
        /// Returns true whenever the context exists, even when no form was found to focus. The
        /// target is the top-most form of the context's last focused task, or the frame form when
        /// there is none. The focus command is queued and flushed at once.
        /// </summary>
        internal bool ContextSetFocus(double contextID) {
            bool result = false;
            RuntimeContext rtCtx = ContextsManager.GetRuntimeContext((long)contextID);
            if (rtCtx != null)
            {
                MgFormBase frm;
                if (rtCtx.LastFocusedTask != null)
                    frm = rtCtx.LastFocusedTask.getTopMostForm();
                else
                    frm = rtCtx.FrameForm;

                if (frm != null)
                {
                    Commands.addAsync(CommandType.UNIMGFORM_SETFOCUS, frm, true);
                    Commands.beginInvoke();
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Lets the engine flush the queued GUI commands without doing anything else.
        /// </summary>
        internal void InvokeGuiCommangs() {
            Commands.beginInvoke();
        }

        internal void CloseForm(int taskID) {
            RTEmanager.TasksManager.CloseForm(taskID);
        }

        /// <summary>
        /// Restores menu modality before the task is closed. The earlier state counts as non-modal
        /// when the triggering parent is the main program or is interactive. If the closing task's
        /// IsInteractive differs from that, modal is set to the opposite of the earlier state. For
        /// example, closing a non-interactive task started from an interactive parent gives earlier
        /// = true, a mismatch, and SetModal(false).
        /// </summary>
        internal void CloseTask(int taskID, bool currentTaskFormIsNowOrphan, int triggeringParentTaskID, bool inSubformArea)
        {
            Task triggeringParentTask = RTEmanager.TasksManager.GetTaskByID(triggeringParentTaskID);
            Task currentTask = RTEmanager.TasksManager.GetTaskByID(taskID);
            // Both lookups run before TasksManager.CloseTask. The main program, and a task whose
            // triggering parent is not found, skip the modality step.
            if (currentTask != null && !currentTask.isMainProg() && triggeringParentTask != null) {
                bool isInModalEarlierSituaiton = triggeringParentTask.isMainProg() || triggeringParentTask.IsInteractive;
                if (currentTask.IsInteractive != isInModalEarlierSituaiton)
                    Manager.MenuManager.SetModal(triggeringParentTask.ContextID, !isInModalEarlierSituaiton);
            }
            RTEmanager.TasksManager.CloseTask(taskID, currentTaskFormIsNowOrphan, triggeringParentTaskID, inSubformArea);
        }

        /// <summary>
        /// Shows a message box owned by the form that has focus in the task's context: the last
        /// focused task's top-most form, or else the frame form. An unknown task gives a null
        /// owner. The value from Commands.messageBox is returned unchanged.
        /// </summary>
        internal int ShowMessageBox(int taskID, String title, String message, int style)
        {
            
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgFormBase frm = null;

            if (task != null)
            {
                // The owner form comes from the task's own context, not from the current context.
                var rtCtx = ContextsManager.GetRuntimeContext(task.ContextID);
                frm = rtCtx.LastFocusedTask != null ? rtCtx.LastFocusedTask.getTopMostForm() : rtCtx.FrameForm;
            }

            int result = Commands.messageBox(frm, title, message, style);

            if (frm != null)
            {
                //Gui messagebox is unfriendly modal 
                // without this command - menu items remain disabled after messagebox dialog closes
                Commands.addAsync(CommandType.UNIMGFORM_SETFOCUS, frm);
                Commands.beginInvoke();
            }

            return result;
        }

        /// <summary>
        /// Moves focus to a control (ditIdx above 0) or to the task itself (ditIdx 0), records the
        /// task as last focused in both TasksManager and its context, and places the caret. The
        /// previous clicked and parked controls are captured first, because the early exits compare
        /// against them before they are overwritten.
        /// </summary>
        internal void SetFocus(int taskID, int ditIdx, int line, int position, Boolean activateForm)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            var rtCtx = ContextsManager.GetRuntimeContext(task.ContextID);
            MgControlBase lastFocusedCtrl = rtCtx.CurrentClickedCtrl;

            MgControlBase ctrl = null, lastParkedCtrl = null;
            // ditIdx is 1-based. With 0, ctrl and lastParkedCtrl both stay null.
            if (ditIdx != 0)
            {
                ctrl = task.getCtrl(ditIdx - 1);
                lastParkedCtrl = task.getLastParkedCtrl();
            }

            // While print preview should keep focus, a request for the control that is already
            // parked only reselects it, and the method returns before any bookkeeping. With ditIdx
            // 0 both values are null and equal, so nothing happens at all.
            if (PrintPreviewFocusManager.GetInstance().ShouldPrintPreviewBeFocused && ctrl == lastParkedCtrl)
            {
                if (ctrl != null) {
                    Manager.SetSelect(ctrl);
                }
                return;
            }
            
            // From here on this task is the focused one. Clearing CurrentClickedCtrl means the
            // next call finds no clicked control.
            RTEmanager.TasksManager.LastFocusedTask = task;
            rtCtx.LastFocusedTask = task;
            rtCtx.CurrentClickedCtrl = null;
            if (ditIdx != 0) {
                // ctrlForm is taken from the addressed control before the wide redirect, so the
                // ErrorOccured checks below read that form and not the wide window's form.
                MgFormBase ctrlForm = ctrl.getForm();
                // While a wide window is open on the form, focus goes to the wide control of the
                // top-most form instead.
                if (ctrlForm.wideIsOpen()) {
                    ctrl = ctrl.getTopMostForm().getWideControl();
                }

                // A .NET control that is already parked and was also the clicked control is left
                // alone, and no focus request is sent for it.
                if (ctrl == lastParkedCtrl && ctrl.IsDotNetControl() && ctrl == lastFocusedCtrl)
                    return;
                   
                // The new parked control is recorded before focusing. From this point the
                // lastParkedCtrl captured above is the only record of the previous one.
                task.setLastParkedCtrl(ctrl);

                if (!ctrl.isRichEditControl())
                {
                    ctrl.refreshDefaultButton();
                }

                // Focus is forced when the control changes, or when an error was flagged on its
                // form, which UpdateStatusBar does for pane 0. The flag is cleared right after, so
                // it forces focus only once.
                bool focusNeedsToBeSet = ctrl != lastParkedCtrl || ctrlForm.ErrorOccured;
                
                // error has been set on some control on this form, so this time focus needs to be set
                if (ctrlForm.ErrorOccured)
                    ctrlForm.ErrorOccured = false;

                ctrl.SetFocus(ctrl, ctrl.getDisplayLine(false), focusNeedsToBeSet, activateForm);

                // after focus has been set on control, it should be reset to false, otherwise keystrokes on parked control will re-ask for focus (after SetFocus event is processed on Gui thread async)
                ctrl.ModifiedByUser = false;
                ctrl.KeyStrokeOn = false;

                // if position is 0, it means that the cursor will be placed at start
                if (position == 0)
                    Manager.SetSelect(ctrl);
                else
                {
                    // if position is not 0, it means the caret(cursor) needs to be set at the position in the mask
                    PIC pic = ctrl.getPIC();
                    // Turns a position counted in entered characters into a mask position. Each
                    // index where picIsMask is true pushes the target one place to the right, and
                    // because the loop bound is position itself, the added places are tested too.
                    // For example, position 2 with picIsMask true only at index 1: i=0 no, i=1 yes
                    // so position becomes 3, i=2 no, and the loop ends at 3.
                    for (int i = 0; i < position; i++)
                    {
                        if (pic.picIsMask(i))
                            position++;
                    }

                    // Start, end and caret all get the same value, which gives an empty selection
                    // at that position.
                    Manager.SetSelection(ctrl, position, position, position);
                }
            }
            else
                Manager.SetFocus(task, null, 0, activateForm);

            // Menu actions are refreshed for the newly focused task before the single flush that
            // sends the focus and selection commands together.
            Manager.MenuManager.refreshMenuActionForTask(task);

            Commands.beginInvoke();
        }

        /// <summary>
        /// Showing or hiding the caret is queued on the task's top-most form. There is no flush
        /// here, so it goes out with the next beginInvoke.
        /// </summary>
        internal void SetCaret(int taskID, Boolean showCaret)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            Commands.addAsync(CommandType.SET_CARET, task.getForm().getTopMostForm(), showCaret);
        }

        /// <summary>
        /// Stores the inverse of readOnly in the modifiable property as a constant string, so
        /// readOnly true stores FALSE_VALUE_STRING. With ditIdx 0 the method does nothing.
        /// </summary>
        internal void SetCtrlModifiable(int taskID, int ditIdx, Boolean readOnly) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (ditIdx != 0) {

                string modifiableValue = readOnly ? Constants.FALSE_VALUE_STRING : Constants.TRUE_VALUE_STRING;
                MgControlBase ctrl = task.getCtrl(ditIdx - 1);
                ctrl.setProp(PropInterface.PROP_CODE_IS_MODIFIABLE, modifiableValue);
                
                // refresh readonly ctrls, so that their display value matches the gui
                ctrl.getProp(PropInterface.PROP_CODE_IS_MODIFIABLE).RefreshDisplay(true);
            }
        }

        /// <summary>
        /// Sends a mask-editor event to the wide control when a wide window is open. Keyboard keys
        /// on a rich-edit control bypass mask processing and go through PostChar. Every other event
        /// goes through ProcessAction with IME parameters. Both results are cast to int for the
        /// endpoint.
        /// </summary>
        internal int ProcessMaskEditorAction(int taskID, int ditIdx, int internalEventCode, char chr, char raisedBy, int selectStart, int selectEnd, int imeMsg) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);

            if (ctrl.getForm().wideIsOpen())
            {
                ctrl = ctrl.getTopMostForm().getWideControl();
            }

            // for a rich text ctrl, a key raised by the keyboard is posted directly to the control
            if (ctrl.isRichEditControl()
                && internalEventCode == EventCode.KEY
                && GetRaisedByEnum(raisedBy) == RaisedBy.KEYBOARD
            )
            {
                return (int)Manager.TextMaskEditor.PostChar(ctrl, chr.ToString());
            }
            // IME parameters are taken from the control after the wide redirect, so a wide control
            // supplies its own.
            ImeParam imeParam = ctrl.GetImeParam(imeMsg);

            return (int)Manager.TextMaskEditor.ProcessAction(ctrl, internalEventCode, chr.ToString(), selectStart, selectEnd, imeParam);
        }

        /// <summary>
        /// Rich-text actions go to the control as addressed, without the wide redirect that
        /// ProcessMaskEditorAction applies.
        /// </summary>
        internal void ProcessRichTextAction(int taskID, int ditIdx, int internalEventCode)
        {
            var ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);

            ctrl.ProcessRichTextAction(internalEventCode);
        }

        /// <summary>
        /// The row is drawn from dataCtrlPairs by MgForm.DisplayRow. The cast requires the task's
        /// form to be an MgForm, as in the other table calls here.
        /// </summary>
        internal void DisplayRow(int taskID, int rowIdx, Boolean repeatableOnly, String dataCtrlPairs) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = ((MgForm)task.getForm());
            form.DisplayRow(rowIdx, repeatableOnly, dataCtrlPairs);
        }

        internal void SetRowToDefaultValues(int taskID, int rowIdx) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = ((MgForm)task.getForm());
            form.SetRowToDefaultValues(rowIdx);
        }

        /// <summary>
        /// Hiding a row first clears it when the environment's GetAccessTest returns true. Showing
        /// a row never clears it.
        /// </summary>
        internal void SetTableRowVisibility(int taskID, int rowIdx, Boolean show) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = ((MgForm)task.getForm());

            // clear tag data of the rows invisible on gui thread, so that we can attach the correct tag again
            // otherwise data from previous usage is lost and some operations start giving invalid output since 
            // the control has been hidden but the tag data is cleared, for example, ClearRange
            // we can directly access controls here since this is the gui thread wiche is the main accessor for
            // the controls objects as well

            if (!show && ((global::com.torrimex.rte.env.Environment)Manager.Environment).GetAccessTest()) {
                form.ClearRow(rowIdx);
            }

            form.SetTableRowVisibility(rowIdx, show);
        }

        /// <summary>
        /// Passes a DC value set straight to the task's DataView. The cast requires the rte
        /// DataView type. isVector stays an int flag, as received.
        /// </summary>
        internal void PushDcValues(int taskID, int dcValId, char attr, int isVector, String displayData, String linkedData, String linkedFldNulls) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            ((DataView)task.DataView).SetDcValues(dcValId, attr, isVector, displayData, linkedData, linkedFldNulls);
        }

        /// <summary>
        /// Re-evaluates the form properties that are driven by expressions and flushes the
        /// resulting GUI commands right away.
        /// </summary>
        internal void RefreshFormPropsWithExpressions(int taskID) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.getForm().refreshPropsOnExpression();
            Commands.beginInvoke();
        }

        /// <summary>
        /// Does the same for one control. The MgControl cast requires the control to be of that
        /// concrete type.
        /// </summary>
        internal void RefreshControlPropsWithExpressions(int taskID, int ditIdx) {
            MgControl ctrl = ((MgControl)RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1));
            ctrl.refreshControlPropsOnExpression();
            Commands.beginInvoke();
        }

        /// <summary>
        /// The -1 conversion of ditIdx is done here, so the form receives the control's 0-based
        /// index.
        /// </summary>
        internal void SetDCValIdOnControl(int taskID, int ditIdx, int dcValId, Boolean refreshControl) {
            RTEmanager.TasksManager.GetTaskByID(taskID).getForm().setDCValIdOnControl(ditIdx - 1, dcValId, refreshControl);
        }

        /// <summary>
        /// Returns the rows-per-page value, the same value that SetNumberOfRowsInTable writes.
        /// </summary>
        internal int GetNumberOfRowsInTable(int taskID) {
            return RTEmanager.TasksManager.GetTaskByID(taskID).getForm().getRowsInPage();
        }

        /// <summary>
        /// Works for orphan forms as well: when no task has this ID, the form comes from
        /// GetOrphanForm. The table item count and rows-in-page both get the same count, the item
        /// count first.
        /// </summary>
        internal void SetNumberOfRowsInTable(int taskID, int count) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgFormBase form = task != null ? task.getForm() : RTEmanager.TasksManager.GetOrphanForm(taskID);
            form.SetTableItemsCount(count, false);
            form.setRowsInPage(count);
        }

        internal int GetHiddenRowsCountInTable(int taskID) {
            return ((MgForm)RTEmanager.TasksManager.GetTaskByID(taskID).getForm()).GetHiddenRowsCountInTable();
        }

        /// <summary>
        /// NO_VALUE_SET is replaced by Int32.MinValue before SelectRow is called. The table is
        /// refreshed after every selection.
        /// </summary>
        internal void SelectRow(int taskID, int rowIdx) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            var form = ((MgForm)task.getForm());

            if (rowIdx == Constants.NO_VALUE_SET)
                rowIdx = Int32.MinValue;

            form.SelectRow(rowIdx, false);
            form.refreshTable();
        }

        /// <summary>
        /// Marks or unmarks one row for multi-marking. No refresh or flush is done here.
        /// </summary>
        internal void SetMultiMarkState(int taskID, int rowIdx, bool isMarked) {
            var task = RTEmanager.TasksManager.GetTaskByID(taskID);
            ((MgForm)task.getForm()).MarkRow(rowIdx, isMarked);
        }

        internal void SetTaskMode(int taskID, char mode) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.setMode(mode);
        }

        internal void SetEmptyDataview(int taskID, Boolean value) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.DataView.setEmptyDataview(value);
        }

        internal void SetActiveHighlightRowState(int taskID, Boolean value) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.SetActiveHighlightRowState(value);
        }

        /// <summary>
        /// DataViewWasRetrieved and TaskPrefixWasExecuted only set flags on the task; neither
        /// method clears them.
        /// </summary>
        internal void DataViewWasRetrieved(int taskID) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.DataViewWasRetrieved = true;
        }

        internal void TaskPrefixWasExecuted(int taskID) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.TaskPrefixExecuted = true;
        }

        /// <summary>
        /// Passes the row line to the drop-down handler of the addressed combo control.
        /// </summary>
        internal void ProcessComboDroppingDown(int taskID, int ditIdx, int line) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.getCtrl(ditIdx -1).processComboDroppingdown(line);
        }

        /// <summary>
        /// A new RTETimer carries the context, handle and interval to the GUI queue and is sent at
        /// once. StopTimer uses the static RTETimer.StopTimer with the same context and handle, so
        /// that pair identifies a running timer.
        /// </summary>
        internal void StartTimer(double contextID, int timerHdl, int milliseconds) {
            RTETimer rteTimer = new RTETimer((long)contextID, timerHdl, milliseconds);
            Commands.addAsync(CommandType.RTETIMER_START, rteTimer);
            Commands.beginInvoke();
        }

        internal void StopTimer(double contextID, int timerHdl) {
            RTETimer.StopTimer((long)contextID, timerHdl);
        }

        /// <summary>
        /// Clears the status bar when either the form has an error flagged or the caller reports
        /// one, and then resets the form flag. For example, flag false and errorOccured false
        /// change nothing, while flag true clears the bar and resets the flag.
        /// </summary>
        internal void ClearStatusBar(int taskID, int paneIdx, Boolean errorOccured) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null) {
                MgFormBase form = task.getForm();
                if (form != null) {
                    if (form.ErrorOccured || errorOccured) // XCIR-62 
                        Manager.ClearStatusBar(task);
                    if (form.ErrorOccured)
                        form.ErrorOccured = false;
                }
            }
        }

        /// <summary>
        /// Falls back to the context's main program at control index 0 when the task ID is unknown.
        /// Only pane 0 records errorOccured on the form, and SetFocus and ClearStatusBar later read
        /// that flag. Other panes only show text.
        /// </summary>
        internal void UpdateStatusBar(double contextID, int taskID, int paneIdx, String strInfo, bool soundBeep, bool errorOccured) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID) ?? RTEmanager.GetMainProgram((long)contextID, 0);
            if (task != null) {
                MgFormBase form = task.getForm();
                if (form != null) {
                    // pane 0 is reserved
                    if (paneIdx == 0)
                        form.ErrorOccured = errorOccured;

                    form.UpdateStatusBar(paneIdx, strInfo, soundBeep);
                }   
            }
        }

        /// <summary>
        /// Refreshes pull-down menu actions against the context's frame form. Nothing is done when
        /// the task is unknown or the context has no frame form.
        /// </summary>
        internal void RefreshPulldownMenuActions(int taskID) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null) {
                RuntimeContext ctx = ContextsManager.GetRuntimeContext(task.ContextID);
                if (ctx.FrameForm != null) {
                    Manager.MenuManager.RefreshPulldownMenuActions(ctx.FrameForm);
                    Commands.beginInvoke();
                }
            }
        }

        /// <summary>
        /// Chooses the form for a context menu: a live task's form, no form for a task flagged
        /// IsClosing, or the orphan form when no task has this ID. A ditIdx of 0 or less gives a
        /// form-level menu with a null control.
        /// </summary>
        internal void ShowContextMenu(int taskID, int ditIdx, int left, int top, int line) {
            MgFormBase formToShowCtxMenu = null;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null) {
                if (!task.IsClosing)
                    formToShowCtxMenu = task.getForm();
            }
            else
                formToShowCtxMenu = RTEmanager.TasksManager.GetOrphanForm(taskID);

            if (formToShowCtxMenu != null)
            {
                MgControlBase ctrl = null;
                if (ditIdx > 0)
                    ctrl = formToShowCtxMenu.getCtrl(ditIdx - 1);

                Commands.ShowContextMenu(ctrl, formToShowCtxMenu, left, top, line);
            }
        }

        /// <summary>
        /// Records the direction, and whether a keyboard mapping triggered the call (any key code
        /// above 0), on the window list. Both are set before GetNext or GetPrevious runs.
        /// </summary>
        internal void ActivateFromWindowList(bool nextWindow, int keyBoardMappingKey)
        {
            MgFormBase item = null;
            Manager.MenuManager.WindowList.LastProcessedAction = nextWindow ? GuiConstants.WINDOW_NEXT : GuiConstants.WINDOW_PREV;
            Manager.MenuManager.WindowList.SourceIsKbd = (keyBoardMappingKey > 0) ? true : false;
            if (nextWindow)
                item = Manager.MenuManager.WindowList.GetNext();
            else
                item = Manager.MenuManager.WindowList.GetPrevious();

            // Whatever form the window list returns is passed to ActivateForm as it is.
            Commands.ActivateForm(item);
        }

        internal int GetWindowListCount() {
            return Manager.MenuManager.WindowList.GetCount();
        }

       internal void CloseAllWindow() {
            Manager.MenuManager.WindowList.CloseAllWindow();
        }

       internal bool IsWideAllowed(int taskID, int ditIdx) {
           MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
           return ctrl.IsWideAllowed();
       }

       /// <summary>
       /// Opens or closes a wide window on the task's last parked control, passing forceClose
       /// through. Returns false when no control is parked.
       /// </summary>
       internal bool OnWide(int  taskID, Boolean forceClose) {
            bool result = false;
            MgControlBase lastParkedCtrl = RTEmanager.TasksManager.GetTaskByID(taskID).getLastParkedCtrl();
            if (lastParkedCtrl != null) {
                result = lastParkedCtrl.onWide(forceClose);
            }
            return result;
        }

        internal void OnAutoWideModeCheck(int taskID, int ditIdx, int actionCode)
        {
            RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1).AutoWideModeCheck(actionCode);
        }

        /// <summary>
        /// WasModifiedByUser is read through the MgControl cast. A null control gives false.
        /// </summary>
        internal bool WasControlModifiedByUser(int taskID, int ditIdx) {
            Boolean result = false;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null) {
                result = ((MgControl)ctrl).WasModifiedByUser();
            }
            return result;
        }

        /// <summary>
        /// Opens the form designer on the top-most form of the task's form. Returns false when the
        /// task or its form is missing, and true once the command has been issued.
        /// </summary>
        internal Boolean OpenFormDesigner(int taskID, Boolean adminMode) {
            bool result = false;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null)
            {
                MgFormBase ctrlForm = task.getForm();
                if (ctrlForm != null)
                {
                    Commands.OpenFormDesigner(ctrlForm.getTopMostForm(), adminMode);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Recomputes a control's display value, using the wide control when a wide window is open.
        /// A tab control first recomputes its enable state through updatePropertyLogicNesting, and
        /// afterwards focus is re-queued on the task's parked control if that control can be
        /// parked. The flush runs even when the control is null.
        /// </summary>
        internal void ComputeAndRefreshControlValue(int taskID, int ditIdx) {
            MgControl ctrl = ((MgControl)RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1));
            if (ctrl != null)
            {
                if (ctrl.getForm().wideIsOpen())
                {
                    ctrl = (MgControl)ctrl.getTopMostForm().getWideControl();
                }

                if (ctrl.isTabControl()) {
                    ctrl.updatePropertyLogicNesting(PropInterface.PROP_CODE_IS_ENABLED, CommandType.SET_ENABLE, false,false);  
                }

                ctrl.ComputeAndRefreshDisplayValue(true);

                // XCR-5147: handling auto focus of web page control
                if (ctrl.isTabControl()) {
                    MgControlBase parkedCtrl = RTEmanager.TasksManager.GetTaskByID(taskID).getLastParkedCtrl();
                    if ((parkedCtrl != null) && parkedCtrl.IsParkable(false))
                        Commands.addAsync(CommandType.CONTROL_SET_FOCUS, parkedCtrl, parkedCtrl.getDisplayLine(false), 0);  // Parkable check was added for tab page being focusable
                }
            }
            Commands.beginInvoke();
        }

        /// <summary>
        /// validated the control's value and returns the mg serilaized value and the isnull flag
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="ditIdx"></param>
        /// <param name="hexVal"></param>
        /// <returns></returns>
        internal Boolean ValidateAndGetControlValue(int taskID, int ditIdx, ref String hexVal, ref Boolean isNull)
        {
            // Reads the control's current GUI value and validates it. hexVal and isNull are
            // written only when validation passes; otherwise the caller's values stay as they were
            // and false is returned. A null control also returns false.
            Boolean result = false;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                String ctrlVal = Manager.GetCtrlVal(ctrl);
                ValidationDetails valDetails;
                result = ctrl.ValidateValue(ctrlVal, out valDetails);
                if (result)
                {
                    isNull = valDetails.getIsNull();
                    String mgVal = String.Empty;
                    // An image field with a non-blank raw value keeps that raw value. Every other
                    // case uses the display value produced by validation. For example, an image
                    // path typed by the user is serialized as typed, and a blank image value falls
                    // back to the display value.
                    if (ctrl.getField().getType() == StorageAttribute.IMAGE && ctrlVal.Trim().Length > 0)
                        mgVal = ctrl.getMgValue(ctrlVal);
                    else
                        mgVal = ctrl.getMgValue(valDetails.getDispValue());
                    // BLOB and BLOB_VECTOR fields are serialized as long values and all other
                    // types as regular items, with StorageAttribute.NONE as the second type
                    // argument.
                    Boolean isLong = ctrl.getField().getType() == StorageAttribute.BLOB || ctrl.getField().getType() == StorageAttribute.BLOB_VECTOR;
                    hexVal = RecordUtils.serializeItemVal(mgVal, ctrl.getField().getType(), StorageAttribute.NONE, isLong);
                }
            }
            return result;
        }


        /// <summary>
        /// given a control and layer name, returns the corresponding value from the layer
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="ditIdx"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        private String GetLinkValueFromLayer(int taskID, int ditIdx, String layer) {
            // Returns an empty string when getMgValue gives null for the layer. Otherwise it
            // serializes the value the same way ValidateAndGetControlValue does, including the
            // long flag for BLOB types. The method is private but is registered as an endpoint
            // delegate.
            String hexVal = String.Empty;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);

            String value = ctrl.getMgValue(layer);
            if (value != null)
            {
                Boolean isLong = ctrl.getField().getType() == StorageAttribute.BLOB || ctrl.getField().getType() == StorageAttribute.BLOB_VECTOR;
                hexVal = RecordUtils.serializeItemVal(value, ctrl.getField().getType(), StorageAttribute.NONE, isLong);
            }
            return hexVal;
        }

        /// <summary>
        /// A null control counts as not visible.
        /// </summary>
        internal bool IsVisible(int taskID, int ditIdx)
        {
            bool result = false;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
                result = ctrl.isVisible();

            return result;
        }

        /// <summary>
                /// check whether the control should be parked or not - helper to SetFocus
                /// </summary>
                /// <param name="task"></param>
                /// <param name="ditIdx"></param>
                /// <returns></returns>
        internal Boolean IsParkable(Int32 taskID, Int32 ditIdx)
        {
            // The parkable, visible and enabled properties are evaluated first, so
            // IsParkable(false) works on current expression results. A null control is not
            // parkable.
            Boolean isParkable = false;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null) {
                // evaluate expression since static property is used in string methods called in IsParkable
                ctrl.checkProp(PropInterface.PROP_CODE_IS_PARKABLE, true);
                ctrl.checkProp(PropInterface.PROP_CODE_IS_VISIBLE, true);
                ctrl.checkProp(PropInterface.PROP_CODE_IS_ENABLED, true);
                isParkable = ctrl.IsParkable(false);
            }

            return isParkable;
        }

        /// <summary>
        /// With isOrphan set, the control is looked up on the orphan form for this ID. Sorting is
        /// allowed only when the computed ALLOW_SORT property is true; the default is false.
        /// </summary>
        internal Boolean IsColumnSortable(Int32 taskID, Int32 ditIdx, Boolean isOrphan) {
            Boolean sortable = false;
            MgControlBase ctrl;
            if (!isOrphan)
                ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            else
                ctrl = RTEmanager.TasksManager.GetOrphanForm(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null) {
                sortable = ctrl.GetComputedBooleanProperty(PropInterface.PROP_CODE_ALLOW_SORT, false);
            }
            return sortable;
        }

        /// <summary>
        /// Decides whether a hidden control is recomputed. The control's own property is checked
        /// first. If it is false and not an expression, the check walks up through the enclosing
        /// subform controls until one returns true, the chain ends, or the form reached belongs to
        /// the last focused task.
        /// </summary>
        internal bool IsRefreshWhenHidden(int taskID, int ditIdx) {
            Property prop;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);

            bool recompute = false;

            if (ctrl != null)
            {
                // first we check the control property
                recompute = ctrl.GetComputedBooleanProperty(PropInterface.PROP_CODE_RECOMPUTE_WHEN_HIDDEN, false);
                prop = ctrl.GetComputedProperty(PropInterface.PROP_CODE_RECOMPUTE_WHEN_HIDDEN);

                // if not true, try control form parent recursively
                if (!recompute)
                {
                    // An expression on the control is final even when it evaluated to false, so
                    // the parent subforms are not consulted.
                    if (prop == null || !prop.isExpression())
                    {
                        MgControlBase subFrmCtrl = ctrl.getForm().getSubFormCtrl();
                        // ctrl moves up together with subFrmCtrl, so the last-focused test is made
                        // on each enclosing form in turn. For example, for a control in subform B
                        // inside subform A, B's subform control is checked first and then A's,
                        // unless the form reached belongs to the last focused task.
                        while (!recompute && subFrmCtrl != null && ctrl.getForm().getTask() != RTEmanager.TasksManager.LastFocusedTask)
                        {
                            recompute = subFrmCtrl.GetComputedBooleanProperty(PropInterface.PROP_CODE_RECOMPUTE_WHEN_HIDDEN, false);
                            ctrl = subFrmCtrl;
                            subFrmCtrl = subFrmCtrl.getForm().getSubFormCtrl();
                        }
                    }
                }
            }

            return recompute;
        }
        /// <summary>
        /// check if paste is allowed and enable/disable paste menu item
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="ditIdx"></param>
        /// <returns></returns>
        internal Boolean IsPasteAllowed(Int32 taskID, Int32 ditIdx) {
            // Asks the control whether paste is allowed, mirrors the answer on the Paste action of
            // the top-most frame form, and flushes. The answer is returned even when no frame form
            // exists.
            Boolean isAllowed = false;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null) {
                isAllowed = ctrl.IsPasteAllowed();
                MgFormBase ctrlForm = ((MgControl)ctrl).getForm();
                if (ctrlForm != null) {
                    ctrlForm = ctrlForm.getTopMostFrameForm();
                    if (ctrlForm != null) {
                        ctrlForm.EnableActionMenu(MenuCommand.PASTE, isAllowed);
                        Commands.beginInvoke();
                    }
                }
            }
            return isAllowed;
        }

        /// <summary>
        /// check if unindent menu item is allowed and enable/disable it
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="ditIdx"></param>
        /// <returns></returns>
        internal Boolean HasIndent(Int32 taskID, Int32 ditIdx) {
            // Only rich-edit controls are asked; any other control returns false and leaves the
            // Unindent action as it is. The answer comes from the GUI through
            // Commands.getHasIndent.
            Boolean hasIndent = false;
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null)
            {
                MgControlBase ctrl = task.getCtrl(ditIdx - 1);
                if (ctrl != null && ctrl.isRichEditControl())
                {
                    hasIndent = Commands.getHasIndent(ctrl);
                    MgFormBase ctrlForm = ((MgControl)ctrl).getForm();
                    if (ctrlForm != null)
                    {
                        ctrlForm = ctrlForm.getTopMostFrameForm();
                        if (ctrlForm != null)
                        {
                            ctrlForm.EnableActionMenu(MenuCommand.UNINDENT, hasIndent);
                            Commands.beginInvoke();
                        }
                    }
                }
            }
            return hasIndent;
        }

        /// <summary>
        /// Defaults to true, so a null control counts as enabled, unlike IsVisible, which defaults
        /// to false.
        /// </summary>
        internal Boolean IsEnabled(Int32 taskID, Int32 ditIdx) {
            Boolean isEnabled = true;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null) {
                isEnabled = ctrl.isEnabled();
            }
            return isEnabled;
        }

        /// <summary>
        /// Uses the control's maximum display items as the choice count; a null control gives 0.
        /// </summary>
        internal int GetChoiceCount(int taskID, int ditIdx)
        {
            int numberOfChoices = 0;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                numberOfChoices = ctrl.getMaxDisplayItems();
            }
            return numberOfChoices;
        }

        /// <summary>
        /// The current choice indexes are joined into a comma-separated string, which is empty for
        /// a null control.
        /// </summary>
        internal string GetCurrentChoiceIndex(int taskID, int ditIdx)
        {
            String indexes = string.Empty;
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                indexes = Misc.GetCommaSeperatedString(ctrl.getCurrentIndexOfChoice());
            }
            return indexes;
        }
        /// <summary>
        /// get list box selected indices
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="ditIdx"></param>
        /// <returns></returns>
        private String GetSelectedIndices(int taskID, int ditIdx)
        {
            // Asks the GUI for the list box selection of the addressed control. The method is
            // private but is registered as an endpoint delegate.
            return Commands.getSelectedIndice(
                RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx-1)); 
        }

        /// <summary>
        /// InControl is set before the optional refresh, so it is already true while the display
        /// value is recomputed.
        /// </summary>
        internal void EnterControl(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                ctrl.InControl = true;
                // dynamic properties in case of combo/list box may affect the value 
                // e.g. if there is a line dil 2 in combo 1 then set ComputeOption of comobo2 based on dil1.
                // For this to work, values of dynamic properties need to be refreshed on control enter event
                if (ctrl.ShouldRefreshOnControlEnter())
                    ctrl.ComputeAndRefreshDisplayValue(true);
            }
        }

        /// <summary>
        /// It might be assumed that LeaveControl is preceded by a call to ValidateValue. 
        /// However, it is also invoked from a secondary context, which does not invoek 
        /// Validate Value.  
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="ditIdx"></param>
        internal void LeaveControl(int taskID, int ditIdx)
        {
            // Marks the control as left, clears its clipboard-data flag and unselects its text. A
            // button control also recomputes its display value.
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (ctrl != null)
            {
                ctrl.InControl = false;
                ctrl.ClipBoardDataExists = false;

                Manager.SetUnselect(ctrl);

                if (ctrl.Type == MgControlType.CTRL_TYPE_BUTTON) {
                    // CONTROL_REFRESH_VALUE - button display value may be altered on leave ctrl to maintain control value in an expression ctrl
                    ctrl.ComputeAndRefreshDisplayValue(true);
                }
            }
        }

        /// <summary>
        /// For choice controls, turns the GUI's suggested-value mode on for the current display
        /// line when the control is entered; LeaveControlModifyHandler turns it off with false.
        /// Other controls are ignored.
        /// </summary>
        internal void EnterControlModifyHandler(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);

            if (ctrl != null && ctrl.isChoiceControl())
            {
                Commands.setGetSuggestedValueOfChoiceControlOnTagData(ctrl, ctrl.getDisplayLine(false), true);
            }
        }

        internal void LeaveControlModifyHandler(int taskID, int ditIdx)
        {

            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);

            if (ctrl != null && ctrl.isChoiceControl())
            {
                Commands.setGetSuggestedValueOfChoiceControlOnTagData(ctrl, ctrl.getDisplayLine(false), false);
            }
        }

        /// <summary>
        /// Restores a control's previous value for one line, using the wide control when a wide
        /// window is open.
        /// </summary>
        internal void SetControlPrevValue(int taskID, int ditIdx, int line) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgFormBase form = task != null ? task.getForm() : RTEmanager.TasksManager.GetOrphanForm(taskID);

            MgControl ctrl = ((MgControl)form.getCtrl(ditIdx - 1));
            if (ctrl.getForm().wideIsOpen())
            {
                ctrl = (MgControl)ctrl.getTopMostForm().getWideControl();
            }

            // DisplayLine is saved here and restored at the end, so callers see no lasting change
            // to it.
            int tmpDisplayLine = form.DisplayLine;
            if (line > -1)
                form.DisplayLine = line;
            // if control is repeatable then set previous value for all rows
            // Otherwise the logic breaks in case of some controls linked to same DC in refreshDisplay
            // response of value and is modifiable, validate and clipboard event is disabled, repeatability won't matter
            if (task == null || (ctrl.IsRepeatable && (tmpDisplayLine != form.DisplayLine)))  // set prev value for all rows in case it is orphan form or repeatable ctrl
                ctrl.SetPrevValue();
            else
                ctrl.ComputeAndRefreshDisplayValue(true);

            //workaround for refreshing image in table fro checkbox
            //highlight row does image changing and the refresh value does change the image back
            if (ctrl.IsRepeatable && ctrl.isCheckBox())
            {
                ((MgForm)form).refreshTable();
            }

            // The saved line is restored on every path, including the orphan and repeatable ones.
            form.DisplayLine = tmpDisplayLine;
        }

        /// <summary>
        /// Checks the character against the PIC of the task's last parked control, not a control
        /// named by the caller. position is in the PIC's own terms.
        /// </summary>
        internal char ValidateCharacter(int taskID, char chr, int position)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getLastParkedCtrl();
            return ctrl.getPIC().validateChar(chr, position);
        }

        internal void SetKeyboardLanguage(int taskID, int ditIdx, Boolean restoreLanguage)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            ctrl.SetKeyboardLanguage(restoreLanguage);
        }

        /// <summary>
        /// Sends a suggested value for a choice control to the GUI layer.
        /// </summary>
        internal void SetSuggestedValueOfChoiceCtrl(int taskID, int ditIdx, String suggestedValue)
        {
            var ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            Commands.setSuggestedValue(ctrl, suggestedValue);
        }

        /// <summary>
        /// Both caret checks pass the line from getDisplayLine(true), while the focus and choice
        /// calls here use getDisplayLine(false).
        /// </summary>
        internal Boolean IsCaretAtTopOfTexBox(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            return Commands.getIsTopOfTextBox(ctrl, ctrl.getDisplayLine(true));
        }

        internal Boolean IsCaretAtEndOfTexBox(int taskID, int ditIdx)
        {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            return Commands.getIsEndOfTextBox(ctrl, ctrl.getDisplayLine(true));
        }

        /// <summary>
        /// Only ditIdx 0 has an effect: it clears CurrentEditingControl. A nonzero ditIdx leaves
        /// the task untouched.
        /// </summary>
        internal void SetCurrentEditingControl(int taskID, int ditIdx) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task != null && ditIdx == 0) {
                // back in task
                task.CurrentEditingControl = null;
            }
        }

        internal void ClearTable(int taskID) {
            MgForm form = ((MgForm)RTEmanager.TasksManager.GetTaskByID(taskID).getForm());
            form.ClearTable();
        }

        internal void RefreshTable(int taskID, Boolean refreshAllRows) {
            MgForm form = ((MgForm)RTEmanager.TasksManager.GetTaskByID(taskID).getForm());
            form.refreshTable(refreshAllRows);
        }

        /// <summary>
        /// SuspendPaint and ResumePaint pass ditIdx to the form as it is, without the -1
        /// conversion.
        /// </summary>
        internal void SuspendPaint(int taskID, int ditIdx) {
            MgForm form = ((MgForm)RTEmanager.TasksManager.GetTaskByID(taskID).getForm());
            form.SuspendPaint(ditIdx);
        }

        internal void ResumePaint(int taskID, int ditIdx) {
            MgForm form = ((MgForm)RTEmanager.TasksManager.GetTaskByID(taskID).getForm());
            form.ResumePaint(ditIdx);
        }

        /// <summary>
        /// Scrolls a table by moving row objects: rows are removed at one end and inserted at the
        /// other, and then every row is refreshed.
        /// </summary>
        internal void ScrollTable(int taskID, int rowStart, int rowsToScroll, Boolean scrollAlternateColor, Boolean manipulateEditors) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgForm form = ((MgForm)task.getForm());

            // A scroll from row 0 by an odd distance toggles the first row's alternate color when
            // alternate colors are in use. For example, -3 or 1 toggles it and 2 does not.
            if (scrollAlternateColor && (Math.Abs(rowsToScroll) % 2) > 0 && rowStart == 0)
                form.ToggleAlternateColorForFirstRow();

            // Scrolling up removes |n| rows at rowStart and then appends |n| rows at Rows.Count,
            // which is read after the removal. For example, with 10 rows, rowStart 0 and n = -3,
            // rows 0 to 2 are removed and 3 rows are appended at the end.
            if (rowsToScroll < 0) {
                // scroll up - remove rows from rowstart and insert them at end
                form.RemoveRows(rowStart, -rowsToScroll, manipulateEditors);
                form.InsertRows(task.getForm().Rows.Count, -rowsToScroll, manipulateEditors);                
            }
            else {
                // scroll down - insert rows at end and remove them from the start
                form.InsertRows(rowStart, rowsToScroll, manipulateEditors);
                // When scrolling down, rows are inserted at rowStart first, so Rows.Count already
                // includes them when the last rowsToScroll rows are removed.
                form.RemoveRows(task.getForm().Rows.Count - rowsToScroll, rowsToScroll, manipulateEditors);
            }
            form.refreshTable(true);    // refresh all rows as column width may not match after scrolling
        }

        /// <summary>
        /// The thumb position and the maximum scroll value go to the DataView, while the page size
        /// goes to the form.
        /// </summary>
        internal void SetVScrollThumbPos(int taskID, int index)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            ((DataView)task.DataView).SetVScrollThumbPos(index);
        }

        internal void SetVScrollPageSize(int taskID, int pageSize)
        {
            var form = (MgForm)RTEmanager.TasksManager.GetTaskByID(taskID).getForm();
            form.SetVScrollPageSize(pageSize);
        }
        
        internal void SetMaxVScrollValue(int taskID, int count)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            ((DataView)task.DataView).SetMaxVScrollValue(count);
        }
        
        internal string GetFileOpenDialog(String caption, String initialDir, String fileName, String filterString, bool checkExist ,bool multiSelect) {
            return Commands.fileOpenDialogBox(caption, initialDir, fileName, filterString, checkExist, multiSelect);
        }

        /// <summary>
        /// Both choice-list getters ask the control's own form for its item list or display list.
        /// </summary>
        internal string GetChoiceControlItemsList(int taskID, int ditIdx) {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            return ctrl.getForm().GetChoiceControlItemList(ctrl);
        }

        internal string GetChoiceControlDisplayList(int taskID, int ditIdx) {
            MgControlBase ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            return ctrl.getForm().GetChoiceControlDisplayList(ctrl);
        }

        /// <summary>
        /// Returns the key of the current runtime context's collection of previous DN field values.
        /// </summary>
        internal int GetDNFieldPreviousValueKey()
        {
            return ((RuntimeContext)Manager.GetCurrentRuntimeContext()).FieldPrevValueObjectsCollectionkey;
        }

        /// <summary>
        /// Registers the handlers of this partial class with RteExecutorEndpoint, each wrapped in
        /// its matching delegate type. Private methods such as GetLinkValueFromLayer, SuspendLayout
        /// and SendChar become reachable through these registrations. The static DVControlManager
        /// members are registered without an instance.
        /// </summary>
        internal void RegisterHandlers()
        {
            RteExecutorEndpoint.RegisterFillFontsTable(new RteExecutorEndpoint.CreateFillFontsTableDeleagte(FillFontsTable));
            RteExecutorEndpoint.RegisterFillColorsTable(new RteExecutorEndpoint.CreateFillColorsTableDeleagte(FillColorsTable));
            RteExecutorEndpoint.RegisterReloadMenusDelegate(new RteExecutorEndpoint.ReloadMenusDelegate(ReloadMenus));
            RteExecutorEndpoint.RegisterEnableXPThemes(new RteExecutorEndpoint.EnableXPThemesDelegate(EnableXPThemes));
            RteExecutorEndpoint.RegisterSetProcessDPIAwareness(new RteExecutorEndpoint.SetProcessDPIAwarenessDelegate(SetProcessDPIAwareness));
            RteExecutorEndpoint.RegisterSetLogoFileName(new RteExecutorEndpoint.SetLogoFileNameDelegate(SetLogoFileName));
            RteExecutorEndpoint.registerOpenTaskDelegate(new RteExecutorEndpoint.OpenTaskDelegate(OpenTask));
            RteExecutorEndpoint.registerOpenPartiallyLoadedTaskDelegate(new RteExecutorEndpoint.OpenPartiallyLoadedTaskDelegate(OpenPartiallyLoadedTask));
            RteExecutorEndpoint.registerCloseTaskDelegate(new RteExecutorEndpoint.CloseTaskDelegate(CloseTask));
            RteExecutorEndpoint.registerIsClosingDelegate(new RteExecutorEndpoint.IsClosingDelegate(IsClosing));
            RteExecutorEndpoint.RegisterSetTaskMode(new RteExecutorEndpoint.CreateSetTaskModeDelegate(SetTaskMode));
            RteExecutorEndpoint.RegisterStartTimer(new RteExecutorEndpoint.StartTimerDelegate(StartTimer));
            RteExecutorEndpoint.RegisterStopTimer(new RteExecutorEndpoint.StopTimerDelegate(StopTimer));
            RteExecutorEndpoint.registerOpenFormDelegate(new RteExecutorEndpoint.OpenFormDelegate(OpenForm));
            RteExecutorEndpoint.registerCloseFormDelegate(new RteExecutorEndpoint.CloseFormDelegate(CloseForm));
            RteExecutorEndpoint.registerLoadFormsUserStateDelegate(new RteExecutorEndpoint.LoadFormsUserStateDelegate(LoadFormsUserState));
            RteExecutorEndpoint.registerDisableFormsUserStateDelegate(new RteExecutorEndpoint.DisableFormsUserStateDelegate(DisableFormsUserState));
            RteExecutorEndpoint.registerSaveFormsUserStateDelegate(new RteExecutorEndpoint.SaveFormsUserStateDelegate(SaveFormsUserState));
            RteExecutorEndpoint.registerToggleInsertModeDelegate(new RteExecutorEndpoint.ToggleInsertModeDelegate(ToggleInsertMode));
            
            RteExecutorEndpoint.RegisterSetFocus(new RteExecutorEndpoint.SetFocusDelegate(SetFocus));
            RteExecutorEndpoint.RegisterSetCtrlModifiable(new RteExecutorEndpoint.SetCtrlModifiableDelegate(SetCtrlModifiable));
            RteExecutorEndpoint.RegisterMessageBox(new RteExecutorEndpoint.CreateMessageBoxDelegate(ShowMessageBox));
            RteExecutorEndpoint.RegisterClearStatusBar(new RteExecutorEndpoint.ClearStatusBarDelegate(ClearStatusBar));
            RteExecutorEndpoint.RegisterUpdateStatusBar(new RteExecutorEndpoint.UpdateStatusBarDelegate(UpdateStatusBar));

            RteExecutorEndpoint.RegisterClearTable(new RteExecutorEndpoint.ClearTableDelegate(ClearTable));
            RteExecutorEndpoint.RegisterRefreshTable(new RteExecutorEndpoint.RefreshTableDelegate(RefreshTable));
            RteExecutorEndpoint.RegisterSuspendPaint(new RteExecutorEndpoint.SuspendPaintDelegate(SuspendPaint));
            RteExecutorEndpoint.RegisterResumePaint(new RteExecutorEndpoint.ResumePaintDelegate(ResumePaint));
            RteExecutorEndpoint.RegisterScrollTable(new RteExecutorEndpoint.ScrollTableDelegate(ScrollTable));
            RteExecutorEndpoint.RegisterSetVScrollThumbPos(new RteExecutorEndpoint.SetVScrollThumbPosDelegate(SetVScrollThumbPos));
            RteExecutorEndpoint.RegisterSetMaxVScrollValue(new RteExecutorEndpoint.SetMaxVScrollValueDelegate(SetMaxVScrollValue));

            RteExecutorEndpoint.RegisterSetColumnSortMark(new RteExecutorEndpoint.SetColumnSortMarkDelegate(SetColumnSortMark));
            RteExecutorEndpoint.RegisterActivateOrphanFormDelegate(new RteExecutorEndpoint.ActivateOrphanFormDelegate(ActivateOrphanForm));
            RteExecutorEndpoint.RegisterProcessComboDroppingDownDelegate(new RteExecutorEndpoint.ProcessComboDroppingDownDelegate(ProcessComboDroppingDown));
            RteExecutorEndpoint.RegisterLockTreeUpdate(new RteExecutorEndpoint.LockTreeUpdateDelegate(LockTreeUpdate));
            RteExecutorEndpoint.RegisterSuspendLayout(new RteExecutorEndpoint.SuspendLayoutDelegate(SuspendLayout));
            RteExecutorEndpoint.RegisterResumeLayout(new RteExecutorEndpoint.ResumeLayoutDelegate(ResumeLayout));

            RteExecutorEndpoint.RegisterContextSetFocus(new RteExecutorEndpoint.ContextSetFocusDelegate(ContextSetFocus));
            RteExecutorEndpoint.RegisterInvokeGuiCommangs(new RteExecutorEndpoint.InvokeGuiCommangsDelegate(InvokeGuiCommangs));
           
            RteExecutorEndpoint.RegisterGetOpenFormsCount(new RteExecutorEndpoint.InvokeGetOpenFormsCountDelegate(GetOpenFormsCount));

            RteExecutorEndpoint.RegisterGetFileOpenDialog(new RteExecutorEndpoint.GetFileOpenDialogDelegate(GetFileOpenDialog));
            RteExecutorEndpoint.RegisterGetChoiceControlItemsList(new RteExecutorEndpoint.GetChoiceControlItemsListDelegate(GetChoiceControlItemsList));
            RteExecutorEndpoint.RegisterGetChoiceControlDisplayList(new RteExecutorEndpoint.GetChoiceControlDisplayListDelegate(GetChoiceControlDisplayList));

            RteExecutorEndpoint.RegisterSetCaret(new RteExecutorEndpoint.SetCaretDelegate(SetCaret));
            RteExecutorEndpoint.RegisterCloseSplashWindow(new RteExecutorEndpoint.CloseSplashWindowDelegate(CloseSplashWindow));
            RteExecutorEndpoint.RegisterProcessMaskEditorAction(new RteExecutorEndpoint.ProcessMaskEditorActionDeleagte(ProcessMaskEditorAction));
            RteExecutorEndpoint.RegisterProcessRichTextAction(new RteExecutorEndpoint.ProcessRichTextActionDeleagte(ProcessRichTextAction));
            RteExecutorEndpoint.RegisterIsWideAllowed(new RteExecutorEndpoint.IsWideAllowedDelegate(IsWideAllowed));
            RteExecutorEndpoint.RegisterOnWide(new RteExecutorEndpoint.OnWideDelegate(OnWide));
            RteExecutorEndpoint.RegisterAutoWideModeCheck(new RteExecutorEndpoint.AutoWideModeCheckDelegate(OnAutoWideModeCheck));
            RteExecutorEndpoint.RegisterWasControlModifiedByUser(new RteExecutorEndpoint.WasControlModifiedByUserDelegate(WasControlModifiedByUser));
            RteExecutorEndpoint.RegisterOpenFormDesigner(new RteExecutorEndpoint.OpenFormDesignerDelegate(OpenFormDesigner));
            RteExecutorEndpoint.RegisterGetChoiceCount(new RteExecutorEndpoint.GetChoiceCountDelegate(GetChoiceCount));
            RteExecutorEndpoint.RegisterGetCurrentChoiceIndex(new RteExecutorEndpoint.GetCurrentChoiceIndexDelegate(GetCurrentChoiceIndex));
            RteExecutorEndpoint.RegisterValidateCharacter(new RteExecutorEndpoint.ValidateCharacterDeleagte(ValidateCharacter));
            RteExecutorEndpoint.RegisterSetKeyboardLanguage(new RteExecutorEndpoint.SetKeyboardLanguageDeleagte(SetKeyboardLanguage));
            RteExecutorEndpoint.RegisterSetSuggestedValueOfChoiceCtrl(new RteExecutorEndpoint.SetSuggestedValueOfChoiceCtrlDelegate(SetSuggestedValueOfChoiceCtrl));
            RteExecutorEndpoint.RegisterIsCaretAtTopOfTexBox(new RteExecutorEndpoint.IsCaretAtTopOfTextBoxDelegate(IsCaretAtTopOfTexBox));
            RteExecutorEndpoint.RegisterIsCaretAtEndOfTexBox(new RteExecutorEndpoint.IsCaretAtEndOfTextBoxDelegate(IsCaretAtEndOfTexBox));
            RteExecutorEndpoint.RegisterSetCurrentEditingControl(new RteExecutorEndpoint.SetCurrentEditingControlDelegate(SetCurrentEditingControl));

            RteExecutorEndpoint.RegisterComputeAndRefreshControlValue(new RteExecutorEndpoint.ComputeAndRefreshControlValueDelegate(ComputeAndRefreshControlValue));
            RteExecutorEndpoint.RegisterEnterControl(new RteExecutorEndpoint.EnterControlDelegate(EnterControl));
            RteExecutorEndpoint.RegisterLeaveControl(new RteExecutorEndpoint.LeaveControlDelegate(LeaveControl));

            RteExecutorEndpoint.RegisterDragSetData(new RteExecutorEndpoint.DragSetDataDelegate(DragSetData));
            RteExecutorEndpoint.RegisterBeginDrag(new RteExecutorEndpoint.BeginDragDelegate(BeginDrag));
            RteExecutorEndpoint.RegisterHandleDrop(new RteExecutorEndpoint.HandleDropDelegate(HandleDrop));
            
            RteExecutorEndpoint.RegisterEvaluateOpcode(new RteExecutorEndpoint.EvaluateOpcodeDelegate(EvaluateOpcode));
            RteExecutorEndpoint.RegisterEvalClipWrite(new RteExecutorEndpoint.EvalClipWriteDelegate(EvalClipWrite));
            RteExecutorEndpoint.RegisterEvalClipRead(new RteExecutorEndpoint.EvalClipReadDelegate(EvalClipRead));

           //mgTable implementation 
            RteExecutorEndpoint.RegisterDisplayRow(new RteExecutorEndpoint.CreateDisplayRowDelegate(DisplayRow));
            RteExecutorEndpoint.RegisterSetRowToDefaultValues(new RteExecutorEndpoint.CreateSetRowToDefaultValuesDelegate(SetRowToDefaultValues));
            RteExecutorEndpoint.RegisterSetTableRowVisibility(new RteExecutorEndpoint.CreateSetTableRowVisibilityDelegate(SetTableRowVisibility));
            RteExecutorEndpoint.RegisterSetControlPrevValue(new RteExecutorEndpoint.CreateSetControlPrevValueDelegate(SetControlPrevValue));
            RteExecutorEndpoint.RegisterPushDcValues(new RteExecutorEndpoint.CreatePushDcValuesDelegate(PushDcValues));
            RteExecutorEndpoint.RegisterRefreshFormPropsWithExpressions(new RteExecutorEndpoint.CreateRefreshFormPropsWithExpressionsDelegate(RefreshFormPropsWithExpressions));
            RteExecutorEndpoint.RegisterRefreshControlPropsWithExpressions(new RteExecutorEndpoint.CreateRefreshControlPropsWithExpressionsDelegate(RefreshControlPropsWithExpressions));
            RteExecutorEndpoint.RegisterSetDCValIdOnControl(new RteExecutorEndpoint.CreateSetDCValIdOnControlDelegate(SetDCValIdOnControl));
            RteExecutorEndpoint.RegisterGetNumberOfRowsInTable(new RteExecutorEndpoint.CreateGetNumberOfRowsInTableDelegate(GetNumberOfRowsInTable));
            RteExecutorEndpoint.RegisterSetNumberOfRowsInTable(new RteExecutorEndpoint.SetNumberOfRowsInTableDelegate(SetNumberOfRowsInTable));
            RteExecutorEndpoint.RegisterGetHiddenRowsCountInTable(new RteExecutorEndpoint.GetHiddenRowsCountInTableDelegate(GetHiddenRowsCountInTable));
            RteExecutorEndpoint.RegisterSelectRow(new RteExecutorEndpoint.SelectRowDelegate(SelectRow));
            RteExecutorEndpoint.RegisterSetMultiMarkState(new RteExecutorEndpoint.SetMultiMarkStateDelegate(SetMultiMarkState));
            RteExecutorEndpoint.RegisterSetActiveRowState(new RteExecutorEndpoint.CreateSetActiveRowStateDelegate(SetActiveHighlightRowState));
            RteExecutorEndpoint.RegisterSetEmptyDataview(new RteExecutorEndpoint.CreateSetEmptyDataviewDelegate(SetEmptyDataview));
            RteExecutorEndpoint.RegisterDataViewWasRetrieved(new RteExecutorEndpoint.CreateDataViewWasRetrievedDelegate(DataViewWasRetrieved));
            RteExecutorEndpoint.RegisterTaskPrefixWasExecuted(new RteExecutorEndpoint.CreateTaskPrefixWasExecutedDelegate(TaskPrefixWasExecuted));

            //control specific 
            RteExecutorEndpoint.RegisterValidateAndGetControlValue(new RteExecutorEndpoint.ValidateAndGetControlValueDelegate(ValidateAndGetControlValue));
            RteExecutorEndpoint.RegisterGetLinkValueFromLayer(new RteExecutorEndpoint.GetLinkValueFromLayerDelegate(GetLinkValueFromLayer));
            RteExecutorEndpoint.RegisterIsVisible(new RteExecutorEndpoint.IsVisibleDelegate(IsVisible));
            RteExecutorEndpoint.RegisterIsParkable(new RteExecutorEndpoint.IsParkableDelegate(IsParkable));
            RteExecutorEndpoint.RegisterIsColumnSortable(new RteExecutorEndpoint.IsColumnSortableDelegate(IsColumnSortable));
            RteExecutorEndpoint.RegisterIsRefreshWhenHidden(new RteExecutorEndpoint.IsRefreshWhenHiddenDelegate(IsRefreshWhenHidden));
            RteExecutorEndpoint.RegisterIsPasteAllowed(new RteExecutorEndpoint.IsPasteAllowedDelegate(IsPasteAllowed));
            RteExecutorEndpoint.RegisterHasIndent(new RteExecutorEndpoint.HasIndentDelegate(HasIndent));
            RteExecutorEndpoint.RegisterIsEnabled(new RteExecutorEndpoint.IsEnabledDelegate(IsEnabled));
            
            //dotnet 
            RteExecutorEndpoint.RegisterCreateDNMemberInfo(new RteExecutorEndpoint.CreateDNMemberInfoDelegate(CreateDNMemberInfo));
            RteExecutorEndpoint.RegisterRemoveDNMemberInfo(new RteExecutorEndpoint.RemoveDNMemberInfoDelegate(RemoveDNMemberInfo));
            RteExecutorEndpoint.RegisterCreateDNObjectsCollectionEntry(new RteExecutorEndpoint.CreateDNObjectsCollectionEntryDelegate(CreateDNObjectsCollectionEntry));
            RteExecutorEndpoint.RegisterUpdateDNObject(new RteExecutorEndpoint.UpdateDNObjectDelegate(UpdateDNObject));
            RteExecutorEndpoint.RegisterGetExceptionMessage(new RteExecutorEndpoint.GetExceptionMessageDelegate(GetExceptionMessage));
            RteExecutorEndpoint.RegisterSetDNObjectNull(new RteExecutorEndpoint.SetDNObjectNullDelegate(SetDNObjectNull));
            RteExecutorEndpoint.RegisterClearDNObjectsCollectionEntries(new RteExecutorEndpoint.ClearDNObjectsCollectionEntriesDelegate(ClearDNObjectsCollectionEntries));
            RteExecutorEndpoint.RegisterRemoveDNObjectsCollectionEntries(new RteExecutorEndpoint.RemoveDNObjectsCollectionEntriesDelegate(RemoveDNObjectsCollectionEntries));
            
            RteExecutorEndpoint.RegisterCopyDNMemberInfoCollectionEntry(new RteExecutorEndpoint.CopyDNMemberInfoCollectionEntryDelegate(CopyDNMemberInfoCollectionEntry));
            RteExecutorEndpoint.RegisterConvertDNTypeToNonDNType(new RteExecutorEndpoint.ConvertDNTypeToNonDNTypeDelegate(ConvertDNTypeToNonDNType));
            RteExecutorEndpoint.RegisterConvertNonDNTypeToDefaultDNType(new RteExecutorEndpoint.ConvertNonDNTypeToDefaultDNTypeDelegate(ConvertNonDNTypeToDefaultDNType));
            RteExecutorEndpoint.RegisterAreObjectsEqual(new RteExecutorEndpoint.AreObjectsEqualDelegate(AreObjectsEqual));
            RteExecutorEndpoint.RegisterIsDNObjectKeyValid(new RteExecutorEndpoint.IsDNObjectKeyValidDelegate(IsDNObjectKeyValid));
            RteExecutorEndpoint.RegisterKeyIsAssignableFrom(new RteExecutorEndpoint.KeyIsAssignableFromDelegate(IsKeyAssignableFrom));
            RteExecutorEndpoint.RegisterTypesAreAssignable(new RteExecutorEndpoint.TypesAreAssignableDelegate(AreTypesAssignable));
            RteExecutorEndpoint.RegisterIsControlFocusable(new RteExecutorEndpoint.IsControlFocusableDelegate(IsControlFocusable));
            RteExecutorEndpoint.RegisterAddAssembly(new RteExecutorEndpoint.AddAssemblyDelegate(AddAssembly));
            RteExecutorEndpoint.RegisterRemoveAssembly(new RteExecutorEndpoint.RemoveAssemblyDelegate(RemoveAssembly));
            RteExecutorEndpoint.RegisterEnterControlModifyHandler(new RteExecutorEndpoint.EnterControlModifyHandlerDelegate(EnterControlModifyHandler));
            RteExecutorEndpoint.RegisterLeaveControlModifyHandler(new RteExecutorEndpoint.LeaveControlModifyHandlerDelegate(LeaveControlModifyHandler));
            RteExecutorEndpoint.RegisterGetDNFieldPreviousValueKey(new RteExecutorEndpoint.GetDNFieldPreviousValueKeyDelegate(GetDNFieldPreviousValueKey));
            RteExecutorEndpoint.RegisterConvertDNTypeToDefaultMagicType(new RteExecutorEndpoint.InvokeConvertDNTypeToDefaultMagicTypeDelegate(ConvertDNTypeToDefaultMagicType));
            RteExecutorEndpoint.RegisterLoadAssembly(new RteExecutorEndpoint.InvokeLoadAssemblyDelegate(LoadAssembly));
            RteExecutorEndpoint.RegisterIsAssemblyLoaded(new RteExecutorEndpoint.InvokeIsAssemblyLoadedDelegate(IsAssemblyLoaded));
            RteExecutorEndpoint.RegisterExecuteDotNetSnippet(new RteExecutorEndpoint.InvokeExecuteDotNetSnippetDelegate(ExecuteDotNetSnippet));
            RteExecutorEndpoint.RegisterFreeMemory(new RteExecutorEndpoint.InvokeFreeMemoryDelegate(FreeMemory));
            RteExecutorEndpoint.RegisterEvalGetMenuPath(new RteExecutorEndpoint.EvalGetMenuPathDelegate(EvalGetMenuPath));
            RteExecutorEndpoint.RegisterEvalMenuCheckByName(new RteExecutorEndpoint.EvalMenuCheckByNameDelegate(EvalMenuCheckByName));
            RteExecutorEndpoint.RegisterEvalMenuShowByName(new RteExecutorEndpoint.EvalMenuShowByNameDelegate(EvalMenuShowByName));
            RteExecutorEndpoint.RegisterEvalMenuEnableByName(new RteExecutorEndpoint.EvalMenuEnableByNameDelegate(EvalMenuEnableByName));
            RteExecutorEndpoint.RegisterEvalGetMenuIdx(new RteExecutorEndpoint.EvalGetMenuIdxDelegate(EvalGetMenuIdx));
            RteExecutorEndpoint.RegisterEvalMenuAdd(new RteExecutorEndpoint.EvalMenuAddDelegate(EvalMenuAdd));
            RteExecutorEndpoint.RegisterEvalMenuRemove(new RteExecutorEndpoint.EvalMenuRemoveDelegate(EvalMenuRemove));
            RteExecutorEndpoint.RegisterEvalMenuReset(new RteExecutorEndpoint.EvalMenuResetDelegate(EvalMenuReset));
            RteExecutorEndpoint.RegisterEvalMenuSetName(new RteExecutorEndpoint.EvalMenuSetNameDelegate(EvalMenuSetName));
            RteExecutorEndpoint.RegisterExecuteMenuForKeyboard(new RteExecutorEndpoint.ExecuteMenuForKeyboardDelegate(ExecuteMenuForKeyboard));
            RteExecutorEndpoint.RegisterRefreshPulldownMenuActions(new RteExecutorEndpoint.RefreshPulldownMenuActionsDelegate(RefreshPulldownMenuActions));
            RteExecutorEndpoint.RegisterShowContextMenu(new RteExecutorEndpoint.ShowContextMenuDelegate(ShowContextMenu));
            RteExecutorEndpoint.RegisterRefreshMenusText(new RteExecutorEndpoint.RefreshMenusTextDelegate(RefreshMenusText));
            RteExecutorEndpoint.RegisterActivateWindowFromWindowList(new RteExecutorEndpoint.ActivateWindowFromWindowListDelegate(ActivateFromWindowList));
            RteExecutorEndpoint.RegisterGetWindowListCount (new RteExecutorEndpoint.GetWindowListCountDelegate(GetWindowListCount));
            RteExecutorEndpoint.RegisterCloseAllWindow(new RteExecutorEndpoint.CloseAllWindowDelegate(CloseAllWindow));
            
            RteExecutorEndpoint.RegisterOnRuntimeReset(new RteExecutorEndpoint.OnRuntimeResetDelegate(OnRuntimeReset));
            RteExecutorEndpoint.RegisterOnContextCreation(new RteExecutorEndpoint.OnContextCreationDelegate(OnContextCreation));
            RteExecutorEndpoint.RegisterOnContextTermination(new RteExecutorEndpoint.OnContextTerminationDelegate(OnContextTermination));
            RteExecutorEndpoint.RegisterSetCurrentContextID(new RteExecutorEndpoint.SetCurrentContextIDDelegate(SetCurrentContextID));
            RteExecutorEndpoint.RegisterIsGuiThread(new RteExecutorEndpoint.IsGuiThreadDelegate(IsGuiThread));
            RteExecutorEndpoint.RegisterMarkWorkThread(new RteExecutorEndpoint.MarkWorkThreadDelegate(MarkWorkThread));
            RteExecutorEndpoint.RegisterInitMainProgramFormForParallelContext(new RteExecutorEndpoint.InitMainProgramFormForParallelContextDelegate(InitMainProgramFormForParallelContext));
            RteExecutorEndpoint.RegisterCloseMainProgramFormForParallelContext(new RteExecutorEndpoint.CloseMainProgramFormForParallelContextDelegate(CloseMainProgramFormForParallelContext));
            RteExecutorEndpoint.RegisterOnContextKill(new RteExecutorEndpoint.OnContextKillDelegate(OnContextKill));
           
            RteExecutorEndpoint.RegisterShowHelp(new RteExecutorEndpoint.ShowHelpDelegate(ShowHelp));
            RteExecutorEndpoint.RegisterCloseHelp(new RteExecutorEndpoint.CloseHelpDelegate(CloseHelp));
            RteExecutorEndpoint.RegisterShowHelpForMenu(new RteExecutorEndpoint.ShowHelpForMenuDelegate(ShowHelpByHelpIndex));
            
            RteExecutorEndpoint.RegisterShowAuthenticationDialog(new RteExecutorEndpoint.ShowAuthenticationDialogDelegate(ShowAuthenticationDialog));

            RteExecutorEndpoint.RegisterAddTreeNode(new RteExecutorEndpoint.AddTreeNodeDelegate(AddTreeNode));
            RteExecutorEndpoint.RegisterGetTreeNodeFirstChild(new RteExecutorEndpoint.GetTreeNodeFirstChildDelegate(GetTreeNodeFirstChild));
            RteExecutorEndpoint.RegisterGetTreeNodeNextSibling(new RteExecutorEndpoint.GetTreeNodeNextSiblingDelegate(GetTreeNodeNextSibling));
            RteExecutorEndpoint.RegisterSetExpandTreeNode(new RteExecutorEndpoint.SetExpandTreeNodeDelegate(SetExpandTreeNode));
            RteExecutorEndpoint.RegisterUpdateSelectedTreeNode(new RteExecutorEndpoint.UpdateSelectedTreeNodeDelegate(UpdateSelectedTreeNode));
            RteExecutorEndpoint.RegisterGetSelectedTreeNode(new RteExecutorEndpoint.GetSelectedTreeNodeDelegate(GetSelectedTreeNode));
            RteExecutorEndpoint.RegisterSetTreeNodeChildrenRetrieved(new RteExecutorEndpoint.SetTreeNodeChildrenRetrievedDelegate(SetTreeNodeChildrenRetrieved));
            RteExecutorEndpoint.RegisterGetDestTreeNodeOnMove(new RteExecutorEndpoint.GetDestTreeNodeOnMoveDelegate(GetDestTreeNodeOnMove));
            RteExecutorEndpoint.RegisterGetTreeNodeLevel(new RteExecutorEndpoint.GetTreeNodeLevelDelegate(GetTreeNodeLevel));
            RteExecutorEndpoint.RegisterGetTreeNodeParent(new RteExecutorEndpoint.GetTreeNodeParentDelegate(GetTreeNodeParent));
            RteExecutorEndpoint.RegisterShowTreeTempEditor(new RteExecutorEndpoint.ShowTreeTempEditorDelegate(ShowTreeTempEditor));
            RteExecutorEndpoint.RegisterGetNumberOfChildNodes(new RteExecutorEndpoint.GetNumberOfChildNodesDelegate(GetNumberOfChildNodes));
            RteExecutorEndpoint.RegisterGetTreeNodeAfterDel(new RteExecutorEndpoint.GetTreeNodeAfterDelDelegate(GetTreeNodeAfterDel));
            RteExecutorEndpoint.RegisterDeleteTreeNode(new RteExecutorEndpoint.DeleteTreeNodeDelegate(DeleteTreeNode));
            RteExecutorEndpoint.RegisterIsTreeNodeAncestor(new RteExecutorEndpoint.IsTreeNodeAncestorDelegate(IsTreeNodeAncestor));
            RteExecutorEndpoint.RegisterMoveTreeNode(new RteExecutorEndpoint.MoveTreeNodeDelegate(MoveTreeNode));
            RteExecutorEndpoint.RegisterCleanTree(new RteExecutorEndpoint.CleanTreeDelegate(CleanTree));

            RteExecutorEndpoint.RegisterGetSelectedIndices(new RteExecutorEndpoint.GetSelectedIndicesDelegate(GetSelectedIndices));
            RteExecutorEndpoint.RegisterUnmanagedToManagedSampleMethod(new RteExecutorEndpoint.UnmanagedToManagedSampleMethodDeleagte(this.UnmanagedToManagedSampleMethod));
            RteExecutorEndpoint.RegisterFreeAllocatedMemory(new RteExecutorEndpoint.FreeAllocatedMemoryDeleagte(FreeAllocatedMemory));
            
             // <DATAVIEW_CONTROL>
            RteExecutorEndpoint.RegisterInitiateLoadingDataTable(new RteExecutorEndpoint.InitiateLoadingDataTableDelegate(DVControlManager.InitiateLoadingDataTable));
            RteExecutorEndpoint.RegisterTerminateLoadingDataTable(new RteExecutorEndpoint.TerminateLoadingDataTableDelegate(DVControlManager.TerminateLoadingDataTable));
            RteExecutorEndpoint.RegisterInsertRowInDataViewControl(new RteExecutorEndpoint.InsertRowInDataViewControlDelegate(DVControlManager.InsertRow));
            RteExecutorEndpoint.RegisterDeleteRowFromDataViewControl(new RteExecutorEndpoint.DeleteRowFromDataViewControlDelegate(DVControlManager.DeleteRow));
            RteExecutorEndpoint.RegisterComputeAndRefreshDataViewColumnValue(new RteExecutorEndpoint.ComputeAndRefreshDataViewColumnValueDelegate(DVControlManager.ComputeAndRefreshColumnValue));
            RteExecutorEndpoint.RegisterRejectDataViewControlChanges(new RteExecutorEndpoint.RejectDataViewControlChangesDelegate(DVControlManager.RejectColumnChanges));
            // </DATAVIEW_CONTROL>

            RteExecutorEndpoint.RegisterInvokeOS(new RteExecutorEndpoint.InvokeOSDelegate(InvokeOS));
            RteExecutorEndpoint.RegisterInvokeUDPInGUIThread(new RteExecutorEndpoint.InvokeUDPInGUIThreadDelegate(InvokeUDPInGUIThread));

            RteExecutorEndpoint.RegisterOpenCounterProgressScreen(new RteExecutorEndpoint.OpenCounterProgressScreenDelegate(this.OpenCounterProgressScreen));
            RteExecutorEndpoint.RegisterUpdateCounterProgressScreen(new RteExecutorEndpoint.UpdateCounterProgressScreenDelegate(this.UpdateCounterProgressScreen));
            RteExecutorEndpoint.RegisterCloseCounterProgressScreen(new RteExecutorEndpoint.CloseCounterProgressScreenDelegate(this.CloseCounterProgressScreen));

            RteExecutorEndpoint.RegisterExecuteWSGatewayRequest(new RteExecutorEndpoint.InvokeExecuteWSGatewayRequestDelegate(ExecuteWSGatewayRequest));

            //Print Preview
            RteExecutorEndpoint.RegisterPrintPreviewSetCursor(new RteExecutorEndpoint.PrintPreviewSetCursorDelegate(PrintPreviewSetCursor));
            RteExecutorEndpoint.RegisterPrintPreviewStart(new RteExecutorEndpoint.PrintPreviewStartDelegate(PrintPreviewStart));
            RteExecutorEndpoint.RegisterPrintPreviewUpdate(new RteExecutorEndpoint.PrintPreviewUpdateDelegate(PrintPreviewUpdate));
            RteExecutorEndpoint.RegisterCreateRichWindow(new RteExecutorEndpoint.CreateRichWindowDelegate(CreateRichWindow));
            RteExecutorEndpoint.RegisterPrintPreviewClose(new RteExecutorEndpoint.PrintPreviewCloseDelegate(PrintPreviewClose));
            RteExecutorEndpoint.RegisterPrintPreviewGetActiveForm(new RteExecutorEndpoint.PrintPreviewGetActiveFormDelegate(PrintPreviewGetActiveForm));
            RteExecutorEndpoint.RegisterCreateGuiWindow(new RteExecutorEndpoint.CreateGuiWindowDelegate(CreateGuiWindow));
            RteExecutorEndpoint.RegisterDestroyGuiWindow(new RteExecutorEndpoint.DestroyGuiWindowDelegate(DestroyGuiWindow));
            RteExecutorEndpoint.RegisterPrintPreviewShow(new RteExecutorEndpoint.PrintPreviewShowDelegate(PrintPreviewShow));
            RteExecutorEndpoint.RegisterShowPrintDialog(new RteExecutorEndpoint.ShowPrintDialogDelegate(ShowPrintDialog));
            
            RteExecutorEndpoint.RegisterSendChar(new RteExecutorEndpoint.SendCharDelegate(SendChar));

            RteExecutorEndpoint.RegisterSetVScrollPageSize(new RteExecutorEndpoint.SetVScrollPageSizeDelegate(SetVScrollPageSize));
        }

        /// <summary>
        /// Places a sort mark on a table column. The column control comes from the form's
        /// getControlColumn for the addressed control. The command is queued only when that control
        /// has a field and the column is visible, and there is no flush here.
        /// </summary>
        internal void SetColumnSortMark(int taskID, int ditIdx, int direction) {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase tableCtrl = task.getCtrl(ditIdx - 1);
            MgControlBase controlColumn = task.getForm().getControlColumn(tableCtrl);
            if (tableCtrl != null)
            {
                if (tableCtrl.getField() != null)
                {
                    if (controlColumn != null && controlColumn.isVisible()) {
                        Commands.addAsync(CommandType.FORM_SET_COLUMN_SORT_MARK, controlColumn, direction, false);
                    }
                }
            }
        }

        /// <summary>
        /// Suspends layout on the task's form; ResumeLayout below is its counterpart.
        /// </summary>
        private void SuspendLayout(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.getForm().SuspendLayout();
        }

        private void ResumeLayout(int taskID)
        {
             
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.getForm().ResumeLayout();
        }

        /// <summary>
        /// Closes the splash form that SetLogoFileName opened.
        /// </summary>
        private void CloseSplashWindow()
        {
            SpashScreenManager.Instance.CloseSplashWindow();
        }

        /// <summary>
        /// Maps the numeric modifier code from keyboard calls to Modifiers: 0 none, 1 Ctrl, 2
        /// Shift, 3 Alt, 4 Ctrl+Shift, 5 Ctrl+Alt, 6 Shift+Alt. Any other code falls back to
        /// NOT_USED.
        /// </summary>
        private Modifiers getModifier(int modifierCode)
        {
            Modifiers modifier = Modifiers.NOT_USED;
            switch (modifierCode)
            {
                case 0:
                    modifier = Modifiers.NOT_USED;
                    break;
                case 1:
                    modifier = Modifiers.CTRL;
                    break;
                case 2:
                    modifier = Modifiers.SHIFT;
                    break;
                case 3:
                    modifier = Modifiers.ALT;
                    break;
                case 4:
                    modifier = Modifiers.CTRL_SHIFT;
                    break;
                case 5:
                    modifier = Modifiers.CTRL_ALT;
                    break;
                case 6:
                    modifier = Modifiers.SHIFT_ALT;
                    break;
            }
            return modifier;
        }
        
        /// <summary>
        /// Turns menu parameter strings into ints. The literal "Skip" becomes -1, and any other
        /// entry must parse with int.Parse, which throws on non-numeric text. For example, ["3",
        /// "Skip", "7"] gives [3, -1, 7], and a null list gives null.
        /// </summary>
        private int[] prepareParamList(List<String> mainProgVars)
        {
            int[] intMainProgVars = null;
            if (mainProgVars != null)
            {
                intMainProgVars = new int[mainProgVars.Count];
                for (int n = 0; n < intMainProgVars.Length; n++)
                {
                    if (mainProgVars[n].CompareTo("Skip") == 0)
                    {
                        intMainProgVars[n] = -1;
                    }
                    else
                    {
                        intMainProgVars[n] = int.Parse(mainProgVars[n]);
                    }
                }
            }
            return intMainProgVars;
        }

        /// <summary>
        /// Maps the one-character source code from mask-editor calls to RaisedBy, and any other
        /// character gives NONE. Only 'K' therefore sends rich-edit keys to PostChar.
        /// </summary>
        private static RaisedBy GetRaisedByEnum(char raisedByChar)
        {
            RaisedBy raisedBy = RaisedBy.NONE;

            switch (raisedByChar)
            {
                // Focus Change
                case 'F':
                    raisedBy = RaisedBy.FOCUS_CHANGE;
                    break;
                // Grid Navigation
                case 'G':
                    raisedBy = RaisedBy.GRID_NAVIGATION;
                    break;
                // Wide Control
                case 'W':
                    raisedBy = RaisedBy.WIDE_CONTROL;
                    break;
                // Keyboard
                case 'K':
                    raisedBy = RaisedBy.KEYBOARD;
                    break;
            }

            return raisedBy;
        }

        /// <summary>
        /// Adds a tree node, creating a new MgTree for the task when the form has none yet. It
        /// flushes so the GUI shows the node, and returns the new node ID.
        /// </summary>
        internal int AddTreeNode(int taskID, int parentNodeId, int afterNodeId, bool addedByUser)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
           
            var mgTree = task.getForm().getMgTree();
            int nodeId = ((mgTree != null) ? (MgTree)mgTree : new MgTree(task)).AddNodeAndSendToGui(parentNodeId, afterNodeId, addedByUser);
            Commands.beginInvoke();
            return nodeId;
        }

        /// <summary>
        /// Uses the same create-if-missing lookup. The other tree calls cast getMgTree directly, so
        /// they need the tree to exist already.
        /// </summary>
        internal int GetTreeNodeFirstChild(int taskID, int parentNodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            var mgTree = task.getForm().getMgTree();
            return ((mgTree != null) ? (MgTree)mgTree : new MgTree(task)).GetTreeNodeFirstChild(parentNodeId);
        }

        internal int GetTreeNodeNextSibling(int taskID, int nodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            return ((MgTree)task.getForm().getMgTree()).GetTreeNodeNextSibling(nodeId);
        }

        internal void SetExpandTreeNode(int taskID, int nodeId, bool val)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            ((MgTree)task.getForm().getMgTree()).setExpanded(nodeId, val, true);
            Commands.beginInvoke();
        }

        internal bool UpdateSelectedTreeNode(int taskID, int nodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            ((MgTree)task.getForm().getMgTree()).UpdateSelectedNode(nodeId);
            Commands.beginInvoke();
            return true;
        }

        internal int GetSelectedTreeNode(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            return ((MgTree)task.getForm().getMgTree()).GetSelectedNode();
        }

        internal void SetTreeNodeChildrenRetrieved(int taskID, int nodeId, bool val)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            ((MgTree)task.getForm().getMgTree()).setChildrenRetrieved(nodeId, val);
            Commands.beginInvoke();
        }

        /// <summary>
        /// A nodeId of 0 means the form's current display line. That line is written back through
        /// the ref, so the caller learns which node the move started from.
        /// </summary>
        internal int GetDestTreeNodeOnMove(int taskID, ref int nodeId, char direction, char unit)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgTree mgTree = ((MgTree)task.getForm().getMgTree());
            if (nodeId == 0)
                nodeId = task.getForm().DisplayLine;
            return mgTree.calculateLine(direction, unit, nodeId);
        }

        /// <summary>
        /// The level, parent, child-count and delete calls use the form's getMgTree result
        /// directly, without the MgTree cast.
        /// </summary>
        internal int GetTreeNodeLevel(int taskID, int nodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            return task.getForm().getMgTree().getLevel(nodeId);
        }

        internal int GetTreeNodeParent(int taskID, int nodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            return task.getForm().getMgTree().getParent(nodeId);
        }

        internal void ShowTreeTempEditor(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            ((MgTree)task.getForm().getMgTree()).ShowTreeTempEditor();
        }

        internal int GetNumberOfChildNodes(int taskID, int nodeId, bool directChildsOnly)
        {

            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            return task.getForm().getMgTree().GetNumberOfChildNodes(nodeId, directChildsOnly);
        }

        /// <summary>
        /// Computes the node to move to after a delete; gotoNextNode is passed through to
        /// calcLineForRemove.
        /// </summary>
        internal int GetTreeNodeAfterDel(int taskID, int nodeId, bool gotoNextNode)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            return task.getForm().getMgTree().calcLineForRemove(gotoNextNode, nodeId);
        }

        internal void DeleteTreeNode(int taskID, int nodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.getForm().getMgTree().delete(nodeId);
            Commands.beginInvoke();
        }

        internal void MoveTreeNode(int taskID, int nodeId, int afterNodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            task.getForm().getMgTree().moveNode(nodeId, afterNodeId);
            Commands.beginInvoke();
        }

        internal bool IsTreeNodeAncestor(int taskID, int ancestorNodeId, int childNodeId)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            return task.getForm().getMgTree().isAncestor(ancestorNodeId, childNodeId);
        }

        /// <summary>
        /// lockTree true calls allowUpdate(false) on the tree, and false allows updates again. An
        /// unknown task is ignored, as in CleanTree.
        /// </summary>
        internal void LockTreeUpdate(int taskID, bool lockTree)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task!=null)
            {
                task.getForm().getMgTree().allowUpdate(!lockTree);
                Commands.beginInvoke();
            }
        }

        internal void CleanTree(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            if (task!=null)
            {
                task.getForm().getMgTree().clean();
                Commands.beginInvoke();
            }
        }       

        /// <summary>
        /// Both conversion directions use the same ConvertExpVal call, and no direction flag is
        /// passed to it.
        /// </summary>
        internal Int32 ConvertDNTypeToNonDNType(int taskID, IntPtr srcExpVal, IntPtr destExpVal)
        {
            return ConvertExpVal(taskID, srcExpVal, destExpVal);
        }

        internal Int32 ConvertNonDNTypeToDefaultDNType(int taskID, IntPtr srcExpVal, IntPtr destExpVal)
        {
            return ConvertExpVal(taskID, srcExpVal, destExpVal);
        }

        /// <summary>
        /// Unmarshals the source and destination ManagedExpVal from the caller's pointers and
        /// converts them in the context of the task. The updated destination is then marshalled
        /// back into the same memory at destExpVal. Returns the evaluator's return value.
        /// </summary>
        private Int32 ConvertExpVal(int taskID, IntPtr srcExpVal, IntPtr destExpVal)
        {
            ManagedExpVal srcManagedExpVal = (ManagedExpVal) MarshalUtils.UnMarshalIntPtrToObject(srcExpVal, typeof(ManagedExpVal));
            ManagedExpVal destManagedExpVal = (ManagedExpVal)MarshalUtils.UnMarshalIntPtrToObject(destExpVal, typeof(ManagedExpVal));

            Task currentTask = RTEmanager.TasksManager.GetTaskByID(taskID);
            Int32 result = (new RteExpressionEvaluator()).ConvertExpVal(srcManagedExpVal, ref destManagedExpVal, currentTask);

            MarshalUtils.MarshalObjectToIntPtr(destManagedExpVal, destExpVal, true);

            return result;
        }

        internal Int32 CreateDNMemberInfo(Int32 objectHandle)
        {
            return DNManager.CreateDNMemberInfo(objectHandle);
        }

        internal void RemoveDNMemberInfo(Int32 dnMemberInfoCollectionkey)
        {
            DNManager.RemoveDNMemberInfoCollectionEntry(dnMemberInfoCollectionkey);
        }

        internal Int32 CreateDNObjectsCollectionEntry(int assemblyHashcode, String typeName, String currentTaskDNEventsNames)
        {
            return DNManager.CreateDNObjectsCollectionEntry(assemblyHashcode, typeName, currentTaskDNEventsNames);
        }

        internal void UpdateDNObject(int destDNObjectsCollectionKey, int srcKey, bool srcIsExp)
        {
            DNManager.UpdateDNObject(destDNObjectsCollectionKey, srcKey, srcIsExp);
        }

        /// <summary>
        /// Returns the message of the exception stored in the current context's DNException, or an
        /// empty string when none is stored.
        /// </summary>
        internal string GetExceptionMessage()
        {
            string errMsg = String.Empty;
            Exception exception = Manager.GetCurrentRuntimeContext().DNException.@get();
            if (exception != null) {
                errMsg = exception.Message;
            }
            return errMsg;
        }

        internal void SetDNObjectNull(int dnObjectsCollectionKey)
        {
            DNManager.SetDNObjectNull(dnObjectsCollectionKey);
        }

        /// <summary>
        /// size comes from the caller and sets how many Int32 keys are copied out of the native
        /// list.
        /// </summary>
        internal void ClearDNObjectsCollectionEntries(IntPtr dnObjectsCollectionKeyList, int size)
        {
            Int32[] dnObjectsCollectionKeys = new Int32[size];
            MarshalUtils.UnMarshalToArray(dnObjectsCollectionKeyList, dnObjectsCollectionKeys);

            DNManager.ClearDNObjectsCollectionEntries(dnObjectsCollectionKeys);
        }

        /// <summary>
        /// Reads two native arrays of the same length, size: keys, and per-key flags saying whether
        /// events are removed too. Entry i of one array belongs with entry i of the other.
        /// </summary>
        internal void RemoveDNObjectsCollectionEntries(IntPtr dnObjectsCollectionKeyList, int size, IntPtr removeEvents)
        {
            Int32[] dnObjectsCollectionKeys = new Int32[size];
            MarshalUtils.UnMarshalToArray(dnObjectsCollectionKeyList, dnObjectsCollectionKeys);

            bool[] removeEvtsFlagList = new bool[size];
            MarshalUtils.UnMarshalToArray(removeEvents, removeEvtsFlagList);

            DNManager.RemoveDNObjectsCollectionEntries(dnObjectsCollectionKeys, removeEvtsFlagList);
        }

        internal void CopyDNMemberInfoCollectionEntry(Int32 srcDNMemberInfoCollectionKey, ref Int32 destDNMemberInfoCollectionKey)
        {
            DNManager.CopyDNMemberInfoCollectionEntry(srcDNMemberInfoCollectionKey, ref destDNMemberInfoCollectionKey);
        }

        /// <summary>
        /// Each key is copied from native memory into a new ManagedDNCollectionKey with
        /// Marshal.PtrToStructure. That overload requires ManagedDNCollectionKey to be a class with
        /// sequential or explicit layout.
        /// </summary>
        internal bool AreObjectsEqual(IntPtr ptrDNKey1, IntPtr ptrDNKey2)
        {
            ManagedDNCollectionKey DNKey1 = new ManagedDNCollectionKey();
            ManagedDNCollectionKey DNKey2 = new ManagedDNCollectionKey();

            Marshal.PtrToStructure(ptrDNKey1, DNKey1);
            Marshal.PtrToStructure(ptrDNKey2, DNKey2);

            return DNManager.AreObjectsEqual(DNKey1, DNKey2);
        }

        internal bool IsDNObjectKeyValid(int key)
        {
            return DNManager.IsDNObjectKeyValid(key);
        }

        internal bool IsKeyAssignableFrom(int dnObjectsCollectionKey, int assemblyHashCode, string typeName)
        {
            return DNManager.IsKeyAssignableFrom(dnObjectsCollectionKey, assemblyHashCode, typeName);
        }

        internal bool AreTypesAssignable(int assemblyHashCode1, string type1, int assemblyHashCode2, string type2)
        {
            return DNManager.AreTypesAssignable(assemblyHashCode1, type1, assemblyHashCode2, type2);
        }

        /// <summary>
        /// Asks the GUI whether the addressed control can take focus.
        /// </summary>
        internal bool IsControlFocusable(int taskID, int ditIdx)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            return Commands.canFocus(task.getCtrl(ditIdx - 1));
        }

        /// <summary>
        /// The context's frame form is the preferred owner of the preview; the caller task's
        /// top-most form is used only when the context has no frame form. The caller task ID
        /// arrives unsigned and is cast to int for the lookup.
        /// </summary>
        internal void PrintPreviewStart(double contextID, IntPtr ioPtr, Int32 copies, bool enablePDlg, UInt32 callerWindowTaskId)
        {
            Task callerTask = RTEmanager.TasksManager.GetTaskByID((int)callerWindowTaskId);
            MgFormBase callerForm = ContextsManager.GetRuntimeContext((long)contextID).FrameForm;
            if (callerTask != null && callerForm == null)
            {
                callerForm = callerTask.getTopMostForm();
            }
            Commands.printPreviewStart((long)contextID, ioPtr, copies, enablePDlg, callerForm);
        }

        /// <summary>
        /// The print preview and window calls from here on pass native pointers and handles to
        /// Commands unchanged.
        /// </summary>
        internal void PrintPreviewSetCursor(IntPtr prnPrevData)
        {
            Commands.printPreviewSetCursor(prnPrevData);
        }

        internal void PrintPreviewUpdate(IntPtr prnPrevData)
        {
            Commands.printPreviewUpdate(prnPrevData);
        }

        internal void CreateRichWindow(double contextID, IntPtr ctrlPtr, IntPtr prmPtr, UInt32 style, UInt32 dwExStyle)
        {
            Commands.CreateRichWindow((long)contextID, ctrlPtr, prmPtr, style, dwExStyle);
        }

        internal int ShowPrintDialog(IntPtr gpd)
        {
            return Commands.showPrintDialog(gpd);
        }
        internal void PrintPreviewClose(IntPtr printPreviewData, IntPtr hWnd)
        {
            Commands.printPreviewClose(printPreviewData, hWnd);
        }

        internal IntPtr PrintPreviewGetActiveForm()
        {
            return Commands.printPreviewGetActiveForm();
        }

        /// <summary>
        /// The parameters follow the order of the Win32 CreateWindowEx call, with the extended
        /// style first, and are forwarded as they are.
        /// </summary>
        internal IntPtr CreateGuiWindow(UInt32 exStyle, String className, String windowName, UInt32 style, int x, int y, int width, int height, IntPtr hwndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lParam)
        {
            return Commands.CreateGuiWindow(exStyle, className, windowName, style, x, y, width, height, hwndParent, hMenu, hInstance, lParam);
        }

        internal void DestroyGuiWindow(IntPtr hWndPtr)
        {
            Commands.DestroyGuiWindow(hWndPtr);
        }

        internal void PrintPreviewShow(IntPtr hWnd)
        {
            Commands.printPreviewShow(hWnd);
        }

        /// <summary>
        /// Closes internal help for the focused task of the context. If another task is last
        /// focused, the call is redirected to that task by parsing its task tag as the ID, and this
        /// call returns. Otherwise the form is the task's top-most form, or the orphan form when no
        /// task has this ID.
        /// </summary>
        internal void CloseHelp(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            RuntimeContext ctx = task != null ? ContextsManager.GetRuntimeContext(task.ContextID) : null;
            if (task != null && ctx != null && ctx.LastFocusedTask != null && task != ctx.LastFocusedTask) {
                CloseHelp(int.Parse(ctx.LastFocusedTask.getTaskTag()));
                return;
            }

            MgFormBase form =  task != null ? task.getTopMostForm() : RTEmanager.TasksManager.GetOrphanForm(taskID);
            if (form != null) {
                // A window-list form without its own internal help window closes help on its
                // top-most frame form. Any other form closes its own help.
                if (form.IsValidWindowTypeForWidowList && form.GetInternalHelpWindowForm() == null) {
                    form = form.getTopMostFrameForm();
                    if (form != null)
                        form.CloseInternalHelp();
                }
                else
                    form.CloseInternalHelp();
            }   
        }

        /// <summary>
        /// Translates logical names in the help file path for the current context, then shows the
        /// help. Any failure is logged rather than thrown.
        /// </summary>
        private void ShowWindowsHelp(String filePath, HelpCommand helpCmd, String helpKey)
        {
            filePath = RTEmanager.CoreExecutor.TranslateLogicalName(Manager.GetCurrentContextID(), filePath);
            try
            {
                // We let the GUI know that this is not asynchronous due to a limitation in the PInvoked 
                // implementations of showing a help window in VS 2005.
                Manager.ShowWindowHelp(filePath, helpCmd, helpKey);
            }
            catch (Exception ex)
            {
                RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(), ex.Message);
            }
        }

        /// <summary>
        /// Opens a counter progress screen owned by the task's top-most form, falling back to the
        /// context's main program. The returned screen ID is what UpdateCounterProgressScreen and
        /// CloseCounterProgressScreen expect.
        /// </summary>
        private Int32 OpenCounterProgressScreen(double contextID, Int32 taskID, String title)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID) ?? RTEmanager.GetMainProgram((long)contextID, 0);
            return CounterProgressScreenManager.OpenScreen(task.getTopMostForm(), task, title);
        }

        private void UpdateCounterProgressScreen(Int32 screenID, Int32 counter)
        {
            CounterProgressScreenManager.UpdateScreen(screenID, counter);
        }

        private void CloseCounterProgressScreen(Int32 screenID)
        {
            CounterProgressScreenManager.CloseScreen(screenID);
        }

        /// <summary>
        /// Runs the web service request through the WebsInvoker of the current runtime context,
        /// with all parameters passed through unchanged.
        /// </summary>
        private String ExecuteWSGatewayRequest(Int32 assemblyHashCode, String wcfClientProxyClassName, String methodName, String wcfEndpointElementName, String request, String createMember, String updateMember, String deleteMember)
        {
            RuntimeContext runtimeCtx = ContextsManager.GetRuntimeContext(Manager.GetCurrentContextID());
            return runtimeCtx.WebsInvoker.ExecuteRequest(assemblyHashCode, wcfClientProxyClassName, methodName, wcfEndpointElementName, request, createMember, updateMember, deleteMember);
        }

        /// <summary>
        /// Shows a login dialog and reopens it until the credentials authenticate or the user
        /// cancels, and returns true only on success. The dialog is closed in both cases.
        /// </summary>
        private Boolean ShowAuthenticationDialog(String userName, String applicationName)
        {
            Boolean authenticated = false;

            AuthenticationDialogHandler authenDialog = new AuthenticationDialogHandler(userName, applicationName, String.Empty);
            // When Environment.Language is 'H' and GetSpecialEngLogon is false, a GUI system-modal
            // command is queued before and after the dialog. The two commands have the same
            // arguments except the last flag, which is false before and true after.
            if (Manager.Environment.Language == 'H' &&
                            !Manager.Environment.GetSpecialEngLogon()) // XCR-898 Added logon in REGULAR_LANG
                Commands.addAsync(CommandType.GUI_SYSTEM_MODAL, null, 0, true, false);

            System.Windows.Forms.DialogResult result = authenDialog.openDialog();

            // For example, a wrong password followed by a correct one: the first openDialog result
            // is not Cancel, Authenticate fails and the dialog reopens; on the second pass it
            // succeeds and the loop breaks.
            while (result != System.Windows.Forms.DialogResult.Cancel)
            {
                UsernamePasswordCredentials credentials = authenDialog.getCredentials();
                Boolean isValidCredentials = RTEmanager.CoreExecutor.Authenticate(credentials.Username, credentials.Password);
                if (isValidCredentials)
                {
                    authenticated = true;
                    break;
                }
                else
                {
                    result = authenDialog.openDialog();
                }
            }
            authenDialog.closeDialog();

            if (Manager.Environment.Language == 'H' &&
                            !Manager.Environment.GetSpecialEngLogon()) // XCR-898 Added logon in REGULAR_LANG
                Commands.addAsync(CommandType.GUI_SYSTEM_MODAL, null, 0, true, true);

            return authenticated;
        }

        /// <summary>
        /// Evaluates one opcode. size ManagedExpVal arguments are copied from the native array, and
        /// the current result is unmarshalled from resVal. The evaluator's result is then
        /// marshalled back into that same memory, and the evaluator's return value is returned.
        /// </summary>
        internal int EvaluateOpcode(int taskID, int opCode, IntPtr expVals, int size, ref IntPtr resVal)
        {
            ManagedExpVal[] managedExpVals = new ManagedExpVal[size];
            MarshalUtils.UnMarshalToArray(expVals, managedExpVals);

            ManagedExpVal managedResVal = (ManagedExpVal)MarshalUtils.UnMarshalIntPtrToObject(resVal, typeof(ManagedExpVal));

            Task currentTask = RTEmanager.TasksManager.GetTaskByID(taskID);
            Int32 result = (new RteExpressionEvaluator()).EvaluateOpcode(currentTask, opCode, managedExpVals, ref managedResVal);

            MarshalUtils.MarshalObjectToIntPtr(managedResVal, resVal, false);

            return result;
        }

        /// <summary>
        /// Writes the text to the clipboard. If the task's parked control is a modifiable text or
        /// tree edit, it tells the engine that paste is now enabled for that control. Always
        /// returns true.
        /// </summary>
        internal bool EvalClipWrite(Int32 taskID, String clipdata)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);

            Manager.ClipboardWrite(null, clipdata);
            if (task!=null && task.getLastParkedCtrl()!=null)
            {
                MgControlBase ctrl = task.getLastParkedCtrl();
                if (ctrl.isTextOrTreeEdit() && ctrl.isModifiable())
                {
                    RTEmanager.CoreExecutor.EnablePaste(task.ContextID, ctrl.getForm().getTask().getTaskTag(), ctrl.getDitIdx(), true);
                }
            }
            return true;
        }

        internal string EvalClipRead()
        {
            return Manager.ClipboardRead();
        }

        internal void DragSetData(Int32 taskID, Int32 ditIdx, Int32 lineNo)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            Manager.DragSetData(task.getCtrl(ditIdx - 1), lineNo);
        }

        /// <summary>
        /// The drag is started from the task's top-most form, not from the control's own form.
        /// </summary>
        internal void BeginDrag(Int32 taskID, Int32 ditIdx, Int32 lineNo)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgFormBase frm = task.getTopMostForm();
            Manager.BeginDrag(task.getCtrl(ditIdx - 1), frm, lineNo);
        }

        /// <summary>
        /// A drop is processed as a DROP event on the mask editor, with no character and no
        /// selection arguments.
        /// </summary>
        internal void HandleDrop(Int32 taskID, Int32 ditIdx)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            MgControlBase ctrl = task.getCtrl(ditIdx - 1);
            Manager.TextMaskEditor.ProcessAction(ctrl, EventCode.DROP, null, null);
        }

        /// <summary>
        /// errMsg is reset to null before launching, so the caller sees only an error from this
        /// run. show is cast to CallOsShow.
        /// </summary>
        internal Int32 InvokeOS(string osCommand, bool wait, Int32 show, ref string errMsg, ref Int32 exitCode)
        {
            errMsg = null;
            return ProcessLauncher.InvokeOS(osCommand, wait, (CallOsShow)show, ref errMsg, ref exitCode);
        }

        internal Int32 InvokeUDPInGUIThread(double contextID)
        {
            return Commands.invokeUDP(contextID);
        }

        private void LoadAssembly(string assemblyName, IntPtr ptrAssemblyContents, int contentLength, bool isGuiThreadExecution)
        {
            DNSnippetManager.LoadAssembly(assemblyName, ptrAssemblyContents, contentLength, isGuiThreadExecution);
        }

        private bool IsAssemblyLoaded(string assemblyName)
        {
            return DNSnippetManager.IsAssemblyLoaded(assemblyName);
        }

        private IntPtr ExecuteDotNetSnippet(String assemblyName, String methodName, ref IntPtr expValsPtr, int expValsCount)
        {
            return DNSnippetManager.ExecuteDotNetSnippet(assemblyName, methodName, ref expValsPtr, expValsCount);
        }

        private void FreeMemory(IntPtr ptr)
        {
            MarshalUtils.FreeIntPtr(ptr);
        }

        /// <summary>
        /// Replaces a DN value reference with a plain value. The data of expVal holds an Int32 key
        /// into DNMemberInfoCollection. The member's value is converted to the default
        /// StorageAttribute for its .NET type and written back into the same structure. An unknown
        /// key sets the caller's pointer to IntPtr.Zero.
        /// </summary>
        private void ConvertDNTypeToDefaultMagicType(ref IntPtr expVal)
        {
            ManagedExpVal managedExpVal = (ManagedExpVal)MarshalUtils.UnMarshalIntPtrToObject(expVal, typeof(ManagedExpVal));

            Int32 mgCollectionKey = (Int32)MarshalUtils.UnMarshalIntPtrToObject(managedExpVal.data, typeof(Int32));

            DNMemberInfo dnMemberInfo = DNMemberInfoCollection.getInstance().@get(mgCollectionKey);

            if (dnMemberInfo != null)
            {
                Type dnValueType = ReflectionServices.GetType(dnMemberInfo.value);
                object dnObjValue = dnMemberInfo.value;

                StorageAttribute magicType = DNConvert.getDefaultMagicTypeForDotNetType(dnValueType);
                String magicTypeValue = DNConvert.convertDotNetToMagic(dnObjValue, magicType);

                ExpVal tgtExpVal = new ExpVal(magicType, false, magicTypeValue);

                // The first pass runs with data set to IntPtr.Zero and only measures:
                // ConvertExpValToManagedExpVal returns the length needed.
                managedExpVal.attr = Convert.ToSByte(tgtExpVal.Attr);
                managedExpVal.data = IntPtr.Zero;

                Int32 expLen = RteExpressionEvaluator.ConvertExpValToManagedExpVal(tgtExpVal, ref managedExpVal);

                managedExpVal.len = expLen;
                managedExpVal.attr = (SByte)magicType;
                // Second pass: a buffer of that length is allocated and filled, and the structure
                // is then marshalled back over the original pointer.
                managedExpVal.data = MarshalUtils.AllocIntPtr(expLen);

                RteExpressionEvaluator.ConvertExpValToManagedExpVal(tgtExpVal, ref managedExpVal);
                MarshalUtils.MarshalObjectToIntPtr(managedExpVal, expVal, false);
            }
            else
            {
                expVal = IntPtr.Zero;
            }
        }

        /// <summary>
        /// A runtime reset clears cached images, the window list and the application menus, and
        /// unloads the snippet assemblies.
        /// </summary>
        internal void OnRuntimeReset()
        {
            Commands.ClearImagesCache();
            Manager.MenuManager.WindowList.RemoveAll();
            Manager.MenuManager.removeApplicationMenus();
            DNSnippetManager.RemoveDNSnippetAssemblies();
        }

        /// <summary>
        /// Client contexts and OL contexts are created by separate ContextsManager calls, both
        /// keyed by the long context ID.
        /// </summary>
        internal void OnContextCreation(double contextID, bool isClientContext)
        {
            if (isClientContext) {
                ContextsManager.CreateClientContext((long)contextID);
            }
            else {
                ContextsManager.CreateOLContext((long)contextID);
            }
        }

        /// <summary>
        /// The runtime context is removed first. Non-client contexts then also clear the context
        /// held by TasksManager, in that order.
        /// </summary>
        internal void OnContextTermination(double contextID, bool isClientContext)
        {
            ContextsManager.RemoveRuntimeContext((long)contextID);
            if (!isClientContext) {
                // if this is indeed an OL context, get rid of the AdOl object
                // XCIR-42 For AdOL we have to kill thw context before destroyingk the form!!
                RTEmanager.TasksManager.ClearContext();
            }
        }

        /// <summary>
        /// Killing a non-client context first terminates all its tasks, then runs the normal
        /// termination path.
        /// </summary>
        internal void OnContextKill(double contextID, bool isClientContext)
        {
            if (!isClientContext) {
                // XCIR-100 terminate any running task so that the program in suspended mode can end
                RuntimeContext runtimeCtx = ContextsManager.GetRuntimeContext((long)contextID);
                runtimeCtx.TerminateAllTasks();
            }
            OnContextTermination(contextID, isClientContext);
        }

        internal void SetCurrentContextID(double contextID)
        {
            Manager.SetCurrentContextID((long)contextID);
        }

        /// <summary>
        /// Sets up MDI frame GUI objects on the main program that owns the task's control index in
        /// the task's context.
        /// </summary>
        internal void InitMainProgramFormForParallelContext(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            Task mainprogTask = (Task)RTEmanager.TasksManager.GetMainProgByCtlIdx(task.ContextID, task.getCtlIdx());
            ((MgForm)mainprogTask.getForm()).InitGuiObjectsForMDIFrame();
        }

        /// <summary>
        /// IsClosing is set on the context before its MDI frame is closed.
        /// </summary>
        internal void CloseMainProgramFormForParallelContext(int taskID)
        {
            Task task = RTEmanager.TasksManager.GetTaskByID(taskID);
            RuntimeContext ctx = ContextsManager.GetRuntimeContext(task.ContextID);
            ctx.IsClosing = true;
            RTEmanager.TasksManager.CloseMDIFrameForParallelContext(ctx);
        }

        internal bool IsGuiThread()
        {
            return Misc.IsGuiThread();
        }

        internal void MarkWorkThread()
        {
            Misc.MarkWorkThread();
        }

        /// <summary>
        /// Returns the number of open Windows Forms minus one; for example, three open forms report
        /// 2.
        /// </summary>
        internal Int32 GetOpenFormsCount()
        {
            return System.Windows.Forms.Application.OpenForms.Count - 1;
        }

        /// <summary>
        /// Bridge test routine that fills its ref parameters and a native structure with fixed
        /// values. The string pointer comes from Marshal.StringToHGlobalUni, and that memory must
        /// be released with Marshal.FreeHGlobal, which FreeAllocatedMemory does.
        /// </summary>
        internal void UnmanagedToManagedSampleMethod(ref Int32 intDataRef, ref IntPtr wcStrPtr, ref IntPtr refUnmanagedSampleClass)
        {
            intDataRef = 100;
            wcStrPtr = Marshal.StringToHGlobalUni("Sample Vendor");
            BridgeTestClass_M bridgeObj_M = (BridgeTestClass_M)Marshal.PtrToStructure(refUnmanagedSampleClass, typeof(BridgeTestClass_M));

            //write properties 
            bridgeObj_M.Str = "Hello world !";
            bridgeObj_M.iVar = 1000;
            bridgeObj_M.bnFlag = true;
            bridgeObj_M.arr = new sbyte[] { 0x4d, 0x41, 0x47, 0x49, 0x43, 0x0 };
            bridgeObj_M.obj.i = 2000;
            bridgeObj_M.obj.j = 3000;
            // StructureToPtr writes the changed copy back to the pointer. With fDeleteOld false,
            // the old contents at that address are not freed first.
            Marshal.StructureToPtr(bridgeObj_M, refUnmanagedSampleClass, false);
        }

        /// <summary>
        /// Frees HGlobal memory and sets the caller's pointer to zero, so it no longer points at
        /// the released block.
        /// </summary>
        internal void FreeAllocatedMemory(ref IntPtr dataPtr)
        {
            Marshal.FreeHGlobal(dataPtr);
            dataPtr = IntPtr.Zero;
        }

        /// <summary>
        /// Returns the menu path of the last clicked menu entry. The clicked task, looked up by its
        /// ID as a string, supplies the context whose LastClickedMenuUid is used, and the main
        /// program for ctlIdx resolves the path.
        /// </summary>
        internal String EvalGetMenuPath(double contextID, int ctlIdx, Int32 taskID)
        {
            Task mainTask = RTEmanager.GetMainProgram((long)contextID, ctlIdx);
            var clickedTask = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            Int32 uid = ContextsManager.GetRuntimeContext(clickedTask.ContextID).LastClickedMenuUid;
            return Manager.MenuManager.GetMenuPath(mainTask, uid);
        }

        /// <summary>
        /// The by-name menu setters look up the task by its ID string, apply the change and flush
        /// at once, returning the MenuManager result.
        /// </summary>
        internal Boolean EvalMenuCheckByName(Int32 taskID, String entryName, Boolean check)
        {
            var task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            Boolean ret = Manager.MenuManager.MenuCheckByName(task, entryName, check);
            Commands.beginInvoke();
            return ret;
        }

        internal Boolean EvalMenuShowByName(Int32 taskID, String entryName, Boolean show)
        {
            var task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            Boolean ret = Manager.MenuManager.MenuShowByName(task, entryName, show);
            Commands.beginInvoke();
            return ret;
        }

        internal Boolean EvalMenuEnableByName(Int32 taskID, String entryName, Boolean enable)
        {
            var task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            Boolean ret = Manager.MenuManager.MenuEnableByName(task, entryName, enable);
            Commands.beginInvoke();
            return ret;
        }

        /// <summary>
        /// The index lookup only reads menus, so nothing is queued and there is no flush.
        /// </summary>
        internal Int32 EvalGetMenuIdx(double contextID, int ctlIdx, String entryName, Boolean isPublic)
        {
            Task mainTask = RTEmanager.GetMainProgram((long)contextID, ctlIdx);
            return Manager.MenuManager.GetMenuIdx(mainTask, entryName, isPublic);
        }

        /// <summary>
        /// Add and remove work on the main program's menus for ctlIdx, with the task as the second
        /// argument, and then flush.
        /// </summary>
        internal Boolean EvalMenuAdd(double contextID, int ctlIdx, Int32 taskID, Int32 menuIndex, String menuPath)
        {
            Task mainTask = RTEmanager.GetMainProgram((long)contextID, ctlIdx);
            var task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            Boolean ret = Manager.MenuManager.MenuAdd(mainTask, task, menuIndex, menuPath);
            Commands.beginInvoke();
            return ret;
        }

        internal Boolean EvalMenuRemove(double contextID, int ctlIdx, Int32 taskID, Int32 menuIndex, String menuPath)
        {
            Task mainTask = RTEmanager.GetMainProgram((long)contextID, ctlIdx);
            var task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            Boolean ret = Manager.MenuManager.MenuRemove(mainTask, task, menuIndex, menuPath);
            Commands.beginInvoke();
            return ret;
        }

        /// <summary>
        /// Reset passes the main program and the task to MenuReset and does not flush here.
        /// </summary>
        internal Boolean EvalMenuReset(double contextID, int ctlIdx, Int32 taskID)
        {
            var task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            Task mainTask = RTEmanager.GetMainProgram((long)contextID, ctlIdx);
            return Manager.MenuManager.MenuReset(mainTask, task);
        }

        internal Boolean EvalMenuSetName(Int32 taskID, String entryName, String entryText)
        {
            var task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            Boolean ret = Manager.MenuManager.SetMenuName(task, entryName, entryText);
            Commands.beginInvoke();
            return ret;
        }

        /// <summary>
        /// Runs an accelerator menu entry for a key press. Returns false when the task is unknown
        /// or the matched entry is not an event entry, and true when nothing matched or an event
        /// entry ran. MDI parent and child forms search their own menus; other forms use their
        /// top-most frame form.
        /// </summary>
        internal bool ExecuteMenuForKeyboard(int taskID, int keyCode, int modifierCode)
        {
            // modifierCode goes through getModifier, so codes outside 0 to 6 search with NOT_USED.
            KeyboardItem keyboardItem = new KeyboardItem(keyCode, getModifier(modifierCode));
            MenuEntry menuEntry = null;
            var task = (Task)RTEmanager.TasksManager.GetTaskByID(taskID.ToString());
            if (task == null)
                return false;

            var form = (MgForm)task.getTopMostForm();

            if (form != null && (form.ConcreteWindowType != WindowType.MDIP && form.ConcreteWindowType != WindowType.MDIC))
              form = (MgForm)form.getTopMostFrameForm();


            if (form != null)
                menuEntry = form.getMenuEntrybyAccessKey(keyboardItem, MenuStyle.ACCELERATOR_MENU);

            if (menuEntry != null)
            {
                ExecuteMenuEntry(task, menuEntry, form, true);
                // For example, a program entry runs and false is returned, while an internal-event
                // entry runs and reaches the final return true.
                if (!(menuEntry is MenuEntryEvent))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Hands a menu entry chosen by its accelerator (fromKeyboard) or clicked to the engine
        /// </summary>
        internal void ExecuteMenuEntry(Task task, MenuEntry menuEntry, MgForm form, bool fromKeyboard)
        {
            // destCtx stays empty unless the entry is an event entry with a destination context.
            // The program and OS-command cases do not use it.
            String destCtx = "";

            if (menuEntry is MenuEntryEvent && ((MenuEntryEvent)menuEntry).DestinationContext != null)
                destCtx = ((MenuEntryEvent)menuEntry).DestinationContext;

            // Each menu type is cast to its entry class and passed to the matching CoreExecutor
            // handler in the task's context. Types not listed do nothing.
            switch (menuEntry.menuType())
            {
                case GuiMenuEntry.MenuType.PROGRAM:
                    MenuEntryProgram menuEntryProgram = (MenuEntryProgram)menuEntry;
                    Int32 idx = menuEntryProgram.Idx;
                    Int32 comp = menuEntryProgram.Comp;
                    Int32 ctlIdx = menuEntryProgram.getParentMgMenu().CtlIdx;
                    Char sourceContext = menuEntryProgram.SourceContext;
                    Int32 returnCtxIdVee = menuEntryProgram.ReturnCtxIdVee;
                    // Main program parameters go through prepareParamList, so "Skip" entries
                    // arrive as -1.
                    int[] mainProgVars = prepareParamList(menuEntryProgram.MainProgVars);
                    RTEmanager.CoreExecutor.HandleProgramMenuSelection(task.ContextID, idx, comp, ctlIdx, mainProgVars, returnCtxIdVee, sourceContext, fromKeyboard, form);
                    break;
                case GuiMenuEntry.MenuType.OS_COMMAND:
                    MenuEntryOSCommand menuEntryOsCommand = (MenuEntryOSCommand)menuEntry;
                    RTEmanager.CoreExecutor.HandleOSCommandMenuSelection(task.ContextID, menuEntryOsCommand.OsCommand, menuEntryOsCommand.Wait, (Int32)menuEntryOsCommand.Show, fromKeyboard);
                    break;
                case GuiMenuEntry.MenuType.INTERNAL_EVENT:
                    MenuEntryEvent menuEntryEvent = (MenuEntryEvent)menuEntry;
                    // An internal event is replayed as a keyboard event built from the entry's
                    // modifier and key code, with a zero character and the remaining numeric
                    // arguments set to 0.
                    RTEmanager.CoreExecutor.AddKeyboardEvent(task.ContextID, menuEntryEvent.KbdEvent.getModifier(), menuEntryEvent.KbdEvent.getKeyCode(), false, (char)0, destCtx, 0, 0, 0);
                    break;
                case GuiMenuEntry.MenuType.USER_EVENT: 
                    MenuEntryEvent userEntryEvent = (MenuEntryEvent)menuEntry;
                    int[] userMainProgVars = prepareParamList(userEntryEvent.MainProgVars);
                    RTEmanager.CoreExecutor.HandleUserEventMenuSelection(task.ContextID, userEntryEvent.UserEvtIdx, userEntryEvent.UserEvtCompIndex, 0, userMainProgVars, destCtx);
                    break;
                case GuiMenuEntry.MenuType.TRIGGER_EVENT:
                    MenuEntryEvent triggerEntryEvent = (MenuEntryEvent)menuEntry;
                    int[] triggerMainProgVars = prepareParamList(triggerEntryEvent.MainProgVars);
                    RTEmanager.CoreExecutor.HandleInternalEventMenuSelection(task.ContextID, triggerEntryEvent.InternalEvent, triggerMainProgVars, destCtx);
                    break;
            }
        }

        internal void RefreshMenusText(double contextID)
        {
            Manager.MenuManager.RefreshMenusText((long)contextID);
        }

        private void SendChar(int taskID, int ditIdx, int line, char chr)
        {
            GuiMgControl ctrl = RTEmanager.TasksManager.GetTaskByID(taskID).getCtrl(ditIdx - 1);
            if (!ctrl.IsTableChild)
                line = 0;
            Commands.postCharEvent(ctrl, line, chr);
        }
    }
}
