/*
 * Shows a selection dialog for a CALLAZA_FVPLN parent form that lists series in matrix
 * CALLAZA_MPP, filled from the first SQL select in the form's XML source. When OK is pressed in
 * add mode, the form walks the matrix rows and requires every ticked row to share currency,
 * method, grouped and InstP values. It then joins the ticked series into a comma list and compares
 * two duplicate-number queries before writing the list, grouped flag and InstP value back to the
 * parent and closing. Cancel clears the parent's series. Double-clicking a row stores its series
 * in CALLAZA_p_Series and opens CALLAZA_FDPPLN with this form as parent. CALLAZA_m_LoadForm runs
 * at load and binds the matrix and data sources that the event handlers read.
 */
using System;
using System.Collections;
using CALLAZA.Base.Form;
using CALLAZA.Base.AddOn;
using CALLAZA.Base;
using SAPbouiCOM;
using CALLAZA.Base.Entity;

namespace CALLAZA.BANKA
{
    public class CALLAZA_FZPP : CALLAZA_Form
    {
        /************************************************************************
         * Class variables definition
         ************************************************************************/

        private CALLAZA_AddOn                   callaza_i_clsAddOn              = null;
        /// <summary>
        /// Form name passed with the add-on code when looking up localized error messages.
        /// </summary>
        private string                      callaza_i_sFormName             = "CALLAZA_FZPP";
        private string                      callaza_i_sErrMsg               = string.Empty;

        /// <summary>
        /// Series of the last double-clicked row, read by the child detail form through
        /// CALLAZA_p_Series.
        /// </summary>
        private string _sSeries = "";

        private Hashtable                   _htFZPPParams               = new Hashtable();

        private Matrix                      _sboMatrix;
        /// <summary>
        /// These user data sources back the matrix columns, and GetLineData copies one row's values
        /// into them, so the validation loop reads the matrix one row at a time.
        /// </summary>
        private UserDataSource              _usdSeries;
        private UserDataSource              _usdMena;
        private UserDataSource              _usdMethod;
        private UserDataSource              _usdGrouped;
        private UserDataSource              _usdYN;
        private UserDataSource              _usdInstP;

        /// <summary>
        /// SQL texts are loaded once in the constructor; the two duplicate-check selects contain
        /// the placeholder callaza_parameter, which is replaced with the comma-separated series
        /// list.
        /// </summary>
        private string callaza_i_sSelectMatrix = "";
        private string callaza_i_sSelectDuplDoklad1 = "";
        private string callaza_i_sSelectDuplDoklad2 = "";

        /// <summary>
        /// Set only when the parent's full type name matches CALLAZA_FVPLN; otherwise it stays
        /// null.
        /// </summary>
        private CALLAZA_FVPLN _clsFVPLN = null;
        
        public CALLAZA_FZPP(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            if (callaza_a_ParentObject != null)
            {
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.BANKA.CALLAZA_FVPLN": _clsFVPLN = (CALLAZA_FVPLN)CALLAZA_p_ParentObject; break;
                }
            }


