/*
 * Checks start-up twice: a client made with false opens the generator form with BANKA in
 * CALLAZA_ES1N, and a default client has no active form but opens one form from each add-on's
 * menu.
 */
using Xunit;

namespace CALLAZA.Tests
{
    public class StartTests
    {
        [Fact]
        public void Q1_FreshCompanyOpensTheGeneratorInUpgradeMode()
        {
            CALLAZA_Client l_client = new CALLAZA_Client(false);
            string l_sShow = l_client.Do("show");
            Assert.Contains("type=CALLAZA_DBGENERX", l_sShow);
            Assert.Contains("CALLAZA_ES1N = BANKA", l_sShow);
        }

        [Fact]
        public void Q1_UpgradedCompanyStartsWithTheMenusOfBothAddOns()
        {
            CALLAZA_Client l_client = new CALLAZA_Client();
            Assert.Contains("ERROR: no active form", l_client.Do("show"));
            Assert.Contains("type=CALLAZA_FDNASX", l_client.Do("menu CALLAZA_QM_CALLAZA_FDNASX", "show"));
            // The space after FDNAS keeps a FDNASX form from matching.
            Assert.Contains("type=CALLAZA_FDNAS ", l_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS", "show"));
        }
    }
}
