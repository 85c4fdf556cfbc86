using System;
using Xunit;

namespace com.torrimex.rte.tests
{
    public class EditingTests
    {
        /// <summary>
        /// Task 5 has five fields, each shown by the control of the same number. Field 1 is numeric
        /// with picture #####. Field 2 is alpha with an all-U picture and null display "?". Field 3
        /// sits on a richedit. Field 4 is type O with control picture 20. Field 5 has the mask
        /// picture AA-###.
        /// </summary>
        private const string Xml = "<xml><task id=\"5\" ctl=\"0\" interactive=\"Y\">" +
            "<field type=\"N\" size=\"5\" picture=\"#####\"/><field type=\"A\" size=\"10\" picture=\"UUUUUUUUUU\" null_display=\"?\"/>" +
            "<field type=\"A\" size=\"99\"/><field type=\"O\" size=\"99\"/><field type=\"A\" size=\"6\" picture=\"AA-###\"/><form window=\"SDI_DOC\" frame=\"Y\">" +
            "<control type=\"text\" field=\"1\"/><control type=\"text\" field=\"2\" auto_wide=\"Y\" keyboard_language=\"H\"/>" +
            "<control type=\"richedit\" field=\"3\"/><control type=\"text\" field=\"4\" picture=\"20\"/>" +
            "<control type=\"text\" field=\"5\"/></form></task></xml>";

        /// <summary>runs the lines on task 5's open form and checks that the output has the expected lines in this order</summary>
        private static string[] Run(string lines, params string[] expected)
        {
            // The six prefix lines set language E, create context 1 and open task 5 with its form;
            // the test's lines run after them.
            string[] output = App.Run("set Language E\nOnContextCreation 1 N\nSetCurrentContextID 1\nOpenTask 1 @t.xml 0 0\n" +
                                      "TaskPrefixWasExecuted 5\nOpenForm 5 0 0\n" + lines, "t.xml", Xml);
            // Matching starts after the form is open, so output from the setup lines can never
            // satisfy an expected line.
            int at = Array.IndexOf(output, "OpenForm -> done");
            foreach (string line in expected)
            {
                // Each search starts one past the previous match, which enforces the order; a
                // found line therefore always has an index above 0.
                at = Array.IndexOf(output, line, at + 1);
                Assert.True(at > 0, "no line '" + line + "' in order in:\n" + string.Join("\n", output));
            }
            return output;
        }

        [Fact]
        public void TypedTextIsValidatedByPictureAndTypeAndComesBackSerialised()
        {
            // 12x fails the numeric picture; 0042 comes back as 42. A typed "?" equals field 2's
            // null display, so it is null. Field 4 comes back as hex, 6869 for hi. The link value
            // 7.50 reads as 7.5, and the non-number abc reads as empty.
            Run("SetFocus 5 1 0 0 Y\nuser type ctrl:5.1 12x\nValidateAndGetControlValue 5 1 \"\" N\nSetFocus 5 1 0 0 Y\n" +
                "user type ctrl:5.1 0042\nValidateAndGetControlValue 5 1 \"\" N\n" +
                "user type ctrl:5.2 ?\nValidateAndGetControlValue 5 2 \"\" N\nuser type ctrl:5.4 hi\nValidateAndGetControlValue 5 4 \"\" N\n" +
                "GetLinkValueFromLayer 5 1 7.50\nGetLinkValueFromLayer 5 1 abc\n",
                "ValidateAndGetControlValue -> false hexVal=\"\" isNull=false",
                "gui: CONTROL_SET_FOCUS ctrl:5.1 0 1", "SetFocus -> done", // the form's error sets the focus on the parked control again
                "ValidateAndGetControlValue -> true hexVal=42 isNull=false",
                "ValidateAndGetControlValue -> true hexVal=? isNull=true",
                "ValidateAndGetControlValue -> true hexVal=6869 isNull=false",
                "GetLinkValueFromLayer -> 7.5", "GetLinkValueFromLayer -> \"\"");
        }

