/*
 * Collects filters for the list of payment order batches and opens CALLAZA_FZPPLN with them. Load
 * fills the payment method combo from SQL select 1 and sets option CALLAZA_OA to "Y". Pressing the
 * button with UID "3" checks that the series is empty or a whole number. It then copies six
 * trimmed item values into CALLAZA_p_FormParams and creates CALLAZA_FZPPLN with this form as
 * caller and parent.
 */
using System;
using System.Collections;
using System.Globalization;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Moduly: CALLAZA_FVPPLN – výber pre zoznam dávok platobných príkazov (súbor, séria, dátum, spôsob platby, stav), otvára CALLAZA_FZPPLN
    /// </summary>
    public class CALLAZA_FVPPLN : CALLAZA_Form
    {
        private CALLAZA_AddOn callaza_i_clsAddOn;
        private string callaza_i_sFormName = "CALLAZA_FVPPLN";
        /// <summary>
        /// The table is keyed by item UID and reused on every press, so values from a later press
        /// overwrite earlier ones.
        /// </summary>
        private Hashtable callaza_i_htFormParams = new Hashtable();
        private string callaza_i_sSelectVV_Met = "";

        public CALLAZA_FVPPLN(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = (CALLAZA_AddOn)callaza_a_clsAddOn;
            callaza_i_sSelectVV_Met = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
        }

        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Kritériá pre CALLAZA_FZPPLN: CALLAZA_EOUTF, CALLAZA_ESER, CALLAZA_EDAT, CALLAZA_CMET, CALLAZA_OS (stornované), CALLAZA_OP (predbežné)
        /// </summary>
        public Hashtable CALLAZA_p_FormParams
        {
            get { return callaza_i_htFormParams; }
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CMET"].CALLAZA_p_SboComboBox, callaza_i_sSelectVV_Met, true);
                CALLAZA_p_Items["CALLAZA_OA"].CALLAZA_p_ValueConverted = "Y";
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
                if (pVal.ItemUID == "3")
                {
                    long lSeries;
                    string sSeries = CALLAZA_p_Items["CALLAZA_ESER"].CALLAZA_p_ValueConverted.Trim();
                    // An empty series means no series filter. Otherwise the text must parse as a
                    // long with NumberStyles.Integer, so "42" or "-42" pass. Text such as "4a",
                    // "4.2" or a number too large for a long gives message 01, and nothing opens.
                    if (sSeries != "" && !long.TryParse(sSeries, NumberStyles.Integer, CultureInfo.InvariantCulture, out lSeries))
                    {
                        CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_01"), 1, "", "", "");
                    }
                    else
                    {
                        foreach (string sItem in new string[] { "CALLAZA_EOUTF", "CALLAZA_ESER", "CALLAZA_EDAT", "CALLAZA_CMET", "CALLAZA_OS", "CALLAZA_OP" })
                        {
                            // Values are trimmed before they are stored. The parsed series number
                            // is not kept, so the series text is passed on as entered.
                            callaza_i_htFormParams[sItem] = CALLAZA_p_Items[sItem].CALLAZA_p_ValueConverted.Trim();
                        }
                        CALLAZA_p_CallerForm = this;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPPLN", this);
                    }
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
    }
}
