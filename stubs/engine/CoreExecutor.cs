// Stand-in for the native engine (CoreExecutor): it keeps the engine data that the application script
// sets (`set NAME VALUE`), answers the runtime's queries from it, prints each call that hands the
// engine an event or a change as a `core:` line and each log call as a `log:` line, and runs the
// script (ApplicationScript) as its events loop.
using System;
using System.Collections.Generic;
using System.Linq;
using com.torrimex.rte.gui;
using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;

namespace com.torrimex.rte
{
    class CoreExecutor
    {
        private readonly Dictionary<string, string> _data = new Dictionary<string, string>();
        private readonly Dictionary<int, int> _taskParents = new Dictionary<int, int>();
        private ApplicationScript _script;

        internal void Set(string name, string value) { lock (_data) _data[name] = value; }

        internal string Get(string name)
        {
            string value;
            lock (_data) return _data.TryGetValue(name, out value) ? value : null;
        }

        private bool GetBool(string name) { string v = Get(name); return v == "Y" || v == "y" || v == "1" || v == "true"; }
        private int GetInt(string name) { string v = Get(name); return string.IsNullOrEmpty(v) ? 0 : int.Parse(v); }
        private char GetChar(string name) { string v = Get(name); return string.IsNullOrEmpty(v) ? ' ' : v[0]; }
        private string GetString(string name) { return Get(name) ?? ""; }

        private static void Core(string call, params object[] args)
        {
            Console.WriteLine("core: " + call + (args.Length > 0 ? " " : "") + Commands.Format(args));
        }

        // ---- start and end ----
        internal bool InitializeCore(string scriptPath)
        {
            try
            {
                _script = ApplicationScript.Read(scriptPath);
                _script.Configure(this);
                Events.InvokeUDPEvent += InvokeUDP;
                return true;
            }
            catch (Exception e)
            {
                WriteExceptionToLog(0, "cannot read the application script '" + scriptPath + "': " + e.Message);
                return false;
            }
        }

        internal void EventsLoop()
        {
            Manager.WaitForMessageLoop();
            _script.Run(this);
        }

        internal void TerminateCore()
        {
            Console.Out.Flush();
        }

        /// <summary>the engine's own bookkeeping after a handler ran: the task tree it was given</summary>
        internal void HandlerCalled(string name, object[] args)
        {
            if (name == "OpenTask")
            {
                var match = System.Text.RegularExpressions.Regex.Match((string)args[1] ?? "", "<task\\b[^>]*\\bid=\"(\\d+)\"");
                int parent = (int)args[3] != 0 ? (int)args[3] : (int)args[2];
                if (match.Success && parent > 0)
                    _taskParents[int.Parse(match.Groups[1].Value)] = parent;
            }
            else if (name == "OpenPartiallyLoadedTask" && (int)args[2] > 0)
                _taskParents[(int)args[1]] = (int)args[2];
        }

        // ---- settings ----
        internal bool CanReplaceDecimalSeparator() { return GetBool("CanReplaceDecimalSeparator"); }
        internal bool GetAccessTest() { return GetBool("AccessTest"); }
        internal bool GetBackgroundMode() { return GetBool("BackgroundMode"); }
        internal int GetCentury(int compIdx) { return GetInt("Century"); }
        internal int GetCodePage() { return GetInt("CodePage"); }
        internal string GetControlsPersistencyPath() { return GetString("ControlsPersistencyPath"); }
        internal char GetDate() { return GetChar("Date"); }
        internal char GetDateMode(int compIdx) { return GetChar("DateMode"); }
        internal int GetDebugLevel() { return GetInt("DebugLevel"); }
        internal char GetDecimal() { return GetChar("Decimal"); }
        internal int GetDefaultColor() { return GetInt("DefaultColor"); }
        internal int GetDefaultFocusColor() { return GetInt("DefaultFocusColor"); }
        internal string GetDropUserFormats(long contextID) { return GetString("DropUserFormats"); }
        internal string GetExtraGengo(int index) { return GetString("ExtraGengo." + index); }
        internal string GetGUID() { return GetString("GUID"); }
        internal bool GetImeAutoOff() { return GetBool("ImeAutoOff"); }
        internal char GetLanguage() { return GetChar("Language"); }
        internal int GetLocalMagicFlag(char flag, int compIdx) { return GetInt("LocalMagicFlag." + flag); }
        internal int GetSignificantNumSize() { return GetInt("SignificantNumSize"); }
        internal bool GetSpecialDisableMouseWheel() { return GetBool("SpecialDisableMouseWheel"); }
        internal int GetSpecialEditOwnerDrawBorder() { return GetInt("SpecialEditOwnerDrawBorder"); }
        internal bool GetSpecialEditLeftAlign() { return GetBool("SpecialEditLeftAlign"); }
        internal bool GetSpecialEngLogon() { return GetBool("SpecialEngLogon"); }
        internal bool GetSpecialFlatEditOnClassicTheme() { return GetBool("SpecialFlatEditOnClassicTheme"); }
        internal bool GetSpecialIgnoreBGinModify() { return GetBool("SpecialIgnoreBGinModify"); }
        internal bool GetSpecialIgnoreButtonFormat() { return GetBool("SpecialIgnoreButtonFormat"); }
        internal int GetSpecialKeyboardBuffering() { return GetInt("SpecialKeyboardBuffering"); }
        internal bool GetSpecialLegacyTrimRange() { return GetBool("SpecialLegacyTrimRange"); }
        internal bool GetSpecialLogInternalExceptions() { return GetBool("SpecialLogInternalExceptions"); }
        internal bool GetSpecialNumpadPlusChar() { return GetBool("SpecialNumpadPlusChar"); }
        internal bool GetSpecialOldZorder() { return GetBool("SpecialOldZorder"); }
        internal bool GetSpecialRestoreMaximizedForm() { return GetBool("SpecialRestoreMaximizedForm"); }
        internal bool GetSpecialSwfControlNameProperty() { return GetBool("SpecialSwfControlNameProperty"); }
        internal bool GetSpecialSwipeFlickeringRemoval() { return GetBool("SpecialSwipeFlickeringRemoval"); }
        internal bool GetSpecialTextSizeFactoring() { return GetBool("SpecialTextSizeFactoring"); }
        internal char GetThousands() { return GetChar("Thousands"); }
        internal char GetTime() { return GetChar("Time"); }
        internal int GetTooltipTimeout() { return GetInt("TooltipTimeout"); }
        internal bool GetWindowsXPThemes() { return GetBool("WindowsXPThemes"); }

