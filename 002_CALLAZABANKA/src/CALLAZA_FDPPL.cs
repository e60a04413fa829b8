/*
 * Builds and submits a batch of payment orders from a list of payable items. On load it reads the
 * choices made on the parent CALLAZA_FVPPL form, looks up the bank format and its currency type,
 * and fills the CALLAZA_MFAKT matrix from a DataTable whose row i-1 mirrors matrix row i. Item
 * events keep that table in step with user edits (amount, charges, check marks, sort order) and
 * refresh the running total in CALLAZA_ESUM. Pressing OK validates every checked row, writes the
 * rows to BABO1 under a freshly allocated series in one company transaction, then creates the bank
 * file and optionally prints payment advices and the order on a background STA thread. When the
 * file step fails or the user declines, the series' BABO1 rows are deleted again.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Threading;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;
using System.Drawing;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Moduly: CALLAZA_FDPPL
    /// </summary>
    public class CALLAZA_FDPPL : CALLAZA_Form
    {
        /// <summary>
        /// Add-on object handed to the constructor; the business layer, language lookups and the
        /// SBO application are all reached through it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Parent form whose CALLAZA_p_FormParams supply the payment method, currency, dates and
        /// print flags; it is set only when the parent's runtime type is
        /// CALLAZA.BANKA.CALLAZA_FVPPL, and LoadForm and the OK handler read it without a null
        /// check.
        /// </summary>
        private CALLAZA_FVPPL callaza_i_clsFVPPL;

        /// <summary>
        /// Form key passed to CALLAZA_Lang.CALLAZA_m_GetErrMsgForm together with a message key to
        /// fetch every localized text this form shows.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FDPPL";
        /// <summary>
        /// Shared message buffer reused by most methods; for example MarkEnabled leaves the last
        /// row's errors here, and the OK handler shows it when the demo check fails.
        /// </summary>
        private string callaza_i_sErrMsg = String.Empty;
        /// <summary>
        /// Original positions captured on the first resize, keyed CALLAZA_NMET_T, CALLAZA_NMET_L
        /// and CALLAZA_LSUM_T, and restored on every later resize.
        /// </summary>
        private Hashtable callaza_i_htResize = new Hashtable();
        /// <summary>
        /// False until the first resize has stored the positions; Hashtable.Add would throw on a
        /// second capture, so the flag also keeps the capture to one run.
        /// </summary>
        private bool callaza_i_bResize;
        /// <summary>
        /// Add-on wrapper of the invoice matrix; it is re-read from CALLAZA_p_Matrixes after each
        /// CALLAZA_m_FillMatrixFromDataTable call so later cell reads go through the current entry.
        /// </summary>
        private CALLAZA_Matrix callaza_i_clsMatrixFakt;
        /// <summary>
        /// Raw SBO matrix behind the wrapper, used for row counts, column visibility, cell colours
        /// and direct cell access in PrepareDataToBank.
        /// </summary>
        private SAPbouiCOM.Matrix callaza_i_sboMatrixFakt;
        /// <summary>
        /// DataTable backing the matrix; handlers index it as Rows[row - 1] for matrix row row,
        /// which holds only while both are filled from this table in the same order, so every
        /// refill or sort rewrites both together.
        /// </summary>
        private System.Data.DataTable callaza_i_dtMatrixFakt;
        /// <summary>
        /// Sorted rows produced by CALLAZA_m_SortTable996 before they are copied back into
        /// callaza_i_dtMatrixFakt.
        /// </summary>
        private System.Data.DataRow[] callaza_i_draMatrixFakt;
        /// <summary>
        /// Item UID of the invoice matrix; event handlers compare pVal.ItemUID with it before
        /// touching matrix columns.
        /// </summary>
        private const string callaza_i_sMatrixFakt = "CALLAZA_MFAKT";
        /// <summary>
        /// UIDs of matrix columns whose titles are sortable, gathered in LoadForm; the grid-sort
        /// handler resyncs the DataTable only for these.
        /// </summary>
        private ArrayList _alSortMatrix = new ArrayList();
        /// <summary>
        /// Parameters for the report thread (Series, Lng and, for advices, CardCode); each print
        /// call replaces the whole table after waiting for the previous thread.
        /// </summary>
        private Hashtable callaza_i_htRptParams = new Hashtable();

        //menu názvy
        private string callaza_i_sMenuCALLAZA_1292 = "";
        //SBO parametre
        private string callaza_i_sDSpl = "";
        /// <summary>
        /// Date range from the parent form, substituted into the matrix select as DatOd and DatDo.
        /// </summary>
        private string callaza_i_sDSOd = "";
        private string callaza_i_sDSDo = "";
        //formulárové parametre
        private string callaza_i_sMet = "";
        /// <summary>
        /// Raw CALLAZA_ESTR value, split in LoadForm on ';' into the outgoing format code and the
        /// bank code.
        /// </summary>
        private string callaza_i_sStr = "";
        //výstupné parametre
        private string callaza_i_sStrOut = "";
        /// <summary>
        /// Series returned by the AllocateBABO1 stored procedure; empty whenever allocation or
        /// writing fails, and used later for the bank file, the reports and the deletion of
        /// unconfirmed rows.
        /// </summary>
        private string callaza_i_sSeries = "";
        /// <summary>
        /// "Y" makes PrepareDataToBank write InstP as 1, any other value writes 0.
        /// </summary>
        private string callaza_i_sOkamzP = "";
        //IO parametre
        private Hashtable callaza_i_htStr = new Hashtable();
        //parametre na zistenie výberu transakcií
        private bool callaza_i_bZahrMet;
        /// <summary>
        /// Set in LoadForm from the currency type of the format: "Z" sets callaza_i_bZahrMet and
        /// "G" sets this flag; they choose which account columns are visible, which account is
        /// validated, the constant symbol length and the order report name.
        /// </summary>
        private bool callaza_i_bVseobMet;
        //parametre pre report
        private string callaza_i_sRptName = "";
        /// <summary>
        /// Every assignment in this class sets the location to empty; it is passed through to
        /// CALLAZA_ReportView.CALLAZA_m_ShowReport.
        /// </summary>
        private string callaza_i_sRptLocation = "";
        /// <summary>
        /// PDF path the report thread exports to; empty for the order print and for the single
        /// combined advice print.
        /// </summary>
        private string _sRptExportFile = "";
        /// <summary>
        /// File-name prefix of exported advices, "AdviceOfPay" when the first advice row has
        /// BNAS_TAKOP = "Y", otherwise "PlatAvizo"; the e-mail step rebuilds the same names from
        /// it.
        /// </summary>
        private string _sRptExportFileAvizo = "";
        /// <summary>
        /// Advice rows for the current series, read from callaza_i_sSelectTlacPlatAviza and
        /// released in the finally block of the advice section.
        /// </summary>
        private System.Data.DataTable _dtRptExport;

        /// <summary>
        /// Single background print thread; before starting a new one, each print method and the
        /// e-mail step poll IsAlive once a second so the shared report fields are never replaced
        /// while a report is still reading them.
        /// </summary>
        private Thread callaza_i_tPrintThread;

        //context menu výber IBAN(nie všetky matrice), CALLAZA_1292 (&R+)
        private bool callaza_i_bPrPap;//tlač príkazu
        /// <summary>
        /// From the parent's CALLAZA_HPA flag; payment advices are produced only when it is set,
        /// orders are grouped and the bank file succeeded.
        /// </summary>
        private bool callaza_i_bPA;
        /// <summary>
        /// From the setting U_WELRILIO_TAS; when true every advice is exported to its own PDF and
        /// mailed, otherwise one advice report is shown for the whole series.
        /// </summary>
        private bool _bPAS;//tlač a odoslanie platobných avíz
        /// <summary>
        /// Maximum length of the Col13 note for the current format, chosen in LoadForm; it is 0 for
        /// formats not listed there, so any non-empty note then fails MarkEnabled.
        /// </summary>
        private int _iPoznMaxLength;
        /// <summary>
        /// Matrix row under the last right click; it is above 0 only between the before and after
        /// right-click events on a data row, and the RowAdd handler validates only that row.
        /// </summary>
        private int callaza_i_iContextMenuInfoRow;
        /// <summary>
        /// Choose-from-list reset by the Col8 link handler so that it filters WELRILIO_BPPL by
        /// Code.
        /// </summary>
        ChooseFromList _sboCFL_BPPL;
        /// <summary>
        /// IBAN check date taken from the parent form; a non-empty value turns on IBAN verification
        /// in LoadForm, provided Col5_1 is visible.
        /// </summary>
        private string _sDatumIBAN = "";
        /// <summary>
        /// True only when _sDatumIBAN is set and the IBAN column Col5_1 is visible; it enables the
        /// per-row IBAN check and the red/black colouring.
        /// </summary>
        private bool _bVerifyIBAN;
        /// <summary>
        /// Zero-based position of Col5_1 among the matrix columns, found in LoadForm; the cell
        /// colour calls take this position, and it stays -1 while verification is off.
        /// </summary>
        private int _iColumnIBAN = -1;
        /// <summary>
        /// Packs a colour as R | G &lt;&lt; 8 | B &lt;&lt; 16 for the SBO cell colour calls: red
        /// (255, 0, 0) gives 255 and black gives 0; a cell reading back 255 is treated as flagged
        /// by the IBAN check.
        /// </summary>
        private int _iColorR = Color.Red.R | Color.Red.G << 8 | Color.Red.B << 16;
        private int _iColorB = Color.Black.R | Color.Black.G << 8 | Color.Black.B << 16;
        /// <summary>
        /// Passed to CALLAZA_m_IsVariableSymbolValid; read from the setting U_WELRILIO_DVS, then
        /// overwritten in LoadForm for the charged formats with (format is M04O and p_DlhyVarSym).
        /// </summary>
        private bool _bDlhyVarSym;
        /// <summary>
        /// výber SELECTov na formulári
        /// </summary>
        private string callaza_i_sSelectForm = "";
        /// <summary>
        /// kontrola definície spôsobu platby - výber mien
        /// </summary>
        private string callaza_i_sSelectValidMe2 = "";
        /// <summary>
        /// plnenie matrice
        /// </summary>
        private string callaza_i_sSelectMatrix = "";
        /// <summary>
        /// validácia developovaných partnerov
        /// </summary>
        private string callaza_i_sSelectValidPartner = "";
        /// <summary>
        /// z=CALLAZA_ProcessCALLAZA_BABO1_DeleteFlags, C=CALLAZA_ProcessBABO1_CancelFlags
        /// </summary>
        private string callaza_i_sSelectDeleteBABO1 = "";
        /// <summary>
        /// zápis platby na BABO1
        /// </summary>
        private string callaza_i_sSelectInsertBABO1 = "";
        /// <summary>
        /// zistenie typu mena platby formulára
        /// </summary>
        private string callaza_i_sSelectCurrType = "";
        /// <summary>
        /// Select for the valid values of the Col12 charges combo; its placeholder is replaced by
        /// the format code in LoadForm.
        /// </summary>
        private string callaza_i_sSelectVV_Charges = "";
        private string callaza_i_sSelectVV_Charges_Dflt = "";
        /// <summary>
        /// Update run on the new series inside the BABO1 transaction when the parent marks the
        /// orders as grouped (CALLAZA_HGRP = "Y").
        /// </summary>
        private string callaza_i_sSelectUpdateBABO1Groupe = "";
        private string callaza_i_sSelectTlacPlatAviza = "";
        private string callaza_i_sSelectTlacPlatAvizaPodpis = "";

        /// <summary>
        /// Konštruktor triedy.
        /// </summary>
        /// <param name="callaza_a_clsAddOn">Objekt SAP AddOnu</param>
        /// <param name="callaza_a_sFormName">Názov formulára</param>
        /// <param name="callaza_a_ParentObject">Rodičovský objekt</param>
        public CALLAZA_FDPPL(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must be assigned before the select loading below, because CALLAZA_p_Bussiness reads
            // this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The parent is matched by its full type name; any other parent, or none, leaves
            // callaza_i_clsFVPPL null.
            if (callaza_a_ParentObject != null)//CALLAZA.BANKA.CALLAZA_FVPPL
            {
                string sParentFullName = callaza_a_ParentObject.GetType().FullName;
                if (sParentFullName == "CALLAZA.BANKA.CALLAZA_FVPPL")
                {
                    callaza_i_clsFVPPL = (CALLAZA_FVPPL)callaza_a_ParentObject;
                }
            }
            // Loads the numbered SQL texts from the form's SQL source file once per instance; each
            // keeps placeholders such as callaza_parameter1 or callaza_parameter(CardCode) that
            // callers fill by string replacement.
            callaza_i_sSelectForm = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectValidMe2 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectMatrix = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectValidPartner = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectDeleteBABO1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
            callaza_i_sSelectInsertBABO1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 11);
            callaza_i_sSelectCurrType = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 16);
            //
            callaza_i_sSelectVV_Charges = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 91);
            callaza_i_sSelectVV_Charges_Dflt = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 92);
            //
            callaza_i_sSelectUpdateBABO1Groupe = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 95);
            //
            callaza_i_sSelectTlacPlatAviza = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 97);
            callaza_i_sSelectTlacPlatAvizaPodpis = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 98);
        }

        /// <summary>
        /// Add-on this form belongs to, as passed to the constructor.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Business layer of the add-on; every data access, number conversion and item update in
        /// this class goes through it.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }

        #region Events

        /// <summary>
        /// Fills the form and matrix first, then lets the base class finish its load handling.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Sort menu: with rows present it opens CALLAZA_FD996 with this form as caller, and that
        /// form later calls CALLAZA_m_SortTable996; with an empty matrix the event is cancelled and
        /// the base handler is skipped.
        /// </summary>
        protected override void CALLAZA_m_SortTable_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm,
                                                          ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            //------------------------------------------------------------------
            if (this.callaza_i_sboMatrixFakt.RowCount > 0)
            {
                base.CALLAZA_p_CallerForm = this;
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FD996", this, true);
            }
            else
            {
                BubbleEvent = false;
            }
            if (BubbleEvent)
            {
                base.CALLAZA_m_SortTable_BeforeActionFALSE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// A right click on a data row of the invoice matrix adds the CALLAZA_1292 menu with the
        /// caption loaded in LoadForm and remembers the row for the RowAdd handler.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            string sFlTxt = ContextMenuInfo.ItemUID;

            // Pravý klik myši v matici
            if (sFlTxt == callaza_i_sMatrixFakt && ContextMenuInfo.Row>0)
            {
                //vytvoriť menu pre označovanie
                this.CALLAZA_m_CreateContextMenu("CALLAZA_1292", callaza_i_sMenuCALLAZA_1292, true);
                this.callaza_i_iContextMenuInfoRow = ContextMenuInfo.Row;
            }
            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }
        /// <summary>
        /// Any right click on the matrix ends with the menu removed and the remembered row cleared,
        /// so a later menu event without a fresh right click does nothing.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            string sFlTxt = ContextMenuInfo.ItemUID;

            // Pravý klik myši v matici
            if (sFlTxt == callaza_i_sMatrixFakt)
            {
                //odstrániť menu pre označovanie
                callaza_i_iContextMenuInfoRow = 0;
                this.CALLAZA_m_RemoveContextMenu("CALLAZA_1292");
            }
            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }

        /// <summary>
        /// Volá sa pred obsluhou RowAdd menu v pripade, ze neprislo k chybe
        /// </summary>
        /// <param name="callaza_a_sboForm">SBO objekt formulara</param>
        /// <param name="pVal">SBO event menu odchyteneho eventu</param>
        /// <param name="BubbleEvent">Príznak ďalšieho šírenia eventu</param>
        protected override void CALLAZA_m_RowAdd_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // For the menu event handled as RowAdd on the invoice matrix, the remembered row is
            // validated alone; MarkEnabled then shows its errors and unchecks it if it fails,
            // while the event still bubbles to the base class.
            BubbleEvent = true;
            string sMatUID = callaza_a_sboForm.Settings.MatrixUID;
            if (sMatUID == callaza_i_sMatrixFakt)
            {
                if (this.callaza_i_iContextMenuInfoRow > 0)
                {
                    // Receives the IBAN failure count from MarkEnabled, as its ref parameter
                    // requires.
                    int maxRow = 0;

                    // The red IBAN mark is cleared before revalidating, so a row that now passes
                    // turns black; MarkEnabled paints it red again if the IBAN check still flags
                    // it.
                    if (_bVerifyIBAN && callaza_i_sboMatrixFakt.CommonSetting.GetCellFontColor(callaza_i_iContextMenuInfoRow, _iColumnIBAN) == _iColorR)
                    {
                        callaza_i_sboMatrixFakt.CommonSetting.SetCellFontColor(callaza_i_iContextMenuInfoRow, _iColumnIBAN,_iColorB);
                    }

                    this.CALLAZA_m_MarkEnabled(callaza_i_iContextMenuInfoRow, false, ref maxRow);
                }
            }
            if (BubbleEvent)
            {
                base.CALLAZA_m_RowAdd_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
            }
        }

        #region Skopirované z FVPPL
        /// <summary>
        /// On the first resize only positions are recorded; on later ones CALLAZA_NMET and
        /// CALLAZA_LSUM go back to their recorded tops, with CALLAZA_NMET also back to its left,
        /// and the sum label and edit are aligned under the date label and edit. The inner catch
        /// lets the column auto-resize run even when an item is missing.
        /// </summary>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                try
                {
                    if (callaza_i_bResize)
                    {
                        this.CALLAZA_p_SboForm.Items.Item("CALLAZA_NMET").Top = (int)callaza_i_htResize["CALLAZA_NMET_T"];
                        this.CALLAZA_p_SboForm.Items.Item("CALLAZA_NMET").Left = (int)callaza_i_htResize["CALLAZA_NMET_L"];
                        //
                        this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSUM").Top = (int)callaza_i_htResize["CALLAZA_LSUM_T"];
                        this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ESUM").Top = (int)callaza_i_htResize["CALLAZA_LSUM_T"];
                        this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSUM").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LDSPL").Left;
                        this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ESUM").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EDSPL").Left;
                    }
                    else
                    {
                        callaza_i_htResize.Add("CALLAZA_NMET_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_NMET").Top);
                        callaza_i_htResize.Add("CALLAZA_NMET_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_NMET").Left);
                        //
                        callaza_i_htResize.Add("CALLAZA_LSUM_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSUM").Top);
                        //
                        callaza_i_bResize = true;
                    }
                }
                catch
                {
                }
                callaza_i_sboMatrixFakt.AutoResizeColumns();
            }
            catch
            {
            }

            // Runs after both try blocks, so layout errors are swallowed and never stop the base
            // handler.
            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// When the Col10 amount cell loses focus, the edited value is copied into the DataTable
        /// and the total is recomputed; errors are swallowed.
        /// </summary>
        protected override void CALLAZA_m_LOST_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string sItemUID = pVal.ItemUID;

                if (sItemUID == callaza_i_sMatrixFakt && pVal.Row > 0)
                {
                    sItemUID = pVal.ColUID;
                    switch (sItemUID)
                    {
                        case "Col10":  //Zaplatit
                            // The cell text is converted from SAP number format to SQL format
                            // before parsing, e.g. a typed 1 250,50 in a locale with comma
                            // decimals is read as 1250.50.
                            decimal dPmntSumSy = CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(this.callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row)));

                            // Matrix row n maps to DataTable row n-1; the amount is stored in the
                            // same zero-padded 20-character form as in LoadForm, and the total
                            // below is read from S_CastUhr, so it changes only after this write.
                            callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_CastUhr"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(dPmntSumSy, 6, false).PadLeft(20, '0');
                            //
                            decimal dSumSelected = CALLAZA_m_GetSelectedInvoicesValue();
                            this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ESUM", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(dSumSelected.ToString()));
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }
            base.CALLAZA_m_LOST_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Copies the selected Col12 charges value into S_Popl of the matching DataTable row so it
        /// survives later refills from the table.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string sItemUID = pVal.ItemUID;

                if (sItemUID == callaza_i_sMatrixFakt && pVal.Row > 0)
                {
                    sItemUID = pVal.ColUID;
                    switch (sItemUID)
                    {
                        case "Col12":  //Popl
                            callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_Popl"] = this.callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);
                            //
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// A click in the Col14 check column copies the state of every row, not only the clicked
        /// one, into S_Spr ("Y" or "N") and refreshes the total.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string sItemUID = pVal.ItemUID;

                if (sItemUID == callaza_i_sMatrixFakt && pVal.Row > 0)
                {
                    sItemUID = pVal.ColUID;
                    switch (sItemUID)
                    {
                        case "Col14":  //Spracovat
                            int icount = callaza_i_sboMatrixFakt.RowCount;
                            for (int i = 1; i <= icount; i++)
                            {
                                callaza_i_dtMatrixFakt.Rows[i - 1]["S_Spr"] = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, i) == "Y" ? "Y" : "N";
                            }
                            decimal dSumSelected = CALLAZA_m_GetSelectedInvoicesValue();
                            this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ESUM", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(dSumSelected.ToString()));
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Following the Col8 link drops the first three characters of the cell value (e.g.
        /// "ABC0042" becomes "0042"), resets CALLAZA_CFL_BPPL to filter WELRILIO_BPPL on that Code,
        /// focuses CALLAZA_ECFL and sends a TAB keystroke. A value shorter than three characters
        /// throws, and the empty catch ignores it.
        /// </summary>
        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string sItemUID = pVal.ItemUID;

                if (sItemUID == callaza_i_sMatrixFakt && pVal.Row > 0)
                {
                    sItemUID = pVal.ColUID;
                    switch (sItemUID)
                    {
                        case "Col8":  //KoleraGrpID
                            string sKoleraGrpID = this.callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col8", pVal.Row).Substring(3);

                            this.CALLAZA_p_CallerForm = this;
                            this._sboCFL_BPPL = this.CALLAZA_p_Bussiness.CALLAZA_m_ReSetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_ECFL",
                                     "CALLAZA_CFL_BPPL", "WELRILIO_BPPL", "Code", SAPbouiCOM.BoConditionOperation.co_EQUAL, sKoleraGrpID);

                            this.CALLAZA_p_SboForm.ActiveItem = "CALLAZA_ECFL";
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.SendKeys("{TAB}");
                            break;
                        default:
                            break;
                    }
                }
            }
            catch { }
            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion//Skopirované z FVPP

        /// <summary>
        /// Button handler: "3" validates and submits, "4" closes, "5" and "6" check and uncheck
        /// every row; any exception is shown and the base handler still runs in finally.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string sItemUID = pVal.ItemUID;
                switch (sItemUID)
                {
                    case "3"://OK
                        // Validation short-circuits: an empty matrix stops everything, the payment
                        // method check runs only on a non-empty matrix, and row validation only
                        // when that check passed.
                        bool bValid = true;
                        if (this.callaza_i_sboMatrixFakt.RowCount == 0)
                        {
                            bValid = false;
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_02");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        if (bValid)
                        {
                            // Checks the payment method definition of CALLAZA_EMET against the
                            // format's required fields.
                            bValid = CALLAZA_m_SpecificValidationM(this.CALLAZA_p_Items["CALLAZA_EMET"].CALLAZA_p_ValueConverted);
                        }
                        // CALLAZA_m_Test unchecks failing rows and may ask whether to go on; a
                        // "No" there ends the OK handling without writing anything.
                        if (bValid && CALLAZA_m_Test())
                        {
                            //OK - pridanie platieb do BABO1 pre neskôr

                            if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out callaza_i_sErrMsg))
                            {
                                // Writes the checked rows to BABO1 under a new series and commits;
                                // on false nothing was kept and no series remains to delete.
                                if (CALLAZA_m_PrepareDataToBank())
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_01");
                                    // Button 1 is Yes; on No the rows just written are deleted in
                                    // the else branch below.
                                    if (this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2,
                                                        this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,
                                                        this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo,
                                                        "") == 1)
                                    {
                                        //OK
                                        //vytvoriť a uložiť súbor
                                        string SettlId = "";
                                        // For C04O and C05O the settlement id is taken from
                                        // CALLAZA_EUCET: text before the first "/", then text
                                        // after the first "-", left-padded to 10 zeros; e.g.
                                        // "12-3456/7890" gives "12-3456", then "3456", then
                                        // "0000003456".
                                        if ((callaza_i_sStrOut == "C04O") || (callaza_i_sStrOut == "C05O"))
                                        {
                                            SettlId = CALLAZA_p_Items["CALLAZA_EUCET"].CALLAZA_p_ValueConverted;
                                            SettlId = SettlId.Substring(0, SettlId.IndexOf("/"));
                                            if (SettlId.IndexOf("-") > -1)
                                            {
                                                SettlId = SettlId.Substring(SettlId.IndexOf("-") + 1);
                                            }
                                            SettlId = SettlId.PadLeft(10, '0');
                                        }
                                        bool PayOrderRollback;
                                        // Creates the bank file for the series; its result becomes
                                        // bValid for the following steps, and the out flag asks
                                        // for the written rows to be undone.
                                        bValid = CALLAZA_p_Bussiness.CALLAZA_m_CreateFileToBank(callaza_i_sMet, (this.callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_HGRP"].ToString() == "Y"), "PPL", callaza_i_sStrOut, callaza_i_sSeries, SettlId, out PayOrderRollback);

                                        #region  Platobné avízy

                                        // Advices need grouped orders, the advice flag and a
                                        // successful file.
                                        if ((this.callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_HGRP"].ToString() == "Y") && callaza_i_bPA && (bValid))
                                        {
                                            _sRptExportFile = "";
                                            // With _bPAS every advice is exported to its own PDF
                                            // and mailed; otherwise a single advice report for the
                                            // whole series is shown in the else branch.
                                            if (this._bPAS)
                                            {
                                                try
                                                {
                                                    //platobné avízo odoslať
                                                    string sSQL = callaza_i_sSelectTlacPlatAviza;
                                                    // The series text comes from the stored procedure
                                                    // and is inserted into the select without escaping.
                                                    _dtRptExport = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSQL.Replace("@Series", this.callaza_i_sSeries));
                                                    if (_dtRptExport != null && _dtRptExport.Rows.Count > 0)
                                                    {
                                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_04");
                                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, 
                                                                                                                    SAPbouiCOM.BoMessageTime.bmt_Short, 
                                                                                                                    SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                                                        // The prefix is decided by the first advice row only
                                                        // and then used for every file name.
                                                        _sRptExportFileAvizo = (_dtRptExport.Rows[0]["BNAS_TAKOP"].ToString() == "Y") ? "AdviceOfPay" : "PlatAvizo";
                                                        string sRptExportFile = "";
                                                        string sAvizo = "";
                                                        // One export per advice row; e.g. prefix PlatAvizo,
                                                        // series 15, key C001 and advice 7 give
                                                        // PlatAvizo_15_C001_7.pdf in the reports directory.
                                                        // Each call waits for the previous print thread, so
                                                        // the exports run one after another.
                                                        foreach (DataRow dr in _dtRptExport.Rows)
                                                        {
                                                            sAvizo = dr["AVIZO"].ToString();
                                                            sRptExportFile = this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + _sRptExportFileAvizo + "_" + this.callaza_i_sSeries + "_" +
                                                                             dr[0].ToString() + "_" + sAvizo + ".pdf";
                                                            CALLAZA_m_TlacPlatAviza(this.callaza_i_sSeries, dr[0].ToString(), sRptExportFile);
                                                        }
                                                        // Tells the user where the PDFs are, as a wildcard
                                                        // pattern for the series followed by the number of
                                                        // advices in brackets.
                                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_03");
                                                        callaza_i_sErrMsg += this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + _sRptExportFileAvizo + "_" + this.callaza_i_sSeries + "_*.pdf";
                                                        callaza_i_sErrMsg += " (" + _dtRptExport.Rows.Count.ToString() + ")";
                                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                                                        // Only rows with a non-empty EMAIL are mailed; the
                                                        // others keep just their exported PDF.
                                                        if (_dtRptExport.Select("EMAIL<>''").Length > 0)
                                                        {
                                                            // Waits until the last export thread has finished,
                                                            // so the final PDF exists before it is attached.
                                                            System.Threading.Thread.Sleep(1000);
                                                            if (callaza_i_tPrintThread != null)
                                                            {
                                                                while (callaza_i_tPrintThread.IsAlive)
                                                                {
                                                                    Thread.Sleep(1000);
                                                                }
                                                            }

                                                            // j counts sent mails and k failures; both decide
                                                            // which parts of the summary message appear.
                                                            int j = 0;
                                                            int k = 0;
                                                            string sSubject = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_08");
                                                            string sBody = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_09");

                                                            // podpis
                                                            sSQL = callaza_i_sSelectTlacPlatAvizaPodpis;
                                                            // Signature data for the logged-in user; the code
                                                            // reads its first row, so the select is expected to
                                                            // return one.
                                                            System.Data.DataTable dtPodpis = CALLAZA_p_Bussiness.
                                                                                             CALLAZA_m_GetDataTable(sSQL.Replace("@UserCode", CALLAZA_m_SqlEscape(this.CALLAZA_p_SboCompany.UserName)));
                                                            // A non-empty PODPIS switches to body template _091
                                                            // with the whole signature inserted; otherwise the
                                                            // standard body gets name, company, phone and e-mail
                                                            // filled in. %parLN% becomes a line break in both
                                                            // cases.
                                                            if (dtPodpis.Rows[0]["PODPIS"].ToString() != "")
                                                            {
                                                                sBody = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_091");
                                                                sBody = sBody.Replace("%parLN%", "\r\n").Replace("%podpis%", dtPodpis.Rows[0]["PODPIS"].ToString());
                                                            }
                                                            else
                                                            {
                                                                sBody = sBody.Replace("%parLN%", "\r\n").Replace("%podpisName%", dtPodpis.Rows[0]["U_NAME"].ToString()).
                                                                               Replace("%podpisFirma%", dtPodpis.Rows[0]["FIRMA"].ToString()).
                                                                               Replace("%podpisTel%", dtPodpis.Rows[0]["TEL"].ToString()).
                                                                               Replace("%podpisEmail%", dtPodpis.Rows[0]["E_MAIL"].ToString());
                                                            }

                                                            // Failed advices keyed by column 0; a later failure
                                                            // for the same key replaces the earlier text.
                                                            Hashtable htExFiles = new Hashtable();
                                                            int attCount = 0;
                                                            foreach (DataRow dr in _dtRptExport.Select("EMAIL<>''"))
                                                            {
                                                                sAvizo = dr["AVIZO"].ToString();
                                                                try
                                                                {
                                                                    // Attaches the advice PDF by directory and file
                                                                    // name; on success one mail is sent with %par1% in
                                                                    // subject and body replaced by the advice number,
                                                                    // and attCount is passed on to the send call.
                                                                    if (this.CALLAZA_p_Bussiness.
                                                                          m_AddAttachments(this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath,
                                                                                           _sRptExportFileAvizo + "_" + callaza_i_sSeries + "_" +
                                                                                           dr[0].ToString() + "_" + sAvizo + ".pdf", out attCount))
                                                                    {
                                                                        this.CALLAZA_p_Bussiness.m_SendEMail(sSubject.Replace("%par1%", sAvizo),
                                                                                                         sBody.Replace("%par1%", sAvizo),
                                                                                                         dr["NAME_TO"].ToString(),
                                                                                                         dr["EMAIL"].ToString(),
                                                                                                         dr[0].ToString(), "ContactPerson", attCount);
                                                                        j++;
                                                                    }
                                                                    else
                                                                    {
                                                                        // Attachment refused: the failure is counted and the
                                                                        // file name kept for the summary.
                                                                        k++;
                                                                        htExFiles[dr[0].ToString()] = _sRptExportFileAvizo + "_" + callaza_i_sSeries + "_" + dr[0].ToString() + "_" + sAvizo + ".pdf";
                                                                    }
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    // A thrown error counts as a failure too, recorded
                                                                    // with its message instead of the file name.
                                                                    k++;
                                                                    //spracovať nie uspešné odoslanie
                                                                    htExFiles[dr[0].ToString()] = ex.Message;
                                                                }
                                                            }
                                                            // The summary lists the sent count, then the failed
                                                            // count and at most ten failed entries followed by
                                                            // "...."; Hashtable order is not the order in which
                                                            // the failures occurred.
                                                            callaza_i_sErrMsg = "";
                                                            if (j > 0)
                                                            {
                                                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_10").Replace("%par1%", j.ToString());
                                                            }
                                                            if (k > 0)
                                                            {
                                                                callaza_i_sErrMsg += (callaza_i_sErrMsg != "") ? "\r\n" : "";
                                                                callaza_i_sErrMsg += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_11").Replace("%par1%", k.ToString());
                                                                int iCount = 0;
                                                                foreach (DictionaryEntry de in htExFiles)
                                                                {
                                                                    callaza_i_sErrMsg += "\r\n";
                                                                    callaza_i_sErrMsg += de.Key.ToString() + ":" + de.Value.ToString();
                                                                    iCount++;
                                                                    if (iCount == 10)
                                                                    {
                                                                        callaza_i_sErrMsg += "\r\n";
                                                                        callaza_i_sErrMsg += "....";
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            // At least one row has an e-mail here, so j + k is
                                                            // above zero and the message is never empty.
                                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Errors in the advice part are only shown; bValid
                                                    // stays unchanged, so order printing and closing the
                                                    // form still follow.
                                                    callaza_i_sErrMsg = ex.Message;
                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                                }
                                                finally
                                                {
                                                    // Releases the advice table and clears the status
                                                    // bar whether or not the mailing succeeded.
                                                    CALLAZA_p_Bussiness.CALLAZA_m_ReleaseDataTable(_dtRptExport);
                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.StatusBar.SetText("",
                                                                                                                SAPbouiCOM.BoMessageTime.bmt_Short,
                                                                                                                SAPbouiCOM.BoStatusBarMessageType.smt_None);
                                                }
                                            } //if (_bPAS)
                                            else
                                            {
                                                // Single advice report for the whole series, with an
                                                // empty CardCode and no export file.
                                                CALLAZA_m_TlacPlatAviza(this.callaza_i_sSeries, "", "");
                                            }
                                        }
                                        #endregion
                                        #region  Tlač príkazu
                                        // The order itself is printed only when the parent's
                                        // CALLAZA_HPRP flag is set and the file was created.
                                        if (callaza_i_bPrPap && bValid)
                                        {
                                            CALLAZA_m_TlacPrikaz(this.callaza_i_sSeries);
                                        }
                                        #endregion
                                        // Undoes the batch when the file step failed or asked for
                                        // a rollback, deleting the series' BABO1 rows with 0 as
                                        // the second parameter; on success the form closes.
                                        if (PayOrderRollback || !bValid)
                                        {
                                            if (callaza_i_sSeries != "")
                                            {
                                                string sSQL = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter1", callaza_i_sSeries);
                                                sSQL = sSQL.Replace("callaza_parameter2", "0"); //=Z, 1=C
                                                this.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);
                                            }
                                        }
                                        else
                                        {
                                            this.CALLAZA_p_SboForm.Close();
                                        }
                                    }
                                    else
                                    {
                                        // The user declined the file creation, so the rows written
                                        // by PrepareDataToBank are deleted the same way.
                                        if (callaza_i_sSeries != "")
                                        {
                                            string sSQL2 = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter1", callaza_i_sSeries);
                                            sSQL2 = sSQL2.Replace("callaza_parameter2", "0");
                                            this.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL2);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Shows the message set by the demo check when it refuses the
                                // operation.
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        break;
                    case "4":
                        // Closes the form; nothing is written.
                        this.CALLAZA_p_SboForm.Close();
                        break;
                    case "5":
                        // Checks every row in the DataTable and refills the matrix from it, so the
                        // check boxes show the new state; no row is validated until OK.
                        if (this.callaza_i_sboMatrixFakt.RowCount > 0)
                        {
                            this.CALLAZA_p_SboForm.Freeze(true);

                            int iRC = callaza_i_sboMatrixFakt.RowCount;
                            for (int i = 1; i <= iRC; i++)
                            {
                                callaza_i_dtMatrixFakt.Rows[i - 1]["S_Spr"] = "Y";
                            }
                            CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixFromDataTable(CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, true);
                            // The refill may replace the wrapper in CALLAZA_p_Matrixes, so it is
                            // read again before further cell access.
                            callaza_i_clsMatrixFakt = CALLAZA_p_Matrixes[callaza_i_sMatrixFakt];
                            //
                            decimal dSumSelected = CALLAZA_m_GetSelectedInvoicesValue();
                            this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ESUM", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(dSumSelected.ToString()));

                            this.CALLAZA_p_SboForm.Freeze(false);
                            this.CALLAZA_p_SboForm.Update();
                        }
                        break;
                    case "6":
                        // Unchecks every row the same way; the total is set straight to 0 because
                        // no row remains selected.
                        if (this.callaza_i_sboMatrixFakt.RowCount > 0)
                        {
                            this.CALLAZA_p_SboForm.Freeze(true);

                            int iRC = callaza_i_sboMatrixFakt.RowCount;
                            for (int i = 1; i <= iRC; i++)
                            {
                                callaza_i_dtMatrixFakt.Rows[i - 1]["S_Spr"] = "N";
                            }
                            CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixFromDataTable(CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, true);
                            callaza_i_clsMatrixFakt = CALLAZA_p_Matrixes[callaza_i_sMatrixFakt];
                            //
                            this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ESUM", "0");

                            this.CALLAZA_p_SboForm.Freeze(false);
                            this.CALLAZA_p_SboForm.Update();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }

        #region Skopirované z FVPPL

        /// <summary>
        /// After a column sort the DataTable is re-read from the matrix so Rows[n-1] again matches
        /// matrix row n; columns without a sortable title are ignored.
        /// </summary>
        protected override void CALLAZA_m_GRID_SORT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (_alSortMatrix.Contains(pVal.ColUID))
                {
                    CALLAZA_m_SortMatrix();
                }
            }
            catch { }

            base.CALLAZA_m_GRID_SORT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #endregion

        #region Metódy
        /// <summary>
        /// Načítanie údajov do formulára a matice
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // Any failure while loading is shown in a message box and leaves the form as far as it
            // got.
            try
            {
                //----------------------------------------------------------------------
                //switch toolbar icons
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                //----------------------------------------------------------------------
                callaza_i_sMet = callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_CMET"].ToString();//její kód
                // Reads the parent form's parameters; the form needs a CALLAZA_FVPPL parent, since
                // callaza_i_clsFVPPL is used without a null check.
                callaza_i_sDSpl = callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_EDSPL"].ToString();
                callaza_i_sOkamzP = callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_HOkaP"].ToString();
                callaza_i_sDSOd = callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_EDSOD"].ToString(); callaza_i_sDSDo = callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_EDSDO"].ToString();
                // Print flags from the parent: order print (HPRP) and payment advices (HPA), each
                // true only for "Y".
                callaza_i_bPrPap = (callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_HPRP"].ToString() == "Y");
                callaza_i_bPA = (callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_HPA"].ToString() == "Y");
                // Company settings: mailing advices (U_WELRILIO_TAS) and the long variable symbol
                // option (U_WELRILIO_DVS).
                this._bPAS = (CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_TAS"].ToString() == "Y");
                this._bDlhyVarSym = (this.CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_DVS"].ToString() == "Y");
                //
                string sSQL = callaza_i_sSelectForm.Replace("callaza_parameter1", CALLAZA_m_SqlEscape(callaza_i_sMet));
                // Form select with the method, the parent's currency and the payment date, each
                // quote-escaped.
                sSQL = sSQL.Replace("callaza_parameter2", CALLAZA_m_SqlEscape(callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_CMEN"].ToString()));
                sSQL = sSQL.Replace("callaza_parameter3", CALLAZA_m_SqlEscape(callaza_i_sDSpl));
                // The first record of the form select fills the bound items, such as CALLAZA_ESTR
                // and CALLAZA_EMEN, that the following lines read.
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(sSQL);
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                //
                callaza_i_sStr = this.CALLAZA_p_Items["CALLAZA_ESTR"].CALLAZA_p_ValueConverted;
                // CALLAZA_ESTR must hold at least two ';'-separated parts, e.g. "K01;1234" gives
                // FormCodeO "K01" and BankCode "1234"; fewer parts throw and end in the message
                // box below.
                string[] sStr = callaza_i_sStr.Split(';');
                callaza_i_htStr.Add("FormCodeO", sStr[0]);
                callaza_i_htStr.Add("BankCode", sStr[1]);
                callaza_i_htStr.Add("FormCodeI", "");

                // The outgoing format code is the form code plus "O", e.g. "K01O"; every format
                // switch in this class tests this value.
                callaza_i_sStrOut = "";
                callaza_i_sStrOut += callaza_i_htStr["FormCodeO"].ToString(); callaza_i_sStrOut += "O";
                // Looks up the currency type of the format and bank; "Z" and "G" set the two
                // flags, and any other value, such as "T", which PrepareDataToBank compares,
                // leaves both false.
                sSQL = callaza_i_sSelectCurrType.Replace("callaza_parameter1", callaza_i_sStrOut);
                sSQL = sSQL.Replace("callaza_parameter2", callaza_i_htStr["BankCode"].ToString());
                string sCurrType = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSQL);
                // Kept for PrepareDataToBank, which compares it with the type of the form
                // currency.
                callaza_i_htStr.Add("CurrType", sCurrType);

                callaza_i_bZahrMet = sCurrType == "Z";
                callaza_i_bVseobMet = sCurrType == "G";

                //
                callaza_i_clsMatrixFakt = CALLAZA_p_Matrixes[callaza_i_sMatrixFakt];
                // Clears the matrix before its columns are configured and refilled.
                callaza_i_sboMatrixFakt = callaza_i_clsMatrixFakt.CALLAZA_p_SboMatrix;
                callaza_i_clsMatrixFakt.CALLAZA_m_Clear();
                // Col12 holds the charges: the first group of formats hides it, the second shows
                // it and loads its choices by format code; formats in neither group keep the
                // column's current visibility.
                Column oClmn = callaza_i_sboMatrixFakt.Columns.Item("Col12");
                switch (callaza_i_sStrOut) //akýsi rozdiel vo výbere poplatkov
                {
                    case "K01O":
                    case "G01O":
                    case "V01O":
                    case "M01O":
                    case "M03O":
                    case "A01O":
                    case "C01O":
                    case "D01O":
                    case "C04O":
                    case "P01O":
                        oClmn.Visible = false;
                        break;
                    case "G02O":
                    case "G03O":
                    case "V02O":
                    case "M02O":
                    case "M04O":
                    case "C02O":
                    case "D02O":
                    case "C03O":
                    case "S01O":
                    case "C05O":
                    case "S02O":
                    case "G04O":
                    case "C06O":
                    case "C07O":
                    case "S03O":
                    case "A02O":
                    case "S04O":
                    case "B01O":
                    case "M05O":
                        oClmn.Visible = true;
                        sSQL = callaza_i_sSelectVV_Charges.Replace("callaza_parameter", callaza_i_sStrOut);
                        base.CALLAZA_m_SetColumnValidValuesDB(callaza_i_sboMatrixFakt, "Col12", sSQL, false);
                        sSQL = callaza_i_sSelectVV_Charges_Dflt.Replace("callaza_parameter", callaza_i_sStrOut);
                        // Inside the charged group the long variable symbol option applies only to
                        // M04O with the business-layer flag p_DlhyVarSym, replacing the company
                        // setting read above.
                        this._bDlhyVarSym = (callaza_i_sStrOut == "M04O" && CALLAZA_p_Bussiness.p_DlhyVarSym);
                        break;
                    default:
                        break;
                }
                // Domestic formats show Col4/Col5 and hide Col4_1/Col5_1, foreign and general
                // formats the reverse, so exactly one pair is visible.
                callaza_i_sboMatrixFakt.Columns.Item("Col4").Visible = !callaza_i_bZahrMet && !callaza_i_bVseobMet;
                callaza_i_sboMatrixFakt.Columns.Item("Col5").Visible = callaza_i_sboMatrixFakt.Columns.Item("Col4").Visible;
                callaza_i_sboMatrixFakt.Columns.Item("Col4_1").Visible = !callaza_i_sboMatrixFakt.Columns.Item("Col4").Visible;
                callaza_i_sboMatrixFakt.Columns.Item("Col5_1").Visible = !callaza_i_sboMatrixFakt.Columns.Item("Col4").Visible;
                // Note length per format: 35 for most codes, 20 for D01O, 24 for P01O; codes not
                // listed, M05O among them, get 0 and a hidden Col13.
                switch (callaza_i_sStrOut)//
                {
                    case "K01O":
                    case "G01O":
                    case "G02O":
                    case "G03O":
                    case "V01O":
                    case "V02O":
                    case "M01O":
                    case "M03O":
                    case "M02O":
                    case "M04O":
                    case "A01O":
                    case "A02O":
                    case "C01O":
                    case "C02O":
                    case "D02O":
                    case "C03O":
                    case "S01O":
                    case "C04O":
                    case "C05O":
                    case "S02O":
                    case "G04O":
                    case "C06O":
                    case "C07O":
                    case "S03O":
                    case "S04O":
                    case "B01O":
                        _iPoznMaxLength = 35;
                        break;
                    case "D01O":
                        _iPoznMaxLength = 20;
                        break;
                    case "P01O":
                        _iPoznMaxLength = 24;
                        break;
                    default:
                        _iPoznMaxLength = 0;
                        callaza_i_sboMatrixFakt.Columns.Item("Col13").Visible = false;
                        break;
                }
                //
                sSQL = callaza_i_sSelectMatrix.Replace("callaza_parameter(StrOut)", callaza_i_sStrOut);
                // Matrix select with format, date range, currency and the instant-payment flag;
                // all but the format code are quote-escaped.
                sSQL = sSQL.Replace("callaza_parameter(DatOd)", CALLAZA_m_SqlEscape(callaza_i_sDSOd));
                sSQL = sSQL.Replace("callaza_parameter(DatDo)", CALLAZA_m_SqlEscape(callaza_i_sDSDo));
                sSQL = sSQL.Replace("callaza_parameter(Mena)", CALLAZA_m_SqlEscape(callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_CMEN"].ToString()));
                sSQL = sSQL.Replace("callaza_InstPparameter", CALLAZA_m_SqlEscape(callaza_i_sOkamzP));
                //
                foreach (Column oClmnX in this.callaza_i_sboMatrixFakt.Columns)
                {
                    // Remembers sortable columns for the grid-sort handler; entries are appended
                    // on each load.
                    if (oClmnX.TitleObject.Sortable)
                    {
                        _alSortMatrix.Add(oClmnX.UniqueID);
                    }
                }
                //
                callaza_i_dtMatrixFakt = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSQL);
                
                // Normalizes the three amount columns to the business layer's 6-decimal text,
                // left-padded with zeros to 20 characters; at one width, text comparison of two
                // non-negative values follows their size.
                foreach (DataRow dr in callaza_i_dtMatrixFakt.Rows)
                {
                    dr["S_Cast"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr["S_Cast"].ToString()), 6, false).PadLeft(20, '0');
                    //
                    dr["S_CastUhr"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr["S_CastUhr"].ToString()), 6, false).PadLeft(20, '0');
                    //
                    dr["S_CastBank"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr["S_CastBank"].ToString()), 6, false).PadLeft(20, '0');
                }
                // Shows the table in the matrix; from here matrix row n and DataTable row n-1
                // describe the same item.
                CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixFromDataTable(this.CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, true);
                //
                callaza_i_sboMatrixFakt.AutoResizeColumns();
                //

                callaza_i_sMenuCALLAZA_1292 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_LoadForm_01");
                //

                _sDatumIBAN = callaza_i_clsFVPPL.p_DatumIBAN;
                // IBAN verification is on only with a check date from the parent and a visible
                // Col5_1, i.e. for foreign or general formats; the column's position is found by
                // scanning because the colour calls need a position, not a UID.
                if (_sDatumIBAN != "")
                {
                    for (int i = 0; i < callaza_i_sboMatrixFakt.Columns.Count; i++)
                    {
                        if (callaza_i_sboMatrixFakt.Columns.Item(i).UniqueID == "Col5_1")
                        {
                            if (!callaza_i_sboMatrixFakt.Columns.Item("Col5_1").Visible)
                            {
                                break;
                            }
                            _iColumnIBAN = i;
                            _bVerifyIBAN = true;
                            break;
                        }
                    }
                }

                // Brings the form to the front if another form is active.
                if (!CALLAZA_p_SboForm.Selected)
                    CALLAZA_p_SboForm.Select();

                // Puts the form into OK mode after loading.
                CALLAZA_m_ModeOk();
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
        }
        /// <summary>
        /// Špecifické validácia riadku
        /// </summary>
        /// <param name="callaza_a_iRow">riadok matrice</param>
        /// <returns>chybové hlášky</returns>
        private string CALLAZA_m_SpecificValidation(int callaza_a_iRow)
        {
            // Format-specific row check that returns localized messages, each prefixed with "\n";
            // an empty string means the row passed.
            string sMsg = "";
            try
            {
                ArrayList mm = new ArrayList();
                string sSwift = "";
                // Foreign, general and C06O formats look up the partner's bank record from Col4,
                // Col2, Col5 and Col5_1, with "YY" as the fixed fifth parameter, and take swift
                // from its first row.
                if (callaza_i_bZahrMet || callaza_i_bVseobMet || (callaza_i_sStrOut == "C06O"))
                {
                    //  overiť či v IBAN je kód krajiny 
                    string sBankLND = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col4", callaza_a_iRow);
                    string sIBANDrs = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5", callaza_a_iRow);
                    string sIBANCrd = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5_1", callaza_a_iRow);
                    string sCardCode = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col2", callaza_a_iRow);
                    string sSQL1 = callaza_i_sSelectValidPartner.Replace("callaza_parameter1", CALLAZA_m_SqlEscape(sBankLND));
                    sSQL1 = sSQL1.Replace("callaza_parameter2", CALLAZA_m_SqlEscape(sCardCode));
                    sSQL1 = sSQL1.Replace("callaza_parameter3", CALLAZA_m_SqlEscape(sIBANDrs));
                    sSQL1 = sSQL1.Replace("callaza_parameter4", CALLAZA_m_SqlEscape(sIBANCrd));
                    sSQL1 = sSQL1.Replace("callaza_parameter5", "YY");
                    System.Data.DataTable dtXXX = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSQL1);
                    if (dtXXX.Rows.Count > 0)
                    {
                        sSwift = dtXXX.Rows[0]["swift"].ToString();
                    }
                    //^ overiť či v IBAN je kód krajiny 
                }
                // Every code in the three listed groups needs a non-empty swift, while the other
                // formats pass. When the lookup above was skipped, sSwift stays empty, so a row
                // under such a code then always fails here.
                switch (callaza_i_sStrOut)
                {
                    case "K01O":
                        break;
                    case "G01O":
                        break;
                    case "V01O":
                        break;
                    case "M01O":
                        break;
                    case "M03O":
                        break;
                    case "A01O":
                        break;
                    case "C01O":
                        break;
                    case "D01O":
                        break;
                    case "C04O":
                        break;
                    case "B01O":
                        break;
                    case "G02O":
                    case "G03O":
                    case "V02O":
                    case "C02O":
                    case "C05O":
                    case "G04O":
                    case "A02O":
                        if (sSwift == "")
                        {
                            mm.Add("CALLAZA_m_SpecificValidation_01");
                        }
                        break;
                    case "M02O":
                    case "M04O":
                    case "D02O":
                    case "C03O":
                    case "C06O":
                    case "C07O":
                    case "M05O":
                        if (sSwift == "")
                        {
                            mm.Add("CALLAZA_m_SpecificValidation_01");
                        }
                        break;
                    case "S01O":
                    case "S02O":
                    case "S03O":
                    case "S04O":
                        if (sSwift == "")
                        {
                            mm.Add("CALLAZA_m_SpecificValidation_01");
                        }
                        break;
                    default://"P01O"
                        break;
                }
                // Message keys are turned into localized texts in the order they were added.
                if (mm.Count > 0)
                {
                    foreach (string s in mm)
                    {
                        sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, s);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sMsg;
        }
        /// <summary>
        /// Špecifické validácia - pri označení
        /// </summary>
        /// <param name="callaza_a_sMet">spôsob platby</param>
        /// <returns>logcká hodnota</returns>
        private bool CALLAZA_m_SpecificValidationM(string callaza_a_sMet)
        {
            // Checks the payment method definition for the current format; failures are shown in
            // message boxes here, and the return value only says whether to continue.
            bool bValid = true;
            System.Data.DataTable dtXXX = null;
            try
            {
                ArrayList mm = new ArrayList();
                string sSQL1 = "";
                // The method code is quote-escaped into the definition select; its first row
                // carries the swift and iban that some formats require.
                sSQL1 = callaza_i_sSelectValidMe2.Replace("callaza_parameter", CALLAZA_m_SqlEscape(callaza_a_sMet));
                dtXXX = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSQL1);

                // No definition row means the method cannot be used at all, reported with message
                // _04.
                if (dtXXX != null && dtXXX.Rows.Count > 0)
                {
                    switch (callaza_i_sStrOut)
                    {
                        case "K01O":
                            break;
                        case "G01O":
                            break;
                        case "V01O":
                            break;
                        case "M01O":
                            break;
                        case "M03O":
                            break;
                        case "A01O":
                            break;
                        case "A02O":
                            break;
                        case "C01O":
                            break;
                        case "D01O":
                            break;
                        case "G02O":
                        case "G03O":
                        case "V02O":
                        case "C02O":
                        case "C04O":
                        case "C05O":
                        case "G04O":
                        case "B01O":
                            break;
                        case "M02O":
                        case "M04O":
                        case "D02O":
                        case "C03O":
                        case "C06O":
                        case "C07O":
                        case "M05O":
                            // These formats need a swift on the payment method.
                            if (dtXXX.Rows[0]["swift"].ToString() == "")
                            {
                                mm.Add("CALLAZA_m_SpecificValidationM_02");
                            }
                            break;
                        // S formats need swift and iban on the method and a form currency of EUR;
                        // each missing item adds its own message.
                        case "S01O":
                        case "S02O":
                        case "S03O":
                        case "S04O":
                            {
                                if (dtXXX != null && dtXXX.Rows.Count > 0)
                                {
                                    if (dtXXX.Rows[0]["swift"].ToString() == "")
                                    {
                                        mm.Add("CALLAZA_m_SpecificValidationM_02");
                                    }
                                    if (dtXXX.Rows[0]["iban"].ToString() == "")
                                    {
                                        mm.Add("CALLAZA_m_SpecificValidationM_03");
                                    }
                                    if (CALLAZA_p_Items["CALLAZA_EMEN"].CALLAZA_p_ValueConverted != "EUR")
                                    {
                                        mm.Add("CALLAZA_m_SpecificValidationM_05");
                                    }
                                }
                                else
                                {
                                    bValid = false;
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SpecificValidationM_04");
                                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                }
                            }
                            break;
                        // P01O needs an iban on the method and a form currency of EUR, but no
                        // swift.
                        case "P01O"://B
                            {
                                if (dtXXX != null && dtXXX.Rows.Count > 0)
                                {
                                    if (dtXXX.Rows[0]["iban"].ToString() == "")
                                    {
                                        mm.Add("CALLAZA_m_SpecificValidationM_03");
                                    }
                                    if (CALLAZA_p_Items["CALLAZA_EMEN"].CALLAZA_p_ValueConverted != "EUR")
                                    {
                                        mm.Add("CALLAZA_m_SpecificValidationM_05");
                                    }
                                }
                                else
                                {
                                    bValid = false;
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SpecificValidationM_04");
                                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                }
                            }
                            break;
                        default://""
                            break;
                    }
                }
                else
                {
                    bValid = false;
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SpecificValidationM_04");
                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
                // Collected problems are shown together under heading _01 and make the method
                // invalid.
                if (mm.Count > 0)
                {
                    bValid = false;
                    string sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SpecificValidationM_01");
                    foreach (string s in mm)
                    {
                        sErrMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, s);
                    }
                    this.CALLAZA_p_SboApplication.MessageBox(sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The definition table is released whether the check passed, failed or threw.
                CALLAZA_p_Bussiness.CALLAZA_m_ReleaseDataTable(dtXXX);
            }
            return bValid;
        }
        /// <summary>
        /// Označí transakciu na platbu podľa vlastností a povinných položiek
        /// </summary>
        /// <param name="callaza_a_iRow">Index riadku matice - LineId /callaza_a_iRow</param>
        /// <param name="callaza_a_bAllRows">ak sa jedná o všetky riadky</param>
        /// <param name="a_iInvalidIBAN">príznak poruše IBAN-us (ak je viac ako nula - true)</param>
        /// <returns>Príznak, či riadok je v poriadku, alebo nie</returns>
        private bool CALLAZA_m_MarkEnabled(int callaza_a_iRow, bool callaza_a_bAllRows, ref int a_iInvalidIBAN)
        {
            // Validates one matrix row and collects every problem instead of stopping at the
            // first. In single-row mode it shows them and unchecks an invalid row; in all-rows
            // mode it only leaves the text in callaza_i_sErrMsg. IBAN findings are counted through
            // a_iInvalidIBAN without making the row invalid.
            bool bValid = false;

            try
            {
                bool bValid2 = true;
                string sErrMsg2 = "";
                // variabilný symbol
                string sVarSym = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col6", callaza_a_iRow);
                // The variable symbol is checked against length 10 with the long-symbol option; it
                // is passed by ref, so only the local copy can change and the cell is not written
                // back.
                if (!CALLAZA_p_Bussiness.CALLAZA_m_IsVariableSymbolValid(ref sVarSym, 10, true, _bDlhyVarSym))
                {
                    bValid2 = false;
                    sErrMsg2 += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_02");
                }
                // konštantný symbol
                string sConstSym = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col7", callaza_a_iRow);
                // The constant symbol may have 3 digits for foreign formats and 4 otherwise, each
                // failure with its own message key.
                if (!CALLAZA_p_Bussiness.CALLAZA_m_IsVariableSymbolValid(ref sConstSym, ((callaza_i_bZahrMet) ? 3 : 4), false, false))
                {
                    bValid2 = false;
                    if (callaza_i_bZahrMet)
                    {
                        sErrMsg2 += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_11");
                    }
                    else
                    {
                        sErrMsg2 += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_09");
                    }
                }
                //poznámka pre hromadnú platbu
                string sPozn = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col13", callaza_a_iRow);
                    // Compares the note length with the format's limit; e.g. with P01O (24) a
                    // 30-character note fails and %par1% becomes 24.
                    if (sPozn.Length > _iPoznMaxLength)
                    {
                        bValid2 = false;
                        sErrMsg2 += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_12").Replace("%par1%", _iPoznMaxLength.ToString());
                    }

                //
                string sFrom = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col4", callaza_a_iRow);
                // Col4 must contain a "|" separator; an empty value fails as well.
                if (sFrom == "" || sFrom.IndexOf("|") < 0)
                {
                    bValid2 = false;
                    sErrMsg2 += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_13");
                }
                // Foreign and general formats need the IBAN in Col5_1; the others need an account
                // in Col5 that passes the modulo-11 check of its prefix and number.
                if (callaza_i_bZahrMet || callaza_i_bVseobMet)//
                {
                    if (callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5_1", callaza_a_iRow) == "")
                    {
                        bValid2 = false;
                        sErrMsg2 += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_07");
                    }
                }
                else
                {
                    string sAccount = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5", callaza_a_iRow);
                    if (sAccount == "")
                    {
                        bValid2 = false;
                        sErrMsg2 += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_03");
                    }
                    else if (!CALLAZA_p_Bussiness.CALLAZA_m_CheckModulo11(CALLAZA_p_Bussiness.CALLAZA_m_GetPrefixAndAccountFromComplex(sAccount)))
                    {
                        bValid2 = false;
                        sErrMsg2 += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_04");
                    }
                }
                string sStrOut = callaza_i_sStrOut;
                // The charged formats, those that show Col12 in LoadForm, need a charges choice in
                // every row.
                switch (sStrOut)
                {
                    case "K01O":
                        break;
                    case "G01O":
                        break;
                    case "V01O":
                        break;
                    case "M01O":
                        break;
                    case "M03O":
                        break;
                    case "A01O":
                        break;
                    case "C01O":
                        break;
                    case "D01O":
                        break;
                    case "C04O":
                        break;
                    case "P01O"://B
                        break;
                    case "G02O":
                    case "G03O":
                    case "V02O":
                    case "M02O":
                    case "M04O":
                    case "C02O":
                    case "D02O":
                    case "C03O":
                    case "S01O":
                    case "C05O":
                    case "S02O":
                    case "G04O":
                    case "C06O":
                    case "C07O":
                    case "S03O":
                    case "A02O":
                    case "S04O":
                    case "B01O":
                    case "M05O":
                        if (callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col12", callaza_a_iRow) == "")//poplatky
                        {
                            bValid2 = false;
                            sErrMsg2 += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_06");
                        }
                        break;
                    default://""
                        break;
                }
                // The amount to pay must be above zero and at most Col9 minus Col11; e.g. with 100
                // and 30, 70 passes while 70.01 and 0 fail.
                decimal dPmntSumSy = CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col10", callaza_a_iRow)));//Zaplatiť
                decimal dPamntCalc = CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col9", callaza_a_iRow)));//max platba //Výpočet
                decimal dLastPmntSum = CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col11", callaza_a_iRow)));//po kolo
                if (dPmntSumSy <= 0 || dPmntSumSy > (dPamntCalc - dLastPmntSum))
                {
                    bValid2 = false;
                    sErrMsg2 += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_08");
                }
                //
                string sErrMsg3 = this.CALLAZA_m_SpecificValidation(callaza_a_iRow);
                // Format-specific messages already start with "\n" and are appended as they are.
                if (sErrMsg3 != "")
                {
                    bValid2 = false;
                    sErrMsg2 += sErrMsg3;
                }
                // IBAN

                string sErrMsg4 = "";
                // The IBAN check adds a message and increments the caller's counter; the cell
                // turns red only when the validation also sets its ref flag, and the row's
                // validity is not changed by it.
                if (_bVerifyIBAN)
                {
                    string sCardCode = this.callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col2", callaza_a_iRow);
                    string sIBAN = this.callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5_1", callaza_a_iRow);

                    bool TmpFalseINvalidIBAN = false;
                    sErrMsg4 = CALLAZA_p_Bussiness.m_ObuValidation(sCardCode, sIBAN, _sDatumIBAN, ref TmpFalseINvalidIBAN);
                    if (sErrMsg4 != "")
                    {
                        sErrMsg4 = "\n" + sErrMsg4;
                        a_iInvalidIBAN = a_iInvalidIBAN + 1;
                        sErrMsg2 += sErrMsg4;
                        if (TmpFalseINvalidIBAN)
                        {
                            callaza_i_sboMatrixFakt.CommonSetting.SetCellFontColor(callaza_a_iRow, _iColumnIBAN,_iColorR);
                        }
                    }
                }
                //

                if (!bValid2 || sErrMsg4 != "")
                {
                    // The message is kept even in all-rows mode; only single-row mode shows it,
                    // and it unchecks the row only for hard failures, not for IBAN-only messages.
                    callaza_i_sErrMsg = sErrMsg2;
                    if (!callaza_a_bAllRows)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        if (!bValid2)
                        {
                            this.callaza_i_clsMatrixFakt.CALLAZA_m_SetCellValue("Col14", callaza_a_iRow, "N");
                        }
                    }
                }
                // Only the hard checks decide the result.
                bValid = bValid2;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bValid;
        }

        /// <summary>
        /// Testovanie naplnenia matice - proces spracovania matice
        /// </summary>
        /// <returns>Príznak pre ďalšie spracovanie matice</returns>
        private bool CALLAZA_m_Test()
        {
            // Revalidates every checked row before submission, unchecks the failing ones in both
            // matrix and DataTable, and returns false only if the user chooses not to continue.
            bool bValid = true;
            bool bFormFrozen = false;
            try
            {
                // The form is frozen during the loop and unfrozen again in the catch, so an
                // exception does not leave it frozen.
                this.CALLAZA_p_SboForm.Freeze(true);
                bFormFrozen = true;
                string sErrMsg2 = "";
                int iInvalidIBAN = 0;

                int iRC = callaza_i_sboMatrixFakt.RowCount;
                // Each row first loses any red IBAN mark, then a checked row is validated in
                // all-rows mode; a failure unchecks it and appends its Col0 value to a
                // space-separated list.
                for (int i = 1; i <= iRC; i++)
                {
                    // vrátiť zmenu color
                    if (_bVerifyIBAN)
                    {
                        if (callaza_i_sboMatrixFakt.CommonSetting.GetCellFontColor(i, _iColumnIBAN)==_iColorR)
                        {
                            callaza_i_sboMatrixFakt.CommonSetting.SetCellFontColor(i, _iColumnIBAN,_iColorB);
                        }
                    }
                    //
                    if (callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col14", i) == "Y" && !CALLAZA_m_MarkEnabled(i, true, ref iInvalidIBAN))
                    {
                        this.callaza_i_clsMatrixFakt.CALLAZA_m_SetCellValue("Col14", i, "N");
                        callaza_i_dtMatrixFakt.Rows[i - 1]["S_Spr"] = "N";
                        sErrMsg2 += " " + this.callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col0", i);
                    }
                }
                // The total is recomputed after rows have been unchecked.
                decimal dSumSelected = CALLAZA_m_GetSelectedInvoicesValue();
                this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ESUM", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(dSumSelected.ToString()));



                this.CALLAZA_p_SboForm.Freeze(false);
                bFormFrozen = false;
                this.CALLAZA_p_SboForm.Update();

                // Summary of IBAN findings with the check date; it is informational and does not
                // change the result.
                if (iInvalidIBAN > 0)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_Test_02");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", _sDatumIBAN).Replace("%par2%", "\r\n");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                // Substring(1) removes the leading space of the list, e.g. " 5 9" becomes "5 9";
                // Yes continues with the remaining checked rows, No stops the submission.
                if (sErrMsg2 != "")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_Test_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n" + sErrMsg2.Substring(1) + "\r\n");
                    bValid = (this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2,
                                            this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,
                                            this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo,
                                            "") == 1);
                }
            }
            catch (Exception ex)
            {
                if (bFormFrozen)
                {
                    this.CALLAZA_p_SboForm.Freeze(false);
                }
                throw ex;
            }
            return bValid;
        }

        /// <summary>
        /// Výpočet sumy označených platieb
        /// </summary>
        /// <returns></returns>
        private decimal CALLAZA_m_GetSelectedInvoicesValue()
        {
            // Sums S_CastUhr over DataTable rows with S_Spr = 'Y'; rows of 150 and 50.5 give
            // 200.5. An error returns the sum reached so far.
            decimal dSelectedAmount = new decimal();
            try
            {
                DataRow[] rows = callaza_i_dtMatrixFakt.Select("S_Spr='Y'");
                foreach (DataRow row in rows)
                {
                    dSelectedAmount += CALLAZA_m_ParseDecimal(row["S_CastUhr"].ToString());
                }
            }
            catch
            { }
            return dSelectedAmount;
        }

        /// <summary>
        /// Zdvojenie apostrofov v hodnote vkladanej do SQL príkazu
        /// </summary>
        private static string CALLAZA_m_SqlEscape(string a_sValue)
        {
            // Doubles single quotes for SQL string literals, e.g. it's becomes it''s; null is
            // returned unchanged.
            return a_sValue == null ? a_sValue : a_sValue.Replace("'", "''");
        }

        /// <summary>
        /// Pripravenie údajov do tabuľky v pripade označenia platby na prenos do banky
        /// </summary>
        /// <returns></returns>
        private bool CALLAZA_m_PrepareDataToBank()
        {
            // Writes every checked row to BABO1 under one new series and commits; it returns true
            // only after the commit, and on any failure callaza_i_sSeries is empty and nothing is
            // left written.
            bool bValid = false;
            try
            {
                bool bValid2 = true;
                // kontrola typu meny platby formulára voči pripravovanej platbe do banky
                string sCurrType = callaza_i_htStr["CurrType"].ToString();
                string sCurrPay = "";
                sCurrPay = (this.CALLAZA_p_Items["CALLAZA_EMEN"].CALLAZA_p_ValueConverted == CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency) ? "T" : "Z";
                if (sCurrPay != sCurrType)
                {
                    if (sCurrType == "T")
                    {
                        //U formuláře je zvolena měna Tuzemsko a ve formuláři je zvolen příkaz do zahraničí pokračovat?
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_PrepareDataToBank_04");
                        bValid2 = (this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2,
                                                this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,
                                                this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo,
                                                "") == 1);
                    }
                    else if (sCurrType == "Z")
                    {
                        //U formuláře je zvolena měna Zahraničí a ve formuláři je zvolen tuzemský příkaz pokračovat?
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_PrepareDataToBank_03");
                        bValid2 = (this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2,
                                                this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,
                                                this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo,
                                                "") == 1);
                    }
                }

                // Declining the currency question returns false before anything is written.
                if (!bValid2)
                {
                    return bValid;
                }

                //
                int iGroupedInput;
                // Grouped orders (CALLAZA_HGRP = "Y") get the extra group update after the
                // inserts.
                if (this.callaza_i_clsFVPPL.CALLAZA_p_FormParams["CALLAZA_HGRP"].ToString() == "Y")
                {
                    iGroupedInput = 1;
                }
                else
                {
                    iGroupedInput = 0;
                }
                //
                string sCurrency = this.CALLAZA_p_Items["CALLAZA_EMEN"].CALLAZA_p_ValueConverted;
                // Debit account is the method's account, with the M04O flag passed in, then "/"
                // and the bank code, e.g. "123456" and "1234" give "123456/1234".
                string sPayAcc = CALLAZA_p_Bussiness.CALLAZA_m_GetAccountNumber(callaza_i_sMet, callaza_i_sStrOut == "M04O")
                               + "/" + callaza_i_htStr["BankCode"].ToString();

                string sSQL = "";
                string sBankLND = "";
                string sBankCode = "";
                string sCardCode = "";
                string sCardName = "";
                string sIBANDrs = "";
                string sVarSym = "";
                string sVarSym2 = "";
                string sConstSym = "";
                string sAmount = "";
                string sDocEntry = "0";
                // Every row is written with the fixed type "YY" and DocEntry 0.
                string sInvType = "YY";//it_JournalEntry
                string sDocNum = "";
                string sType = "";
                string sDueDate = callaza_i_sDSpl;
                int iInstP = (callaza_i_sOkamzP == "Y") ? 1 : 0;
                string sNum = "";
                string sPni = "";
                bool bSelected = false;
                ArrayList arSQL = new ArrayList();
                //
                bValid2 = true;
                // Values are read straight from the matrix cells, not from the DataTable, and only
                // for rows whose Col14 box is checked.
                for (int i = 1; i <= callaza_i_sboMatrixFakt.RowCount; i++)
                {
                    if (((CheckBox)this.callaza_i_sboMatrixFakt.Columns.Item("Col14").Cells.Item(i).Specific).Checked)
                    {
                        sDocNum = ((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col1").Cells.Item(i).Specific).String;
                        sCardCode = ((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col2").Cells.Item(i).Specific).String;
                        sCardName = CALLAZA_p_Bussiness.CALLAZA_m_GetStringAsSqlString
                                   (((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col3").Cells.Item(i).Specific).String);
                        sBankLND = ((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col4").Cells.Item(i).Specific).String;
                        sBankCode = ((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col5").Cells.Item(i).Specific).String;
                        sIBANDrs = CALLAZA_p_Bussiness.CALLAZA_m_GetPrefixAndAccountFromComplex(((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col5_1").Cells.Item(i).Specific).String);
                        // The variable symbol is left-padded to 10 and cut to its first 10
                        // characters: "123" becomes "0000000123" and "123456789012" becomes
                        // "1234567890"; the unmodified text goes to RefNum.
                        sVarSym = ((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col6").Cells.Item(i).Specific).String.PadLeft(10, '0');//10-ka
                        sVarSym = sVarSym.Substring(0, 10);
                        sVarSym2 = ((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col6").Cells.Item(i).Specific).String.ToString();
                        // Constant symbol padded to four digits; the specific symbol is always ten
                        // zeros.
                        sConstSym = ((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col7").Cells.Item(i).Specific).String.PadLeft(4, '0');
                        sNum = "".PadLeft(10, '0');
                        sAmount = ((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col10").Cells.Item(i).Specific).String;
                        // Charges are read only when Col12 is visible, so formats without charges
                        // write an empty value.
                        if (this.callaza_i_sboMatrixFakt.Columns.Item("Col12").Visible)
                        {
                            sType = ((ComboBox)this.callaza_i_sboMatrixFakt.Columns.Item("Col12").Cells.Item(i).Specific).Selected.Value;
                        }
                        else
                        {
                            sType = "";
                        }
                        sDueDate = callaza_i_sDSpl;
                        sPni = ((EditText)this.callaza_i_sboMatrixFakt.Columns.Item("Col13").Cells.Item(i).Specific).String;
                        // One insert per row; the Series placeholder stays in the text until a
                        // series has been allocated. CardName is prepared by
                        // CALLAZA_m_GetStringAsSqlString, the other texts by CALLAZA_m_SqlEscape,
                        // and Amount and AmountS get the same value.
                        sSQL = this.callaza_i_sSelectInsertBABO1;
                        sSQL = sSQL.Replace("callaza_parameter(CardCode)", CALLAZA_m_SqlEscape(sCardCode));
                        sSQL = sSQL.Replace("callaza_parameter(CardName)", sCardName);
                        sSQL = sSQL.Replace("callaza_parameter(VarSym)", CALLAZA_m_SqlEscape(sVarSym));
                        sSQL = sSQL.Replace("callaza_parameter(ConsSym)", CALLAZA_m_SqlEscape(sConstSym));
                        sSQL = sSQL.Replace("callaza_parameter(SpecSym)", sNum);
                        sSQL = sSQL.Replace("callaza_parameter(BankCode)", CALLAZA_m_SqlEscape(sBankLND));
                        sSQL = sSQL.Replace("callaza_parameter(Account)", CALLAZA_m_SqlEscape(sBankCode));
                        sSQL = sSQL.Replace("callaza_parameter(DocCur)", CALLAZA_m_SqlEscape(sCurrency));
                        sSQL = sSQL.Replace("callaza_parameter(DocNum)", CALLAZA_m_SqlEscape(sDocNum));
                        sSQL = sSQL.Replace("callaza_parameter(Amount)", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(sAmount));
                        sSQL = sSQL.Replace("callaza_parameter(AmountS)", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(sAmount));
                        sSQL = sSQL.Replace("callaza_parameter(InvType)", sInvType);
                        sSQL = sSQL.Replace("callaza_parameter(Grouped)", "0");
                        sSQL = sSQL.Replace("callaza_parameter(AccountF)", CALLAZA_m_SqlEscape(sPayAcc));

                        sSQL = sSQL.Replace("callaza_parameter(DueDate)", CALLAZA_m_SqlEscape(sDueDate));
                        sSQL = sSQL.Replace("callaza_parameter(Charges)", CALLAZA_m_SqlEscape(sType));

                        sSQL = sSQL.Replace("callaza_parameter(DocEntry)", sDocEntry);
                        sSQL = sSQL.Replace("callaza_parameter(UserSign)", this.CALLAZA_p_SboCompany.UserSignature.ToString());
                        sSQL = sSQL.Replace("callaza_parameter(Date)", CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false));
                        sSQL = sSQL.Replace("callaza_parameter(PayMethCod)", CALLAZA_m_SqlEscape(this.callaza_i_sMet));
                        sSQL = sSQL.Replace("callaza_parameter(IBAN)", CALLAZA_m_SqlEscape(sIBANDrs));
                        sSQL = sSQL.Replace("callaza_parameter(DateReq)", CALLAZA_m_SqlEscape(callaza_i_sDSpl));
                        //TP 50
                        sSQL = sSQL.Replace("callaza_parameter(Pozn)", CALLAZA_m_SqlEscape(sPni));
                        sSQL = sSQL.Replace("callaza_parameter(RefNum)", CALLAZA_m_SqlEscape(sVarSym2));
                        sSQL = sSQL.Replace("callaza_parameter(InstP)", iInstP.ToString());
                        //
                        arSQL.Add(sSQL);//add into arrayList
                        bSelected = true;
                    }
                }
                // With no checked row the user is told so and nothing is allocated.
                if (bValid2 && !bSelected)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_PrepareDataToBank_01");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    return bValid;
                }
                //
                callaza_i_sSeries = "";
                // The stored procedure sp_ + prefix + add-on code + "_AllocateBABO1" receives the
                // number of rows; a first result row with CALLAZA_LogErrCode "0" supplies the
                // series, any other code supplies the message shown.
                ArrayList list2 = new System.Collections.ArrayList();
                list2.Add(arSQL.Count);
                CALLAZA_ResultSP callaza_odaq = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace
                                                                                 + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_" + "AllocateBABO1", list2);
                if (callaza_odaq.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_odaq.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    return bValid;
                }
                if (callaza_odaq.CALLAZA_p_ResultTable.Rows.Count > 0)
                {
                    if (callaza_odaq.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrCode"].ToString() == "0")
                    {
                        callaza_i_sSeries = callaza_odaq.CALLAZA_p_ResultTable.Rows[0]["series"].ToString();
                    }
                    else
                    {
                        callaza_i_sErrMsg = callaza_odaq.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_ErrMsg"].ToString();
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        return bValid;
                    }
                }
                // An empty result table also leaves the series empty and ends here without
                // writing.
                if (callaza_i_sSeries == "")
                {
                    return bValid;
                }
                //
                this.CALLAZA_p_SboCompany.StartTransaction();
                // All inserts run in one company transaction; the first failure rolls back every
                // row written so far and clears the series, so the OK handler finds nothing to
                // delete.
                foreach (string Sqlx in arSQL)
                {
                    sSQL = Sqlx;
                    sSQL = sSQL.Replace("callaza_parameter(Series)", callaza_i_sSeries);
                    if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL, out callaza_i_sErrMsg))
                    {
                        callaza_i_sSeries = "";
                        this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        return bValid;
                    }
                }
                //
                if (iGroupedInput == 1)
                {
                    // For grouped orders the group update runs inside the same transaction, and
                    // its failure rolls back the inserts too.
                    sSQL = callaza_i_sSelectUpdateBABO1Groupe.Replace("callaza_parameter(Series)", callaza_i_sSeries);
                    if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL, out callaza_i_sErrMsg))
                    {
                        callaza_i_sSeries = "";
                        this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox("UpdateBABO1Groupe:" + callaza_i_sErrMsg, 1, "", "", "");
                        return bValid;
                    }
                }
                // Only after the commit is the result true and the series kept for the bank file
                // and reports.
                this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                bValid = true;
            }
            catch (Exception ex)
            {
                // Any exception clears the series and rolls back an open transaction before the
                // message is shown.
                callaza_i_sSeries = "";
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return bValid;
        }

        /// <summary>
        /// Príkaz na úhradu
        /// </summary>
        private void CALLAZA_m_TlacPrikaz(string callaza_a_sSeries)
        {
            // Starts the order report for a series on the print thread, after any earlier print
            // has finished, so the shared report fields are not replaced while still in use.
            try
            {
                if (callaza_i_tPrintThread != null)
                {
                    while (callaza_i_tPrintThread.IsAlive)
                    {
                        Thread.Sleep(1000);
                    }
                }
                _sRptExportFile = "";
                callaza_i_sRptName = "";
                callaza_i_sRptLocation = "";
                callaza_i_htRptParams = new Hashtable();
                callaza_i_htRptParams.Add("Series", callaza_a_sSeries);
                callaza_i_htRptParams.Add("Lng", CALLAZA_p_AddOn.CALLAZA_p_MessagesLng);
                // Foreign and general formats use report PrikazZ, all others PrikazT; no export
                // file is set, so the report is only shown.
                if (callaza_i_bZahrMet || callaza_i_bVseobMet)
                {
                    callaza_i_sRptName = "PrikazZ";
                }
                else
                {
                    callaza_i_sRptName = "PrikazT";
                }

                // SetApartmentState has to be called before Start; the thread then reads the
                // report fields set above.
                callaza_i_tPrintThread = new Thread(new ThreadStart(CALLAZA_m_ThreadTlac));
                callaza_i_tPrintThread.SetApartmentState(ApartmentState.STA);
                callaza_i_tPrintThread.Start();
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message, 1, "", "", "");
            }
        }
        /// <summary>
        /// Platobné avízo
        /// </summary>
        private void CALLAZA_m_TlacPlatAviza(string callaza_a_sSeries, string a_sCardCode, string a_sRptExportFile)
        {
            // Starts an advice report for the series and card code, exported to the given file
            // when one is passed; it waits for any running print first, like the order print.
            try
            {
                if (callaza_i_tPrintThread != null)
                {
                    while (callaza_i_tPrintThread.IsAlive)
                    {
                        Thread.Sleep(1000);
                    }
                }
                //
                callaza_i_sRptName = "PlatAvizo";
                callaza_i_sRptLocation = "";
                _sRptExportFile = a_sRptExportFile;
                callaza_i_htRptParams = new Hashtable();
                callaza_i_htRptParams.Add("Series", callaza_a_sSeries);
                callaza_i_htRptParams.Add("Lng", CALLAZA_p_AddOn.CALLAZA_p_MessagesLng);
                callaza_i_htRptParams.Add("CardCode", a_sCardCode);
                //
                callaza_i_tPrintThread = new Thread(new ThreadStart(CALLAZA_m_ThreadTlac));
                callaza_i_tPrintThread.SetApartmentState(ApartmentState.STA);
                callaza_i_tPrintThread.Start();
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message, 1, "", "", "");
            }
        }
        /// <summary>
        /// Metóda pre spustenie reportu
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            // Runs on the print thread and reads the shared report fields at that moment; errors
            // are shown in an SBO message box instead of ending the thread with an exception.
            CALLAZA_ReportView dlg = null;
            try
            {
                dlg = new CALLAZA_ReportView(CALLAZA_p_AddOn);
                dlg.CALLAZA_m_ShowReport(callaza_i_sRptName, callaza_i_sRptLocation, callaza_i_htRptParams,_sRptExportFile);
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                if (dlg != null)
                {
                    dlg = null;
                }
            }
        }
        /// <summary>
        /// Zoradenie dataTable matice
        /// </summary>
        private void CALLAZA_m_SortMatrix()
        {
            // After SBO has sorted the grid, the DataTable is refilled from the matrix in its new
            // order and the amount columns are brought back to the padded 20-character form,
            // keeping Rows[n-1] aligned with matrix row n.
            try
            {
                CALLAZA_p_Bussiness.CALLAZA_m_FillDataTableFromMatrix(this.CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, false);

                foreach (DataRow dr in callaza_i_dtMatrixFakt.Rows)
                {
                    dr["S_Cast"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr["S_Cast"].ToString()), 6, false).PadLeft(20, '0');
                    dr["S_CastUhr"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr["S_CastUhr"].ToString()), 6, false).PadLeft(20, '0');
                    dr["S_CastBank"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr["S_CastBank"].ToString()), 6, false).PadLeft(20, '0');
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Zoradenie datatable matice z formulára CALLAZA_FD996
        /// </summary>
        public void CALLAZA_m_SortTable996(Matrix callaza_a_sboMatrix996, UserDataSource callaza_a_sboUDS1, UserDataSource callaza_a_sboUDS2)
        {
            // Builds a DataTable sort string from the lines of the CALLAZA_FD996 matrix and
            // refills the invoice matrix in that order.
            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                string sSort = "";
                string UDS1;
                string Srt2;//(ASC, DESC)

                // The first valid value of the sort form's column 1 means "no column", so lines
                // holding it, or nothing, are skipped.
                SAPbouiCOM.ValidValues vvs = callaza_a_sboMatrix996.Columns.Item(1).ValidValues;
                int icount = callaza_a_sboMatrix996.RowCount;
                for (int i = 1; i <= icount; i++)
                {
                    // GetLineData loads the line into the two user data sources: the first holds a
                    // column UID of the invoice matrix, the second "2" for descending and anything
                    // else for ascending.
                    callaza_a_sboMatrix996.GetLineData(i);
                    if (callaza_a_sboUDS1.ValueEx != "" && callaza_a_sboUDS1.ValueEx != vvs.Item(0).Value)
                    {
                        // The sort key is the column's data-bind alias; e.g. lines (Col2, 1) and
                        // (Col10, 2) give "alias of Col2 ASC,alias of Col10 DESC" once the
                        // trailing comma is removed.
                        UDS1 = callaza_i_sboMatrixFakt.Columns.Item(callaza_a_sboUDS1.ValueEx).DataBind.Alias;
                        Srt2 = (callaza_a_sboUDS2.ValueEx == "2") ? "DESC" : "ASC";
                        sSort += UDS1 + " " + Srt2 + ",";
                    }
                }
                if (sSort.Length > 0)
                {
                    sSort = sSort.Substring(0, sSort.Length - 1);
                }
                // CopyToDataTable throws on an empty row array, so an empty result is replaced by
                // an empty clone with the same columns.
                callaza_i_draMatrixFakt = callaza_i_dtMatrixFakt.Select("1=1", sSort);
                callaza_i_dtMatrixFakt = (callaza_i_draMatrixFakt.Length > 0 ? callaza_i_draMatrixFakt.CopyToDataTable() : callaza_i_dtMatrixFakt.Clone());
                // The matrix is refilled from the sorted table and the wrapper re-read, restoring
                // the row mapping.
                CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixFromDataTable(this.CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, true);
                callaza_i_clsMatrixFakt = CALLAZA_p_Matrixes[callaza_i_sMatrixFakt];
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                // Unfreezes and redraws the form whether or not the sort succeeded.
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }

        #endregion
    }
}
