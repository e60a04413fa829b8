/*
 * Builds a filter form with combos, checkboxes, ranges and pickers, and passes what the user chose
 * to the next form. CALLAZA_m_LoadForm fills the combos and choose-from-lists from XML statements
 * and settings, and sets the defaults. Item events then keep dependent fields enabled, disabled or
 * cleared. Pressing item 3 runs checks on the payment method, due date and the method's bank data,
 * then copies every value into CALLAZA_p_FormParams and opens CALLAZA_FDPLN. The series, group and
 * branch pickers are opened with this form as caller and hand results back through setters and
 * shared hashtables. Each picker raises a flag, and the next FORM_ACTIVATE event reads and clears
 * that flag and applies the result.
 */
using System;
using System.Data;
using System.Collections;

using SAPbouiCOM;
using SAPbobsCOM;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Overrides the event hooks of CALLAZA_Form. Most overrides catch and discard their own
    /// exceptions, then call the base hook. The click override rethrows instead, so on failure it
    /// never reaches the base hook.
    /// </summary>
    public class CALLAZA_FVPLN : CALLAZA.Base.Form.CALLAZA_Form
    {
	    /// <summary>
	    /// Passed to the message lookups in this class, except the click handler, which uses
	    /// base.CALLAZA_p_FormName instead.
	    /// </summary>
	    string callaza_i_sFormName = "CALLAZA_FVPLN";
	    /// <summary>
	    /// Shared scratch buffer for message texts and for the out parameter of
	    /// CALLAZA_m_GetISOCurrCod. Each use overwrites the previous value.
	    /// </summary>
	    string callaza_i_sErrMsg = String.Empty;

        /// <summary>
        /// Kept because CALLAZA_p_AddOn and CALLAZA_p_Bussiness both read through it.
        /// </summary>
        CALLAZA_AddOn callaza_i_clsAddOn;

        #region SELECTS
        /// <summary>
        /// Statement 1, keyed by payment method code. m_SetPaymentMethod takes the first value it
        /// returns and writes it into CALLAZA_EBanka.
        /// </summary>
        string callaza_i_sSelectBanka = "";
        /// <summary>
        /// Statement 2, keyed by payment method. Its first value is the code that the switch in
        /// CALLAZA_m_SpecificValidation branches on.
        /// </summary>
        string callaza_i_sSelectStrOut = "";
        /// <summary>
        /// Statement 3, used for the M, D and C codes in CALLAZA_m_SpecificValidation. An empty
        /// first value counts as an error.
        /// </summary>
        string callaza_i_sSelectValidMe = "";
        /// <summary>
        /// Statement 4 takes three placeholders: series, grouping and the InstP value. It is run
        /// when the series picker returns and supplies the batch settings copied into the form.
        /// </summary>
        string callaza_i_sSelectPredbDavka = "";
        /// <summary>
        /// Statement 5 must return columns named swift and iban. Only the first row is checked.
        /// </summary>
        string callaza_i_sSelectValidMe2 = "";
        /// <summary>
        /// Statement 6, keyed by the company user name, becomes the SELECT entry of the branch
        /// picker parameters.
        /// </summary>
        string callaza_i_sSelectOBPL = "";
        /// <summary>
        /// Statement 91 fills both account combos CALLAZA_CUcOd and CALLAZA_CUcDo.
        /// </summary>
        string callaza_i_sSelectVV_Ucet = "";
        /// <summary>
        /// Statement 93. Its placeholder is replaced with S for the supplier group picker and with
        /// C for the customer picker.
        /// </summary>
        string callaza_i_sSelectVV_OCRG = "";
        /// <summary>
        /// Statement 94 fills the two project combos, but only on their first click.
        /// </summary>
        string callaza_i_sSelectOPRJ = "";
        #endregion

        /// <summary>
        /// False until the first resize event has recorded positions in callaza_i_htResize. Later
        /// resize events restore from those values.
        /// </summary>
        bool callaza_i_bResize = false;
        /// <summary>
        /// Holds three ints taken at the first resize: CALLAZA_LSkup_L, CALLAZA_LSkupO_L and
        /// CALLAZA_LPrj_T.
        /// </summary>
        System.Collections.Hashtable callaza_i_htResize = new System.Collections.Hashtable();
        /// <summary>
        /// Empty until the first CALLAZA_m_Continue, which adds the fixed set of keys. Later runs
        /// only overwrite their values.
        /// </summary>
        System.Collections.Hashtable callaza_i_htFormParams = new System.Collections.Hashtable();
        /// <summary>
        /// Raised from outside through CALLAZA_p_ActiveFDPLN and handled first in the activate
        /// handler.
        /// </summary>
        bool callaza_i_bActiveFDPLN = false;
        /// <summary>
        /// Raised by the group picker and read by the activate handler only when neither the FDPLN
        /// flag nor the FZPP flag is set.
        /// </summary>
        bool _bActiveFZCB = false;
        /// <summary>
        /// Keys ITEM, DATA, SELECT and TITLE, added on the first m_GetFZCB. DATA holds a reference
        /// to _htBSkup or _htBSkupO itself, not a copy.
        /// </summary>
        System.Collections.Hashtable _htFParamsFZCB = new System.Collections.Hashtable();
        /// <summary>
        /// Selected supplier groups. Only the keys are read: joined with "|" for display and with
        /// "," for the form parameters.
        /// </summary>
        System.Collections.Hashtable _htBSkup = new System.Collections.Hashtable();
        /// <summary>
        /// Selected customer groups, used the same way as _htBSkup.
        /// </summary>
        System.Collections.Hashtable _htBSkupO = new System.Collections.Hashtable();
        /// <summary>
        /// Raised by the branch picker and handled last of the four activation flags.
        /// </summary>
        bool _bActiveFZPOB = false;
        /// <summary>
        /// Keys DATA and SELECT, added on the first m_GetFZPOB. DATA references _htPob.
        /// </summary>
        System.Collections.Hashtable _htFParamsFZPOB = new System.Collections.Hashtable();
        /// <summary>
        /// Selected branches. The keys are joined with "," for the form parameters and with "|" for
        /// the CALLAZA_EPob text.
        /// </summary>
        System.Collections.Hashtable _htPob = new System.Collections.Hashtable();
        /// <summary>
        /// Stays "" until CALLAZA_m_LoadForm reaches its last step.
        /// </summary>
        string _sDatumIBAN = "";
        /// <summary>
        /// These three hold the series picker result only until the next activation copies and
        /// clears them.
        /// </summary>
        string _sSeriesPP = "";      
        string _sGroupedPP = "";
        string _sInstPPP = "";
        /// <summary>
        /// Set only by m_SetPaymentMethod. While false, pressing item 3 with a method chosen does
        /// nothing.
        /// </summary>
        bool callaza_i_bPermission = false;

        /// <summary>
        /// Per-combo flags, so statement 94 runs at most once for each project combo after a
        /// successful load.
        /// </summary>
        bool callaza_i_bCPRJLoadOd = false;
        bool callaza_i_bCPRJLoadDo = false;
        /// <summary>
        /// The supplier lists are always created at load. The customer lists are created only when
        /// the customer side is switched on by settings.
        /// </summary>
        SAPbouiCOM.ChooseFromList callaza_i_sboCFL_DodOd = null;
        SAPbouiCOM.ChooseFromList callaza_i_sboCFL_DodDo = null;
        SAPbouiCOM.ChooseFromList callaza_i_sboCFL_OdbOd = null;
        SAPbouiCOM.ChooseFromList callaza_i_sboCFL_OdbDo = null;

        /// <summary>
        /// Raised by the series picker. While it is set, the activate handler reads _sSeriesPP,
        /// _sGroupedPP and _sInstPPP.
        /// </summary>
        bool _bActiveFZPP = false;

        /// <summary>
        /// The base constructor runs first. The add-on is then stored before any statement is
        /// loaded.
        /// </summary>
        public CALLAZA_FVPLN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must come before the statement loads, because CALLAZA_p_Bussiness dereferences this
            // field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The query texts are loaded once by numeric ID from the XML source. Their
            // "callaza_parameter" placeholders are replaced with escaped values before each run.
            callaza_i_sSelectBanka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectStrOut = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectValidMe = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectPredbDavka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectValidMe2 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectOBPL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectVV_Ucet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 91);
            callaza_i_sSelectVV_OCRG = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 93);
            callaza_i_sSelectOPRJ = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 94);

        }

        #region PROPERTIES
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get{ return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }
        /// <summary>
        /// Returns the live table that CALLAZA_m_Continue fills, so a reader sees the values of the
        /// latest OK.
        /// </summary>
        public System.Collections.Hashtable CALLAZA_p_FormParams
        {
            get { return callaza_i_htFormParams; }
        }
        /// <summary>
        /// Write-only. The activate handler clears the flag again after acting on it.
        /// </summary>
        public bool CALLAZA_p_ActiveFDPLN
        {
            set { callaza_i_bActiveFDPLN = value; }
        }
        /// <summary>
        /// Set by the series picker after it fills CALLAZA_p_SeriesPP, CALLAZA_p_GroupedPP and
        /// CALLAZA_p_InstPPP. These are read and cleared on the next activation.
        /// </summary>
        public bool CALLAZA_p_ActiveFZPP
        {
            set { _bActiveFZPP = value; }            
        }
        public string CALLAZA_p_SeriesPP
        {
            set { _sSeriesPP = value; }
        }
        public string CALLAZA_p_GroupedPP
        {
            set { _sGroupedPP = value; }
        }
        /// <summary>
        /// Returns the same table that m_GetFZCB fills. Changing the hashtable stored under DATA
        /// changes _htBSkup or _htBSkupO directly.
        /// </summary>
        public System.Collections.Hashtable CALLAZA_p_FParamsFZCB
        {
            get { return _htFParamsFZCB; }
        }
        /// <summary>
        /// Set by the group picker. On the next activation the group text is rebuilt from the DATA
        /// entry of CALLAZA_p_FParamsFZCB.
        /// </summary>
        public bool CALLAZA_p_ActiveFZCB
        {
            set { _bActiveFZCB = value; }
        }
        /// <summary>
        /// Returns the table from m_GetFZPOB. Its DATA entry is _htPob itself.
        /// </summary>
        public System.Collections.Hashtable CALLAZA_p_FParamsFZPOB
        {
            get { return _htFParamsFZPOB; }
        }
        /// <summary>
        /// Set by the branch picker. On the next activation the branch text is rebuilt from the
        /// DATA entry of CALLAZA_p_FParamsFZPOB.
        /// </summary>
        public bool CALLAZA_p_ActiveFZPOB
        {
            set { _bActiveFZPOB = value; }
        }
        /// <summary>
        /// Filled at the end of CALLAZA_m_LoadForm. It stays "" if loading failed earlier.
        /// </summary>
        public string p_DatumIBAN
        {
            get { return _sDatumIBAN; }
        }
        public string CALLAZA_p_InstPPP
        {
            set { _sInstPPP = value; }
        }
        #endregion



        #region BASE EVENTS

        /// <summary>
        /// Fills and initialises the controls before the base load hook runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {  
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// On the first event it only records positions. On every later event it moves the group
        /// labels, the count boxes and the project row back to places derived from those positions.
        /// Any failure is swallowed and the base hook still runs.
        /// </summary>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (callaza_i_bResize)
                {
                    // Both group labels return to the left of CALLAZA_LDat as it was at the first
                    // resize, not as it is now.
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSkup").Left = (int)callaza_i_htResize["CALLAZA_LSkup_L"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LSkupO").Left = (int)callaza_i_htResize["CALLAZA_LSkupO_L"];
                    // Each count box sits directly after its edit box. For example, ESkup at Left
                    // 100 with Width 80 puts ESkupX at Left 180.
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESkupX").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_ESkup").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_ESkup").Width; 
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_ESkuOX").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_ESkupO").Left + CALLAZA_p_SboForm.Items.Item("CALLAZA_ESkupO").Width;

                    // The project label, its range labels and both project combos are pinned to
                    // the top that CALLAZA_LPrj had at the first resize.
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LPrj").Top = (int)callaza_i_htResize["CALLAZA_LPrj_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LPrjOd").Top = (int)callaza_i_htResize["CALLAZA_LPrj_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LPrjDo").Top = (int)callaza_i_htResize["CALLAZA_LPrj_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CPrjOd").Top = (int)callaza_i_htResize["CALLAZA_LPrj_T"];
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CPrjDo").Top = (int)callaza_i_htResize["CALLAZA_LPrj_T"];

                    // The project row takes its horizontal positions from the matching date row
                    // items, so the two rows stay aligned.
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LPrj").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LDat").Left;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LPrjOd").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LDatOd").Left;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_LPrjDo").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_LDatDo").Left;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CPrjOd").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_EDatOd").Left;
                    CALLAZA_p_SboForm.Items.Item("CALLAZA_CPrjDo").Left = CALLAZA_p_SboForm.Items.Item("CALLAZA_EDatDo").Left; 
                }
                else
                {
                    // Both group labels take the left of CALLAZA_LDat, so after a resize they line
                    // up with the date label.
                    callaza_i_htResize.Add("CALLAZA_LSkup_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LDat").Left);
                    callaza_i_htResize.Add("CALLAZA_LSkupO_L", CALLAZA_p_SboForm.Items.Item("CALLAZA_LDat").Left);

                    // Only the top of the project label is recorded. The project row reuses it for
                    // all five items.
                    callaza_i_htResize.Add("CALLAZA_LPrj_T", CALLAZA_p_SboForm.Items.Item("CALLAZA_LPrj").Top);

                    // After this point every resize goes through the restore branch.
                    callaza_i_bResize = true;
                }
            }
            catch { }

            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Checks the four flags in the order FDPLN, FZPP, FZCB, FZPOB and handles only the first
        /// one raised. Each flag is cleared before its work, so a failure that the empty catch
        /// swallows is not repeated on the next activation.
        /// </summary>
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (callaza_i_bActiveFDPLN)
                {
                    callaza_i_bActiveFDPLN = false;

                    // The series field is emptied after a return from CALLAZA_FDPLN.
                    CALLAZA_p_Items["CALLAZA_EPD"].CALLAZA_p_ValueConverted = "";

                    ArrayList oArrDisable = new ArrayList();
                    oArrDisable.Add("CALLAZA_CMet");
                    oArrDisable.Add("CALLAZA_CMen");                   
                    // The user must enter a due date again: the no-date box is unchecked and the
                    // date field is emptied, enabled and focused.
                    CALLAZA_p_Items["CALLAZA_HDle"].CALLAZA_p_ValueConverted = "N";
                    CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_ValueConverted = "";
                    CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_SboForm.ActiveItem = "CALLAZA_EDSpl";
                    // Same call and argument as the no-series case at the end of the FZPP branch,
                    // so the method and currency combos end up as they are without a series.
                    CALLAZA_m_SwitchItemsEnable(oArrDisable, true);
                }
                else if (_bActiveFZPP)
                {
                    _bActiveFZPP = false;

                    #region PREBEH
                    // The picker values are copied to locals and the fields cleared, so a later
                    // activation cannot apply the same series twice.
                    string sSeries = _sSeriesPP;
                    string sGrouped = _sGroupedPP;
                    string sInstP = _sInstPPP;
                    _sSeriesPP = "";
                    _sGroupedPP = "";
                    _sInstPPP = "";

                    CALLAZA_p_Items["CALLAZA_EPD"].CALLAZA_p_ValueConverted = sSeries;                                 

                    ArrayList arrDisable = new ArrayList();
                    arrDisable.Add("CALLAZA_CMet");
                    arrDisable.Add("CALLAZA_CMen");
                    
                    // With a series, the first row of statement 4 supplies method, currency, due
                    // date, grouping and InstP. An empty series restores manual due-date entry.
                    if (sSeries != "")
                    {
                        // All three placeholders are replaced in turn. "callaza_parameter1" is
                        // replaced before "callaza_parameter2" and "callaza_parameter3", so the
                        // query text must not contain a placeholder that is a prefix of another
                        // still unreplaced one.
                        string sQuery = callaza_i_sSelectPredbDavka.Replace("callaza_parameter1", m_EscapeSql(sSeries));
                        sQuery = sQuery.Replace("callaza_parameter2", m_EscapeSql(sGrouped));
                        sQuery = sQuery.Replace("callaza_parameter3", m_EscapeSql(sInstP));
                        // With no row returned, none of the form values below change, but focus
                        // and enabling still follow.
                        System.Data.DataTable dt = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sQuery, true);

                        if (dt.Rows.Count > 0)
                        {
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_CMet", dt.Rows[0]["U_WELRILIO_PayMethCod"].ToString());
                            // Runs right after the method is set. It recomputes bank, permission
                            // and the enabled state of CALLAZA_HOkaP, and the check a few lines
                            // below depends on that state.
                            m_SetPaymentMethod(CALLAZA_p_Items["CALLAZA_CMet"].CALLAZA_p_ValueConverted);

                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_CMen", dt.Rows[0]["U_WELRILIO_DocCur"].ToString());

                            // An empty stored DateReq means the batch has no fixed due date. The
                            // no-date box is checked and the day count comes from setting
                            // U_WELRILIO_ZDS.
                            if (dt.Rows[0]["U_WELRILIO_DateReq"].ToString() == "")
                            {
                                CALLAZA_p_Items["CALLAZA_HDle"].CALLAZA_p_ValueConverted = "Y";
                                CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_ValueConverted = "";
                                CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_ZDS"].ToString();
                                CALLAZA_p_SboForm.ActiveItem = "CALLAZA_CMet";
                                CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_SboItem.Enabled = false;
                                CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_SboItem.Enabled = true;
                            }
                            else
                            {
                                // A stored date is copied into CALLAZA_EDSpl. The day count
                                // becomes "0" and its field is locked.
                                CALLAZA_p_Items["CALLAZA_HDle"].CALLAZA_p_ValueConverted = "N";
                                CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_ValueConverted = dt.Rows[0]["U_WELRILIO_DateReq"].ToString();
                                CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_ValueConverted = "0";
                                CALLAZA_p_SboForm.ActiveItem = "CALLAZA_CMet";
                                CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_SboItem.Enabled = true;
                                CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_SboItem.Enabled = false;
                            }

                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_HGrp", dt.Rows[0]["U_WELRILIO_Grouped"].ToString());

                            // InstP is written only when m_SetPaymentMethod has enabled the box,
                            // which happens for submodules S01 to S04.
                            if (CALLAZA_p_Items["CALLAZA_HOkaP"].CALLAZA_p_SboItem.Enabled)
                            {
                                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_HOkaP", dt.Rows[0]["U_WELRILIO_InstP"].ToString());
                            }
                        }

                        CALLAZA_p_Bussiness.CALLAZA_m_ReleaseDataTable(dt);
                    }
                    else
                    { 
                        // No series: back to a manual due date with a day count of 0.
                        CALLAZA_p_Items["CALLAZA_HDle"].CALLAZA_p_ValueConverted = "N";
                        CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_ValueConverted = "";
                        CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_ValueConverted = "0";

                        CALLAZA_p_SboForm.ActiveItem = "CALLAZA_CMet";
                        CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_SboItem.Enabled = true;
                        CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_SboItem.Enabled = false;
                    }
                    // Both branches end with focus on the method combo.
                    CALLAZA_p_SboForm.ActiveItem = "CALLAZA_CMet";
                    #endregion

                    #region DODAVATEL                   
                    // The supplier side is always switched on again. Its ranges and groups are
                    // emptied and the count shows "0x".
                    CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_ValueConverted = "Y";
                    CALLAZA_p_Items["CALLAZA_EDodOd"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_EDodDo"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_CSkup"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_EDodOd"].CALLAZA_p_ValueConverted = "";
                    CALLAZA_p_Items["CALLAZA_EDodDo"].CALLAZA_p_ValueConverted = "";
                    CALLAZA_p_Items["CALLAZA_CSkup"].CALLAZA_p_ValueConverted = "";
                    CALLAZA_p_Items["CALLAZA_BSkup"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_ESkup"].CALLAZA_p_ValueConverted = "";
                    CALLAZA_p_Items["CALLAZA_ESkupX"].CALLAZA_p_ValueConverted = "0x";
                    // If the group picker was opened before, this is also the table held as DATA
                    // in _htFParamsFZCB.
                    _htBSkup.Clear();
                    #endregion

                    #region ODBERATEL                   
                    // The customer side is reset only if its checkbox is enabled, which
                    // CALLAZA_m_LoadForm allows only when one of the three customer-related
                    // settings is Y.
                    if (CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboItem.Enabled)
                    {
                        CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboItem.Enabled = true;
                        CALLAZA_p_Items["CALLAZA_EOdbOd"].CALLAZA_p_SboItem.Enabled = true;
                        CALLAZA_p_Items["CALLAZA_EOdbDo"].CALLAZA_p_SboItem.Enabled = true;
                        CALLAZA_p_Items["CALLAZA_CSkupO"].CALLAZA_p_SboItem.Enabled = true;
                        CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_ValueConverted = "Y";
                        CALLAZA_p_Items["CALLAZA_EOdbOd"].CALLAZA_p_ValueConverted = "";
                        CALLAZA_p_Items["CALLAZA_EOdbDo"].CALLAZA_p_ValueConverted = "";
                        CALLAZA_p_Items["CALLAZA_CSkupO"].CALLAZA_p_ValueConverted = "";                       
                        CALLAZA_p_Items["CALLAZA_BSkupO"].CALLAZA_p_SboItem.Enabled = true;
                        CALLAZA_p_Items["CALLAZA_ESkupO"].CALLAZA_p_ValueConverted = "";
                        CALLAZA_p_Items["CALLAZA_ESkuOX"].CALLAZA_p_ValueConverted = "0x";
                        _htBSkupO.Clear();
                    }
                    #endregion

                    #region POM.OB.

                    // With filter D, each side's method combo is enabled only while that side is
                    // checked, and it is cleared when the side is unchecked. Any other filter
                    // value disables both combos without clearing them.
                    if (CALLAZA_p_Items["CALLAZA_CFltPM"].CALLAZA_p_ValueConverted == "D")//Par/Doklady
                    {
                        if (!((CheckBox)CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_SboCheckBox).Checked)
                        {
                            CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_ValueConverted = "";
                        }

                        if (!((CheckBox)CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboCheckBox).Checked)
                        {
                            CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_ValueConverted = "";
                        }

                        CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_SboItem.Enabled = ((CheckBox)CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_SboCheckBox).Checked;
                        CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_SboItem.Enabled = ((CheckBox)CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboCheckBox).Checked;
                    }
                    else
                    {
                        CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_SboItem.Enabled = false;
                    }
                    #endregion

                    #region POBOCKA
                    // The branch filter is turned off and its selection dropped.
                    CALLAZA_p_Items["CALLAZA_HPob"].CALLAZA_p_ValueConverted = "N";
                    CALLAZA_p_Items["CALLAZA_EPob"].CALLAZA_p_ValueConverted = "";
                    _htPob.Clear();
                    #endregion

                    // The argument is true only when no series was chosen.
                    CALLAZA_m_SwitchItemsEnable(arrDisable, sSeries == "");

                    // Clicks whichever due field is editable: the day count when no date is
                    // required, otherwise the date.
                    if ( ((CheckBox)CALLAZA_p_Items["CALLAZA_HDle"].CALLAZA_p_SboCheckBox).Checked)
                    {
                        CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_SboItem.Click();
                    }
                    else
                    {
                        CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_SboItem.Click();
                    }
                }
                else if (_bActiveFZCB)
                {
                    _bActiveFZCB = false;

                    #region SKUPINY

                    // The target side comes from ITEM. Its text and count are reset first, so an
                    // empty selection leaves "" and "0x".
                    if (_htFParamsFZCB["ITEM"].ToString() == "CALLAZA_BSkupO")
                    {
                        CALLAZA_p_Items["CALLAZA_ESkupO"].CALLAZA_p_ValueConverted = "";
                        CALLAZA_p_Items["CALLAZA_ESkuOX"].CALLAZA_p_ValueConverted = "0x";
                    }
                    else
                    {
                        CALLAZA_p_Items["CALLAZA_ESkup"].CALLAZA_p_ValueConverted = "";
                        CALLAZA_p_Items["CALLAZA_ESkupX"].CALLAZA_p_ValueConverted = "0x";
                    }

                    // m_GetFZCB stores the side's own hashtable under DATA, so htTmp is _htBSkup
                    // or _htBSkupO itself.
                    Hashtable htTmp = (Hashtable)_htFParamsFZCB["DATA"];
                    if (htTmp.Count > 0)
                    {
                        // Keys are sorted by the default string comparer and joined with "|". The
                        // keys must be strings, or the foreach cast throws and the catch ends the
                        // handler. Keys "7", "10" and "3" sort as strings and give "10|3|7" with
                        // count "3x".
                        ArrayList arrKeys = new ArrayList(htTmp.Keys);
                        arrKeys.Sort();
                        int iCounter = 0;
                        string sValue = "";
                        foreach (string key in arrKeys)
                        {
                            iCounter++;
                            sValue += key + "|";
                        }

                        if (sValue != "")
                        {
                            // Removes the trailing "|" added after the last key.
                            sValue = sValue.Substring(0, sValue.Length - 1);
                        }

                        if (_htFParamsFZCB["ITEM"].ToString() == "CALLAZA_BSkupO")
                        {
                            CALLAZA_p_Items["CALLAZA_ESkupO"].CALLAZA_p_ValueConverted = sValue;
                            CALLAZA_p_Items["CALLAZA_ESkuOX"].CALLAZA_p_ValueConverted = iCounter.ToString() + "x";
                        }
                        else
                        {
                            CALLAZA_p_Items["CALLAZA_ESkup"].CALLAZA_p_ValueConverted = sValue;
                            CALLAZA_p_Items["CALLAZA_ESkupX"].CALLAZA_p_ValueConverted = iCounter.ToString() + "x";
                        }
                    }
                    #endregion
                }
                else if (_bActiveFZPOB)
                {
                    _bActiveFZPOB = false;

                    #region POBOCKY

                    // Branches have no count field. CALLAZA_HPob is switched on only when at least
                    // one branch is selected.
                    CALLAZA_p_Items["CALLAZA_HPob"].CALLAZA_p_ValueConverted = "N";
                    CALLAZA_p_Items["CALLAZA_EPob"].CALLAZA_p_ValueConverted = "";

                    Hashtable htTmp = (Hashtable)_htFParamsFZPOB["DATA"];
                    if (htTmp.Count > 0)
                    {
                        ArrayList arrKeys = new ArrayList(htTmp.Keys);
                        arrKeys.Sort();
                        int iCounter = 0;
                        string sValue = "";
                        foreach (string key in arrKeys)
                        {
                            iCounter++;
                            sValue += key + "|";
                        }

                        if (sValue != "")
                        {
                            sValue = sValue.Substring(0, sValue.Length - 1);
                        }

                        // Same sorted "|" text as for groups. For example, keys "2" and "5" give
                        // "2|5".
                        CALLAZA_p_Items["CALLAZA_EPob"].CALLAZA_p_ValueConverted = sValue;
                        CALLAZA_p_Items["CALLAZA_HPob"].CALLAZA_p_ValueConverted = "Y"; 
                    }

                    #endregion
                }
            }
            catch
            { }

            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Loads each project combo from statement 94 on its first click, showing a loading
        /// message. The finally block calls CALLAZA_m_LoadingEnd on every click, whether or not a
        /// load began. An exception is rethrown, so the base hook is then skipped.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
        
            try
            {               
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_CPrjOd":
                        if (!callaza_i_bCPRJLoadOd)
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_CLICK_BeforeActionTRUE_01");
                            base.CALLAZA_m_LoadingBegin(callaza_i_sErrMsg);

                            base.CALLAZA_m_SetItemValidValuesDB(base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_SboComboBox, callaza_i_sSelectOPRJ, false);
                            // Set only after a successful load. If the load throws, the next click
                            // tries again.
                            callaza_i_bCPRJLoadOd = true;
                        }
                        break;
                    case "CALLAZA_CPrjDo":
                        if (!callaza_i_bCPRJLoadDo)
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_CLICK_BeforeActionTRUE_01");
                            base.CALLAZA_m_LoadingBegin(callaza_i_sErrMsg);

                            base.CALLAZA_m_SetItemValidValuesDB(base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_SboComboBox, callaza_i_sSelectOPRJ, false);
                            callaza_i_bCPRJLoadDo = true;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                base.CALLAZA_m_LoadingEnd();
            }
            
            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Writes the chosen business partner code into the edit box that belongs to the list. Both
        /// try blocks discard errors and the base hook always runs.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                ChooseFromListEvent oCFLEvento = ((SAPbouiCOM.ChooseFromListEvent)(pVal));
                string sCFL_ID = oCFLEvento.ChooseFromListUID;
                SAPbouiCOM.ChooseFromList oCFL = CALLAZA_p_SboForm.ChooseFromLists.Item(sCFL_ID);
                SAPbouiCOM.DataTable oDataTable = oCFLEvento.SelectedObjects;

                if (oDataTable != null)
                {
                    try
                    {
                        #region SETVALUE

                        // The target edit box is derived from the choose-from-list ID by replacing
                        // "_CFL_" with "_E". For example, "CALLAZA_CFL_DodOd" becomes
                        // "CALLAZA_EDodOd". A new list must follow this naming, or the chosen
                        // CardCode lands in no item and the inner catch swallows the error.
                        string sItemUID = oCFL.UniqueID.Replace("_CFL_", "_E");
                        // Only the first selected row is used, through column CardCode.
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, sItemUID, oDataTable.GetValue("CardCode", 0).ToString());

                        #endregion                                          
                    }
                    catch
                    {
                        
                    }

                }

            }
            catch
            {

            }
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Reacts to selections in three combos: the payment method recomputes bank and permission,
        /// the currency is checked for an ISO code, and the filter combo re-applies the per-side
        /// method rule.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_CMet":
                        m_SetPaymentMethod(CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted);
                        break;
                    case "CALLAZA_CMen":
                        // The returned code is discarded. Only a non-empty error text, which is
                        // then shown, matters here.
                        CALLAZA_p_Bussiness.CALLAZA_m_GetISOCurrCod(CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted, out callaza_i_sErrMsg);
                        if (callaza_i_sErrMsg != "")
                        {
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    case "CALLAZA_CFltPM":
                        // The same rule as in the activate handler: filter D ties each side's
                        // method combo to its checkbox.
                        if (CALLAZA_p_Items["CALLAZA_CFltPM"].CALLAZA_p_ValueConverted == "D")//Par/Doklady
                        {
                            if (!((CheckBox)CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_SboCheckBox).Checked)
                            {
                                CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_ValueConverted = "";
                            }

                            if (!((CheckBox)CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboCheckBox).Checked)
                            {
                                CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_ValueConverted = "";
                            }

                            CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_SboItem.Enabled = ((CheckBox)CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_SboCheckBox).Checked;
                            CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_SboItem.Enabled = ((CheckBox)CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboCheckBox).Checked;
                        }
                        else
                        {
                            CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_SboItem.Enabled = false;
                            CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_SboItem.Enabled = false;
                        }
                        break;
                }
            }
            catch
            { }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
      
        /// <summary>
        /// Handles checkbox toggles, the OK chain on item 3, and the buttons that open the series,
        /// group and branch pickers. All errors are swallowed before the base hook runs.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string sForm = pVal.ItemUID;

                switch (pVal.ItemUID)
                {
                
                    // Checking turns the supplier range, group combo and group button on.
                    // Unchecking clears them, empties the group selection and shows "0x".
                    case "CALLAZA_HDod":
                        if (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_SboCheckBox.Checked)
                        {
                            CALLAZA_p_Items["CALLAZA_EDodOd"].CALLAZA_p_SboItem.Enabled = true;
                            CALLAZA_p_Items["CALLAZA_EDodDo"].CALLAZA_p_SboItem.Enabled = true;
                            CALLAZA_p_Items["CALLAZA_CSkup"].CALLAZA_p_SboItem.Enabled = true;

                            CALLAZA_p_Items["CALLAZA_BSkup"].CALLAZA_p_SboItem.Enabled = true;
                        }
                        else
                        {
                            // Focus moves to the method combo before the supplier fields are
                            // disabled, so none of the disabled items keeps focus.
                            CALLAZA_p_SboForm.ActiveItem = "CALLAZA_CMet";

                            CALLAZA_p_Items["CALLAZA_EDodOd"].CALLAZA_p_ValueConverted = "";
                            CALLAZA_p_Items["CALLAZA_EDodDo"].CALLAZA_p_ValueConverted = "";
                            CALLAZA_p_Items["CALLAZA_CSkup"].CALLAZA_p_ValueConverted = "";

                            CALLAZA_p_Items["CALLAZA_EDodOd"].CALLAZA_p_SboItem.Enabled = false;
                            CALLAZA_p_Items["CALLAZA_EDodDo"].CALLAZA_p_SboItem.Enabled = false;
                            CALLAZA_p_Items["CALLAZA_CSkup"].CALLAZA_p_SboItem.Enabled = false;
                            CALLAZA_p_Items["CALLAZA_ESkup"].CALLAZA_p_ValueConverted = "";
                            CALLAZA_p_Items["CALLAZA_ESkupX"].CALLAZA_p_ValueConverted = "0x";
                            CALLAZA_p_Items["CALLAZA_BSkup"].CALLAZA_p_SboItem.Enabled = false;
                            _htBSkup.Clear();
                        }

                        // After the toggle, the supplier method combo follows the checkbox under
                        // filter D and is disabled under any other filter.
                        if (CALLAZA_p_Items["CALLAZA_CFltPM"].CALLAZA_p_ValueConverted == "D")//Par/Doklady
                        {
                            if (!((CheckBox)CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_SboCheckBox).Checked)
                            {
                                CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_ValueConverted = "";
                            }
                            CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_SboItem.Enabled = ((CheckBox)CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_SboCheckBox).Checked;
                        }
                        else
                        {
                            CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_SboItem.Enabled = false;
                        }
                        break;                                       
                    // Mirror of the supplier case for the customer side, using _htBSkupO and the
                    // customer method combo.
                    case "CALLAZA_HOdb":
                        if (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_SboCheckBox.Checked)
                        {
                            CALLAZA_p_Items["CALLAZA_EOdbOd"].CALLAZA_p_SboItem.Enabled = true;
                            CALLAZA_p_Items["CALLAZA_EOdbDo"].CALLAZA_p_SboItem.Enabled = true;
                            CALLAZA_p_Items["CALLAZA_CSkupO"].CALLAZA_p_SboItem.Enabled = true;

                            CALLAZA_p_Items["CALLAZA_BSkupO"].CALLAZA_p_SboItem.Enabled = true;
                        }
                        else
                        {
                            CALLAZA_p_SboForm.ActiveItem = "CALLAZA_CMet";

                            CALLAZA_p_Items["CALLAZA_EOdbOd"].CALLAZA_p_ValueConverted = "";
                            CALLAZA_p_Items["CALLAZA_EOdbDo"].CALLAZA_p_ValueConverted = "";
                            CALLAZA_p_Items["CALLAZA_CSkupO"].CALLAZA_p_ValueConverted = "";

                            CALLAZA_p_Items["CALLAZA_EOdbOd"].CALLAZA_p_SboItem.Enabled = false;
                            CALLAZA_p_Items["CALLAZA_EOdbDo"].CALLAZA_p_SboItem.Enabled = false;
                            CALLAZA_p_Items["CALLAZA_CSkupO"].CALLAZA_p_SboItem.Enabled = false;
                            CALLAZA_p_Items["CALLAZA_ESkupO"].CALLAZA_p_ValueConverted = "";
                            CALLAZA_p_Items["CALLAZA_ESkuOX"].CALLAZA_p_ValueConverted = "0x";
                            CALLAZA_p_Items["CALLAZA_BSkupO"].CALLAZA_p_SboItem.Enabled = false;
                            _htBSkupO.Clear();
                        }

                        if (CALLAZA_p_Items["CALLAZA_CFltPM"].CALLAZA_p_ValueConverted == "D")//Par/Doklady
                        {
                            if (!((CheckBox)CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboCheckBox).Checked)
                            {
                                CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_ValueConverted = "";
                            }
                            CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_SboItem.Enabled = ((CheckBox)CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboCheckBox).Checked;
                        }
                        else
                        {
                            CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_SboItem.Enabled = false;
                        }
                        break;
                    // Checked means no fixed due date: the date is cleared and locked and the day
                    // count takes U_WELRILIO_ZDS. Unchecked restores date entry with a count of
                    // "0" and clicks the date field.
                    case "CALLAZA_HDle":
                        if (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_SboCheckBox.Checked)
                        {
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDSpl", "");
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EZDS", CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_ZDS"].ToString());
                            CALLAZA_p_SboForm.ActiveItem = "CALLAZA_CMet";
                            CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_SboItem.Enabled = false;
                            CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_SboItem.Enabled = true;
                        }
                        else
                        {
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDSpl", "");
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EZDS", "0");
                            CALLAZA_p_SboForm.ActiveItem = "CALLAZA_CMet";                          
                            CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_SboItem.Enabled = true;
                            CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_SboItem.Enabled = false;

                            CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_SboItem.Click();
                        }                       
                 
                        break;
                       
                    // Checks run in a fixed order, and each one runs only if the earlier ones
                    // passed. The first failure shows its own message and ends the chain.
                    case "3":
                        #region OK
                        // A payment method is required before anything else is checked.
                        if (CALLAZA_p_Items["CALLAZA_CMet"].CALLAZA_p_ValueConverted == "")
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_01");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        else if (!callaza_i_bPermission)
                        { 
                            
                        }
                        else
                        {
                            bool bOk = true;

                            if (bOk) //Datum splatnosti a Zadna datum splatnosti
                            {
                                // Without the no-date box, a due date must be entered.
                                if (!((CheckBox)CALLAZA_p_Items["CALLAZA_HDle"].CALLAZA_p_SboCheckBox).Checked && CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_ValueConverted == "")
                                {
                                    bOk = false;
                                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_02");
                                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                }
                                else if (!((CheckBox)CALLAZA_p_Items["CALLAZA_HDle"].CALLAZA_p_SboCheckBox).Checked)
                                { 
                                    // Today and the due date both go through CALLAZA_m_ParseInt
                                    // and are compared as numbers. A due date whose number is
                                    // smaller than today's is rejected. The check relies on both
                                    // strings having the same digit layout.
                                    string sSpl = CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_ValueConverted;
                                    string sToday = CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false);
                                    if (base.CALLAZA_m_ParseInt(sToday) > base.CALLAZA_m_ParseInt(sSpl))
                                    {
                                        bOk = false;
                                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_03");
                                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    }
                                }
                            }

                              
                            // Under filter D, each checked side needs its own method.
                            if (bOk && CALLAZA_p_Items["CALLAZA_CFltPM"].CALLAZA_p_ValueConverted == "D")//Par/Doklady
                            { 
                                // && binds tighter than ||, so this is (supplier checked and its
                                // method empty) or (customer checked and its method empty).
                                if (((CheckBox)CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_SboCheckBox).Checked && CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_ValueConverted == ""
                                  || ((CheckBox)CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboCheckBox).Checked && CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_ValueConverted == "" )
                                {
                                    bOk = false;
                                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_04");
                                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                }  
                            }
                          

                            // The method-specific check comes last. Only when it returns true are
                            // the values copied and the next form opened.
                            if (bOk && CALLAZA_m_SpecificValidation(CALLAZA_p_Items["CALLAZA_CMet"].CALLAZA_p_ValueConverted))
                            {
                                CALLAZA_m_Continue();
                            }
                        }
                        #endregion

                        break;
                       
                    #region FZPP
                    // Clears the previous picker result and flag before opening the series picker,
                    // so an old result is not applied if the picker closes without setting them.
                    case "CALLAZA_BPD":
                        _bActiveFZPP = false;
                        _sSeriesPP = "";      
                        _sGroupedPP = "";
                        _sInstPPP = "";

                        // The caller is set before CALLAZA_m_CreateForm, as for every form opened
                        // from this class.
                        CALLAZA_p_CallerForm = this;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPP", this);
                        break;
                    #endregion

                    #region FZCB
                    // Both group buttons share one helper. The button UID decides which side's
                    // table and statement are used.
                    case "CALLAZA_BSkup":
                    case "CALLAZA_BSkupO":
                        m_GetFZCB(pVal.ItemUID);
                        break;
                    #endregion

                    #region FZPOB
                    case "CALLAZA_BPob":
                        m_GetFZPOB();
                        break;
                    // Checking opens the branch picker. Unchecking drops the selection and blanks
                    // EPob in the form parameters. Indexer assignment adds the key if it is
                    // missing, and CALLAZA_m_Continue overwrites the value later anyway.
                    case "CALLAZA_HPob":
                        if (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_SboCheckBox.Checked)
                        {
                            m_GetFZPOB();
                        }
                        else
                        {
                            callaza_i_htFormParams["CALLAZA_EPob"] = "";
                            _htPob.Clear();
                        }
                        break;
                    #endregion

                    
                } 
            }
            catch
            {

            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region SPECIFIC FUNCIONS

        /// <summary>
        /// Fills combos and choose-from-lists, applies the defaults from settings, sets which due
        /// field is active, switches to OK mode, and finally reads the IBAN date. Any exception
        /// stops the remaining steps and is shown in a message box.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                #region BASIC
                // All six toolbar switches are passed as false.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // Both account combos use the same list, from statement 91.
                base.CALLAZA_m_SetItemValidValuesDB((ComboBox)CALLAZA_p_SboForm.Items.Item("CALLAZA_CUcOd").Specific, callaza_i_sSelectVV_Ucet, false);
                base.CALLAZA_m_SetItemValidValuesDB((ComboBox)CALLAZA_p_SboForm.Items.Item("CALLAZA_CUcDo").Specific, callaza_i_sSelectVV_Ucet, false);
                // The method combos take the payment methods (statement 92), the currency combo the currencies (95).
                foreach (string sCombo in new string[] { "CALLAZA_CMet", "CALLAZA_CDodPM", "CALLAZA_COdbPM", "CALLAZA_CMen" })
                    base.CALLAZA_m_SetItemValidValuesDB((ComboBox)CALLAZA_p_SboForm.Items.Item(sCombo).Specific, CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, sCombo == "CALLAZA_CMen" ? 95 : 92), false);
                // Items come from @WELRILIO_BVV rows for this form and item, shown as value and
                // description. The default comes from setting U_WELRILIO_PRJ.
                SAPbouiCOM.ComboBox oItemCtrl = (ComboBox)CALLAZA_p_SboForm.Items.Item("CALLAZA_CPrj").Specific; base.CALLAZA_m_SetItemValidValuesDB((ComboBox)oItemCtrl, "SELECT U_CALLAZA_VAL AS \"Kod\",U_CALLAZA_DSK AS \"Popis\" FROM \"@WELRILIO_BVV\" WHERE U_CALLAZA_FORM='CALLAZA_FVPLN' AND U_CALLAZA_ITEM='CALLAZA_CPrj' ORDER BY U_WELRILIO_VV", false); oItemCtrl.ExpandType = BoExpandType.et_ValueDescription;
                CALLAZA_p_Items["CALLAZA_CPrj"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PRJ"].ToString();               
                // The filter combo uses the same table, keyed by item CALLAZA_CFltPM.
                oItemCtrl = (ComboBox)CALLAZA_p_SboForm.Items.Item("CALLAZA_CFltPM").Specific; base.CALLAZA_m_SetItemValidValuesDB((ComboBox)oItemCtrl, "SELECT U_CALLAZA_VAL AS \"Kod\",U_CALLAZA_DSK AS \"Popis\" FROM \"@WELRILIO_BVV\" WHERE U_CALLAZA_FORM='CALLAZA_FVPLN' AND U_CALLAZA_ITEM='CALLAZA_CFltPM' ORDER BY U_WELRILIO_VV", false); oItemCtrl.ExpandType = BoExpandType.et_ValueDescription;
                #endregion

                #region DODAVATEL/ODBERATEL              

                // Object type 2 with the condition CardType = S limits the supplier lists to
                // suppliers. The customer lists below use C.
                callaza_i_sboCFL_DodOd = CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EDodOd", "CALLAZA_CFL_DodOd", "2", "CardCode", BoConditionOperation.co_EQUAL, "CardType", "S");
                callaza_i_sboCFL_DodDo = CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EDodDo", "CALLAZA_CFL_DodDo", "2", "CardCode", BoConditionOperation.co_EQUAL, "CardType", "S");

                string sDPD = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PD"].ToString();
                string sDPPP = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_DP"].ToString();
                string sJEXAP = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_JE"].ToString();

                // The supplier side starts checked. The customer side starts unchecked and is
                // switched on only when settings PD, DP or JE is Y.
                CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_ValueConverted = "Y";
                CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_ValueConverted = "N";
                if (sDPD == "Y" || sDPPP == "Y" || sJEXAP == "Y")
                {                  
                    CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_ValueConverted = "Y";

                    CALLAZA_p_Items["CALLAZA_EOdbOd"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_EOdbDo"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_CSkupO"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_BSkupO"].CALLAZA_p_SboItem.Enabled = true;

                    callaza_i_sboCFL_OdbOd = CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EOdbOd", "CALLAZA_CFL_OdbOd", "2", "CardCode", BoConditionOperation.co_EQUAL, "CardType", "C");
                    callaza_i_sboCFL_OdbDo = CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EOdbDo", "CALLAZA_CFL_OdbDo", "2", "CardCode", BoConditionOperation.co_EQUAL, "CardType", "C");
                }
                #endregion

                #region Parameters in Control
                // An empty setting leaves the method unset. The inner catch keeps a bad default
                // from aborting the rest of the load.
                string sPPDPM = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PPDPM"].ToString();
                if (sPPDPM != "")
                {
                    try
                    {
                        CALLAZA_p_Items["CALLAZA_CMet"].CALLAZA_p_ValueConverted = sPPDPM;
                        m_SetPaymentMethod(sPPDPM);
                    }
                    catch
                    { }
                }

                #endregion

                CALLAZA_p_Items["CALLAZA_HGrp"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PPDZP"].ToString();

                #region POM.OB.
                // When the default filter is D, each per-side method combo copies the Enabled
                // state of its side checkbox. Otherwise both are disabled.
                CALLAZA_p_Items["CALLAZA_CFltPM"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PPDVF"].ToString();

                if (CALLAZA_p_Items["CALLAZA_CFltPM"].CALLAZA_p_ValueConverted == "D")//Par/Doklady
                {
                    CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_SboItem.Enabled = CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_SboItem.Enabled;
                    CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_SboItem.Enabled = CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_SboItem.Enabled;
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_SboItem.Enabled = false;
                }
                #endregion

                // The currency starts as the add-on's local currency.
                CALLAZA_p_Items["CALLAZA_CMen"].CALLAZA_p_ValueConverted = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
               
                // The default range runs from 0 up to 999999999.99.
                CALLAZA_p_Items["CALLAZA_ECasOd"].CALLAZA_p_ValueConverted = "0";
                CALLAZA_p_Items["CALLAZA_ECasDo"].CALLAZA_p_ValueConverted = "999999999.99";

                // These three checkboxes take their start values straight from settings.
                CALLAZA_p_Items["CALLAZA_HPrPap"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PPDTP"].ToString();
                CALLAZA_p_Items["CALLAZA_HPA"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PPDTA"].ToString();
                CALLAZA_p_Items["CALLAZA_HPNAK"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PNAK"].ToString();               
                CALLAZA_p_Items["CALLAZA_ESkupX"].CALLAZA_p_ValueConverted = "0x";
                CALLAZA_p_Items["CALLAZA_ESkuOX"].CALLAZA_p_ValueConverted = "0x";

                #region POBOCKA

                // The branch checkbox and button are shown only when branches are enabled.
                // Otherwise both are hidden.
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    CALLAZA_p_Items["CALLAZA_HPob"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_BPob"].CALLAZA_p_SboItem.Visible = true;
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_HPob"].CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items["CALLAZA_BPob"].CALLAZA_p_SboItem.Visible = false;
                }
                #endregion

                CALLAZA_p_Bussiness.CALLAZA_m_CorrectNegativeValues_BAmP("PLN");               

                if (!CALLAZA_p_SboForm.Selected)
                {
                    CALLAZA_p_SboForm.Select();
                }



                // The checkbox is not set in this method, so its state as the form opens decides
                // which due field is enabled and active.
                if (((CheckBox)CALLAZA_p_Items["CALLAZA_HDle"].CALLAZA_p_SboCheckBox).Checked)
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDSpl", "");
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EZDS", CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_ZDS"].ToString());
                    CALLAZA_p_SboForm.ActiveItem = "CALLAZA_EZDS";      
                    CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_SboItem.Enabled = true;                    
                }
                else
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDSpl", "");
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EZDS", "0");
                    CALLAZA_p_SboForm.ActiveItem = "CALLAZA_EDSpl";
                    CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_SboItem.Enabled = false;
                }
                 



                CALLAZA_m_ModeOk();
                // Last step, so p_DatumIBAN stays "" whenever an earlier step threw.
                _sDatumIBAN = CALLAZA_p_Bussiness.m_GetDatumIBAN();

            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Looks up a code for the method and runs checks for that code. Codes not listed pass with
        /// no checks. Errors are gathered into one message under a header from key _01. The ISO
        /// currency check runs only if no error was gathered.
        /// </summary>
        private bool CALLAZA_m_SpecificValidation(string callaza_a_sMet)
        {
            bool bOk = true;
            System.Data.DataTable oTable = null;

            try
            {
                ArrayList arrErrs = new ArrayList();
                string sQuery = "";

                sQuery = callaza_i_sSelectStrOut.Replace("callaza_parameter", m_EscapeSql(callaza_a_sMet));
                // Statement 2 is run with the escaped method code. Its first value chooses the
                // case.
                switch (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sQuery))
                {
                    
                    case "M02O":
                    case "M04O":
                    case "D02O":
                    case "C03O":
                    case "C06O": 
                    case "C07O":
                    case "M05O":
                        // For these codes the method must produce a non-empty first value from
                        // statement 3.
                        sQuery = callaza_i_sSelectValidMe.Replace("callaza_parameter", m_EscapeSql(callaza_a_sMet));
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sQuery) == "")
                        {
                            arrErrs.Add("CALLAZA_m_SpecificValidation_02");
                        }
                        break;
                    #region S02 - Non-SEPA/EEA
                    case "S02O":
                    #endregion
                    #region S03 - ABA
                    case "S03O":
                    #endregion
                    #region S04 - G.I.R.O.
                    case "S04O":
                    #endregion
                    #region S01 - SEPA/EEA
                    case "S01O":
                        // For the S codes, missing swift or iban each add an error, and the
                        // currency must be exactly "EUR". With no row at all, the method fails at
                        // once with message key _04.
                        sQuery = callaza_i_sSelectValidMe2.Replace("callaza_parameter", m_EscapeSql(callaza_a_sMet));
                        oTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sQuery, true);
                        if (oTable != null && oTable.Rows.Count > 0)
                        {
                            if (oTable.Rows[0]["swift"].ToString() == "")
                            {
                                arrErrs.Add("CALLAZA_m_SpecificValidation_02");
                            }
                            if (oTable.Rows[0]["iban"].ToString() == "")
                            {
                                arrErrs.Add("CALLAZA_m_SpecificValidation_03");
                            }
                            if (CALLAZA_p_Items["CALLAZA_CMen"].CALLAZA_p_ValueConverted != "EUR")
                            {
                                arrErrs.Add("CALLAZA_m_SpecificValidation_05");
                            }
                        }
                        else
                        {
                            // Here bOk is false but arrErrs stays empty, so the ISO currency check
                            // below still runs and can show a second message.
                            bOk = false;
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SpecificValidation_04");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;

                        #endregion
                    
                    default:
                        break;
                }    

                
              

                // Example: missing SWIFT and a non-EUR currency give the _01 header followed by
                // the texts for _02 and _05, each on its own line.
                if (arrErrs.Count > 0)
                {
                    bOk = false;
                    string sMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SpecificValidation_01");
                    foreach (string sErr in arrErrs)
                    {
                        sMsg = sMsg + "\n" + CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, sErr);
                    }
                    CALLAZA_p_SboApplication.MessageBox(sMsg, 1, "", "", "");
                }
                else
                {
                    #region CURRENCY - ISO            
                    CALLAZA_p_Bussiness.CALLAZA_m_GetISOCurrCod(CALLAZA_p_Items["CALLAZA_CMen"].CALLAZA_p_ValueConverted, out callaza_i_sErrMsg);
                    if (callaza_i_sErrMsg != "")
                    {
                        bOk = false;
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // oTable stays null except in the S cases.
                CALLAZA_p_Bussiness.CALLAZA_m_ReleaseDataTable(oTable);                
            }

            return bOk;
        }

        /// <summary>
        /// Copies every filter value into CALLAZA_p_FormParams and opens the proposal form with
        /// this form as caller.
        /// </summary>
        private void CALLAZA_m_Continue()
        {
            try
            {
                #region SET FORM PARAMS
                // The keys are added only on the first call, so later calls reuse the table that
                // CALLAZA_p_FormParams exposes.
                if (callaza_i_htFormParams.Count == 0)
                {
                    callaza_i_htFormParams.Add("CALLAZA_EDatOd", "");
                    callaza_i_htFormParams.Add("CALLAZA_EDatDo", "");

                    callaza_i_htFormParams.Add("CALLAZA_HDod", "");
                    callaza_i_htFormParams.Add("CALLAZA_EDodOd", "");
                    callaza_i_htFormParams.Add("CALLAZA_EDodDo", "");
                    callaza_i_htFormParams.Add("CALLAZA_CSkup", "");
                    callaza_i_htFormParams.Add("CALLAZA_CDodPM", "");

                    callaza_i_htFormParams.Add("CALLAZA_HOdb", "");
                    callaza_i_htFormParams.Add("CALLAZA_EOdbOd", "");
                    callaza_i_htFormParams.Add("CALLAZA_EOdbDo", "");
                    callaza_i_htFormParams.Add("CALLAZA_CSkupO", "");
                    callaza_i_htFormParams.Add("CALLAZA_COdbPM", "");

                    callaza_i_htFormParams.Add("CALLAZA_HPob", "");
                    callaza_i_htFormParams.Add("CALLAZA_EPob", "");

                    callaza_i_htFormParams.Add("CALLAZA_ECasOd", "");
                    callaza_i_htFormParams.Add("CALLAZA_ECasDo", "");
                    callaza_i_htFormParams.Add("CALLAZA_CMen", "");

                    callaza_i_htFormParams.Add("CALLAZA_HDle", "");
                    callaza_i_htFormParams.Add("CALLAZA_EZDS", "");
                    callaza_i_htFormParams.Add("CALLAZA_EDSpl", "");

                    callaza_i_htFormParams.Add("CALLAZA_CMet", "");

                    callaza_i_htFormParams.Add("CALLAZA_CUcOd", "");
                    callaza_i_htFormParams.Add("CALLAZA_CUcDo", "");

                    callaza_i_htFormParams.Add("CALLAZA_CPrjOd", "");
                    callaza_i_htFormParams.Add("CALLAZA_CPrjDo", "");

                    callaza_i_htFormParams.Add("CALLAZA_HGrp", "");                    
                    callaza_i_htFormParams.Add("CALLAZA_HPrPap", "");
                    callaza_i_htFormParams.Add("CALLAZA_HPA", "");

                    callaza_i_htFormParams.Add("CALLAZA_CFltPM", "");

                    callaza_i_htFormParams.Add("CALLAZA_CPrj", "");
                    callaza_i_htFormParams.Add("CALLAZA_CPD", "");
                    callaza_i_htFormParams.Add("CALLAZA_HPNAK", "");
                    callaza_i_htFormParams.Add("CALLAZA_HOkaP", "");
                }              

                callaza_i_htFormParams["CALLAZA_EDatOd"] = CALLAZA_p_Items["CALLAZA_EDatOd"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_EDatDo"] = CALLAZA_p_Items["CALLAZA_EDatDo"].CALLAZA_p_ValueConverted;

                callaza_i_htFormParams["CALLAZA_HDod"] = CALLAZA_p_Items["CALLAZA_HDod"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_EDodOd"] = CALLAZA_p_Items["CALLAZA_EDodOd"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_EDodDo"] = CALLAZA_p_Items["CALLAZA_EDodDo"].CALLAZA_p_ValueConverted;
                // The group selection is passed as keys joined by "," without quotes. Keys 3 and 7
                // give "3,7" or "7,3", because Hashtable order is unspecified.
                callaza_i_htFormParams["CALLAZA_CSkup"] = m_SetValueFZCB(_htBSkup, "INT");
                callaza_i_htFormParams["CALLAZA_CDodPM"] = CALLAZA_p_Items["CALLAZA_CDodPM"].CALLAZA_p_ValueConverted;

                callaza_i_htFormParams["CALLAZA_HOdb"] = CALLAZA_p_Items["CALLAZA_HOdb"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_EOdbOd"] = CALLAZA_p_Items["CALLAZA_EOdbOd"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_EOdbDo"] = CALLAZA_p_Items["CALLAZA_EOdbDo"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_CSkupO"] = m_SetValueFZCB(_htBSkupO, "INT");
                callaza_i_htFormParams["CALLAZA_COdbPM"] = CALLAZA_p_Items["CALLAZA_COdbPM"].CALLAZA_p_ValueConverted;

                callaza_i_htFormParams["CALLAZA_HPob"] = CALLAZA_p_Items["CALLAZA_HPob"].CALLAZA_p_ValueConverted;
                // Branch keys joined by ",". The value is blanked below when the branch checkbox
                // is N.
                callaza_i_htFormParams["CALLAZA_EPob"] = m_SetValueFZPOB(_htPob);

                if (callaza_i_htFormParams["CALLAZA_HPob"].ToString() == "N")
                {
                    callaza_i_htFormParams["CALLAZA_EPob"] = "";
                }

                callaza_i_htFormParams["CALLAZA_ECasOd"] = CALLAZA_p_Items["CALLAZA_ECasOd"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_ECasDo"] = CALLAZA_p_Items["CALLAZA_ECasDo"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_CMen"] = CALLAZA_p_Items["CALLAZA_CMen"].CALLAZA_p_ValueConverted;

                callaza_i_htFormParams["CALLAZA_HDle"] = CALLAZA_p_Items["CALLAZA_HDle"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_EZDS"] = CALLAZA_p_Items["CALLAZA_EZDS"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_EDSpl"] = CALLAZA_p_Items["CALLAZA_EDSpl"].CALLAZA_p_ValueConverted;

                callaza_i_htFormParams["CALLAZA_CMet"] = CALLAZA_p_Items["CALLAZA_CMet"].CALLAZA_p_ValueConverted;

                callaza_i_htFormParams["CALLAZA_CUcOd"] = CALLAZA_p_Items["CALLAZA_CUcOd"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_CUcDo"] = CALLAZA_p_Items["CALLAZA_CUcDo"].CALLAZA_p_ValueConverted;

                callaza_i_htFormParams["CALLAZA_CPrjOd"] = CALLAZA_p_Items["CALLAZA_CPrjOd"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_CPrjDo"] = CALLAZA_p_Items["CALLAZA_CPrjDo"].CALLAZA_p_ValueConverted;

                callaza_i_htFormParams["CALLAZA_HGrp"] = CALLAZA_p_Items["CALLAZA_HGrp"].CALLAZA_p_ValueConverted;                
                callaza_i_htFormParams["CALLAZA_HPrPap"] = CALLAZA_p_Items["CALLAZA_HPrPap"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_HPA"] = CALLAZA_p_Items["CALLAZA_HPA"].CALLAZA_p_ValueConverted;

                callaza_i_htFormParams["CALLAZA_CFltPM"] = CALLAZA_p_Items["CALLAZA_CFltPM"].CALLAZA_p_ValueConverted;

                callaza_i_htFormParams["CALLAZA_CPrj"] = CALLAZA_p_Items["CALLAZA_CPrj"].CALLAZA_p_ValueConverted;
                // The key is CALLAZA_CPD, but its value comes from item CALLAZA_EPD.
                callaza_i_htFormParams["CALLAZA_CPD"] = CALLAZA_p_Items["CALLAZA_EPD"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_HPNAK"] = CALLAZA_p_Items["CALLAZA_HPNAK"].CALLAZA_p_ValueConverted;
                callaza_i_htFormParams["CALLAZA_HOkaP"] = CALLAZA_p_Items["CALLAZA_HOkaP"].CALLAZA_p_ValueConverted;
                #endregion

                // The flag is cleared before the proposal form opens. It is raised again through
                // CALLAZA_p_ActiveFDPLN, and the next activation then resets the series and the
                // date fields.
                callaza_i_bActiveFDPLN = false;
                CALLAZA_p_CallerForm = this;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPLN", this);
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
        }

        #region SKUPINY
        /// <summary>
        /// Fills the group picker parameters for one side and opens the picker. If a UID other than
        /// the two group buttons is passed, DATA, SELECT and TITLE keep their previous values.
        /// </summary>
        private void m_GetFZCB(string a_sItem)
        {
            try
            {                
                if (_htFParamsFZCB.Count == 0)
                {
                    _htFParamsFZCB.Add("ITEM", "");
                    _htFParamsFZCB.Add("DATA", "");
                    _htFParamsFZCB.Add("SELECT", "");
                    _htFParamsFZCB.Add("TITLE", "");
                }
                _htFParamsFZCB["ITEM"] = a_sItem;

                switch (a_sItem)
                {
                    case "CALLAZA_BSkup":
                        // The live hashtable is passed as DATA, so the picker's changes are
                        // visible here without copying. The activate handler then rebuilds the
                        // text from it.
                        _htFParamsFZCB["DATA"] = _htBSkup;
                        _htFParamsFZCB["SELECT"] = callaza_i_sSelectVV_OCRG.Replace("callaza_parameter", "S");
                        _htFParamsFZCB["TITLE"] = CALLAZA_p_Items["CALLAZA_LSkup"].CALLAZA_p_SboStaticText.Caption;     
                        break;
                    case "CALLAZA_BSkupO":
                        _htFParamsFZCB["DATA"] = _htBSkupO;
                        _htFParamsFZCB["SELECT"] = callaza_i_sSelectVV_OCRG.Replace("callaza_parameter", "C");
                        _htFParamsFZCB["TITLE"] = CALLAZA_p_Items["CALLAZA_LSkupO"].CALLAZA_p_SboStaticText.Caption;
                        break;
                }

                // The flag is cleared before the picker opens. The picker raises it again through
                // CALLAZA_p_ActiveFZCB.
                _bActiveFZCB = false;
                CALLAZA_p_CallerForm = this;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCB", this);
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
        }
                    
        /// <summary>
        /// Joins the keys with ",". With type INT the keys stay bare, with any other type each key
        /// is wrapped in single quotes, so keys A and B give "'A','B'". Keys are not escaped, and
        /// the order is Hashtable order. An empty table returns "".
        /// </summary>
        private string m_SetValueFZCB(Hashtable a_htTmp, string a_sType)
        {
            string f_sValue = "";
            try
            {                
                if (a_htTmp.Count > 0)
                {    
                    string sHlp;
                    foreach (System.Collections.DictionaryEntry itm in a_htTmp)
                    {
                        sHlp = itm.Key.ToString();
                        if (a_sType == "INT")
                        {
                            sHlp = sHlp + ",";
                        }
                        else
                        {
                            sHlp = "'" + sHlp + "',";
                        }
                        f_sValue = f_sValue + sHlp;
                    }

                    if (f_sValue != "")
                    {
                        // Drops the trailing "," after the last key.
                        f_sValue = f_sValue.Substring(0, f_sValue.Length - 1);
                    }
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            return f_sValue;
        }
        #endregion

        #region POBOCKY



        /// <summary>
        /// Passes _htPob as DATA and the branch statement, keyed by the escaped company user name,
        /// then opens the branch picker with the flag cleared.
        /// </summary>
        private void m_GetFZPOB()
        {
            try
            {
                if (_htFParamsFZPOB.Count == 0)
                {
                    _htFParamsFZPOB.Add("DATA", "");
                    _htFParamsFZPOB.Add("SELECT", "");
                } 
                
                _htFParamsFZPOB["DATA"] = _htPob;
                _htFParamsFZPOB["SELECT"] = callaza_i_sSelectOBPL.Replace("callaza_parameter", m_EscapeSql(CALLAZA_p_SboCompany.UserName));

                _bActiveFZPOB = false;
                CALLAZA_p_CallerForm = this;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPOB", this);
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Same joining as the INT form of m_SetValueFZCB. Keys 2 and 5 give "2,5" in Hashtable
        /// order.
        /// </summary>
        private string m_SetValueFZPOB(Hashtable a_htTmp)
        {
            string f_sValue = "";
            try
            {                
                if (a_htTmp.Count > 0)
                {
                    string sHlp;
                    foreach (System.Collections.DictionaryEntry itm in a_htTmp)
                    {
                        sHlp = itm.Key.ToString();                        
                        sHlp = sHlp + ",";
                        f_sValue = f_sValue + sHlp;
                    }

                    if (f_sValue != "")
                    {
                        f_sValue = f_sValue.Substring(0, f_sValue.Length - 1);
                    }
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            return f_sValue;
        }
        #endregion

        /// <summary>
        /// Recomputes everything that depends on the method. It is called from CALLAZA_m_LoadForm,
        /// from the method combo handler and after the series picker returns.
        /// </summary>
        private void m_SetPaymentMethod(string a_sValue)
        {            
            try
            {
                // Reset first, so a method without a submodule, or an exception in the lookups,
                // leaves the permission false.
                callaza_i_bPermission = false;
                string sSubModul = CALLAZA_p_Bussiness.CALLAZA_m_GetSubModulFromPayMethCod(a_sValue);
                if (sSubModul != "")
                {
                    // Checked against module PLPR with the demo flag of CALLAZA_DEMO.
                    callaza_i_bPermission = CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PLPR", sSubModul, CALLAZA_DEMO.CALLAZA_p_UseDemo, true);
                }

                #region SET BANKA
                string sQuery = callaza_i_sSelectBanka.Replace("callaza_parameter", m_EscapeSql(a_sValue));
                string sValue = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sQuery);
                // The bank field shows the first value of statement 1 for this method.
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EBanka", sValue);
                #endregion

                #region HOkaP
                // InstP is reset to N on every method change. The box is enabled only for
                // submodules S01 to S04 and disabled for any other.
                CALLAZA_p_Items["CALLAZA_HOkaP"].CALLAZA_p_ValueConverted = "N";
                if (sSubModul == "S01" || sSubModul == "S02" || sSubModul == "S03" || sSubModul == "S04")
                {
                    CALLAZA_p_Items["CALLAZA_HOkaP"].CALLAZA_p_SboItem.Enabled = true;
                }
                else if (CALLAZA_p_Items["CALLAZA_HOkaP"].CALLAZA_p_SboItem.Enabled)
                {
                    CALLAZA_p_Items["CALLAZA_HOkaP"].CALLAZA_p_SboItem.Enabled = false;
                }
                #endregion
            }
            catch
            {
            }
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL string literal: a'b becomes a''b.
        /// Null stays null, and String.Replace with a null replacement removes the placeholder from
        /// the query.
        /// </summary>
        private static string m_EscapeSql(string a_sValue)
        {
            return a_sValue == null ? null : a_sValue.Replace("'", "''");
        }

        #endregion
       
    }
}
