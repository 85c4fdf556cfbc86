// Stand-in for the person at the screen (GuiUser), its part for GUI events: keys, clicks, internal
// and column events reach the runtime's events manager as the real GUI library hands them over; the library
// asks the task's action manager, the runtime's environment and the event time; GUI timers tick.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using com.torrimex.unipaas.management.env;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas.gui
{
    public static partial class GuiUser
    {
        /// <summary>a control ctrl:TASK.N (or wide:TASK) with its form, or a form form:TASK and no control</summary>
        private static MgControlBase Target(string name, out MgFormBase form)
        {
            MgControlBase ctrl = name.StartsWith("ctrl:") || name.StartsWith("wide:") ? Control(name) : null;
            form = ctrl != null ? ctrl.getForm() : Form(name);
            return ctrl;
        }

        /// <summary>user key TARGET MODIFIER KEYCODE [TEXT [START END [IMEMSG]]] : a key (with the character it
        /// types, the selection and an IME message) on a control or a form</summary>
        private static void Do_key(string[] words)
        {
            MgFormBase form;
            MgControlBase ctrl = Target(words[1], out form);
            string text = words.Length > 4 && words[4] != "null" ? words[4] : null;
            int start = words.Length > 6 ? int.Parse(words[5]) : 0, end = words.Length > 6 ? int.Parse(words[6]) : 0;
            ImeParam ime = words.Length > 7 ? new ImeParam(int.Parse(words[7])) : null;
            Manager.EventsManager.AddKeyboardEvent(form, ctrl, (Modifiers)Enum.Parse(typeof(Modifiers), words[2]), int.Parse(words[3]),
                                                   start, end, text, ime, text != null, null, 0);
        }

        /// <summary>user click TARGET CODE [LINE] [MODIFIER|RAISEDBY] [multimark] : a click that raises the event
        /// CODE on a control (at a line) or a form</summary>
        private static void Do_click(string[] words)
        {
            MgFormBase form;
            MgControlBase ctrl = Target(words[1], out form);
            int code = int.Parse(words[2]), line = 0, number;
            Modifiers? modifier = null;
            RaisedBy? raisedBy = null;
            bool multiMark = false;
            foreach (string word in words.Skip(3))
            {
                if (word == "multimark") multiMark = true;
                else if (int.TryParse(word, out number)) line = number;
                else if (Enum.IsDefined(typeof(Modifiers), word)) modifier = (Modifiers)Enum.Parse(typeof(Modifiers), word);
                else raisedBy = (RaisedBy)Enum.Parse(typeof(RaisedBy), word);
            }
            var events = Manager.EventsManager;
            if (ctrl == null && raisedBy != null) events.addGuiTriggeredEvent(form.getTask(), code, raisedBy.Value);
            else if (ctrl == null && multiMark) events.addGuiTriggeredEvent(form.getTask(), code, true);
            else if (ctrl == null) events.addGuiTriggeredEvent(form.getTask(), code);
            else if (modifier != null) events.addGuiTriggeredEvent(ctrl, code, line, modifier.Value);
            else if (raisedBy != null) events.addGuiTriggeredEvent(ctrl, code, line, null, raisedBy.Value, multiMark);
            else if (multiMark) events.addGuiTriggeredEvent(ctrl, code, line, null, true);
            else events.addGuiTriggeredEvent(ctrl, code, line);
        }

        /// <summary>user action TARGET ACT [LINE] : the action ACT picked (toolbar, menu) on a control or a form;
        /// raised as a click only when the task's action manager says it is enabled</summary>
        private static void Do_action(string[] words)
        {
            MgFormBase form;
            Target(words[1], out form);
            if (form.getTask().ActionManager.isEnabled(int.Parse(words[2])))
                Do_click(words);
        }

        /// <summary>user focus TARGET : the focus moved to a control or a form; the task's action manager checks paste</summary>
        private static void Do_focus(string[] words)
        {
            MgFormBase form;
            MgControlBase ctrl = Target(words[1], out form);
            form.getTask().ActionManager.checkPasteEnable(ctrl);
        }

        /// <summary>user internal CTRL CODE PRIORITY|LINE : an internal event of a control (its timeout: 59)</summary>
        private static void Do_internal(string[] words)
        {
            MgControlBase ctrl = Control(words[1]);
            int code = int.Parse(words[2]), line;
            if (int.TryParse(words[3], out line))
                Manager.EventsManager.addInternalEvent(ctrl, line, code);
            else
                Manager.EventsManager.addInternalEvent(ctrl, code, (Priority)Enum.Parse(typeof(Priority), words[3]));
        }

        /// <summary>user columnclick CTRL DIRECTION HEADER : a click on a column's header</summary>
        private static void Do_columnclick(string[] words)
        {
            Manager.EventsManager.AddColumnClickEvent(Control(words[1]), int.Parse(words[2]), words[3]);
        }

        /// <summary>user columnfilter CTRL HEADER X Y WIDTH HEIGHT : a column's filter opened at a place</summary>
        private static void Do_columnfilter(string[] words)
        {
            int[] place = words.Skip(3).Select(int.Parse).ToArray();
            Manager.EventsManager.AddColumnFilterEvent(Control(words[1]), words[2], place[0], place[1], place[2], place[3]);
        }

        /// <summary>user eventtime : the GUI asks the time of the event it handles (gui: EVENT_TIME T)</summary>
        private static void Do_eventtime(string[] words)
        {
            Commands.Invoke("EVENT_TIME", Events.GetEventTime());
        }

        /// <summary>user env NAME [ARG] : the library reads the environment's setting NAME (gui: ENV NAME VALUE)</summary>
        private static void Do_env(string[] words)
        {
            var property = typeof(IEnvironment).GetProperty(words[1]);
            var getter = property != null ? property.GetGetMethod() : typeof(IEnvironment).GetMethod(words[1]);
            if (getter == null)
                throw new ArgumentException("no setting " + words[1]);
            object[] args = getter.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            object value = getter.Invoke(Manager.Environment, args);
            Commands.Invoke("ENV", words[1], value is Encoding ? ((Encoding)value).WebName : value);
        }

        /// <summary>user tick TIMER : a GUI timer ticks (gui: TIMER_TICK TIMER) while it runs, raised through Events</summary>
        private static void Do_tick(string[] words)
        {
            MgTimer timer = MgTimer.ByName(words[1]);
            if (timer == null)
                throw new ArgumentException("no timer " + words[1]);
            if (timer.Running)
            {
                Commands.Invoke("TIMER_TICK", timer);
                Events.OnTimerTick(timer);
            }
        }
    }
}
