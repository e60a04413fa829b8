/*
 * Shows, read only, the payment order lines of one batch series taken from the parent form. The
 * constructor reads the series from a CALLAZA_FZPP or CALLAZA_FZPPLN parent and loads SQL select
 * 1. The load event then puts the series in the title and fills matrix CALLAZA_MPLN from that
 * select.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base.Form;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Moduly: CALLAZA_FDPPLN – riadky dávky platobných príkazov (séria z CALLAZA_FZPP alebo CALLAZA_FZPPLN), len na prezeranie
    /// </summary>
    public class CALLAZA_FDPPLN : CALLAZA_Form
    {
        private string callaza_i_sSeries = "";
        private string callaza_i_sSelectMatrix = "";

        public CALLAZA_FDPPLN(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Any other parent type leaves the series empty, so long.Parse throws at load and the
            // error is shown in a message box.
            switch (callaza_a_ParentObject.GetType().FullName)
            {
                case "CALLAZA.BANKA.CALLAZA_FZPP": callaza_i_sSeries = ((CALLAZA_FZPP)callaza_a_ParentObject).CALLAZA_p_Series; break;
                case "CALLAZA.BANKA.CALLAZA_FZPPLN": callaza_i_sSeries = ((CALLAZA_FZPPLN)callaza_a_ParentObject).CALLAZA_p_Ser; break;
            }
            callaza_i_sSelectMatrix = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                // Parsing and printing the number again drops padding and leading zeros, so "
                // 00042" becomes "42". That text goes into the title and replaces
                // callaza_parameter in the select.
                string l_sSeries = long.Parse(callaza_i_sSeries.Trim()).ToString();
                CALLAZA_p_SboForm.Title = CALLAZA_p_SboForm.Title + " " + l_sSeries;
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MPLN", callaza_i_sSelectMatrix.Replace("callaza_parameter", l_sSeries));
                CALLAZA_m_ModeOk();
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            base.CALLAZA_m_FormLoadEvent();
        }
    }
}
