namespace com.torrimex.rte
{
  internal static class ContextsManager
  {
    private static readonly System.Collections.Generic.List<RuntimeContext> _runtimeContexts = new System.Collections.Generic.List<RuntimeContext>();
    private static long _foregroundCtxId;
    internal static long GlobalcontextID;      
    internal static long LastActivatedMDICtxId;

    private static readonly object _runtimeContextsLock = new object();
    
    private static RuntimeContext CreateRuntimeContext(long contextID, out bool isFirstContext)
    {
      RuntimeContext runtimeContext = new RuntimeContext(contextID);

      lock (_runtimeContextsLock)
      {
        _runtimeContexts.Add(runtimeContext);
        // Computed inside the lock so only the caller whose add brings the count to one sees true;
        // if every context was removed earlier, the next one created becomes first again and takes
        // over GlobalcontextID.
        isFirstContext = (_runtimeContexts.Count == 1);
      }

      if (isFirstContext)
      {
        GlobalcontextID = contextID;
      }
      return runtimeContext;
    }

    internal static RuntimeContext CreateOLContext(long contextID)
    {
      bool isFirstContext;
      RuntimeContext runtimeContext = CreateRuntimeContext(contextID,
                                                                   out isFirstContext);
      if (isFirstContext)
      {
        // The first OL context is the MDI one and is recorded as last activated, so switching to
        // it while it is still the last activated does not remap widgets.
        LastActivatedMDICtxId = contextID;
        runtimeContext.IsMDI = true;
      }
      else
      {
        runtimeContext.IsParallel = true;
        RuntimeContext globalRuntimeContext = GetRuntimeContext(GlobalcontextID);
        // A parallel context takes over the menu click recorded on the global context, which is
        // reset to 0 so the click is handed over only once.
        runtimeContext.LastClickedMenuUid = globalRuntimeContext.LastClickedMenuUid;
        globalRuntimeContext.LastClickedMenuUid = 0;
      }

      return runtimeContext;
    }

    internal static RuntimeContext CreateClientContext(long contextID)
    {
      bool isFirstContext;
      return CreateRuntimeContext(contextID, out isFirstContext);
    }

    /// <summary>
    ///  remove runtime context 
    /// </summary>
    internal static void RemoveRuntimeContext(long contextID)
    {
      lock (_runtimeContextsLock)
      {
        foreach (RuntimeContext runtimeContext in _runtimeContexts)
        {
          if (runtimeContext.ContextID == contextID)
          {
            // remove all DotNetObject from global list.
            runtimeContext.RemoveDNObjectsCollectionEntries();
            // Removing inside the foreach works only because the loop breaks right after;
            // continuing would use an enumerator the removal has invalidated.
            _runtimeContexts.Remove(runtimeContext);
            break;
          }
        }
      }
    }

    /// <summary>
    ///  get runtime context for specified contextID
    /// </summary>
    // ReSharper disable InconsistentNaming
    internal static RuntimeContext GetRuntimeContext(long contextID)
    // ReSharper restore InconsistentNaming
    {
      RuntimeContext retVal = null;

      lock (_runtimeContextsLock)
      {
        foreach (RuntimeContext runtimeContext in _runtimeContexts)
        {
          if (runtimeContext.ContextID == contextID)
          {
            retVal = runtimeContext;
            break;
          }
        }
      }
      return retVal;
    }

    /// <summary>
    ///  Determines whether a context switch would be caused if we switch to the specified data view
    /// </summary>
    internal static bool WillCauseContextSwitch(double newActivecontextID)
    {
      return (newActivecontextID != _foregroundCtxId);
    }
    
