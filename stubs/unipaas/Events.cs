// Stand-in for the maker's library events (com.torrimex.unipaas.Events): what the GUI layer raises and the runtime subscribes to.
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas
{
    public static class Events
    {
        public delegate long GetEventTimeDelegate();
        public delegate void FormActivatedDelegate(MgFormBase form);
        public delegate void DotNetEventDelegate(string eventName, int senderKey, int[] parametersKeys);
        public delegate void TimerTickDelegate(MgTimer timer);
        public delegate void MenuSelectionDelegate(MenuEntry menuEntry, MgFormBase frameForm);
        public delegate int InvokeUDPDelegate(double contextID);

        /// <summary>asks the runtime for the time of the event being handled</summary>
        public static event GetEventTimeDelegate GetEventTimeEvent;
        /// <summary>a form was activated by the person at the screen</summary>
        public static event FormActivatedDelegate FormActivatedEvent;
        /// <summary>a .NET object raised an event; its sender and arguments are entries of the .NET objects collection</summary>
        public static event DotNetEventDelegate DotNetEventEvent;
        /// <summary>a running GUI timer elapsed</summary>
        public static event TimerTickDelegate TimerTickEvent;
        /// <summary>the person clicked an entry of a frame's menu bar</summary>
        public static event MenuSelectionDelegate MenuSelectionEvent;
        /// <summary>the engine runs its user-defined procedure of the context on the GUI thread and answers</summary>
        public static event InvokeUDPDelegate InvokeUDPEvent;

        internal static long GetEventTime()
        {
            GetEventTimeDelegate handler = GetEventTimeEvent;
            return handler != null ? handler() : 0;
        }

        internal static void OnFormActivated(MgFormBase form)
        {
            FormActivatedDelegate handler = FormActivatedEvent;
            if (handler != null)
                handler(form);
        }

        internal static void OnTimerTick(MgTimer timer)
        {
            TimerTickDelegate handler = TimerTickEvent;
            if (handler != null)
                handler(timer);
        }

        internal static void OnMenuSelection(MenuEntry menuEntry, MgFormBase frameForm)
        {
            MenuSelectionDelegate handler = MenuSelectionEvent;
            if (handler != null)
                handler(menuEntry, frameForm);
        }

        internal static int InvokeUDP(double contextID)
        {
            InvokeUDPDelegate handler = InvokeUDPEvent;
            return handler != null ? handler(contextID) : 0;
        }

        internal static void OnDotNetEvent(string eventName, int senderKey, int[] parametersKeys)
        {
            DotNetEventDelegate handler = DotNetEventEvent;
            if (handler != null)
                handler(eventName, senderKey, parametersKeys);
        }
    }
}
