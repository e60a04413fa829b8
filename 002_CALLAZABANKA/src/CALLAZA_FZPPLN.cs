/*
 * Lists payment batches in a matrix filtered by values read from the parent CALLAZA_FVPPLN form,
 * and lets the user print a batch order report, print and e-mail payment advices, or cancel
 * (storno) a batch and optionally build a new batch from the cancelled lines. All SQL comes from
 * templates loaded once in the constructor by index. Each use fills the template's placeholders
 * through string Replace on a local copy. A click in Col0 stores the selected batch ID and row,
 * and every button handler reads that selection. Reports run on a background STA thread that reads
 * shared fields (report name, location, parameters, export file). Every starter waits until the
 * previous thread is no longer alive before overwriting those fields. Cancellation runs as one DI
 * company transaction. The follow-up batch is allocated by a stored procedure, filled in a second
 * transaction, and then turned into a draft.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.Matrix;
using CALLAZA.Base.StoredProcs;
using SAPbobsCOM;
using SAPbouiCOM;
using Application = SAPbouiCOM.Application;
using BoMessageTime = SAPbouiCOM.BoMessageTime;
using BoStatusBarMessageType = SAPbouiCOM.BoStatusBarMessageType;
using DataTable = System.Data.DataTable;
using Item = SAPbouiCOM.Item;
using Thread = System.Threading.Thread;
using ThreadStart = System.Threading.ThreadStart;
using ApartmentState = System.Threading.ApartmentState;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Form for browsing and processing payment batches. Selection state, report settings and SQL
    /// templates live in instance fields shared by the event handlers, the helper methods and the
    /// print thread.
    /// </summary>
    public class CALLAZA_FZPPLN : CALLAZA_Form
    {
        // ReSharper disable InconsistentNaming
        // @formatter:off

        //
        // vars
        //
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Form key passed to CALLAZA_Lang.CALLAZA_m_GetErrMsgForm together with a message code, so
        /// every localized message in this class is looked up under this name.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_FZPPLN";
        /// <summary>
        /// Holds the latest message text. It is reused as the out target of the storno and
        /// batch-creation methods and then shown in a MessageBox, so each branch overwrites it
        /// before display.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Series of the double-clicked row. It is set in CALLAZA_m_DetailDavky just before the
        /// detail form is created with this form as its parent, and it is exposed through
        /// CALLAZA_p_Ser.
        /// </summary>
        private string callaza_i_sSer = "";

        /// <summary>
        /// Batch ID from Col3 of the row last clicked in Col0. An empty string means nothing is
        /// selected, and all three buttons check for that first.
        /// </summary>
        private string callaza_i_sID = "";
        /// <summary>
        /// Matrix row that goes with callaza_i_sID. The advice and storno buttons read Col9 and
        /// Col10 of this row. The value is -1 until a row is clicked and again after a successful
        /// storno.
        /// </summary>
        private int callaza_i_iRow = -1;

        /// <summary>
        /// Report name read by CALLAZA_m_ThreadTlac. It is set to PrikazZ, PrikazT or PlatAvizo
        /// just before a print thread starts.
        /// </summary>
        private string callaza_i_sRptName = "";
        private string callaza_i_sRptLocation = "";
        /// <summary>
        /// True when the setting U_WELRILIO_TAS equals "Y". The advice button then exports one PDF
        /// per partner row and e-mails them; otherwise it prints a single advice report for the
        /// whole batch.
        /// </summary>
        private bool _bPAS;
        /// <summary>
        /// Export path passed to the report viewer. The order print and the advice print without
        /// per-partner export both set it to empty.
        /// </summary>
        private string _sRptExportFile = "";
        /// <summary>
        /// File name prefix for advice PDFs, taken from the BNAS_TAKOP column of the first advice
        /// row, so one prefix applies to all files of a run.
        /// </summary>
        private string _sRptExportFileAvizo = "";
        /// <summary>
        /// Advice rows for the selected batch. The first column is used as the card code and in
        /// file names, and the AVIZO, EMAIL and NAME_TO columns are also read. It is released in
        /// the finally block of the advice handler.
        /// </summary>
        private DataTable _dtRptExport;
        /// <summary>
        /// Report parameters read by the print thread when it calls the viewer. A fresh table is
        /// assigned for each print, only after the previous thread has finished.
        /// </summary>
        Hashtable callaza_i_htRptParams = new Hashtable();

        /// <summary>
        /// Copy of the selected ID taken before cancelling. CALLAZA_m_StornoDavky clears
        /// callaza_i_sID on success, and the follow-up batch creation still needs the cancelled
        /// series.
        /// </summary>
        private string callaza_i_sSeriesStorno = "";
        /// <summary>
        /// Series allocated by CALLAZA_m_VytvorPD, reset to empty at its start. If creation fails
        /// after allocation, the storno handler uses it to delete rows inserted under that series.
        /// </summary>
        private string callaza_i_sSeriesPD = "";

        /// <summary>
        /// SQL templates with placeholders such as callaza_parameter0 or callaza_parameter(Series).
        /// They are filled per call on local copies, so the stored templates stay unchanged between
        /// uses.
        /// </summary>
        private string callaza_i_sSelectMatrix = "";
        private string callaza_i_sSelectUpdateDoc = "";
        private string callaza_i_sSelectUpdateBABO1 = "";
        private string callaza_i_sSelectUpdateJDT1 = "";
        private string callaza_i_sSelectUpdatePayment = "";
        private string callaza_i_sSelectUpdateDoc6 = "";
        private string callaza_i_sSelectUpdatePPL = "";
        private string callaza_i_sSelectTlacPlatAviza = "";
        private string callaza_i_sSelectTlacPlatAvizaPodpis = "";

        private string callaza_i_sSelectBABO1Stornovany = "";
        private string callaza_i_sSelectInsertBABO1 = "";
        private string callaza_i_sSelectDeleteBABO1 = "";

        /// <summary>
        /// Parent filter form. CALLAZA_m_FillMatrix reads its CALLAZA_p_FormParams, so this field
        /// must be set, which happens only when the parent passed in is a CALLAZA_FVPPLN.
        /// </summary>
        private CALLAZA_FVPPLN callaza_i_clsFVPPLN;

        /// <summary>
        /// Current print thread, or null before the first print. Every print path polls IsAlive on
        /// it once per second before starting another one.
        /// </summary>
        private Thread callaza_i_tPrintThread;

        public CALLAZA_FZPPLN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            if (callaza_a_ParentObject != null)
            {
                // Compares the full type name of the parent. Any other parent type leaves
                // callaza_i_clsFVPPLN null.
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.BANKA.CALLAZA_FVPPLN":
                        callaza_i_clsFVPPLN = (CALLAZA_FVPPLN)CALLAZA_p_ParentObject;
                        break;
                }
            }

            // Each template is fetched once by its index in the form's SQL source file. Later code
            // only replaces placeholders in copies of these strings.
            callaza_i_sSelectMatrix = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectUpdateDoc = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectUpdateBABO1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectUpdateJDT1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectUpdatePayment = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectUpdateDoc6 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectUpdatePPL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sSelectTlacPlatAviza = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 97);
            callaza_i_sSelectTlacPlatAvizaPodpis = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 98);

            callaza_i_sSelectBABO1Stornovany = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sSelectInsertBABO1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
            // The current user's signature is written into the insert template here once. Later
            // inserts in CALLAZA_m_VytvorPD therefore carry the user who opened the form.
            callaza_i_sSelectInsertBABO1 = callaza_i_sSelectInsertBABO1.Replace("callaza_parameter(UserSign)", CALLAZA_p_SboCompany.UserSignature.ToString());
            callaza_i_sSelectDeleteBABO1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            // Add-on passed to the constructor, which also gives access to the business layer, the
            // SBO application and language settings.
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Forwards to the add-on's business object, which runs all SQL, data tables, e-mail
            // and drafts for this form.
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        public string CALLAZA_p_Ser
        {
            // Read-only access to the series chosen by double-click. It is empty until the first
            // double-click on the matrix.
            get { return callaza_i_sSer; }
        }

        //
        // methods
        //

        #region "FormEvents"

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The matrix is filled and _bPAS is set before the base load logic runs. Any exception
            // from loading reaches the base caller through the rethrow in CALLAZA_m_LoadForm.
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region CLICK

            try
            {
                // Only a click in Col0 on a positive row number changes the selection. Clicks in
                // other columns or with row 0 or below leave the previous ID and row in place.
                if (pVal.Row > 0 && pVal.ItemUID == "CALLAZA_MPLN" && pVal.ColUID == "Col0")
                {
                    // The batch ID is the Col3 text of the clicked row, and every later button
                    // handler works with this value.
                    callaza_i_sID = CALLAZA_p_Matrixes["CALLAZA_MPLN"].CALLAZA_m_GetCellValue("Col3", pVal.Row);
                    callaza_i_iRow = pVal.Row;
                }
            }
            catch
            {
                // ignored
            }

            #endregion

            // Called after the try block, so a failed cell read is swallowed and the base handler
            // still runs and sets BubbleEvent.
            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// DoubleClick
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region DOUBLE_CLICK

            try
            {
                // A double-click on any column of a data row opens the detail form. Errors there
                // are ignored, so the event still reaches the base handler.
                if (pVal.Row > 0 && pVal.ItemUID == "CALLAZA_MPLN")
                {
                    CALLAZA_m_DetailDavky(ref pVal);
                }
            }
            catch
            {
                // ignored
            }

            #endregion

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Before_ITEM_PRESSED
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region ITEM_PRESSED

            try
            {
                // Dispatches on the pressed button: CALLAZA_BT prints the batch order, CALLAZA_BTA
                // prints advices and CALLAZA_BS cancels the batch.
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_BT": //Tisk

                        if (callaza_i_sID != "")
                        {
                            // Type code for the selected batch from the business layer. An empty
                            // result stops printing and shows message 05.
                            string sTypCeska_NEBOslovenska = CALLAZA_p_Bussiness.CALLAZA_m_GetCurrType(callaza_i_sID); //Z.. Ð, T.. Ü
                            if (sTypCeska_NEBOslovenska != "")
                            {
                                try
                                {
                                    // Waits for a running print thread so the shared report fields
                                    // are not changed while that thread is still reading them. The
                                    // wait blocks this handler in one-second steps.
                                    if (callaza_i_tPrintThread != null)
                                    {
                                        while (callaza_i_tPrintThread.IsAlive)
                                        {
                                            System.Threading.Thread.Sleep(1000);
                                        }
                                    }

                                    // Clears the export path and location left over from an advice
                                    // run, so this report gets empty values for both.
                                    _sRptExportFile = "";
                                    callaza_i_sRptName = "";
                                    callaza_i_sRptLocation = "";

                                    callaza_i_htRptParams = new Hashtable();
                                    callaza_i_htRptParams.Add("Series", callaza_i_sID);
                                    callaza_i_htRptParams.Add("Lng", CALLAZA_p_AddOn.CALLAZA_p_MessagesLng);

                                    // "Z" or "G" selects report PrikazZ, and any other non-empty
                                    // code selects PrikazT.
                                    if (sTypCeska_NEBOslovenska == "Z" || sTypCeska_NEBOslovenska == "G")
                                    {
                                        callaza_i_sRptName = "PrikazZ";
                                    }
                                    else
                                    {
                                        callaza_i_sRptName = "PrikazT";
                                    }

                                    // SetApartmentState is called before Start, as .NET requires,
                                    // so the viewer runs in a single-threaded apartment.
                                    callaza_i_tPrintThread = new Thread(CALLAZA_m_ThreadTlac);
                                    callaza_i_tPrintThread.SetApartmentState(ApartmentState.STA);
                                    callaza_i_tPrintThread.Start();
                                }
                                catch (Exception ex)
                                {
                                    // Catches only errors raised while preparing or starting the
                                    // thread. Errors inside the report run are caught in
                                    // CALLAZA_m_ThreadTlac itself.
                                    CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message);
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_05");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_02"); //vyberte daÅovÃ½ doklad, kterÃ½ chcete vytisknout
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                    // The advice button needs a selected batch whose Col9 is "Y", and it then
                    // takes one of two paths depending on _bPAS.
                    case "CALLAZA_BTA": //Tisk platebnich avis

                        if (callaza_i_sID != "")
                        {
                            try
                            {
                                // Col9 is read from the stored row index, so the selection must
                                // come from the currently shown matrix. Any value other than "Y"
                                // leads to message 04.
                                if (CALLAZA_p_Matrixes["CALLAZA_MPLN"].CALLAZA_m_GetCellValue("Col9", callaza_i_iRow) == "Y")
                                {
                                    _sRptExportFile = "";

                                    if (_bPAS)
                                    {
                                        try
                                        {
                                            var SQL = callaza_i_sSelectTlacPlatAviza;
                                            // The advice query is filtered by replacing @Series
                                            // with the selected ID. The result decides how many
                                            // PDF files are produced.
                                            _dtRptExport = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(SQL.Replace("@Series", callaza_i_sID));

                                            if (_dtRptExport != null && _dtRptExport.Rows.Count > 0)
                                            {
                                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_07");
                                                CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Warning);
                                                // The first row alone decides the prefix: BNAS_TAKOP
                                                // "Y" gives AdviceOfPay, and anything else gives
                                                // PlatAvizo.
                                                _sRptExportFileAvizo = _dtRptExport.Rows[0]["BNAS_TAKOP"].ToString() == "Y" ? "AdviceOfPay" : "PlatAvizo";
                                                var _sFullname = "";
                                                var _sAVIZO = "";
                                                foreach (DataRow dr in _dtRptExport.Rows)
                                                {
                                                    _sAVIZO = dr["AVIZO"].ToString();
                                                    // File path example: with reports path C:\R\, prefix
                                                    // PlatAvizo, ID 120, first column C001 and AVIZO 5,
                                                    // this gives C:\R\PlatAvizo_120_C001_5.pdf. The same
                                                    // pattern is rebuilt later when attaching the files.
                                                    _sFullname = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + _sRptExportFileAvizo + "_" + callaza_i_sID + "_" + dr[0] + "_" + _sAVIZO + ".pdf";
                                                    // Each call waits for the previous print thread, so
                                                    // the exports run one after another. The loop itself
                                                    // returns as soon as the last thread has started.
                                                    CALLAZA_m_TlacPlatAviza(callaza_i_sID, dr[0].ToString(), _sFullname);
                                                }

                                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_06");
                                                // The success text shows the file pattern with a
                                                // wildcard and the row count, e.g.
                                                // "...PlatAvizo_120_*.pdf (3)".
                                                callaza_i_sErrMsg = callaza_i_sErrMsg + CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + _sRptExportFileAvizo + "_" + callaza_i_sID + "_*.pdf";
                                                callaza_i_sErrMsg = callaza_i_sErrMsg + " (" + _dtRptExport.Rows.Count + ")";
                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                                //
                                                if (_dtRptExport.Select("EMAIL<>''").Length > 0)
                                                {
                                                    // Waits one second and then until the last export
                                                    // thread has ended, so the final PDF exists before
                                                    // it is attached.
                                                    System.Threading.Thread.Sleep(1000); //potrebuji cekat na vygenerovani pdf
                                                    if (callaza_i_tPrintThread != null)
                                                    {
                                                        while (callaza_i_tPrintThread.IsAlive)
                                                        {
                                                            System.Threading.Thread.Sleep(1000);
                                                        }
                                                    }

                                                    Int32 iCnt = 0;
                                                    Int32 iCntErr = 0;
                                                    // Subject and body templates both contain %par1%,
                                                    // which is replaced per recipient with that row's
                                                    // AVIZO value.
                                                    var sMsg_Subject = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName,
                                                                                                       "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_08");
                                                    var sMsg_Body = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName,
                                                                                                    "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_09"); //%par1%-click the link:
                                                    SQL = callaza_i_sSelectTlacPlatAvizaPodpis;
                                                    // Signature data for the logged-in user name. Row 0
                                                    // is read without a count check, so the query is
                                                    // expected to return a row.
                                                    DataTable dtPodpis = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(SQL.Replace("@UserCode", CALLAZA_p_SboCompany.UserName));
                                                    // A non-empty PODPIS selects template 091 with the
                                                    // whole signature inserted at %podpis%. Otherwise
                                                    // template 09 gets name, company, phone and e-mail
                                                    // filled separately. In both cases %parLN% becomes
                                                    // CRLF.
                                                    if (dtPodpis.Rows[0]["PODPIS"].ToString() != "")
                                                    {
                                                        sMsg_Body = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName,
                                                                                                 "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_091");
                                                        sMsg_Body = sMsg_Body.Replace("%parLN%", "\r\n")
                                                            .Replace("%podpis%", dtPodpis.Rows[0]["PODPIS"].ToString());
                                                    }
                                                    else
                                                    {
                                                        sMsg_Body = sMsg_Body.Replace("%parLN%", "\r\n")
                                                            .Replace("%podpisName%", dtPodpis.Rows[0]["U_NAME"].ToString())
                                                            .Replace("%podpisFirma%", dtPodpis.Rows[0]["FIRMA"].ToString())
                                                            .Replace("%podpisTel%", dtPodpis.Rows[0]["TEL"].ToString())
                                                            .Replace("%podpisEmail%", dtPodpis.Rows[0]["E_MAIL"].ToString());
                                                    }
                                                    // Failure details keyed by the first column. A
                                                    // repeated key overwrites the earlier entry, so the
                                                    // list can be shorter than iCntErr.
                                                    var ht = new Hashtable();

                                                    Int32 iAttachments = 0;
                                                    foreach (DataRow dr in _dtRptExport.Select("EMAIL<>''"))
                                                    {
                                                        _sAVIZO = dr["AVIZO"].ToString();

                                                        try
                                                        {
                                                            // Attaches the advice PDF by its rebuilt name. The
                                                            // attachment count from the out parameter is passed
                                                            // on to m_SendEMail, and the mail is sent only when
                                                            // attaching succeeds.
                                                            if (CALLAZA_p_Bussiness.m_AddAttachments(CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath, _sRptExportFileAvizo + "_" + callaza_i_sID + "_" + dr[0] + "_" + _sAVIZO + ".pdf", out iAttachments))
                                                            {
                                                                // The mail goes to NAME_TO at EMAIL, with the first
                                                                // column and "ContactPerson" passed along. Each sent
                                                                // mail adds one to iCnt.
                                                                CALLAZA_p_Bussiness.m_SendEMail(sMsg_Subject.Replace("%par1%", _sAVIZO), sMsg_Body.Replace("%par1%", _sAVIZO),
                                                                                            dr["NAME_TO"].ToString(), dr["EMAIL"].ToString(), dr[0].ToString(), "ContactPerson", iAttachments);
                                                                iCnt = iCnt + 1;
                                                            }
                                                            else
                                                            {
                                                                // When attaching fails, the file name is recorded.
                                                                // An exception from attaching or sending records the
                                                                // exception text instead, and both cases count as
                                                                // errors.
                                                                iCntErr = iCntErr + 1;
                                                                ht[dr[0].ToString()] = _sRptExportFileAvizo + "_" + callaza_i_sID + "_" + dr[0] + "_" + _sAVIZO + ".pdf";
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            iCntErr = iCntErr + 1;
                                                            ht[dr[0].ToString()] = ex.Message;
                                                        }
                                                    }

                                                    // Builds the result text: message 10 with the sent
                                                    // count, then message 11 with the error count on a
                                                    // new line, then up to ten "key:detail" lines.
                                                    callaza_i_sErrMsg = "";
                                                    if (iCnt > 0)
                                                    {
                                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_10").Replace("%par1%", iCnt.ToString());
                                                    }
                                                    if (iCntErr > 0)
                                                    {
                                                        callaza_i_sErrMsg = callaza_i_sErrMsg + (callaza_i_sErrMsg != "" ? "\r\n" : "");
                                                        callaza_i_sErrMsg = callaza_i_sErrMsg + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_11").Replace("%par1%", iCntErr.ToString());
                                                        Int32 iMax = 0;
                                                        foreach (DictionaryEntry de in ht)
                                                        {
                                                            callaza_i_sErrMsg = callaza_i_sErrMsg + "\r\n";
                                                            callaza_i_sErrMsg = callaza_i_sErrMsg + de.Key + ":" + de.Value;
                                                            iMax = iMax + 1;
                                                            // After the tenth detail line "...." is appended and
                                                            // the loop stops. For example, 14 failures show 10
                                                            // lines followed by "....".
                                                            if (iMax == 10)
                                                            {
                                                                callaza_i_sErrMsg = callaza_i_sErrMsg + "\r\n";
                                                                callaza_i_sErrMsg = callaza_i_sErrMsg + "....";
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            callaza_i_sErrMsg = ex.Message;
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                        }
                                        finally
                                        {
                                            // Runs on success and on error: it releases the advice
                                            // table and clears the status-bar warning set at the
                                            // start.
                                            CALLAZA_p_Bussiness.CALLAZA_m_ReleaseDataTable(_dtRptExport);
                                            CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                                        }
                                    }
                                    else
                                    {
                                        // Without per-partner export, one advice report is printed
                                        // for the whole batch, with empty card code and empty
                                        // export path.
                                        CALLAZA_m_TlacPlatAviza(callaza_i_sID, "", "");
                                    }
                                }
                                else
                                {
                                    // Col9 is not "Y" for this row, so no advice is printed and
                                    // message 04 is shown instead.
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_04"); //Pro vlozeny doklad v davce se platebni avizo netiskne
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                }
                            }
                            catch (Exception ex)
                            {
                                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message);
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                    // Cancellation asks for confirmation, runs the storno, and when Col10 of the
                    // row is empty it offers to build a new batch from the cancelled lines.
                    case "CALLAZA_BS": //Stornovani davky

                        if (callaza_i_sID != "")
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_01"); //opravdu chcete stornovat dÃ¡vku?
                            // MessageBox returns 1 for the first button (Yes). Any other answer
                            // leaves the batch untouched.
                            if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1)
                            {
                                // Col10 is read before the storno, because a successful storno
                                // refills the matrix and resets the selected row.
                                var sPlatBan = CALLAZA_p_Matrixes["CALLAZA_MPLN"].CALLAZA_m_GetCellValue("Col10", callaza_i_iRow);
                                // The ID is saved here because CALLAZA_m_StornoDavky clears
                                // callaza_i_sID once it succeeds.
                                callaza_i_sSeriesStorno = callaza_i_sID;
                                if (CALLAZA_m_StornoDavky(callaza_i_sID, out callaza_i_sErrMsg))
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_03"); //dÃ¡vka ÃºspÄÅ¡nÄ stornovÃ¡na
                                    // A non-empty Col10 ends with the plain success message. An
                                    // empty Col10 appends message 031, with %par1% turned into
                                    // CRLF, as a second Yes/No question.
                                    if (sPlatBan != "")
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                    }
                                    else
                                    {
                                        callaza_i_sErrMsg = callaza_i_sErrMsg + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_031");
                                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                                        if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1)
                                        {
                                            // The demo check must pass before a new batch is
                                            // created. Its message is shown otherwise.
                                            if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out callaza_i_sErrMsg))
                                            {
                                                // A true result shows any message left by
                                                // CALLAZA_m_VytvorPD. False is also returned with an
                                                // empty message when no cancelled rows are found.
                                                if (CALLAZA_m_VytvorPD(callaza_i_sSeriesStorno, out callaza_i_sErrMsg))
                                                {
                                                    if (callaza_i_sErrMsg != "") CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                                }
                                                else
                                                {
                                                    // If a series had already been allocated, rows
                                                    // stored under it are deleted with the delete
                                                    // template, using "8" as its second parameter,
                                                    // before the error is shown.
                                                    if (callaza_i_sSeriesPD != "")
                                                    {
                                                        var sSQL = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter1", callaza_i_sSeriesPD);
                                                        sSQL = sSQL.Replace("callaza_parameter2", "8");
                                                        CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);
                                                    }
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                                }
                                            }
                                            else
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                }
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE_02"); //vyberte dÃ¡vku, kterou chcete stonovat!
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the three button paths that is not caught deeper ends here as
                // one message. The base handler still runs afterwards.
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE: " + ex.Message);
            }


            #endregion

            // Always runs after the switch, so BubbleEvent is set by the base class whatever the
            // button did.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion //FormEvents

        #region "FZPPLN"

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Turns off all six toolbar flags the base form exposes for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // The first fill runs without freezing the form, since the form is still loading.
                CALLAZA_m_FillMatrix(false);

                // Read after the matrix fill. If the fill throws, the flag stays false and the
                // exception goes to the caller.
                _bPAS = (CALLAZA_p_Bussiness.p_Nastavenia["U_WELRILIO_TAS"].ToString() == "Y");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fill matrix
        /// </summary>
        private void CALLAZA_m_FillMatrix(bool callaza_a_bFreeze)
        {
            // Builds the matrix query from the parent form's filters. Each placeholder becomes
            // either the neutral "1=1" or a column condition, and the status placeholder always
            // gets one of three values.
            try
            {
                string strSQL;
                string strParam;

                strSQL = callaza_i_sSelectMatrix;

                //parametrizace
                strParam = "1=1";
                // An empty output-file filter leaves the query unfiltered. A value becomes a
                // Unicode literal with single quotes doubled, e.g. O'Neil becomes N'O''Neil'.
                string sOutFile = callaza_i_clsFVPPLN.CALLAZA_p_FormParams["CALLAZA_EOUTF"].ToString();
                if (sOutFile == "")
                {
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_OUTF)", strParam);
                }
                else
                {
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_OUTF)", "\"U_WELRILIO_OutFile\"=N'" + sOutFile.Replace("'", "''") + "'");
                }

                string sSeries = callaza_i_clsFVPPLN.CALLAZA_p_FormParams["CALLAZA_ESER"].ToString();
                if (sSeries == "")
                {
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_SER)", strParam);
                }
                else
                {
                    // The series filter is trimmed and parsed as a long with invariant culture, so
                    // " 42 " becomes "U_WELRILIO_Series"=42. Non-numeric text throws a
                    // FormatException, which is rethrown to the caller.
                    long lSeries = long.Parse(sSeries.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_SER)", "\"U_WELRILIO_Series\"=" + lSeries.ToString(CultureInfo.InvariantCulture));
                }

                string sDate = callaza_i_clsFVPPLN.CALLAZA_p_FormParams["CALLAZA_EDAT"].ToString();
                if (sDate == "")
                {
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_DAT)", strParam);
                }
                else
                {
                    // The date filter is inserted as typed, in a plain quoted literal with single
                    // quotes doubled. No date parsing happens here.
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_DAT)", "\"U_WELRILIO_Date\"='" + sDate.Replace("'", "''") + "'");
                }

                string sPayMeth = callaza_i_clsFVPPLN.CALLAZA_p_FormParams["CALLAZA_CMET"].ToString();
                if (sPayMeth == "")
                {
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_MET)", strParam);
                }
                else
                {
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_MET)", "\"U_WELRILIO_PayMethCod\"=N'" + sPayMeth.Replace("'", "''") + "'");
                }

                // Both flags come from checkbox values on the parent, where "Y" means checked.
                bool bStorno = (callaza_i_clsFVPPLN.CALLAZA_p_FormParams["CALLAZA_OS"].ToString() == "Y");
                bool bZpPN = (callaza_i_clsFVPPLN.CALLAZA_p_FormParams["CALLAZA_OP"].ToString() == "Y");

                //pokud je zvoleno zobrazeni STORNOVANYCH davek
                if (bStorno)
                {
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_S)", "9");
                }
                else if (bZpPN)
                {
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_S)", "8");
                }
                else
                {
                    strSQL = strSQL.Replace("callaza_parameter(CALLAZA_S)", "1");
                }

                // Cancel and advice printing are enabled only in the default view, where neither
                // flag is set.
                CALLAZA_p_Items["CALLAZA_BS"].CALLAZA_p_SboItem.Enabled = (!bStorno && !bZpPN);
                CALLAZA_p_Items["CALLAZA_BTA"].CALLAZA_p_SboItem.Enabled = (!bStorno && !bZpPN);

                // Freezing is used only for a refresh of an open form; the call after a storno
                // passes true. Freeze(false) and Update then redraw once after the fill.
                if (callaza_a_bFreeze)
                {
                    CALLAZA_p_SboForm.Freeze(true);
                }

                // The matrix is cleared and refilled from the built query, then its columns are
                // resized to fit the new data.
                CALLAZA_p_Matrixes["CALLAZA_MPLN"].CALLAZA_p_SboMatrix.Clear();
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MPLN", strSQL);
                CALLAZA_p_Matrixes["CALLAZA_MPLN"].CALLAZA_p_SboMatrix.AutoResizeColumns();

                if (callaza_a_bFreeze)
                {
                    CALLAZA_p_SboForm.Freeze(false);
                    CALLAZA_p_SboForm.Update();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void CALLAZA_m_DetailDavky(ref ItemEvent pVal)
        {
            try
            {
                // Reads the series from Col3 of the double-clicked row and creates the detail form
                // with this form as parent. The series is stored first so it is set by the time
                // the form is created.
                callaza_i_sSer = CALLAZA_p_Matrixes["CALLAZA_MPLN"].CALLAZA_m_GetCellValue("Col3", pVal.Row);
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPPLN", this);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Storno davky
        /// </summary>
        /// <returns></returns>
        private bool CALLAZA_m_StornoDavky(string callaza_a_sSeries, out string callaza_a_sErrMsg)
        {
            // Cancels a batch with a series of update statements inside one company transaction.
            // The method returns true once committed, and the error text is returned through the
            // out parameter.
            bool bReturn = false;
            callaza_a_sErrMsg = "";

            try
            {
                // Every update below runs inside this transaction, so an exception before the
                // commit rolls all of them back in the catch block.
                CALLAZA_p_SboCompany.StartTransaction();

                //Uhrada FAKTURY
                var sSQL = callaza_i_sSelectUpdateDoc6.Replace("callaza_parameter0", "OPCH");
                sSQL = sSQL.Replace("callaza_parameter6", "PCH6");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "FA");
                sSQL = sSQL.Replace("callaza_parameter3", "1");
                sSQL = sSQL.Replace("callaza_parameter4", ">");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //Zaloha + Priloha ORDERS
                sSQL = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "ODPO");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "ZP"); //id Zaloha, id Priloha
                sSQL = sSQL.Replace("callaza_parameter3", "1");
                sSQL = sSQL.Replace("callaza_parameter4", ">");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //Dobropis
                sSQL = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "ORPC");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "PC");
                sSQL = sSQL.Replace("callaza_parameter3", "-1");
                sSQL = sSQL.Replace("callaza_parameter4", "<");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //Platba Hotovosti
                sSQL = callaza_i_sSelectUpdateDoc6.Replace("callaza_parameter0", "OCPI");
                sSQL = sSQL.Replace("callaza_parameter6", "CPI6");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "CU");
                sSQL = sSQL.Replace("callaza_parameter3", "1");
                sSQL = sSQL.Replace("callaza_parameter4", ">");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //Draft
                sSQL = callaza_i_sSelectUpdateDoc6.Replace("callaza_parameter0", "ODRF");
                sSQL = sSQL.Replace("callaza_parameter6", "DRF6");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "PF");
                sSQL = sSQL.Replace("callaza_parameter3", "1");
                sSQL = sSQL.Replace("callaza_parameter4", ">");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //Draft Platebni prikazi
                sSQL = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "ODRF");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "PZ");
                sSQL = sSQL.Replace("callaza_parameter3", "1");
                sSQL = sSQL.Replace("callaza_parameter4", ">");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //UPDATE JDT1
                sSQL = callaza_i_sSelectUpdateJDT1.Replace("callaza_parameter0", "JDT1");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "JE");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //UPDATE JDT1 Zalohy
                sSQL = callaza_i_sSelectUpdateJDT1.Replace("callaza_parameter0", "JDT1");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "JX");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //Fa
                sSQL = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "OINV");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "OF");
                sSQL = sSQL.Replace("callaza_parameter3", "-1");
                sSQL = sSQL.Replace("callaza_parameter4", "<");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //Cash Sale
                sSQL = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "OCSI");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "CS");
                sSQL = sSQL.Replace("callaza_parameter3", "-1");
                sSQL = sSQL.Replace("callaza_parameter4", "<");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //Dobropis
                sSQL = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "ORIN");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "OD");
                sSQL = sSQL.Replace("callaza_parameter3", "1");
                sSQL = sSQL.Replace("callaza_parameter4", ">");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //Platby//ORCT
                sSQL = callaza_i_sSelectUpdatePayment.Replace("callaza_parameter0", "ORCT");
                sSQL = sSQL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", "DP");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                //Poznamka PPL //STORNO PPL DAVKY
                sSQL = callaza_i_sSelectUpdatePPL.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter0", "OPCH");
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                // The final update gets the series, the current user's signature and the current
                // date formatted by the business layer for SQL.
                sSQL = callaza_i_sSelectUpdateBABO1.Replace("callaza_parameter1", callaza_a_sSeries);
                sSQL = sSQL.Replace("callaza_parameter2", CALLAZA_p_SboCompany.UserSignature.ToString());
                sSQL = sSQL.Replace("callaza_parameter3", CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false));
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL);

                // The commit happens before the selection is reset and the matrix refilled.
                // Because bReturn is set before the refill, an exception there still returns true
                // with a message in the out parameter.
                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

                bReturn = true;

                // Clears the selection, because the cancelled batch leaves the default view after
                // the refresh.
                callaza_i_sID = "";
                callaza_i_iRow = -1;
                CALLAZA_m_FillMatrix(true);
            }
            catch (Exception ex)
            {
                callaza_a_sErrMsg = ex.Message;

                try
                {
                    // Rolls back only while a transaction is still open. Errors from the rollback
                    // itself are ignored so the original message is kept.
                    if (CALLAZA_p_SboCompany.InTransaction)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                    }
                }
                catch
                {
                    // ignored
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Starts one advice report run. An empty card code and export path give a single report
        /// for the whole batch; otherwise the run is for one partner and exported to the given
        /// file.
        /// </summary>
        private void CALLAZA_m_TlacPlatAviza(string callaza_a_sSeries, string a_sCardCode, string a_sRptExportFile)
        {
            try
            {
                // Waits for the previous thread before changing the shared report fields that it
                // reads.
                if (callaza_i_tPrintThread != null)
                {
                    while (callaza_i_tPrintThread.IsAlive)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }

                // Sets report PlatAvizo with an empty location. The export path and the three
                // parameters Series, Lng and CardCode are copied into the shared fields.
                callaza_i_sRptName = "PlatAvizo";
                callaza_i_sRptLocation = "";
                _sRptExportFile = a_sRptExportFile;
                callaza_i_htRptParams = new Hashtable();
                callaza_i_htRptParams.Add("Series", callaza_a_sSeries);
                callaza_i_htRptParams.Add("Lng", CALLAZA_p_AddOn.CALLAZA_p_MessagesLng);
                callaza_i_htRptParams.Add("CardCode", a_sCardCode);

                // A new STA thread is created for each report, and only the latest one is kept in
                // callaza_i_tPrintThread for the waits above.
                callaza_i_tPrintThread = new Thread(CALLAZA_m_ThreadTlac);
                callaza_i_tPrintThread.SetApartmentState(ApartmentState.STA);
                callaza_i_tPrintThread.Start();
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message);
            }
        }

        /// <summary>
        /// Thread body: shows or exports the report named in the shared fields through a new report
        /// view object. Exceptions are shown in a message box from this thread instead of reaching
        /// the caller.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            CALLAZA_ReportView clsView = null;

            try
            {
                clsView = new CALLAZA_ReportView(CALLAZA_p_AddOn);
                clsView.CALLAZA_m_ShowReport(callaza_i_sRptName, callaza_i_sRptLocation, callaza_i_htRptParams, _sRptExportFile);
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message);
            }
            finally
            {
                if (clsView != null)
                {
                    clsView = null;
                }
            }
        }

        /// <summary>
        /// Creates a follow-up batch from the cancelled lines of a series. It allocates a new
        /// series by stored procedure, inserts one row per cancelled line in a transaction,
        /// commits, and then creates a draft.
        /// </summary>
        private bool CALLAZA_m_VytvorPD(string callaza_a_sSeries, out string callaza_a_sErrMsg)
        {
            bool bReturn = false;
            callaza_a_sErrMsg = "";
            // Cleared first so the caller can tell whether a series was allocated before a
            // failure.
            callaza_i_sSeriesPD = "";

            try
            {
                var sSQL = callaza_i_sSelectBABO1Stornovany;
                // Reads the cancelled lines of the given series. A null or empty result returns
                // false with an empty message and nothing allocated.
                DataTable dt = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSQL.Replace("callaza_parameter(Series)", callaza_a_sSeries));
                if (dt != null && dt.Rows.Count > 0)
                {
                    ArrayList arParams = new ArrayList();
                    // The only procedure argument is the row count. For example, 3 cancelled lines
                    // pass 3.
                    arParams.Add(dt.Rows.Count);
                    // The procedure name is "sp_" plus the add-on's namespace prefix and code plus
                    // "_AllocateBABO1".
                    CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_AllocateBABO1", arParams);
                    if (clsResultSP.CALLAZA_p_IsError)
                    {
                        callaza_a_sErrMsg = clsResultSP.CALLAZA_p_ErrorDescription;
                        return bReturn;
                    }
                    if (clsResultSP.CALLAZA_p_ResultTable.Rows.Count > 0)
                    {
                        // A CALLAZA_LogErrCode of "0" in the first result row means success, and
                        // the new series comes from its series column. Any other code returns
                        // CALLAZA_ErrMsg.
                        if (clsResultSP.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrCode"].ToString() == "0")
                        {
                            callaza_i_sSeriesPD = clsResultSP.CALLAZA_p_ResultTable.Rows[0]["series"].ToString();
                        }
                        else
                        {
                            callaza_a_sErrMsg = clsResultSP.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_ErrMsg"].ToString();
                            return bReturn;
                        }
                    }
                    // An empty result table or empty series column also ends here with false.
                    if (callaza_i_sSeriesPD == "")
                    {
                        return bReturn;
                    }

                    var sAbo1 = "";
                    //BEGIN TRANS
                    CALLAZA_p_SboCompany.StartTransaction();
                    // One insert per cancelled line, putting the ABO1 value under the new series.
                    // The first failed insert rolls back and returns false with that command's
                    // error.
                    foreach (DataRow dr in dt.Rows)
                    {
                        sAbo1 = dr["ABO1"].ToString();

                        sSQL = callaza_i_sSelectInsertBABO1.Replace("callaza_parameter(Series)", callaza_i_sSeriesPD);
                        sSQL = sSQL.Replace("callaza_parameter(ABO1)", sAbo1);
                        if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSQL, out callaza_a_sErrMsg))
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            return bReturn;
                        }
                    }
                    // The commit covers only the inserts. The draft is created after it, outside
                    // the transaction, so a draft failure does not undo the inserted rows.
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

                    bReturn = true;
                    // bReturn is already true here, so an exception from CreateDraft returns true
                    // with its text, which the caller then displays.
                    CALLAZA_p_Bussiness.CALLAZA_m_CreateDraft(callaza_i_sSeriesPD);
                }
            }
            catch (Exception ex)
            {
                // The error text goes out to the caller, and an open transaction is rolled back.
                // Errors during the rollback are ignored.
                callaza_a_sErrMsg = ex.Message;

                try
                {
                    if (CALLAZA_p_SboCompany.InTransaction)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                    }
                }
                catch
                {
                    // ignored
                }
            }
            return bReturn;
        }

        #endregion //"FZPPLN"
    }
}