        // ---- queries ----
        internal bool IsWaiting() { return GetBool("Waiting"); }
        internal bool IsEnabled(long contextID, int action) { return GetBool("ActionEnabled." + action); }
        internal bool Authenticate(string userName, string password)
        {
            string expected = userName != null ? Get("Account." + userName) : null;
            return expected != null && expected == password;
        }
        internal string TranslateLogicalName(long contextID, string name) { return Get("LogicalName." + name) ?? name; }
        internal string TranslateByMLS(long contextID, string text) { return Get("MLS." + text) ?? text; }
        internal string SerializeTask(long contextID, int taskID) { return Get("SerializedTask." + taskID); }
        internal string EvaluateExpression(long contextID, int taskID, int expID) { return Get("Expression." + taskID + "." + expID); }
        internal int GetDVControlPosition(long contextID, int taskID) { return GetInt("DVControlPosition." + taskID); }

        /// <summary>the name of a field's engine data: Field.TASK.FLD</summary>
        private static string FieldKey(int taskID, int fldIdx) { return "Field." + taskID + "." + fldIdx; }

        internal void GetFieldValue(long contextID, int taskID, int fldIdx, ref string value, ref bool isNull)
        {
            value = Get(FieldKey(taskID, fldIdx));
            isNull = value == null;
            value = value ?? "";
        }

        internal bool IsFieldNull(long contextID, int fldIdx, int taskID) { return Get(FieldKey(taskID, fldIdx)) == null; }

        internal int GetTriggeringTaskID(long contextID, int taskID)
        {
            int parent;
            return _taskParents.TryGetValue(taskID, out parent) ? parent : 0;
        }

        internal int GetAncestorTaskID(long contextID, int taskID, int generation)
        {
            for (int i = 0; i < generation && taskID != 0; i++)
                taskID = GetTriggeringTaskID(contextID, taskID);
            return taskID;
        }

        internal int GetTaskDepth(long contextID, int taskID)
        {
            int depth = 0;
            while ((taskID = GetTriggeringTaskID(contextID, taskID)) != 0)
                depth++;
            return depth;
        }

        internal void GetDNControlEventsDetails(long contextID, int ditIdx, out int dnObjectsCollectionKey, out string allTasksDNEventsNames)
        {
            dnObjectsCollectionKey = GetInt("DNControlKey." + ditIdx);
            allTasksDNEventsNames = Get("DNControlEvents." + ditIdx);
        }

        // ---- events and changes handed to the engine ----
        internal void UpdateFieldValueAndStartRecompute(long contextID, int taskID, int fldIdx, string value, bool isNull)
        {
            lock (_data)
            {
                if (isNull) _data.Remove(FieldKey(taskID, fldIdx));
                else _data[FieldKey(taskID, fldIdx)] = value;
            }
            Core("UpdateFieldValueAndStartRecompute", contextID, taskID, fldIdx, value, isNull);
        }

