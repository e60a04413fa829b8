/*
 * Edits the name and default flag of a saved sort for the parent CALLAZA_FDPLN form, using the
 * parent's CALLAZA_p_ParamGET string. The constructor splits that string on semicolons, and the
 * load event shows the name, sort text and default flag from the array. The OK press writes the
 * edited name and flag back into the same array, rejoins it into CALLAZA_p_ParamGET and raises
 * CALLAZA_p_SelectedGET. The close handler reports a cancel unless that OK path ran, and it always
 * clears CALLAZA_p_ActivatedGET.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Moduly: CALLAZA_FDGET – názov a predvolenosť ukladaného triedenia pre CALLAZA_FDPLN
    /// (CALLAZA_p_ParamGET "názov;triedenie;popis;predvolené;kód;nahradiť;UID CALLAZA_FD996")
    /// </summary>
    public class CALLAZA_FDGET : CALLAZA_Form
    {
        private CALLAZA_FDPLN callaza_i_clsFDPLN;
        /// <summary>
        /// The indexes used here are 0 for the name, 2 for the sort, 3 for the default flag and 6
        /// for the UID of the CALLAZA_FD996 form. The array is rewritten in place and joined back,
        /// so its field count must stay the same.
        /// </summary>
        private string[] callaza_i_asParams;
        private bool callaza_i_bSelected = false;

        public CALLAZA_FDGET(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsFDPLN = (CALLAZA_FDPLN)callaza_a_ParentObject;
            callaza_i_asParams = callaza_i_clsFDPLN.CALLAZA_p_ParamGET.Split(';');
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                // An empty stored name falls back to the sort text, cut to 50 characters just as
                // on save.
                string l_sName = callaza_i_asParams[0] != "" ? callaza_i_asParams[0] : callaza_i_asParams[2];
                CALLAZA_p_Items["CALLAZA_EName"].CALLAZA_p_ValueConverted = l_sName.Length > 50 ? l_sName.Substring(0, 50) : l_sName;
                CALLAZA_p_Items["CALLAZA_ESort"].CALLAZA_p_ValueConverted = callaza_i_asParams[2];
                CALLAZA_p_Items["CALLAZA_HDflt"].CALLAZA_p_ValueConverted = callaza_i_asParams[3];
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
                    // Semicolons become commas because the name is joined back with ';'. A name
                    // "A;B" would otherwise add a field and shift the flag and the UID to the
                    // wrong positions.
                    string l_sName = CALLAZA_p_Items["CALLAZA_EName"].CALLAZA_p_ValueConverted.Trim().Replace(";", ",");
                    if (l_sName == "")
                    {
                        CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_01"), 1, "", "", "");
                    }
                    else
                    {
                        callaza_i_asParams[0] = l_sName.Length > 50 ? l_sName.Substring(0, 50) : l_sName;
                        callaza_i_asParams[3] = CALLAZA_p_Items["CALLAZA_HDflt"].CALLAZA_p_ValueConverted;
                        callaza_i_clsFDPLN.CALLAZA_p_ParamGET = string.Join(";", callaza_i_asParams);
                        callaza_i_clsFDPLN.CALLAZA_p_SelectedGET = true;
                        // This is set before the forms are closed, so the close handler does not
                        // report this path as a cancel.
                        callaza_i_bSelected = true;
                        // Triedenie je uložené: dialóg CALLAZA_FD996 sa zatvorí tiež
                        try { CALLAZA_p_SboApplication.Forms.Item(callaza_i_asParams[6]).Close(); }
                        catch { }
                        CALLAZA_p_SboForm.Close();
                    }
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
            // Only a completed OK press sets callaza_i_bSelected, so closing by any other route
            // reports a cancel to the parent.
            if (!callaza_i_bSelected) callaza_i_clsFDPLN.CALLAZA_p_CanceledGET = true;
            callaza_i_clsFDPLN.CALLAZA_p_ActivatedGET = false;
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
    }
}
