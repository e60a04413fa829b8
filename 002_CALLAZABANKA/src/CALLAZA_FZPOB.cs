/*
 * Lets the user tick branches for the parent CALLAZA_FVPLN through the shared table
 * CALLAZA_p_FParamsFZPOB. Load fills matrix CALLAZA_MZPOB from the SELECT query and ticks each row
 * whose Kod is already a key in DATA. The OK button rebuilds DATA from the ticked rows and closes
 * the form. The close handler sets the parent's CALLAZA_p_ActiveFZPOB on every close.
 */
using System;
using System.Collections;
using SAPbouiCOM;
using CALLAZA.Base.Form;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Moduly: CALLAZA_FZPOB – výber pobočiek pre CALLAZA_FVPLN (CALLAZA_p_FParamsFZPOB: DATA, SELECT)
    /// </summary>
    public class CALLAZA_FZPOB : CALLAZA_Form
    {
        private CALLAZA_FVPLN callaza_i_clsFVPLN;

        public CALLAZA_FZPOB(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsFVPLN = (CALLAZA_FVPLN)callaza_a_ParentObject;
        }

        #region BASE EVENTS

        protected override void CALLAZA_m_FormLoadEvent()
        {
            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                // Pobočky zo SELECT, zaškrtnuté tie, ktoré už sú v DATA
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MZPOB", callaza_i_clsFVPLN.CALLAZA_p_FParamsFZPOB["SELECT"].ToString());
                Hashtable l_htData = (Hashtable)callaza_i_clsFVPLN.CALLAZA_p_FParamsFZPOB["DATA"];
                CALLAZA_Matrix l_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MZPOB"];
                // Rows run from 1 to RowCount. Only rows whose Kod is a key in DATA get "Y" in
                // Col0, and all other rows are left as loaded.
                for (int i = 1; i <= l_clsMatrix.CALLAZA_p_SboMatrix.RowCount; i++)
                {
                    if (l_htData.ContainsKey(l_clsMatrix.CALLAZA_m_GetCellValue("Kod", i))) l_clsMatrix.CALLAZA_m_SetCellValue("Col0", i, "Y");
                }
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
                if (pVal.ItemUID == "1")
                {
                    // DATA je tá istá inštancia ako v CALLAZA_FVPLN: len vyprázdniť a naplniť, nie nahradiť
                    Hashtable l_htData = (Hashtable)callaza_i_clsFVPLN.CALLAZA_p_FParamsFZPOB["DATA"];
                    CALLAZA_Matrix l_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MZPOB"];
                    // After Clear, DATA holds only the ticked rows, stored as Kod mapped to Popis.
                    // If nothing is ticked, DATA ends up empty.
                    l_htData.Clear();
                    for (int i = 1; i <= l_clsMatrix.CALLAZA_p_SboMatrix.RowCount; i++)
                    {
                        if (l_clsMatrix.CALLAZA_m_GetCellValue("Col0", i) == "Y") l_htData[l_clsMatrix.CALLAZA_m_GetCellValue("Kod", i)] = l_clsMatrix.CALLAZA_m_GetCellValue("Popis", i);
                    }
                    // No flag is set here. The close handler sets CALLAZA_p_ActiveFZPOB for this
                    // and every other way of closing.
                    CALLAZA_p_SboForm.Close();
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Aj pri zrušení: CALLAZA_FVPLN potom podľa DATA nastaví CALLAZA_HPob a CALLAZA_EPob (prázdny výber vypne filter pobočiek)
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // On cancel DATA is not cleared, so the parent finds the same selection it had before
            // this form opened.
            callaza_i_clsFVPLN.CALLAZA_p_ActiveFZPOB = true;
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion
    }
}