            // Selects 1, 2 and 3 of the SQL source file hold the matrix query and the two
            // duplicate-check queries.
            callaza_i_sSelectMatrix = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectDuplDoklad1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectDuplDoklad2 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);    

        }
        /************************************************************************
         * Class properties definition
         ************************************************************************/
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public string CALLAZA_p_Series
        {
            get
            {
                return _sSeries;
            }
        }

        /************************************************************************
         * Class methods definition - user
        ************************************************************************/
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // Only data rows (Row above zero) open the detail of a series.
                if (pVal.Row > 0)
                {
                    if (pVal.ItemUID == "CALLAZA_MPP")
                    {
                        CALLAZA_m_DetailDavky(ref pVal);
                    }
                }
            }
            catch { }

            // The base handler runs even when the detail call threw, because the empty catch
            // swallows the error; the base handler also sets BubbleEvent.
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Defaults to true so every button other than a failing OK passes through to the base
            // handler.
            BubbleEvent = true;

            try
            {
                switch (pVal.ItemUID)
                {
                    case "1":
                        {
                            string sSeries = "";
                            string sGrouped = "";
                            string sInstP = "";

                            // validace - mohou se vybrat pouze série se stejnou měnou, způsobem zpracování a PPP (ano/ne)
                            if (pVal.FormMode == (int)BoFormMode.fm_ADD_MODE && _sboMatrix.RowCount > 0)
                            {

                                string sValidMena = "";
                                for (int i = 1; i <= _sboMatrix.RowCount; i++)
                                {
                                    _sboMatrix.GetLineData(i);
                                    if (_usdYN.ValueEx == "Y")
                                    {

                                        if (sValidMena == "")
                                        {
                                            // The first ticked row fixes the key that every later
                                            // ticked row must match, for example "A|B|Y|N"; a row
                                            // with "C|B|Y|N" fails the comparison below.
                                            sValidMena = _usdMena.ValueEx + "|" + _usdMethod.ValueEx + "|" + _usdGrouped.ValueEx + "|" + _usdInstP.ValueEx;
                                        }

                                        if (sValidMena != _usdMena.ValueEx + "|" + _usdMethod.ValueEx + "|" + _usdGrouped.ValueEx + "|" + _usdInstP.ValueEx)
                                        {
                                            // On a mismatch the list is cleared, the event is
                                            // blocked and break leaves the row loop, so no later
                                            // rows are checked.
                                            sSeries = "";
                                            BubbleEvent = false;

                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                            break;
                                        }

                                        // Builds a list with a trailing comma: ticked rows S1 and
                                        // S3 give "S1,S3,", which the Substring below trims to
                                        // "S1,S3".
                                        sSeries = sSeries + _usdSeries.ValueEx + ",";
                                        // The grouped and InstP values come from the last ticked
                                        // row; validation guarantees they are equal across all
                                        // ticked rows.
                                        sGrouped = _usdGrouped.ValueEx;
                                        sInstP = _usdInstP.ValueEx;
                                    }
                                }
                                // if selected series are valid
                                if (BubbleEvent)
                                {

                                    // When no row is ticked the list stays empty, and the
                                    // placeholder is replaced with an empty string.
                                    if (sSeries != "")
                                    {
                                        sSeries = sSeries.Substring(0, sSeries.Length - 1);
                                    }

                                    #region duplicated numbers check

                                    // check if duplicated numbers
                                    string sNewVal = "";
                                    string sDuplDoklad1 = callaza_i_sSelectDuplDoklad1.Replace("callaza_parameter", sSeries);
                                    sNewVal = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sDuplDoklad1);

                                    string sDuplDoklad2 = callaza_i_sSelectDuplDoklad2.Replace("callaza_parameter", sSeries);

                                    // Compares the first values of both duplicate queries as
                                    // strings; if they differ the user gets a Yes/No box, and only
                                    // Yes (button 1) lets the selection proceed.
                                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sDuplDoklad2) != sNewVal)
                                    {
                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_02");
                                        // The %par1% token in the message text becomes a line
                                        // break.
                                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                                        BubbleEvent = CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1;
                                    }

                                    #endregion


                                    if (BubbleEvent)
                                    {
                                        // Results go to the parent before Close, so the parent
                                        // already holds them when this form disappears.
                                        _clsFVPLN.CALLAZA_p_SeriesPP = sSeries;
                                        _clsFVPLN.CALLAZA_p_GroupedPP = sGrouped;
                                        _clsFVPLN.CALLAZA_p_InstPPP = sInstP;
                                        CALLAZA_p_SboForm.Close();
                                    }
                                }
                            }
                            break;
                        }
                    case "2":
                        {
                            // Cancel empties only the series list, so the parent sees no
                            // selection; the grouped and InstP properties keep their previous
                            // values.
                            _clsFVPLN.CALLAZA_p_SeriesPP = "";
                            break;
                        }
                    default:
                        {
                            break;
                        }

                }
            }
            catch (Exception ex)
            {
                // Any error blocks the button press and shows the exception message to the user.
                BubbleEvent = false;
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            // The base handler is skipped whenever validation, the duplicate prompt or an error
            // blocked the event.
            if (BubbleEvent) base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /************************************************************************
         * Class methods definition - helper
        ************************************************************************/

        /// <summary>
        /// Metoda nastaví data do formuláře a povolí/zakáže položky
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Zobrazení button v panelu formuláže...                               
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // The matrix is filled before the data sources are bound so that the column
                // bindings exist.
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MPP", callaza_i_sSelectMatrix);

                _sboMatrix = (Matrix)CALLAZA_p_SboForm.Items.Item("CALLAZA_MPP").Specific;
                _usdSeries = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_CALLAZA_SER");
                _usdMena = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_CALLAZA_MEN");
                _usdMethod = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_CALLAZA_MET");
                _usdGrouped = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_CALLAZA_GRP");
                _usdYN = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_CALLAZA_YN");
                _usdInstP = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_CALLAZA_INST");

                // Tells the parent this dialog is open, since it may stay in the background.
                _clsFVPLN.CALLAZA_p_ActiveFZPP = true; //Feedback for ActiveForm indication - form could run in background
            }
            catch (Exception callaza_l_exc)
            {
                throw callaza_l_exc;
            }
        }

        private void CALLAZA_m_DetailDavky(ref ItemEvent pVal)
        {
            try
            {
                // Reads Col1 of the clicked row and stores it before CreateForm, so the new
                // CALLAZA_FDPPLN form can read it from this parent.
                _sSeries = CALLAZA_p_Matrixes["CALLAZA_MPP"].CALLAZA_m_GetCellValue("Col1", pVal.Row);

                //open FDPPLN

                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPPLN", this);

            }
            catch (Exception callaza_l_exc)
            {
                throw callaza_l_exc;
            }
        }
    }
}
