// Stand-in for the native engine's bridge endpoint: the native engine keeps each registered
// handler under its name and calls it; here the application script (CoreExecutor) does.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace com.torrimex.rte
{
    static class RteExecutorEndpoint
    {
        // handlers by name: the Register method's name less "Register" and a final "Delegate"
        internal static readonly Dictionary<string, Delegate> Handlers = new Dictionary<string, Delegate>();

        private static void Add(Delegate handler, [CallerMemberName] string register = "")
        {
            Handlers[Regex.Replace(register, "^[Rr]egister|Delegate$", "")] = handler;
        }

        public delegate void CreateFillFontsTableDeleagte(String content);
        public static void RegisterFillFontsTable(CreateFillFontsTableDeleagte h) { Add(h); }
        public delegate void CreateFillColorsTableDeleagte(String content);
        public static void RegisterFillColorsTable(CreateFillColorsTableDeleagte h) { Add(h); }
        public delegate void ReloadMenusDelegate(double contextID, int ctlIdx, String xmlData);
        public static void RegisterReloadMenusDelegate(ReloadMenusDelegate h) { Add(h); }
        public delegate void EnableXPThemesDelegate(Boolean enableXPThemes);
        public static void RegisterEnableXPThemes(EnableXPThemesDelegate h) { Add(h); }
        public delegate void SetProcessDPIAwarenessDelegate();
        public static void RegisterSetProcessDPIAwareness(SetProcessDPIAwarenessDelegate h) { Add(h); }
        public delegate void SetLogoFileNameDelegate(String fileName);
        public static void RegisterSetLogoFileName(SetLogoFileNameDelegate h) { Add(h); }
        public delegate void OpenTaskDelegate(double contextID, String xmlData, int parentFormTskID, int triggeringParentTaskID);
        public static void registerOpenTaskDelegate(OpenTaskDelegate h) { Add(h); }
        public delegate void OpenPartiallyLoadedTaskDelegate(double contextID, int taskID, int parentTaskID);
        public static void registerOpenPartiallyLoadedTaskDelegate(OpenPartiallyLoadedTaskDelegate h) { Add(h); }
        public delegate void CloseTaskDelegate(int taskID, bool currentTaskFormIsNowOrphan, int triggeringParentTaskID, bool inSubformArea);
        public static void registerCloseTaskDelegate(CloseTaskDelegate h) { Add(h); }
        public delegate void IsClosingDelegate(int taskID);
        public static void registerIsClosingDelegate(IsClosingDelegate h) { Add(h); }
        public delegate void CreateSetTaskModeDelegate(int taskID, char mode);
        public static void RegisterSetTaskMode(CreateSetTaskModeDelegate h) { Add(h); }
        public delegate void StartTimerDelegate(double contextID, int timerHdl, int milliseconds);
        public static void RegisterStartTimer(StartTimerDelegate h) { Add(h); }
        public delegate void StopTimerDelegate(double contextID, int timerHdl);
        public static void RegisterStopTimer(StopTimerDelegate h) { Add(h); }
        public delegate void OpenFormDelegate(int taskID, int subformParentTaskTag, int subformDitIdx);
        public static void registerOpenFormDelegate(OpenFormDelegate h) { Add(h); }
        public delegate void CloseFormDelegate(int taskID);
        public static void registerCloseFormDelegate(CloseFormDelegate h) { Add(h); }
        public delegate void LoadFormsUserStateDelegate();
        public static void registerLoadFormsUserStateDelegate(LoadFormsUserStateDelegate h) { Add(h); }
        public delegate void DisableFormsUserStateDelegate();
        public static void registerDisableFormsUserStateDelegate(DisableFormsUserStateDelegate h) { Add(h); }
        public delegate void SaveFormsUserStateDelegate();
        public static void registerSaveFormsUserStateDelegate(SaveFormsUserStateDelegate h) { Add(h); }
        public delegate void ToggleInsertModeDelegate();
        public static void registerToggleInsertModeDelegate(ToggleInsertModeDelegate h) { Add(h); }
        public delegate void SetFocusDelegate(int taskID, int ditIdx, int line, int position, Boolean activateForm);
        public static void RegisterSetFocus(SetFocusDelegate h) { Add(h); }
        public delegate void SetCtrlModifiableDelegate(int taskID, int ditIdx, Boolean readOnly);
        public static void RegisterSetCtrlModifiable(SetCtrlModifiableDelegate h) { Add(h); }
        public delegate int CreateMessageBoxDelegate(int taskID, String title, String message, int style);
        public static void RegisterMessageBox(CreateMessageBoxDelegate h) { Add(h); }
        public delegate void ClearStatusBarDelegate(int taskID, int paneIdx, Boolean errorOccured);
        public static void RegisterClearStatusBar(ClearStatusBarDelegate h) { Add(h); }
        public delegate void UpdateStatusBarDelegate(double contextID, int taskID, int paneIdx, String strInfo, bool soundBeep, bool errorOccured);
        public static void RegisterUpdateStatusBar(UpdateStatusBarDelegate h) { Add(h); }
        public delegate void ClearTableDelegate(int taskID);
        public static void RegisterClearTable(ClearTableDelegate h) { Add(h); }
        public delegate void RefreshTableDelegate(int taskID, Boolean refreshAllRows);
        public static void RegisterRefreshTable(RefreshTableDelegate h) { Add(h); }
        public delegate void SuspendPaintDelegate(int taskID, int ditIdx);
        public static void RegisterSuspendPaint(SuspendPaintDelegate h) { Add(h); }
        public delegate void ResumePaintDelegate(int taskID, int ditIdx);
        public static void RegisterResumePaint(ResumePaintDelegate h) { Add(h); }
        public delegate void ScrollTableDelegate(int taskID, int rowStart, int rowsToScroll, Boolean scrollAlternateColor, Boolean manipulateEditors);
        public static void RegisterScrollTable(ScrollTableDelegate h) { Add(h); }
        public delegate void SetVScrollThumbPosDelegate(int taskID, int index);
        public static void RegisterSetVScrollThumbPos(SetVScrollThumbPosDelegate h) { Add(h); }
        public delegate void SetMaxVScrollValueDelegate(int taskID, int count);
        public static void RegisterSetMaxVScrollValue(SetMaxVScrollValueDelegate h) { Add(h); }
        public delegate void SetColumnSortMarkDelegate(int taskID, int ditIdx, int direction);
        public static void RegisterSetColumnSortMark(SetColumnSortMarkDelegate h) { Add(h); }
        public delegate void ActivateOrphanFormDelegate(int newTaskID, int oldTaskID);
        public static void RegisterActivateOrphanFormDelegate(ActivateOrphanFormDelegate h) { Add(h); }
        public delegate void ProcessComboDroppingDownDelegate(int taskID, int ditIdx, int line);
        public static void RegisterProcessComboDroppingDownDelegate(ProcessComboDroppingDownDelegate h) { Add(h); }
        public delegate void LockTreeUpdateDelegate(int taskID, bool lockTree);
        public static void RegisterLockTreeUpdate(LockTreeUpdateDelegate h) { Add(h); }
        public delegate void SuspendLayoutDelegate(int taskID);
        public static void RegisterSuspendLayout(SuspendLayoutDelegate h) { Add(h); }
        public delegate void ResumeLayoutDelegate(int taskID);
        public static void RegisterResumeLayout(ResumeLayoutDelegate h) { Add(h); }
        public delegate bool ContextSetFocusDelegate(double contextID);
        public static void RegisterContextSetFocus(ContextSetFocusDelegate h) { Add(h); }
        public delegate void InvokeGuiCommangsDelegate();
        public static void RegisterInvokeGuiCommangs(InvokeGuiCommangsDelegate h) { Add(h); }
        public delegate Int32 InvokeGetOpenFormsCountDelegate();
        public static void RegisterGetOpenFormsCount(InvokeGetOpenFormsCountDelegate h) { Add(h); }
        public delegate string GetFileOpenDialogDelegate(String caption, String initialDir, String fileName, String filterString, bool checkExist ,bool multiSelect);
        public static void RegisterGetFileOpenDialog(GetFileOpenDialogDelegate h) { Add(h); }
        public delegate string GetChoiceControlItemsListDelegate(int taskID, int ditIdx);
        public static void RegisterGetChoiceControlItemsList(GetChoiceControlItemsListDelegate h) { Add(h); }
        public delegate string GetChoiceControlDisplayListDelegate(int taskID, int ditIdx);
        public static void RegisterGetChoiceControlDisplayList(GetChoiceControlDisplayListDelegate h) { Add(h); }
        public delegate void SetCaretDelegate(int taskID, Boolean showCaret);
        public static void RegisterSetCaret(SetCaretDelegate h) { Add(h); }
        public delegate void CloseSplashWindowDelegate();
        public static void RegisterCloseSplashWindow(CloseSplashWindowDelegate h) { Add(h); }
        public delegate int ProcessMaskEditorActionDeleagte(int taskID, int ditIdx, int internalEventCode, char chr, char raisedBy, int selectStart, int selectEnd, int imeMsg);
        public static void RegisterProcessMaskEditorAction(ProcessMaskEditorActionDeleagte h) { Add(h); }
        public delegate void ProcessRichTextActionDeleagte(int taskID, int ditIdx, int internalEventCode);
        public static void RegisterProcessRichTextAction(ProcessRichTextActionDeleagte h) { Add(h); }
        public delegate bool IsWideAllowedDelegate(int taskID, int ditIdx);
        public static void RegisterIsWideAllowed(IsWideAllowedDelegate h) { Add(h); }
        public delegate bool OnWideDelegate(int taskID, Boolean forceClose);
        public static void RegisterOnWide(OnWideDelegate h) { Add(h); }
        public delegate void AutoWideModeCheckDelegate(int taskID, int ditIdx, int actionCode);
        public static void RegisterAutoWideModeCheck(AutoWideModeCheckDelegate h) { Add(h); }
        public delegate bool WasControlModifiedByUserDelegate(int taskID, int ditIdx);
        public static void RegisterWasControlModifiedByUser(WasControlModifiedByUserDelegate h) { Add(h); }
        public delegate Boolean OpenFormDesignerDelegate(int taskID, Boolean adminMode);
        public static void RegisterOpenFormDesigner(OpenFormDesignerDelegate h) { Add(h); }
        public delegate int GetChoiceCountDelegate(int taskID, int ditIdx);
        public static void RegisterGetChoiceCount(GetChoiceCountDelegate h) { Add(h); }
        public delegate string GetCurrentChoiceIndexDelegate(int taskID, int ditIdx);
        public static void RegisterGetCurrentChoiceIndex(GetCurrentChoiceIndexDelegate h) { Add(h); }
        public delegate char ValidateCharacterDeleagte(int taskID, char chr, int position);
        public static void RegisterValidateCharacter(ValidateCharacterDeleagte h) { Add(h); }
        public delegate void SetKeyboardLanguageDeleagte(int taskID, int ditIdx, Boolean restoreLanguage);
        public static void RegisterSetKeyboardLanguage(SetKeyboardLanguageDeleagte h) { Add(h); }
        public delegate void SetSuggestedValueOfChoiceCtrlDelegate(int taskID, int ditIdx, String suggestedValue);
        public static void RegisterSetSuggestedValueOfChoiceCtrl(SetSuggestedValueOfChoiceCtrlDelegate h) { Add(h); }
        public delegate Boolean IsCaretAtTopOfTextBoxDelegate(int taskID, int ditIdx);
        public static void RegisterIsCaretAtTopOfTexBox(IsCaretAtTopOfTextBoxDelegate h) { Add(h); }
        public delegate Boolean IsCaretAtEndOfTextBoxDelegate(int taskID, int ditIdx);
        public static void RegisterIsCaretAtEndOfTexBox(IsCaretAtEndOfTextBoxDelegate h) { Add(h); }
        public delegate void SetCurrentEditingControlDelegate(int taskID, int ditIdx);
        public static void RegisterSetCurrentEditingControl(SetCurrentEditingControlDelegate h) { Add(h); }
        public delegate void ComputeAndRefreshControlValueDelegate(int taskID, int ditIdx);
        public static void RegisterComputeAndRefreshControlValue(ComputeAndRefreshControlValueDelegate h) { Add(h); }
        public delegate void EnterControlDelegate(int taskID, int ditIdx);
        public static void RegisterEnterControl(EnterControlDelegate h) { Add(h); }
        public delegate void LeaveControlDelegate(int taskID, int ditIdx);
        public static void RegisterLeaveControl(LeaveControlDelegate h) { Add(h); }
        public delegate void DragSetDataDelegate(Int32 taskID, Int32 ditIdx, Int32 lineNo);
        public static void RegisterDragSetData(DragSetDataDelegate h) { Add(h); }
        public delegate void BeginDragDelegate(Int32 taskID, Int32 ditIdx, Int32 lineNo);
        public static void RegisterBeginDrag(BeginDragDelegate h) { Add(h); }
        public delegate void HandleDropDelegate(Int32 taskID, Int32 ditIdx);
        public static void RegisterHandleDrop(HandleDropDelegate h) { Add(h); }
        public delegate int EvaluateOpcodeDelegate(int taskID, int opCode, IntPtr expVals, int size, ref IntPtr resVal);
        public static void RegisterEvaluateOpcode(EvaluateOpcodeDelegate h) { Add(h); }
        public delegate bool EvalClipWriteDelegate(Int32 taskID, String clipdata);
        public static void RegisterEvalClipWrite(EvalClipWriteDelegate h) { Add(h); }
        public delegate string EvalClipReadDelegate();
        public static void RegisterEvalClipRead(EvalClipReadDelegate h) { Add(h); }
        public delegate void CreateDisplayRowDelegate(int taskID, int rowIdx, Boolean repeatableOnly, String dataCtrlPairs);
        public static void RegisterDisplayRow(CreateDisplayRowDelegate h) { Add(h); }
        public delegate void CreateSetRowToDefaultValuesDelegate(int taskID, int rowIdx);
        public static void RegisterSetRowToDefaultValues(CreateSetRowToDefaultValuesDelegate h) { Add(h); }
        public delegate void CreateSetTableRowVisibilityDelegate(int taskID, int rowIdx, Boolean show);
        public static void RegisterSetTableRowVisibility(CreateSetTableRowVisibilityDelegate h) { Add(h); }
        public delegate void CreateSetControlPrevValueDelegate(int taskID, int ditIdx, int line);
        public static void RegisterSetControlPrevValue(CreateSetControlPrevValueDelegate h) { Add(h); }
        public delegate void CreatePushDcValuesDelegate(int taskID, int dcValId, char attr, int isVector, String displayData, String linkedData, String linkedFldNulls);
        public static void RegisterPushDcValues(CreatePushDcValuesDelegate h) { Add(h); }
        public delegate void CreateRefreshFormPropsWithExpressionsDelegate(int taskID);
        public static void RegisterRefreshFormPropsWithExpressions(CreateRefreshFormPropsWithExpressionsDelegate h) { Add(h); }
        public delegate void CreateRefreshControlPropsWithExpressionsDelegate(int taskID, int ditIdx);
        public static void RegisterRefreshControlPropsWithExpressions(CreateRefreshControlPropsWithExpressionsDelegate h) { Add(h); }
        public delegate void CreateSetDCValIdOnControlDelegate(int taskID, int ditIdx, int dcValId, Boolean refreshControl);
        public static void RegisterSetDCValIdOnControl(CreateSetDCValIdOnControlDelegate h) { Add(h); }
        public delegate int CreateGetNumberOfRowsInTableDelegate(int taskID);
        public static void RegisterGetNumberOfRowsInTable(CreateGetNumberOfRowsInTableDelegate h) { Add(h); }
        public delegate void SetNumberOfRowsInTableDelegate(int taskID, int count);
        public static void RegisterSetNumberOfRowsInTable(SetNumberOfRowsInTableDelegate h) { Add(h); }
        public delegate int GetHiddenRowsCountInTableDelegate(int taskID);
        public static void RegisterGetHiddenRowsCountInTable(GetHiddenRowsCountInTableDelegate h) { Add(h); }
        public delegate void SelectRowDelegate(int taskID, int rowIdx);
        public static void RegisterSelectRow(SelectRowDelegate h) { Add(h); }
        public delegate void SetMultiMarkStateDelegate(int taskID, int rowIdx, bool isMarked);
        public static void RegisterSetMultiMarkState(SetMultiMarkStateDelegate h) { Add(h); }
        public delegate void CreateSetActiveRowStateDelegate(int taskID, Boolean value);
        public static void RegisterSetActiveRowState(CreateSetActiveRowStateDelegate h) { Add(h); }
        public delegate void CreateSetEmptyDataviewDelegate(int taskID, Boolean value);
        public static void RegisterSetEmptyDataview(CreateSetEmptyDataviewDelegate h) { Add(h); }
        public delegate void CreateDataViewWasRetrievedDelegate(int taskID);
        public static void RegisterDataViewWasRetrieved(CreateDataViewWasRetrievedDelegate h) { Add(h); }
        public delegate void CreateTaskPrefixWasExecutedDelegate(int taskID);
        public static void RegisterTaskPrefixWasExecuted(CreateTaskPrefixWasExecutedDelegate h) { Add(h); }
        public delegate Boolean ValidateAndGetControlValueDelegate(int taskID, int ditIdx, ref String hexVal, ref Boolean isNull);
        public static void RegisterValidateAndGetControlValue(ValidateAndGetControlValueDelegate h) { Add(h); }
        public delegate String GetLinkValueFromLayerDelegate(int taskID, int ditIdx, String layer);
        public static void RegisterGetLinkValueFromLayer(GetLinkValueFromLayerDelegate h) { Add(h); }
        public delegate bool IsVisibleDelegate(int taskID, int ditIdx);
        public static void RegisterIsVisible(IsVisibleDelegate h) { Add(h); }
        public delegate Boolean IsParkableDelegate(Int32 taskID, Int32 ditIdx);
        public static void RegisterIsParkable(IsParkableDelegate h) { Add(h); }
        public delegate Boolean IsColumnSortableDelegate(Int32 taskID, Int32 ditIdx, Boolean isOrphan);
        public static void RegisterIsColumnSortable(IsColumnSortableDelegate h) { Add(h); }
        public delegate bool IsRefreshWhenHiddenDelegate(int taskID, int ditIdx);
        public static void RegisterIsRefreshWhenHidden(IsRefreshWhenHiddenDelegate h) { Add(h); }
        public delegate Boolean IsPasteAllowedDelegate(Int32 taskID, Int32 ditIdx);
        public static void RegisterIsPasteAllowed(IsPasteAllowedDelegate h) { Add(h); }
        public delegate Boolean HasIndentDelegate(Int32 taskID, Int32 ditIdx);
        public static void RegisterHasIndent(HasIndentDelegate h) { Add(h); }
        public delegate Boolean IsEnabledDelegate(Int32 taskID, Int32 ditIdx);
        public static void RegisterIsEnabled(IsEnabledDelegate h) { Add(h); }
        public delegate Int32 CreateDNMemberInfoDelegate(Int32 obj);
        public static void RegisterCreateDNMemberInfo(CreateDNMemberInfoDelegate h) { Add(h); }
        public delegate void RemoveDNMemberInfoDelegate(Int32 dnMemberInfoCollectionkey);
        public static void RegisterRemoveDNMemberInfo(RemoveDNMemberInfoDelegate h) { Add(h); }
        public delegate Int32 CreateDNObjectsCollectionEntryDelegate(int assemblyHashcode, String typeName, String currentTaskDNEventsNames);
        public static void RegisterCreateDNObjectsCollectionEntry(CreateDNObjectsCollectionEntryDelegate h) { Add(h); }
        public delegate void UpdateDNObjectDelegate(int destDNObjectsCollectionKey, int srcKey, bool srcIsExp);
        public static void RegisterUpdateDNObject(UpdateDNObjectDelegate h) { Add(h); }
        public delegate string GetExceptionMessageDelegate();
        public static void RegisterGetExceptionMessage(GetExceptionMessageDelegate h) { Add(h); }
        public delegate void SetDNObjectNullDelegate(int dnObjectsCollectionKey);
        public static void RegisterSetDNObjectNull(SetDNObjectNullDelegate h) { Add(h); }
        public delegate void ClearDNObjectsCollectionEntriesDelegate(IntPtr dnObjectsCollectionKeyList, int size);
        public static void RegisterClearDNObjectsCollectionEntries(ClearDNObjectsCollectionEntriesDelegate h) { Add(h); }
        public delegate void RemoveDNObjectsCollectionEntriesDelegate(IntPtr dnObjectsCollectionKeyList, int size, IntPtr removeEvents);
        public static void RegisterRemoveDNObjectsCollectionEntries(RemoveDNObjectsCollectionEntriesDelegate h) { Add(h); }
        public delegate void CopyDNMemberInfoCollectionEntryDelegate(Int32 srcDNMemberInfoCollectionKey, ref Int32 destDNMemberInfoCollectionKey);
        public static void RegisterCopyDNMemberInfoCollectionEntry(CopyDNMemberInfoCollectionEntryDelegate h) { Add(h); }
        public delegate Int32 ConvertDNTypeToNonDNTypeDelegate(int taskID, IntPtr srcExpVal, IntPtr destExpVal);
        public static void RegisterConvertDNTypeToNonDNType(ConvertDNTypeToNonDNTypeDelegate h) { Add(h); }
        public delegate Int32 ConvertNonDNTypeToDefaultDNTypeDelegate(int taskID, IntPtr srcExpVal, IntPtr destExpVal);
        public static void RegisterConvertNonDNTypeToDefaultDNType(ConvertNonDNTypeToDefaultDNTypeDelegate h) { Add(h); }
        public delegate bool AreObjectsEqualDelegate(IntPtr ptrDNKey1, IntPtr ptrDNKey2);
        public static void RegisterAreObjectsEqual(AreObjectsEqualDelegate h) { Add(h); }
        public delegate bool IsDNObjectKeyValidDelegate(int key);
        public static void RegisterIsDNObjectKeyValid(IsDNObjectKeyValidDelegate h) { Add(h); }
        public delegate bool KeyIsAssignableFromDelegate(int dnObjectsCollectionKey, int assemblyHashCode, string typeName);
        public static void RegisterKeyIsAssignableFrom(KeyIsAssignableFromDelegate h) { Add(h); }
        public delegate bool TypesAreAssignableDelegate(int assemblyHashCode1, string type1, int assemblyHashCode2, string type2);
        public static void RegisterTypesAreAssignable(TypesAreAssignableDelegate h) { Add(h); }
        public delegate bool IsControlFocusableDelegate(int taskID, int ditIdx);
        public static void RegisterIsControlFocusable(IsControlFocusableDelegate h) { Add(h); }
        public delegate void AddAssemblyDelegate(String content);
        public static void RegisterAddAssembly(AddAssemblyDelegate h) { Add(h); }
        public delegate void RemoveAssemblyDelegate(int hashcode);
        public static void RegisterRemoveAssembly(RemoveAssemblyDelegate h) { Add(h); }
        public delegate void EnterControlModifyHandlerDelegate(int taskID, int ditIdx);
        public static void RegisterEnterControlModifyHandler(EnterControlModifyHandlerDelegate h) { Add(h); }
        public delegate void LeaveControlModifyHandlerDelegate(int taskID, int ditIdx);
        public static void RegisterLeaveControlModifyHandler(LeaveControlModifyHandlerDelegate h) { Add(h); }
        public delegate int GetDNFieldPreviousValueKeyDelegate();
        public static void RegisterGetDNFieldPreviousValueKey(GetDNFieldPreviousValueKeyDelegate h) { Add(h); }
        public delegate void InvokeConvertDNTypeToDefaultMagicTypeDelegate(ref IntPtr expVal);
        public static void RegisterConvertDNTypeToDefaultMagicType(InvokeConvertDNTypeToDefaultMagicTypeDelegate h) { Add(h); }
        public delegate void InvokeLoadAssemblyDelegate(string assemblyName, IntPtr ptrAssemblyContents, int contentLength, bool isGuiThreadExecution);
        public static void RegisterLoadAssembly(InvokeLoadAssemblyDelegate h) { Add(h); }
        public delegate bool InvokeIsAssemblyLoadedDelegate(string assemblyName);
        public static void RegisterIsAssemblyLoaded(InvokeIsAssemblyLoadedDelegate h) { Add(h); }
        public delegate IntPtr InvokeExecuteDotNetSnippetDelegate(String assemblyName, String methodName, ref IntPtr expValsPtr, int expValsCount);
        public static void RegisterExecuteDotNetSnippet(InvokeExecuteDotNetSnippetDelegate h) { Add(h); }
        public delegate void InvokeFreeMemoryDelegate(IntPtr ptr);
        public static void RegisterFreeMemory(InvokeFreeMemoryDelegate h) { Add(h); }
        public delegate String EvalGetMenuPathDelegate(double contextID, int ctlIdx, Int32 taskID);
        public static void RegisterEvalGetMenuPath(EvalGetMenuPathDelegate h) { Add(h); }
        public delegate Boolean EvalMenuCheckByNameDelegate(Int32 taskID, String entryName, Boolean check);
        public static void RegisterEvalMenuCheckByName(EvalMenuCheckByNameDelegate h) { Add(h); }
        public delegate Boolean EvalMenuShowByNameDelegate(Int32 taskID, String entryName, Boolean show);
        public static void RegisterEvalMenuShowByName(EvalMenuShowByNameDelegate h) { Add(h); }
        public delegate Boolean EvalMenuEnableByNameDelegate(Int32 taskID, String entryName, Boolean enable);
        public static void RegisterEvalMenuEnableByName(EvalMenuEnableByNameDelegate h) { Add(h); }
        public delegate Int32 EvalGetMenuIdxDelegate(double contextID, int ctlIdx, String entryName, Boolean isPublic);
        public static void RegisterEvalGetMenuIdx(EvalGetMenuIdxDelegate h) { Add(h); }
        public delegate Boolean EvalMenuAddDelegate(double contextID, int ctlIdx, Int32 taskID, Int32 menuIndex, String menuPath);
        public static void RegisterEvalMenuAdd(EvalMenuAddDelegate h) { Add(h); }
        public delegate Boolean EvalMenuRemoveDelegate(double contextID, int ctlIdx, Int32 taskID, Int32 menuIndex, String menuPath);
        public static void RegisterEvalMenuRemove(EvalMenuRemoveDelegate h) { Add(h); }
        public delegate Boolean EvalMenuResetDelegate(double contextID, int ctlIdx, Int32 taskID);
        public static void RegisterEvalMenuReset(EvalMenuResetDelegate h) { Add(h); }
        public delegate Boolean EvalMenuSetNameDelegate(Int32 taskID, String entryName, String entryText);
        public static void RegisterEvalMenuSetName(EvalMenuSetNameDelegate h) { Add(h); }
        public delegate bool ExecuteMenuForKeyboardDelegate(int taskID, int keyCode, int modifierCode);
        public static void RegisterExecuteMenuForKeyboard(ExecuteMenuForKeyboardDelegate h) { Add(h); }
        public delegate void RefreshPulldownMenuActionsDelegate(int taskID);
        public static void RegisterRefreshPulldownMenuActions(RefreshPulldownMenuActionsDelegate h) { Add(h); }
        public delegate void ShowContextMenuDelegate(int taskID, int ditIdx, int left, int top, int line);
        public static void RegisterShowContextMenu(ShowContextMenuDelegate h) { Add(h); }
        public delegate void RefreshMenusTextDelegate(double contextID);
        public static void RegisterRefreshMenusText(RefreshMenusTextDelegate h) { Add(h); }
        public delegate void ActivateWindowFromWindowListDelegate(bool nextWindow, int keyBoardMappingKey);
        public static void RegisterActivateWindowFromWindowList(ActivateWindowFromWindowListDelegate h) { Add(h); }
        public delegate int GetWindowListCountDelegate();
        public static void RegisterGetWindowListCount(GetWindowListCountDelegate h) { Add(h); }
        public delegate void CloseAllWindowDelegate();
        public static void RegisterCloseAllWindow(CloseAllWindowDelegate h) { Add(h); }
        public delegate void OnRuntimeResetDelegate();
        public static void RegisterOnRuntimeReset(OnRuntimeResetDelegate h) { Add(h); }
        public delegate void OnContextCreationDelegate(double contextID, bool isClientContext);
        public static void RegisterOnContextCreation(OnContextCreationDelegate h) { Add(h); }
        public delegate void OnContextTerminationDelegate(double contextID, bool isClientContext);
        public static void RegisterOnContextTermination(OnContextTerminationDelegate h) { Add(h); }
        public delegate void SetCurrentContextIDDelegate(double contextID);
        public static void RegisterSetCurrentContextID(SetCurrentContextIDDelegate h) { Add(h); }
        public delegate bool IsGuiThreadDelegate();
        public static void RegisterIsGuiThread(IsGuiThreadDelegate h) { Add(h); }
        public delegate void MarkWorkThreadDelegate();
        public static void RegisterMarkWorkThread(MarkWorkThreadDelegate h) { Add(h); }
        public delegate void InitMainProgramFormForParallelContextDelegate(int taskID);
        public static void RegisterInitMainProgramFormForParallelContext(InitMainProgramFormForParallelContextDelegate h) { Add(h); }
        public delegate void CloseMainProgramFormForParallelContextDelegate(int taskID);
        public static void RegisterCloseMainProgramFormForParallelContext(CloseMainProgramFormForParallelContextDelegate h) { Add(h); }
        public delegate void OnContextKillDelegate(double contextID, bool isClientContext);
        public static void RegisterOnContextKill(OnContextKillDelegate h) { Add(h); }
        public delegate void ShowHelpDelegate(String filePath, Int32 helpCmd, String helpKey);
        public static void RegisterShowHelp(ShowHelpDelegate h) { Add(h); }
        public delegate void CloseHelpDelegate(int taskID);
        public static void RegisterCloseHelp(CloseHelpDelegate h) { Add(h); }
        public delegate void ShowHelpForMenuDelegate(String filePath, Int32 helpIndex);
        public static void RegisterShowHelpForMenu(ShowHelpForMenuDelegate h) { Add(h); }
        public delegate Boolean ShowAuthenticationDialogDelegate(String userName, String applicationName);
        public static void RegisterShowAuthenticationDialog(ShowAuthenticationDialogDelegate h) { Add(h); }
        public delegate int AddTreeNodeDelegate(int taskID, int parentNodeId, int afterNodeId, bool addedByUser);
        public static void RegisterAddTreeNode(AddTreeNodeDelegate h) { Add(h); }
        public delegate int GetTreeNodeFirstChildDelegate(int taskID, int parentNodeId);
        public static void RegisterGetTreeNodeFirstChild(GetTreeNodeFirstChildDelegate h) { Add(h); }
        public delegate int GetTreeNodeNextSiblingDelegate(int taskID, int nodeId);
        public static void RegisterGetTreeNodeNextSibling(GetTreeNodeNextSiblingDelegate h) { Add(h); }
        public delegate void SetExpandTreeNodeDelegate(int taskID, int nodeId, bool val);
        public static void RegisterSetExpandTreeNode(SetExpandTreeNodeDelegate h) { Add(h); }
        public delegate bool UpdateSelectedTreeNodeDelegate(int taskID, int nodeId);
        public static void RegisterUpdateSelectedTreeNode(UpdateSelectedTreeNodeDelegate h) { Add(h); }
        public delegate int GetSelectedTreeNodeDelegate(int taskID);
        public static void RegisterGetSelectedTreeNode(GetSelectedTreeNodeDelegate h) { Add(h); }
        public delegate void SetTreeNodeChildrenRetrievedDelegate(int taskID, int nodeId, bool val);
        public static void RegisterSetTreeNodeChildrenRetrieved(SetTreeNodeChildrenRetrievedDelegate h) { Add(h); }
        public delegate int GetDestTreeNodeOnMoveDelegate(int taskID, ref int nodeId, char direction, char unit);
        public static void RegisterGetDestTreeNodeOnMove(GetDestTreeNodeOnMoveDelegate h) { Add(h); }
        public delegate int GetTreeNodeLevelDelegate(int taskID, int nodeId);
        public static void RegisterGetTreeNodeLevel(GetTreeNodeLevelDelegate h) { Add(h); }
        public delegate int GetTreeNodeParentDelegate(int taskID, int nodeId);
        public static void RegisterGetTreeNodeParent(GetTreeNodeParentDelegate h) { Add(h); }
        public delegate void ShowTreeTempEditorDelegate(int taskID);
        public static void RegisterShowTreeTempEditor(ShowTreeTempEditorDelegate h) { Add(h); }
        public delegate int GetNumberOfChildNodesDelegate(int taskID, int nodeId, bool directChildsOnly);
        public static void RegisterGetNumberOfChildNodes(GetNumberOfChildNodesDelegate h) { Add(h); }
        public delegate int GetTreeNodeAfterDelDelegate(int taskID, int nodeId, bool gotoNextNode);
        public static void RegisterGetTreeNodeAfterDel(GetTreeNodeAfterDelDelegate h) { Add(h); }
        public delegate void DeleteTreeNodeDelegate(int taskID, int nodeId);
        public static void RegisterDeleteTreeNode(DeleteTreeNodeDelegate h) { Add(h); }
        public delegate bool IsTreeNodeAncestorDelegate(int taskID, int ancestorNodeId, int childNodeId);
        public static void RegisterIsTreeNodeAncestor(IsTreeNodeAncestorDelegate h) { Add(h); }
        public delegate void MoveTreeNodeDelegate(int taskID, int nodeId, int afterNodeId);
        public static void RegisterMoveTreeNode(MoveTreeNodeDelegate h) { Add(h); }
        public delegate void CleanTreeDelegate(int taskID);
        public static void RegisterCleanTree(CleanTreeDelegate h) { Add(h); }
        public delegate String GetSelectedIndicesDelegate(int taskID, int ditIdx);
        public static void RegisterGetSelectedIndices(GetSelectedIndicesDelegate h) { Add(h); }
        public delegate void UnmanagedToManagedSampleMethodDeleagte(ref Int32 intDataRef, ref IntPtr wcStrPtr, ref IntPtr refUnmanagedSampleClass);
        public static void RegisterUnmanagedToManagedSampleMethod(UnmanagedToManagedSampleMethodDeleagte h) { Add(h); }
        public delegate void FreeAllocatedMemoryDeleagte(ref IntPtr dataPtr);
        public static void RegisterFreeAllocatedMemory(FreeAllocatedMemoryDeleagte h) { Add(h); }
        public delegate void InitiateLoadingDataTableDelegate(int taskID);
        public static void RegisterInitiateLoadingDataTable(InitiateLoadingDataTableDelegate h) { Add(h); }
        public delegate void TerminateLoadingDataTableDelegate(int taskID);
        public static void RegisterTerminateLoadingDataTable(TerminateLoadingDataTableDelegate h) { Add(h); }
        public delegate int InsertRowInDataViewControlDelegate(int taskID);
        public static void RegisterInsertRowInDataViewControl(InsertRowInDataViewControlDelegate h) { Add(h); }
        public delegate void DeleteRowFromDataViewControlDelegate(int taskID, int rowIdx, ref int nextPosIsn, ref int nextRowIdx);
        public static void RegisterDeleteRowFromDataViewControl(DeleteRowFromDataViewControlDelegate h) { Add(h); }
        public delegate void ComputeAndRefreshDataViewColumnValueDelegate(int taskID, int fldIdx);
        public static void RegisterComputeAndRefreshDataViewColumnValue(ComputeAndRefreshDataViewColumnValueDelegate h) { Add(h); }
        public delegate void RejectDataViewControlChangesDelegate(int taskID, int pos, int fldIdx);
        public static void RegisterRejectDataViewControlChanges(RejectDataViewControlChangesDelegate h) { Add(h); }
        public delegate Int32 InvokeOSDelegate(string osCommand, bool wait, Int32 show, ref string errMsg, ref Int32 exitCode);
        public static void RegisterInvokeOS(InvokeOSDelegate h) { Add(h); }
        public delegate Int32 InvokeUDPInGUIThreadDelegate(double contextID);
        public static void RegisterInvokeUDPInGUIThread(InvokeUDPInGUIThreadDelegate h) { Add(h); }
        public delegate Int32 OpenCounterProgressScreenDelegate(double contextID, Int32 taskID, String title);
        public static void RegisterOpenCounterProgressScreen(OpenCounterProgressScreenDelegate h) { Add(h); }
        public delegate void UpdateCounterProgressScreenDelegate(Int32 screenID, Int32 counter);
        public static void RegisterUpdateCounterProgressScreen(UpdateCounterProgressScreenDelegate h) { Add(h); }
        public delegate void CloseCounterProgressScreenDelegate(Int32 screenID);
        public static void RegisterCloseCounterProgressScreen(CloseCounterProgressScreenDelegate h) { Add(h); }
        public delegate String InvokeExecuteWSGatewayRequestDelegate(Int32 assemblyHashCode, String wcfClientProxyClassName, String methodName, String wcfEndpointElementName, String request, String createMember, String updateMember, String deleteMember);
        public static void RegisterExecuteWSGatewayRequest(InvokeExecuteWSGatewayRequestDelegate h) { Add(h); }
        public delegate void PrintPreviewSetCursorDelegate(IntPtr prnPrevData);
        public static void RegisterPrintPreviewSetCursor(PrintPreviewSetCursorDelegate h) { Add(h); }
        public delegate void PrintPreviewStartDelegate(double contextID, IntPtr ioPtr, Int32 copies, bool enablePDlg, UInt32 callerWindowTaskId);
        public static void RegisterPrintPreviewStart(PrintPreviewStartDelegate h) { Add(h); }
        public delegate void PrintPreviewUpdateDelegate(IntPtr prnPrevData);
        public static void RegisterPrintPreviewUpdate(PrintPreviewUpdateDelegate h) { Add(h); }
        public delegate void CreateRichWindowDelegate(double contextID, IntPtr ctrlPtr, IntPtr prmPtr, UInt32 style, UInt32 dwExStyle);
        public static void RegisterCreateRichWindow(CreateRichWindowDelegate h) { Add(h); }
        public delegate void PrintPreviewCloseDelegate(IntPtr printPreviewData, IntPtr hWnd);
        public static void RegisterPrintPreviewClose(PrintPreviewCloseDelegate h) { Add(h); }
        public delegate IntPtr PrintPreviewGetActiveFormDelegate();
        public static void RegisterPrintPreviewGetActiveForm(PrintPreviewGetActiveFormDelegate h) { Add(h); }
        public delegate IntPtr CreateGuiWindowDelegate(UInt32 exStyle, String className, String windowName, UInt32 style, int x, int y, int width, int height, IntPtr hwndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lParam);
        public static void RegisterCreateGuiWindow(CreateGuiWindowDelegate h) { Add(h); }
        public delegate void DestroyGuiWindowDelegate(IntPtr hWndPtr);
        public static void RegisterDestroyGuiWindow(DestroyGuiWindowDelegate h) { Add(h); }
        public delegate void PrintPreviewShowDelegate(IntPtr hWnd);
        public static void RegisterPrintPreviewShow(PrintPreviewShowDelegate h) { Add(h); }
        public delegate int ShowPrintDialogDelegate(IntPtr gpd);
        public static void RegisterShowPrintDialog(ShowPrintDialogDelegate h) { Add(h); }
        public delegate void SendCharDelegate(int taskID, int ditIdx, int line, char chr);
        public static void RegisterSendChar(SendCharDelegate h) { Add(h); }
        public delegate void SetVScrollPageSizeDelegate(int taskID, int pageSize);
        public static void RegisterSetVScrollPageSize(SetVScrollPageSizeDelegate h) { Add(h); }
    }
}
