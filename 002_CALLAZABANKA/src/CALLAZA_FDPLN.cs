using System;
using System.Collections;
using System.IO;
using System.Threading;

using System.Data;
using SAPbobsCOM;
using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;

using DataTable = System.Data.DataTable;
using DataRow = System.Data.DataRow;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Depends on being opened from a CALLAZA_FVPLN form. Almost every method reads
    /// callaza_i_clsFVPLN.CALLAZA_p_FormParams or p_DatumIBAN without a null check, so a different
    /// parent makes CALLAZA_m_LoadForm fail at its first parameter read, which its catch block
    /// reports in a message box.
    /// </summary>
    public class CALLAZA_FDPLN : CALLAZA_Form
    {

        #region "Private Variables"
        /// <summary>
        /// Key used for language texts through CALLAZA_Lang.CALLAZA_m_GetErrMsgForm and as the form
        /// identifier for the saved sort tables in the m_SortTable* helpers, so it must match the
        /// name those stores were filled with.
        /// </summary>
        private string              callaza_i_sFormName = "CALLAZA_FDPLN";
        private CALLAZA_AddOn           callaza_i_clsAddOn;
        /// <summary>
        /// Shared message buffer. CALLAZA_DEMO.CALLAZA_m_CheckDemo, CALLAZA_m_MarkEnabled,
        /// CALLAZA_m_PrepareDataToBank, the SQL helpers and the e-mail summary all write into it,
        /// and the caller shows it afterwards. Each step overwrites it, so read it right after the
        /// call that filled it.
        /// </summary>
        private string              callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Holds the starting Top and Left of item CALLAZA_NMet under the keys CALLAZA_NMet_T and
        /// CALLAZA_NMet_L. Every resize event puts the item back at these coordinates, so it does
        /// not move with the form layout.
        /// </summary>
        private Hashtable           callaza_i_htResize = new Hashtable();
        /// <summary>
        /// True once the two keys exist in callaza_i_htResize. Hashtable.Add throws on a duplicate
        /// key, so this flag is what keeps the resize handler from adding them a second time.
        /// </summary>
        private bool                callaza_i_bResize;
        /// <summary>
        /// Add-on wrapper around the CALLAZA_MFakt matrix, used for reading and writing cells by
        /// column ID and row. It is taken again from base.CALLAZA_p_Matrixes after every refill
        /// from the DataTable, so code after a refill must use this field and not an older local
        /// copy.
        /// </summary>
        private CALLAZA_Matrix          callaza_i_clsMatrixFakt;
        private SAPbouiCOM.Matrix   callaza_i_sboMatrixFakt;
        /// <summary>
        /// Working copy of the matrix rows. Amount columns are kept as zero-padded strings, and
        /// S_Spr holds Y or N for the selection checkbox. Totals, sorting and select-all run on
        /// this table and then push it back to the matrix.
        /// </summary>
        private DataTable           callaza_i_dtMatrixFakt;
        /// <summary>
        /// UniqueIDs of matrix columns whose title is sortable, collected once at load. A grid sort
        /// on one of these columns makes CALLAZA_m_SortMatrix read the new matrix order back into
        /// the table.
        /// </summary>
        private ArrayList           _alSortMatrix = new ArrayList();
        /// <summary>
        /// Result of DataTable.Select with a sort expression. It is immediately copied into a fresh
        /// table that replaces callaza_i_dtMatrixFakt.
        /// </summary>
        private DataRow[]           callaza_i_draMatrixFakt;
        /// <summary>
        /// True when the parent's CALLAZA_HDle flag is Y. Each row then gets its own payment date:
        /// the document due date plus _sZDS days, but no earlier than today. When false, every row
        /// uses the single date callaza_i_sDSpl.
        /// </summary>
        private bool                callaza_i_bDle;
        /// <summary>
        /// Single payment date from the parent's CALLAZA_EDSpl. It is placed in quotes into the
        /// query and into each order row whenever callaza_i_bDle is false.
        /// </summary>
        private string              callaza_i_sDSpl = "";
        /// <summary>
        /// Set at load from the currency type that callaza_i_sSelectCurrType returns for the output
        /// format: Z sets this flag and G sets callaza_i_bVseobMet. Either one shows the IBAN
        /// column Col5_1 instead of Col5_0 and picks report PrikazZ. This flag alone also makes KS
        /// three characters long with the default 120.
        /// </summary>
        private bool                callaza_i_bZahrMet;
        private bool                callaza_i_bVseobMet;
        /// <summary>
        /// Parent flag CALLAZA_HPrPap. When it is set, the payment-order report for the series is
        /// printed after the bank file is written or the draft is created.
        /// </summary>
        private bool                callaza_i_bPrPap;
        /// <summary>
        /// With grouping on (CALLAZA_HGrp = Y) and this parent flag set, advices are produced after
        /// a successful bank file. _bPAS, read from setting U_WELRILIO_TAS, chooses between one PDF
        /// and e-mail per partner and a single report for the whole series.
        /// </summary>
        private bool                callaza_i_bPA;
        private bool                _bPAS;
        /// <summary>
        /// Payment method code from the parent's CALLAZA_CMet. It is substituted into the form and
        /// matrix queries, used to look up the sender account, and written into every order row.
        /// </summary>
        private string callaza_i_sMet = "";
        /// <summary>
        /// Raw text of item CALLAZA_EStr in the form "format;bank code". It is split into FormCodeO
        /// and BankCode in callaza_i_htStr.
        /// </summary>
        private string callaza_i_sStr = "";
        /// <summary>
        /// Outgoing format code: FormCodeO with the letter O appended, so M04 becomes M04O. The
        /// switch statements on this value decide the Pozn length, the visibility and validity of
        /// the charges column, the SWIFT requirement and how the merchant ID is built.
        /// </summary>
        private string callaza_i_sStrOut = "";
        /// <summary>
        /// Series that the order rows of the current run are stored under.
        /// CALLAZA_m_PrepareDataToBank sets it and clears it to empty on every failure, so an empty
        /// value tells the OK and draft handlers that nothing was stored.
        /// </summary>
        private string callaza_i_sSeries = "";
        /// <summary>
        /// Value of the combo entry that m_SortTableGetVV marks as the "new sorting" entry.
        /// Choosing that entry in CALLAZA_CSrt activates a menu instead of applying a saved sort.
        /// </summary>
        private string _sNewSorting = "";
        private DataTable           _dtRptExport;
        /// <summary>
        /// The only print thread of this form. CALLAZA_m_TlacPrikaz and CALLAZA_m_TlacPlatAviza
        /// poll it until it ends before they overwrite the report name, parameters and export path
        /// that CALLAZA_m_ThreadTlac reads. This makes reports run one after another.
        /// </summary>
        private System.Threading.Thread callaza_i_tPrintThread;
        /// <summary>
        /// Matrix row under the last right-click on CALLAZA_MFakt. The after-action right-click
        /// handler resets it to 0, and the row-add handler acts only while it is above 0.
        /// </summary>
        private int callaza_i_iContextMenuInfoRow;
        /// <summary>
        /// Series from the parent's CALLAZA_CPD. When it is non-empty, the form reloads existing
        /// order rows of that series (several series may be given, separated by commas) instead of
        /// searching documents. It also swaps which of the two buttons CALLAZA_BPDS and
        /// CALLAZA_BPDC is enabled.
        /// </summary>
        private string callaza_i_sSeriesPD = "";
        private string callaza_i_sSeriesPDold = "";
        /// <summary>
        /// Maximum length of the Pozn column for the current output format: 35, 20 or 24. Formats
        /// not listed get 0, which also sets every Pozn setting to '-' so the column is hidden and
        /// never checked.
        /// </summary>
        private int    _iPoznMaxLength;
        /// <summary>
        /// True only when the parent supplied p_DatumIBAN and Col5_1 is visible. It enables the
        /// IBAN check in CALLAZA_m_MarkEnabled and the red marking of IBAN cells at column index
        /// _iColumnIBAN.
        /// </summary>
        private bool                _bVerifyIBAN;
        private SAPbouiCOM.ComboBox _sboCSrt;
        /// <summary>
        /// Handshake flags for the sort-list form (SRTT) and the save-sorting form (GET). Activated
        /// is set before the helper form opens. Selected or Canceled arrive through the setters
        /// below. The activate handler reacts once Activated is false again, then clears the flag
        /// it used so the action runs only once.
        /// </summary>
        private bool callaza_i_bActivatedSRTT = false;
        private bool callaza_i_bSelectedSRTT = false;
        private bool callaza_i_bCanceledSRTT = false;
        private bool callaza_i_bActivatedGET = false;
        private bool callaza_i_bSelectedGET = false;
        private bool callaza_i_bCanceledGET = false;


        /// <summary>
        /// Read from the parent only in PD mode. It chooses the PD matrix template: true uses
        /// template 7, false uses template 71.
        /// </summary>
        private bool callaza_i_bPNAK = true; // bankovy prevod na SK : priznak na platby bez konst.symbolu    
        /// <summary>
        /// Inserted raw into the query as callaza_InstPparameter. Each order row gets 1 when the
        /// value is Y and 0 otherwise, unless column Col26 is editable, in which case that row's
        /// checkbox decides.
        /// </summary>
        private string callaza_i_sOkamzP = "";     // bankovy prevod zo SK na CEU: priznak na okamzite platby
        /// <summary>
        /// Keys FormCodeO, BankCode, FormCodeI (left empty here) and CurrType, filled with Add in
        /// CALLAZA_m_LoadForm. A second load on the same instance would throw on the duplicate
        /// keys.
        /// </summary>
        private Hashtable callaza_i_htStr = new Hashtable();
        /// <summary>
        /// Semicolon-separated message passed to the save-sorting form and read back afterwards:
        /// group alias; sort; sort name; default flag; form UID; sort count; UID of the calling
        /// dialog. No part may contain a semicolon, or CALLAZA_m_SaveSortingAfter reads the fields
        /// out of place.
        /// </summary>
        private string callaza_i_sParamGET = "";
        private string callaza_i_sSumDec = "";
        /// <summary>
        /// Report name and location that CALLAZA_m_ThreadTlac passes to the viewer. They are set
        /// just before each print thread starts.
        /// </summary>
        private string callaza_i_sRptName = "";
        private string callaza_i_sRptLocation = "";



        /// <summary>
        /// Export path handed to the viewer with the report. It is cleared for order reports and
        /// for the whole-series advice, and set to a per-partner PDF path for each partner advice.
        /// </summary>
        private string _sRptExportFile = "";
        /// <summary>
        /// Prefix for the advice PDF names: AdviceOfPay when the first advice row has BNAS_TAKOP =
        /// Y, otherwise PlatAvizo. The e-mail step rebuilds the same names from it to find the
        /// attachments.
        /// </summary>
        private string _sRptExportFileAvizo = "";
        /// <summary>
        /// Parameters for the next report: Series and Lng, plus CardCode for advices. Each print
        /// method assigns a new Hashtable here after waiting for the previous print thread to end.
        /// </summary>
        private Hashtable callaza_i_htRptParams = new Hashtable();
        /// <summary>
        /// Caption of the context-menu entry CALLAZA_1292, loaded from the language texts at the
        /// end of CALLAZA_m_LoadForm.
        /// </summary>
        private string callaza_i_sMenuCALLAZA_1292 = "";
        /// <summary>
        /// Names of user fields read from company settings. They are inserted as column names into
        /// the generated SQL, such as "T0." + name. The value '-' means "not configured" and
        /// removes the related expression or column. The 30 variants are read only when setting JE
        /// or JEX is Y, the 24 variants only when DP is Y, and the PD variants only when PD is Y.
        /// </summary>
        private string callaza_i_sICPD = "";
        private string callaza_i_sKS = "";
        private string callaza_i_sSS = "";
        private string callaza_i_sPozn = "";
        private string callaza_i_sKBPD = "";
        private string callaza_i_sACPD = "";
        private string callaza_i_sIBPD = "";
        private string callaza_i_sKS30 = "";
        private string callaza_i_sSS30 = "";
        private string callaza_i_sPozn30 = "";
        private string callaza_i_sKB30 = "";
        private string callaza_i_sAC30 = "";
        private string callaza_i_sIB30 = "";
        private string callaza_i_sBP30 = "";
        private string callaza_i_sKS24 = "";
        private string callaza_i_sSS24 = "";
        private string callaza_i_sPozn24 = "";
        private string callaza_i_sKB24 = "";
        private string callaza_i_sAC24 = "";
        private string callaza_i_sIB24 = "";
        private string callaza_i_sBP24 = "";
        /// <summary>
        /// SQL templates loaded once in the constructor. Each use replaces placeholder tokens such
        /// as callaza_parameter1 textually. A token that no Replace call covers stays in the SQL as
        /// literal text.
        /// </summary>
        private string callaza_i_sSelectForm;
        private string callaza_i_sSelectMatrixPM;
        private string callaza_i_sSelectMatrixPMD;
        private string callaza_i_sSelectMatrixBPM;
        private string callaza_i_sSelectAmountS;
        private string callaza_i_sSelectValidPartner;
        private string callaza_i_sSelectDocType;
        private string callaza_i_sSelectMatrixPD;
        private string callaza_i_sSelectMatrixPD_N;
        private string callaza_i_sSelectInsertBABO1_PD;
        private string callaza_i_sSelectDeleteBABO1;
        private string callaza_i_sSelectUpdateBABO1;
        private string callaza_i_sSelectInsertBABO1;
        private string callaza_i_sSelectZjednotSeries;
        private string callaza_i_sSelectPLPR;
        private string callaza_i_sSelectCurrType;
        private string callaza_i_sSelectVV_Charges;
        private string callaza_i_sSelectVV_Charges_Dflt;
        private string callaza_i_sSelectVV_ODSC;
        private string callaza_i_sSelectUpdateBABO1Groupe;
        private string callaza_i_sSelectUpdateBABO1GroupeX;
        private string callaza_i_sSelectUpdateBABO1Groupe0;
        private string callaza_i_sSelectTlacPlatAviza;
        private string callaza_i_sSelectTlacPlatAvizaPodpis;

        /// <summary>
        /// Day offset from the parent's CALLAZA_EZDS. A positive number gets a leading plus sign,
        /// so 5 becomes +5 and reads as a signed offset both in the Col8_1 caption and inside
        /// DATEADD. Zero stays "0" and hides Col8_1.
        /// </summary>
        private string _sZDS = "";
        private string _sDatumIBAN = "";
        /// <summary>
        /// Index of column Col5_1 within the matrix columns, needed because the cell font-colour
        /// calls take a column index. It stays -1 unless _bVerifyIBAN was switched on.
        /// </summary>
        private int   _iColumnIBAN =-1;
        /// <summary>
        /// Colour values compared with GetCellFontColor and passed to SetCellFontColor. They are
        /// the channel sums of Color.Red, which is 255, and Color.Black, which is 0. Only these two
        /// are used, to mark and unmark IBAN cells.
        /// </summary>
        private int   _iColorR = System.Drawing.Color.Red.R + System.Drawing.Color.Red.G + System.Drawing.Color.Red.B;
        private int   _iColorB = System.Drawing.Color.Black.R + System.Drawing.Color.Black.G + System.Drawing.Color.Black.B;
        /// <summary>
        /// Passed to the variable-symbol check to allow longer symbols. At load it is first set
        /// from setting DVS. For every format listed in the first switch of CALLAZA_m_LoadForm it
        /// is then overwritten, and is true only for M04O when p_DlhyVarSym is set.
        /// </summary>
        private bool  _bDlhyVarSym;

        #endregion

        #region "Public Variables"

        /// <summary>
        /// Parent search form that supplies every filter through CALLAZA_p_FormParams. Through
        /// CALLAZA_p_ActiveFDPLN it is also told whether this form closed after a draft or PD
        /// action.
        /// </summary>
        private CALLAZA_FVPLN callaza_i_clsFVPLN;

        #endregion

        #region "Constructors"

        /// <summary>
        /// Keeps the add-on and the parent, then loads every SQL template this form needs by its
        /// index in the form's SQL source file. Nothing is sent to the database here.
        /// </summary>
        public CALLAZA_FDPLN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must be assigned before the template loading below. CALLAZA_p_Bussiness reads
            // through this field, so any call to it earlier would fail on a null reference.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            if (callaza_a_ParentObject != null)
            {
                // Matches the exact full type name, so only a CALLAZA_FVPLN instance is kept as
                // parent. Any other parent object leaves callaza_i_clsFVPLN null.
                switch (callaza_a_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.BANKA.CALLAZA_FVPLN":
                        callaza_i_clsFVPLN = (CALLAZA_FVPLN)callaza_a_ParentObject;
                        break;
                    default:
                        break;
                }
            }

            //Select nacitaj formular
            callaza_i_sSelectForm = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            //Select do matice platobne prikazy FV/EX, BP, PC, CU, PF, PZ, OF, CS, OD
            callaza_i_sSelectMatrixPM = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            //Select do matice platobne prikazy DOC
            callaza_i_sSelectMatrixPMD = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);
            //Select do matice bankove prevody
            callaza_i_sSelectMatrixBPM = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            //Select na prepocet sumy
            callaza_i_sSelectAmountS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            //Select na kontrolu existencie partnera v nastaveniach
            callaza_i_sSelectValidPartner = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            //Select na zistenie typu dokumentu 
            callaza_i_sSelectDocType = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            //Select do matice platobne poukazky
            callaza_i_sSelectMatrixPD = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            //Select do matice platobne poukazky - bez konstantneho symbolu
            callaza_i_sSelectMatrixPD_N = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 71);
            //Select na vygenerovanie platobnych prikazov.
            callaza_i_sSelectInsertBABO1_PD = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            //Select na vymazanie BABO1 v stave DraftCash
            callaza_i_sSelectDeleteBABO1 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
            //Select na vytvorenie BABO1.
            callaza_i_sSelectUpdateBABO1 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
            //Select na vygenerovanie platobnych prikazov.
            callaza_i_sSelectInsertBABO1 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
            //Select na zjednotenie PD.
            callaza_i_sSelectZjednotSeries = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
            //Select na ulozenie sortingu.
            callaza_i_sSelectPLPR = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
            //Select na zistenie typu dokumentu = mena
            callaza_i_sSelectCurrType = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
            //Select na vyplnenie ValidValues pre riadkove +/-salda
            callaza_i_sSelectVV_Charges = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 91);
            // Templates without comments: index 93 fills the Col5 valid values when JE or JX rows
            // are present; 95, 953 and 96 are the grouping updates run inside the transaction of
            // CALLAZA_m_PrepareDataToBank; 97 and 98 return the advice rows and the sender
            // signature used by the OK handler.
            callaza_i_sSelectVV_Charges_Dflt = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 92);
            callaza_i_sSelectVV_ODSC = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 93);
            callaza_i_sSelectUpdateBABO1Groupe = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 95);
            callaza_i_sSelectUpdateBABO1GroupeX = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 953);
            callaza_i_sSelectUpdateBABO1Groupe0 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 96);
            callaza_i_sSelectTlacPlatAviza = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 97);
            callaza_i_sSelectTlacPlatAvizaPodpis = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 98);


        }

        #endregion

        #region Properties
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }


        /// <summary>
        /// Looked up through the add-on on each access rather than cached, so it reflects the
        /// add-on's current CALLAZA_p_Bussiness object.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }
        /// <summary>
        /// Carries the semicolon-separated request described at callaza_i_sParamGET between this
        /// form and the save-sorting form.
        /// </summary>
        public string CALLAZA_p_ParamGET
        {
            get
            {
                return this.callaza_i_sParamGET;
            }
            set
            {
                this.callaza_i_sParamGET = value;
            }
        }
        /// <summary>
        /// Set true just before the save-sorting form opens. While it is true, the activate handler
        /// ignores the Selected and Canceled flags.
        /// </summary>
        public bool CALLAZA_p_ActivatedGET
        {
            get
            {
                return this.callaza_i_bActivatedGET;
            }
            set
            {
                this.callaza_i_bActivatedGET = value;
            }
        }
        /// <summary>
        /// Write-only. Setting it true while Activated is false makes the next activation of this
        /// form save the sort described by CALLAZA_p_ParamGET.
        /// </summary>
        public bool CALLAZA_p_SelectedGET
        {
            set
            {
                this.callaza_i_bSelectedGET = value;
            }
        }
        /// <summary>
        /// Write-only. Setting it true while Activated is false makes the next activation discard
        /// the pending sort request.
        /// </summary>
        public bool CALLAZA_p_CanceledGET
        {
            set
            {
                this.callaza_i_bCanceledGET = value;
            }
        }


        /// <summary>
        /// Set true when the sort-list form opens from button CALLAZA_BSrt. The activate handler
        /// waits until it is false before it reacts.
        /// </summary>
        public bool CALLAZA_p_ActivatedSRTT
        {
            get
            {
                return this.callaza_i_bActivatedSRTT;
            }
            set
            {
                this.callaza_i_bActivatedSRTT = value;
            }
        }
        /// <summary>
        /// Write-only. A true value, read on a later activation, reloads the sort combo and applies
        /// its default order.
        /// </summary>
        public bool CALLAZA_p_SelectedSRTT
        {
            set
            {
                this.callaza_i_bSelectedSRTT = value;
            }
        }
        /// <summary>
        /// Write-only. A true value is cleared on the next activation and nothing else happens.
        /// </summary>
        public bool CALLAZA_p_CanceledSRTT
        {
            set
            {
                this.callaza_i_bCanceledSRTT = value;
            }
        }
        #endregion

        #region "Form Events"

        /// <summary>
        /// Builds and fills the form before the base load handler runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }
        /// <summary>
        /// Opens the CALLAZA_FD996 sort dialog with this form as its caller, but only when the
        /// matrix has rows. With an empty matrix the menu event is stopped and the base handler is
        /// not called.
        /// </summary>
        protected override void CALLAZA_m_SortTable_BeforeActionFALSE(ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            if (callaza_i_sboMatrixFakt.RowCount > 0)
            {
                // Set before CreateForm, so it is already in place when the dialog is created.
                base.CALLAZA_p_CallerForm = this;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FD996", this, true);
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
        /// Keeps CALLAZA_NMet at the position it had the first time its coordinates were recorded,
        /// whatever the resize did to the layout. Any failure, such as a missing item, is swallowed
        /// so the base handler still runs.
        /// </summary>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (callaza_i_bResize)
                {
                    // The (int) casts unbox the boxed Top and Left values stored earlier.
                    base.CALLAZA_p_SboForm.Items.Item("CALLAZA_NMet").Top = (int)callaza_i_htResize["CALLAZA_NMet_T"];
                    base.CALLAZA_p_SboForm.Items.Item("CALLAZA_NMet").Left = (int)callaza_i_htResize["CALLAZA_NMet_L"];
                }
                else
                {
                    // First resize before the keys exist: record the current position instead of
                    // restoring it.
                    callaza_i_htResize.Add("CALLAZA_NMet_T", base.CALLAZA_p_SboForm.Items.Item("CALLAZA_NMet").Top);
                    callaza_i_htResize.Add("CALLAZA_NMet_L", base.CALLAZA_p_SboForm.Items.Item("CALLAZA_NMet").Left);
                    callaza_i_bResize = true;
                }
            }
            catch
            { }
            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);

        }

        /// <summary>
        /// Adds the CALLAZA_1292 context entry only for a right-click on a data row of
        /// CALLAZA_MFakt; a Row of 0 or less means the click was not on a data row. The row is kept
        /// for the row-add handler that runs when the entry is used.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            string l_sItemUid = ContextMenuInfo.ItemUID;

            if (l_sItemUid == "CALLAZA_MFakt" && ContextMenuInfo.Row > 0)
            {
                base.CALLAZA_m_CreateContextMenu("CALLAZA_1292", callaza_i_sMenuCALLAZA_1292, true);
                callaza_i_iContextMenuInfoRow = ContextMenuInfo.Row;
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }

        /// <summary>
        /// Removes the context entry and forgets the row after the right-click has been processed.
        /// The entry is therefore present only while that menu is open.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            string l_sItemUid = ContextMenuInfo.ItemUID;

            if (l_sItemUid == "CALLAZA_MFakt")
            {
                callaza_i_iContextMenuInfoRow = 0;
                base.CALLAZA_m_RemoveContextMenu("CALLAZA_1292");
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }
        /// <summary>
        /// For a row chosen through the context entry, checks that single row at once. Any red IBAN
        /// marking is cleared first so a passing row loses it. The base handler is always called
        /// afterwards.
        /// </summary>
        protected override void CALLAZA_m_RowAdd_BeforeActionTRUE(ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            string l_sMatrixId = callaza_a_sboForm.Settings.MatrixUID;
            if (l_sMatrixId == "CALLAZA_MFakt" && callaza_i_iContextMenuInfoRow > 0)
            {
                bool l_bInvalid;
                int a_iInvalidIBAN = 0;
                // The cell is turned black before validation. CALLAZA_m_MarkEnabled turns it red
                // again if the IBAN history check still fails.
                if (_bVerifyIBAN)
                {
                    if (callaza_i_sboMatrixFakt.CommonSetting.GetCellFontColor(callaza_i_iContextMenuInfoRow, _iColumnIBAN) == _iColorR)
                    {
                        callaza_i_sboMatrixFakt.CommonSetting.SetCellFontColor(callaza_i_iContextMenuInfoRow, _iColumnIBAN, _iColorB);
                    }
                }
                // Passing false asks CALLAZA_m_MarkEnabled to show its own message box for a
                // failed row and, when the data checks fail, to clear the row's Col12 checkbox.
                CALLAZA_m_MarkEnabled(callaza_i_iContextMenuInfoRow, false, out l_bInvalid, ref a_iInvalidIBAN);
                // l_bInvalid receives the modified-row output of CALLAZA_m_MarkEnabled. That
                // output is true only when the row passed every check and Col4 was rewritten with
                // the normalised variable symbol. The message is shown in that case.
                if (l_bInvalid)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_RowAdd_BeforeActionTRUE_01");
                    base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            base.CALLAZA_m_RowAdd_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Picks up the outcome of the sort helper forms after the base activate handler has run.
        /// Any exception is swallowed so activation itself never fails.
        /// </summary>
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);

            try
            {
                //FDPLN get Columns
                if (callaza_i_bSelectedGET && !callaza_i_bActivatedGET)
                {
                    // vratili z dlg pre vlastnosti sortingu aut SELECT
                    callaza_i_bSelectedGET = false;
                    // Saves the sort described by callaza_i_sParamGET, which the helper form may
                    // have changed, and reloads the combo if the save succeeded.
                    CALLAZA_m_SaveSortingAfter();
                }
                else if (callaza_i_bCanceledGET && !callaza_i_bActivatedGET)
                {
                    // vratili z dlg pre vlastnosti sortingu aut CANCEL
                    callaza_i_bCanceledGET = false;
                    // Dropping the request means a later activation cannot save it.
                    callaza_i_sParamGET = "";
                }

                //FDPLN sort table manage
                if (callaza_i_bSelectedSRTT && !callaza_i_bActivatedSRTT)
                {
                    // vratili z dlg pre spravu sortingov aut SELECT
                    callaza_i_bSelectedSRTT = false;
                    // Reloads the saved-sort list into CALLAZA_CSrt and re-sorts the matrix when
                    // the default entry differs from the current selection.
                    m_SortTableManage(false);
                }
                else if (callaza_i_bCanceledSRTT && !callaza_i_bActivatedSRTT)
                {
                    // vratili z dlg pre spravu sortingov aut CANCEL
                    callaza_i_bCanceledSRTT = false;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Copies an edited matrix cell back into callaza_i_dtMatrixFakt when focus leaves it.
        /// Select-all, deselect-all and the saved sorts refill the matrix from the table, so an
        /// edit that was not copied here would be overwritten.
        /// </summary>
        protected override void CALLAZA_m_LOST_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (pVal.Row > 0)
                {
                    if (pVal.ItemUID == "CALLAZA_MFakt")
                    {
                        switch (pVal.ColUID)
                        {
                            case "Col10":
                                // Example: an entry of 1 250,50 is turned into a SQL-style number,
                                // parsed, and stored in S_CastUhr in the same zero-padded
                                // 20-character form used at load. The CALLAZA_ESumar total is then
                                // recomputed from every row with S_Spr = Y.
                                decimal l_cAmount = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row)));
                                callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_CastUhr"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(l_cAmount, 6, false).PadLeft(20, '0');
                                decimal l_cTemp = CALLAZA_m_GetSelectedInvoicesValue();
                                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_ESumar", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(l_cTemp.ToString()));
                                break;

                            case "Col17":
                                // Text columns are copied exactly as the matrix shows them. Length
                                // and format are checked only later, in CALLAZA_m_MarkEnabled.
                                callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_ICPD"] = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);
                                break;

                            case "Col18":
                                callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_KS"] = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);
                                break;

                            case "Col19":
                                callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_SS"] = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);
                                break;

                            case "Col20":
                                callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_Pozn"] = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);
                                break;

                            case "Col5":
                                callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_BankCode"] = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);
                                break;
                            case "Col5_0":
                                callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_Ucet"] = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);
                                break;
                            case "Col5_1":
                                callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_IBAN"] = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
            catch
            { }

            base.CALLAZA_m_LOST_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);


        }
        /// <summary>
        /// Handles two combos. The charges combo in Col11 of the matrix writes its selection into
        /// S_Popl. The sort combo CALLAZA_CSrt applies a saved sort or starts a new one.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string l_sFormItemUID = pVal.ItemUID;

                switch (l_sFormItemUID)
                {
                    case "CALLAZA_MFakt":
                        if (pVal.Row > 0)
                        {
                            if (pVal.ColUID == "Col11")
                            {
                                callaza_i_dtMatrixFakt.Rows[pVal.Row - 1]["S_Popl"] = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col11", pVal.Row);
                            }
                        }
                        break;
                    case "CALLAZA_CSrt":
                        // The combo value is the saved sort's key, which
                        // CALLAZA_m_SortTable996(string) looks up by name.
                        string l_sTemp = ((ComboBox)_sboCSrt).Selected.Value;
                        if (l_sTemp == _sNewSorting)
                        {
                            bool l_bFormFrozen = false;
                            try
                            {
                                // The form is unfrozen only if freezing succeeded, so a failure
                                // inside Freeze cannot leave an unmatched Freeze(false).
                                base.CALLAZA_p_SboForm.Freeze(true);
                                l_bFormFrozen = true;
                                base.CALLAZA_p_SboApplication.ActivateMenuItem("4869");
                            }
                            finally
                            {
                                if (l_bFormFrozen)
                                {
                                    base.CALLAZA_p_SboForm.Freeze(false);
                                }
                            }
                        }
                        else if (callaza_i_dtMatrixFakt != null)
                        {
                            // Skipped while the table does not exist yet, because the combo can
                            // fire during load before the matrix is filled.
                            CALLAZA_m_SortTable996(l_sTemp);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            { }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// After a click on the Col12 checkbox column, copies every row's checkbox state into S_Spr
        /// and recomputes the CALLAZA_ESumar total from the table.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (pVal.Row > 0)
                {
                    if (pVal.ItemUID == "CALLAZA_MFakt" && pVal.ColUID == "Col12") // Invoices
                    {
                        decimal l_cAmount;
                        int l_iRowCount = callaza_i_sboMatrixFakt.RowCount;
                        for (int i = 1; i <= l_iRowCount; i++)
                        {
                            // Any value other than Y is stored as N, so S_Spr holds only these two
                            // values, which the Select("S_Spr='Y'") total relies on.
                            callaza_i_dtMatrixFakt.Rows[i - 1]["S_Spr"] = (callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col12", i) == "Y") ? "Y" : "N";
                        }

                        l_cAmount = CALLAZA_m_GetSelectedInvoicesValue();
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_ESumar", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(l_cAmount.ToString()));
                    }
                }
            }
            catch
            { }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Before the platform follows the link arrow in Col2, points that column's linked button
        /// at the right object. Rows whose Col6 starts with JX open a G/L account; all other rows
        /// open a business partner.
        /// </summary>
        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string l_sInvoceType;
            try
            {
                if (pVal.ItemUID == "CALLAZA_MFakt")
                {
                    if (pVal.Row > 0)
                    {
                        if (pVal.ColUID == "Col2")
                        {
                            l_sInvoceType = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col6", pVal.Row).Substring(0, 2);
                            LinkedButton l_sLBo = (LinkedButton)callaza_i_sboMatrixFakt.Columns.Item("Col2").ExtendedObject;
                            if (l_sInvoceType == "JX")
                            {
                                l_sLBo.LinkedObject = BoLinkedObject.lf_GLAccounts;
                            }
                            else
                            {
                                l_sLBo.LinkedObject = BoLinkedObject.lf_BusinessPartner;
                            }
                        }

                    }
                }
            }
            catch
            { }

            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// After a click on the link arrow in Col6, opens the source document. The first two
        /// characters of Col6 give the kind, and the Col6_1 value gives the key.
        /// </summary>
        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BoLinkedObject l_eMenu;
            string l_sInvoceType;
            string l_sLineNum;
            try
            {
                if (pVal.ItemUID == "CALLAZA_MFakt")
                {
                    if (pVal.Row > 0)
                    {
                        if (pVal.ColUID == "Col6")
                        {
                            l_sInvoceType = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col6", pVal.Row);
                            string l_sT = l_sInvoceType.Substring(0, 2);
                            l_sLineNum = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col6_1", pVal.Row);
                            switch (l_sT)
                            {
                                case "FA":
                                    l_eMenu = BoLinkedObject.lf_PurchaseInvoice;
                                    // Each branch follows the same pattern. It writes the Col6_1
                                    // value into the hidden edit CALLAZA_EDEB, points the link
                                    // button CALLAZA_NDEB at the object type (the quoted number is
                                    // passed to CALLAZA_m_LinkToBObject as given), and clicks the
                                    // button so the platform opens that record.
                                    base.CALLAZA_p_Items["CALLAZA_EDEB"].CALLAZA_p_ValueConverted = l_sLineNum;
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(base.CALLAZA_p_SboForm, "CALLAZA_NDEB", l_eMenu, "18");
                                    base.CALLAZA_p_Items["CALLAZA_NDEB"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Linked);
                                    break;
                                case "ZP":
                                    // Uses a separate helper that receives the whole Col6 text
                                    // rather than the Col6_1 key.
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(l_sInvoceType);
                                    break;
                                case "PF":
                                case "PZ":
                                    l_eMenu = BoLinkedObject.lf_Drafts;
                                    base.CALLAZA_p_Items["CALLAZA_EDEB"].CALLAZA_p_ValueConverted = l_sLineNum;
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(base.CALLAZA_p_SboForm, "CALLAZA_NDEB", l_eMenu, "112");
                                    base.CALLAZA_p_Items["CALLAZA_NDEB"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Linked);
                                    break;
                                case "JE":
                                case "JX":
                                    l_eMenu = BoLinkedObject.lf_JournalPosting;
                                    base.CALLAZA_p_Items["CALLAZA_EDEB"].CALLAZA_p_ValueConverted = l_sLineNum;
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(base.CALLAZA_p_SboForm, "CALLAZA_NDEB", l_eMenu, "30");
                                    base.CALLAZA_p_Items["CALLAZA_NDEB"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Linked);
                                    break;
                                case "OF":
                                    l_eMenu = BoLinkedObject.lf_Invoice;
                                    base.CALLAZA_p_Items["CALLAZA_EDEB"].CALLAZA_p_ValueConverted = l_sLineNum;
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(base.CALLAZA_p_SboForm, "CALLAZA_NDEB", l_eMenu, "13");
                                    base.CALLAZA_p_Items["CALLAZA_NDEB"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Linked);
                                    break;
                                case "OD":
                                    l_eMenu = BoLinkedObject.lf_InvoiceCreditMemo;
                                    base.CALLAZA_p_Items["CALLAZA_EDEB"].CALLAZA_p_ValueConverted = l_sLineNum;
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(base.CALLAZA_p_SboForm, "CALLAZA_NDEB", l_eMenu, "14");
                                    base.CALLAZA_p_Items["CALLAZA_NDEB"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Linked);
                                    break;
                                case "DP":
                                    l_eMenu = BoLinkedObject.lf_Receipt;
                                    base.CALLAZA_p_Items["CALLAZA_EDEB"].CALLAZA_p_ValueConverted = l_sLineNum;
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(base.CALLAZA_p_SboForm, "CALLAZA_NDEB", l_eMenu, "24");
                                    base.CALLAZA_p_Items["CALLAZA_NDEB"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Linked);
                                    break;
                                case "PC":
                                    l_eMenu = BoLinkedObject.lf_PurchaseInvoiceCreditMemo;
                                    base.CALLAZA_p_Items["CALLAZA_EDEB"].CALLAZA_p_ValueConverted = l_sLineNum;
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(base.CALLAZA_p_SboForm, "CALLAZA_NDEB", l_eMenu, "19");
                                    base.CALLAZA_p_Items["CALLAZA_NDEB"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Linked);
                                    break;
                                case "CU":
                                    l_eMenu = BoLinkedObject.lf_CorrectionInvoice;
                                    base.CALLAZA_p_Items["CALLAZA_EDEB"].CALLAZA_p_ValueConverted = l_sLineNum;
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(base.CALLAZA_p_SboForm, "CALLAZA_NDEB", l_eMenu, "163");
                                    base.CALLAZA_p_Items["CALLAZA_NDEB"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Linked);
                                    break;
                                // CU and CS use the same BoLinkedObject but pass different numeric
                                // codes to CALLAZA_m_LinkToBObject. Codes not listed in this
                                // switch do nothing.
                                case "CS":
                                    l_eMenu = BoLinkedObject.lf_CorrectionInvoice;
                                    base.CALLAZA_p_Items["CALLAZA_EDEB"].CALLAZA_p_ValueConverted = l_sLineNum;
                                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToBObject(base.CALLAZA_p_SboForm, "CALLAZA_NDEB", l_eMenu, "165");
                                    base.CALLAZA_p_Items["CALLAZA_NDEB"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Linked);
                                    break;
                            }
                        }
                    }
                }
            }
            catch
            { }

            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Checks access rights before CALLAZA_NGLAc is pressed. A false result stops the event and
        /// skips the base handler.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                string l_sFormItemUID = pVal.ItemUID;
                switch (l_sFormItemUID)
                {
                    case "CALLAZA_NGLAc":
                        // The result of the permission check becomes BubbleEvent directly. An
                        // exception leaves it true, so the press goes ahead.
                        BubbleEvent = CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oChartOfAccounts", true);
                        break;
                    default:
                        break;
                }
            }
            catch
            {
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }
        
        /// <summary>
        /// Main button handler for OK ("3"), draft (CALLAZA_BPDS), PD cancel (CALLAZA_BPDC), close
        /// ("4"), select all ("5"), select none ("6") and the sort list (CALLAZA_BSrt). Any
        /// exception is shown in a message box and the base handler still runs.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string l_sFormItemUID = pVal.ItemUID;

                switch (l_sFormItemUID)
                {
                    case "3":
                        #region "Ok"

                        // The OK sequence is: validate the selected rows, pass the demo check,
                        // store the order rows under a series, ask for confirmation, then create
                        // the file. Each step is reached only if the one before it succeeded.
                        if (CALLAZA_m_Test())
                        {
                            if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out callaza_i_sErrMsg))
                            {
                                //Prepare data in DataTable
                                if (CALLAZA_m_PrepareDataToBank(callaza_i_sSeriesPD != ""))
                                {

                                    // A No answer to this question leads to the cleanup branch at
                                    // the bottom, which removes the rows stored a moment ago.
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_01");
                                    if (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                                    {
                                        #region "prenos priebezny PD"
                                        if (callaza_i_sSeriesPD != "")
                                        {
                                            callaza_i_sSeriesPDold = callaza_i_sSeriesPD;
                                            // Several PD series, separated by commas, are merged
                                            // into one by callaza_i_sSelectZjednotSeries. The
                                            // merged value replaces both callaza_i_sSeriesPD and
                                            // callaza_i_sSeries, so the file, the cleanup and the
                                            // prints below all use it. callaza_i_sSeriesPDold
                                            // keeps the original list.
                                            if (callaza_i_sSeriesPD.IndexOf(",") > -1)
                                            {
                                                string l_sSelect;

                                                l_sSelect = callaza_i_sSelectZjednotSeries.Replace("callaza_parameter1", callaza_i_sSeriesPD);
                                                callaza_i_sSeriesPD = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(l_sSelect);
                                                callaza_i_sSeries = callaza_i_sSeriesPD;
                                            }
                                        }
                                        #endregion

                                        //Create file to bank
                                        #region "Create File to Bank"
                                        string l_sMerchantID = "";
                                        // Only C04O and C05O need a merchant ID, taken from the
                                        // sender account text in CALLAZA_EBanka. Example:
                                        // "12-345/B1" keeps "12-345" before the slash, then "345"
                                        // after the dash, padded to "0000000345". A value without
                                        // a slash throws here, which the outer catch shows.
                                        if (callaza_i_sStrOut == "C04O" || callaza_i_sStrOut == "C05O")
                                        {
                                            l_sMerchantID = base.CALLAZA_p_Items["CALLAZA_EBanka"].CALLAZA_p_ValueConverted;
                                            l_sMerchantID = l_sMerchantID.Substring(0, l_sMerchantID.IndexOf("/"));
                                            if (l_sMerchantID.IndexOf("-") > -1)
                                            {
                                                l_sMerchantID = l_sMerchantID.Substring(l_sMerchantID.IndexOf("-") + 1);
                                            }
                                            l_sMerchantID = l_sMerchantID.PadLeft(10, '0');
                                        }
                                        bool l_bSuccess = false;
                                        // The return value says whether a file was produced.
                                        // l_bSuccess is a separate outcome reported by the helper,
                                        // and the two together decide between cleanup and closing
                                        // below.
                                        bool l_bToFile =
                                        CALLAZA_p_Bussiness.CALLAZA_m_CreateFileToBank(callaza_i_sMet, callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HGrp"].ToString() == "Y", "PLN", callaza_i_sStrOut, callaza_i_sSeries, l_sMerchantID,
                                                                               out l_bSuccess);
                                        if (l_bToFile)
                                        {
                                            // In PD mode the draft marker of the series is removed
                                            // once the file exists, by running the delete template
                                            // with the code "8".
                                            if (callaza_i_sSeriesPD != "")
                                            {
                                                #region "Vymazeme priznak BankPayDraft"
                                                string l_sSelect;

                                                l_sSelect = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter1", callaza_i_sSeriesPD);
                                                l_sSelect = l_sSelect.Replace("callaza_parameter2", "8");
                                                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sSelect);
                                                #endregion
                                            }

                                            #region "Print"

                                            // Advice output runs only for grouped payments with
                                            // the parent's CALLAZA_HPA flag. _bPAS chooses
                                            // per-partner PDFs and e-mails over one report for the
                                            // whole series.
                                            if (callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HGrp"].ToString() == "Y" && callaza_i_bPA)
                                            {
                                                _sRptExportFile = "";
                                                if (_bPAS)
                                                {
                                                    try
                                                    {
                                                        string l_select;
                                                        l_select = callaza_i_sSelectTlacPlatAviza;
                                                        _dtRptExport = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(l_select.Replace("@Series", callaza_i_sSeries));
                                                        // With no advice rows, this whole block, including
                                                        // the e-mail step, is skipped; only the finally
                                                        // block runs.
                                                        if (_dtRptExport != null && _dtRptExport.Rows.Count > 0)
                                                        {
                                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_07");
                                                            base.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                                                            _sRptExportFileAvizo = (_dtRptExport.Rows[0]["BNAS_TAKOP"].ToString() == "Y" ? "AdviceOfPay" : "PlatAvizo");
                                                            string l_sRptExportFile = "";
                                                            string l_sAVIZO = "";
                                                            // One PDF per advice row, named <reports
                                                            // dir><prefix>_<series>_<first column
                                                            // value>_<AVIZO>.pdf. Each call to
                                                            // CALLAZA_m_TlacPlatAviza waits for the previous
                                                            // print thread, so the exports run one at a time.
                                                            foreach (DataRow l_dr in _dtRptExport.Rows)
                                                            {
                                                                l_sAVIZO = l_dr["AVIZO"].ToString();
                                                                l_sRptExportFile = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + _sRptExportFileAvizo + "_" + this.callaza_i_sSeries + "_" + l_dr[0].ToString() + "_" + l_sAVIZO + ".pdf";
                                                                this.CALLAZA_m_TlacPlatAviza(callaza_i_sSeries, l_dr[0].ToString(), l_sRptExportFile);
                                                            }

                                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_06");
                                                            // The summary lists a wildcard pattern for the
                                                            // generated files and, in brackets, the number of
                                                            // advice rows.
                                                            callaza_i_sErrMsg = callaza_i_sErrMsg + CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + _sRptExportFileAvizo + "_" + callaza_i_sSeries + "_*.pdf";
                                                            callaza_i_sErrMsg = callaza_i_sErrMsg + " (" + _dtRptExport.Rows.Count + ")";
                                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                                                            // Mailing starts only if at least one advice row has
                                                            // a non-empty EMAIL. It first waits a second and
                                                            // then for the last export thread to end, so that
                                                            // the last PDF has finished before it is attached.
                                                            if ((_dtRptExport.Select("EMAIL<>''").Length) > 0)
                                                            {
                                                                System.Threading.Thread.Sleep(1000);
                                                                if (callaza_i_tPrintThread != null)
                                                                {
                                                                    while (callaza_i_tPrintThread.IsAlive)
                                                                    {
                                                                        System.Threading.Thread.Sleep(1000);
                                                                    }
                                                                }


                                                                int l_iOK = 0;
                                                                int l_iERR = 0;
                                                                // Subject and body come from the language texts.
                                                                // %par1% is replaced per row with the AVIZO value,
                                                                // and %parLN% becomes a line break.
                                                                string l_sSubject = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_08");
                                                                string l_sBodyEmail = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_09");

                                                                l_select = callaza_i_sSelectTlacPlatAvizaPodpis;
                                                                DataTable l_dt;
                                                                // The sender's signature data is looked up by the
                                                                // company user name, with single quotes doubled for
                                                                // the SQL literal.
                                                                l_dt = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(l_select.Replace("@UserCode", base.CALLAZA_p_SboCompany.UserName.Replace("'", "''")));
                                                                // A stored PODPIS text replaces the whole signature
                                                                // through a second body template. Without it, the
                                                                // placeholders are filled from U_NAME, FIRMA, TEL
                                                                // and E_MAIL.
                                                                if (l_dt.Rows[0]["PODPIS"].ToString() != "")
                                                                {
                                                                    l_sBodyEmail = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_091");
                                                                    l_sBodyEmail = l_sBodyEmail.Replace("%parLN%", "\r\n")
                                                                                               .Replace("%podpis%", l_dt.Rows[0]["PODPIS"].ToString());
                                                                }
                                                                else
                                                                {
                                                                    l_sBodyEmail = l_sBodyEmail.Replace("%parLN%", "\r\n")
                                                                                               .Replace("%podpisName%", l_dt.Rows[0]["U_NAME"].ToString())
                                                                                               .Replace("%podpisFirma%", l_dt.Rows[0]["FIRMA"].ToString())
                                                                                               .Replace("%podpisTel%", l_dt.Rows[0]["TEL"].ToString())
                                                                                               .Replace("%podpisEmail%", l_dt.Rows[0]["E_MAIL"].ToString());
                                                                }


                                                                System.Collections.Hashtable l_htERR = new Hashtable();
                                                                int l_iAttachments = 0;
                                                                // Each row with an e-mail address gets its own PDF
                                                                // attached and a separate mail. A failed attachment
                                                                // or an exception is counted and recorded without
                                                                // stopping the loop.
                                                                foreach (DataRow l_dr in _dtRptExport.Select("EMAIL<>''"))
                                                                {
                                                                    l_sAVIZO = l_dr["AVIZO"].ToString();
                                                                    try
                                                                    {
                                                                        if (CALLAZA_p_Bussiness.m_AddAttachments(CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath, _sRptExportFileAvizo + "_" + callaza_i_sSeries + "_" + l_dr[0].ToString() + "_" + l_sAVIZO + ".pdf", out l_iAttachments))
                                                                        {
                                                                            CALLAZA_p_Bussiness.m_SendEMail(l_sSubject.Replace("%par1%", l_sAVIZO), l_sBodyEmail.Replace("%par1%", l_sAVIZO), l_dr["NAME_TO"].ToString(), l_dr["EMAIL"].ToString(), l_dr[0].ToString(), "ContactPerson", l_iAttachments);

                                                                            l_iOK++;
                                                                        }
                                                                        else
                                                                        {
                                                                            l_iERR++;
                                                                            // Failures are keyed by the row's first column. A
                                                                            // second failure for the same key overwrites the
                                                                            // first, so the list holds one entry per key.
                                                                            l_htERR[l_dr[0].ToString()] = _sRptExportFileAvizo + "_" + callaza_i_sSeries + "_" + l_dr[0].ToString() + "_" + l_sAVIZO + ".pdf";
                                                                        }
                                                                    }
                                                                    catch (Exception e)
                                                                    {
                                                                        l_iERR++;
                                                                        l_htERR[l_dr[0].ToString()] = e.Message;
                                                                    }
                                                                }
                                                                callaza_i_sErrMsg = "";
                                                                // At least one row was mailed, and each row adds to
                                                                // either l_iOK or l_iERR, so the message built here
                                                                // is never empty.
                                                                if (l_iOK > 0)
                                                                {
                                                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_10").Replace("%par1%", l_iOK.ToString());
                                                                }
                                                                if (l_iERR > 0)
                                                                {
                                                                    callaza_i_sErrMsg += (callaza_i_sErrMsg != "" ? "\r\n" : "") + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_11").Replace("%par1%", l_iERR.ToString());
                                                                    // Lists at most ten failed entries and then adds
                                                                    // "...."; for example, 14 failures show ten lines
                                                                    // followed by the dots.
                                                                    int l_iCount = 0;
                                                                    foreach (DictionaryEntry l_li in l_htERR)
                                                                    {
                                                                        callaza_i_sErrMsg += "\r\n";
                                                                        callaza_i_sErrMsg = callaza_i_sErrMsg + l_li.Key.ToString() + ":" + l_li.Value.ToString();
                                                                        l_iCount++;
                                                                        if (l_iCount == 10)
                                                                        {
                                                                            callaza_i_sErrMsg += "\r\n";
                                                                            callaza_i_sErrMsg += "....";
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                                                            }

                                                        }

                                                    }
                                                    catch (Exception e)
                                                    {
                                                        callaza_i_sErrMsg = e.Message;
                                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                                    }
                                                    finally
                                                    {
                                                        // Runs whether the advice list was empty, mailing
                                                        // worked or an exception occurred. It releases the
                                                        // advice table and clears the status bar text set
                                                        // above.
                                                        this.CALLAZA_p_Bussiness.CALLAZA_m_ReleaseDataTable(this._dtRptExport);
                                                        base.CALLAZA_p_SboApplication.StatusBar.SetText("", SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_None);
                                                    }
                                                }
                                                else
                                                {
                                                    // Without per-partner advices, one advice report is
                                                    // started for the whole series, with an empty
                                                    // CardCode and no export file.
                                                    this.CALLAZA_m_TlacPlatAviza(this.callaza_i_sSeries, "", "");
                                                }
                                            }

                                            if (callaza_i_bPrPap)
                                            {
                                                CALLAZA_m_TlacPrikaz(callaza_i_sSeries);
                                            }
                                            #endregion

                                        }
                                        // Cleanup runs when the helper reported success or when no
                                        // file was produced. In every other outcome the form
                                        // closes instead.
                                        if (l_bSuccess || !l_bToFile)
                                        {
                                            if (callaza_i_sSeriesPD != "")
                                            {
                                                #region "Vymazeme platobne prikazy z nevyhodnotenych"
                                                string l_sSelect;
                                                // PD mode: the update template is run with an empty
                                                // second value and "8" as the third for the merged
                                                // series.
                                                l_sSelect = callaza_i_sSelectUpdateBABO1.Replace("callaza_parameter1", callaza_i_sSeriesPD);
                                                l_sSelect = l_sSelect.Replace("callaza_parameter2", "");
                                                l_sSelect = l_sSelect.Replace("callaza_parameter3", "8");
                                                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sSelect);
                                                #endregion
                                            }
                                            else if (callaza_i_sSeries != "")
                                            {
                                                #region "Vymazeme platobne prikazy"
                                                string l_sSelect;

                                                // Search mode: the rows of the series just stored
                                                // are deleted with the code "0".
                                                l_sSelect = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter1", callaza_i_sSeries);
                                                l_sSelect = l_sSelect.Replace("callaza_parameter2", "0");
                                                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sSelect);
                                                #endregion
                                            }
                                        }
                                        else
                                        {
                                            #region "Zatvorenie formulara"
                                            // Tells the parent whether this form was working in PD
                                            // mode before closing.
                                            callaza_i_clsFVPLN.CALLAZA_p_ActiveFDPLN = (callaza_i_sSeriesPD != "");
                                            base.CALLAZA_p_SboForm.Close();
                                            #endregion
                                        }
                                        #endregion


                                    }
                                    else
                                    {
                                        // The user declined the file: the same cleanup as above
                                        // runs, so no stored order rows remain for this attempt.
                                        if (callaza_i_sSeriesPD != "")
                                        {
                                            #region "Vymazeme priznak BankPayDraft"
                                            string l_sSelect;

                                            l_sSelect = callaza_i_sSelectUpdateBABO1.Replace("callaza_parameter1", callaza_i_sSeriesPD);
                                            l_sSelect = l_sSelect.Replace("callaza_parameter2", "");
                                            l_sSelect = l_sSelect.Replace("callaza_parameter3", "8");
                                            CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sSelect);
                                            #endregion
                                        }
                                        else if (callaza_i_sSeries != "")
                                        {
                                            #region "Vymazeme platobne prikazy"
                                            string l_sSelect;

                                            l_sSelect = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter1", callaza_i_sSeries);
                                            l_sSelect = l_sSelect.Replace("callaza_parameter2", "0");
                                            CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sSelect);
                                            #endregion
                                        }

                                    }
                                }
                            }
                            else
                            {
                                // Shows the text that CALLAZA_m_CheckDemo put into
                                // callaza_i_sErrMsg.
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }

                        }

                        break;
                    #endregion

                    // Stores the selected rows as new order rows under a newly allocated series
                    // and turns them into a draft instead of a bank file. This button is enabled
                    // only in search mode.
                    case "CALLAZA_BPDS":
                        #region "Platobny prikaz - DRAFT "

                        if (CALLAZA_m_Test())
                        {
                            if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out callaza_i_sErrMsg))
                            {
                                //Prepare data in DataTable
                                if (CALLAZA_m_PrepareDataToBank(false))
                                {

                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_04");
                                    if (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                                    {
                                        //Create Draft
                                        if (CALLAZA_p_Bussiness.CALLAZA_m_CreateDraft(callaza_i_sSeries) && callaza_i_bPrPap)
                                        {
                                            CALLAZA_m_TlacPrikaz(callaza_i_sSeries);
                                        }


                                        //Zatvorenie formulara
                                        callaza_i_clsFVPLN.CALLAZA_p_ActiveFDPLN = true;
                                        // The parent is told to treat this form as finished with a
                                        // draft before the form closes.
                                        base.CALLAZA_p_SboForm.Close();
                                    }
                                    else if (callaza_i_sSeries != "")
                                    {
                                        #region "Vymazeme platobne prikazy"
                                        string l_sSelect;

                                        // Declined after the rows were stored: they are deleted
                                        // with the code "0" so no orphan series remains.
                                        l_sSelect = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter1", callaza_i_sSeries);
                                        l_sSelect = l_sSelect.Replace("callaza_parameter2", "0");
                                        CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sSelect);
                                        #endregion
                                    }
                                }
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }

                        break;
                    #endregion

                    // PD mode only: after confirmation, removes the draft marker of the PD series
                    // with the code "8" and closes the form.
                    case "CALLAZA_BPDC":
                        #region "Platobne poukazky - Zrusit"

                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_05");
                        if (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                        {
                            if (callaza_i_sSeriesPD != "")
                            {
                                #region "Vymazeme priznak BankPayDraft"
                                string l_sSelect;

                                l_sSelect = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter1", callaza_i_sSeriesPD);
                                l_sSelect = l_sSelect.Replace("callaza_parameter2", "8");
                                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sSelect);
                                #endregion
                            }
                            //Zatvorenie formulara
                            callaza_i_clsFVPLN.CALLAZA_p_ActiveFDPLN = true;
                            base.CALLAZA_p_SboForm.Close();
                        }

                        break;
                    #endregion

                    case "4":
                        #region "Zrusit"

                        base.CALLAZA_p_SboForm.Close();

                        break;
                    #endregion

                    // Marks every table row with S_Spr = Y, refills the matrix from the table so
                    // the checkboxes follow, and recomputes the total. The form stays frozen
                    // during the refill to avoid repainting each row.
                    case "5":
                        #region "Vybrat vse"

                        int l_iRowCount;

                        if (callaza_i_sboMatrixFakt.RowCount > 0)
                        {
                            base.CALLAZA_p_SboForm.Freeze(true);
                            l_iRowCount = callaza_i_sboMatrixFakt.RowCount;
                            for (int i = 1; i <= l_iRowCount; i++)
                            {
                                callaza_i_dtMatrixFakt.Rows[i - 1]["S_Spr"] = "Y";
                            }
                            // The refill rebuilds the matrix from the table, which is why edits
                            // must already have been copied into the table by the lost-focus
                            // handler.
                            this.CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixFromDataTable(base.CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, false);
                            // The wrapper is fetched again because the refill may have replaced
                            // the matrix object behind it.
                            callaza_i_clsMatrixFakt = base.CALLAZA_p_Matrixes["CALLAZA_MFakt"];

                            decimal l_cAmount = CALLAZA_m_GetSelectedInvoicesValue();
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_ESumar", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(l_cAmount.ToString()));

                            base.CALLAZA_p_SboForm.Freeze(false);
                            base.CALLAZA_p_SboForm.Update();
                        }
                        #endregion

                        break;
                    case "6":
                        #region "Zrusit vyber"

                        // Mirror of select-all. With every row deselected the total is set
                        // straight to "0" instead of being recomputed.
                        if (callaza_i_sboMatrixFakt.RowCount > 0)
                        {
                            base.CALLAZA_p_SboForm.Freeze(true);

                            l_iRowCount = callaza_i_sboMatrixFakt.RowCount;
                            for (int i = 1; i <= l_iRowCount; i++)
                            {
                                callaza_i_dtMatrixFakt.Rows[i - 1]["S_Spr"] = "N";
                            }
                            this.CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixFromDataTable(base.CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, false);
                            callaza_i_clsMatrixFakt = base.CALLAZA_p_Matrixes["CALLAZA_MFakt"];
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_ESumar", "0");

                            base.CALLAZA_p_SboForm.Freeze(false);
                            base.CALLAZA_p_SboForm.Update();
                        }
                        #endregion

                        break;
                    case "CALLAZA_BSrt":
                        #region "Sort Table"

                        // Sets the SRTT handshake before opening CALLAZA_FDSRTT, so the activate
                        // handler waits for that form's answer.
                        callaza_i_bActivatedSRTT = true;
                        callaza_i_bSelectedSRTT = false;
                        callaza_i_bCanceledSRTT = false;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDSRTT", this, true);


                        #endregion

                        break;


                    default:
                        break;
                }


            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// When the user sorts by a sortable column, the platform reorders the matrix only.
        /// CALLAZA_m_SortMatrix then rebuilds the table from the matrix so the row positions match
        /// again.
        /// </summary>
        protected override void CALLAZA_m_GRID_SORT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {

                if (_alSortMatrix.Contains(pVal.ColUID))
                {
                    this.CALLAZA_m_SortMatrix();
                }

            }
            catch
            { }
            base.CALLAZA_m_GRID_SORT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region "Functions"

        #region "CALLAZA_m_LoadForm"
        /// <summary>
        /// Builds the whole form once. It reads the parent's filters and company settings, writes
        /// one SQL query through many placeholder replacements and appended conditions, loads it
        /// into the table, formats and shows it, and sets up sorting, editable columns and the IBAN
        /// check. Any exception ends the load with a message box and leaves the rest undone.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar switches are off for this form.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // Reads the TotalsAccuracy admin value into callaza_i_sSumDec.
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("TotalsAccuracy", ref callaza_i_sSumDec);


                callaza_i_sMet = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CMet"].ToString();

                string l_sTemp;

                // Text filters have single quotes doubled because they are placed between quotes
                // in the WHERE clause below.
                string l_sDatOd = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_EDatOd"].ToString().Replace("'", "''");
                string l_sDatDo = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_EDatDo"].ToString().Replace("'", "''");
                string l_sDod = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HDod"].ToString();
                string l_sDodOd = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_EDodOd"].ToString().Replace("'", "''");
                string l_sDodDo = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_EDodDo"].ToString().Replace("'", "''");
                string l_sSkup = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CSkup"].ToString();
                string l_sDodPM = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CDodPM"].ToString();
                // With the supplier filter off, the PM code becomes the literal text
                // callaza_parameter(XXX). That text is substituted into the PMD template in place
                // of a code.
                if (l_sDod == "N")
                {
                    l_sDodPM = "callaza_parameter(XXX)";
                }

                string l_sOdb = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HOdb"].ToString();
                string l_sOdbOd = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_EOdbOd"].ToString().Replace("'", "''");
                string l_sOdbDo = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_EOdbDo"].ToString().Replace("'", "''");
                string l_sSkupO = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CSkupO"].ToString();
                string l_sOdbPM = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_COdbPM"].ToString();
                if (l_sOdb == "N")
                {
                    l_sOdbPM = "callaza_parameter(XXX)";
                }

                // The branch filter is used only when CALLAZA_HPob is Y. CALLAZA_EPob is then
                // inserted as an IN list.
                bool l_bPob = (callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HPob"].ToString() == "Y");
                string l_sPob = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_EPob"].ToString();

                string l_sCasOd = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_ECasOd"].ToString();
                string l_sCasDo = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_ECasDo"].ToString();

                string l_sMen = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CMen"].ToString();

                string l_sFltPM = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CFltPM"].ToString();

                string l_sUcOd = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CUcOd"].ToString().Replace("'", "''");
                string l_sUcDo = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CUcDo"].ToString().Replace("'", "''");

                string l_sPrj = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CPrj"].ToString();
                string l_sPrjOd = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CPrjOd"].ToString().Replace("'", "''");
                string l_sPrjDo = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CPrjDo"].ToString().Replace("'", "''");


                callaza_i_bDle = (callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HDle"].ToString() == "Y");

                _sZDS =callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_EZDS"].ToString();
                // Example: "5" becomes "+5", while "+5", "0" and "-3" are kept as they are.
                if (base.CALLAZA_m_ParseInt(_sZDS) > 0 && !_sZDS.StartsWith("+"))
                { _sZDS = "+" + _sZDS; }

                callaza_i_sDSpl = (callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_EDSpl"].ToString());
                callaza_i_bPrPap = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HPrPap"].ToString() == "Y";
                callaza_i_bPA = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HPA"].ToString() == "Y";
                _bPAS = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_TAS"].ToString() == "Y";
                _bDlhyVarSym = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_DVS"].ToString() == "Y";

                callaza_i_sSeriesPD = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_CPD"].ToString();
                // PD mode disables the draft button and enables the PD cancel button; search mode
                // does the opposite.
                if (callaza_i_sSeriesPD != "")
                {
                    base.CALLAZA_p_Items["CALLAZA_BPDS"].CALLAZA_p_SboItem.Enabled = false;
                    base.CALLAZA_p_Items["CALLAZA_BPDC"].CALLAZA_p_SboItem.Enabled = true;
                    callaza_i_bPNAK = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HPNAK"].ToString() == "Y";
                }
                else
                {
                    base.CALLAZA_p_Items["CALLAZA_BPDS"].CALLAZA_p_SboItem.Enabled = true;
                    base.CALLAZA_p_Items["CALLAZA_BPDC"].CALLAZA_p_SboItem.Enabled = false;
                }

                callaza_i_sOkamzP = callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HOkaP"].ToString();


                string l_sDocCurrency = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                // The form-level query takes the payment method and currency. Its first record
                // fills the form items, including CALLAZA_EStr, which is read next.
                l_sTemp = callaza_i_sSelectForm.Replace("callaza_parameter1", callaza_i_sMet);
                l_sTemp = l_sTemp.Replace("callaza_parameter2", l_sMen);
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(l_sTemp);
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();

                callaza_i_sStr = base.CALLAZA_p_Items["CALLAZA_EStr"].CALLAZA_p_ValueConverted;
                // CALLAZA_EStr must hold at least two parts. Example: "M04;B1" gives FormCodeO
                // M04, BankCode B1 and callaza_i_sStrOut M04O. With fewer parts the index throws
                // and the load stops.
                string[] l_sArr = callaza_i_sStr.Split(';');
                callaza_i_htStr.Add("FormCodeO", l_sArr[0]);
                callaza_i_htStr.Add("BankCode", l_sArr[1]);
                callaza_i_htStr.Add("FormCodeI", "");
                callaza_i_sStrOut = "";
                callaza_i_sStrOut += callaza_i_htStr["FormCodeO"].ToString();
                callaza_i_sStrOut += "O";
                l_sTemp = callaza_i_sSelectCurrType.Replace("callaza_parameter1", callaza_i_sStrOut);
                l_sTemp = l_sTemp.Replace("callaza_parameter2", callaza_i_htStr["BankCode"].ToString());
                // The currency type of the format and bank code; Z and G switch the form to
                // foreign or general payment handling.
                string l_sCurrType = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(l_sTemp);
                callaza_i_htStr.Add("CurrType", l_sCurrType);

                callaza_i_bZahrMet = l_sCurrType == "Z";
                callaza_i_bVseobMet = l_sCurrType == "G";

                callaza_i_sboMatrixFakt = (SAPbouiCOM.Matrix)base.CALLAZA_p_SboForm.Items.Item("CALLAZA_MFakt").Specific;
                // Foreign payments give Col18 a different caption, taken from the language texts.
                if (callaza_i_bZahrMet)
                {
                    callaza_i_sboMatrixFakt.Columns.Item("Col18").TitleObject.Caption = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPLN", "CALLAZA_m_LoadForm_02");
                }
                SAPbouiCOM.Column l_scC;
                // Sets the Pozn length limit per format. The listed formats allow 35 characters,
                // D01O allows 20 and P01O allows 24. Any other format hides Col11 and disables
                // Pozn.
                switch (callaza_i_sStrOut)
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
                        // For every format in this group, including M04O itself, the setting-based
                        // value of _bDlhyVarSym is replaced here.
                        _bDlhyVarSym = (callaza_i_sStrOut == "M04O" && CALLAZA_p_Bussiness.p_DlhyVarSym);
                        break;
                    case "D01O":
                        _iPoznMaxLength = 20;
                        break;
                    case "P01O":
                        _iPoznMaxLength = 24;
                        break;
                    default:
                        _iPoznMaxLength = 0;
                        callaza_i_sboMatrixFakt.Columns.Item("Col11").Visible = false;
                        break;
                }

                // An empty setting becomes '-', which every later check reads as "field not
                // configured".
                callaza_i_sICPD = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_ICPD"].ToString();
                callaza_i_sICPD = (callaza_i_sICPD == "" ? "-" : callaza_i_sICPD);

                callaza_i_sKS = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_KS"].ToString();
                callaza_i_sKS = (callaza_i_sKS == "" ? "-" : callaza_i_sKS);

                callaza_i_sSS = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_SS"].ToString();
                callaza_i_sSS = (callaza_i_sSS == "" ? "-" : callaza_i_sSS);

                // With no Pozn length for this format, the Pozn field is treated as unset even if
                // a setting names it.
                if (_iPoznMaxLength > 0)
                {
                    callaza_i_sPozn = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_POZN"].ToString();
                    callaza_i_sPozn = (callaza_i_sPozn == "" ? "-" : callaza_i_sPozn);
                }
                else
                {
                    callaza_i_sPozn = "-";
                }

                
                string l_sPZD = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PZD"].ToString(); // pohladavky sa zaznamenavaju ?
                string l_sPD = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_PD"].ToString(); // odchadzajuce Platobne Prikazy su ako Platobne Poukazky ?    
                string l_sDP = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_DP"].ToString(); // preddavky sa zaznamenavaju  ? 
                string l_sJE = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_JE"].ToString(); // inter-plat/odpis Zaznamenavaju Ako "Banka-Banka"  ?  
                string l_sJEX = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_JEX"].ToString(); // intercompany Zaznamenavaju Ako "Banka-Banka"  ?         
                string l_sCDPA = "";
                l_sCDPA = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_CDPA"].ToString();
                l_sCDPA = (l_sCDPA == "" ? "-" : l_sCDPA);
                // The 30 settings are read only when journal lines are used (setting JE or JEX is
                // Y); otherwise all of them are '-'.
                if (l_sJE == "Y" || l_sJEX == "Y")
                {
                    callaza_i_sKS30 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_KS30"].ToString();
                    callaza_i_sKS30 = (callaza_i_sKS30 == "" ? "-" : callaza_i_sKS30);
                    callaza_i_sSS30 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_SS30"].ToString();
                    callaza_i_sSS30 = (callaza_i_sSS30 == "" ? "-" : callaza_i_sSS30);
                    if (_iPoznMaxLength > 0)
                    {
                    callaza_i_sPozn30 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_POZN30"].ToString();
                    callaza_i_sPozn30 = (callaza_i_sPozn30 == "" ? "-" : callaza_i_sPozn30);
                    }
                    else
                    {
                        callaza_i_sPozn30 = "-";
                    }
                    callaza_i_sKB30 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_KB30"].ToString();
                    callaza_i_sKB30 = (callaza_i_sKB30 == "" ? "-" : callaza_i_sKB30);
                    callaza_i_sAC30 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_AC30"].ToString();
                    callaza_i_sAC30 = (callaza_i_sAC30 == "" ? "-" : callaza_i_sAC30);
                    callaza_i_sIB30 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_IB30"].ToString();
                    callaza_i_sIB30 = (callaza_i_sIB30 == "" ? "-" : callaza_i_sIB30);
                    callaza_i_sBP30 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_BP30"].ToString();
                    callaza_i_sBP30 = (callaza_i_sBP30 == "" ? "-" : callaza_i_sBP30);
                }
                else
                {
                    callaza_i_sKS30 = "-";
                    callaza_i_sSS30 = "-";
                    callaza_i_sPozn30 = "-";
                    callaza_i_sKB30 = "-";
                    callaza_i_sAC30 = "-";
                    callaza_i_sIB30 = "-";
                    callaza_i_sBP30 = "-";
                }

                // The 24 settings are read only when setting DP is Y; otherwise all of them are
                // '-'.
                if (l_sDP == "Y")
                {
                            callaza_i_sKS24 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_KS24"].ToString();
                            callaza_i_sKS24 = (callaza_i_sKS24 == "" ? "-" : callaza_i_sKS24);
                            callaza_i_sSS24 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_SS24"].ToString();
                            callaza_i_sSS24 = (callaza_i_sSS24 == "" ? "-" : callaza_i_sSS24);
                            if (_iPoznMaxLength > 0)
                            {
                                callaza_i_sPozn24 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_POZN24"].ToString();
                                callaza_i_sPozn24 = (callaza_i_sPozn24 == "" ? "-" : callaza_i_sPozn24);
                            }
                            else
                            {
                                callaza_i_sPozn24 = "-";
                            }
                            callaza_i_sKB24 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_KB24"].ToString();
                            callaza_i_sKB24 = (callaza_i_sKB24 == "" ? "-" : callaza_i_sKB24);
                            callaza_i_sAC24 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_AC24"].ToString();
                            callaza_i_sAC24 = (callaza_i_sAC24 == "" ? "-" : callaza_i_sAC24);
                            callaza_i_sIB24 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_IB24"].ToString();
                            callaza_i_sIB24 = (callaza_i_sIB24 == "" ? "-" : callaza_i_sIB24);
                            callaza_i_sBP24 = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_BP24"].ToString();
                            callaza_i_sBP24 = (callaza_i_sBP24 == "" ? "-" : callaza_i_sBP24);
                }
                else
                {
                    callaza_i_sKS24 = "-";
                    callaza_i_sSS24 = "-";
                    callaza_i_sPozn24 = "-";
                    callaza_i_sKB24 = "-";
                    callaza_i_sAC24 = "-";
                    callaza_i_sIB24 = "-";
                    callaza_i_sBP24 = "-";
                }

                // The bank, account and IBAN field settings for PD are read only when setting PD
                // is Y; otherwise they are '-'.
                if (l_sPD == "Y")
                {
                            callaza_i_sKBPD = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_KBPD"].ToString();
                            callaza_i_sKBPD = (callaza_i_sKBPD == "" ? "-" : callaza_i_sKBPD);

                            callaza_i_sACPD = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_ACPD"].ToString();
                            callaza_i_sACPD = (callaza_i_sACPD == "" ? "-" : callaza_i_sACPD);

                            callaza_i_sIBPD = CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_IBPD"].ToString();
                            callaza_i_sIBPD = (callaza_i_sIBPD == "" ? "-" : callaza_i_sIBPD);

                }
                else
                {
                    callaza_i_sKBPD = "-";
                    callaza_i_sACPD = "-";
                    callaza_i_sIBPD = "-";

                }

                // The sort combo shows descriptions only. Its values are the keys of the saved
                // sorts.
                _sboCSrt = (ComboBox)((SAPbouiCOM.Item)base.CALLAZA_p_SboForm.Items.Item("CALLAZA_CSrt")).Specific;
                _sboCSrt.ExpandType = BoExpandType.et_DescriptionOnly;
                // Must run after _sboCSrt is set. In default mode it fills the combo and returns
                // the ORDER BY text used at the end of the query.
                string l_sDefOrder = this.m_SortTableManage(true);
                #region "Form Matrix"

                // PD mode reloads stored order rows. The template already returns the symbol
                // columns, so only the series, currency and the -1 value are substituted here, and
                // the columns are only shown or hidden.
                if (callaza_i_sSeriesPD != "")
                {
                    if (callaza_i_bPNAK == false)
                    {
                        l_sTemp = callaza_i_sSelectMatrixPD_N.Replace("callaza_parameter0", callaza_i_sSeriesPD);
                    }
                    else
                    {
                        l_sTemp = callaza_i_sSelectMatrixPD.Replace("callaza_parameter0", callaza_i_sSeriesPD);
                    }
                    l_sTemp = l_sTemp.Replace("callaza_parameter1", l_sDocCurrency);
                    l_sTemp = l_sTemp.Replace("callaza_parameterA", "-1");

                    if (callaza_i_sICPD == "-")
                    {
                        // A width of 0 hides a column while keeping it in the matrix, so code that
                        // reads or writes its cells still works.
                        callaza_i_sboMatrixFakt.Columns.Item("Col17").Width = 0;
                        callaza_i_sboMatrixFakt.Columns.Item("Col17").Editable = false;
                    }
                    else
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col17").Width = 60;
                        callaza_i_sboMatrixFakt.Columns.Item("Col17").Editable = true;
                    }
                    // A symbol column is shown and editable when any of its three sources
                    // (documents, the 30 settings, the 24 settings) is configured.
                    if ((callaza_i_sKS == "-" && callaza_i_sKS30 == "-" && callaza_i_sKS24 == "-"))
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col18").Width = 0;
                        callaza_i_sboMatrixFakt.Columns.Item("Col18").Editable = false;
                    }
                    else
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col18").Width = 40;
                        callaza_i_sboMatrixFakt.Columns.Item("Col18").Editable = true;
                    }
                    if ((callaza_i_sSS == "-" && callaza_i_sSS30 == "-" && callaza_i_sSS24 == "-"))
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col19").Width = 0;
                        callaza_i_sboMatrixFakt.Columns.Item("Col19").Editable = false;
                    }
                    else
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col19").Width = 60;
                        callaza_i_sboMatrixFakt.Columns.Item("Col19").Editable = true;
                    }
                    if ((callaza_i_sPozn == "-" && callaza_i_sPozn30 == "-" && callaza_i_sPozn24 == "-"))
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col20").Width = 0;
                        callaza_i_sboMatrixFakt.Columns.Item("Col20").Editable = false;
                    }
                    else
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col20").Width = 80;
                        callaza_i_sboMatrixFakt.Columns.Item("Col20").Editable = true;
                    }

                }
                else
                {
                    // Search mode picks the matrix template from the parent's CALLAZA_CFltPM: N
                    // uses template 2 with the payment method, D uses template 21 with the
                    // supplier and customer PM codes, and any other value uses template 3.
                    switch (l_sFltPM)
                    {
                        case "N":
                            l_sTemp = callaza_i_sSelectMatrixPM.Replace("callaza_parameter1", l_sDocCurrency);
                            l_sTemp = l_sTemp.Replace("callaza_parameter3", callaza_i_sMet);
                            break;
                        case "D":
                            l_sTemp = callaza_i_sSelectMatrixPMD.Replace("callaza_parameter1", l_sDocCurrency);
                            l_sTemp = l_sTemp.Replace("callaza_parameter(PMDD)", l_sDodPM);
                            l_sTemp = l_sTemp.Replace("callaza_parameter(PMDO)", l_sOdbPM);
                            break;
                        default:
                            l_sTemp = callaza_i_sSelectMatrixBPM.Replace("callaza_parameter1", l_sDocCurrency);
                            break;
                    }
                    // CALLAZA_CPrj is substituted raw; the value P also chooses the ProjectCod
                    // filter further down.
                    l_sTemp = l_sTemp.Replace("callaza_parameterPRJ", l_sPrj);

                    if (callaza_i_sICPD == "-")
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameter6", "");
                        callaza_i_sboMatrixFakt.Columns.Item("Col17").Width = 0;
                        callaza_i_sboMatrixFakt.Columns.Item("Col17").Editable = false;
                        l_sTemp = l_sTemp.Replace("callaza_parameterB", "");
                    }
                    else
                    {
                        // Example: an ICPD setting of U_X adds "CONVERT(VARCHAR,T0.U_X) AS
                        // S_ICPD," to the select list, and the other placeholder B becomes an
                        // empty S_ICPD column.
                        l_sTemp = l_sTemp.Replace("callaza_parameter6", "CONVERT(VARCHAR,T0." + callaza_i_sICPD + ") AS S_ICPD,");
                        callaza_i_sboMatrixFakt.Columns.Item("Col17").Width = 60;
                        callaza_i_sboMatrixFakt.Columns.Item("Col17").Editable = true;
                        l_sTemp = l_sTemp.Replace("callaza_parameterB", "'' AS \"S_ICPD\",");
                    }

                    // Each symbol has three placeholders, one per source: 7, 8 and G read the
                    // document fields from T0, C, D and H read the 30 fields from T01, and R, S
                    // and T read the 24 fields from T0. When no source is configured, all three
                    // become empty and the column is hidden.
                    if ((callaza_i_sKS == "-" && callaza_i_sKS30 == "-" && callaza_i_sKS24 == "-"))
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameter7", "");
                        l_sTemp = l_sTemp.Replace("callaza_parameterC", "");
                        l_sTemp = l_sTemp.Replace("callaza_parameterR", "");
                        callaza_i_sboMatrixFakt.Columns.Item("Col18").Width = 0;
                        callaza_i_sboMatrixFakt.Columns.Item("Col18").Editable = false;

                    }
                    else
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col18").Width = 40;
                        callaza_i_sboMatrixFakt.Columns.Item("Col18").Editable = true;
                        if (callaza_i_sKS != "-")
                        {
                            if (callaza_i_bZahrMet)
                            {
                                // For foreign payments an empty KS becomes '120'. For domestic
                                // ones it becomes '0308' when DocType is 'S' and '0008' otherwise,
                                // so a domestic service document with no KS shows 0308.
                                l_sTemp = l_sTemp.Replace("callaza_parameter7", "CASE WHEN T0." + callaza_i_sKS + " IS NULL " + "OR CONVERT(VARCHAR,T0." + callaza_i_sKS + ")=''"
                                                         + " THEN '120' ELSE CONVERT(VARCHAR,T0." + callaza_i_sKS + ") END AS S_KS,");
                            }
                            else
                            {
                                l_sTemp = l_sTemp.Replace("callaza_parameter7", "CASE WHEN T0." + callaza_i_sKS + " IS NULL " + "OR CONVERT(VARCHAR,T0." + callaza_i_sKS + ")=''"
                                                         + " THEN " + "CASE DocType WHEN 'S' THEN '0308' ELSE '0008' END"
                                                         + " ELSE CONVERT(VARCHAR,T0." + callaza_i_sKS + ") END AS S_KS,");
                            }
                        }
                        else
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameter7", "'' AS \"S_KS\",");
                        }
                        if (callaza_i_sKS30 != "-")
                        {
                            if (callaza_i_bZahrMet)
                            {
                                l_sTemp = l_sTemp.Replace("callaza_parameterC", "CASE WHEN T01." + callaza_i_sKS30 + " IS NULL " + "OR CONVERT(VARCHAR,T01." + callaza_i_sKS30 + ")=''"
                                                         + " THEN '120' ELSE CONVERT(VARCHAR,T01." + callaza_i_sKS30 + ") END AS S_KS,");
                            }
                            else
                            {
                                // The T01 and 24 sources have no DocType test: an empty value
                                // becomes '120' for foreign payments and '0308' otherwise.
                                l_sTemp = l_sTemp.Replace("callaza_parameterC", "CASE WHEN T01." + callaza_i_sKS30 + " IS NULL " + "OR CONVERT(VARCHAR,T01." + callaza_i_sKS30 + ")=''"
                                                         + " THEN '0308' ELSE CONVERT(VARCHAR,T01." + callaza_i_sKS30 + ") END AS S_KS,");
                            }
                        }
                        else
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterC", "'' AS \"S_KS\",");
                        }
                        if (callaza_i_sKS24 != "-")
                        {
                            if (callaza_i_bZahrMet)
                            {
                                l_sTemp = l_sTemp.Replace("callaza_parameterR", "CASE WHEN T0." + callaza_i_sKS24 + " IS NULL " + "OR CONVERT(VARCHAR,T0." + callaza_i_sKS24 + ")=''"
                                                         + " THEN '120' ELSE CONVERT(VARCHAR,T0." + callaza_i_sKS24 + ") END AS S_KS,");
                            }
                            else
                            {
                                l_sTemp = l_sTemp.Replace("callaza_parameterR", "CASE WHEN T0." + callaza_i_sKS24 + " IS NULL " + "OR CONVERT(VARCHAR,T0." + callaza_i_sKS24 + ")=''"
                                                         + " THEN '0308' ELSE CONVERT(VARCHAR,T0." + callaza_i_sKS24 + ") END AS S_KS,");
                            }
                        }
                        else
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterR", "'' AS \"S_KS\",");
                        }
                    }
                    if ((callaza_i_sSS == "-" && callaza_i_sSS30 == "-" && callaza_i_sSS24 == "-"))
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameter8", "");
                        l_sTemp = l_sTemp.Replace("callaza_parameterD", "");
                        l_sTemp = l_sTemp.Replace("callaza_parameterS", "");
                        callaza_i_sboMatrixFakt.Columns.Item("Col19").Width = 0;
                        callaza_i_sboMatrixFakt.Columns.Item("Col19").Editable = false;
                    }
                    else
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col19").Width = 60;
                        callaza_i_sboMatrixFakt.Columns.Item("Col19").Editable = true;
                        if (callaza_i_sSS != "-")
                        {
                            // An empty SS becomes ten zeros, the same width that
                            // CALLAZA_m_PrepareDataToBank pads SS to.
                            l_sTemp = l_sTemp.Replace("callaza_parameter8", "CASE WHEN T0." + callaza_i_sSS + " IS NULL " + "OR CONVERT(VARCHAR,T0." + callaza_i_sSS + ")=''"
                                                    + " THEN '0000000000' ELSE CONVERT(VARCHAR,T0." + callaza_i_sSS + ") END AS S_SS,");
                        }
                        else
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameter8", "'' AS \"S_SS\",");
                        }

                        if (callaza_i_sSS30 != "-")
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterD", "CASE WHEN T01." + callaza_i_sSS30 + " IS NULL " + "OR CONVERT(VARCHAR,T01." + callaza_i_sSS30 + ")=''"
                                                    + " THEN '0000000000' ELSE CONVERT(VARCHAR,T01." + callaza_i_sSS30 + ") END AS S_SS,");
                        }
                        else
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterD", "'' AS \"S_SS\",");
                        }
                        if (callaza_i_sSS24 != "-")
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterS", "CASE WHEN T0." + callaza_i_sSS24 + " IS NULL " + "OR CONVERT(VARCHAR,T0." + callaza_i_sSS24 + ")=''"
                                                    + " THEN '0000000000' ELSE CONVERT(VARCHAR,T0." + callaza_i_sSS24 + ") END AS S_SS,");
                        }
                        else
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterS", "'' AS \"S_SS\",");
                        }
                    }
                    if ((callaza_i_sPozn == "-" && callaza_i_sPozn30 == "-" && callaza_i_sPozn24 == "-"))
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterG", "");
                        l_sTemp = l_sTemp.Replace("callaza_parameterH", "");
                        l_sTemp = l_sTemp.Replace("callaza_parameterT", "");
                        callaza_i_sboMatrixFakt.Columns.Item("Col20").Width = 0;
                        callaza_i_sboMatrixFakt.Columns.Item("Col20").Editable = false;
                    }
                    else
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col20").Width = 80;
                        callaza_i_sboMatrixFakt.Columns.Item("Col20").Editable = true;
                        if (callaza_i_sPozn != "-")
                        {
                            // Pozn is cut to 35 characters in SQL for every format. The stricter
                            // limit of 20 or 24 is enforced later, in CALLAZA_m_MarkEnabled.
                            l_sTemp = l_sTemp.Replace("callaza_parameterG", "CASE WHEN T0." + callaza_i_sPozn + " IS NULL " + "OR CONVERT(VARCHAR,T0." + callaza_i_sPozn + ")=''"
                                                      + " THEN '' ELSE CONVERT(VARCHAR(35),T0." + callaza_i_sPozn + ") END AS S_Pozn,");
                        }
                        else
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterG", "'' AS \"S_Pozn\",");
                        }
                        if (callaza_i_sPozn30 != "-")
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterH", "CASE WHEN T01." + callaza_i_sPozn30 + " IS NULL " + "OR CONVERT(VARCHAR,T01." + callaza_i_sPozn30 + ")=''"
                                                      + " THEN '' ELSE CONVERT(VARCHAR(35),T01." + callaza_i_sPozn30 + ") END AS S_Pozn,");
                        }
                        else
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterH", "'' AS \"S_Pozn\",");
                        }
                        if (callaza_i_sPozn24 != "-")
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterT", "CASE WHEN T0." + callaza_i_sPozn24 + " IS NULL " + "OR CONVERT(VARCHAR,T0." + callaza_i_sPozn24 + ")=''"
                                                      + " THEN '' ELSE CONVERT(VARCHAR(35),T0." + callaza_i_sPozn24 + ") END AS S_Pozn,");
                        }
                        else
                        {
                            l_sTemp = l_sTemp.Replace("callaza_parameterT", "'' AS \"S_Pozn\",");
                        }
                    }


                    // The bank-code expressions always produce "code|country" from T1 as the
                    // fallback. CALLAZA_m_MarkEnabled rejects a Col5 value that has no '|', so any
                    // configured field must use the same form. The JX expression uses only the
                    // configured field, which is an empty string when none is configured.
                    if (callaza_i_sKB30 == "-")
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterM_JE", "T1.BankCode+'|'+T1.BankCountr");
                        l_sTemp = l_sTemp.Replace("callaza_parameterM_JX", "''");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterM_JE", "CASE WHEN ISNULL(T01." + callaza_i_sKB30 + ",'')!=''"
                                                + " THEN ISNULL(T01." + callaza_i_sKB30 + ",'') ELSE " + "T1.BankCode+'|'+T1.BankCountr END");
                        l_sTemp = l_sTemp.Replace("callaza_parameterM_JX", "ISNULL(T01." + callaza_i_sKB30 + ",'')");
                    }
                    if (callaza_i_sAC30 == "-")
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterN_JE", "T1.\"DflAccount\"");
                        l_sTemp = l_sTemp.Replace("callaza_parameterN_JX", "''");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterN_JE", "CASE WHEN ISNULL(T01." + callaza_i_sAC30 + ",'')!=''"
                                                + " THEN ISNULL(T01." + callaza_i_sAC30 + ",'') ELSE " + "T1.DflAccount END");
                        l_sTemp = l_sTemp.Replace("callaza_parameterN_JX", "ISNULL(T01." + callaza_i_sAC30 + ",'')");
                    }
                    if (callaza_i_sIB30 == "-")
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterO_JE", "T1.\"DflIBAN\"");
                        l_sTemp = l_sTemp.Replace("callaza_parameterO_JX", "''");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterO_JE", "CASE WHEN ISNULL(T01." + callaza_i_sIB30 + ",'')!=''"
                                                + " THEN ISNULL(T01." + callaza_i_sIB30 + ",'') ELSE " + "T1.DflIBAN END");
                        l_sTemp = l_sTemp.Replace("callaza_parameterO_JX", "ISNULL(T01." + callaza_i_sIB30 + ",'')");
                    }
                    if (callaza_i_sBP30 == "-")
                    {
                        // With no BP30 setting, both journal placeholders use T01.PayBlock. A
                        // configured field is upper-cased with 'N' as the default.
                        l_sTemp = l_sTemp.Replace("callaza_parameterP_JE", "T01.\"PayBlock\"");
                        l_sTemp = l_sTemp.Replace("callaza_parameterP_JX", "T01.\"PayBlock\"");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterP_JE", "UPPER(ISNULL(T01." + callaza_i_sBP30 + ",'N'))");
                        l_sTemp = l_sTemp.Replace("callaza_parameterP_JX", "UPPER(ISNULL(T01." + callaza_i_sBP30 + ",'N'))");
                    }


                    if (callaza_i_sKB24 == "-")
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterM_DP", "T1.BankCode+'|'+T1.BankCountr");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterM_DP", "CASE WHEN ISNULL(T0." + callaza_i_sKB24 + ",'')!=''"
                                                + " THEN ISNULL(T0." + callaza_i_sKB24 + ",'') ELSE " + "T1.BankCode+'|'+T1.BankCountr END");
                    }
                    if (callaza_i_sAC24 == "-")
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterN_DP", "T1.\"DflAccount\"");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterN_DP", "CASE WHEN ISNULL(T0." + callaza_i_sAC24 + ",'')!=''"
                                                + " THEN ISNULL(T0." + callaza_i_sAC24 + ",'') ELSE " + "T1.DflAccount END");
                    }
                    if (callaza_i_sIB24 == "-")
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterO_DP", "T1.\"DflIBAN\"");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterO_DP", "CASE WHEN ISNULL(T0." + callaza_i_sIB24 + ",'')!=''"
                                                + " THEN ISNULL(T0." + callaza_i_sIB24 + ",'') ELSE " + "T1.DflIBAN END");
                    }
                    if (callaza_i_sBP24 == "-")
                    {
                        // Without a BP24 setting, DP rows are never payment-blocked ('N').
                        l_sTemp = l_sTemp.Replace("callaza_parameterP_DP", "'N'");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterP_DP", "UPPER(ISNULL(T0." + callaza_i_sBP24 + ",'N'))");
                    }


                    if (callaza_i_sKBPD == "-")
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterM_PD", "T1.BankCode+'|'+T1.BankCountr");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterM_PD", "CASE WHEN ISNULL(T0." + callaza_i_sKBPD + ",'')!=''"
                                                + " THEN ISNULL(T0." + callaza_i_sKBPD + ",'') ELSE " + "T1.BankCode+'|'+T1.BankCountr END");
                    }
                    if (callaza_i_sACPD == "-")
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterN_PD", "T1.\"DflAccount\"");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterN_PD", "CASE WHEN ISNULL(T0." + callaza_i_sACPD + ",'')!=''"
                                                + " THEN ISNULL(T0." + callaza_i_sACPD + ",'') ELSE " + "T1.DflAccount END");
                    }
                    if (callaza_i_sIBPD == "-")
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterO_PD", "T1.\"DflIBAN\"");
                    }
                    else
                    {
                        l_sTemp = l_sTemp.Replace("callaza_parameterO_PD", "CASE WHEN ISNULL(T0." + callaza_i_sIBPD + ",'')!=''"
                                                + " THEN ISNULL(T0." + callaza_i_sIBPD + ",'') ELSE " + "T1.DflIBAN END");
                    }

                }
                // CDPA goes into a placeholder used by both PD and search templates, so it is
                // replaced after the mode branch.
                if (l_sCDPA == "-")
                {
                    l_sTemp = l_sTemp.Replace("callaza_CDPAparameter", "''");
                }
                else
                {
                    l_sTemp = l_sTemp.Replace("callaza_CDPAparameter", "CONVERT(VARCHAR,T0." + l_sCDPA + ")");
                }

                l_sTemp = l_sTemp.Replace("callaza_InstPparameter", callaza_i_sOkamzP);

                // Currency and format code are replaced last because the PD and search templates
                // both contain them.
                l_sTemp = l_sTemp.Replace("callaza_parameter2", l_sMen);

                l_sTemp = l_sTemp.Replace("callaza_parameter4", callaza_i_sStrOut);

                // Col8_1 is captioned after Col8 plus the offset, for example "Due +5". It is
                // hidden when per-row dates are off or the offset is "0".
                callaza_i_sboMatrixFakt.Columns.Item("Col8_1").TitleObject.Caption = callaza_i_sboMatrixFakt.Columns.Item("Col8").TitleObject.Caption + _sZDS;
                if (!callaza_i_bDle || _sZDS=="0")
                {
                    callaza_i_sboMatrixFakt.Columns.Item("Col8_1").Visible = false;
                }
                if (callaza_i_bDle)
                {
                    // Per-row payment date: due date plus _sZDS days, compared as yyyymmdd text
                    // (SQL Server style 112) and raised to today when it is not later. With +5, a
                    // due date three days ago gives a date two days from now, and one ten days ago
                    // gives today.
                    l_sTemp = l_sTemp.Replace("callaza_parameter5", "CASE WHEN CONVERT(VARCHAR," + "DATEADD(DAY," + _sZDS + ",T0.DocDueDate),112)<=CONVERT(VARCHAR,GETDATE(),112) THEN CONVERT(VARCHAR,GETDATE(),112) "
                        + "ELSE CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",T0.DocDueDate),112) END");
                    l_sTemp = l_sTemp.Replace("callaza_parameterW", "CASE WHEN CONVERT(VARCHAR," + "DATEADD(DAY," + _sZDS + ",T06.DueDate),112)<=CONVERT(VARCHAR,GETDATE(),112) THEN CONVERT(VARCHAR,GETDATE(),112) "
                        + "ELSE CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",T06.DueDate),112) END");
                    l_sTemp = l_sTemp.Replace("callaza_parameterY", "CASE WHEN CONVERT(VARCHAR," + "DATEADD(DAY," + _sZDS + ",T01.DueDate),112)<=CONVERT(VARCHAR,GETDATE(),112) THEN CONVERT(VARCHAR,GETDATE(),112) "
                        + "ELSE CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",T01.DueDate),112) END");
                }
                else
                {
                    // Without per-row dates, all three placeholders receive the fixed date in
                    // quotes.
                    l_sTemp = l_sTemp.Replace("callaza_parameter5", "'" + callaza_i_sDSpl + "'");
                    l_sTemp = l_sTemp.Replace("callaza_parameterW", "'" + callaza_i_sDSpl + "'");
                    l_sTemp = l_sTemp.Replace("callaza_parameterY", "'" + callaza_i_sDSpl + "'");
                }

                // The placeholders written with brackets always receive the offset-and-clamp
                // expression, whatever callaza_i_bDle is.
                l_sTemp = l_sTemp.Replace("callaza_parameter(5)", "CASE WHEN CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",DocDueDate),112)<=CONVERT(VARCHAR,GETDATE(),112) THEN CONVERT(VARCHAR,GETDATE(),112) "
                    + "ELSE CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",DocDueDate),112) END");
                l_sTemp = l_sTemp.Replace("callaza_parameter(W)", "CASE WHEN CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",DueDate),112)<=CONVERT(VARCHAR,GETDATE(),112) THEN CONVERT(VARCHAR,GETDATE(),112) "
                    + "ELSE CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",DueDate),112) END");
                l_sTemp = l_sTemp.Replace("callaza_parameter(51)", "CASE WHEN CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",T0.DocDueDate),112)<=CONVERT(VARCHAR,GETDATE(),112) THEN CONVERT(VARCHAR,GETDATE(),112) "
                    + "ELSE CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",T0.DocDueDate),112) END");
                l_sTemp = l_sTemp.Replace("callaza_parameter(W1)", "CASE WHEN CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",T6.DueDate),112)<=CONVERT(VARCHAR,GETDATE(),112) THEN CONVERT(VARCHAR,GETDATE(),112) "
                    + "ELSE CONVERT(VARCHAR(8)," + "DATEADD(DAY," + _sZDS + ",T6.DueDate),112) END");

                // The charges column Col11 is hidden for the first format group and shown for the
                // second, with its list of choices loaded for the current format.
                l_scC = callaza_i_sboMatrixFakt.Columns.Item("Col11");
                switch (callaza_i_sStrOut)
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
                        l_scC.Visible = false;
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
                        l_scC.Visible = true;
                        base.CALLAZA_m_SetColumnValidValuesDB(callaza_i_sboMatrixFakt, "Col11", callaza_i_sSelectVV_Charges.Replace("callaza_parameter", callaza_i_sStrOut), false);
                        break;
                }

                l_scC = callaza_i_sboMatrixFakt.Columns.Item("Col26");
                switch (callaza_i_sStrOut)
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
                    default:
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
                        break;
                    case "doplnitKonkretne":
                        if (callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HGrp"].ToString() != "Y")
                        {
                            l_scC.Visible = true;
                            l_scC.Editable = true;
                        }
                        break;
                }

                // Foreign and general payments use Col5_1 (IBAN), domestic ones use Col5_0
                // (account). Exactly one of the two is visible.
                callaza_i_sboMatrixFakt.Columns.Item("Col5_0").Visible = !(callaza_i_bZahrMet || callaza_i_bVseobMet);
                callaza_i_sboMatrixFakt.Columns.Item("Col5_1").Visible = !callaza_i_sboMatrixFakt.Columns.Item("Col5_0").Visible;
                #endregion

                #region "Form Where"
                // Starts the chain of extra conditions. Each condition added below ends with "
                // AND", and the four characters cut before ORDER BY remove the last one. In PD
                // mode nothing is added, so the cut only removes this first " AND".
                l_sTemp += " AND";
                if (callaza_i_sSeriesPD == "")
                {
                    if (l_sDatOd != "" && l_sDatDo != "")
                    {
                        // Dates are compared as text on S_Spl. Either bound may be missing, which
                        // leaves that side open.
                        l_sTemp = l_sTemp + " \"S_Spl\">='" + l_sDatOd + "' " + "AND \"S_Spl\"<='" + l_sDatDo + "'";
                        l_sTemp += " AND";
                    }
                    else if (l_sDatOd != "" && l_sDatDo == "")
                    {
                        l_sTemp = l_sTemp + " \"S_Spl\">='" + l_sDatOd + "'";
                        l_sTemp += " AND";
                    }
                    else if (l_sDatOd == "" && l_sDatDo != "")
                    {
                        l_sTemp = l_sTemp + " \"S_Spl\"<='" + l_sDatDo + "'";
                        l_sTemp += " AND";
                    }

                    string l_sWhr = "";
                    if (l_sDod == "Y")
                    {
                        if (l_sDodOd != "" && l_sDodDo != "")
                        {
                            // Supplier filter: only CardType 'S', optionally within a CardCode
                            // range, with N'' literals for Unicode codes.
                            l_sWhr = "T1.\"CardType\"='S' AND " + "T1.\"CardCode\">=N'" + l_sDodOd + "' " + "AND T1.\"CardCode\"<=N'" + l_sDodDo + "'";
                        }
                        else if (l_sDodOd != "" && l_sDodDo == "")
                        {
                            l_sWhr = "T1.\"CardType\"='S' AND " + "T1.\"CardCode\">=N'" + l_sDodOd + "'";
                        }
                        else if (l_sDodOd == "" && l_sDodDo != "")
                        {
                            l_sWhr = "T1.\"CardType\"='S' AND " + "T1.\"CardCode\"<=N'" + l_sDodDo + "'";
                        }
                        else
                        {
                            l_sWhr = "T1.\"CardType\"='S'";
                        }
                        if (l_sSkup != "")
                        {
                            // The group codes are inserted raw into IN (...), so CALLAZA_CSkup
                            // must already be a comma-separated list.
                            if (l_sWhr != "")
                                l_sWhr = l_sWhr + " AND T1.\"GroupCode\" IN (" + l_sSkup + ")";
                            else
                                l_sWhr = "T1.\"GroupCode\" IN (" + l_sSkup + ")";
                        }
                    }
                    else
                    {
                        l_sWhr = "T1.\"CardType\"='-'"; // aby vyradil posielanie PLN od dodavatelov
                    }

                    l_sTemp = l_sTemp.Replace("callaza_parameterI", (l_sWhr == "" ? "1=1" : l_sWhr));

                    string l_sWhrO = "";
                    if (l_sOdb == "Y")
                    {
                        // The customer filter is built only when PD, DP or JE is enabled.
                        // Otherwise l_sWhrO stays empty and placeholder J becomes 1=1.
                        if ((l_sPD == "Y" || l_sDP == "Y" || l_sJE == "Y"))
                        {
                            if (l_sOdbOd != "" && l_sOdbDo != "")
                            {
                                l_sWhrO = "T1.\"CardType\"='C' AND " + "T1.\"CardCode\">=N'" + l_sOdbOd + "' " + "AND T1.\"CardCode\"<=N'" + l_sOdbDo + "'";
                            }
                            else if (l_sOdbOd != "" && l_sOdbDo == "")
                            {
                                l_sWhrO = "T1.\"CardType\"='C' AND " + "T1.\"CardCode\">=N'" + l_sOdbOd + "'";
                            }
                            else if (l_sOdbOd == "" && l_sOdbDo != "")
                            {
                                l_sWhrO = "T1.\"CardType\"='C' AND " + "T1.\"CardCode\"<=N'" + l_sOdbDo + "'";
                            }
                            else
                            {
                                l_sWhrO = "T1.\"CardType\"='C'";
                            }
                            if (l_sSkupO != "")
                            {
                                if (l_sWhrO != "")
                                    l_sWhrO = l_sWhrO + " AND T1.\"GroupCode\" IN (" + l_sSkupO + ")";
                                else
                                    l_sWhrO = "T1.\"GroupCode\" IN (" + l_sSkupO + ")";
                            }
                        }
                    }
                    else
                    {
                        l_sWhrO = "T1.\"CardType\"='-'"; // aby vyradil posielanie PLN za odberatelov
                    }

                    l_sTemp = l_sTemp.Replace("callaza_parameterJ", (l_sWhrO == "" ? "1=1" : l_sWhrO));

                    // Placeholder K receives the supplier and customer filters joined with OR. It
                    // becomes 1=1 only when both are empty.
                    string l_sWhrDO = "";
                    if (l_sWhr != "" && l_sWhrO != "")
                    {
                        l_sWhrDO = "((" + l_sWhr + ") OR (" + l_sWhrO + "))";
                    }
                    else if (l_sWhr != "" && l_sWhrO == "")
                    {
                        l_sWhrDO = l_sWhr;
                    }
                    else if (l_sWhr == "" && l_sWhrO != "")
                    {
                        l_sWhrDO = l_sWhrO;
                    }
                    l_sTemp = l_sTemp.Replace("callaza_parameterK", (l_sWhrDO == "" ? "1=1" : l_sWhrDO));


                    // Without the branch filter, U becomes 1=1 and V becomes N; with it, U
                    // restricts BPLId and V becomes Y.
                    string l_sWhrPob = "1=1";
                    string l_sPobation = "N";
                    if (l_bPob)
                    {
                        l_sWhrPob = "\"BPLId\" IN (" + l_sPob + ")";
                        l_sPobation = "Y";
                    }
                    l_sTemp = l_sTemp.Replace("callaza_parameterU", l_sWhrPob);
                    l_sTemp = l_sTemp.Replace("callaza_parameterV", l_sPobation);

                    // The amount range is always applied in search mode. It is also the condition
                    // that guarantees there is a trailing " AND" to cut.
                    l_sTemp = l_sTemp + " \"S_CastUhr\">=" + CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(l_sCasOd) + " AND " + "\"S_CastUhr\"<=" + CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(l_sCasDo);
                    l_sTemp += " AND";
                    if (l_sUcOd != "" && l_sUcDo != "")
                    {
                        // Lines whose S_Inter starts with JX- pass the DebPayAcct range whatever
                        // their account.
                        l_sTemp = l_sTemp + " ((\"DebPayAcct\">=N'" + l_sUcOd + "' " + "AND \"DebPayAcct\"<=N'" + l_sUcDo + "') OR SUBSTRING(\"S_Inter\",1,3)='JX-')";
                        l_sTemp += " AND";
                    }
                    else if (l_sUcOd != "" && l_sUcDo == "")
                    {
                        l_sTemp = l_sTemp + " ((\"DebPayAcct\">=N'" + l_sUcOd + "') OR SUBSTRING(\"S_Inter\",1,3)='JX-')";
                        l_sTemp += " AND";
                    }
                    else if (l_sUcOd == "" && l_sUcDo != "")
                    {
                        l_sTemp = l_sTemp + " ((\"DebPayAcct\"<=N'" + l_sUcDo + "') OR SUBSTRING(\"S_Inter\",1,3)='JX-')";
                        l_sTemp += " AND";
                    }
                    // Project code P filters on ProjectCod; any other value filters on Project.
                    if (l_sPrj == "P")
                    {
                        if (l_sPrjOd != "" && l_sPrjDo != "")
                        {
                            l_sTemp = l_sTemp + " \"ProjectCod\">=N'" + l_sPrjOd + "' " + "AND \"ProjectCod\"<=N'" + l_sPrjDo + "'";
                            l_sTemp += " AND";
                        }
                        else if (l_sPrjOd != "" && l_sPrjDo == "")
                        {
                            l_sTemp = l_sTemp + " \"ProjectCod\">=N'" + l_sPrjOd + "'";
                            l_sTemp += " AND";
                        }
                        else if (l_sPrjOd == "" && l_sPrjDo != "")
                        {
                            l_sTemp = l_sTemp + " \"ProjectCod\"<=N'" + l_sPrjDo + "'";
                            l_sTemp += " AND";
                        }
                    }
                    else
                    {
                        if (l_sPrjOd != "" && l_sPrjDo != "")
                        {
                            l_sTemp = l_sTemp + " \"Project\">=N'" + l_sPrjOd + "' " + "AND \"Project\"<=N'" + l_sPrjDo + "'";
                            l_sTemp += " AND";
                        }
                        else if (l_sPrjOd != "" && l_sPrjDo == "")
                        {
                            l_sTemp = l_sTemp + " \"Project\">=N'" + l_sPrjOd + "'";
                            l_sTemp += " AND";
                        }
                        else if (l_sPrjOd == "" && l_sPrjDo != "")
                        {
                            l_sTemp = l_sTemp + " \"Project\"<=N'" + l_sPrjDo + "'";
                            l_sTemp += " AND";
                        }
                    }
                }

                // Col22 is shown only when the add-on's CLCReq value is SK.
                if (CALLAZA_p_AddOn.CALLAZA_p_CLCReq != "SK")
                {
                    callaza_i_sboMatrixFakt.Columns.Item("Col22").Visible = false;
                }

                // Each enable flag switches a marker in the query: Y keeps O, '30' or the type
                // list 'C','S', while N puts in X, XX or 'X' instead.
                l_sTemp = l_sTemp.Replace("callaza_parameter9", (l_sPZD == "Y" ? "O" : "X"));
                l_sTemp = l_sTemp.Replace("callaza_parameterL", (l_sPD == "Y" ? "O" : "X"));
                l_sTemp = l_sTemp.Replace("callaza_parameterQ", (l_sDP == "Y" ? "'C','S'" : "'X'"));
                l_sTemp = l_sTemp.Replace("callaza_parameterE", (l_sJE == "Y" ? "30" : "XX"));
                l_sTemp = l_sTemp.Replace("callaza_parameterF", (l_sJEX == "Y" ? "30" : "XX"));
                l_sTemp = l_sTemp.Replace("callaza_parameterA", "-1");


                //znak AND odstranime
                l_sTemp = l_sTemp.Substring(0, l_sTemp.Length - 4);
                l_sTemp = l_sTemp + " ORDER BY " + l_sDefOrder;


                // Collected only here, and CALLAZA_m_LoadForm runs once per form, so no column ID
                // is added twice.
                foreach (Column l_sboItem in callaza_i_sboMatrixFakt.Columns)
                {
                    if (l_sboItem.TitleObject.Sortable)
                    {
                        _alSortMatrix.Add(l_sboItem.UniqueID);
                    }
                }


                try
                {
                    // Writes the final query to PLPR_<yyyyMMddHHmmss>.log in the logs folder. A
                    // failure to write only shows a message and the load goes on.
                    string l_sYMDHMS = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                    string l_sLogFileName = "PLPR_" + l_sYMDHMS + ".log";
                    System.IO.StreamWriter l_sw1 = new System.IO.StreamWriter(CALLAZA_p_AddOn.CALLAZA_p_LogsDirectoryPath + l_sLogFileName, false, System.Text.Encoding.Default);
                    l_sw1.WriteLine(l_sTemp);
                    l_sw1.Flush();
                    l_sw1.Close();
                    l_sw1.Dispose();
                }
                catch (Exception o)
                {
                    base.CALLAZA_p_SboApplication.MessageBox(o.Message, 1, "", "", "");
                }
                // If the query contains the marker callaza_parameter##, it is handed, with quotes
                // doubled, to the PLPR template. A non-empty table name returned by it is read
                // with SELECT *; an empty result falls back to running the query directly.
                if (l_sTemp.IndexOf("callaza_parameter##") > 0)
                {
                    string l_sSelect = callaza_i_sSelectPLPR.Replace("callaza_parameter(select)", l_sTemp.Replace("'", "''"));
                    string l_sT_Name = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(l_sSelect);
                    if (l_sT_Name != "")
                    {
                        callaza_i_dtMatrixFakt = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable("SELECT * FROM \"" + l_sT_Name + "\"",true);
                    }
                    else
                    {
                        callaza_i_dtMatrixFakt = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(l_sTemp,true);
                    }
                }
                else
                {
                    callaza_i_dtMatrixFakt = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(l_sTemp, true);
                }
                int l_iRadek = 0;
                // Numbers the rows 1..n in MFakt and rewrites the amounts and days as zero-padded
                // 20-character text. Example: S_DPoSpl 7 becomes 00000000000000000007, so text
                // sorting follows the numeric order.
                foreach (DataRow l_dr in callaza_i_dtMatrixFakt.Rows)
                {
                        l_dr["MFakt"] = ++l_iRadek;

                        l_dr["S_Cast"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(l_dr["S_Cast"].ToString()), 6, false).PadLeft(20, '0');
                        l_dr["S_CastUhr"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(l_dr["S_CastUhr"].ToString()), 6, false).PadLeft(20, '0');
                        l_dr["S_SplZost"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(l_dr["S_SplZost"].ToString()), 6, false).PadLeft(20, '0');

                        l_dr["S_DiscP"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(l_dr["S_DiscP"].ToString()), 6, false).PadLeft(20, '0');
                        l_dr["S_DPoSpl"] = base.CALLAZA_m_ParseInt(l_dr["S_DPoSpl"].ToString()).ToString().PadLeft(20, '0');

                }

                #endregion


                // The wrapper is read after the fill because the fill may replace the matrix
                // object behind it.
                CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixFromDataTable(base.CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, false);
                callaza_i_clsMatrixFakt = base.CALLAZA_p_Matrixes["CALLAZA_MFakt"];
                callaza_i_sMenuCALLAZA_1292 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPLN", "CALLAZA_m_LoadForm_01");
                // Records the starting position of CALLAZA_NMet before maximizing, so that resize
                // events restore it from these values.
                this.callaza_i_htResize.Add("CALLAZA_NMet_T", base.CALLAZA_p_SboForm.Items.Item("CALLAZA_NMet").Top);
                this.callaza_i_htResize.Add("CALLAZA_NMet_L", base.CALLAZA_p_SboForm.Items.Item("CALLAZA_NMet").Left);
                callaza_i_bResize = true;
                base.CALLAZA_p_SboForm.State = BoFormStateEnum.fs_Maximized;


                Cells l_boCells;

                // If any row's Col6 starts with JX or JE, Col5 and the visible account or IBAN
                // column become editable and Col5 gets its list of choices. The scan stops at the
                // first such row.
                l_boCells = callaza_i_sboMatrixFakt.Columns.Item("Col6").Cells;
                int l_iCount = callaza_i_sboMatrixFakt.RowCount;
                EditText l_boEditText;
                for (int i = 1; i <= l_iCount; i++)
                {
                    l_boEditText = (EditText)l_boCells.Item(i).Specific;
                    if (l_boEditText.String.Substring(0, 2) == "JX" || l_boEditText.String.Substring(0, 2) == "JE")
                    {
                        callaza_i_sboMatrixFakt.Columns.Item("Col5").Editable = true;
                        if (callaza_i_sboMatrixFakt.Columns.Item("Col5_1").Visible)
                        {
                            callaza_i_sboMatrixFakt.Columns.Item("Col5_1").Editable = true;
                        }
                        else
                        {
                            callaza_i_sboMatrixFakt.Columns.Item("Col5_0").Editable = true;
                        }
                        base.CALLAZA_m_SetColumnValidValuesDB(callaza_i_sboMatrixFakt, "Col5", callaza_i_sSelectVV_ODSC, false);
                        break;
                    }
                }

                _sDatumIBAN = callaza_i_clsFVPLN.p_DatumIBAN;
                if (_sDatumIBAN != "")
                {
                    // Looks for the position of Col5_1 among the columns, because the font-colour
                    // calls need an index. A hidden Col5_1 leaves the IBAN check switched off.
                    for (int i = 0; i < (this.callaza_i_sboMatrixFakt.Columns.Count); i++)
                    {
                        if (callaza_i_sboMatrixFakt.Columns.Item(i).UniqueID == "Col5_1")
                        {
                            if (!callaza_i_sboMatrixFakt.Columns.Item("Col5_1").Visible)
                            {
                                break;
                            }
                            else
                            {
                                _iColumnIBAN = i;
                                _bVerifyIBAN = true;
                                break;
                            }
                        }
                    }

                }

                if (!base.CALLAZA_p_SboForm.Selected)
                {
                    base.CALLAZA_p_SboForm.Select();
                }

                // Finally puts the form into OK mode.
                base.CALLAZA_m_ModeOk();
            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
        }
        #endregion



        #region "CALLAZA_m_MarkEnabled"

        /// <summary>
        /// Checks one matrix row and returns whether its data is valid. Message texts are collected
        /// in l_sMsg and copied to callaza_i_sErrMsg on failure. With callaza_a_bAllRows false, a
        /// message box is shown and the row is unchecked when its data is invalid. An IBAN history
        /// failure counts in a_iInvalidIBAN and may turn the cell red, but does not change the
        /// returned value.
        /// </summary>
        private bool CALLAZA_m_MarkEnabled(int callaza_a_iRow, bool callaza_a_bAllRows, out bool callaza_a_bModifiedRow, ref int a_iInvalidIBAN)
        {
            bool l_bEnabled = false;
            callaza_a_bModifiedRow = false;

            try
            {
                bool l_bValidating = true;
                string l_sMsg = "";
                // JE and JX rows are checked with the 30 settings, DP rows with the 24 settings,
                // and every other kind with the document settings.
                string l_sInvoice = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col6", callaza_a_iRow).Substring(0, 2);
                bool l_bInvoice = false;
                bool l_bPIAP = false;
                bool l_bInterCompany = false;
                switch (l_sInvoice)
                {
                    case "JE":
                    case "JX":
                        l_bInterCompany = true;
                        break;
                    case "DP":
                        l_bPIAP = true;
                        break;
                    default:
                        l_bInvoice = true;
                        break;
                }


                string l_sVarSym = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col4", callaza_a_iRow);
                // Passed by ref, so the helper may give back a normalised symbol. That value is
                // written to Col4 only if the whole row passes.
                if (!CALLAZA_p_Bussiness.CALLAZA_m_IsVariableSymbolValid(ref l_sVarSym, 10, true, _bDlhyVarSym))
                {
                    l_bValidating = false;
                    l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_02");
                }

                // KS must have three characters for foreign payments and four otherwise. It is
                // checked only when the source that fits this row kind is configured.
                if (l_bInvoice && callaza_i_sKS != "-" || (l_bInterCompany && callaza_i_sKS30 != "-") || (l_bPIAP && callaza_i_sKS24 != "-"))
                {
                    string l_sKS = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col18", callaza_a_iRow);
                    if (!CALLAZA_p_Bussiness.CALLAZA_m_IsVariableSymbolValid(ref l_sKS, (callaza_i_bZahrMet ? 3 : 4), false, false))
                    {
                        l_bValidating = false;
                        if (callaza_i_bZahrMet)
                        {
                            l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_11");
                        }
                        else
                        {
                            l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_09");
                        }
                    }
                }

                if (l_bInvoice && callaza_i_sSS != "-" || (l_bInterCompany && callaza_i_sSS30 != "-") || (l_bPIAP && callaza_i_sSS24 != "-"))
                {
                    string l_sSS = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col19", callaza_a_iRow);
                    if (!CALLAZA_p_Bussiness.CALLAZA_m_IsVariableSymbolValid(ref l_sSS, 10, false, false))
                    {
                        l_bValidating = false;
                        l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_10");
                    }
                }
                if (l_bInvoice && callaza_i_sPozn != "-" || (l_bInterCompany && callaza_i_sPozn30 != "-") || (l_bPIAP && callaza_i_sPozn24 != "-"))
                {
                    // Example: with the D01O limit of 20, a 25-character Pozn fails and the
                    // message gets 20 in place of %par1%.
                    if (callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col20", callaza_a_iRow).Length > _iPoznMaxLength)
                    {
                        l_bValidating = false;
                        l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_12").Replace("%par1%", _iPoznMaxLength.ToString());
                    }
                }
                string l_sSheckBankCode = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5", callaza_a_iRow);
                // Col5 must be a non-empty "code|country" text, the form produced by the bank-code
                // expressions in the query.
                if (l_sSheckBankCode == "" || l_sSheckBankCode.IndexOf("|") < 0)
                {
                    l_bValidating = false;
                    l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_13");
                }
                if (callaza_i_bZahrMet || callaza_i_bVseobMet)
                {
                    if (callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5_1", callaza_a_iRow) == "")
                    {
                        l_bValidating = false;
                        l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_07");
                    }
                }
                else
                {
                    string l_sAccount = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5_0", callaza_a_iRow);
                    if (l_sAccount == "")
                    {
                        l_bValidating = false;
                        l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_03");
                    }
                    else
                    {
                        // A domestic account must pass the modulo-11 check after the prefix and
                        // number are taken out of the combined account text.
                        if(!CALLAZA_p_Bussiness.CALLAZA_m_CheckModulo11(CALLAZA_p_Bussiness.CALLAZA_m_GetPrefixAndAccountFromComplex(l_sAccount))) 
                        {
                            l_bValidating = false;
                            l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_04");
                        }

                    }

                }
                if (callaza_i_bDle)
                {
                    // With per-row dates, a payment date before today fails. The offset column
                    // Col8_1 is used when an offset is set, Col8 otherwise. Both dates are
                    // compared as integers in yyyymmdd form.
                    string l_sDateSPLIT = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue((_sZDS != "0" ? "Col8_1" : "Col8"), callaza_a_iRow), false, this.CALLAZA_p_SboCompany);
                    string l_sDateNOW = CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false);
                    if (base.CALLAZA_m_ParseInt(l_sDateNOW) > base.CALLAZA_m_ParseInt(l_sDateSPLIT))
                    {
                        l_bValidating = false;
                        l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, (_sZDS!="0"? "CALLAZA_m_MarkEnabled_14" :"CALLAZA_m_MarkEnabled_05"));
                    }
                }
                // Formats in the second group require a charges choice in Col11.
                switch (callaza_i_sStrOut)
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
                        if (callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col11", callaza_a_iRow) == "")
                        {
                            l_bValidating = false;
                            l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_06");
                        }
                        break;
                }
                decimal l_cAmount = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col10", callaza_a_iRow)));
                decimal l_cAmountAll = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col13", callaza_a_iRow)));
                // The amount must be above 0 and no more than Col13. Example: with Col13 at 100,
                // 100 passes, while 0 and 100.01 fail.
                if (l_cAmount <= 0m || l_cAmount > l_cAmountAll)
                {
                    l_bValidating = false;
                    l_sMsg += "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_MarkEnabled_08");
                }
                string l_sTemp = CALLAZA_m_SpecificValidation(callaza_a_iRow);
                if (l_sTemp != "")
                {
                    l_bValidating = false;
                    l_sMsg += l_sTemp;
                }

                string l_sIBANError = "";
                // The IBAN history check uses the dates from p_DatumIBAN and skips JX rows. The
                // cell turns red only when the helper reports a history problem.
                if (_bVerifyIBAN && callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col6", callaza_a_iRow).Substring(0,2) != "JX")
                {
                    string l_sIBAN = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col2", callaza_a_iRow);
                    string l_sClientIBAN = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5_1", callaza_a_iRow);
                    bool l_bOBUIBANHistory = false;
                    l_sIBANError = CALLAZA_p_Bussiness.m_ObuValidation(l_sIBAN, l_sClientIBAN, _sDatumIBAN, ref l_bOBUIBANHistory);
                    if (l_sIBANError != "")
                    {
                        l_sIBANError = "\n" + l_sIBANError;
                        a_iInvalidIBAN++;
                        if (l_bOBUIBANHistory)
                        {
                            callaza_i_sboMatrixFakt.CommonSetting.SetCellFontColor(callaza_a_iRow, _iColumnIBAN,_iColorR);
                        }
                    }
                }

                if (l_bValidating && l_sIBANError == "")
                {
                    if (l_sVarSym != "")
                    {
                        callaza_i_clsMatrixFakt.CALLAZA_m_SetCellValue("Col4", callaza_a_iRow, l_sVarSym);
                        callaza_a_bModifiedRow = true;
                    }
                }
                else
                {
                    // With callaza_a_bAllRows true, no box is shown here. CALLAZA_m_Test reads
                    // callaza_i_sErrMsg right afterwards to build its own summary.
                    callaza_i_sErrMsg = l_sMsg;
                    if (!callaza_a_bAllRows)
                    {
                        base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        if (!l_bValidating)
                        {
                            callaza_i_clsMatrixFakt.CALLAZA_m_SetCellValue("Col12", callaza_a_iRow, "N");
                        }
                    }
                }
                // Only the data checks decide the result, so a row that fails only the IBAN check
                // stays selected and is reported by the caller.
                l_bEnabled = l_bValidating;
            }
            catch (Exception e)
            {
                throw e;
            }

            return l_bEnabled;
        }
        #endregion
        /// <summary>
        /// Sums S_CastUhr over the table rows marked S_Spr = Y. Any error, for example a table that
        /// was never loaded, returns 0.
        /// </summary>
        private decimal CALLAZA_m_GetSelectedInvoicesValue()
        {
            decimal l_cSelectedInvoicesValue = 0m;
            try
            {
                foreach (DataRow l_Row in callaza_i_dtMatrixFakt.Select("S_Spr='Y'"))
                {
                    l_cSelectedInvoicesValue += base.CALLAZA_m_ParseDecimal(l_Row["S_CastUhr"].ToString());
                }
            }
            catch
            { }
            return l_cSelectedInvoicesValue;
        }
        private string CALLAZA_m_GetInvoiceConstSymbol(string callaza_a_sInvoiceType, string callaza_a_sDocEntry)
        {
            string l_sInvoceCS = "";
            try
            {
                if (callaza_i_bZahrMet)    // zahranici platba	
                {
                    l_sInvoceCS = "120";
                }
                else
                {
                    if (callaza_a_sInvoiceType == "JE" || callaza_a_sInvoiceType == "JX" || callaza_a_sInvoiceType == "DP")
                    {
                        l_sInvoceCS = "0000";
                    }
                    else
                    {
                        string l_sTable = "";
                        switch (callaza_a_sInvoiceType)
                        {
                            case "FA":
                                l_sTable = "OPCH";
                                break;
                            case "ZP":
                                l_sTable = "ODPO";
                                break;
                            case "PC":
                                l_sTable = "ORPC";
                                break;
                            case "CU":
                                l_sTable = "OCPI";
                                break;
                            case "PF":
                            case "PZ":
                                l_sTable = "ODRF";
                                break;
                            case "OF":
                                l_sTable = "OINV";
                                break;
                            case "CS":
                                l_sTable = "OCSI";
                                break;
                            case "OD":
                                l_sTable = "ORIN";
                                break;
                        }

                        string l_sSelect = callaza_i_sSelectDocType.Replace("callaza_parameter1", l_sTable);
                        l_sSelect = l_sSelect.Replace("callaza_parameter2", callaza_a_sDocEntry);
                        l_sInvoceCS = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(l_sSelect);
                        switch (l_sInvoceCS)
                        {
                            case "":
                                l_sInvoceCS = "0000";
                                break;
                            case "I":
                                l_sInvoceCS = "0008";
                                break;
                            case "S":  // sluzba
                                l_sInvoceCS = "0308";
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }

            return l_sInvoceCS;
        }
        /// <summary>
        /// Runs after the platform has sorted the matrix. It reads the matrix back into the table,
        /// then pads the amount and day columns again, because the read-back brings the displayed
        /// values and the sorts and totals expect the padded form.
        /// </summary>
        private void CALLAZA_m_SortMatrix()
        {
            try
            {
                this.CALLAZA_p_Bussiness.CALLAZA_m_FillDataTableFromMatrix(base.CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, false);

                foreach (DataRow l_dr in callaza_i_dtMatrixFakt.Rows)
                {
                    l_dr["S_Cast"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(l_dr["S_Cast"].ToString()), 6, false).PadLeft(20, '0');
                    l_dr["S_CastUhr"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(l_dr["S_CastUhr"].ToString()), 6, false).PadLeft(20, '0');
                    l_dr["S_SplZost"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(l_dr["S_SplZost"].ToString()), 6, false).PadLeft(20, '0');

                    l_dr["S_DiscP"] = CALLAZA_p_Bussiness.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(l_dr["S_DiscP"].ToString()), 6, false).PadLeft(20, '0');
                    l_dr["S_DPoSpl"] = base.CALLAZA_m_ParseInt(l_dr["S_DPoSpl"].ToString()).ToString().PadLeft(20, '0');

                }
            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
        }
        /// <summary>
        /// Applies the sort chosen in the CALLAZA_FD996 dialog. Each dialog row names a matrix
        /// column and a direction (2 for DESC, anything else ASC). These are turned into "alias
        /// dir" pairs joined by commas, for example "S_A ASC,S_B DESC", and used to reorder the
        /// table before the matrix is refilled.
        /// </summary>
        public void CALLAZA_m_SortTable996(SAPbouiCOM.Matrix callaza_a_sboMatrix996, SAPbouiCOM.UserDataSource callaza_a_sboUDS1, SAPbouiCOM.UserDataSource callaza_a_sboUDS2)
        {
            try
            {
                base.CALLAZA_p_SboForm.Freeze(true);

                string l_sSort = "";
                string l_sColAlias;
                string l_sColSort;
                // The first valid value of the dialog's column list counts as "no column", so rows
                // that are empty or hold that value are skipped.
                SAPbouiCOM.ValidValues l_boVV = callaza_a_sboMatrix996.Columns.Item(1).ValidValues;


                for (int i = callaza_a_sboMatrix996.RowCount, j = 1; j <= i; j++)
                {

                    // GetLineData copies row j of the dialog matrix into its bound user data
                    // sources, which is how callaza_a_sboUDS1 and callaza_a_sboUDS2 get that row's
                    // values.
                    callaza_a_sboMatrix996.GetLineData(j);
                    if (callaza_a_sboUDS1.ValueEx != "" && callaza_a_sboUDS1.ValueEx != ((SAPbouiCOM.ValidValue)l_boVV.Item(0)).Value)
                    {
                        l_sColAlias = ((SAPbouiCOM.DataBind)callaza_i_sboMatrixFakt.Columns.Item(callaza_a_sboUDS1.ValueEx).DataBind).Alias;
                        l_sColSort = callaza_a_sboUDS2.ValueEx == "2" ? "DESC" : "ASC";
                        l_sSort = l_sSort + l_sColAlias + " " + l_sColSort + ",";
                    }

                }
                if (l_sSort.Length > 0)
                {
                    l_sSort = l_sSort.Substring(0, l_sSort.Length - 1);
                }
                // With no column chosen, the sort string is empty and no sort is applied.
                callaza_i_draMatrixFakt = callaza_i_dtMatrixFakt.Select("1=1", l_sSort);
                // CopyToDataTable throws when there are no rows, so an empty result keeps the
                // schema through Clone instead.
                this.callaza_i_dtMatrixFakt = (callaza_i_draMatrixFakt.Length > 0 ? callaza_i_draMatrixFakt.CopyToDataTable<DataRow>() : callaza_i_dtMatrixFakt.Clone());

                this.CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixFromDataTable(base.CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, false);
                callaza_i_clsMatrixFakt = base.CALLAZA_p_Matrixes["CALLAZA_MFakt"];

                return;

            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            finally
            {
                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_p_SboForm.Update();
            }
        }
        /// <summary>
        /// Applies a saved sort by its name from the combo. The stored sort has quoted column names
        /// for SQL, so the quotes are removed before the text is used as a DataTable sort
        /// expression.
        /// </summary>
        public void CALLAZA_m_SortTable996(string a_sSortName)
        {
            bool l_bFormFrozen = false;
            try
            {
                base.CALLAZA_p_SboForm.Freeze(true);
                l_bFormFrozen = true;

                string l_sSort = "";
                string l_sSortName = "";
                if (this.CALLAZA_p_Bussiness.m_SortTableTestName(callaza_i_sFormName, a_sSortName, "sort", ref l_sSortName, ref l_sSort))
                {
                    l_sSort = l_sSort.Replace("\"", "");
                    callaza_i_draMatrixFakt = callaza_i_dtMatrixFakt.Select("1=1", l_sSort);
                    this.callaza_i_dtMatrixFakt = (callaza_i_draMatrixFakt.Length > 0 ? callaza_i_draMatrixFakt.CopyToDataTable<DataRow>() : callaza_i_dtMatrixFakt.Clone());

                    this.CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixFromDataTable(base.CALLAZA_p_SboForm, ref callaza_i_sboMatrixFakt, ref callaza_i_dtMatrixFakt, false);
                    callaza_i_clsMatrixFakt = base.CALLAZA_p_Matrixes["CALLAZA_MFakt"];
                }
                return;

            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            finally
            {
                // The form is unfrozen only if this call froze it. Update runs in every case,
                // including when the name was not found.
                if (l_bFormFrozen)
                {
                    base.CALLAZA_p_SboForm.Freeze(false);
                }
                base.CALLAZA_p_SboForm.Update();
            }
        }
        /// <summary>
        /// Builds the SQL sort and a readable name from the dialog rows, then asks the sort store
        /// how many saved sorts match. Only when that count is below 2 does it fill
        /// callaza_i_sParamGET and open the CALLAZA_FDGET form to save it.
        /// </summary>
        public void CALLAZA_m_SaveSortingBefore(string a_sFormUID996, SAPbouiCOM.Matrix a_sboMatrix996, SAPbouiCOM.UserDataSource a_sboUDS1, SAPbouiCOM.UserDataSource a_sboUDS2)
        {
            try
            {
                string l_sSort = "";
                string l_sColSortX;
                string l_sColSort;
                string l_sSortName = "";
                SAPbouiCOM.ValidValues l_boVV = a_sboMatrix996.Columns.Item(1).ValidValues;
                for (int i = a_sboMatrix996.RowCount, j = 1; j <= i; j++)
                {

                    a_sboMatrix996.GetLineData(j);
                    if (a_sboUDS1.ValueEx != "" && a_sboUDS1.ValueEx != ((SAPbouiCOM.ValidValue)l_boVV.Item(0)).Value)
                    {
                        // Column aliases are quoted here, unlike in the immediate sort above,
                        // because this text is stored for use in SQL ORDER BY.
                        l_sColSortX = "\"" + ((SAPbouiCOM.DataBind)callaza_i_sboMatrixFakt.Columns.Item(a_sboUDS1.ValueEx).DataBind).Alias + "\"";
                        l_sColSort = a_sboUDS2.ValueEx == "2" ? "DESC" : "ASC";
                        l_sSort = l_sSort + l_sColSortX + " " + l_sColSort + ",";
                        l_sSortName = l_sSortName + ((SAPbouiCOM.ColumnTitle)(callaza_i_sboMatrixFakt.Columns.Item(a_sboUDS1.ValueEx).TitleObject)).Caption + " " + l_sColSort + ",";
                    }

                }

                if (l_sSort.Length > 0)
                {
                    l_sSort = l_sSort.Substring(0, l_sSort.Length - 1);
                    l_sSortName = l_sSortName.Substring(0, l_sSortName.Length - 1);
                }
                if (l_sSort != "")
                {

                    string l_sFormUID = "";
                    string l_sGroupAlias = "";
                    int l_iSortCount = CALLAZA_p_Bussiness.m_SortTableTestColsC(callaza_i_sFormName, l_sSort, ref l_sFormUID, ref l_sGroupAlias);
                    if (l_iSortCount < 2)
                    {
                        callaza_i_bActivatedGET = true;
                        callaza_i_bSelectedGET = false;
                        callaza_i_bCanceledGET = false;
                        // Example request: "Group;\"S_A\" ASC;Name ASC;N;F1;0;D996", where N is
                        // the default flag, 0 the count and D996 the dialog's UID.
                        callaza_i_sParamGET = l_sGroupAlias + ";" + l_sSort + ";" + l_sSortName + ";N;" + l_sFormUID + ";" + l_iSortCount + ";" + a_sFormUID996;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDGET", this, true);
                    }
                }


            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
        }
        /// <summary>
        /// Reads back the request that CALLAZA_m_SaveSortingBefore stored, possibly changed by the
        /// helper form. If the group alias passes the "add" name check, it saves or updates the
        /// sort and then reloads the combo. The seventh part, the dialog UID, is not read here.
        /// </summary>
        public void CALLAZA_m_SaveSortingAfter()
        {
            try
            {
                string[] largs = callaza_i_sParamGET.Split(';');
                string l_sGroupAlias = largs[0];
                string l_sSort = largs[1];
                string l_sSortName = largs[2];
                string l_sDefault = largs[3];
                string l_sFormUID = largs[4];
                string l_sSortingCols = largs[5];
                string l_sSort2 = "";
                string l_sSortName2 = "";

                if (this.CALLAZA_p_Bussiness.m_SortTableTestName(callaza_i_sFormName, l_sGroupAlias, "add", ref l_sSort2, ref l_sSortName2))
                {
                    // The default flag Y makes this sort the default, and a count of "1" is passed
                    // on as its own flag. A failed save shows the message from the sort store.
                    if (this.CALLAZA_p_Bussiness.m_SortTableUpSert(callaza_i_sFormName, l_sSort2, l_sSort, l_sSortName, l_sDefault == "Y", l_sSortingCols == "1", l_sFormUID, out callaza_i_sErrMsg))
                    {
                        this.m_SortTableManage(false);
                    }
                    else
                    {
                        base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
        }
        /// <summary>
        /// Adds checks that depend on the output format and returns their messages, each starting
        /// with a line break, or an empty string. Exceptions are rethrown to CALLAZA_m_MarkEnabled.
        /// </summary>
        private string CALLAZA_m_SpecificValidation(int callaza_a_iRow)
        {
            string l_sErrorMessages = "";
            try
            {
                ArrayList l_alMessages = new ArrayList();
                string l_sSWIFT = "";


                // A SWIFT code comes only from this lookup. It runs for foreign and general
                // payments and for C06O, with every value cleaned for SQL before substitution, and
                // the first row's swift column is taken.
                if (callaza_i_bZahrMet || callaza_i_bVseobMet || callaza_i_sStrOut == "C06O") // SWIFT validation
                {

                    string l_sClient = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5", callaza_a_iRow);
                    string l_sAccount = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5_0", callaza_a_iRow);
                    string l_sIBAN = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5_1", callaza_a_iRow);
                    string l_sCardCode = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col2", callaza_a_iRow);
                    string l_sInvoice = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col6", callaza_a_iRow).Substring(0, 2);
                    string l_sSelect = callaza_i_sSelectValidPartner.Replace("callaza_parameter1", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sClient));
                    l_sSelect = l_sSelect.Replace("callaza_parameter2", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sCardCode));
                    l_sSelect = l_sSelect.Replace("callaza_parameter3", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sAccount));
                    l_sSelect = l_sSelect.Replace("callaza_parameter4", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sIBAN));
                    l_sSelect = l_sSelect.Replace("callaza_parameter5", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sInvoice));
                    DataTable l_dtTemp = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(l_sSelect, true);
                    if (l_dtTemp.Rows.Count > 0)
                    {
                        l_sSWIFT = l_dtTemp.Rows[0]["swift"].ToString();
                    }
                }


                switch (callaza_i_sStrOut)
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
                    case "B01O":
                    case "P01O":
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
                    case "M05O":
                        // For the second format group a missing SWIFT adds a message. When the
                        // lookup above did not run for this row, l_sSWIFT is still empty here.
                        if (l_sSWIFT == "")
                        {
                            l_alMessages.Add("CALLAZA_m_SpecificValidation_01");
                        }
                        break;
                    default:
                        break;
                }

                if (l_alMessages.Count > 0)
                {
                    foreach (string l_sMsg in l_alMessages)
                    {
                        l_sErrorMessages = l_sErrorMessages + "\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, l_sMsg);
                    }
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            return l_sErrorMessages;
        }
        #region "CALLAZA_m_PrepareDataToBank"

        /// <summary>
        /// Turns the checked matrix rows into insert statements, allocates or reuses a series, and
        /// runs all statements in one company transaction. It returns true only after a commit.
        /// Every failure path rolls back if a transaction is open, clears callaza_i_sSeries and
        /// shows a message.
        /// </summary>
        private bool CALLAZA_m_PrepareDataToBank(bool callaza_a_bFromDraft)
        {
            bool l_bSuccess = false;
            try
            {
                bool l_bPayment = true;
                string l_CurrFromSelect = callaza_i_htStr["CurrType"].ToString();
                // The form currency is T when it equals the local currency and Z otherwise. A
                // mismatch with the format's type asks the user, and a No cancels the whole run.
                // Types other than T and Z are not checked.
                string l_CurrFromPage = (base.CALLAZA_p_Items["CALLAZA_EMena"].CALLAZA_p_ValueConverted == CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency ? "T" : "Z");
                if (l_CurrFromPage != l_CurrFromSelect && l_CurrFromSelect == "T")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_PrepareDataToBank_04");
                    l_bPayment = (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1);
                }
                else if (l_CurrFromPage != l_CurrFromSelect && l_CurrFromSelect == "Z")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_PrepareDataToBank_03");
                    l_bPayment = (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1);
                }
                if (!l_bPayment)
                {
                    return l_bSuccess;
                }

                int l_iPriznakGrou;
                if (callaza_i_clsFVPLN.CALLAZA_p_FormParams["CALLAZA_HGrp"].ToString() == "Y")
                {
                    l_iPriznakGrou = 1;
                }
                else
                {
                    l_iPriznakGrou = 0;
                }

                string l_sDocCurrency = base.CALLAZA_p_Items["CALLAZA_EMena"].CALLAZA_p_ValueConverted;
                // Sender account text: the account for the payment method (a separate lookup for
                // M04O), then a slash, then the format's bank code.
                string l_sAccountF = CALLAZA_p_Bussiness.CALLAZA_m_GetAccountNumber(callaza_i_sMet, (callaza_i_sStrOut == "M04O")) + "/" + callaza_i_htStr["BankCode"].ToString();
                string l_sAccount;
                string l_sBankCode;
                string l_sCardCode;
                string l_sVarSym;
                string l_sIBAN;
                string l_sCardName;
                string l_sConsSym;
                string l_sAmount;
                string l_sSpecSym;
                string l_sCDPA;
                string l_sDueDate;
                string l_sCharges;
                string l_sIntCis;
                string l_sDocEntry;
                string l_sLineNum;
                string l_sInvoiceType;
                string l_sBPLId;
                string l_sPozn;
                string l_sPayment;
                int l_iUserSignature = base.CALLAZA_p_SboCompany.UserSignature;
                string l_sCurrentDate = CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false);
                string l_sTemp;
                //Date pozadovany
                string l_sDateReq;
                if (callaza_i_bDle)
                {
                    // Per-row dates leave the requested date as SQL NULL; otherwise it is the
                    // quoted fixed date.
                    l_sDateReq = "NULL";
                }
                else
                {
                    l_sDateReq = "'" + callaza_i_sDSpl + "'";
                }
                string l_sInf;
                string l_sInterCisloSK;
                string l_sOkamzP = callaza_i_sOkamzP == "Y" ? "1" : "0";
                SAPbouiCOM.EditText l_eTempText;
                string l_sTable = "";
                bool l_bOK = true;
                bool l_bRecord = false;
                ArrayList l_alStatements = new ArrayList();

                for (int i = 1; i <= callaza_i_sboMatrixFakt.RowCount; i++)
                {
                    // Reads the checkbox from the matrix itself rather than from S_Spr, so the
                    // stored rows are exactly what the user sees checked.
                    if (((SAPbouiCOM.CheckBox)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col12")).Cells.Item(i).Specific).Checked)
                    {
                        l_sBankCode = callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col5", i);
                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col5_0")).Cells.Item(i).Specific;
                        l_sAccount = l_eTempText.String;
                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col5_1")).Cells.Item(i).Specific;
                        l_sIBAN = CALLAZA_p_Bussiness.CALLAZA_m_GetPrefixAndAccountFromComplex(l_eTempText.String);
                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col4")).Cells.Item(i).Specific;
                        // Example: "123" becomes "0000000123", and an 11-character symbol keeps
                        // only its first 10 characters.
                        l_sVarSym = l_eTempText.String.PadLeft(10, '0');
                        l_sVarSym = l_sVarSym.Substring(0, 10);
                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col24")).Cells.Item(i).Specific; // RefNum
                        l_sInf = l_eTempText.String.ToString();
                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col25")).Cells.Item(i).Specific; // CDPA
                        l_sCDPA = l_eTempText.String.ToString();
                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col6")).Cells.Item(i).Specific;
                        // Col6 starts with a two-character kind and a separator; the rest is the
                        // document number, with a line part for some kinds. Example: "JE-4711|3"
                        // gives kind JE, number 4711 and LineNum 2 (JE and JX count from zero),
                        // while "FA-100|2" keeps LineNum 2. Other kinds keep -1.
                        l_sInvoiceType = l_eTempText.String.Substring(3);
                        l_sInterCisloSK = l_eTempText.String.Substring(0, 2);
                        //pre platbu JE je nutne aktualizovat LineNum
                        l_sLineNum = "-1";
                        if (l_sInterCisloSK == "JE" || l_sInterCisloSK == "JX")
                        {
                            int l_iLineNum = base.CALLAZA_m_ParseInt(l_sInvoiceType.Split('|')[1]) - 1;
                            l_sLineNum = l_iLineNum.ToString();
                            l_sInvoiceType = l_sInvoiceType.Split('|')[0];
                        }
                        else if (l_sInterCisloSK == "FA" || l_sInterCisloSK == "PF" || l_sInterCisloSK == "CU")
                        {
                            int l_iLineNum = base.CALLAZA_m_ParseInt(l_sInvoiceType.Split('|')[1]);
                            l_sLineNum = l_iLineNum.ToString();
                            l_sInvoiceType = l_sInvoiceType.Split('|')[0];
                        }


                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col6_1")).Cells.Item(i).Specific;
                        l_sDocEntry = l_eTempText.String;
                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col2")).Cells.Item(i).Specific;
                        l_sCardCode = l_eTempText.String;
                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col3")).Cells.Item(i).Specific;
                        l_sCardName = CALLAZA_p_Bussiness.CALLAZA_m_GetStringAsSqlString(l_eTempText.String);
                        if (((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col11")).Visible)
                        {
                            // Charges come from the Col11 combo only while that column is visible;
                            // otherwise the placeholder receives an empty value.
                            l_sCharges = ((ComboBox)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col11")).Cells.Item(i).Specific).Selected.Value;
                        }
                        else
                        {
                            l_sCharges = "";
                        }
                        #region "ICPD"
                        if (callaza_i_sICPD != "-")
                        {
                            l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col17")).Cells.Item(i).Specific;
                            l_sIntCis = l_eTempText.String.Trim();
                        }
                        else
                        {
                            l_sIntCis = "";
                        }
                        #endregion

                        #region "Konstantny symbol"
                        if (callaza_i_sKS != "-" || callaza_i_sKS30 != "-" || callaza_i_sKS24 != "-")
                        {
                            l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col18")).Cells.Item(i).Specific;
                            l_sConsSym = l_eTempText.String.Trim();
                            // An empty KS is worked out by CALLAZA_m_GetInvoiceConstSymbol. A
                            // typed one is padded to three or four characters, so "8" becomes
                            // "0008" for domestic payments.
                            if (l_sConsSym.Length == 0) //na prazdny kcs je sekvencia nasledoavna: neplatici DPH =0000, dodanie sluzby = 0308, platba vseobecna =0008
                            {
                                l_sConsSym = CALLAZA_m_GetInvoiceConstSymbol(l_sInterCisloSK, l_sDocEntry);
                            }
                            else
                            {
                                l_sConsSym = l_sConsSym.PadLeft((callaza_i_bZahrMet ? 3 : 4), '0');
                            }
                        }
                        else
                        {
                            l_sConsSym = CALLAZA_m_GetInvoiceConstSymbol(l_sInterCisloSK, l_sDocEntry);
                        }
                        #endregion


                        #region "Specificky symbol"
                        if (callaza_i_sSS != "-" || callaza_i_sSS30 != "-" || callaza_i_sSS24 != "-")
                        {
                            l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col19")).Cells.Item(i).Specific;
                            // A typed SS is padded to ten digits; with no SS source configured,
                            // ten zeros are used.
                            l_sSpecSym = l_eTempText.String.Trim().PadLeft(10, '0');
                        }
                        else
                        {
                            l_sSpecSym = "0000000000";
                        }
                        #endregion

                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col10")).Cells.Item(i).Specific;
                        l_sAmount = l_eTempText.String;
                        if (callaza_i_bDle)
                        {
                            l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col8_1"))
                                                                     .Cells.Item(i).Specific;
                            l_sDueDate = l_eTempText.String;
                            l_sDueDate = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(l_sDueDate, false, this.CALLAZA_p_SboCompany);
                        }
                        else
                        {
                            l_sDueDate = callaza_i_sDSpl;
                        }
                        //ci je to platba v cudzej mene
                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col14")).Cells.Item(i).Specific;
                        // A non-zero Col14 makes the row a foreign-currency payment: AmountS is
                        // computed by query from the Col15 currency, the document and line, the
                        // due date and the entered amount. Otherwise AmountS is just the entered
                        // amount.
                        if (base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(l_eTempText.String)) != 0)
                        {
                            l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col15")).Cells.Item(i).Specific;
                            string l_sProvCurr = l_eTempText.String;
                            decimal l_cAmount = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(l_sAmount));

                            l_sTemp = callaza_i_sSelectAmountS.Replace("callaza_parameter1", l_sProvCurr);
                            l_sTemp = l_sTemp.Replace("callaza_parameter2", l_sDocEntry);
                            l_sTemp = l_sTemp.Replace("callaza_parameter6", l_sLineNum);
                            l_sTemp = l_sTemp.Replace("callaza_parameter3", "'" + l_sDueDate + "'");
                            l_sTemp = l_sTemp.Replace("callaza_parameter4", l_cAmount.ToString());
                            // DP maps to its own table here, unlike in
                            // CALLAZA_m_GetInvoiceConstSymbol. Kinds not listed keep the table
                            // from the previous row.
                            switch (l_sInterCisloSK)
                            {
                                case "FA":
                                    l_sTable = "OPCH";
                                    break;
                                case "ZP":
                                    l_sTable = "ODPO";
                                    break;
                                case "PF":
                                case "PZ":
                                    l_sTable = "ODRF";
                                    break;
                                case "PC":
                                    l_sTable = "ORPC";
                                    break;
                                case "CU":
                                    l_sTable = "OCPI";
                                    break;
                                case "OF":
                                    l_sTable = "OINV";
                                    break;
                                case "CS":
                                    l_sTable = "OCSI";
                                    break;
                                case "OD":
                                    l_sTable = "ORIN";
                                    break;
                                case "DP":
                                    l_sTable = "ORCT";
                                    break;
                            }
                            l_sTemp = l_sTemp.Replace("callaza_parameter5", l_sTable);
                            l_sPayment = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(l_sTemp);
                        }
                        else
                        {
                            l_sPayment = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(l_sAmount);
                        }

                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col20")).Cells.Item(i).Specific;
                        l_sPozn = l_eTempText.String;

                        l_eTempText = (SAPbouiCOM.EditText)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col1")).Cells.Item(i).Specific;
                        l_sBPLId = l_eTempText.String;

                        if (callaza_i_sboMatrixFakt.Columns.Item("Col26").Editable)
                        {
                            // When Col26 is editable, each row's checkbox decides whether that row
                            // is an instant payment, replacing the value taken from the parent.
                            if (((SAPbouiCOM.CheckBox)((SAPbouiCOM.Column)callaza_i_sboMatrixFakt.Columns.Item("Col26")).Cells.Item(i).Specific).Checked)
                            {
                                l_sOkamzP = "1";
                            }
                            else
                            {
                                l_sOkamzP = "0";
                            }
                        }

                        l_bRecord = true;
                        if (callaza_a_bFromDraft)
                        {
                            l_sTemp = callaza_i_sSelectInsertBABO1_PD;
                        }
                        else
                        {
                            l_sTemp = callaza_i_sSelectInsertBABO1;
                        }
                        // Text values are cleaned for SQL before substitution. Numbers, dates,
                        // codes and the sender account are inserted as they are.
                        l_sTemp = l_sTemp.Replace("callaza_parameter(CardCode)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sCardCode));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(CardName)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sCardName));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(VarSym)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sVarSym));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(ConsSym)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sConsSym));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(SpecSym)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sSpecSym));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(BankCode)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sBankCode));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(Account)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sAccount));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(DocCur)", l_sDocCurrency);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(DocNum)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sInvoiceType));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(Amount)", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(l_sAmount));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(AmountS)", l_sPayment);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(InvType)", l_sInterCisloSK);
                        // Rows from the draft template keep the existing U_WELRILIO_Grouped value;
                        // new rows start with 0.
                        l_sTemp = l_sTemp.Replace("callaza_parameter(Grouped)", (callaza_a_bFromDraft ? "\"U_WELRILIO_Grouped\"" : "0"));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(AccountF)", l_sAccountF);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(DueDate)", l_sDueDate);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(Charges)", l_sCharges);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(DocEntry)", l_sDocEntry);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(LineNum)", l_sLineNum);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(UserSign)", l_iUserSignature.ToString());
                        l_sTemp = l_sTemp.Replace("callaza_parameter(Date)", l_sCurrentDate);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(PayMethCod)", callaza_i_sMet);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(IBAN)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sIBAN));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(DateReq)", l_sDateReq);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(IntCis)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sIntCis));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(Pozn)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sPozn));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(ABO1)", l_sBPLId);
                        l_sTemp = l_sTemp.Replace("callaza_parameter(RefNum)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sInf));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(CDPA)", CALLAZA_p_Bussiness.CALLAZA_m_OcistiRetazecPreSQL(l_sCDPA));
                        l_sTemp = l_sTemp.Replace("callaza_parameter(InstP)", l_sOkamzP);

                        // Statements are only collected here, so nothing is written unless every
                        // row was read without error and a series exists.
                        l_alStatements.Add(l_sTemp);
                    }
                }
                // No checked row: the "nothing selected" message is shown and false is returned
                // before any series is allocated.
                if (l_bOK && !l_bRecord)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_PrepareDataToBank_01");
                    base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    return l_bSuccess;
                }

                if (callaza_a_bFromDraft)
                {

                    callaza_i_sSeries = callaza_i_sSeriesPD;
                }
                else
                {
                    // New rows get a fresh series from the AllocateBABO1 stored procedure, which
                    // receives the number of statements. A result row with CALLAZA_LogErrCode
                    // other than "0" or an empty series stops here without touching the database
                    // further.
                    callaza_i_sSeries = "";
                    ArrayList l_alParameters = new ArrayList();
                    l_alParameters.Add(l_alStatements.Count);
                    CALLAZA_ResultSP a_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_AllocateBABO1", l_alParameters);

                    if (a_clsSPResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(a_clsSPResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        return l_bSuccess;
                    }

                    if (a_clsSPResult.CALLAZA_p_ResultTable.Rows.Count > 0)
                    {

                        if (a_clsSPResult.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrCode"].ToString() == "0")
                        {

                            callaza_i_sSeries = a_clsSPResult.CALLAZA_p_ResultTable.Rows[0]["series"].ToString();
                        }
                        else
                        {
                            callaza_i_sErrMsg = a_clsSPResult.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_ErrMsg"].ToString();
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            return l_bSuccess;
                        }
                    }
                    if (callaza_i_sSeries == "")
                    {
                        return l_bSuccess;
                    }
                }

                if (callaza_a_bFromDraft)
                {
                    // PD statements are run unchanged, since only the search-mode branch
                    // substitutes the Series and Finished placeholders.
                    base.CALLAZA_p_SboCompany.StartTransaction();
                    foreach (string l_sStatement in l_alStatements)
                    {
                        l_sTemp = l_sStatement;
                        if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sTemp, out callaza_i_sErrMsg))
                        {
                            callaza_i_sSeries = "";
                            base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            return l_bSuccess;
                        }
                    }
                    // Grouped drafts use the alternative grouping template when setting ZPPD is Y.
                    // The template field itself is replaced, so later runs on this form also use
                    // that version.
                    if (l_iPriznakGrou == 1)
                    {
                        if (CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_ZPPD"].ToString() == "Y")
                        {
                            callaza_i_sSelectUpdateBABO1Groupe = callaza_i_sSelectUpdateBABO1GroupeX;
                        }
                        l_sTemp = callaza_i_sSelectUpdateBABO1Groupe.Replace("callaza_parameter(Series)", callaza_i_sSeries);
                        if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sTemp, out callaza_i_sErrMsg))
                        {
                            callaza_i_sSeries = "";
                            base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            base.CALLAZA_p_SboApplication.MessageBox("UpdateBABO1Groupe:" + callaza_i_sErrMsg, 1, "", "", "");
                            return l_bSuccess;
                        }
                    }
                    else
                    {
                        // Without grouping, the PD series is reset by the Groupe0 template inside
                        // the same transaction.
                        l_sTemp = callaza_i_sSelectUpdateBABO1Groupe0.Replace("callaza_parameter(Series)", callaza_i_sSeries);
                        if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sTemp, out callaza_i_sErrMsg))
                        {
                            callaza_i_sSeries = "";
                            base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            base.CALLAZA_p_SboApplication.MessageBox("UpdateBABO1Groupe0:" + callaza_i_sErrMsg, 1, "", "", "");
                            return l_bSuccess;
                        }
                    }
                    base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }
                else
                {
                    base.CALLAZA_p_SboCompany.StartTransaction();
                    foreach (string l_sStatement in l_alStatements)
                    {
                        l_sTemp = l_sStatement.Replace("callaza_parameter(Series)", callaza_i_sSeries);
                        // In this branch callaza_a_bFromDraft is false, so Finished is always "0"
                        // here.
                        l_sTemp = l_sTemp.Replace("callaza_parameter(Finished)", (callaza_a_bFromDraft ? "8" : "0"));
                        if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sTemp, out callaza_i_sErrMsg))
                        {
                            callaza_i_sSeries = "";
                            base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            return l_bSuccess;
                        }
                    }
                    // Grouping in search mode runs only the Groupe template; nothing runs when
                    // grouping is off.
                    if (l_iPriznakGrou == 1)
                    {
                        l_sTemp = callaza_i_sSelectUpdateBABO1Groupe.Replace("callaza_parameter(Series)", callaza_i_sSeries);
                        if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(l_sTemp, out callaza_i_sErrMsg))
                        {
                            callaza_i_sSeries = "";
                            base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            base.CALLAZA_p_SboApplication.MessageBox("UpdateBABO1Groupe:" + callaza_i_sErrMsg, 1, "", "", "");
                            return l_bSuccess;
                        }
                    }
                    base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }

                l_bSuccess = true;
            }
            catch (Exception e)
            {
                callaza_i_sSeries = "";
                if (base.CALLAZA_p_SboCompany.InTransaction)
                {
                    base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                base.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            return l_bSuccess;
        }
        #endregion

        #region "CALLAZA_m_Test"

        /// <summary>
        /// Checks every checked row before storing. Failed rows are unchecked both in the matrix
        /// and in S_Spr and listed with their reasons; rows whose variable symbol was normalised
        /// are listed too. Each list then needs a Yes to continue, and an IBAN warning is shown
        /// first if any IBAN failed.
        /// </summary>
        private bool CALLAZA_m_Test()
        {
            bool l_bValidated = true;
            bool l_bFormFrozen = false;
            try
            {
                base.CALLAZA_p_SboForm.Freeze(true);
                l_bFormFrozen = true;

                bool l_bModified;
                string l_sErrorRows20 = "";
                string l_sErrorRows21 = "";
                int a_iInvalidIBAN = 0;
                int l_iRowCount = callaza_i_sboMatrixFakt.RowCount;
                for (int i = 1; i <= l_iRowCount; i++)
                {
                    // Red IBAN marks from a previous check are cleared first, so only the failures
                    // of this run stay red.
                    if (_bVerifyIBAN && callaza_i_sboMatrixFakt.CommonSetting.GetCellFontColor(i, _iColumnIBAN) == _iColorR)
                    {
                        callaza_i_sboMatrixFakt.CommonSetting.SetCellFontColor(i, _iColumnIBAN, _iColorB);
                    }

                    if (callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col12", i) == "Y")
                    {
                        if (!CALLAZA_m_MarkEnabled(i, true, out l_bModified,ref a_iInvalidIBAN))
                        {
                            callaza_i_clsMatrixFakt.CALLAZA_m_SetCellValue("Col12", i, "N");
                            callaza_i_dtMatrixFakt.Rows[i - 1]["S_Spr"] = "N";
                            // Example: a row numbered 3 whose messages were "\nA\nB" adds "
                            // 3[A;B]". The line breaks become semicolons and the leading one is
                            // trimmed.
                            l_sErrorRows20 = l_sErrorRows20 + " " + callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col0", i) + "[" + callaza_i_sErrMsg.Replace("\n", ";").TrimStart(';') + "]";
                        }
                        else
                        {
                            if (l_bModified)
                            {
                                l_sErrorRows21 = l_sErrorRows21 + " " + callaza_i_clsMatrixFakt.CALLAZA_m_GetCellValue("Col0", i);
                            }
                        }
                    }
                }

                decimal l_cAmount = CALLAZA_m_GetSelectedInvoicesValue();
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_ESumar", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(l_cAmount.ToString()));

                // The form is unfrozen and updated before any message box opens, so the user sees
                // the unchecked rows and the new total while deciding.
                base.CALLAZA_p_SboForm.Freeze(false);
                l_bFormFrozen = false;
                base.CALLAZA_p_SboForm.Update();

                if (a_iInvalidIBAN > 0)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_Test_03");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", _sDatumIBAN).Replace("%par2%","\r\n");
                    base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
                    
              
                if(l_sErrorRows20!="")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_Test_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n" + l_sErrorRows20.Substring(1) + "\r\n");
                    // A No on failed rows returns false before the normalised-rows question is
                    // asked.
                    l_bValidated = (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1);
                }
                if(l_bValidated && l_sErrorRows21!="")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_Test_02");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n" + l_sErrorRows21.Substring(1) + "\r\n");
                    l_bValidated = (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1);
                }
            }
            catch (Exception e)
            {
                // An exception unfreezes the form if this method froze it and is then rethrown to
                // the OK or draft handler.
                if (l_bFormFrozen)
                {
                    base.CALLAZA_p_SboForm.Freeze(false);
                }
                throw e;
            }
            return l_bValidated == true;
        }
        #endregion

        /// <summary>
        /// Prints the payment-order report of a series on the print thread. PrikazZ is used for
        /// foreign or general payments, PrikazT otherwise; it is shown with the Series and Lng
        /// parameters and no export file.
        /// </summary>
        private void CALLAZA_m_TlacPrikaz(string callaza_a_sSeries)
        {
            try
            {
                // Polls once a second until the previous print thread ends, because the fields set
                // below are the ones that thread is reading.
                if (callaza_i_tPrintThread != null)
                {
                    while (callaza_i_tPrintThread.IsAlive)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }

                this._sRptExportFile = "";
                callaza_i_sRptName = "";
                callaza_i_sRptLocation = "";
                callaza_i_htRptParams = new Hashtable();
                callaza_i_htRptParams.Add("Series", callaza_a_sSeries);
                callaza_i_htRptParams.Add("Lng", CALLAZA_p_AddOn.CALLAZA_p_MessagesLng);
                if (callaza_i_bZahrMet || callaza_i_bVseobMet)
                {
                    callaza_i_sRptName = "PrikazZ";
                }
                else
                {
                    callaza_i_sRptName = "PrikazT";
                }


                // A new thread is created for each report. The single-threaded apartment must be
                // set before Start.
                callaza_i_tPrintThread = new System.Threading.Thread(new ThreadStart(CALLAZA_m_ThreadTlac));
                callaza_i_tPrintThread.SetApartmentState(ApartmentState.STA);
                callaza_i_tPrintThread.Start();
            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + e.Message, 1, "", "", "");
            }
        }
        /// <summary>
        /// Starts the advice report on the print thread for a series. An empty card code means the
        /// whole series, and a non-empty export path has the viewer write to that file.
        /// </summary>
        private void CALLAZA_m_TlacPlatAviza(string callaza_a_sSeries, string a_sCardCode, string a_sRptExportFile)
        {
            try
            {

                if (callaza_i_tPrintThread != null)
                {
                    while (callaza_i_tPrintThread.IsAlive)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }

                callaza_i_sRptName = "PlatAvizo";
                callaza_i_sRptLocation = "";
                this._sRptExportFile = a_sRptExportFile;
                callaza_i_htRptParams = new Hashtable();
                callaza_i_htRptParams.Add("Series", callaza_a_sSeries);
                callaza_i_htRptParams.Add("Lng", CALLAZA_p_AddOn.CALLAZA_p_MessagesLng);
                callaza_i_htRptParams.Add("CardCode", a_sCardCode);


                callaza_i_tPrintThread = new System.Threading.Thread(new ThreadStart(CALLAZA_m_ThreadTlac));
                callaza_i_tPrintThread.SetApartmentState(ApartmentState.STA);
                callaza_i_tPrintThread.Start();
            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + e.Message, 1, "", "", "");
            }
        }
        /// <summary>
        /// Body of the print thread: it shows or exports the report described by the shared report
        /// fields and reports any error in a message box from this thread.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            CALLAZA_ReportView l_clsReportView = null;
            try
            {
                l_clsReportView = new CALLAZA_ReportView(this.CALLAZA_p_AddOn);
                l_clsReportView.CALLAZA_m_ShowReport(callaza_i_sRptName, callaza_i_sRptLocation, callaza_i_htRptParams, this._sRptExportFile);
                return;
            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + e.Message, 1, "", "", "");
            }
            finally
            {
                if (l_clsReportView != null)
                {
                    l_clsReportView = null;
                }
            }
        }
        /// <summary>
        /// Loads the saved sorts for this form into CALLAZA_CSrt and selects the default one. In
        /// default mode (a_bDefault true) it returns the default's ORDER BY text for the load
        /// query. Otherwise it returns "" and re-sorts the table if the default differs from what
        /// was selected before.
        /// </summary>
        public string m_SortTableManage(bool a_bDefault)
        {
            string l_sDefault = "";
            try
            {
                // Fallback default when none is saved: sort by S_Kod ascending, named after the
                // Col2 caption, for example "Code ASC".
                string l_sGroupAliasNONE = ((ColumnTitle)(callaza_i_sboMatrixFakt.Columns.Item("Col2").TitleObject)).Caption;
                string l_sSortNONE = "\"S_Kod\" ASC";
                string l_sSortNameNONE = ((ColumnTitle)(callaza_i_sboMatrixFakt.Columns.Item("Col2").TitleObject)).Caption + " ASC";
                string l_sFormUIDNONE = "";
                string l_sGroupAliasNONE1 = "";
                // Gets the key and the sort text of the current default, using the fallback values
                // above when none is stored.
                CALLAZA_p_Bussiness.m_SortTableGetDflt(callaza_i_sFormName, l_sGroupAliasNONE, l_sSortNONE, l_sSortNameNONE, ref l_sFormUIDNONE, ref l_sGroupAliasNONE1);

                string l_sDefaultOrderS = "";
                string l_sDefaultOrderSN = "";
                if (!a_bDefault)
                {
                    // The current selection is remembered before the combo's list is replaced
                    // below.
                    l_sDefaultOrderS = ((SAPbouiCOM.ValidValue)_sboCSrt.Selected).Value;
                    l_sDefaultOrderSN = ((SAPbouiCOM.ValidValue)_sboCSrt.Selected).Description;
                }

                // Also returns, through _sNewSorting, the value of the entry that starts a new
                // sort.
                string l_sVV = CALLAZA_p_Bussiness.m_SortTableGetVV(callaza_i_sFormName, ref _sNewSorting);




                base.CALLAZA_m_SetItemValidValuesDB(_sboCSrt, l_sVV, true);
                _sboCSrt.Select(l_sFormUIDNONE);

                if (a_bDefault)
                {
                    l_sDefault = l_sGroupAliasNONE1;
                }
                else
                {
                    // Re-sorts only when the default's key or its sort text differs from the entry
                    // selected before the reload.
                    if (l_sFormUIDNONE != l_sDefaultOrderS || l_sGroupAliasNONE1 != l_sDefaultOrderSN)
                    {
                        this.CALLAZA_m_SortTable996(l_sFormUIDNONE);
                    }
                }
            }
            catch (Exception e)
            {
                base.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }

            return l_sDefault;
        }
        #endregion


    }
}
