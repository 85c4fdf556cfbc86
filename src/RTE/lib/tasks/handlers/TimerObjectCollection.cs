// TimerObjectCollection class maintains a static collection of the timer id and its mgTimer object

using System;
using System.Collections.Generic;

namespace com.torrimex.rte.tasks
{
    // key to access a timer object
    struct TimerObjectCollectionKey
    {
        // ctxId & timer handle is used for accessing the timer
        private double _ctxId;            // context Id
        private int _timerHandle;   // timer object that should be accessed
        /// <summary>
        /// Default struct equality compares both fields, so keys match only when both the context
        /// and the handle are equal.
        /// </summary>
        internal TimerObjectCollectionKey(double ctxId, int timerHandle)
        {
            _ctxId = ctxId;
            _timerHandle = timerHandle;
        }

    }

    class TimerObjectCollection
    {
        //maintains a collection of context id, timer id and its associated mgTimer object
        internal static Dictionary<TimerObjectCollectionKey, RTETimer> TimerHdlToMgtimer = new Dictionary<TimerObjectCollectionKey, RTETimer>();

        /// <summary>
        /// In the code shown, every read and write of TimerHdlToMgtimer happens while holding this
        /// lock.
        /// </summary>
        internal static Object TimerObjectCollectionLock = new Object();
    }
}
