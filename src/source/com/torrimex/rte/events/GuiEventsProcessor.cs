using com.torrimex.unipaas;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.rte.events
{
  /// <summary>
  /// Receives the GUI layer's events that the runtime handles itself: a form activated by the user
  /// (a possible context switch) and the events of .NET objects
  /// </summary>
  class GuiEventsProcessor
  {
    internal GuiEventsProcessor()
    {
      Events.FormActivatedEvent += OnFormActivated;
      Events.DotNetEventEvent += ContextsManager.ProcessDotNetEvent;
    }

    private void OnFormActivated(MgFormBase form)
    {
      if (form.getTask() != null && ContextsManager.WillCauseContextSwitch(form.getTask().ContextID))
        ContextsManager.OnContextSwitch(form.getTask().ContextID);
    }
  }
}