    /// <summary>
    /// call when a new data view gets activated
    /// </summary>
    internal static void OnContextSwitch(long contextID)
    {
      RuntimeContext runtimeContext = GetRuntimeContext(contextID);
      // Missing contexts, closing ones and those whose first form is not yet open are ignored,
      // leaving the foreground id unchanged and raising no events.
      if (runtimeContext != null && !runtimeContext.IsClosing && runtimeContext.IsFirstFormOpened) 
      {	
        // Captured before the overwrite so RaiseContextSwitchEvents receives both the new and the
        // previous foreground id.
        double oldForegroundCtxId = _foregroundCtxId;
        _foregroundCtxId = contextID;

        // when a context becomes active, we make a snapshot of how it's real controls should look like (WinForms widgets). 
        // if they were changed by other contexts, we modify them here
        com.torrimex.unipaas.management.gui.MgFormBase frameForm = runtimeContext.FrameForm;

        if (runtimeContext.IsSDI && runtimeContext.LastFocusedTask != null
            && runtimeContext.LastFocusedTask.getTopMostForm() != null
            && runtimeContext.LastFocusedTask.getTopMostForm().IsFloatingToolOrModal)
        {
          RTEmanager.RteExecutor.ContextSetFocus(contextID);
        }

        // we are only concerned with the MDI(Multiple Document Interface) case; same context gets activated, no need to update
        if (frameForm != null && runtimeContext.IsMDI && LastActivatedMDICtxId != contextID)
        {
          LastActivatedMDICtxId = contextID;
          // need to remap widgets
          var mainPrg = RTEmanager.GetMainProgram(frameForm.getTask().ContextID, frameForm.getTask().getCtlIdx());
          if (mainPrg != null && (!mainPrg.IsClosing))
          {
            runtimeContext.MapWidgets();

            // A frame form without a pulldown menu is treated as modal here.
            bool isModal = (frameForm.getPulldownMenu() == null);
            // need to refresh Menu and status bar so the active one will be displayed
            runtimeContext.RefreshMenusAndStatusBar();

            if (isModal && (runtimeContext.LastFocusedTask != null))
            {
              unipaas.Manager.MenuManager.SetModal(contextID, !runtimeContext.LastFocusedTask.IsInteractive);
            }
          }
        }

        if (!runtimeContext.IsMDI && !runtimeContext.IsSDI)
        {
          if (runtimeContext.IsModal)
          {
            runtimeContext.RefreshMenusAndStatusBar();
          }
          else
          {
            runtimeContext.RefreshStatusBar();
          }
        }

        RTEmanager.CoreExecutor.RaiseContextSwitchEvents(_foregroundCtxId, oldForegroundCtxId);
      }      
    }

    /// <summary>
    /// invoke DN events on all runtime contexts
    /// </summary>
    internal static void ProcessDotNetEvent(string eventName, int senderKey, int[] parametersKeys)
    {
      // NOTE: all duplicated objects are actually registered by the remove call
      int duplicateSenderKey;
      int[] duplicateParameters = new int[parametersKeys.Length];
      lock (_runtimeContextsLock)
      {
        foreach (RuntimeContext ctx in _runtimeContexts)
        {
          // Each context receives its own duplicated sender and parameter keys; the original
          // entries are released only after every context has been called.
          duplicateSenderKey = unipaas.dotnet.DNManager.getInstance().DuplicateDNObjectsCollectionEntry(senderKey);
          for (int i = 0; i < parametersKeys.Length; i++)
          {
            duplicateParameters[i] = unipaas.dotnet.DNManager.getInstance().DuplicateDNObjectsCollectionEntry(parametersKeys[i]);
          }

          RTEmanager.CoreExecutor.ProcessDotNetEvent(ctx.ContextID, -1, -1, eventName, duplicateSenderKey, duplicateParameters);
        }
      }

      unipaas.dotnet.DNManager.getInstance().RemoveDNObjectsCollectionEntry(senderKey, false);
      unipaas.dotnet.DNManager.getInstance().RemoveDNObjectsCollectionEntries(parametersKeys, false);
    }

    /// <summary>
    /// This method check if this is last parallel mdi context, if so show main form's close button.
    /// </summary>   
    internal static bool IsLastParallelMDIContext(long contextID)
    {
      int count = 0; // context count
      lock (_runtimeContextsLock)
      {
        foreach (RuntimeContext runtimeContext in _runtimeContexts)
        {
          // Counts MDI contexts other than contextID that are not closing, so the result is true
          // only when exactly one such context remains; with A closing, B open and C being
          // checked, the count is 1 and the result true.
          if (runtimeContext.IsMDI && runtimeContext.ContextID != contextID 
              && !runtimeContext.IsClosing)
          {
            count += 1; 
          }
        }
      }
      return count == 1;
    }
  }
}
