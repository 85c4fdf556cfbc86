/*
 * Checks how the application starts and how it handles script errors. The first test shows that
 * settings given with set before any handler are sent to the gui in a fixed order, before the
 * script's first handler answers. The other two show that a missing script file is logged as the
 * only output line, and that a bad line is reported with its line number while the script carries
 * on.
 */
using System.Linq;
using Xunit;

namespace com.torrimex.rte.tests
{
    public class StartTests
    {
        [Fact]
        public void StartSendsTheGuiSettingsOfTheEngineAndEndsByItself()
        {
            // Language H is sent as 72, the character code of 'H', and TooltipTimeout 2500 is
            // passed through unchanged.
            string[] output = App.Run("set AccessTest Y\nset SpecialTextSizeFactoring Y\nset SpecialFlatEditOnClassicTheme Y\n" +
                                      "set SpecialSwipeFlickeringRemoval Y\nset Language H\nset TooltipTimeout 2500\n" +
                                      "set SpecialKeyboardBuffering 69\nset SpecialEditOwnerDrawBorder 1\nIsGuiThread\n");
            Assert.Equal(new[]
            {
                "gui: GUIMain AllowExtendedKeyboardBuffering",
                "gui: GUIMain SetSpecialEditOwnerDrawBorder",
                "gui: ADD_ACCESS_KEYS_TO_COMPONENTS null 0 true",
                "gui: TEXT_SIZE_FACTORING null 0 true",
                "gui: SET_FLAT_EDIT_ON_CLASSIC_THEME null 0 true",
                "gui: SPECIAL_user_env_all_paint null 0 true",
                "gui: SET_LANGUAGE null 0 72",
                "gui: SET_TOOLTIP_TIMEOUT null 2500",
                "IsGuiThread -> false"
            }, output);
        }

        [Fact]
        public void AMissingScriptIsLoggedAndNothingRuns()
        {
            string[] output = App.RunScript("missing.txt", System.IO.Path.GetTempPath());
            Assert.Single(output);
            Assert.StartsWith("log: error: cannot read the application script 'missing.txt'", output[0]);
        }

        [Fact]
        public void AnUnknownHandlerOrABadWordIsAnErrorAndTheScriptGoesOn()
        {
            string[] output = App.Run("Bogus 1\nIsVisible 1 x\nIsGuiThread\n");
            Assert.Equal("error: line 1: ArgumentException: unknown handler Bogus", output[0]);
            Assert.StartsWith("error: line 2: ArgumentException: word 'x' is not a Int32 for ditIdx", output[1]);
            Assert.Equal("IsGuiThread -> false", output[2]);
        }
    }
}
