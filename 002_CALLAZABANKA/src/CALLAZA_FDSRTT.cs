/*
 * Lists the saved sorts of the parent CALLAZA_FDPLN form and lets the user mark one as the default
 * or delete it. Load and each button press refill matrix CALLAZA_MSort through m_SortTableBrowse
 * for the parent's form name. A flag records whether any action succeeded. The close handler
 * reports either a change or a cancel to the parent and clears its activation flag.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Moduly: CALLAZA_FDSRTT – uložené triedenia formulára CALLAZA_FDPLN: predvolené, zmazanie
    /// </summary>
    public class CALLAZA_FDSRTT : CALLAZA_Form
    {
        private CALLAZA_FDPLN callaza_i_clsFDPLN;
        private bool callaza_i_bChanged = false;

        public CALLAZA_FDSRTT(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsFDPLN = (CALLAZA_FDPLN)callaza_a_ParentObject;
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                CALLAZA_p_Bussiness.m_SortTableBrowse(CALLAZA_p_SboForm, callaza_i_clsFDPLN.CALLAZA_p_FormName);
                CALLAZA_m_ModeOk();
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (pVal.ItemUID == "CALLAZA_BDflt" || pVal.ItemUID == "CALLAZA_BDel")
                {
                    string l_sErrMsg = "";
                    // GetNextSelectedRow from 0 returns the first selected row in row order.
                    // Matrix rows start at 1, so any value below 1 means nothing is selected.
                    int l_iRow = CALLAZA_p_Matrixes["CALLAZA_MSort"].CALLAZA_p_SboMatrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
                    if (l_iRow < 1)
                    {
                        l_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_01");
                    }
                    else
                    {
                        string l_sCode = CALLAZA_p_Matrixes["CALLAZA_MSort"].CALLAZA_m_GetCellValue("Code", l_iRow);
                        // Both calls return success and pass an error text out through l_sErrMsg,
                        // which is shown below when it is not empty.
                        bool l_bOk = pVal.ItemUID == "CALLAZA_BDflt" ? CALLAZA_p_Bussiness.m_SortTableSetDflt(callaza_i_clsFDPLN.CALLAZA_p_FormName, l_sCode, out l_sErrMsg)
                                                                     : CALLAZA_p_Bussiness.m_SortTableDelete(l_sCode, out l_sErrMsg);
                        // The OR keeps one successful action recorded even if a later one fails.
                        callaza_i_bChanged = callaza_i_bChanged || l_bOk;
                        // The list is refreshed after both success and failure, so it shows the
                        // current default flag and any deletions.
                        CALLAZA_p_Bussiness.m_SortTableBrowse(CALLAZA_p_SboForm, callaza_i_clsFDPLN.CALLAZA_p_FormName);
                    }
                    if (l_sErrMsg != "") CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The parent gets exactly one of the two outcomes: selected if any set-default or
            // delete succeeded, otherwise canceled.
            if (callaza_i_bChanged) callaza_i_clsFDPLN.CALLAZA_p_SelectedSRTT = true;
            else callaza_i_clsFDPLN.CALLAZA_p_CanceledSRTT = true;
            callaza_i_clsFDPLN.CALLAZA_p_ActivatedSRTT = false;
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
    }
}
