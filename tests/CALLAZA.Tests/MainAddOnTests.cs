using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace CALLAZA.Tests
{
    /// <summary>Jobs of the main add-on: upgrade (Q2), segments (Q3), modules (Q4), main settings (Q5), client forms (Q6).</summary>
    public class MainAddOnTests
    {
        [Fact]
        public void Q2_UpgradeBuildsTheStructureOfBothAddOnsAndAsksForARestart()
        {
            // A company without the structure, so the upgrade builds everything from nothing.
            CALLAZA_Client l_client = new CALLAZA_Client(false);
            string l_sLog = l_client.Upgrade();
            // Expected: version 1.0.0 for QM, segment KB stored but inactive, the segment's user
            // fields, procedure, seed rows and user object created.
            Assert.Equal("1", l_client.Value("SELECT COUNT(*) FROM \"@CALLAZA_AVERXX\" WHERE U_CALLAZA_ACODE = 'QM' AND U_CALLAZA_VAD = '1.0.0'"));
            Assert.Equal("N", l_client.Value("SELECT U_CALLAZA_SGACT FROM \"@CALLAZA_ASEGMXX\" WHERE U_CALLAZA_SGCODE = 'KB'"));
            Assert.Equal("1", l_client.Value("SELECT COUNT(*) FROM CUFD WHERE TableID = '@WELRILIO_BNAS' AND AliasID = 'WELRILIO_OUT'"));
            Assert.Equal("1", l_client.Value("SELECT COUNT(*) FROM CUFD WHERE TableID = 'OPYM' AND AliasID = 'WELRILIO_STR'"));
            Assert.Equal("1", l_client.Value("SELECT COUNT(*) FROM CALLAZA_SP_CATALOG WHERE name = 'sp_WELRILIO_KB_GetNextFile'"));
            Assert.NotEqual("0", l_client.Value("SELECT COUNT(*) FROM \"@WELRILIO_BSTR\""));
            Assert.NotEqual("0", l_client.Value("SELECT COUNT(*) FROM OUPT"));
            Assert.Equal("1", l_client.Value("SELECT COUNT(*) FROM OUDO WHERE Code = 'WELRILIO_BPPL'"));
            Assert.Contains("@WELRILIO_BNAS", File.ReadAllText(l_sLog));
            // Closing the generator asks for a restart; after it no form is open, so the generator
            // no longer appears at start.
            Assert.Contains("Restart the client", l_client.Do("close"));
            l_client.Restart();
            Assert.Contains("ERROR: no active form", l_client.Do("show"));
        }

        [Fact]
        public void Q2_AFieldOfAnUnknownTypeStopsTheUpgradeWithTheGeneratorsMessage()
        {
            // The bank segment's definition file beside the test assembly is rewritten with field
            // type X and restored in finally, because later clients read the same file.
            string l_sDef = Path.Combine(Path.GetDirectoryName(typeof(CALLAZA.BANKA.CALLAZA_AddOn).Assembly.Location), "res", "CALLAZA.BANKA", "Def", "Company.xml");
            string l_sGood = File.ReadAllText(l_sDef);
            try
            {
                File.WriteAllText(l_sDef, l_sGood.Replace("name=\"WELRILIO_OUT\" description=\"Reports folder\" type=\"A\"", "name=\"WELRILIO_OUT\" description=\"Reports folder\" type=\"X\""));
                CALLAZA_Client l_client = new CALLAZA_Client(false);
                // The log must carry the generator's error and no segment row may be written.
                Assert.Contains("ERROR", File.ReadAllText(l_client.Upgrade()));
                Assert.Equal("", l_client.Value("SELECT U_CALLAZA_SGCODE FROM \"@CALLAZA_ASEGMXX\""));
            }
            finally
            {
                File.WriteAllText(l_sDef, l_sGood);
            }
        }

        [Fact]
        public void Q3_DeactivatedSegmentLosesItsMenusAndGetsThemBack()
        {
            CALLAZA_Client l_client = new CALLAZA_Client();
            // Turning the segment off removes its settings menu; turning it on adds it back.
            Assert.True(l_client.App.Menus.Exists("WELRILIO_KB_CALLAZA_FDNAS"));
            l_client.SetSegment(false);
            Assert.False(l_client.App.Menus.Exists("WELRILIO_KB_CALLAZA_FDNAS"));
            l_client.SetSegment(true);
            Assert.True(l_client.App.Menus.Exists("WELRILIO_KB_CALLAZA_FDNAS"));
            // The trailing space keeps the longer type CALLAZA_FDNASX from matching.
            Assert.Contains("type=CALLAZA_FDNAS ", l_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS", "show"));
        }

        [Fact]
        public void Q4_ModuleOfTheSegmentIsSwitchedOffAndOn()
        {
            CALLAZA_Client l_client = new CALLAZA_Client();
            Assert.True(l_client.App.Menus.Exists("WELRILIO_KB_CALLAZA_m_LoadBankAccounts"));
            // SetModule returns the generator's shown output, which names its form type; switching
            // OBU off removes the load menu.
            Assert.Contains("type=CALLAZA_DBGENERXM", l_client.SetModule("OBU", false));
            Assert.False(l_client.App.Menus.Exists("WELRILIO_KB_CALLAZA_m_LoadBankAccounts"));
            l_client.SetModule("OBU", true);
            Assert.True(l_client.App.Menus.Exists("WELRILIO_KB_CALLAZA_m_LoadBankAccounts"));
        }

        [Fact]
        public void Q5_MainSettingsAreSavedShownAfterARestartAndAnEmptyMandatoryFieldIsRefused()
        {
            CALLAZA_Client l_client = new CALLAZA_Client();
            l_client.Do("menu CALLAZA_QM_CALLAZA_FDNASX", "set CALLAZA_ESUPE help@firm.sk", "press 1");
            Assert.Equal("help@firm.sk", l_client.Value("SELECT U_CALLAZA_SUPE FROM \"@CALLAZA_ABNAS\""));
            // The web address, not typed here, is expected to be filled with its default on save.
            Assert.Equal("https://www.callaza.example/support", l_client.Value("SELECT U_CALLAZA_SUPW FROM \"@CALLAZA_ABNAS\""));
            // Clearing the mandatory e-mail makes the save fail with -5002, and the stored value
            // stays.
            Assert.Contains("MSG: -5002 Field 'Support e-mail'", l_client.Do("set CALLAZA_ESUPE", "press 1"));
            Assert.Equal("help@firm.sk", l_client.Value("SELECT U_CALLAZA_SUPE FROM \"@CALLAZA_ABNAS\""));
            // The CALLAZA_NSUPW button must print some message.
            Assert.Contains("MSG: ", l_client.Do("press CALLAZA_NSUPW"));
            l_client.Restart();
            Assert.Contains("CALLAZA_ESUPE = help@firm.sk", l_client.Do("menu CALLAZA_QM_CALLAZA_FDNASX", "show"));
        }

        [Fact]
        public void Q6_RecordNavigationOnAClientFormSuspendsTheSegmentsMenusForFiveSeconds()
        {
            CALLAZA_Client l_client = new CALLAZA_Client();
            // After menu 1288 the segment's menu opens no form; after 5.5 seconds, half a second
            // past the five-second pause, it opens the settings form again.
            l_client.Do("menu 1288");
            Assert.Contains("ERROR: no active form", l_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS", "show"));
            Thread.Sleep(5500);
            Assert.Contains("type=CALLAZA_FDNAS ", l_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS", "show"));
        }
    }
}
