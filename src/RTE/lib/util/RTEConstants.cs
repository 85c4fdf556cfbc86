/*
 * Holds SB_USERNAME_PANE_LAYER (1) and SB_USERNAME_PANE_WIDTH (150) as compile-time constants.
 */
namespace com.torrimex.rte.util
{
    class RTEConstants
    {
        internal const int SB_USERNAME_PANE_LAYER = 1;
        internal const int SB_USERNAME_PANE_WIDTH = 150;
    }
}
