// Stand-in for the maker's control base class, its editing part: the value the person typed checked against
// the control's picture, paste, keyboard language, rich text actions and the wide (a larger editor of the
// control's text that the top-most form opens).
using System;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.data;
using com.torrimex.util;

namespace com.torrimex.unipaas.management.gui
{
    public partial class MgControlBase
    {
        private int _caret;

        /// <summary>the caret's position in the control's text</summary>
        internal int Caret { get { return Math.Min(_caret, (Text ?? "").Length); } set { _caret = value; } }

        /// <summary>valid when the value is the field's null display (a null value) or when the picture takes each
        /// character (as it changes it) and the value converts; an invalid value marks an error on the form</summary>
        public bool ValidateValue(string value, out ValidationDetails details)
        {
            details = null;
            FieldDef field = getField();
            if (field != null && field.getNullDisplay() == value)
            {
                details = new ValidationDetails(value, true);
                return true;
            }
            string dispValue = getPIC().validateChars(value, 0);
            if (dispValue != null && getMgValue(dispValue) != null)
                details = new ValidationDetails(dispValue, false);
            else
                _form.ErrorOccured = true;
            return details != null;
        }

        /// <summary>the value of a display value (null when it does not convert)</summary>
        public string getMgValue(string dispValue)
        {
            return DisplayConvertor.Instance.disp2mg(dispValue, null, getPIC(), 0, BlobType.CONTENT_TYPE_UNKNOWN);
        }

        public bool IsPasteAllowed()
        {
            return (isTextOrTreeEdit() || isRichEditControl()) && isModifiable() && isEnabled() && !string.IsNullOrEmpty(Manager.ClipboardRead());
        }

        /// <summary>the keyboard takes the control's keyboard language (when it has one), or back the application's</summary>
        public void SetKeyboardLanguage(bool restoreLanguage)
        {
            Property language = GetComputedProperty(PropInterface.PROP_TYPE_KEYBOARD_LANGUAGE);
            if (language != null)
                Commands.Invoke("SET_KEYBOARD_LANGUAGE", this, restoreLanguage ? Manager.Environment.Language.ToString() : language.Value);
        }

        /// <summary>the rich edit control formats its text by the action</summary>
        public void ProcessRichTextAction(int internalEventCode)
        {
            if (isRichEditControl())
                Commands.Invoke("RICH_TEXT_ACTION", this, internalEventCode);
        }

        // ---- wide ----
        /// <summary>a text control of an alpha or unicode field (not a wide itself)</summary>
        public bool IsWideAllowed()
        {
            FieldDef field = getField();
            return Type == MgControlType.CTRL_TYPE_TEXT && field != null && !isWideControl()
                   && (field.getType() == StorageAttribute.ALPHA || field.getType() == StorageAttribute.UNICODE);
        }

        /// <summary>closes the open wide; else (unless forced to close) opens one on this control; true when either happened</summary>
        public bool onWide(bool forceClose)
        {
            MgFormBase topMostForm = getTopMostForm();
            if (topMostForm.wideIsOpen())
                topMostForm.CloseWide();
            else if (forceClose || !IsWideAllowed())
                return false;
            else
            {
                MgControlBase wide = _form.CreateControl(MgControlType.CTRL_TYPE_TEXT);
                wide.Name = "wide:" + topMostForm.Id;
                wide._fieldIdx = _fieldIdx;
                wide._picture = _picture;
                wide.Text = Text ?? "";
                wide.Caret = wide.Text.Length;
                topMostForm.OpenWide(wide, this);
            }
            return true;
        }

        /// <summary>a key typed in a control of auto wide opens its wide</summary>
        public void AutoWideModeCheck(int actionCode)
        {
            if (actionCode == EventCode.KEY && checkProp(PropInterface.PROP_TYPE_AUTO_WIDE, false) && !_form.wideIsOpen())
                onWide(false);
        }

        public bool isWideControl() { return getTopMostForm().getWideControl() == this; }
    }
}
