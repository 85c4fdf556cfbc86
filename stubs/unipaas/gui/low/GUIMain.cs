// Stand-in for the maker's GUI main object (com.torrimex.unipaas.gui.low.GUIMain): keeps the start options it is given.
namespace com.torrimex.unipaas.gui.low
{
    public class GUIMain
    {
        private static readonly GUIMain _instance = new GUIMain();

        public bool ExtendedKeyboardBuffering { get; private set; }
        public bool SpecialEditOwnerDrawBorder { get; private set; }

        public static GUIMain getInstance() { return _instance; }

        public void AllowExtendedKeyboardBuffering()
        {
            ExtendedKeyboardBuffering = true;
            System.Console.WriteLine("gui: GUIMain AllowExtendedKeyboardBuffering");
        }

        public void SetSpecialEditOwnerDrawBorder()
        {
            SpecialEditOwnerDrawBorder = true;
            System.Console.WriteLine("gui: GUIMain SetSpecialEditOwnerDrawBorder");
        }
    }
}
