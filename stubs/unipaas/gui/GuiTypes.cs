// Stand-in for the maker's GUI library (namespace com.torrimex.unipaas.gui): its small types, as the runtime uses them.
using System;
using System.Collections.Generic;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas.gui
{
    public enum Modifiers { NOT_USED, CTRL, SHIFT, ALT, CTRL_SHIFT, CTRL_ALT, SHIFT_ALT }

    public enum RaisedBy { NONE, FOCUS_CHANGE, GRID_NAVIGATION, KEYBOARD, WIDE_CONTROL }

    public enum Priority { LOWEST, LOW, HIGH }

    public enum WindowType { SDI_DOC, MDIP, MDIC, MODAL, DESKTOP, FLOATING, TOOL }

    public enum WindowPosition { CUSTOMIZED, TOP_LEFT, CENTERED }

    public enum WinUom { DLG, MM, INCH, PIX }

    public enum BorderType { NONE, THIN, THICK, DOUBLE }

    public enum MenuStyle { frameMenu, ACCELERATOR_MENU, CONTEXT_MENU }

    public enum HelpCommand { CONTEXT, KEY, CONTENTS }

    public static class EventCode
    {
        public const int KEY = 1;
        public const int DROP = 2;
    }

    public static class GuiConstants
    {
        public const int WINDOW_NEXT = 1;
        public const int WINDOW_PREV = 2;
    }

    /// <summary>a control as the GUI layer sees it</summary>
    public class GuiMgControl
    {
        public virtual bool IsTableChild { get { return false; } }
    }

    /// <summary>a form as the GUI layer sees it</summary>
    public class GuiMgForm
    {
    }

    /// <summary>IME parameters of a key event</summary>
    public class ImeParam
    {
        public int Msg { get; private set; }

        public ImeParam(int msg)
        {
            Msg = msg;
        }

        public override string ToString() { return "ime:" + Msg; }
    }

    /// <summary>a key with its modifier</summary>
    public class KeyboardItem
    {
        private readonly int _keyCode;
        private readonly Modifiers _modifier;

        public KeyboardItem(int keyCode, Modifiers modifier)
        {
            _keyCode = keyCode;
            _modifier = modifier;
        }

        public int getKeyCode() { return _keyCode; }
        public Modifiers getModifier() { return _modifier; }

        public bool equals(KeyboardItem other) { return other != null && other._keyCode == _keyCode && other._modifier == _modifier; }

        public override string ToString() { return "key:" + _modifier + "+" + _keyCode; }
    }

    /// <summary>a menu entry as the GUI layer sees it</summary>
    public abstract class GuiMenuEntry
    {
        public enum MenuType { PROGRAM, OS_COMMAND, INTERNAL_EVENT, USER_EVENT, TRIGGER_EVENT, MENU, SEPARATOR }

        public abstract MenuType menuType();
    }

    /// <summary>the flow monitor: receives the tasks' flow events</summary>
    public interface IFlowMonitorQueue
    {
        void addTaskCngMode(long contextID, char newTaskMode);
    }

    /// <summary>a timer whose ticks the GUI layer raises: timer:N (N from 1 in creation order); it runs from the
    /// GUI command RTETIMER_START to SET_TIMER_STATE</summary>
    public class MgTimer
    {
        private static readonly List<MgTimer> _timers = new List<MgTimer>();
        private readonly string _name;

        internal bool Running { get; set; }

        public MgTimer(int interval)
        {
            lock (_timers)
            {
                _timers.Add(this);
                _name = "timer:" + _timers.Count;
            }
        }

        /// <summary>a timer by its name timer:N</summary>
        internal static MgTimer ByName(string name)
        {
            lock (_timers)
                return _timers.Find(timer => timer._name == name);
        }

        public override string ToString() { return _name; }
    }
}
