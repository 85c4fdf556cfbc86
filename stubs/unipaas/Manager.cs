// Stand-in for the maker's GUI/management library entry point (com.torrimex.unipaas.Manager): holds what the
// runtime hands it at start, the current context and the runtime contexts by id, and does the plain GUI work
// of opening, focusing and closing forms through the GUI command stand-in.
using System;
using System.Collections.Generic;
using System.Threading;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management;
using com.torrimex.unipaas.management.env;
using com.torrimex.unipaas.management.events;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.util;

namespace com.torrimex.unipaas
{
    public static partial class Manager
    {
        private static readonly ManualResetEvent _messageLoopRunning = new ManualResetEvent(false);
        private static readonly ManualResetEvent _exit = new ManualResetEvent(false);
        private static readonly Dictionary<long, RuntimeContextBase> _runtimeContexts = new Dictionary<long, RuntimeContextBase>();
        private static long _currentContextID;

        public static IEnvironment Environment { get; set; }
        public static IEventsManager EventsManager { get; set; }
        public static IMGDataTable MGDataTable { get; set; }
        public static IFlowMonitorQueue FlowMonitor { get; set; }
        public static MenuManager MenuManager { get; private set; }
        public static TextMaskEditor TextMaskEditor { get; private set; }

        /// <summary>the Japanese IME utility: present when the application's language is Japanese</summary>
        public static object UtilImeJpn { get { return Environment != null && Environment.Language == 'J' ? UtilDateJpn.getInstance() : null; } }

        static Manager()
        {
            MenuManager = new MenuManager();
            TextMaskEditor = new TextMaskEditor();
        }

        public static void Init(bool useWindowsXPThemes, string startupImageFileName)
        {
        }

        /// <summary>runs the GUI thread: carries out the queued commands until Exit</summary>
        public static void MessageLoop()
        {
            Commands.beginInvoke();
            _messageLoopRunning.Set();
            _exit.WaitOne();
            Commands.beginInvoke();
        }

        public static void Exit()
        {
            _exit.Set();
        }

        internal static void WaitForMessageLoop()
        {
            _messageLoopRunning.WaitOne();
        }

        // ---- contexts ----
        public static long GetCurrentContextID() { return Interlocked.Read(ref _currentContextID); }
        public static void SetCurrentContextID(long contextID) { Interlocked.Exchange(ref _currentContextID, contextID); }

        internal static void AddRuntimeContext(RuntimeContextBase runtimeContext)
        {
            lock (_runtimeContexts)
                _runtimeContexts[runtimeContext.ContextID] = runtimeContext;
        }

        internal static RuntimeContextBase GetRuntimeContext(long contextID)
        {
            RuntimeContextBase runtimeContext;
            lock (_runtimeContexts)
                return _runtimeContexts.TryGetValue(contextID, out runtimeContext) ? runtimeContext : null;
        }

        /// <summary>the application's MDI frame: a main program's form in another context is shown in it</summary>
        internal static MgFormBase FindMDIFrame()
        {
            lock (_runtimeContexts)
                foreach (RuntimeContextBase runtimeContext in _runtimeContexts.Values)
                    if (runtimeContext.FrameForm != null && runtimeContext.FrameForm.IsMDIFrame)
                        return runtimeContext.FrameForm;
            return null;
        }

        public static RuntimeContextBase GetCurrentRuntimeContext() { return GetRuntimeContext(GetCurrentContextID()); }

        // ---- forms ----
        /// <summary>opens the form's window with its controls; an MDI frame becomes its context's frame</summary>
        public static void OpenForm(MgFormBase form)
        {
            Commands.addAsync(CommandType.OPEN_FORM, form, form.ConcreteWindowType, form.Title ?? "");
            foreach (MgControlBase ctrl in form.CtrlTab.Controls)
                Commands.addAsync(CommandType.CREATE_CONTROL, ctrl, ctrl.Type, ctrl.ControlName ?? "");
            form.refreshProps();
            foreach (MgControlBase ctrl in form.CtrlTab.Controls)
                ctrl.RefreshProps();
            form.refreshControls(false);
            string userSize = FormUserState.GetInstance().Get(form);
            if (userSize != null)
                Commands.addAsync(CommandType.SET_SIZE, form, 0, -999999, -999999, int.Parse(userSize.Split(',')[0]), int.Parse(userSize.Split(',')[1]), false, false);
            form.Opened = true;
            RuntimeContextBase context = form.getTask() != null ? GetRuntimeContext(form.getTask().ContextID) : null;
            if (form.IsMDIFrame && context != null && context.FrameForm == null)
                context.FrameForm = form;
            if (form.IsValidWindowTypeForWidowList)
                MenuManager.WindowList.Add(form);
            else if (form.IsHelpWindow && form.ParentForm != null)
                form.ParentForm._internalHelpForm = form;
            Commands.beginInvoke();
        }

        /// <summary>closes the form's window</summary>
        public static void Abort(MgFormBase form, MgFormBase mainProgForm)
        {
            if (!form.Opened)
                return;
            form.Opened = false;
            MenuManager.WindowList.Remove(form);
            Commands.addAsync(CommandType.CLOSE_FORM, form);
            Commands.beginInvoke();
        }

        /// <summary>puts the focus on the control (on the task's form when none)</summary>
        public static void SetFocus(TaskBase task, MgControlBase control, int line, bool activateForm)
        {
            Commands.addAsync(CommandType.SET_FOCUS, (object)control ?? task.getForm(), line, activateForm);
            Commands.beginInvoke();
        }

        public static void ClearStatusBar(TaskBase task)
        {
            if (task.getForm() != null)
                task.getForm().ClearStatusBar();
        }

    }
}