        internal void ResetDNFieldNullVal(long contextID, int ditIdx) { Core("ResetDNFieldNullVal", contextID, ditIdx); }
        internal void EnablePaste(long contextID, string taskTag, int ditIdx, bool enable) { Core("EnablePaste", contextID, taskTag, ditIdx, enable); }
        internal void AddTimerEvent(long contextID, int timerHandle) { Core("AddTimerEvent", contextID, timerHandle); }
        /// <summary>runs the context's user-defined procedure (on the GUI thread that calls it); its answer: `set UDP.CTX`</summary>
        internal int InvokeUDP(double contextID) { Core("InvokeUDP", contextID); return GetInt("UDP." + contextID); }
        internal void RaiseContextSwitchEvents(long contextID, double oldContextID) { Core("RaiseContextSwitchEvents", contextID, oldContextID); }
        internal void ProcessDotNetEvent(long contextID, int taskID, int ditIdx, string eventName, int senderKey, int[] parametersKeys) { Core("ProcessDotNetEvent", contextID, taskID, ditIdx, eventName, senderKey, parametersKeys); }

        internal void AddAction(long contextID, string taskTag, int ditIdx, int code, int modifier, int line, bool isWide, bool fillModify, bool onMultiMark) { Core("AddAction", contextID, taskTag, ditIdx, code, modifier, line, isWide, fillModify, onMultiMark); }
        internal void AddAction(long contextID, string taskTag, int ditIdx, int code, int selectedIndex, int line, int keyCode, bool isWide, bool onMultiMark) { Core("AddAction", contextID, taskTag, ditIdx, code, selectedIndex, line, keyCode, isWide, onMultiMark); }
        internal void AddAction(long contextID, string taskTag, int ditIdx, int code, int modifier, int line, bool isWide, bool fillModify, RaisedBy raisedBy, bool onMultiMark) { Core("AddAction", contextID, taskTag, ditIdx, code, modifier, line, isWide, fillModify, raisedBy, onMultiMark); }
        internal void AddAction(long contextID, string taskTag, int ditIdx, int code, int modifier, int line, int keyCode, bool isWide, bool fillModify, RaisedBy raisedBy, bool onMultiMark) { Core("AddAction", contextID, taskTag, ditIdx, code, modifier, line, keyCode, isWide, fillModify, raisedBy, onMultiMark); }
        internal void AddColumnClickEvent(long contextID, string taskTag, int ditIdx, int direction, int columnDitIdx, string columnHeader) { Core("AddColumnClickEvent", contextID, taskTag, ditIdx, direction, columnDitIdx, columnHeader); }
        internal void AddColumnFilterEvent(long contextID, string taskTag, int ditIdx, string columnHeader, int varIndex, int x, int y, int width, int height) { Core("AddColumnFilterEvent", contextID, taskTag, ditIdx, columnHeader, varIndex, x, y, width, height); }
        internal void AddKeyboardEvent(long contextID, Modifiers modifier, int keyCode, bool isActChar, char chr, string destContext, int start, int end, int imeMsg) { Core("AddKeyboardEvent", contextID, modifier, keyCode, isActChar, chr, destContext, start, end, imeMsg); }

        internal void HandleProgramMenuSelection(long contextID, int idx, int comp, int ctlIdx, int[] mainProgVars, int returnCtxIdVee, char sourceContext, bool fromKeyboard, MgForm form) { Core("HandleProgramMenuSelection", contextID, idx, comp, ctlIdx, mainProgVars, returnCtxIdVee, sourceContext, fromKeyboard, form); }
        internal void HandleOSCommandMenuSelection(long contextID, string osCommand, bool wait, int show, bool fromKeyboard) { Core("HandleOSCommandMenuSelection", contextID, osCommand, wait, show, fromKeyboard); }
        internal void HandleUserEventMenuSelection(long contextID, int userEvtIdx, int userEvtCompIndex, int ctlIdx, int[] mainProgVars, string destContext) { Core("HandleUserEventMenuSelection", contextID, userEvtIdx, userEvtCompIndex, ctlIdx, mainProgVars, destContext); }
        internal void HandleInternalEventMenuSelection(long contextID, int internalEvent, int[] mainProgVars, string destContext) { Core("HandleInternalEventMenuSelection", contextID, internalEvent, mainProgVars, destContext); }

        /// <summary>the engine's modifier code of a modifier (the reverse of RteExecutor.getModifier)</summary>
        internal static int GetModifierCode(Modifiers modifier)
        {
            switch (modifier)
            {
                case Modifiers.CTRL: return 1;
                case Modifiers.SHIFT: return 2;
                case Modifiers.ALT: return 3;
                case Modifiers.CTRL_SHIFT: return 4;
                case Modifiers.CTRL_ALT: return 5;
                case Modifiers.SHIFT_ALT: return 6;
                default: return 0;
            }
        }

        // ---- log ----
        internal void WriteExceptionToLog(long contextID, string message) { Console.WriteLine("log: error: " + message); }
        internal void WriteWarningToLog(long contextID, string message) { Console.WriteLine("log: warning: " + message); }
        internal void WriteDebugToLog(long contextID, string message) { Console.WriteLine("log: debug: " + message); }
    }
}
