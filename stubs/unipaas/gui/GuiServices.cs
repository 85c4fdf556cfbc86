// Stand-in for the maker's GUI services (namespace com.torrimex.unipaas.gui): the fonts and colours tables.

namespace com.torrimex.unipaas.gui
{
    public class FontsTable
    {
        public void FillFrom(byte[] content) { }
    }

    public class ColorsTable
    {
        public void FillFrom(byte[] content) { }
    }
}
