/*
 * Tests the framework's form handling on the bank settings form. xUnit makes a new class instance
 * per test, so each test gets its own client and company copy, opens the form from its menu and
 * compares printed output with the table behind it.
 */
using Xunit;

namespace CALLAZA.Tests
{
    /// <summary>The framework's forms through the bank settings form opened from its menu.</summary>
    public class FormTests
    {
        private readonly CALLAZA_Client callaza_i_client = new CALLAZA_Client();

        /// <summary>
        /// Value gives "" when the settings table has no row.
        /// </summary>
        private string Bank(string callaza_a_sColumn)
        {
            return callaza_i_client.Value("SELECT \"" + callaza_a_sColumn + "\" FROM \"@WELRILIO_BNAS\"");
        }

        [Fact]
        public void BankSettings_EstablishTheirRowOnOpening_AndDropItWhenClosedUnsaved()
        {
            // With the table emptied, opening the form must insert row 00000001, and closing
            // unsaved must delete it.
            callaza_i_client.Do("sql DELETE FROM \"@WELRILIO_BNAS\"");
            Assert.Contains("CALLAZA_ECode = 00000001", callaza_i_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS", "show"));
            Assert.Equal("1", callaza_i_client.Value("SELECT COUNT(*) FROM \"@WELRILIO_BNAS\""));
            callaza_i_client.Do("close");
            Assert.Equal("0", callaza_i_client.Value("SELECT COUNT(*) FROM \"@WELRILIO_BNAS\""));
        }

        [Fact]
        public void AfterActionHandler_SeesTheValueTheClientHasJustSet()
        {
            callaza_i_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS");
            // CALLAZA_HTAS then CALLAZA_HTAKOP ticks the latter; pressing CALLAZA_HTAS again
            // clears and disables it.
            Assert.Contains("CALLAZA_HTAKOP = Y", callaza_i_client.Do("press CALLAZA_HTAS", "press CALLAZA_HTAKOP", "show"));
            Assert.Contains("CALLAZA_HTAKOP = N (disabled)", callaza_i_client.Do("press CALLAZA_HTAS", "show"));
        }

        [Fact]
        public void ValidationThatRefusesAValue_StopsTheSave()
        {
            callaza_i_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS");
            // Last advice number 5 below first 10: the save is refused, the form stays in update
            // mode, nothing is stored.
            string l_sOut = callaza_i_client.Do("set CALLAZA_EAVI1 10", "set CALLAZA_EAVI2 5", "press 1", "show");
            Assert.Contains("MSG: Advice numbers: the last number must not be lower than the first.", l_sOut);
            Assert.Contains("mode=fm_UPDATE_MODE", l_sOut);
            Assert.Equal("0", Bank("U_WELRILIO_AVI1"));
            Assert.Contains("MSG: Only the XML characters", callaza_i_client.Do("set CALLAZA_ENZXML abc"));
            Assert.DoesNotContain("MSG:", callaza_i_client.Do("set CALLAZA_ENZXML &<"));
        }
    }
}
