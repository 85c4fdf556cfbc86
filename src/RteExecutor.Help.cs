/*
 * Opens Windows help on a file, either with a numeric help command and key or with a context
 * index.
 */
using System;
using com.torrimex.unipaas.gui;

namespace com.torrimex.rte {
    partial class RteExecutor {
        private void ShowHelp(String filePath, Int32 helpCmd, String helpKey) {
            ShowWindowsHelp(filePath, (HelpCommand)helpCmd, helpKey);
        }

        private void ShowHelpByHelpIndex(String filePath, Int32 helpIndex) {
            // The context index goes as its decimal text.
            ShowWindowsHelp(filePath, HelpCommand.CONTEXT, helpIndex.ToString());
        }
    }
}
