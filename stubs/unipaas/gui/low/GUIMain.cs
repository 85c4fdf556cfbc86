// Stand-in for the maker's GUI main object (com.torrimex.unipaas.gui.low.GUIMain): takes the start options it is given.
namespace com.torrimex.unipaas.gui.low
{
    public class GUIMain
    {
        private static readonly GUIMain _instance = new GUIMain();

        public static GUIMain getInstance() { return _instance; }

        public void AllowExtendedKeyboardBuffering()
        {
            System.Console.WriteLine("gui: GUIMain AllowExtendedKeyboardBuffering");
        }

        public void SetSpecialEditOwnerDrawBorder()
        {
            System.Console.WriteLine("gui: GUIMain SetSpecialEditOwnerDrawBorder");
        }
    }
}
