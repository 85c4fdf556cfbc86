// Stand-in for the maker's library events (com.torrimex.unipaas.Events): what the GUI layer raises and the runtime subscribes to.
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas
{
    public static class Events
    {
        public delegate long GetEventTimeDelegate();
        public delegate void FormActivatedDelegate(MgFormBase form);
        public delegate void DotNetEventDelegate(string eventName, int senderKey, int[] parametersKeys);

        /// <summary>asks the runtime for the time of the event being handled</summary>
        public static event GetEventTimeDelegate GetEventTimeEvent;
        /// <summary>a form was activated by the person at the screen</summary>
        public static event FormActivatedDelegate FormActivatedEvent;
        /// <summary>a .NET object raised an event; its sender and arguments are entries of the .NET objects collection</summary>
        public static event DotNetEventDelegate DotNetEventEvent;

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

        internal static void OnDotNetEvent(string eventName, int senderKey, int[] parametersKeys)
        {
            DotNetEventDelegate handler = DotNetEventEvent;
            if (handler != null)
                handler(eventName, senderKey, parametersKeys);
        }
    }
}
