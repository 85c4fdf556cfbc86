// Stand-in for the maker's event interfaces (namespace com.torrimex.unipaas.management.events): what the
// library calls on the runtime's events manager and on each task's action manager.
using System;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;

namespace com.torrimex.unipaas.management.events
{
    public interface IEventsManager
    {
        void addInternalEvent(MgControlBase ctrl, int displayLine, int eventCode);
        void addInternalEvent(MgControlBase ctrl, int eventCode, Priority priority);
        void AddKeyboardEvent(MgFormBase form, MgControlBase ctrl, Modifiers modifier, int keyCode, int start, int end, String text, ImeParam im, bool isActChar, string suggestedValue, int code);
        void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line);
        void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line, Modifiers modifiers);
        void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line, Object[] dotNetArgs, bool onMultiMark);
        void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line, Object[] dotNetArgs, RaisedBy raisedBy, bool onMultiMark);
        void addGuiTriggeredEvent(ITask task, int code);
        void addGuiTriggeredEvent(ITask task, int code, bool onMultiMark);
        void addGuiTriggeredEvent(ITask task, int code, RaisedBy raisedBy);
        void AddColumnClickEvent(MgControlBase columnCtrl, int direction, String columnHeader);
        void AddColumnFilterEvent(MgControlBase columnCtrl, String columnHeader, int x, int y, int width, int height);
    }

    public interface IActionManager
    {
        void enable(int act, bool enable);
        bool isEnabled(int act);
        int getActCount(int act);
        void enableList(int[] act, bool enable, bool onlyIfChanged);
        void enableEditingActions(bool enable);
        void enableMLEActions(bool enable);
        void enableRichEditActions(bool enable);
        void enableTreeActions(bool enable);
        void enableNavigationActions(bool enable);
        void checkPasteEnable(MgControlBase ctrl);
    }
}
