// Stand-in for the maker's GUI services (namespace com.torrimex.unipaas.gui): the text mask editor and the
// fonts and colours tables.
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas.gui
{
    public class TextMaskEditor
    {
        public int PostChar(MgControlBase ctrl, string chr) { return 0; }
        public int ProcessAction(MgControlBase ctrl, int actionCode, string chr, int selectStart, int selectEnd, ImeParam imeParam) { return 0; }
        public int ProcessAction(MgControlBase ctrl, int actionCode, string chr, ImeParam imeParam) { return 0; }
    }

    public class FontsTable
    {
        public void FillFrom(byte[] content) { }
    }

    public class ColorsTable
    {
        public void FillFrom(byte[] content) { }
    }
}
