using com.torrimex.rte.gui;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.rte.events
{
  /// <summary>
  /// Receives the GUI layer's events that the runtime handles itself: a form activated by the user
  /// (a possible context switch), the events of .NET objects, timer ticks and clicked menu entries
  /// </summary>
  class GuiEventsProcessor
  {
    internal GuiEventsProcessor()
    {
      Events.FormActivatedEvent += OnFormActivated;
      Events.DotNetEventEvent += ContextsManager.ProcessDotNetEvent;
      Events.TimerTickEvent += OnTimerTick;
      Events.MenuSelectionEvent += OnMenuSelection;
    }

    private void OnFormActivated(MgFormBase form)
    {
      if (form.getTask() != null && ContextsManager.WillCauseContextSwitch(form.getTask().ContextID))
        ContextsManager.OnContextSwitch(form.getTask().ContextID);
    }

    /// <summary>
    /// A timer started by the engine elapsed: the engine hears it with the timer's context and handle
    /// </summary>
    private void OnTimerTick(MgTimer timer)
    {
      var rteTimer = (RTETimer)timer;
      RTEmanager.CoreExecutor.AddTimerEvent(rteTimer.ContextID, rteTimer.TimerHandle);
    }

    /// <summary>
    /// A menu entry clicked on a frame's menu bar runs as its accelerator does, not from the keyboard
    /// </summary>
    private void OnMenuSelection(MenuEntry menuEntry, MgFormBase frameForm)
    {
      RTEmanager.RteExecutor.ExecuteMenuEntry((Task)frameForm.getTask(), menuEntry, (MgForm)frameForm, false);
    }
  }
}
