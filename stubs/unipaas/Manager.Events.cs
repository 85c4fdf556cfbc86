// Stand-in for the maker's library entry point (com.torrimex.unipaas.Manager), its part for the engine's
// environment: the fonts and colours tables the engine fills.
using com.torrimex.unipaas.gui;

namespace com.torrimex.unipaas
{
    public static partial class Manager
    {
        private static readonly FontsTable _fontsTable = new FontsTable();
        private static readonly ColorsTable _colorsTable = new ColorsTable();

        public static FontsTable GetFontsTable() { return _fontsTable; }
        public static ColorsTable GetColorsTable() { return _colorsTable; }
    }
}
