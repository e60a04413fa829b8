using System.Linq;
using CALLAZA.Base.Form;
using Xunit;

namespace CALLAZA.Tests
{
    /// <summary>The framework's forms (issue 6) through the given settings forms opened from their menus.</summary>
    public class FormTests
    {
        private readonly CALLAZA_Client callaza_i_client = new CALLAZA_Client();

        private string Bank(string callaza_a_sColumn)
        {
            return callaza_i_client.Value("SELECT \"" + callaza_a_sColumn + "\" FROM \"@WELRILIO_BNAS\"");
        }

        [Fact]
        public void BankSettings_EstablishTheirRowOnOpening_AndDropItWhenClosedUnsaved()
        {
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
            Assert.Contains("CALLAZA_HTAKOP = Y", callaza_i_client.Do("press CALLAZA_HTAS", "press CALLAZA_HTAKOP", "show"));
            Assert.Contains("CALLAZA_HTAKOP = N (disabled)", callaza_i_client.Do("press CALLAZA_HTAS", "show"));
        }

        [Fact]
        public void ValidationThatRefusesAValue_StopsTheSave()
        {
            callaza_i_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS");
            string l_sOut = callaza_i_client.Do("set CALLAZA_EAVI1 10", "set CALLAZA_EAVI2 5", "press 1", "show");
            Assert.Contains("MSG: Advice numbers: the last number must not be lower than the first.", l_sOut);
            Assert.Contains("mode=fm_UPDATE_MODE", l_sOut);
            Assert.Equal("0", Bank("U_WELRILIO_AVI1"));
            Assert.Contains("MSG: Only the XML characters", callaza_i_client.Do("set CALLAZA_ENZXML abc"));
            Assert.DoesNotContain("MSG:", callaza_i_client.Do("set CALLAZA_ENZXML &<"));
        }

        [Fact]
        public void EmptyMandatoryField_RefusesTheSaveWithTheFrameworkMessage()
        {
            callaza_i_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS");
            CALLAZA.BANKA.CALLAZA_AddOn l_clsBank = (CALLAZA.BANKA.CALLAZA_AddOn)callaza_i_client.MainAddOn.CALLAZA_p_Segments["KB"][0].CALLAZA_p_Class;
            CALLAZA_Form l_clsForm = l_clsBank.CALLAZA_p_FormsCollection.Values.Cast<CALLAZA_Form>().Single(f => f.CALLAZA_p_FormName == "CALLAZA_FDNAS");
            l_clsForm.CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_MandatoryErrMsg = "Days added to due date:";
            string l_sOut = callaza_i_client.Do("set CALLAZA_EZDS", "set CALLAZA_EAVI 7", "press 1", "show");
            Assert.Contains("MSG: Fill in: Days added to due date:", l_sOut);
            Assert.Contains("mode=fm_UPDATE_MODE", l_sOut);
            Assert.Equal("0", Bank("U_WELRILIO_AVI"));
            Assert.DoesNotContain("MSG:", callaza_i_client.Do("set CALLAZA_EZDS 3", "press 1"));
            Assert.Equal("7", Bank("U_WELRILIO_AVI"));
        }

        [Fact]
        public void SavedSettings_AreReadBackFromTheDatabase_AndShownAfterARestart()
        {
            string l_sOut = callaza_i_client.Do("menu CALLAZA_QM_CALLAZA_FDNASX", "set CALLAZA_ESUPE help@x.example", "press 1", "show");
            Assert.Contains("mode=fm_OK_MODE", l_sOut);
            Assert.Equal("help@x.example", callaza_i_client.Value("SELECT \"U_CALLAZA_SUPE\" FROM \"@CALLAZA_ABNAS\""));
            Assert.Equal("https://www.callaza.example/support", callaza_i_client.Value("SELECT \"U_CALLAZA_SUPW\" FROM \"@CALLAZA_ABNAS\""));
            callaza_i_client.Restart();
            Assert.Contains("CALLAZA_ESUPE = help@x.example", callaza_i_client.Do("menu CALLAZA_QM_CALLAZA_FDNASX", "show"));
        }
    }
}