        [Fact]
        public void BlobFieldValuesAreReadFromHex()
        {
            // The hex stored in field 4 is shown as its text: 6869 is displayed as hi.
            Run("set Field.5.4 6869\nComputeAndRefreshControlValue 5 4\n", "gui: SET_VALUE ctrl:5.4 0 hi");
        }

        [Fact]
        public void TheParkedControlsPictureAcceptsChangesOrRefusesACharacter()
        {
            // Control 1's # picture refuses 'a' and answers \0; control 2's U picture accepts it
            // as A.
            Run("SetFocus 5 1 0 0 Y\nValidateCharacter 5 a 0\nSetFocus 5 2 0 0 Y\nValidateCharacter 5 a 0\n",
                "ValidateCharacter -> \\0", "ValidateCharacter -> A");
        }

        [Fact]
        public void TheMaskEditorTypesThroughThePictureAndPostsRichEditKeys()
        {
            // Control 1 has 12, and 7 typed over the selection gives 17. The refused x beeps.
            // Control 3 has no picture and takes any character. Only the richedit control 3 passes
            // rich text actions on.
            string[] output = Run("user type ctrl:5.1 12\nProcessMaskEditorAction 5 1 1 7 K 1 2 0\nProcessMaskEditorAction 5 1 1 x K 0 0 0\n" +
                "ProcessMaskEditorAction 5 1 9 x K 0 0 0\nProcessMaskEditorAction 5 3 1 ! K 0 0 0\nProcessMaskEditorAction 5 3 1 x F 1 1 0\n" +
                "ProcessRichTextAction 5 1 77\nProcessRichTextAction 5 3 77\nSendChar 5 1 3 z\n" +
                "ProcessMaskEditorAction 5 5 1 A K 0 0 0\nProcessMaskEditorAction 5 5 1 B K 1 1 0\nProcessMaskEditorAction 5 5 1 5 K 2 2 0\n",
                "gui: SET_VALUE ctrl:5.1 0 17", "ProcessMaskEditorAction -> 0", "gui: BEEP ctrl:5.1", "ProcessMaskEditorAction -> 1",
                "ProcessMaskEditorAction -> 2", "gui: SET_VALUE ctrl:5.3 0 !", "ProcessMaskEditorAction -> 0",
                "gui: SET_VALUE ctrl:5.3 0 !x", "ProcessRichTextAction -> done", "gui: RICH_TEXT_ACTION ctrl:5.3 77",
                "gui: POST_CHAR ctrl:5.1 0 z", "core: AddKeyboardEvent 1 NOT_USED 0 true z \"\" 2 2 0",
                "gui: SET_VALUE ctrl:5.5 0 AB-5"); // typed at the mask character '-', the 5 goes to the next position
            // Control 1 is a plain text control, so the rich text action must not reach the gui
            // for it.
            Assert.DoesNotContain("gui: RICH_TEXT_ACTION ctrl:5.1 77", output);
        }

        [Fact]
        public void KeyboardLanguageIsTheControlsAndRestoredToTheApplications()
        {
            // Control 1 has no keyboard_language, so nothing is sent. Control 2 gets its own H,
            // then the application's E back.
            Run("SetKeyboardLanguage 5 1 N\nSetKeyboardLanguage 5 2 N\nSetKeyboardLanguage 5 2 Y\n",
                "SetKeyboardLanguage -> done", "gui: SET_KEYBOARD_LANGUAGE ctrl:5.2 H", "gui: SET_KEYBOARD_LANGUAGE ctrl:5.2 E");
        }

        [Fact]
        public void CaretLineAnswersTopEndAndIndent()
        {
            // "one" plus its line break ends before offset 6, so caret 6 lies in the indented "
            // two": neither top nor end, and indented. After typing, the caret is at the end, on
            // "three", which has no indent.
            Run("user type ctrl:5.3 one \"  two\" three\nIsCaretAtTopOfTexBox 5 3\nIsCaretAtEndOfTexBox 5 3\nHasIndent 5 3\n" +
                "user caret ctrl:5.3 6\nIsCaretAtTopOfTexBox 5 3\nIsCaretAtEndOfTexBox 5 3\nHasIndent 5 3\nuser caret ctrl:5.3 0\nIsCaretAtTopOfTexBox 5 3\nuser type ctrl:5.1 \" 1\"\nHasIndent 5 1\n",
                "IsCaretAtTopOfTexBox -> false", "IsCaretAtEndOfTexBox -> true", "HasIndent -> false",
                "IsCaretAtTopOfTexBox -> false", "IsCaretAtEndOfTexBox -> false", "HasIndent -> true", "IsCaretAtTopOfTexBox -> true", "HasIndent -> false");
        }

