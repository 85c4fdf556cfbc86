// Stand-in for the maker's library entry point, its help part: the help viewer is a plain stand-in that
// records what it is asked to show.
using System.IO;
using com.torrimex.unipaas.gui;

namespace com.torrimex.unipaas
{
    public static partial class Manager
    {
        /// <summary>shows the help file at the key; a missing help file fails</summary>
        public static void ShowWindowHelp(string filePath, HelpCommand helpCmd, string helpKey)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException("no help file " + filePath);
            Commands.Invoke("SHOW_HELP", filePath, helpCmd, helpKey);
        }
    }
}
