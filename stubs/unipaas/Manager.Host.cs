// Stand-in for the maker's library entry point (Manager), host settings: the process's DPI awareness,
// recorded as a gui: line.
using com.torrimex.unipaas.gui;

namespace com.torrimex.unipaas
{
    public static partial class Manager
    {
        public static void SetProcessDPIAwareness() { Commands.Invoke("SET_PROCESS_DPI_AWARE"); }
    }
}
