// RteTimer class defines all the functionalities provided by timer object

using System.Collections.Generic;
using com.torrimex.unipaas;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.unipaas.gui;
using util = com.torrimex.util;

namespace com.torrimex.rte.tasks
{
    class RTETimer : MgTimer
    {
        internal int TimerHandle { get; private set; } 
        internal long ContextID { get; private set; } 

        /// <summary>
        /// Registers the timer under its (context, handle) pair while holding the shared lock.
        /// Dictionary.Add throws ArgumentException if that pair is already registered, so a handle
        /// must be stopped before it is reused.
        /// </summary>
        internal RTETimer(long contextID, int timerHandle, int milliseconds)
            : base(milliseconds)
        {
            lock (TimerObjectCollection.TimerObjectCollectionLock)
            {
                var key = new TimerObjectCollectionKey(contextID, timerHandle);
                ContextID = contextID;
                TimerHandle = timerHandle;

                TimerObjectCollection.TimerHdlToMgtimer.Add(key, this);
            }
        }

        /// <summary>
        /// An unknown pair does nothing. Otherwise the method queues SET_TIMER_STATE for the timer,
        /// flushes the queue with beginInvoke, and then drops the entry, which frees the pair for a
        /// new RTETimer.
        /// </summary>
        internal static void StopTimer(long contextID, int timerHandle)
        {
            lock (TimerObjectCollection.TimerObjectCollectionLock)
            {
                var key = new TimerObjectCollectionKey(contextID, timerHandle);
                RTETimer rteTimer;
                TimerObjectCollection.TimerHdlToMgtimer.TryGetValue(key, out rteTimer);

                if (rteTimer != null)
                {
                    Commands.addAsync(CommandType.SET_TIMER_STATE, rteTimer);
                    Commands.beginInvoke();
                    TimerObjectCollection.TimerHdlToMgtimer.Remove(key);
                }
            }
        }
    }
}
