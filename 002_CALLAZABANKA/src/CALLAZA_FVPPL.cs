/*
 * Collects criteria for choosing payments and opens CALLAZA_FDPPL with them. Load fills the
 * payment method and currency combos from two SQL selects. It then presets the method, currency,
 * due-to date and requested date, along with the hidden group, type and account values, from the
 * settings in p_Nastavenia. Choosing a payment method, at load or in the combo, sets
 * callaza_i_bPermission and the immediate payment switch. The button with UID "3" checks the
 * method, permission and requested date in that order. Only then does it copy nine item values
 * into CALLAZA_p_FormParams and create CALLAZA_FDPPL with this form as parent.
 */
using System;
using System.Collections;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Moduly: CALLAZA_FVPPL – výber platieb z predvolieb (spôsob platby, mena, obdobie splatnosti, požadovaný dátum), otvára CALLAZA_FDPPL
    /// </summary>
    public class CALLAZA_FVPPL : CALLAZA_Form
    {
        private CALLAZA_AddOn callaza_i_clsAddOn;
        private string callaza_i_sFormName = "CALLAZA_FVPPL";
        private string callaza_i_sErrMsg = String.Empty;
        private Hashtable callaza_i_htFormParams = new Hashtable();
        /// <summary>
        /// This is filled at the end of load. A null from m_GetDatumIBAN becomes "", so readers
        /// only need to compare with "".
        /// </summary>
        private string _sDatumIBAN = "";
        /// <summary>
        /// CALLAZA_m_SetPaymentMethod recomputes this value. It stays false until a method with a
        /// permitted submodule is chosen, and the OK press does not continue while it is false.
        /// </summary>
        private bool callaza_i_bPermission;

        #region SELECTS
        private string callaza_i_sSelectVV_Met = "";
        private string callaza_i_sSelectVV_Men = "";
        #endregion

        public CALLAZA_FVPPL(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = (CALLAZA_AddOn)callaza_a_clsAddOn;
            // Select 1 fills the payment method combo and select 2 fills the currency combo in
            // CALLAZA_m_LoadForm.
            callaza_i_sSelectVV_Met = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectVV_Men = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
        }

        #region PROPERTIES
        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        public new CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }
        /// <summary>
        /// Kritériá pre CALLAZA_FDPPL: CALLAZA_CMET, CALLAZA_CMEN, CALLAZA_EDSOD, CALLAZA_EDSDO, CALLAZA_EDSPL, CALLAZA_HOkaP, CALLAZA_HGRP, CALLAZA_HPRP, CALLAZA_HPA
        /// </summary>
        public Hashtable CALLAZA_p_FormParams
        {
            get { return callaza_i_htFormParams; }
        }
        /// <summary>
        /// Dátum zoznamu IBAN pre overenie účtov ("" bez overenia)
        /// </summary>
        public string p_DatumIBAN
        {
            get { return _sDatumIBAN; }
        }
        #endregion

        #region BASE EVENTS

        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (pVal.ItemUID == "CALLAZA_CMET")
                {
                    // Exceptions here are swallowed. A failing lookup therefore leaves whatever
                    // permission state was set before it failed.
                    CALLAZA_m_SetPaymentMethod(CALLAZA_p_Items["CALLAZA_CMET"].CALLAZA_p_ValueConverted);
                }
            }
            catch
            { }
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (pVal.ItemUID == "3")
                {
                    #region OK
                    string sSpl = CALLAZA_p_Items["CALLAZA_EDSPL"].CALLAZA_p_ValueConverted;
                    string sKey = "";
                    // The checks run in order and stop at the first failure. No method gives
                    // message 01, no permission gives no message here, an empty requested date
                    // gives 02, and a requested date before today gives 03.
                    if (CALLAZA_p_Items["CALLAZA_CMET"].CALLAZA_p_ValueConverted == "")
                    {
                        sKey = "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_01";
                    }
                    else if (!callaza_i_bPermission)
                    {
                        // správu o oprávnení ukázal výber spôsobu platby
                    }
                    else if (sSpl == "")
                    {
                        sKey = "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_02";
                    }
                    else if (base.CALLAZA_m_ParseInt(CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false)) > base.CALLAZA_m_ParseInt(sSpl))
                    {
                        sKey = "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_03";
                    }
                    else
                    {
                        CALLAZA_m_Continue();
                    }
                    if (sKey != "")
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, sKey);
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Predvolené hodnoty z nastavení, zoznamy spôsobov platby a mien
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                base.CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CMET"].CALLAZA_p_SboComboBox, callaza_i_sSelectVV_Met, false);
                base.CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CMEN"].CALLAZA_p_SboComboBox, callaza_i_sSelectVV_Men, false);

                // The default method from the settings is applied and evaluated like a combo
                // choice. If setting or evaluating it throws, the error is ignored and loading
                // goes on.
                string sPPDPM = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PPDPM"].ToString();
                if (sPPDPM != "")
                {
                    try
                    {
                        CALLAZA_p_Items["CALLAZA_CMET"].CALLAZA_p_ValueConverted = sPPDPM;
                        CALLAZA_m_SetPaymentMethod(sPPDPM);
                    }
                    catch
                    { }
                }
                CALLAZA_p_Items["CALLAZA_CMEN"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                string sToday = CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false);
                // The due-to date defaults to 30 days after today. It is computed through
                // DateTime, so month and year ends roll over. The requested payment date defaults
                // to today.
                CALLAZA_p_Items["CALLAZA_EDSDO"].CALLAZA_p_ValueConverted = DateTime.ParseExact(sToday, "yyyyMMdd", null).AddDays(30).ToString("yyyyMMdd");
                CALLAZA_p_Items["CALLAZA_EDSPL"].CALLAZA_p_ValueConverted = sToday;

                CALLAZA_p_Items["CALLAZA_HGRP"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PPDZP"].ToString();
                CALLAZA_p_Items["CALLAZA_HPRP"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PPDTP"].ToString();
                CALLAZA_p_Items["CALLAZA_HPA"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PPDTA"].ToString();

                CALLAZA_p_Bussiness.CALLAZA_m_CorrectNegativeValues_BAmP("PPL");

                if (!CALLAZA_p_SboForm.Selected)
                {
                    CALLAZA_p_SboForm.Select();
                }
                CALLAZA_m_ModeOk();
                _sDatumIBAN = CALLAZA_p_Bussiness.m_GetDatumIBAN() ?? "";
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Oprávnenie podmodulu spôsobu platby; okamžitá platba len pre S01 až S04
        /// </summary>
        private void CALLAZA_m_SetPaymentMethod(string a_sValue)
        {
            // This is reset first, so a method with no submodule, or a failing lookup, keeps no
            // permission from an earlier choice.
            callaza_i_bPermission = false;
            string sSubModul = CALLAZA_p_Bussiness.CALLAZA_m_GetSubModulFromPayMethCod(a_sValue);
            if (sSubModul != "")
            {
                callaza_i_bPermission = CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PLPR", sSubModul, CALLAZA_DEMO.CALLAZA_p_UseDemo, true);
            }
            // The immediate payment switch is reset to "N" on every method change and can be
            // enabled only for submodules S01 to S04. For any other submodule, including "", it
            // stays disabled at "N".
            CALLAZA_p_Items["CALLAZA_HOkaP"].CALLAZA_p_ValueConverted = "N";
            CALLAZA_p_Items["CALLAZA_HOkaP"].CALLAZA_p_SboItem.Enabled = (sSubModul == "S01" || sSubModul == "S02" || sSubModul == "S03" || sSubModul == "S04");
        }

        /// <summary>
        /// Parametre pre CALLAZA_FDPPL a jeho otvorenie
        /// </summary>
        private void CALLAZA_m_Continue()
        {
            // The table is keyed by item UID, and the values are stored as shown, without
            // trimming. A later press overwrites the values of an earlier one in the same table.
            foreach (string sItem in new string[] { "CALLAZA_CMET", "CALLAZA_CMEN", "CALLAZA_EDSOD", "CALLAZA_EDSDO", "CALLAZA_EDSPL",
                                                    "CALLAZA_HOkaP", "CALLAZA_HGRP", "CALLAZA_HPRP", "CALLAZA_HPA" })
            {
                callaza_i_htFormParams[sItem] = CALLAZA_p_Items[sItem].CALLAZA_p_ValueConverted;
            }
            CALLAZA_p_CallerForm = this;
            // This form is not closed here, so each valid press creates CALLAZA_FDPPL again from
            // the current criteria.
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPPL", this);
        }

        #endregion
    }
}
