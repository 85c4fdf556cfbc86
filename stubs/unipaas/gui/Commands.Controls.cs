// Stand-in for the maker's GUI command queue (see Commands.cs): the GUI's answers about a control's focus and
// a choice control's selection, and the engine's suggested value for it.
using com.torrimex.unipaas.management.gui;
using com.torrimex.util;

namespace com.torrimex.unipaas.gui
{
    public static partial class Commands
    {
        /// <summary>a control takes the focus when its form is open and it is shown, enabled and not a label</summary>
        public static bool canFocus(GuiMgControl control)
        {
            var ctrl = (MgControlBase)control;
            return ctrl != null && ctrl.getForm().Opened && ctrl.isVisible() && ctrl.isEnabled() && ctrl.Type != MgControlType.CTRL_TYPE_LABEL;
        }

        /// <summary>the items the GUI shows selected, comma separated</summary>
        public static string getSelectedIndice(GuiMgControl control)
        {
            var ctrl = (MgControlBase)control;
            return ctrl.GuiSelection ?? Misc.GetCommaSeperatedString(ctrl.getCurrentIndexOfChoice());
        }

        public static void setGetSuggestedValueOfChoiceControlOnTagData(MgControlBase control, int line, bool value)
        {
            Invoke("GET_SUGGESTED_VALUE", control, line, value);
        }

        /// <summary>the engine suggests the items (indices, comma separated) the choice control shows selected</summary>
        public static void setSuggestedValue(GuiMgControl control, string suggestedValue)
        {
            Invoke("SET_SUGGESTED_VALUE", control, suggestedValue);
            ((MgControlBase)control).GuiSelection = suggestedValue;
        }
    }
}