        [Fact]
        public void TheClipboardHoldsWhatWasWrittenAndAllowsPaste()
        {
            // Paste is refused while the clipboard is empty; a write from the focused control
            // enables paste for that control.
            Run("IsPasteAllowed 5 1\nEvalClipRead\nSetFocus 5 1 0 0 Y\nEvalClipWrite 5 copied\nEvalClipRead\nIsPasteAllowed 5 1\n",
                "IsPasteAllowed -> false", "EvalClipRead -> null", "core: EnablePaste 1 5 1 true", "EvalClipWrite -> true",
                "EvalClipRead -> copied", "IsPasteAllowed -> true");
        }

        [Fact]
        public void TheWideOpensOnAnAlphaTextAndHandsItsTextBack()
        {
            // The numeric control 1 may not open a wide. The wide opens with control 2's null
            // display "?" and the U picture uppercases c. Closing hands abC back to the control,
            // and AutoWideModeCheck with 2 reopens it holding abC.
            Run("IsWideAllowed 5 1\nIsWideAllowed 5 2\nSetFocus 5 2 0 0 Y\nOnWide 5 Y\nOnWide 5 N\nuser type wide:5 ab\n" +
                "ProcessMaskEditorAction 5 2 1 c K 2 2 0\nOnWide 5 Y\nAutoWideModeCheck 5 2 2\nAutoWideModeCheck 5 2 1\n",
                "IsWideAllowed -> false", "IsWideAllowed -> true", "OnWide -> false", "gui: OPEN_WIDE wide:5 ctrl:5.2 ?", "OnWide -> true",
                "gui: SET_VALUE wide:5 0 abC", "gui: CLOSE_WIDE wide:5", "gui: SET_VALUE ctrl:5.2 0 abC", "OnWide -> true",
                "AutoWideModeCheck -> done", "gui: OPEN_WIDE wide:5 ctrl:5.2 abC", "AutoWideModeCheck -> done");
        }

        [Fact]
        public void ADraggedValueIsDroppedAtTheCaretOfAnotherControl()
        {
            // The first drop, before any drag data, fails. The error names the ninth script line:
            // the six prefix lines, two types, then that drop. The dragged 7 lands at control 2's
            // caret after AB.
            Run("user type ctrl:5.1 7\nuser type ctrl:5.2 AB\nuser drop ctrl:5.2\nDragSetData 5 1 0\nBeginDrag 5 1 0\nuser drop ctrl:5.2\nHandleDrop 5 2\n",
                "error: line 9: ArgumentException: nothing is dragged", "gui: BEGIN_DRAG ctrl:5.1 form:5 0 7",
                "core: AddAction 1 5 2 2 -1 0 false true NONE false", "gui: SET_VALUE ctrl:5.2 0 AB7", "HandleDrop -> done");
        }

        [Fact]
        public void EventsOnTheOpenWideReachTheEngineAsItsParentControls()
        {
            // Clicks, keys and internal events on the wide are reported against control 2, the
            // control that opened it.
            Run("SetFocus 5 2 0 0 Y\nOnWide 5 N\nuser click wide:5 3\nuser key wide:5 NOT_USED 65 a\nuser internal wide:5 59 LOW\n",
                "gui: OPEN_WIDE wide:5 ctrl:5.2 ?", "core: AddAction 1 5 2 3 -1 0 true true NONE false",
                "core: AddKeyboardEvent 1 NOT_USED 65 true a \"\" 0 0 0", "core: AddAction 1 5 2 59 0 0 true true false");
        }
    }
}
