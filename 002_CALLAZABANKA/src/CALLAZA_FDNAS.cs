/*
 * Runs a settings form for the add-on on top of the CALLAZA_Form base class. It loads the settings
 * row of the WELRILIO_BNAS user table, or creates one when none exists, and shows only the folders
 * whose modules are permitted. It saves the changes when item "1" is pressed in update mode. The
 * overridden base event hooks mark items as changed, validate the password pairs, fill field-name
 * combo boxes on their first click and keep the layout anchored when the form is resized. Folder
 * and file pickers run on separate STA threads, and a shared flag blocks closing the form while a
 * picker is open. The two stored password fields are decrypted after loading and encrypted again
 * for saving.
 */
using System;
using System.Collections;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.Business;
using CALLAZA.Base.Directory;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Formulár DATA PROCESORA - Nastavenie Addonu
    /// </summary>
    public class CALLAZA_FDNAS : CALLAZA_Form
    {
        #region :::::::::::::::::::::::::::::::::::::::: ŠTRUKTÚRA ::::::::::::::::::::::::::::::::::::::::
        /// <summary>
        /// AddOn
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Systémová premenná - resize 
        /// </summary>
        private bool callaza_i_bResize;
        /// <summary>
        /// Systémová premenná - blokovanie udalosti Close event, ak sa po otvorenie okna spustilo thread-ovacie okno
        /// </summary>
        private bool callaza_i_bThread;
        /// <summary>
        /// ChooseFromList
        /// </summary>
        private SAPbouiCOM.ChooseFromList callaza_i_sboCFL_FPPAC;
        /// <summary>
        /// ChooseFromList
        /// </summary>
        private SAPbouiCOM.ChooseFromList callaza_i_sboCFL_FOPAC;
        /// <summary>
        /// ChooseFromList
        /// </summary>
        private SAPbouiCOM.ChooseFromList callaza_i_sboCFL_FSO;
        /// <summary>
        /// ChooseFromList
        /// </summary>
        private SAPbouiCOM.ChooseFromList callaza_i_sboCFL_FPM;
        #endregion

        #region :::::::::::::::::::::::::::::::::::::::: KONŠTANTY ::::::::::::::::::::::::::::::::::::::::
        /// <summary>
        /// Používateľská tabuľka formulára
        /// </summary>
        private string callaza_i_sUserTableName = "WELRILIO_BNAS";
        /// <summary>
        /// Identifikačný názov formulára (rovnaký ako názov XML súboru formulára)
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FDNAS";
        /// <summary>
        /// Chybová hláška
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        #endregion

        #region :::::::::::::::::::::::::::::::::::::::: PRIVÁTNE PREMENNÉ ::::::::::::::::::::::::::::::::::::::::
        /// <summary>
        /// Hash tabuľka pre resize položiek
        /// </summary>
        private System.Collections.Hashtable callaza_i_htResize = new System.Collections.Hashtable();

        /// <summary>
        /// Nastaví sa na false po načítaní súradníc všetkých položiek na formulári
        /// </summary>
        private bool callaza_i_bLoad = true;
        /// <summary>
        /// Track črt loadnutych comboBox-ov
        /// </summary>
        private System.Collections.Hashtable callaza_i_htItemComboLoad = new System.Collections.Hashtable();

        /// <summary>
        /// Snapshot of the CALLAZA_TPODP value, taken at the end of CALLAZA_m_LoadForm and again at
        /// each save. CALLAZA_m_AktualizujNastavenie compares the current value against it, so a
        /// change to that item is detected even when no event handler flagged it.
        /// </summary>
        private string callaza_i_sValueTPODP = string.Empty;
        /// <summary>
        /// UniqueID položky
        /// </summary>
        private string callaza_i_sItemUID = string.Empty;

        /// <summary>
        /// Filter pre možnosti výberu
        /// </summary>
        private string[] _sFilterExtension = new string[] { "png", "jpg" };
        #endregion

        #region :::::::::::::::::::::::::::::::::::::::: PRIVÁTNE PREMENNÉ PRE "SqlSource" XML súbor ::::::::::::::::::::::::::::::::::::::::
        /// <summary>
        /// Each of these statements is read once in the constructor from the form's SqlSource XML,
        /// by positions 1 to 9 in the order declared here. Later code only uses these cached
        /// strings and never reads the XML again.
        /// </summary>
        private string callaza_i_sSelectNastavenia = "";
        /// <summary>
        /// Fills the document-field combos that are reached with the char flag false:
        /// CALLAZA_CICPD, CALLAZA_CKS and CALLAZA_CSS.
        /// </summary>
        private string callaza_i_sSelectDocFieldName = "";
        /// <summary>
        /// Fills the JDT1-field combos that are reached with the char flag false: CALLAZA_CKS30 and
        /// CALLAZA_CSS30.
        /// </summary>
        private string callaza_i_sSelectJDT1FieldName = "";
        /// <summary>
        /// Fills the document-field combos that are reached with the char flag true, except
        /// CALLAZA_CCDPA: CALLAZA_CPOZ, CALLAZA_CKBPD, CALLAZA_CACPD and CALLAZA_CIBPD.
        /// </summary>
        private string callaza_i_sSelectDocFieldNameC = "";
        /// <summary>
        /// Fills the JDT1-field combos that are reached with the char flag true: CALLAZA_CPOZ30,
        /// CALLAZA_CKB30, CALLAZA_CAC30, CALLAZA_CIB30 and CALLAZA_CBP30.
        /// </summary>
        private string callaza_i_sSelectJDT1FieldNameC = "";
        /// <summary>
        /// Fills the payment-field combos that are reached with the char flag false: CALLAZA_CKS24
        /// and CALLAZA_CSS24.
        /// </summary>
        private string callaza_i_sSelectPaymentFieldName = "";
        /// <summary>
        /// Fills the payment-field combos that are reached with the char flag true: CALLAZA_CPOZ24,
        /// CALLAZA_CKB24, CALLAZA_CAC24, CALLAZA_CIB24 and CALLAZA_CBP24.
        /// </summary>
        private string callaza_i_sSelectPaymentFieldNameC = "";
        /// <summary>
        /// Supplies the valid values of CALLAZA_CPPDPM. It is used only in CALLAZA_m_LoadForm, and
        /// only when the PLPR module is permitted.
        /// </summary>
        private string _sSelectVV_PM = "";
        /// <summary>
        /// Used only by CALLAZA_m_IsValidDocField, for the CALLAZA_CCDPA combo when the char flag
        /// is set.
        /// </summary>
        private string callaza_i_sSelectDocFieldNameCfromLV = "";   // Pre FAKTOR
        #endregion

        #region :::::::::::::::::::::::::::::::::::::::: KONŠTRUKTOR ::::::::::::::::::::::::::::::::::::::::
        /// <summary>
        /// Caches the nine SQL statements and registers every combo box that is filled lazily. No
        /// form item is touched here; the items are set up later in CALLAZA_m_LoadForm, which the
        /// load event calls.
        /// </summary>
        public CALLAZA_FDNAS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn,
                        callaza_a_sFormName,
                        callaza_a_ParentObject)
        {
            // Must be assigned before the reads below, because CALLAZA_p_Bussiness goes through
            // CALLAZA_p_AddOn, and that property returns this field.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The indexes must stay in step with the SqlSource XML. Swapping two of them feeds the
            // wrong query to a combo or to the settings load, and nothing here checks the content
            // of a statement.
            this.callaza_i_sSelectNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectDocFieldName = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sSelectJDT1FieldName = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
            this.callaza_i_sSelectDocFieldNameC = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
            this.callaza_i_sSelectJDT1FieldNameC = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
            this.callaza_i_sSelectPaymentFieldName = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
            this.callaza_i_sSelectPaymentFieldNameC = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
            this._sSelectVV_PM = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
            this.callaza_i_sSelectDocFieldNameCfromLV = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);

            // Every combo that CALLAZA_m_CLICK_BeforeActionTRUE fills on first click needs a key
            // here, starting as false. A UID missing from this table is never filled.
            // Hashtable.Add throws on a duplicate key, so each UID may appear only once.
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CICPD", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CKS", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CSS", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CPOZ", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CKBPD", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CACPD", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CIBPD", false);
            // The 30-suffixed combos get the JDT1 queries in the click handler.
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CKS30", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CSS30", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CPOZ30", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CKB30", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CAC30", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CIB30", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CBP30", false);
            // The 24-suffixed combos get the payment queries in the click handler.
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CKS24", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CSS24", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CPOZ24", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CKB24", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CAC24", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CIB24", false);
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CBP24", false);
            // CALLAZA_CCDPA goes through the document-field path with the char flag set, but
            // CALLAZA_m_IsValidDocField gives it its own query.
            this.callaza_i_htItemComboLoad.Add("CALLAZA_CCDPA", false);
        }
        #endregion

        #region :::::::::::::::::::::::::::::::::::::::: ZOZNAM/ŠTRUKTÚRA GET METÓD ::::::::::::::::::::::::::::::::::::::::
        /// <summary>
        /// Get metóda pre AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            // Returns the add-on stored by the constructor. CALLAZA_p_Bussiness and the message,
            // dialog and report calls of this class reach the add-on through it.
            get { return this.callaza_i_clsAddOn; }
        }
        /// <summary>
        /// Get metóda pre CALLAZA_Business
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // The business object is fetched through the add-on on every access rather than cached
            // in this form.
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        #endregion

        #region :::::::::::::::::::::::::::::::::::::::: ZOZNAM/ŠTRUKTÚRA PRIVÁTNYCH METÓD ::::::::::::::::::::::::::::::::::::::::

        #region ************************************************** PRIVATE (NOT GENERATE) CALLAZA_Form ********************************************************
        /// <summary>
        /// Chytí sa udalosť otvorenie okna
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form content is loaded before the base load handler runs. The base logic
            // therefore runs after the record, the folders and the OK mode have been set.
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        /// <summary>
        /// Chytí sa udalosť pred vykonaním/spustením metódy "CALLAZA_m_FORM_RESIZE_BeforeActionFALSE"
        /// </summary>
        /// <param name="pVal">Dáta o udalosti</param>
        /// <param name="BubbleEvent">Nastaviť sa na true ak sa má vykonať funckia "CALLAZA_m_FORM_RESIZE_BeforeActionFALSE", false ak sa nemá vykonať</param>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Works in two phases, keyed on callaza_i_bResize. The first resize event only records
            // the layout as loaded into callaza_i_htResize, and every later event rebuilds the
            // positions from those records. Items at the bottom or right edge are stored as
            // distances from ClientHeight or ClientWidth, so they stay anchored to that edge; the
            // other items keep fixed coordinates. Any exception, such as an unknown item UID, is
            // caught, so the base handler still runs.
            try
            {
                // Every key read in this branch must be written by the capture branch below. The
                // Hashtable indexer returns null for an unknown key, and Convert.ToInt32(null)
                // gives 0, which would move the item to the form edge. Bottom items take Top =
                // ClientHeight minus the stored distance, and right-hand buttons take Left =
                // ClientWidth minus the stored distance. Each edit between a label and its button
                // is placed only after both are set: Left is the label's Left plus its Width, and
                // Width runs up to the button. With the label at 10, width 100, and the button at
                // 510, the edit spans 110 to 510, width 400.
                if (this.callaza_i_bResize)
                {
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R0")).Width = this.CALLAZA_p_SboForm.ClientWidth - 10;
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R0")).Height = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_R0_H"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOUT")).Top = this.CALLAZA_p_SboForm.ClientHeight - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LOUT_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOUT")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LOUT_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOUT")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LOUT_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BOUT")).Top = this.CALLAZA_p_SboForm.ClientHeight - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BOUT_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BOUT")).Left = this.CALLAZA_p_SboForm.ClientWidth - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BOUT_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BOUT")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BOUT_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EOUT")).Top = this.CALLAZA_p_SboForm.ClientHeight - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_EOUT_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EOUT")).Left = ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOUT")).Left + ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOUT")).Width;
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EOUT")).Width = ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BOUT")).Left - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOUT")).Left - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOUT")).Width;

                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUND")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUDP")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUUZ")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUND")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUDP")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUDP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUUZ")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUUZ_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LICPD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LKS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSS")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LSS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPOZ")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPOZ_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKBPD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LKBPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LACPD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LACPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIBPD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LIBPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LBP24")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LBP24_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LICPD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSS")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPOZ")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKBPD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LACPD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIBPD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LBP24")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CICPD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LKS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CSS")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LSS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPOZ")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPOZ_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKBPD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LKBPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CACPD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LACPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CIBPD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LIBPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CICPD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CSS")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPOZ")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKBPD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CACPD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CIBPD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUND_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS24")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LKS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CSS24")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LSS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPOZ24")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPOZ_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKB24")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LKBPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CAC24")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LACPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CIB24")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LIBPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CBP24")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LBP24_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS24")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUDP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CSS24")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUDP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPOZ24")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUDP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKB24")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUDP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CAC24")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUDP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CIB24")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUDP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CBP24")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUDP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS30")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LKS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CSS30")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LSS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPOZ30")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPOZ_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKB30")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LKBPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CAC30")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LACPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CIB30")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LIBPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CBP30")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LBP24_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKS30")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUUZ_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CSS30")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUUZ_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPOZ30")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUUZ_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CKB30")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUUZ_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CAC30")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUUZ_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CIB30")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUUZ_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CBP30")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LUUZ_L"]);

                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LAVI")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LAVI_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LAVI")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LAVI_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAVI1")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LAVI_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAVI1")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_EAVI1_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAVI2")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LAVI_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAVI2")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_EAVI2_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAVI")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LAVI_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAVI")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_EAVI_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZDS")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LZDS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZDS")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LZDS_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZDS")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LZDS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZDS")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_EZDS_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIMPDP")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LIMPDP_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIMPDP")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LIMPDP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIMPDP")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LIMPDP_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BIMPDP")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BIMPDP_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BIMPDP")).Left = this.CALLAZA_p_SboForm.ClientWidth - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BIMPDP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BIMPDP")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BIMPDP_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EIMPDP")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_EIMPDP_T"]); ;
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EIMPDP")).Left = ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIMPDP")).Left + ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIMPDP")).Width;
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EIMPDP")).Width = ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BIMPDP")).Left - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIMPDP")).Left - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIMPDP")).Width;
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LFPPAC")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LFPPAC_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LFPPAC")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LFPPAC_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_NFPPAC")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_NFPPAC_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_NFPPAC")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_NFPPAC_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EFPPAC")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_EFPPAC_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EFPPAC")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_EFPPAC_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPPDPM")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPPDPM_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPPDPM")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPPDPM")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPPDPM_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPPDPM")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPPDPM_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPPDPM")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_CPPDPM_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDZP")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDZP")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDZP_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDZP")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDZP_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZPSUM")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LZPSUM_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZPSUM")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDZP_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZPSUM")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LZPSUM_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZPSUM")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_EZPSUM_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZPSUM")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDZP_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZPSUM")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_EZPSUM_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HOPZPP")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HOPZPP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HOPZPP")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDZP_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HOPZPP")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HOPZPP_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDTP")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDTP")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDTP_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDTP")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDTP_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDTA")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDTA")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDTA_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDTA")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDTA_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HTAS")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HTAS_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HTAS")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDTA_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HTAS")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HTAS_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HTAKOP")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HTAKOP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HTAKOP")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDTA_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HTAKOP")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HTAKOP_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPODP")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPODP")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPODP_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPODP")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPODP_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPODP")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_TPODP_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPODP")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_TPODP_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPODP")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_TPODP_W"]);

                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDPA")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDPA")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LCDPA_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDPA")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LCDPA_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CCDPA")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_CCDPA_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CCDPA")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LCDPA_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CCDPA")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_CCDPA_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPPDVF")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPPDVF")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPPDVF_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPPDVF")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPPDVF_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPPDVF")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_CPPDVF_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPPDVF")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPPDVF_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPPDVF")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_CPPDVF_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPRJD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPRJD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPRJD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPRJD")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPRJD_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPRJD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_CPRJD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPRJD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LPRJD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPRJD")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_CPRJD_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPNAK")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPNAK")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPNAK_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPNAK")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPNAK_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HZPPD")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HZPPD")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HZPPD_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HZPPD")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HZPPD_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDS")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDS")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDS_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDS")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_HPPDS_W"]);

                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOUT")).Top = this.CALLAZA_p_SboForm.ClientHeight - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LLOUT_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOUT")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LLOUT_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOUT")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LLOUT_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOUT")).Top = this.CALLAZA_p_SboForm.ClientHeight - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BLOUT_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOUT")).Left = this.CALLAZA_p_SboForm.ClientWidth - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BLOUT_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOUT")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BLOUT_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELOUT")).Top = this.CALLAZA_p_SboForm.ClientHeight - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_ELOUT_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELOUT")).Left = ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOUT")).Left + ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOUT")).Width;
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELOUT")).Width = ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOUT")).Left - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOUT")).Left - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOUT")).Width;

                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOGO")).Top = this.CALLAZA_p_SboForm.ClientHeight - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LLOGO_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOGO")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LLOGO_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOGO")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LLOGO_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOGO")).Top = this.CALLAZA_p_SboForm.ClientHeight - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BLOGO_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOGO")).Left = this.CALLAZA_p_SboForm.ClientWidth - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BLOGO_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOGO")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_BLOGO_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELOGO")).Top = this.CALLAZA_p_SboForm.ClientHeight - Convert.ToInt32(this.callaza_i_htResize["CALLAZA_ELOGO_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELOGO")).Left = ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOGO")).Left + ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOGO")).Width;
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELOGO")).Width = ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOGO")).Left - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOGO")).Left - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOGO")).Width;

                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LNZXML")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LICPD_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LNZXML")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LNZXML_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LNZXML")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LNZXML_W"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ENZXML")).Left = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_ENZXML_L"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ENZXML")).Top = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_LNZXML_T"]);
                    ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ENZXML")).Width = Convert.ToInt32(this.callaza_i_htResize["CALLAZA_ENZXML_W"]);
                }
                else
                {
                    // Capture phase, which runs once. The current positions are the layout loaded
                    // from the form definition. Hashtable.Add throws on an existing key, so this
                    // branch must not run again once the table is filled.
                    this.callaza_i_htResize.Add("CALLAZA_R0_H", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R0")).Height);
                    // Stored as a distance from the bottom, ClientHeight minus Top. For example,
                    // ClientHeight 400 and Top 370 store 30; once the form grows to 500, the apply
                    // phase puts the item at 470.
                    this.callaza_i_htResize.Add("CALLAZA_LOUT_T", this.CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOUT")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LOUT_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOUT")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_LOUT_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LOUT")).Width);
                    // Only the top of CALLAZA_EOUT is stored. Its left and width are always
                    // derived from the label and button beside it, so they follow the button when
                    // the form widens.
                    this.callaza_i_htResize.Add("CALLAZA_EOUT_T", this.CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EOUT")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_BOUT_T", this.CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BOUT")).Top);
                    // Stored as a distance from the right, ClientWidth minus Left. For example,
                    // width 600 and Left 510 store 90, so the button keeps 90 pixels to the right
                    // edge at any width.
                    this.callaza_i_htResize.Add("CALLAZA_BOUT_L", this.CALLAZA_p_SboForm.ClientWidth - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BOUT")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_BOUT_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BOUT")).Width);

                    // The lefts of LUND, LUDP and LUUZ give the three columns of the combo grid,
                    // and the top of LUND gives the header row shared by all three labels. In the
                    // apply phase the plain combos use the LUND column, the 24-suffixed combos the
                    // LUDP column and the 30-suffixed combos the LUUZ column.
                    this.callaza_i_htResize.Add("CALLAZA_LUND_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUND")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LUND_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUND")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_LUDP_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUDP")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_LUUZ_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LUUZ")).Left);
                    // The left of LICPD is reused as the shared left edge for the first-column
                    // labels and for many later items in the other folders. Moving LICPD in the
                    // form definition therefore moves all of them.
                    this.callaza_i_htResize.Add("CALLAZA_LICPD_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LICPD")).Left);
                    // Row tops of the combo grid. Each combo takes the top of the label in its
                    // row, so labels and combos stay aligned in all three columns.
                    this.callaza_i_htResize.Add("CALLAZA_LICPD_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LICPD")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LKS_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKS")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LSS_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSS")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LPOZ_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPOZ")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LKBPD_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LKBPD")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LACPD_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LACPD")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LIBPD_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIBPD")).Top);
                    // The LBP24 row holds only the 24- and 30-suffixed combos. No plain combo uses
                    // this row.
                    this.callaza_i_htResize.Add("CALLAZA_LBP24_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LBP24")).Top);

                    // One row: the LAVI label and the three edits EAVI1, EAVI2 and EAVI all use
                    // the label's top, but each keeps its own left.
                    this.callaza_i_htResize.Add("CALLAZA_LAVI_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LAVI")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LAVI_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LAVI")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_EAVI1_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAVI1")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_EAVI2_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAVI2")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_EAVI_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EAVI")).Left);
                    // The ZDS label and edit share the label's top and keep their own lefts.
                    this.callaza_i_htResize.Add("CALLAZA_LZDS_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZDS")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LZDS_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZDS")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_EZDS_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZDS")).Left);
                    // Import-folder row, built like the output row. The button is right-anchored
                    // and the width and left of CALLAZA_EIMPDP are derived, so only the top of the
                    // edit is stored.
                    this.callaza_i_htResize.Add("CALLAZA_LIMPDP_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIMPDP")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LIMPDP_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIMPDP")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_LIMPDP_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LIMPDP")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_EIMPDP_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EIMPDP")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_BIMPDP_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BIMPDP")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_BIMPDP_L", this.CALLAZA_p_SboForm.ClientWidth - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BIMPDP")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_BIMPDP_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BIMPDP")).Width);
                    // The FPPAC label, the N item and the edit keep their own fixed tops and
                    // lefts.
                    this.callaza_i_htResize.Add("CALLAZA_LFPPAC_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LFPPAC")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LFPPAC_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LFPPAC")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_NFPPAC_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_NFPPAC")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_NFPPAC_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_NFPPAC")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_EFPPAC_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EFPPAC")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_EFPPAC_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EFPPAC")).Left);
                    // The PPDPM label width is stored. The combo's top is taken from the label, so
                    // only the combo's left is recorded.
                    this.callaza_i_htResize.Add("CALLAZA_LPPDPM_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPPDPM")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LPPDPM_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPPDPM")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_CPPDPM_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPPDPM")).Left);
                    // The top of HPPDZP is shared by LZPSUM, EZPSUM and HOPZPP, which form one row
                    // with their own lefts and widths.
                    this.callaza_i_htResize.Add("CALLAZA_HPPDZP_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDZP")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_HPPDZP_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDZP")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_LZPSUM_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZPSUM")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_LZPSUM_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LZPSUM")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_EZPSUM_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZPSUM")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_EZPSUM_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EZPSUM")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_HOPZPP_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HOPZPP")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_HOPZPP_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HOPZPP")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_HPPDTP_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDTP")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_HPPDTP_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDTP")).Width);
                    // The top of HPPDTA is shared by HTAS and HTAKOP on the same row.
                    this.callaza_i_htResize.Add("CALLAZA_HPPDTA_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDTA")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_HPPDTA_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDTA")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_HTAS_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HTAS")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_HTAS_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HTAS")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_HTAKOP_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HTAKOP")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_HTAKOP_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HTAKOP")).Width);
                    // TPODP keeps its own top, left and width. The label takes the shared LICPD
                    // left.
                    this.callaza_i_htResize.Add("CALLAZA_LPODP_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPODP")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LPODP_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPODP")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_TPODP_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPODP")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_TPODP_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPODP")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_TPODP_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_TPODP")).Left);

                    // The CDPA label and combo share the label's top. The combo keeps its own left
                    // and width.
                    this.callaza_i_htResize.Add("CALLAZA_LCDPA_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDPA")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LCDPA_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LCDPA")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_CCDPA_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CCDPA")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_CCDPA_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CCDPA")).Width);

                    // The PPDVF label and combo form a row, laid out like the CDPA row.
                    this.callaza_i_htResize.Add("CALLAZA_LPPDVF_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPPDVF")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LPPDVF_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPPDVF")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_CPPDVF_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPPDVF")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_CPPDVF_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPPDVF")).Width);

                    // The PRJD label and combo form a row, laid out like the CDPA row.
                    this.callaza_i_htResize.Add("CALLAZA_LPRJD_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPRJD")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LPRJD_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LPRJD")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_CPRJD_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPRJD")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_CPRJD_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPRJD")).Width);

                    // HPNAK, HZPPD and HPPDS each sit on their own row at the shared LICPD left.
                    this.callaza_i_htResize.Add("CALLAZA_HPNAK_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPNAK")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_HPNAK_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPNAK")).Width);

                    this.callaza_i_htResize.Add("CALLAZA_HZPPD_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HZPPD")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_HZPPD_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HZPPD")).Width);

                    this.callaza_i_htResize.Add("CALLAZA_HPPDS_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDS")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_HPPDS_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_HPPDS")).Width);

                    // Log-folder row, anchored to the bottom like the output row. The left and
                    // width of CALLAZA_ELOUT are derived in the apply phase.
                    this.callaza_i_htResize.Add("CALLAZA_LLOUT_T", this.CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOUT")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LLOUT_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOUT")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_LLOUT_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOUT")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_ELOUT_T", this.CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELOUT")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_BLOUT_T", this.CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOUT")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_BLOUT_L", this.CALLAZA_p_SboForm.ClientWidth - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOUT")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_BLOUT_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOUT")).Width);

                    // Logo row, anchored to the bottom and right the same way. The left and width
                    // of CALLAZA_ELOGO are derived.
                    this.callaza_i_htResize.Add("CALLAZA_LLOGO_T", this.CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOGO")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LLOGO_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOGO")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_LLOGO_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LLOGO")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_ELOGO_T", this.CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ELOGO")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_BLOGO_T", this.CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOGO")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_BLOGO_L", this.CALLAZA_p_SboForm.ClientWidth - ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOGO")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_BLOGO_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_BLOGO")).Width);

                    // The NZXML label and edit share the label's top. The edit keeps its own left
                    // and width.
                    this.callaza_i_htResize.Add("CALLAZA_LNZXML_T", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LNZXML")).Top);
                    this.callaza_i_htResize.Add("CALLAZA_LNZXML_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LNZXML")).Width);
                    this.callaza_i_htResize.Add("CALLAZA_ENZXML_L", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ENZXML")).Left);
                    this.callaza_i_htResize.Add("CALLAZA_ENZXML_W", ((SAPbouiCOM.Item)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ENZXML")).Width);
                    // Set only after every key has been added, so the apply branch never runs on a
                    // partly filled table.
                    this.callaza_i_bResize = true;
                }
            }
            catch { }

            // Runs on every resize, whichever phase ran and even if that phase threw.
            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Chytí sa udalosť pred vykonaním/spustením metódy "CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE"
        /// </summary>
        /// <param name="pVal">Dáta o udalosti</param>
        /// <param name="BubbleEvent">Nastaviť sa na true ak sa má vykonať funkcia "CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE", false ak sa nemá vykonať</param>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Copies the value picked in a ChooseFromList into the user data source behind the
            // edit. The first selected row (index 0) supplies the column that fits the list:
            // AcctCode for the two account edits, GroupName for CALLAZA_EFSO and PayMethCod for
            // CALLAZA_EFPM. If the value differs from the old one, the item is flagged and the
            // form enters update mode. Picking the same value leaves the mode unchanged.
            try
            {
                // The as cast yields null when pVal is not a ChooseFromList event. The next member
                // access then throws, and the outer catch skips straight to the base call.
                SAPbouiCOM.IChooseFromListEvent _cflEvt = pVal as SAPbouiCOM.IChooseFromListEvent;
                string sCFL_ID = _cflEvt.ChooseFromListUID;
                SAPbouiCOM.ChooseFromList oCFL = this.CALLAZA_p_SboForm.ChooseFromLists.Item(sCFL_ID);
                SAPbouiCOM.DataTable oDataTable = _cflEvt.SelectedObjects;
                // A null table means no row was chosen, so nothing is written.
                if (oDataTable != null)
                {
                    try
                    {
                        string callaza_l_sItemUID = pVal.ItemUID;
                        string callaza_l_sDataSourceName = "";
                        string callaza_l_sCurrentField = "";
                        string callaza_l_sValue = "";

                        // The data source names do not follow the edit UIDs exactly; for example,
                        // CALLAZA_EFPPAC writes S_CALLAZA_FPPA. A new edit needs its own case
                        // here.
                        switch (callaza_l_sItemUID)
                        {
                            case "CALLAZA_EFPPAC":
                                callaza_l_sDataSourceName = "S_CALLAZA_FPPA";
                                callaza_l_sValue = oDataTable.GetValue("AcctCode", 0).ToString();
                                break;
                            case "CALLAZA_EFOPAC":
                                callaza_l_sDataSourceName = "S_CALLAZA_FOPA";
                                callaza_l_sValue = oDataTable.GetValue("AcctCode", 0).ToString();
                                break;
                            case "CALLAZA_EFSO":
                                callaza_l_sDataSourceName = "S_CALLAZA_FSO";
                                callaza_l_sValue = oDataTable.GetValue("GroupName", 0).ToString();
                                break;
                            case "CALLAZA_EFPM":
                                callaza_l_sDataSourceName = "S_CALLAZA_FPM";
                                callaza_l_sValue = oDataTable.GetValue("PayMethCod", 0).ToString();
                                break;
                            // Any other UID leaves the name empty, so nothing is written.
                            default:
                                callaza_l_sDataSourceName = "";
                                break;
                        }
                        if (callaza_l_sDataSourceName != "")
                        {
                            // The old value is read before it is overwritten, so the comparison
                            // below tells a real change from picking the same value again.
                            callaza_l_sCurrentField = this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item(callaza_l_sDataSourceName).ValueEx;
                            this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item(callaza_l_sDataSourceName).ValueEx = callaza_l_sValue;
                            if (callaza_l_sValue != callaza_l_sCurrentField)
                            {
                                // Flags the item and enters update mode.
                                // CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE saves on item "1" only
                                // in that mode.
                                this.CALLAZA_p_Items[callaza_l_sItemUID].CALLAZA_p_ValueChanged = true;
                                base.CALLAZA_m_ModeUpdate();
                            }
                        }
                    }
                    catch (System.Exception errMsg)
                    {
                        // An error while writing the picked value is caught here, so the base
                        // handler below still runs.
                        string exc = errMsg.Message;
                    }
                }
            }
            catch { }
            // The base handler runs whether or not a value was written.
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Chytí sa udalosť pred vykonaním/spustením metódy "CALLAZA_m_COMBO_SELECT_BeforeActionFALSE"
        /// </summary>
        /// <param name="pVal">Dáta o udalosti</param>
        /// <param name="BubbleEvent">Nastaviť sa na true ak sa má vykonať funkcia "CALLAZA_m_COMBO_SELECT_BeforeActionFALSE", false ak sa nemá vykonať</param>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Only a real change, reported by pVal.ItemChanged, flags the selected combo.
            // Selecting the current value again leaves the flag untouched.
            try
            {
                if (pVal.ItemChanged)
                {
                    this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                }
            }
            catch { }
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Chytí sa udalosť pred vykonaním/spustením metódy "CALLAZA_m_VALIDATE_BeforeActionFALSE"
        /// </summary>
        /// <param name="pVal">Dáta o udalosti</param>
        /// <param name="BubbleEvent">Nastaviť sa na true ak sa má vykonať funkcia "CALLAZA_m_VALIDATE_BeforeActionFALSE", false ak sa nemá vykonať</param>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Same rule as the combo handler: an edit is flagged only when pVal.ItemChanged is set
            // after validation.
            try
            {
                if (pVal.ItemChanged)
                {
                    this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                }
            }
            catch { }
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Chytí sa udalosť pred vykonaním/spustením metódy "CALLAZA_m_VALIDATE_BeforeActionTRUE"
        /// </summary>
        /// <param name="pVal">Dáta o udalosti</param>
        /// <param name="BubbleEvent">Nastaviť sa na true ak sa má vykonať funkcia "CALLAZA_m_VALIDATE_BeforeActionTRUE", false ak sa nemá vykonať</param>
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Starts as true so unrelated items pass. Any case below can veto the change by
            // setting it to false, which also skips the base handler at the end.
            BubbleEvent = true;
            try
            {
                // The item is flagged even when a case below later vetoes its value.
                if (pVal.ItemChanged)
                {
                    this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                }
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_ESQLP":
                        // callaza_i_bLoad stays true until CALLAZA_m_LoadForm finishes, so the
                        // values written while loading are never checked. After loading, an empty
                        // CALLAZA_ESQLP is refused and message _01 is shown.
                        if (!this.callaza_i_bLoad && this.CALLAZA_p_Items["CALLAZA_ESQLP"].CALLAZA_p_ValueConverted == "")
                        {

                            BubbleEvent = false;
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_01");
                            this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    // Same rule for CALLAZA_ESAPP: it may not be left empty after loading, and
                    // message _01 is shown.
                    case "CALLAZA_ESAPP":
                        if (!this.callaza_i_bLoad && this.CALLAZA_p_Items["CALLAZA_ESAPP"].CALLAZA_p_ValueConverted == "")
                        {
                            BubbleEvent = false;
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_01");
                            this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    case "CALLAZA_ESQLP1":
                        // The confirmation must equal the value already in CALLAZA_ESQLP. For
                        // example, x1 against x2 is refused with message _02. Equality is checked
                        // again at save time in CALLAZA_m_ValidateNastavenie.
                        if (!this.callaza_i_bLoad && this.CALLAZA_p_Items["CALLAZA_ESQLP1"].CALLAZA_p_ValueConverted != this.CALLAZA_p_Items["CALLAZA_ESQLP"].CALLAZA_p_ValueConverted)
                        {
                            BubbleEvent = false;
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_02");
                            this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    // Same confirmation rule for the CALLAZA_ESAPP pair, also with message _02.
                    case "CALLAZA_ESAPP1":
                        if (!this.callaza_i_bLoad && this.CALLAZA_p_Items["CALLAZA_ESAPP1"].CALLAZA_p_ValueConverted != this.CALLAZA_p_Items["CALLAZA_ESAPP"].CALLAZA_p_ValueConverted)
                        {
                            BubbleEvent = false;
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_02");
                            this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    case "CALLAZA_ENZXML":
                        // Checked only for a change made by the user after loading. When the check
                        // refuses the value, message _03 is shown and the event is stopped.
                        if (!this.callaza_i_bLoad && pVal.ItemChanged)
                        {
                            if (this.CALLAZA_p_Items["CALLAZA_ENZXML"].CALLAZA_p_ValueConverted.Replace("&", "").Replace("<", "").Replace(">", "").Replace("'", "").Replace("\"", "").Trim() != "")
                            {
                                BubbleEvent = false;
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_03");
                                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch { }
            // The base validate handler runs only when no case vetoed the change.
            if (BubbleEvent)
            {
                base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }
        /// <summary>
        /// Chytí sa udalosť pred vykonaním/spustením metódy "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE"
        /// </summary> 
        /// <param name="pVal">Dáta o udalosti</param>
        /// <param name="BubbleEvent">Nastaviť sa na true ak sa má vykonať funkcia "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE", false ak sa nemá vykonať</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Pressing item "1" while the form is in update mode triggers the save. Its result
            // becomes BubbleEvent, so a failed or rejected save cancels the press and skips the
            // base handler. In the other modes the press goes straight to the base handler.
            BubbleEvent = true;
            try
            {
                string callaza_l_sItemUID = pVal.ItemUID;
                if (callaza_l_sItemUID == "1" && pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                {
                    BubbleEvent = this.CALLAZA_m_AktualizujNastavenie();
                }
            }
            catch { }
            // The base handler is reached only when the save succeeded or no save was attempted.
            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }
        /// <summary>
        /// Chytí sa udalosť pred vykonaním/spustením metódy "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE"
        /// </summary>        
        /// <param name="pVal">Dáta o udalosti</param>
        /// <param name="BubbleEvent">Nastaviť sa na true ak sa má vykonať funkcia "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE", false ak sa nemá vykonať</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // Items whose UID starts with CALLAZA_H are flagged on every press, without
                // checking pVal.ItemChanged. Any other item is flagged only when pVal.ItemChanged
                // is set.
                if (pVal.ItemUID.StartsWith("CALLAZA_H") || pVal.ItemChanged)
                {
                    this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                }
                // Folder items switch the form's PaneLevel: CALLAZA_FPLPR 1, CALLAZA_FPOKL 2,
                // CALLAZA_FIMPD 3, CALLAZA_FHOTP 4, CALLAZA_FZAP 5, CALLAZA_FPREC 6, and
                // CALLAZA_FFAKT 8.
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_FPLPR":
                        this.CALLAZA_p_SboForm.PaneLevel = 1;
                        break;
                    case "CALLAZA_FPOKL":
                        this.CALLAZA_p_SboForm.PaneLevel = 2;
                        break;
                    case "CALLAZA_FIMPD":
                        this.CALLAZA_p_SboForm.PaneLevel = 3;
                        break;
                    case "CALLAZA_FHOTP":
                        this.CALLAZA_p_SboForm.PaneLevel = 4;
                        break;
                    case "CALLAZA_FZAP":
                        this.CALLAZA_p_SboForm.PaneLevel = 5;
                        break;
                    case "CALLAZA_FPREC":
                        this.CALLAZA_p_SboForm.PaneLevel = 6;
                        break;
                    case "CALLAZA_FFAKT":
                        this.CALLAZA_p_SboForm.PaneLevel = 8;
                        break;
                    // Registers this form as the add-on's current form before the folder dialog
                    // thread starts. The thread writes the chosen path into CALLAZA_EIMPDP.
                    case "CALLAZA_BIMPDP":
                        this.CALLAZA_p_AddOn.CALLAZA_p_CurrentForm = this;
                        this.CALLAZA_m_GetFolder();
                        break;
                    // Both buttons share one thread routine. The pressed UID is stored first,
                    // because the thread derives the label and the target edit from it.
                    case "CALLAZA_BOUT":
                    case "CALLAZA_BLOUT":
                        this.callaza_i_sItemUID = pVal.ItemUID;
                        this.CALLAZA_m_SetFolder();
                        break;
                    // Re-evaluates the enabled state and value of CALLAZA_HTAKOP from the new
                    // CALLAZA_HTAS value.
                    case "CALLAZA_HTAS":
                        this.CALLAZA_m_HandleItem(pVal.ItemUID);
                        break;
                    // Hands over the UID the same way as the folder buttons, but opens a file
                    // dialog limited to the extensions in _sFilterExtension.
                    case "CALLAZA_BLOGO":
                        this.callaza_i_sItemUID = pVal.ItemUID;
                        this.CALLAZA_m_SetFile();
                        break;
                }
            }
            catch { }
            // The picker threads started above return at once, so the base handler runs while a
            // dialog may still be open.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Chytí sa udalosť pred vykonaním/spustením metódy "CALLAZA_m_FORM_CLOSE_BeforeActionTRUE"
        /// </summary>
        /// <param name="pVal">Dáta o udalosti</param>
        /// <param name="BubbleEvent">Nastaviť sa na true ak sa má vykonať funkcia "CALLAZA_m_FORM_CLOSE_BeforeActionTRUE", false ak sa nemá vykonať</param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // While a picker thread has callaza_i_bThread set, closing is refused. The form stays
            // alive until the dialog returns and the thread has written its result.
            BubbleEvent = true;
            try
            {
                if (this.callaza_i_bThread)
                {
                    BubbleEvent = false;
                }
            }
            catch { }
            if (BubbleEvent)
            {
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }
        /// <summary>
        /// Chytí sa udalosť pred vykonaním/spustením metódy "CALLAZA_m_FORM_CLOSE_BeforeActionFALSE"
        /// </summary> 
        /// <param name="pVal">Dáta o udalosti</param>
        /// <param name="BubbleEvent">Nastaviť sa na true ak sa má vykonať funkcia "CALLAZA_m_FORM_CLOSE_BeforeActionFALSE", false ak sa nemá vykonať</param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // When CALLAZA_p_RecordOnlyEstablished is set, the WELRILIO_BNAS row under the
                // current primary key is deleted as the form closes. CALLAZA_m_LoadForm creates
                // rows with CALLAZA_m_RecordEstablish when the settings query returns none.
                if (base.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
                {
                    base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                }
            }
            catch { }
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Kliknutie
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Fills a combo's valid values the first time it is clicked, not at load, then marks
            // it in callaza_i_htItemComboLoad so later clicks skip the query. UIDs missing from
            // that table fall through untouched.
            try
            {
                // The Hashtable is untyped, so the stored flag is read back through ToString and
                // Convert.ToBoolean.
                if (this.callaza_i_htItemComboLoad.ContainsKey(pVal.ItemUID) && !Convert.ToBoolean(this.callaza_i_htItemComboLoad[pVal.ItemUID].ToString()))
                {
                    switch (pVal.ItemUID)
                    {
                        // Document-field combos. With the flag false they get
                        // callaza_i_sSelectDocFieldName; the char cases below get the C query.
                        case "CALLAZA_CICPD":
                        case "CALLAZA_CKS":
                        case "CALLAZA_CSS":
                            this.CALLAZA_m_IsValidDocField((SAPbouiCOM.ComboBox)this.CALLAZA_p_SboForm.Items.Item(pVal.ItemUID).Specific, false);
                            // The flag is set only after filling succeeded. If filling throws, the
                            // flag stays false and the next click tries again.
                            this.callaza_i_htItemComboLoad[pVal.ItemUID] = true;
                            break;
                        case "CALLAZA_CPOZ":
                        case "CALLAZA_CKBPD":
                        case "CALLAZA_CACPD":
                        case "CALLAZA_CIBPD":
                        case "CALLAZA_CCDPA":
                            this.CALLAZA_m_IsValidDocField((SAPbouiCOM.ComboBox)this.CALLAZA_p_SboForm.Items.Item(pVal.ItemUID).Specific, true);
                            this.callaza_i_htItemComboLoad[pVal.ItemUID] = true;
                            break;

                        // JDT1-field combos without the char flag.
                        case "CALLAZA_CKS30":
                        case "CALLAZA_CSS30":
                            this.CALLAZA_m_IsValidJDT1Field((SAPbouiCOM.ComboBox)this.CALLAZA_p_SboForm.Items.Item(pVal.ItemUID).Specific, false);
                            this.callaza_i_htItemComboLoad[pVal.ItemUID] = true;
                            break;
                        // JDT1-field combos with the char flag, including the CBP30 combo of the
                        // LBP24 row.
                        case "CALLAZA_CPOZ30":
                        case "CALLAZA_CKB30":
                        case "CALLAZA_CAC30":
                        case "CALLAZA_CIB30":
                        case "CALLAZA_CBP30":
                            this.CALLAZA_m_IsValidJDT1Field((SAPbouiCOM.ComboBox)this.CALLAZA_p_SboForm.Items.Item(pVal.ItemUID).Specific, true);
                            this.callaza_i_htItemComboLoad[pVal.ItemUID] = true;
                            break;

                        // Payment-field combos without the char flag.
                        case "CALLAZA_CKS24":
                        case "CALLAZA_CSS24":
                            this.CALLAZA_m_IsValidPaymentField((SAPbouiCOM.ComboBox)this.CALLAZA_p_SboForm.Items.Item(pVal.ItemUID).Specific, false);
                            this.callaza_i_htItemComboLoad[pVal.ItemUID] = true;
                            break;
                        // Payment-field combos with the char flag, including the CBP24 combo of
                        // the LBP24 row.
                        case "CALLAZA_CPOZ24":
                        case "CALLAZA_CKB24":
                        case "CALLAZA_CAC24":
                        case "CALLAZA_CIB24":
                        case "CALLAZA_CBP24":
                            this.CALLAZA_m_IsValidPaymentField((SAPbouiCOM.ComboBox)this.CALLAZA_p_SboForm.Items.Item(pVal.ItemUID).Specific, true);
                            this.callaza_i_htItemComboLoad[pVal.ItemUID] = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Exceptions propagate to the caller, and the base click handler below is not
                // reached for that click.
                throw exc;
            }
            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion ************************************************** PRIVATE CALLAZA_Form ********************************************************

        #region ************************************************** PRIVATE CALLAZA_FDNAS ********************************************************
        /// <summary>
        /// Inicializuje obsah formulára
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // Runs once, from the load event, in this order: toolbar icons off, read the settings,
            // create a row if none exists, set up each permitted module's folder and combos, focus
            // the first permitted folder, decrypt the stored passwords, snapshot CALLAZA_TPODP,
            // then OK mode. callaza_i_bLoad is cleared last, so the validation handler stays
            // silent while these values are written.
            try
            {
                // One variable records whether any module folder was shown, which decides R0's
                // visibility. The other holds the folder to focus: the first permitted one in the
                // order PLPR, IMPD, HOTP, ZAP, PREC, FAKTOR.
                bool callaza_l_bEnableFolders = false;
                string callaza_l_sFocusedFolder = "";
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                //1)
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectNastavenia);

                //2)
                if (base.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount == 0)
                {
                    // When the query returns no rows, a new row is established and its key is
                    // written to the primary key item, so a later save updates that row. On error
                    // only a message is shown, and loading continues without a key.
                    string callaza_l_sPrimaryKey = "";
                    CALLAZA.Base.Record.CALLAZA_RecordResult recordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out callaza_l_sPrimaryKey);
                    if (!recordResult.CALLAZA_p_IsError)
                    {
                        base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted = callaza_l_sPrimaryKey;
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                }
                else
                {
                    // Len refresh items na správne hodnoty
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
                }

                //3)
                if (this.CALLAZA_p_SboForm.Selected == false) this.CALLAZA_p_SboForm.Select();
                // Besides showing the folder, this fills CALLAZA_CPPDPM from query 8 and two
                // combos from @WELRILIO_BVV. It then applies the CALLAZA_HTAS rule once, so
                // CALLAZA_HTAKOP starts in the state that matches the loaded value.
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PLPR", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                {
                    this.CALLAZA_p_Items["CALLAZA_FPLPR"].CALLAZA_p_SboItem.Visible = true;
                    callaza_l_bEnableFolders = true;
                    // The ?: keeps the first folder found, so later permitted modules do not
                    // override the focus.
                    callaza_l_sFocusedFolder = callaza_l_sFocusedFolder == "" ? "CALLAZA_FPLPR" : callaza_l_sFocusedFolder;
                    base.CALLAZA_m_SetItemValidValuesDB((SAPbouiCOM.ComboBox)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPPDPM").Specific, this._sSelectVV_PM, false);
                    SAPbouiCOM.ComboBox callaza_l_sboComboBox;
                    callaza_l_sboComboBox = (SAPbouiCOM.ComboBox)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPPDVF").Specific;
                    // The valid values of CALLAZA_CPPDVF and CALLAZA_CPRJD come from the
                    // @WELRILIO_BVV rows whose U_CALLAZA_FORM and U_CALLAZA_ITEM match this form
                    // and combo. New options are added as rows there, not in code.
                    base.CALLAZA_m_SetItemValidValuesDB(callaza_l_sboComboBox, "SELECT U_CALLAZA_VAL AS \"Kod\",U_CALLAZA_DSK AS \"Popis\" FROM \"@WELRILIO_BVV\" WHERE U_CALLAZA_FORM='CALLAZA_FDNAS' AND U_CALLAZA_ITEM='CALLAZA_CPPDVF' ORDER BY U_WELRILIO_VV", false);
                    // Each entry shows both its code and its description.
                    callaza_l_sboComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                    callaza_l_sboComboBox = (SAPbouiCOM.ComboBox)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_CPRJD").Specific;
                    base.CALLAZA_m_SetItemValidValuesDB(callaza_l_sboComboBox, "SELECT U_CALLAZA_VAL AS \"Kod\",U_CALLAZA_DSK AS \"Popis\" FROM \"@WELRILIO_BVV\" WHERE U_CALLAZA_FORM='CALLAZA_FDNAS' AND U_CALLAZA_ITEM='CALLAZA_CPRJD' ORDER BY U_WELRILIO_VV", false);
                    callaza_l_sboComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                    this.CALLAZA_m_HandleItem("CALLAZA_HTAS");
                }
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("IMPD", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                {
                    this.CALLAZA_p_Items["CALLAZA_FIMPD"].CALLAZA_p_SboItem.Visible = true;
                    callaza_l_bEnableFolders = true;
                    callaza_l_sFocusedFolder = callaza_l_sFocusedFolder == "" ? "CALLAZA_FIMPD" : callaza_l_sFocusedFolder;
                }
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("HOTP", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                {
                    this.CALLAZA_p_Items["CALLAZA_FHOTP"].CALLAZA_p_SboItem.Visible = true;
                    callaza_l_bEnableFolders = true;
                    callaza_l_sFocusedFolder = callaza_l_sFocusedFolder == "" ? "CALLAZA_FHOTP" : callaza_l_sFocusedFolder;
                }
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("ZAP", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                {
                    this.CALLAZA_p_Items["CALLAZA_FZAP"].CALLAZA_p_SboItem.Visible = true;
                    callaza_l_bEnableFolders = true;
                    callaza_l_sFocusedFolder = callaza_l_sFocusedFolder == "" ? "CALLAZA_FZAP" : callaza_l_sFocusedFolder;
                    // Lists the files in the add-on's report directory that end with the report
                    // extension. Directory.GetFiles throws when that directory does not exist,
                    // which ends the whole load through the rethrow at the end of this method.
                    string[] files = System.IO.Directory.GetFiles(this.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath, "*" + this.CALLAZA_p_AddOn.CALLAZA_p_RptExtension);
                    // With no report files both combos are left without valid values.
                    if(files.Length != 0)
                    {
                        SAPbouiCOM.ComboBox sboComboBox;
                        sboComboBox = this.CALLAZA_p_Items["CALLAZA_CRPTZ1"].CALLAZA_p_SboComboBox;
                        sboComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                        string fileName;
                        foreach (string file in files)
                        {
                            // The display name strips the directory path and the extension. For
                            // example, folder X\ and extension .rpt turn X\Zoznam.rpt into Zoznam.
                            // String.Replace removes every occurrence, not only the leading path
                            // and the ending.
                            fileName = file.Replace(this.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath, "").Replace(this.CALLAZA_p_AddOn.CALLAZA_p_RptExtension, "");
                            sboComboBox.ValidValues.Add(fileName, fileName);
                        }
                        // The second combo gets the same list, with the stripped name used as both
                        // value and description.
                        sboComboBox = this.CALLAZA_p_Items["CALLAZA_CRPTZ2"].CALLAZA_p_SboComboBox;
                        sboComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                        foreach (string file in files)
                        {
                            fileName = file.Replace(this.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath, "").Replace(this.CALLAZA_p_AddOn.CALLAZA_p_RptExtension, "");
                            sboComboBox.ValidValues.Add(fileName, fileName);
                        }
                    }
                }
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREC", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                {
                    this.CALLAZA_p_Items["CALLAZA_FPREC"].CALLAZA_p_SboItem.Visible = true;
                    callaza_l_bEnableFolders = true;
                    callaza_l_sFocusedFolder = callaza_l_sFocusedFolder == "" ? "CALLAZA_FPREC" : callaza_l_sFocusedFolder;
                }
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("FAKTOR", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                {
                    this.CALLAZA_p_Items["CALLAZA_FFAKT"].CALLAZA_p_SboItem.Visible = true;
                    callaza_l_bEnableFolders = true;
                    callaza_l_sFocusedFolder = callaza_l_sFocusedFolder == "" ? "CALLAZA_FFAKT" : callaza_l_sFocusedFolder;
                    // Binds ChooseFromLists to the four edits handled in
                    // CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE. The first two filter on
                    // Postable = Y, the third on GroupType = C, and the payment-method list only
                    // requires PayMethCod to be not null. These lists are created only when this
                    // module is permitted.
                    this.callaza_i_sboCFL_FPPAC = base.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EFPPAC", "CALLAZA_CFL_FPPAC", "1", "AcctCode", SAPbouiCOM.BoConditionOperation.co_EQUAL, "Postable", "Y");
                    this.callaza_i_sboCFL_FOPAC = base.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EFOPAC", "CALLAZA_CFL_FOPAC", "1", "AcctCode", SAPbouiCOM.BoConditionOperation.co_EQUAL, "Postable", "Y");
                    this.callaza_i_sboCFL_FSO = base.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EFSO", "CALLAZA_CFL_FSO", "10", "GroupName", SAPbouiCOM.BoConditionOperation.co_EQUAL, "GroupType", "C");
                    this.callaza_i_sboCFL_FPM = base.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EFPM", "CALLAZA_CFL_FPM", "147", "PayMethCod", SAPbouiCOM.BoConditionOperation.co_NOT_NULL, "");
                }
                // R0 is shown only if at least one module folder was made visible.
                this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R0").Visible = callaza_l_bEnableFolders;
                if (callaza_l_sFocusedFolder != "")
                {
                    // Clicks the chosen folder item, so the form opens on that folder.
                    this.CALLAZA_p_Items[callaza_l_sFocusedFolder].CALLAZA_p_SboItem.Click(SAPbouiCOM.BoCellClickType.ct_Regular);
                }

                // The stored values of CALLAZA_ESQLP and CALLAZA_ESAPP are decrypted and also
                // copied into their confirmation items. The pairs then match, so the save-time
                // equality checks pass until the user edits one of them.
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("HOTP", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                {
                    string callaza_l_sValue = this.CALLAZA_p_Items["CALLAZA_ESQLP"].CALLAZA_p_ValueConverted;
                    callaza_l_sValue = this.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", callaza_l_sValue);
                    this.CALLAZA_p_Items["CALLAZA_ESQLP"].CALLAZA_p_ValueConverted = callaza_l_sValue;
                    this.CALLAZA_p_Items["CALLAZA_ESQLP1"].CALLAZA_p_ValueConverted = callaza_l_sValue;
                    callaza_l_sValue = this.CALLAZA_p_Items["CALLAZA_ESAPP"].CALLAZA_p_ValueConverted;
                    callaza_l_sValue = this.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", callaza_l_sValue);
                    this.CALLAZA_p_Items["CALLAZA_ESAPP"].CALLAZA_p_ValueConverted = callaza_l_sValue;
                    this.CALLAZA_p_Items["CALLAZA_ESAPP1"].CALLAZA_p_ValueConverted = callaza_l_sValue;
                }

                // Taken after the refresh above, so the snapshot holds the value as loaded.
                this.callaza_i_sValueTPODP = this.CALLAZA_p_Items["CALLAZA_TPODP"].CALLAZA_p_Value;

                //4)
                base.CALLAZA_m_ModeOk();
                // Cleared only after every value above is written. Until then the validate handler
                // accepts everything.
                this.callaza_i_bLoad = false;
            }
            catch (Exception exc)
            {
                // Load errors reach the caller, so the base load handler after CALLAZA_m_LoadForm
                // is not run.
                throw exc;
            }
        }
        /// <summary>
        /// Aktualizuje nastavenie
        /// Zapíše/updatuje udaje o aktualnom nastaveni
        /// </summary>      
        private bool CALLAZA_m_AktualizujNastavenie()
        {
            // Returns true only when CALLAZA_m_RecordUpdate reports no error. A missing mandatory
            // item, a failed validation or an exception each returns false after a message is
            // shown; validation shows its own messages.
            bool callaza_l_return = false;
            try
            {
                string callaza_l_sError = "";
                // For example, CALLAZA_TPODP loaded as A and now B gets flagged changed. The
                // snapshot is then replaced with the current value.
                if (this.CALLAZA_p_Items["CALLAZA_TPODP"].CALLAZA_p_Value != this.callaza_i_sValueTPODP)
                {
                    this.CALLAZA_p_Items["CALLAZA_TPODP"].CALLAZA_p_ValueChanged = true;
                }
                this.callaza_i_sValueTPODP = this.CALLAZA_p_Items["CALLAZA_TPODP"].CALLAZA_p_Value;
                // Mandatory items are tested first. Their error text comes back through the out
                // parameter and is shown in the else branch.
                if (base.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sError))
                {
                    if (this.CALLAZA_m_ValidateNastavenie())
                    {
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("HOTP", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                        {
                            // AdditiveValues is cleared, then the two passwords are added in
                            // encrypted form for the U_WELRILIO_SQLP and U_WELRILIO_SAPP columns.
                            // The form items themselves still hold the decrypted text.
                            base.CALLAZA_p_AdditiveValues.Clear();
                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SQLP", this.callaza_i_sUserTableName, "U_WELRILIO_SQLP", this.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_EncryptDataG("A", this.CALLAZA_p_Items["CALLAZA_ESQLP"].CALLAZA_p_ValueConverted));
                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SAPP", this.callaza_i_sUserTableName, "U_WELRILIO_SAPP", this.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_EncryptDataG("A", this.CALLAZA_p_Items["CALLAZA_ESAPP"].CALLAZA_p_ValueConverted));
                        }
                        // Writes the changed items and the additive values to the row identified
                        // by the primary key item.
                        CALLAZA.Base.Record.CALLAZA_RecordResult recordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ValueConverted, base.CALLAZA_p_ItemsChanged, base.CALLAZA_p_AdditiveValues);
                        callaza_l_return = !recordResult.CALLAZA_p_IsError;
                        if (!callaza_l_return)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            // The reports and logs handling of the add-on is called only after a
                            // successful update, and only when CALLAZA_EOUT or CALLAZA_ELOUT,
                            // respectively, was flagged as changed.
                            if (this.CALLAZA_p_Items["CALLAZA_EOUT"].CALLAZA_p_ValueChanged)
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_m_HandleUserReports();
                            }
                            if (this.CALLAZA_p_Items["CALLAZA_ELOUT"].CALLAZA_p_ValueChanged)
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_m_HandleUserLogs();
                            }
                        }

                        // Refresh runs after success and failure alike and reloads the items from
                        // the table. The password items come back in stored form, so they are
                        // decrypted again below.
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("HOTP", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                        {
                            this.CALLAZA_p_Items["CALLAZA_ESQLP"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", this.CALLAZA_p_Items["CALLAZA_ESQLP"].CALLAZA_p_ValueConverted);
                            this.CALLAZA_p_Items["CALLAZA_ESAPP"].CALLAZA_p_ValueConverted = this.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", this.CALLAZA_p_Items["CALLAZA_ESAPP"].CALLAZA_p_ValueConverted);
                        }
                        // Add-on settings are reloaded after every save attempt that passed
                        // validation.
                        this.CALLAZA_p_Bussiness.m_GetAddOnSettings();
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sError, 1, "", "", "");
                }
            }
            catch (Exception exc)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(exc.Message, 1, "", "", "");
            }
            return callaza_l_return;
        }
        /// <summary>
        /// Validuje zadany mena a hesla
        /// </summary>
        /// <returns>bool</returns>
        private bool CALLAZA_m_ValidateNastavenie()
        {
            // Checks each permitted module separately and combines the results with AND. Within
            // the HOTP check, testing stops at the first failure, so at most one message is shown
            // per module. Exceptions are rethrown to CALLAZA_m_AktualizujNastavenie, which shows
            // them.
            bool callaza_l_return = true;
            try
            {
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PLPR", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                {
                    bool callaza_l_bOK = true;
                    // Zisti, ci su vyplnene
                    string callaza_l_sAVI1 = this.CALLAZA_p_Items["CALLAZA_EAVI1"].CALLAZA_p_ValueConverted;
                    string callaza_l_sAVI2 = this.CALLAZA_p_Items["CALLAZA_EAVI2"].CALLAZA_p_ValueConverted;
                    string callaza_l_sAVI = this.CALLAZA_p_Items["CALLAZA_EAVI"].CALLAZA_p_ValueConverted;
                    // The range check runs only when at least one bound is set, and an empty bound
                    // counts as 0. For example, 10 and 5 fail. 5 with an empty second value also
                    // fails, since 0 < 5, while an empty first value with 5 passes.
                    if (callaza_l_sAVI1 != "" || callaza_l_sAVI2 != "")
                    {
                        int callaza_l_iAVI1 = 0;
                        int callaza_l_iAVI2 = 0;
                        if (callaza_l_sAVI1 != "") callaza_l_iAVI1 = this.CALLAZA_m_ParseInt(callaza_l_sAVI1);
                        if (callaza_l_sAVI2 != "") callaza_l_iAVI2 = this.CALLAZA_m_ParseInt(callaza_l_sAVI2);
                        if (callaza_l_sAVI != "") this.CALLAZA_m_ParseInt(callaza_l_sAVI);    // len na validáciu celého čísla
                        // Equal bounds pass; only a second value below the first is refused, with
                        // message _07.
                        if (callaza_l_iAVI2 < callaza_l_iAVI1)
                        {                           
                            callaza_l_bOK = false;
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ValidateNastavenie_07");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }                        
                    }
                    callaza_l_return &= callaza_l_bOK;
                }
                if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("HOTP", CALLAZA_DEMO.CALLAZA_p_UseDemo))
                {
                    bool callaza_l_bOK = true;
                    // Zisti, ci su vyplnene
                    callaza_l_bOK &= this.CALLAZA_p_Items["CALLAZA_ESQLU"].CALLAZA_p_ValueConverted != "";
                    if (callaza_l_bOK)
                    {
                        // Zisti, ci sa rovnaju hesla
                        string callaza_l_sHesloPrve = this.CALLAZA_p_Items["CALLAZA_ESQLP"].CALLAZA_p_ValueConverted;
                        string callaza_l_sHesloDruhe = this.CALLAZA_p_Items["CALLAZA_ESQLP1"].CALLAZA_p_ValueConverted;
                        callaza_l_bOK &= callaza_l_sHesloDruhe.Length > 0;
                        if (callaza_l_bOK)
                        {
                            callaza_l_bOK &= callaza_l_sHesloDruhe == callaza_l_sHesloPrve;
                            if (!callaza_l_bOK)
                            {
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ValidateNastavenie_05");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ValidateNastavenie_03");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ValidateNastavenie_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                    // The second user and password pair is checked only when the first pair
                    // passed.
                    if (callaza_l_bOK)
                    {
                        callaza_l_bOK &= this.CALLAZA_p_Items["CALLAZA_ESAPU"].CALLAZA_p_ValueConverted != "";
                        if (callaza_l_bOK)
                        {
                            // Zisti, ci sa rovnaju hesla
                            string callaza_l_sHesloPrve = this.CALLAZA_p_Items["CALLAZA_ESAPP"].CALLAZA_p_ValueConverted;
                            string callaza_l_sHesloDruhe = this.CALLAZA_p_Items["CALLAZA_ESAPP1"].CALLAZA_p_ValueConverted;
                            callaza_l_bOK &= callaza_l_sHesloPrve.Length > 0;
                            if (callaza_l_bOK)
                            {
                                callaza_l_bOK &= callaza_l_sHesloDruhe == callaza_l_sHesloPrve;
                                if (!callaza_l_bOK)
                                {
                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ValidateNastavenie_06");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                }
                            }
                            else
                            {
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ValidateNastavenie_04");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ValidateNastavenie_02");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    if (!callaza_l_bOK)
                    {
                        // The form is updated after a failed check in this module.
                        this.CALLAZA_p_SboForm.Update();
                    }
                    callaza_l_return &= callaza_l_bOK;
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return callaza_l_return;
        }
        /// <summary>
        /// Windows Forms dialogs need a single-threaded apartment, so the dialog runs on a new STA
        /// thread. Start returns at once, and the press handler finishes while the dialog is open.
        /// </summary>
        private void CALLAZA_m_GetFolder()
        {
            try
            {
                System.Threading.Thread oThread = new System.Threading.Thread(new System.Threading.ThreadStart(CALLAZA_m_ThreadGetFolder));
                oThread.SetApartmentState(System.Threading.ApartmentState.STA);
                oThread.Start();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        private void CALLAZA_m_ThreadGetFolder()
        {
            try
            {
                // Set inside the new thread. Closing the form is refused from here until the
                // finally block clears the flag.
                this.callaza_i_bThread = true;
                // The message text becomes the dialog's description. It is written to the shared
                // callaza_i_sErrMsg field, which the validation code also uses.
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ThreadGetFolder_01");

                string callaza_l_sFolder = this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_m_FolderBrowserDialog(System.Environment.SpecialFolder.Desktop, this.callaza_i_sErrMsg);
                // An empty result means no folder was chosen. The item and the form mode are then
                // left as they were.
                if (callaza_l_sFolder != "")
                {
                    this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EIMPDP", callaza_l_sFolder);
                    // Enters update mode, so pressing item "1" will save the new path.
                    this.CALLAZA_m_ModeUpdate();
                }
                return;
            }
            catch (Exception exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadGetFolder :: " + exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                return;
            }
            finally
            {
                // Runs on success, on error and after the early returns, so the close block never
                // stays set.
                this.callaza_i_bThread = false;
            }
        }
        /// <summary>
        /// Uses the same STA-thread pattern as CALLAZA_m_GetFolder, for the output and log folder
        /// buttons.
        /// </summary>
        private void CALLAZA_m_SetFolder()
        {
            try
            {
                System.Threading.Thread oThread = new System.Threading.Thread(new System.Threading.ThreadStart(CALLAZA_m_ThreadSetFolder));
                oThread.SetApartmentState(System.Threading.ApartmentState.STA);
                oThread.Start();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        private void CALLAZA_m_ThreadSetFolder()
        {
            try
            {
                this.callaza_i_bThread = true;
                // The label and the edit are derived from the pressed button. CALLAZA_BOUT uses
                // the caption of CALLAZA_LOUT as dialog text and writes CALLAZA_EOUT;
                // CALLAZA_BLOUT uses CALLAZA_LLOUT and CALLAZA_ELOUT. A new button needs matching
                // L and E items.
                string callaza_l_sFolder = this.CALLAZA_p_AddOn.CALLAZA_m_FolderBrowserDialog(System.Environment.SpecialFolder.Desktop, this.CALLAZA_p_Items[this.callaza_i_sItemUID.Replace("CALLAZA_B", "CALLAZA_L")].CALLAZA_p_SboStaticText.Caption);
                // The value is written only when a folder was chosen.
                if (callaza_l_sFolder != "") this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, this.callaza_i_sItemUID.Replace("CALLAZA_B", "CALLAZA_E"), callaza_l_sFolder);
                return;
            }
            catch (Exception exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFolder :: " + exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                return;
            }
            finally
            {
                // Clears the close block in every outcome of the dialog.
                this.callaza_i_bThread = false;
            }
        }
        /// <summary>
        /// Uses the same STA-thread pattern, for the logo file button.
        /// </summary>
        private void CALLAZA_m_SetFile()
        {
            try
            {
                System.Threading.Thread oThread = new System.Threading.Thread(new System.Threading.ThreadStart(CALLAZA_m_ThreadSetFile));
                oThread.SetApartmentState(System.Threading.ApartmentState.STA);
                oThread.Start();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        private void CALLAZA_m_ThreadSetFile()
        {
            try
            {
                string callaza_l_sFile = "";
                this.callaza_i_bThread = true;
                // The filter table maps each extension to its description. For example, png
                // becomes the localized message text followed by .png.
                System.Collections.Hashtable filterDescriptions = new Hashtable();
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_01");
                foreach (string callaza_l_sfilterExtension in this._sFilterExtension)
                {
                    filterDescriptions.Add(callaza_l_sfilterExtension, (this.callaza_i_sErrMsg + "." + callaza_l_sfilterExtension));
                }
                callaza_l_sFile = this.CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog("", filterDescriptions);
                if (callaza_l_sFile != "")
                {
                    // CALLAZA_BLOGO maps to CALLAZA_ELOGO, which receives the full path of the
                    // chosen file.
                    this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, this.callaza_i_sItemUID.Replace("CALLAZA_B", "CALLAZA_E"), callaza_l_sFile);
                }
                return;
            }
            catch (Exception exc)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFile :: " + exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                return;
            }
            finally
            {
                // Clears the close block whatever the dialog returned.
                this.callaza_i_bThread = false;
            }
        }
        /// <summary>
        /// Fills the combo from one of three cached queries. With the char flag set, CALLAZA_CCDPA
        /// gets the LV query and every other combo the DocFieldNameC query; without the flag, the
        /// plain document query is used.
        /// </summary>
        private bool CALLAZA_m_IsValidDocField(SAPbouiCOM.ComboBox callaza_a_sboComboBox, bool a_bChar)
        {
            bool callaza_l_return = false;
            try
            {
               this.CALLAZA_m_SetItemValidValuesDB(callaza_a_sboComboBox, (a_bChar ? (callaza_a_sboComboBox.Item.UniqueID == "CALLAZA_CCDPA" ? this.callaza_i_sSelectDocFieldNameCfromLV : this.callaza_i_sSelectDocFieldNameC) : this.callaza_i_sSelectDocFieldName), true);
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return callaza_l_return;
        }
        /// <summary>
        /// Picks the JDT1 char query or the plain JDT1 query by the flag and fills the combo from
        /// it.
        /// </summary>
        private bool CALLAZA_m_IsValidJDT1Field(SAPbouiCOM.ComboBox callaza_a_sboComboBox, bool a_bChar)
        {
            bool callaza_l_return = false;
            try
            {
                this.CALLAZA_m_SetItemValidValuesDB(callaza_a_sboComboBox, (a_bChar ? this.callaza_i_sSelectJDT1FieldNameC : this.callaza_i_sSelectJDT1FieldName), true);
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return callaza_l_return;
        }
        /// <summary>
        /// Picks the payment char query or the plain payment query by the flag and fills the combo
        /// from it.
        /// </summary>
        private bool CALLAZA_m_IsValidPaymentField(SAPbouiCOM.ComboBox callaza_a_sboComboBox, bool a_bChar)
        {
            bool callaza_l_return = false;
            try
            {
                this.CALLAZA_m_SetItemValidValuesDB(callaza_a_sboComboBox, (a_bChar ? this.callaza_i_sSelectPaymentFieldNameC : this.callaza_i_sSelectPaymentFieldName), true);
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return callaza_l_return;
        }
        /// <summary>
        /// Handeluje stav poloziek
        /// </summary>
        /// <param name="callaza_a_sItemName">Nazov polozky</param>
        private void CALLAZA_m_HandleItem(string callaza_a_sItemName)
        {
            // Only CALLAZA_HTAS is handled; any other name does nothing. The value Y enables
            // CALLAZA_HTAKOP. Any other value, including empty, forces CALLAZA_HTAKOP to N and
            // disables it, so it can be set only while CALLAZA_HTAS is Y.
            try
            {
                if (callaza_a_sItemName == "CALLAZA_HTAS")
                {
                    string callaza_l_sValue = this.CALLAZA_p_Items[callaza_a_sItemName].CALLAZA_p_ValueConverted;
                    if (callaza_l_sValue == "Y")
                    {
                        this.CALLAZA_p_Items["CALLAZA_HTAKOP"].CALLAZA_p_SboItem.Enabled = true;
                    }
                    else
                    {
                        this.CALLAZA_p_Items["CALLAZA_HTAKOP"].CALLAZA_p_Value = "N";
                        this.CALLAZA_p_Items["CALLAZA_HTAKOP"].CALLAZA_p_SboItem.Enabled = false;                        
                    }
                }
            }
            catch (Exception exc)
            {
                // The message is prefixed with the form name and the method name before the
                // exception is thrown to the caller.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleItem:: " + exc.Message);
            }
        }
        #endregion ************************************************** PRIVATE CALLAZA_FDNAS ********************************************************
        #endregion
    }
}
