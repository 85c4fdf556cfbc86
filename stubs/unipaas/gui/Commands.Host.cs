// Stand-in for the maker's GUI commands for host services (Commands): the UDP call on the GUI thread (handed
// back to the engine through Events), the file dialog, native windows, the print preview and the print dialog.
// Renderer and printer are not rebuilt: each request is recorded as a gui: line and the window handles they
// give out come back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas.gui
{
    public static partial class Commands
    {
        private static int _lastWindowHandle;
        // open print preview windows, the active one last
        private static readonly List<IntPtr> _printPreviews = new List<IntPtr>();

        public static int invokeUDP(double contextID)
        {
            Invoke("INVOKE_UDP", contextID);
            return Events.InvokeUDP(contextID);
        }

        /// <summary>answered by `user answer FILE…` (names in initialDir; no name: fileName; with multiSelect the
        /// files joined by '|'); cancelled: empty. With checkExist a missing file is refused and the next answer taken</summary>
        public static string fileOpenDialogBox(string caption, string initialDir, string fileName, string filterString, bool checkExist, bool multiSelect)
        {
            Invoke("FILE_OPEN_DIALOG", caption, initialDir, fileName, filterString, checkExist, multiSelect);
            for (string[] answer = GuiUser.NextAnswer(); answer != null; answer = GuiUser.NextAnswer())
            {
                string[] names = answer.Length == 0 ? new[] { fileName } : multiSelect ? answer : answer.Take(1).ToArray();
                string[] files = names.Select(name => Path.Combine(initialDir ?? "", name)).ToArray();
                if (!checkExist || files.All(File.Exists))
                    return string.Join("|", files);
            }
            return "";
        }

        public static IntPtr CreateGuiWindow(uint exStyle, string className, string windowName, uint style, int x, int y, int width, int height, IntPtr hwndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lParam)
        {
            var hWnd = new IntPtr(++_lastWindowHandle);
            Invoke("CREATE_GUI_WINDOW", hWnd, exStyle, className, windowName, style, x, y, width, height, hwndParent, hMenu, hInstance, lParam);
            return hWnd;
        }

        public static void DestroyGuiWindow(IntPtr hWnd) { Invoke("DESTROY_GUI_WINDOW", hWnd); }
        public static void CreateRichWindow(long contextID, IntPtr ctrlPtr, IntPtr prmPtr, uint style, uint dwExStyle) { Invoke("CREATE_RICH_WINDOW", contextID, ctrlPtr, prmPtr, style, dwExStyle); }

        /// <summary>opens a print preview window over the caller form; it becomes the active preview</summary>
        public static void printPreviewStart(long contextID, IntPtr ioPtr, int copies, bool enablePDlg, MgFormBase callerForm)
        {
            var hWnd = new IntPtr(++_lastWindowHandle);
            _printPreviews.Add(hWnd);
            Invoke("PRINT_PREVIEW_START", hWnd, contextID, ioPtr, copies, enablePDlg, callerForm);
        }

        public static void printPreviewSetCursor(IntPtr prnPrevData) { Invoke("PRINT_PREVIEW_SET_CURSOR", prnPrevData); }
        public static void printPreviewUpdate(IntPtr prnPrevData) { Invoke("PRINT_PREVIEW_UPDATE", prnPrevData); }

        public static void printPreviewShow(IntPtr hWnd)
        {
            PrintPreviewFocusManager.GetInstance().ShouldPrintPreviewBeFocused = true;
            Invoke("PRINT_PREVIEW_SHOW", hWnd);
        }

        public static IntPtr printPreviewGetActiveForm() { return _printPreviews.Count > 0 ? _printPreviews[_printPreviews.Count - 1] : IntPtr.Zero; }

        public static void printPreviewClose(IntPtr printPreviewData, IntPtr hWnd)
        {
            _printPreviews.Remove(hWnd);
            PrintPreviewFocusManager.GetInstance().ShouldPrintPreviewBeFocused = _printPreviews.Count > 0;
            Invoke("PRINT_PREVIEW_CLOSE", printPreviewData, hWnd);
        }

        /// <summary>the printer's dialog: 1 when answered by a `user answer` line, 0 when cancelled</summary>
        public static int showPrintDialog(IntPtr gpd)
        {
            Invoke("PRINT_DIALOG", gpd);
            return GuiUser.NextAnswer() != null ? 1 : 0;
        }
    }
}
