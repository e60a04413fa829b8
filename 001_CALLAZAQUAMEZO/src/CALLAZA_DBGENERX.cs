/*
 * Drives a SAP Business One form that compares the versions installed in the company for a main
 * add-on and its segments with their shipped definitions, and then upgrades, activates or sets
 * modules for them. Loading builds callaza_i_alWork, one Hashtable per add-on: the main one sits
 * at index 0 and the segments follow from 1, and each index is the digit in that row's item ids.
 * Pressing item "1" while the form is in update mode dispatches by mode. Mode "U" starts a worker
 * thread that takes each selected entry through a chain of steps, each run only if every earlier
 * one succeeded. Closing aborts the worker, closes the log and, if any step ran, flags a restart.
 */
using System;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DBGenerSql;
using CALLAZA.Base.CodeListSql;
using CALLAZA.Base.UdfProcessor;
using CALLAZA.Base.ProgressBar;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Record;
using CALLAZA.Base.DataSupply;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using CALLAZA_DBEXEC = CALLAZA.BANKA.CALLAZA_DBEXEC;

namespace CALLAZA.QUAMEZO
{
    /// <summary>
    /// Form class whose state is shared between the UI event handlers and the upgrade worker
    /// thread. The fields callaza_i_bStorno, callaza_i_sErrMsg, the three helper fields and the log
    /// writer are touched from both sides while a run is in progress.
    /// </summary>
    public class CALLAZA_DBGENERX  : CALLAZA_Form
    {
        #region Class Internal Fields

        /// <summary>
        /// Passed, together with the add-on code and a message id, to every CALLAZA_Lang lookup in
        /// this class, so every localized text of this form is keyed by it.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_DBGENERX";
        /// <summary>
        /// Scratch buffer for the latest localized message. Both the UI handlers and the worker
        /// overwrite it right before showing or logging it, so its value only means something just
        /// after it has been set.
        /// </summary>
        private string callaza_i_sErrMsg = String.Empty;
        /// <summary>
        /// Main add-on resolved by the constructor from the parent object. It supplies the segment
        /// dictionary and the required CLC, and it receives the restart, all-upgraded and
        /// not-completed flags written at the end of a run or at close.
        /// </summary>
        private CALLAZA_MainAddOn callaza_i_clsMainAddOn;
        /// <summary>
        /// Add-on that owns this form. Its datasets describe the main entry at index 0 of the work
        /// list, and its namespace prefix starts the names of the batch, after-action and
        /// default-setup procedures for every entry.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Baseline geometry captured on the first resize event: the height of R01, the distances
        /// of CALLAZA_EPS and CALLAZA_EPB from the bottom of the client area, and the tops of the
        /// three row-5 labels.
        /// </summary>
        private Hashtable callaza_i_htResize = new Hashtable();
        /// <summary>
        /// False until the first resize has filled callaza_i_htResize. Hashtable.Add throws on a
        /// duplicate key, so this flag keeps the capture to a single pass.
        /// </summary>
        private bool callaza_i_bResize = false;
        /// <summary>
        /// Generator for the structure, procedure, object or permission step in progress. It is
        /// non-null only while such a step runs, so that the CALLAZA_BST handler can set its storno
        /// flag.
        /// </summary>
        private CALLAZA_DBGenerSQL callaza_i_clsDBGenerSQL = null;
        /// <summary>
        /// Code-list helper for the delete or insert step in progress, null otherwise. The cancel
        /// button reaches it the same way it reaches the generator.
        /// </summary>
        private CALLAZA_CodeListSQL callaza_i_clsCodeListSQL = null;
        /// <summary>
        /// UDF processor, created inside CALLAZA_m_FillCodeList only when the entry counted UDF
        /// rows. It is null outside that stage.
        /// </summary>
        private CALLAZA_UdfProcessor callaza_i_clsUdfProcessor = null;
        /// <summary>
        /// Progress bar over item CALLAZA_EPB. It is created during load and fed by the four
        /// progress event handlers at the end of the class.
        /// </summary>
        private CALLAZA_ProgressBar callaza_i_clsProgressBar = null;
        /// <summary>
        /// Column width handed to log alignment and to every helper. The worker resets it to 50 at
        /// the start of each run.
        /// </summary>
        private int callaza_i_iProcessMessageWidth = 50;
        /// <summary>
        /// Selects what button "1" does: "A" writes activation flags, "U" runs the upgrade worker,
        /// and "M" writes module settings. Any other value leaves button "1" without an action of
        /// its own.
        /// </summary>
        private string callaza_i_sMode = "";
        /// <summary>
        /// Edit text CALLAZA_EPS that shows progress messages. It is bound in CALLAZA_m_InitItems,
        /// so CALLAZA_m_ProgressMessage depends on that call having run first.
        /// </summary>
        private SAPbouiCOM.EditText callaza_DBGENER_sboEPS;
        /// <summary>
        /// Worker running CALLAZA_m_AktualizaciaFirmy. A new thread is created on each generator
        /// start, and the close handler aborts the last one.
        /// </summary>
        private Thread callaza_i_WorkThread;
        /// <summary>
        /// Work list of Hashtables, one per add-on. Entry 0 is the main add-on with INDEX "0", and
        /// segment entries carry INDEX "1", "2" and so on. That digit is used in item ids such as
        /// CALLAZA_OS2A, so the list position, INDEX and the form row all agree.
        /// </summary>
        private ArrayList callaza_i_alWork = new ArrayList();
        /// <summary>
        /// Form-wide go flag. It is set during load and cleared when the main add-on's code-list
        /// files fail their checks. While it is false, buttons "1" and CALLAZA_BSnA refuse to act,
        /// and every segment entry is built with ENABLED false.
        /// </summary>
        private bool callaza_i_bEnabled = false;
        /// <summary>
        /// Cancel request. CALLAZA_BST sets it from the UI thread, and the worker reads it after
        /// each entry. The worker clears it at the start of every run.
        /// </summary>
        private bool callaza_i_bStorno = false;
        /// <summary>
        /// Becomes true once any upgrade step starts. At close it causes the restart flag and
        /// message and switches the segments off.
        /// </summary>
        private bool callaza_i_bAction = false;
        /// <summary>
        /// Path of the current log. An empty value makes the next run start a new file; a non-empty
        /// value makes it append to this file.
        /// </summary>
        private string callaza_i_sLogFile = "";
        /// <summary>
        /// Log writer passed by reference to every helper, so all steps write into one file. It is
        /// null whenever no log is open.
        /// </summary>
        private StreamWriter callaza_i_swLog = null;
        /// <summary>
        /// Text "segment name :: " put in front of each progress message for the entry being
        /// processed.
        /// </summary>
        private string callaza_i_sMessageIdent = "";
        /// <summary>
        /// Separator written between a step name and its result text in aligned log lines.
        /// </summary>
        private string callaza_i_sDistance = "\t..... ";
        /// <summary>
        /// Localized result and status texts. They are loaded once in the constructor and then
        /// either handed to the helpers or shown in the status columns.
        /// </summary>
        private string callaza_i_sExist = "";
        private string callaza_i_sGenOK = "";
        private string callaza_i_sGenChyba = "";
        private string callaza_i_sStorno = "";
        private string callaza_i_sModOK = "";
        private string callaza_i_sNotModOK = "";
        /// <summary>
        /// Status labels for the activation and up-to-date columns. In mode "U" the constructor
        /// wraps the two activation labels in parentheses.
        /// </summary>
        private string callaza_i_sAktivny = "";
        private string callaza_i_sNeaktivny = "";
        private string callaza_i_sAktualny = "";
        private string callaza_i_sNeaktualny = "";
        /// <summary>
        /// Captions placed on the row checkboxes to show which action a tick would run.
        /// </summary>
        private string callaza_i_sAktivovat = "";
        private string callaza_i_sDeaktivovat = "";
        private string callaza_i_sAktualizovat = "";
        /// <summary>
        /// Handshake with the CALLAZA_DBGENERXM form. This flag is set true when
        /// CALLAZA_m_ModulActivator opens that form, and the activate handler reacts to a result
        /// only after it has been reset to false through the public setter.
        /// </summary>
        private bool callaza_i_bActivatedDBGENERXM = false;
        /// <summary>
        /// Set through its setter when the module form is confirmed. The activate handler consumes
        /// it once.
        /// </summary>
        private bool callaza_i_bSelectedDBGENERXM = false;
        /// <summary>
        /// Set through its setter when the module form is cancelled. The activate handler only
        /// clears it.
        /// </summary>
        private bool callaza_i_bCanceledDBGENERXM = false;
        /// <summary>
        /// Work entry handed to the module form. It is the same Hashtable object as in
        /// callaza_i_alWork, not a copy, so a MODULES list stored through it is what
        /// CALLAZA_m_DBModulActivator later finds.
        /// </summary>
        private Hashtable callaza_i_htParamsDBGENERXM = null;

        #endregion

        #region Class Public Methods

        /// <summary>
        /// Chooses the main add-on and the mode from the parent. A parent of type CALLAZA_SAPMENUX
        /// in the project namespace yields its add-on's main add-on, and its CALLAZA_p_KodCiselnika
        /// becomes the mode. Any other non-null parent is cast to CALLAZA_MainAddOn and sets mode
        /// "U", so a parent of an unrelated type throws InvalidCastException here. With a null
        /// parent neither field is set and the mode stays empty.
        /// </summary>
        public CALLAZA_DBGENERX(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            if (callaza_a_ParentObject != null)
            {
                // Full type names are compared as strings, so the namespace property has to end
                // with the separator for this match to succeed.
                if (callaza_a_ParentObject.GetType().FullName == callaza_i_clsAddOn.CALLAZA_p_ProjectNamespace + "CALLAZA_SAPMENUX")
                {
                    CALLAZA_SAPMENUX l_formSAPMENU = (CALLAZA_SAPMENUX)callaza_a_ParentObject;
                    // The cast goes through object, so it compiles whatever the static type of the
                    // property is and is checked only at run time.
                    callaza_i_clsMainAddOn = (CALLAZA_MainAddOn)(object)l_formSAPMENU.CALLAZA_p_AddOn.CALLAZA_p_MainAddOn;
                    callaza_i_sMode = l_formSAPMENU.CALLAZA_p_KodCiselnika;
                }
                else
                {
                    callaza_i_clsMainAddOn = (CALLAZA_MainAddOn)callaza_a_ParentObject;
                    callaza_i_sMode = "U";
                }
            }
            // Message ids CALLAZA_DBGENERX_01 to _13 are read once here and reused for every run
            // of this form instance.
            callaza_i_sExist = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_01");
            callaza_i_sGenOK = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_02");
            callaza_i_sModOK = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_03");
            callaza_i_sNotModOK = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_13");
            callaza_i_sGenChyba = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_04");
            // The cancel text gets a leading line break, so it starts on its own line wherever it
            // is written.
            callaza_i_sStorno = "\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_05");
            callaza_i_sAktivny = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_06");
            callaza_i_sNeaktivny = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_07");
            callaza_i_sAktualny = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_08");
            callaza_i_sNeaktualny = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_09");
            callaza_i_sAktivovat = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_10");
            callaza_i_sDeaktivovat = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_11");
            callaza_i_sAktualizovat = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_DBGENERX_12");
            // In mode "U" the activation column reflects CALLAZA_p_AddOnWasActive rather than the
            // current state, and a label T is shown as "(T)".
            if (callaza_i_sMode == "U")
            {
                callaza_i_sAktivny = "(" + callaza_i_sAktivny + ")";
                callaza_i_sNeaktivny = "(" + callaza_i_sNeaktivny + ")";
            }
        }

        #endregion

        #region Class Public Properties

        /// <summary>
        /// Hides the base property with the main add-on resolved in the constructor. It is null
        /// when the form was built without a parent.
        /// </summary>
        public new CALLAZA_MainAddOn CALLAZA_p_MainAddOn
        {
            get { return callaza_i_clsMainAddOn; }
        }

        /// <summary>
        /// Hides the base property and returns the add-on that was passed to the constructor.
        /// </summary>
        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Business helper of this form's add-on. Segment-specific calls use each segment's own
        /// CALLAZA_p_Bussiness instead.
        /// </summary>
        public new CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// CALLAZA_m_ModulActivator sets this flag true. The activate handler ignores the module
        /// form's result until other code sets it back to false through this setter.
        /// </summary>
        public bool CALLAZA_p_ActivatedDBGENERXM
        {
            get { return callaza_i_bActivatedDBGENERXM; }
            set { callaza_i_bActivatedDBGENERXM = value; }
        }

        /// <summary>
        /// Write-only. The activate handler reads and clears the field.
        /// </summary>
        public bool CALLAZA_p_SelectedDBGENERXM
        {
            set { callaza_i_bSelectedDBGENERXM = value; }
        }

        public bool CALLAZA_p_CanceledDBGENERXM
        {
            set { callaza_i_bCanceledDBGENERXM = value; }
        }

        /// <summary>
        /// Null until a CALLAZA_BSnA button has been pressed in OK mode. After that it returns the
        /// entry of the row that was pressed.
        /// </summary>
        public Hashtable CALLAZA_p_ParamsDBGENERXM
        {
            get { return callaza_i_htParamsDBGENERXM; }
        }

        #endregion

        #region Class Protected Methods

        /// <summary>
        /// Builds the work list and the form state before the base load logic runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Load sequence. callaza_i_bEnabled must be true before CALLAZA_m_InitializeResources
        /// runs, because that call may clear it and then copies it into the main entry's ENABLED.
        /// The form ends in update mode when the add-on version changed, which arms button "1" at
        /// once; otherwise it stays in OK mode, where button "1" does nothing here.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                // Created before any resources are read, so the progress handlers find a bar once
                // a run starts.
                callaza_i_clsProgressBar = new CALLAZA_ProgressBar(CALLAZA_p_SboForm, "CALLAZA_EPB");

                // Six rows of items exist. By default the action checkboxes CALLAZA_OSnA are shown
                // and the module buttons CALLAZA_BSnA are hidden.
                for (int l_iCounter = 1; l_iCounter <= 6; l_iCounter++)
                {
                    ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_OS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboItem).Visible = true;
                    ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_BS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboItem).Visible = false;
                }

                // Mode "A" only changes the title. Mode "M" also swaps checkboxes for module
                // buttons, and mode "U" keeps the default title and layout.
                if (callaza_i_sMode == "A")
                {
                    CALLAZA_p_SboForm.Title = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_LoadForm_01");
                }
                else if (callaza_i_sMode == "M")
                {
                    CALLAZA_p_SboForm.Title = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_LoadForm_02");
                    for (int l_iCounter = 1; l_iCounter <= 6; l_iCounter++)
                    {
                        ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_OS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboItem).Visible = false;
                        ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_BS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboItem).Visible = true;
                    }
                }
                // Reset here so that each load starts enabled; only the main add-on's code-list
                // checks can clear the flag again.
                callaza_i_bEnabled = true;
                CALLAZA_m_InitializeResources();
                CALLAZA_m_InitializeResourcesS();
                // The version-changed flag decides whether the upgrade can be started straight
                // away with button "1".
                if (CALLAZA_p_AddOn.CALLAZA_p_AddonVersionChanged)
                {
                    CALLAZA_m_ModeUpdate();
                }
                else
                {
                    CALLAZA_m_ModeOk();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // After the baseline exists, every call lays the items out again from it.
                // Bottom-pinned items keep their stored distance: with ClientHeight 450 and
                // CALLAZA_EPS at top 400 the stored value is 50, so after the form grows to 600
                // the top becomes 550. R02 is centred, so client width 800 and item width 300 give
                // left 250. Its height reaches one pixel below CALLAZA_LS62, using LS62's top from
                // before this pass. Row-6 items reuse the stored row-5 tops.
                if (callaza_i_bResize)
                {
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_R02")).Left = CALLAZA_p_SboForm.ClientWidth / 2 - ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_R02")).Width / 2;
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_R02")).Height = ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS62")).Top + ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS62")).Height + 1 - ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_R02")).Top;
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_R01")).Width = CALLAZA_p_SboForm.ClientWidth - 10;
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_R01")).Height = (int)callaza_i_htResize["CALLAZA_R01_H"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_EPS")).Top = CALLAZA_p_SboForm.ClientHeight - (int)callaza_i_htResize["CALLAZA_EPS_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_EPS")).Width = CALLAZA_p_SboForm.ClientWidth - 10;
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_EPB")).Top = CALLAZA_p_SboForm.ClientHeight - (int)callaza_i_htResize["CALLAZA_EPB_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_EPB")).Width = CALLAZA_p_SboForm.ClientWidth - 10;
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS5N")).Top = (int)callaza_i_htResize["CALLAZA_LS5N_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_ES5N")).Top = (int)callaza_i_htResize["CALLAZA_LS5N_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_ES5A")).Top = (int)callaza_i_htResize["CALLAZA_LS5N_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS51")).Top = (int)callaza_i_htResize["CALLAZA_LS51_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_ES5V1")).Top = (int)callaza_i_htResize["CALLAZA_LS51_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_ES5O")).Top = (int)callaza_i_htResize["CALLAZA_LS51_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS52")).Top = (int)callaza_i_htResize["CALLAZA_LS52_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_ES5V2")).Top = (int)callaza_i_htResize["CALLAZA_LS52_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_OS5A")).Top = (int)callaza_i_htResize["CALLAZA_LS52_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_BS5A")).Top = (int)callaza_i_htResize["CALLAZA_LS52_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS6N")).Top = (int)callaza_i_htResize["CALLAZA_LS5N_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_ES6N")).Top = (int)callaza_i_htResize["CALLAZA_LS5N_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_ES6A")).Top = (int)callaza_i_htResize["CALLAZA_LS5N_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS61")).Top = (int)callaza_i_htResize["CALLAZA_LS51_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_ES6V1")).Top = (int)callaza_i_htResize["CALLAZA_LS51_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_ES6O")).Top = (int)callaza_i_htResize["CALLAZA_LS51_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS62")).Top = (int)callaza_i_htResize["CALLAZA_LS52_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_ES6V2")).Top = (int)callaza_i_htResize["CALLAZA_LS52_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_OS6A")).Top = (int)callaza_i_htResize["CALLAZA_LS52_T"];
                    ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_BS6A")).Top = (int)callaza_i_htResize["CALLAZA_LS52_T"];

                }
                else
                {
                    // Panel items are stored as distances from the bottom of the client area, and
                    // the row labels as absolute tops.
                    callaza_i_htResize.Add("CALLAZA_R01_H", ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_R01")).Height);
                    callaza_i_htResize.Add("CALLAZA_EPS_T", CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_EPS")).Top);
                    callaza_i_htResize.Add("CALLAZA_EPB_T", CALLAZA_p_SboForm.ClientHeight - ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_EPB")).Top);
                    callaza_i_htResize.Add("CALLAZA_LS5N_T", ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS5N")).Top);
                    callaza_i_htResize.Add("CALLAZA_LS51_T", ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS51")).Top);
                    callaza_i_htResize.Add("CALLAZA_LS52_T", ((SAPbouiCOM.Item)CALLAZA_p_SboForm.Items.Item("CALLAZA_LS52")).Top);

                    // Set only after all six Add calls have run. An exception before this point
                    // leaves the flag false.
                    callaza_i_bResize = true;
                }

            }
            catch
            {
            }

            // The base handler runs whatever happened above, because the catch swallows layout
            // errors.
            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs after the base handler. When the module form has reported a confirmed selection and
        /// CALLAZA_p_ActivatedDBGENERXM has been reset, the form is switched to update mode. The
        /// next press of "1" then runs CALLAZA_m_DBModulActivator in mode "M".
        /// </summary>
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);

            try
            {
                if (callaza_i_bSelectedDBGENERXM == true && callaza_i_bActivatedDBGENERXM == false) // znamena, ze bol spusteny a bola kliknuta OK
                {
                    callaza_i_bSelectedDBGENERXM = false;
                    // The switch is skipped when the form is already in update mode.
                    if (CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                        CALLAZA_m_ModeUpdate();
                }
                else if (callaza_i_bCanceledDBGENERXM == true && callaza_i_bActivatedDBGENERXM == false) // znamena, ze bol spusteny a bola kliknuta CANCEL
                {
                    callaza_i_bCanceledDBGENERXM = false;
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Acts before SAP processes the press. Button "1" dispatches only when the form is in
        /// update mode; in any other mode the press goes straight to the base handler. The
        /// mode-specific actions run synchronously, except for "U", whose worker returns at once.
        /// When callaza_i_bEnabled is false, the press is cancelled and a message is shown.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                switch (pVal.ItemUID)
                {
                    case "1":
                        // FormMode arrives as an int in the event, so the enum value is cast for
                        // the comparison.
                        if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                            break;
                        if (callaza_i_bEnabled == true)
                        {
                            // With an empty or unknown mode, nothing is called here and the press
                            // still bubbles to the base handler.
                            if (callaza_i_sMode == "A")
                                CALLAZA_m_DBActivator();
                            else if (callaza_i_sMode == "U")
                                CALLAZA_m_DBGenerator();
                            else if (callaza_i_sMode == "M")
                                CALLAZA_m_DBModulActivator();
                        }
                        else
                        {
                            BubbleEvent = false;
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                        }
                        break;

                    // Module buttons act only in OK mode. The row digit is the eleventh character
                    // of the id: "CALLAZA_BS3A".Substring(10, 1) is "3", which selects entry 3 of
                    // callaza_i_alWork. The ids carry a single digit, so this scheme fits at most
                    // nine rows.
                    case "CALLAZA_BS1A":
                    case "CALLAZA_BS2A":
                    case "CALLAZA_BS3A":
                    case "CALLAZA_BS4A":
                    case "CALLAZA_BS5A":
                    case "CALLAZA_BS6A":
                        if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                            break;
                        if (callaza_i_bEnabled == true)
                        {
                            // The digit string is turned into the list index by
                            // CALLAZA_m_ModulActivator.
                            CALLAZA_m_ModulActivator(pVal.ItemUID.Substring(10, 1));
                        }
                        else
                        {
                            BubbleEvent = false;
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                        }
                        break;

                    // Cancel runs on the UI thread while the worker is busy. It sets the form flag
                    // checked between entries, plus the storno flag of each helper that is alive
                    // at that moment. The helper fields are null between steps, so the checks
                    // avoid a null reference.
                    case "CALLAZA_BST":
                        callaza_i_bStorno = true;
                        if (callaza_i_clsDBGenerSQL != null)
                            callaza_i_clsDBGenerSQL.CALLAZA_p_Storno = true;
                        if (callaza_i_clsCodeListSQL != null)
                            callaza_i_clsCodeListSQL.CALLAZA_p_Storno = true;
                        if (callaza_i_clsUdfProcessor != null)
                            callaza_i_clsUdfProcessor.CALLAZA_p_Storno = true;
                        break;
                }
            }
            catch
            {
            }

            // BubbleEvent is false only after a refused press. An exception above leaves it true,
            // so the base handler still runs.
            if (BubbleEvent)
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Close cleanup. Metadata auto refresh is turned back on because the worker switched it
        /// off. A running worker is aborted and the log is closed. The rest runs only if the
        /// matching conditions hold, and any exception is swallowed so that the base close handler
        /// always runs.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                callaza_i_clsAddOn.CALLAZA_p_SboApplication.MetadataAutoRefresh = true;
                // An already aborted thread is not aborted again.
                if (callaza_i_WorkThread != null && callaza_i_WorkThread.ThreadState != System.Threading.ThreadState.Aborted)
                    callaza_i_WorkThread.Abort();
                CALLAZA_m_CloseLog();
                // In mode "U", once the main add-on reports every segment upgraded, the upgrade
                // menu entries listed in the second argument are removed under this add-on's
                // prefix and code.
                if (callaza_i_sMode == "U" && CALLAZA_p_MainAddOn.CALLAZA_p_AllSegmentsUpgraded)
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_DeleteMenuItem(callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace + callaza_i_clsAddOn.CALLAZA_p_AddOnCode + "_", "3328;43523;AddOnA;Aktualizacia;UpgradeN");
                }
                // When any step ran in this session, the main add-on is told a restart is required
                // and the user is informed. Then every segment entry is marked inactive with its
                // menu deleted, and finally this add-on's own menu is deleted.
                if (callaza_i_bAction)
                {
                    callaza_i_clsMainAddOn.CALLAZA_p_RestartRequired = true;
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_FORM_CLOSE_BeforeActionFALSE_01");
                    // %par1% in the localized text is replaced with the add-on name.
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_i_clsAddOn.CALLAZA_p_AddOnName);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    // segmenty sa vypnu
                    CALLAZA.Base.AddOn.CALLAZA_AddOn l_clsAddOn;
                    // Segments are reached through callaza_i_alWork, so only segments that got an
                    // entry during load are switched off. The main entry is skipped here and
                    // handled by the call after the loop.
                    foreach (Hashtable l_htTemp in callaza_i_alWork)
                    {
                        l_clsAddOn = (CALLAZA.Base.AddOn.CALLAZA_AddOn)l_htTemp["CLASS"];
                        if ((bool)l_htTemp["MAIN"] == false)
                        {
                            l_clsAddOn.CALLAZA_p_AddOnActive = false;
                            l_clsAddOn.CALLAZA_m_DeleteMenu();
                        }
                    }
                    callaza_i_clsAddOn.CALLAZA_m_DeleteMenu();
                }
            }
            catch
            {
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Class Private Methods

        /// <summary>
        /// Builds the work entry of the main add-on (INDEX "0"). Item counts from the shipped
        /// datasets later size the progress total, and the versions installed in the company come
        /// from the version table; both go into the entry. It also checks the code-list file for
        /// the required CLC and clears callaza_i_bEnabled with a message when that file is missing
        /// or does not match. The entry is added even when disabled, so the list starts with the
        /// main add-on.
        /// </summary>
        private void CALLAZA_m_InitializeResources()
        {
            string l_sAddOnCode = "";
            string l_sAddOnName = "";
            string l_sAddOnVersion = "";
            DataSet l_dsCompanyDataSet = null;
            DataSet l_dsSPDataSet = null;
            DataSet l_dsOBDataSet = null;
            DataSet l_dsCLDataSet = null;
            DataSet l_dsUPDataSet = null;
            string l_sCompanyVersion = "";
            string l_sSPVersion = "";
            string l_sOBVersion = "";
            string l_sCLVersion = "";
            string l_sUPVersion = "";
            int l_iCompanyCount = 0;
            int l_iSPCount = 0;
            int l_iOBCount = 0;
            int l_iCLCount = 0;
            int l_iUDFCount = 0;
            int l_iUPCount = 0;

            // The main add-on's shipped version is taken from table MainAddon, first row, column
            // mainaddonversion. A dataset without that row throws.
            if (callaza_i_clsAddOn.CALLAZA_p_AddOnDataset != null)
            {
                DataSet l_dsAddOnDataSet = callaza_i_clsAddOn.CALLAZA_p_AddOnDataset;
                l_sAddOnName = callaza_i_clsAddOn.CALLAZA_p_AddOnName;
                l_sAddOnCode = callaza_i_clsAddOn.CALLAZA_p_AddOnCode;
                l_sAddOnVersion = l_dsAddOnDataSet.Tables["MainAddon"].Rows[0]["mainaddonversion"].ToString();
            }

            if (callaza_i_clsAddOn.CALLAZA_p_CompanyDataset != null)
            {
                l_dsCompanyDataSet = callaza_i_clsAddOn.CALLAZA_p_CompanyDataset;
                // The company count is tables plus columns, as computed by
                // CALLAZA_m_GetPocetPoloziekDB.
                l_iCompanyCount = CALLAZA_m_GetPocetPoloziekDB(l_dsCompanyDataSet);
                l_sCompanyVersion = l_dsCompanyDataSet.Tables["Company"].Rows[0]["version"].ToString();
            }

            if (callaza_i_clsAddOn.CALLAZA_p_SPDataset != null)
            {
                l_dsSPDataSet = callaza_i_clsAddOn.CALLAZA_p_SPDataset;
                // Procedures, functions and indexes are summed, each table only if present: 5
                // procedures, 2 functions and 3 indexes give 10.
                if (l_dsSPDataSet.Tables.Contains("procedure"))
                    l_iSPCount += l_dsSPDataSet.Tables["procedure"].Rows.Count;
                if (l_dsSPDataSet.Tables.Contains("function"))
                    l_iSPCount += l_dsSPDataSet.Tables["function"].Rows.Count;
                if (l_dsSPDataSet.Tables.Contains("index"))
                    l_iSPCount += l_dsSPDataSet.Tables["index"].Rows.Count;
                l_sSPVersion = l_dsSPDataSet.Tables["SP"].Rows[0]["version"].ToString();
            }

            if (callaza_i_clsAddOn.CALLAZA_p_OBDataset != null)
            {
                l_dsOBDataSet = callaza_i_clsAddOn.CALLAZA_p_OBDataset;
                // One progress item per row of table Object. The version comes from the first row
                // of table OB.
                l_iOBCount = l_dsOBDataSet.Tables["Object"].Rows.Count;
                l_sOBVersion = l_dsOBDataSet.Tables["OB"].Rows[0]["version"].ToString();
            }

            if (callaza_i_clsAddOn.CALLAZA_p_UPDataset != null)
            {
                l_dsUPDataSet = callaza_i_clsAddOn.CALLAZA_p_UPDataset;
                // Permission rows are counted from table Permission, while the version is read
                // from table Permissions.
                l_iUPCount = l_dsUPDataSet.Tables["Permission"].Rows.Count;
                l_sUPVersion = l_dsUPDataSet.Tables["Permissions"].Rows[0]["version"].ToString();
            }

            // Version list of 14 strings. Positions 0 to 6 hold the installed ad, db, sp, ob, cl,
            // up and tdb values, or empty strings when no version table exists. Positions 7 to 13
            // hold the shipped add-on, company, SP, OB, required CL, UP and TDB file versions in
            // the same order, so item i pairs with item i+7.
            ArrayList l_alAddOnVersions = new ArrayList();
            Hashtable l_htTableVerX = new Hashtable();

            // kontrolna verzia    
            string l_sTableVerX = callaza_i_clsAddOn.CALLAZA_p_TableVERXX;
            // Fills l_htTableVerX from the version table. The keys ad, db, sp, ob, cl, clc, akt,
            // up, tdb and pk are then read with ToString, so the call must store a non-null value
            // under each of them even when it returns false.
            bool l_bAddOnTableExists = CALLAZA_p_Bussiness.CALLAZA_m_CheckVersionTable88(l_sTableVerX, l_sAddOnCode, true, ref l_htTableVerX, false);
            string l_sAddOnVersionEX = l_htTableVerX["ad"].ToString();
            string l_sVersionEXdb = l_htTableVerX["db"].ToString();
            string l_sVersionEXsp = l_htTableVerX["sp"].ToString();
            string l_sVersionEXob = l_htTableVerX["ob"].ToString();
            string l_sVersionEXcl = l_htTableVerX["cl"].ToString();
            string l_sVersionEXclc = l_htTableVerX["clc"].ToString();
            string l_sActivated = l_htTableVerX["akt"].ToString();
            string l_sVersionEXup = l_htTableVerX["up"].ToString();
            string l_sVersionEXtdb = l_htTableVerX["tdb"].ToString();

            // Name, shipped version and required CLC go to the header fields. The installed
            // version goes to CALLAZA_EAD1 only when the version table exists.
            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EAN", l_sAddOnName);
            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EAD2", l_sAddOnVersion);
            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ECLC", callaza_i_clsAddOn.CALLAZA_p_CLCReq);

            if (l_bAddOnTableExists)
            {
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EAD1", l_sAddOnVersionEX);
                l_alAddOnVersions.Add(l_sAddOnVersionEX);
                l_alAddOnVersions.Add(l_sVersionEXdb);
                l_alAddOnVersions.Add(l_sVersionEXsp);
                l_alAddOnVersions.Add(l_sVersionEXob);
                l_alAddOnVersions.Add(l_sVersionEXcl);
                l_alAddOnVersions.Add(l_sVersionEXup);
                l_alAddOnVersions.Add(l_sVersionEXtdb);
            }
            else
            {
                l_alAddOnVersions.Add("");
                l_alAddOnVersions.Add("");
                l_alAddOnVersions.Add("");
                l_alAddOnVersions.Add("");
                l_alAddOnVersions.Add("");
                l_alAddOnVersions.Add("");
                l_alAddOnVersions.Add("");
            }

            l_alAddOnVersions.Add(l_sAddOnVersion);
            l_alAddOnVersions.Add(l_sCompanyVersion);
            l_alAddOnVersions.Add(l_sSPVersion);
            l_alAddOnVersions.Add(l_sOBVersion);
            l_alAddOnVersions.Add(callaza_i_clsAddOn.CALLAZA_p_CompanyCLVersionReq);
            l_alAddOnVersions.Add(l_sUPVersion);
            l_alAddOnVersions.Add(callaza_i_clsAddOn.CALLAZA_p_CompanyTDBFileVersion);

            string l_sCodeListXML = "";
            string l_sCodeListXSD = "";
            string l_sCodeListUDFXML = "";
            string l_sCodeListUDFXSD = "";

            // Code lists are checked only when the company's code-list test or TDB test failed and
            // a code-list version is required. Otherwise CL_CNT and CL_UDFCNT stay 0 and all four
            // file paths stay empty.
            if (callaza_i_clsAddOn.CALLAZA_p_CompanyCLTestOK == false || callaza_i_clsAddOn.CALLAZA_p_CompanyTDBTestOK == false)
            {
                if (callaza_i_clsAddOn.CALLAZA_p_CompanyCLVersionReq != "")
                {
                    // File names join the directory, "CodeList_", the main add-on's required CLC
                    // and the extension. The schema sits in the schema directory under the same
                    // base name.
                    l_sCodeListXML = callaza_i_clsAddOn.CALLAZA_p_CodeListDirectoryPath + "CodeList_" + callaza_i_clsMainAddOn.CALLAZA_p_CLCReq + callaza_i_clsAddOn.CALLAZA_p_CodeListExtension;
                    l_sCodeListXSD = callaza_i_clsAddOn.CALLAZA_p_SchemaDirectoryPath + "CodeList_" + callaza_i_clsMainAddOn.CALLAZA_p_CLCReq + callaza_i_clsAddOn.CALLAZA_p_SchemaExtension;
                    if (File.Exists(l_sCodeListXML))
                    {
                        l_dsCLDataSet = new DataSet();
                        // The schema is read before the data so that the rows load into the
                        // declared tables. A missing schema file makes ReadXmlSchema throw, which
                        // ends the load.
                        l_dsCLDataSet.ReadXmlSchema(l_sCodeListXSD);
                        l_dsCLDataSet.ReadXml(l_sCodeListXML);
                        // The file must contain both tables, the CLC and Version columns, and at
                        // least one CodeList row. A file that fails this test is neither counted
                        // nor treated as an error.
                        if (l_dsCLDataSet.Tables.Contains("CodeList") && l_dsCLDataSet.Tables.Contains("SubCodeList") && l_dsCLDataSet.Tables["CodeList"].Columns.Contains("CLC") && l_dsCLDataSet.Tables["CodeList"].Columns.Contains("Version") && l_dsCLDataSet.Tables["CodeList"].Rows.Count > 0)
                        {
                            string l_sCLC;
                            l_sCLC = l_dsCLDataSet.Tables["CodeList"].Rows[0]["CLC"].ToString();
                            l_sCLVersion = l_dsCLDataSet.Tables["CodeList"].Rows[0]["Version"].ToString();
                        
                            // Outcomes: a matching CLC and version counts the rows. A matching CLC
                            // with another version disables with message _03. Another CLC disables
                            // with _02, and a missing file disables with _01. Each message is
                            // followed by the file path.
                            if (l_sCLC == callaza_i_clsMainAddOn.CALLAZA_p_CLCReq)
                            {
                                if (l_sCLVersion == callaza_i_clsAddOn.CALLAZA_p_CompanyCLVersionReq)
                                {
                                    foreach (DataTable l_dt in l_dsCLDataSet.Tables)
                                    {
                                        if (l_dt.TableName == "SubCodeList")
                                        {
                                            string l_sSboTable;
                                            foreach (DataRow l_dr in l_dt.Rows)
                                            {
                                                l_sSboTable = l_dr["SboTable"].ToString();
                                                // A SubCodeList row counts when its SboTable
                                                // contains the add-on prefix, or the second prefix
                                                // when that is non-empty. Matching rows with Records
                                                // 10 and 4 add 11 and 5, giving 16.
                                                if ((l_sSboTable.IndexOf(callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace) != -1) || (callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace2 != "" && l_sSboTable.IndexOf(callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace2) != -1))
                                                    l_iCLCount += base.CALLAZA_m_ParseInt(l_dr["Records"].ToString()) + 1; // +1 lebo pridavam aj definiciu ciselnika
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    callaza_i_bEnabled = false;
                                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_InitializeResources_03");
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + l_sCodeListXML, 1, "", "", "");
                                }
                            }
                            else
                            {
                                callaza_i_bEnabled = false;
                                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_InitializeResources_02");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + l_sCodeListXML, 1, "", "", "");
                            }
                        }
                        l_dsCLDataSet.Dispose();
                        l_dsCLDataSet = null;
                    }
                    else
                    {
                        callaza_i_bEnabled = false;
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_InitializeResources_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + l_sCodeListXML, 1, "", "", "");
                    }

                    // UDF definitions in the ComboUdf_ file are counted whenever code lists are
                    // checked, even if the code-list file was missing. A missing UDF file is
                    // silent and leaves the count at 0.
                    l_sCodeListUDFXML = callaza_i_clsAddOn.CALLAZA_p_CodeListUdfDirectoryPath + "ComboUdf_" + callaza_i_clsMainAddOn.CALLAZA_p_CLCReq + callaza_i_clsAddOn.CALLAZA_p_CodeListExtension;
                    l_sCodeListUDFXSD = callaza_i_clsAddOn.CALLAZA_p_SchemaDirectoryPath + "ComboUdf_" + callaza_i_clsMainAddOn.CALLAZA_p_CLCReq + callaza_i_clsAddOn.CALLAZA_p_SchemaExtension;
                    if (File.Exists(l_sCodeListUDFXML))
                    {
                        l_dsCLDataSet = new DataSet();
                        l_dsCLDataSet.ReadXmlSchema(l_sCodeListUDFXSD);
                        l_dsCLDataSet.ReadXml(l_sCodeListUDFXML);
                        if (l_dsCLDataSet.Tables.Contains("UDF"))
                            l_iUDFCount += l_dsCLDataSet.Tables["UDF"].Rows.Count;
                        l_dsCLDataSet.Dispose();
                        l_dsCLDataSet = null;
                    }
                }
            }

            // Keys shared with the segment entries: *_DS datasets, *_CNT progress counts, *_OK
            // company test results and *_FV shipped versions. The main entry has an empty
            // BEFORESQL, ACTION "N" and AKT "Y", and its ENABLED copies callaza_i_bEnabled.
            Hashtable l_htTemp = new Hashtable();
            l_htTemp.Add("INDEX", "0");
            l_htTemp.Add("MAIN", true);
            // The stored key of the existing version record. CALLAZA_m_WriteResultToCompany
            // inserts a new record when it is empty and then replaces it with the new key.
            l_htTemp.Add("PK", l_htTableVerX["pk"].ToString());
            l_htTemp.Add("ACOD", l_sAddOnCode);
            l_htTemp.Add("ANAM", l_sAddOnName);
            l_htTemp.Add("AVER", l_sAddOnVersion);
            l_htTemp.Add("AVEREX", l_sAddOnVersionEX);
            l_htTemp.Add("TABLE", l_sTableVerX);
            l_htTemp.Add("BEFORESQL", "");
            l_htTemp.Add("COMPANY_DS", l_dsCompanyDataSet);
            l_htTemp.Add("COMPANY_CNT", l_iCompanyCount);
            l_htTemp.Add("COMPANY_OK", callaza_i_clsAddOn.CALLAZA_p_CompanyTestOK);
            l_htTemp.Add("COMPANY_FV", l_sCompanyVersion);
            l_htTemp.Add("SP_DS", l_dsSPDataSet);
            l_htTemp.Add("SP_CNT", l_iSPCount);
            l_htTemp.Add("SP_OK", callaza_i_clsAddOn.CALLAZA_p_CompanySPTestOK);
            l_htTemp.Add("SP_FV", l_sSPVersion);
            l_htTemp.Add("OB_DS", l_dsOBDataSet);
            l_htTemp.Add("OB_CNT", l_iOBCount);
            l_htTemp.Add("OB_OK", callaza_i_clsAddOn.CALLAZA_p_CompanyOBTestOK);
            l_htTemp.Add("OB_FV", l_sOBVersion);
            l_htTemp.Add("CL_XML", l_sCodeListXML);
            l_htTemp.Add("CL_XSD", l_sCodeListXSD);
            l_htTemp.Add("CL_CNT", l_iCLCount);
            l_htTemp.Add("CL_OK", callaza_i_clsAddOn.CALLAZA_p_CompanyCLTestOK);
            l_htTemp.Add("CL_FV", callaza_i_clsAddOn.CALLAZA_p_CompanyCLVersionReq);
            // CL_VCLSDT and CL_VCLSAL start empty. CALLAZA_m_ImportCodeList fills CL_VCLSDT for
            // segment entries only.
            l_htTemp.Add("CL_VCLSDT", null);
            l_htTemp.Add("CL_VCLSAL", null);
            l_htTemp.Add("CL_UDFXML", l_sCodeListUDFXML);
            l_htTemp.Add("CL_UDFXSD", l_sCodeListUDFXSD);
            l_htTemp.Add("CL_UDFCNT", l_iUDFCount);
            l_htTemp.Add("ACTION", "N");
            l_htTemp.Add("AKT", "Y");
            l_htTemp.Add("OK", false);
            l_htTemp.Add("VERSIONS", l_alAddOnVersions);
            l_htTemp.Add("VER2007", null);
            // CLASS holds the add-on object itself, so the steps, the activator and the close
            // handler can change its state through the entry.
            l_htTemp.Add("CLASS", callaza_i_clsAddOn);
            l_htTemp.Add("START", false);
            l_htTemp.Add("ENABLED", callaza_i_bEnabled);
            l_htTemp.Add("MODULES", null);
            l_htTemp.Add("SPECIFIC", null);
            l_htTemp.Add("UP_DS", l_dsUPDataSet);
            l_htTemp.Add("UP_CNT", l_iUPCount);
            l_htTemp.Add("UP_OK", callaza_i_clsAddOn.CALLAZA_p_CompanyUPTestOK);
            l_htTemp.Add("UP_FV", l_sUPVersion);
            l_htTemp.Add("TDB_OK", callaza_i_clsAddOn.CALLAZA_p_CompanyTDBTestOK);
            l_htTemp.Add("TDB_FV", callaza_i_clsAddOn.CALLAZA_p_CompanyTDBFileVersion);
            l_htTemp.Add("TDB_FVX", l_sVersionEXtdb);
            callaza_i_alWork.Add(l_htTemp);

            // Shown after the entry has been added, in addition to any specific code-list message
            // above.
            if (callaza_i_bEnabled == false)
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_InitializeResources_04");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Builds one work entry per segment of the main add-on, numbered 1, 2 and so on in the
        /// order the segment dictionary enumerates. That number picks the form row whose items this
        /// method fills. For each segment it reads the shipped counts and versions, looks up
        /// installed versions, decides from the mode which action the row checkbox offers, checks
        /// the code-list files and reads any before-SQL. A segment whose checks fail keeps its
        /// entry with ENABLED false and a disabled checkbox.
        /// </summary>
        private void CALLAZA_m_InitializeResourcesS()
        {
            string l_sAddOnCode = "";
            string l_sAddOnName = "";
            string l_sAddOnVersion = "";
            DataSet l_dsCompanyDataSet = null;
            DataSet l_dsSPDataSet = null;
            DataSet l_dsOBDataSet = null;
            DataSet l_dsCLDataSet = null;
            DataSet l_dsUPDataSet = null;
            string l_sCompanyVersion = "";
            string l_sSPVersion = "";
            string l_sOBVersion = "";
            string l_sCLVersion = "";
            string l_sUPVersion = "";
            int l_iCompanyCount = 0;
            int l_iSPCount = 0;
            int l_iOBCount = 0;
            int l_iCLCount = 0;
            int l_iUDFCount = 0;
            int l_iUPCount = 0;
            bool l_bEnabled = true;
            CALLAZA.Base.AddOn.CALLAZA_AddOn l_clsAddSegm;
            int l_iCounter = 0;

            // With no segments, the list holds only the main entry.
            if (callaza_i_clsMainAddOn.CALLAZA_p_Segments.Count > 0)
            {
                foreach (KeyValuePair<string, List<CALLAZA.Base.MainAddOn.CALLAZA_Segment>> l_kpSegment in callaza_i_clsMainAddOn.CALLAZA_p_Segments)
                {
                    // Each segment starts enabled; only its own code-list checks can clear
                    // l_bEnabled.
                    l_bEnabled = true;
                    l_iCounter++;
                    // Only the first segment object of each dictionary value is used.
                    l_clsAddSegm = l_kpSegment.Value[0].CALLAZA_p_Class;
                    l_dsCompanyDataSet = null;
                    l_dsSPDataSet = null;
                    l_dsOBDataSet = null;
                    l_dsCLDataSet = null;
                    l_dsUPDataSet = null;
                    l_sCompanyVersion = "";
                    l_sSPVersion = "";
                    l_sOBVersion = "";
                    l_sCLVersion = "";
                    l_sUPVersion = "";
                    l_iCompanyCount = 0;
                    l_iSPCount = 0;
                    l_iOBCount = 0;
                    l_iCLCount = 0;
                    l_iUDFCount = 0;
                    l_iUPCount = 0;

                    if (l_clsAddSegm.CALLAZA_p_AddOnDataset != null)
                    {
                        DataSet l_dsAddOnDataSet = l_clsAddSegm.CALLAZA_p_AddOnDataset;
                        l_sAddOnName = l_clsAddSegm.CALLAZA_p_AddOnName;
                        l_sAddOnCode = l_clsAddSegm.CALLAZA_p_AddOnCode;
                        // Segments read table Addon, column addonversion, unlike the main add-on's
                        // MainAddon table.
                        l_sAddOnVersion = l_clsAddSegm.CALLAZA_p_AddOnDataset.Tables["Addon"].Rows[0]["addonversion"].ToString();
                    }

                    if (l_clsAddSegm.CALLAZA_p_CompanyDataset != null)
                    {
                        l_dsCompanyDataSet = l_clsAddSegm.CALLAZA_p_CompanyDataset;
                        l_iCompanyCount = CALLAZA_m_GetPocetPoloziekDB(l_dsCompanyDataSet);
                        l_sCompanyVersion = l_dsCompanyDataSet.Tables["Company"].Rows[0]["version"].ToString();
                    }

                    if (l_clsAddSegm.CALLAZA_p_SPDataset != null)
                    {
                        l_dsSPDataSet = l_clsAddSegm.CALLAZA_p_SPDataset;
                        if (l_dsSPDataSet.Tables.Contains("procedure"))
                            l_iSPCount += l_dsSPDataSet.Tables["procedure"].Rows.Count;
                        if (l_dsSPDataSet.Tables.Contains("function"))
                            l_iSPCount += l_dsSPDataSet.Tables["function"].Rows.Count;
                        if (l_dsSPDataSet.Tables.Contains("index"))
                            l_iSPCount += l_dsSPDataSet.Tables["index"].Rows.Count;
                        l_sSPVersion = l_dsSPDataSet.Tables["SP"].Rows[0]["version"].ToString();
                    }

                    if (l_clsAddSegm.CALLAZA_p_OBDataset != null)
                    {
                        l_dsOBDataSet = l_clsAddSegm.CALLAZA_p_OBDataset;
                        l_iOBCount = l_dsOBDataSet.Tables["Object"].Rows.Count;
                        l_sOBVersion = l_dsOBDataSet.Tables["OB"].Rows[0]["version"].ToString();
                    }

                    if (l_clsAddSegm.CALLAZA_p_UPDataset != null)
                    {
                        l_dsUPDataSet = l_clsAddSegm.CALLAZA_p_UPDataset;
                        l_iUPCount = l_dsUPDataSet.Tables["Permission"].Rows.Count;
                        l_sUPVersion = l_dsUPDataSet.Tables["Permissions"].Rows[0]["version"].ToString();
                    }

                    ArrayList l_alAddOnVersions = new ArrayList();
                    Hashtable l_htTableVerX = new Hashtable();

                    // kontrolna verzia    
                    string l_sTableVerX = callaza_i_clsAddOn.CALLAZA_p_TableSEGMXX;
                    // Segments are looked up in the segment version table with the third argument
                    // false, where the main add-on passes true.
                    bool l_bAddOnTableExists = CALLAZA_p_Bussiness.CALLAZA_m_CheckVersionTable88(l_sTableVerX, l_sAddOnCode, false, ref l_htTableVerX, false);
                    string l_sAddOnVersionEX = l_htTableVerX["ad"].ToString();
                    string l_sVersionEXdb = l_htTableVerX["db"].ToString();
                    string l_sVersionEXsp = l_htTableVerX["sp"].ToString();
                    string l_sVersionEXob = l_htTableVerX["ob"].ToString();
                    string l_sVersionEXcl = l_htTableVerX["cl"].ToString();
                    string l_sVersionEXclc = l_htTableVerX["clc"].ToString();
                    string l_sActivated = l_htTableVerX["akt"].ToString();
                    string l_sVersionEXup = l_htTableVerX["up"].ToString();
                    string l_sVersionEXtdb = l_htTableVerX["tdb"].ToString();

                    string l_sActivation = "";
                    string l_sActualization = "";
                    string l_sActionNew = "";
                    string l_sActionText = "";
                    string l_sActivatedNew = "";
                    string l_sVersionEXupg = "";

                    bool l_bAddOnTable2007Exists = false;
                    DataTable dt2007 = null;
                    // Fallback when the segment table has no record: the older table named prefix
                    // + "VER" is read. Its values replace the version strings, while up and tdb
                    // keep what the first lookup gave.
                    if (l_bAddOnTableExists == false)
                    {
                        l_sTableVerX = callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace + "VER";
                        l_bAddOnTable2007Exists = CALLAZA_p_Bussiness.CALLAZA_m_CheckVersionTable2007(l_sTableVerX, l_sAddOnCode, ref l_htTableVerX);
                        l_sAddOnVersionEX = l_htTableVerX["ad"].ToString();
                        l_sVersionEXdb = l_htTableVerX["db"].ToString();
                        l_sVersionEXsp = l_htTableVerX["sp"].ToString();
                        l_sVersionEXob = l_htTableVerX["ob"].ToString();
                        l_sVersionEXcl = l_htTableVerX["cl"].ToString();
                        l_sVersionEXclc = l_htTableVerX["clc"].ToString();
                        l_sActivated = l_htTableVerX["akt"].ToString();
                    }
                    if (!l_bAddOnTableExists)
                    {
                        if (l_bAddOnTable2007Exists)
                        {
                            // The result of CALLAZA_m_MoveVersionTable2007 is kept as VER2007.
                            // CALLAZA_m_WriteResultToCompany inserts one record per row of it
                            // before writing the new record.
                            dt2007 = CALLAZA_p_Bussiness.CALLAZA_m_MoveVersionTable2007(l_sTableVerX, l_sAddOnCode);
                        }
                        // Whichever table was read, TABLE ends up as the segment table, so new
                        // records are written there in every case.
                        l_sTableVerX = callaza_i_clsAddOn.CALLAZA_p_TableSEGMXX;
                    }

                    // Mode "A": a segment that was active, has a version record and is not up to
                    // date is forced to deactivation with SPECIFIC "Y". Any other out-of-date
                    // segment gets "-". An up-to-date segment toggles: active offers "D" with AKT
                    // "N", inactive offers "A" with AKT "Y".
                    if (callaza_i_sMode == "A")
                    {
                        l_sActivation = (l_clsAddSegm.CALLAZA_p_AddOnActive ? callaza_i_sAktivny : callaza_i_sNeaktivny);
                        l_sActualization = (l_clsAddSegm.CALLAZA_p_AddOnAllOK ? callaza_i_sAktualny : callaza_i_sNeaktualny);
                        if (l_clsAddSegm.CALLAZA_p_AddOnWasActive && (bool)l_bAddOnTableExists && l_clsAddSegm.CALLAZA_p_AddOnAllOK == false)
                        {
                            l_sActionNew = "D";
                            l_sActionText = callaza_i_sDeaktivovat; // oznac pre Deaktiviciu aj ked bude deAktualna
                            l_sActivatedNew = "N";
                            l_sVersionEXupg = "Y";
                        }
                        else
                        {
                            if (!l_clsAddSegm.CALLAZA_p_AddOnAllOK)
                            {
                                l_sActionNew = "-";
                                l_sActionText = "-";
                            }
                            else
                            {
                                // urobit AKTIVIZACIU
                                if (l_clsAddSegm.CALLAZA_p_AddOnActive)
                                {
                                    l_sActionNew = "D";
                                    l_sActionText = callaza_i_sDeaktivovat; // oznac pre Deaktiviciu 
                                    l_sActivatedNew = "N";
                                }
                                else
                                {
                                    l_sActionNew = "A";
                                    l_sActionText = callaza_i_sAktivovat; // oznac pre Aktivaciu
                                    l_sActivatedNew = "Y";
                                }
                            }
                        }
                    }
                    else if (callaza_i_sMode == "M")
                    {
                        // Mode "M" chooses no action and leaves ACTION empty. The row's module
                        // button is enabled only for an up-to-date, active segment that has at
                        // least one module.
                        l_sActivation = (l_clsAddSegm.CALLAZA_p_AddOnActive ? callaza_i_sAktivny : callaza_i_sNeaktivny);
                        l_sActualization = (l_clsAddSegm.CALLAZA_p_AddOnAllOK ? callaza_i_sAktualny : callaza_i_sNeaktualny);
                        if (l_clsAddSegm.CALLAZA_p_AddOnAllOK && l_clsAddSegm.CALLAZA_p_AddOnActive)
                        {
                            if (l_clsAddSegm.CALLAZA_p_Moduls.Count > 0)
                                ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_BS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboItem).Enabled = true;
                            else
                                ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_BS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboItem).Enabled = false;
                        }
                        else
                        {
                            ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_BS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboItem).Enabled = false;
                        }
                    }
                    else if (callaza_i_sMode == "U")
                    {
                        // Mode "U": up-to-date segments get "-". Others get "U" and keep their
                        // installed activation, so "Y" stays "Y" and any other value, including
                        // empty, becomes "N".
                        l_sActivation = (l_clsAddSegm.CALLAZA_p_AddOnWasActive ? callaza_i_sAktivny : callaza_i_sNeaktivny);
                        l_sActualization = (l_clsAddSegm.CALLAZA_p_AddOnAllOK ? callaza_i_sAktualny : callaza_i_sNeaktualny);
                        if (l_clsAddSegm.CALLAZA_p_AddOnAllOK)
                        {
                            l_sActionNew = "-";
                            l_sActionText = "-";
                        }
                        else
                        {
                            l_sActionNew = "U";
                            l_sActionText = callaza_i_sAktualizovat;
                            l_sActivatedNew = (l_sActivated == "Y" ? "Y" : "N");
                        }
                    }

                    // Row items are addressed by the counter: the second segment fills
                    // CALLAZA_ES2N, CALLAZA_ES2V2, CALLAZA_ES2A and CALLAZA_ES2O.
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ES" + l_iCounter.ToString() + "N", l_sAddOnName);
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ES" + l_iCounter.ToString() + "V2", l_sAddOnVersion);
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ES" + l_iCounter.ToString() + "A", l_sActivation);
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ES" + l_iCounter.ToString() + "O", l_sActualization);
                    // Outside mode "M" the checkbox shows the action text. It is enabled here only
                    // when an action other than "-" was chosen.
                    if (callaza_i_sMode != "M")
                    {
                        ((SAPbouiCOM.CheckBox)CALLAZA_p_Items["CALLAZA_OS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboCheckBox).Caption = l_sActionText;
                        if (l_sActionNew != "-")
                            ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_OS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboItem).Enabled = true;
                    }

                    // Installed versions count as known when either the segment table or the older
                    // table had a record.
                    if (l_bAddOnTableExists || l_bAddOnTable2007Exists)
                    {
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ES" + l_iCounter.ToString() + "V1", l_sAddOnVersionEX);
                        l_alAddOnVersions.Add(l_sAddOnVersionEX);
                        l_alAddOnVersions.Add(l_sVersionEXdb);
                        l_alAddOnVersions.Add(l_sVersionEXsp);
                        l_alAddOnVersions.Add(l_sVersionEXob);
                        l_alAddOnVersions.Add(l_sVersionEXcl);
                        l_alAddOnVersions.Add(l_sVersionEXup);
                        l_alAddOnVersions.Add(l_sVersionEXtdb);
                    }
                    else
                    {
                        l_alAddOnVersions.Add("");
                        l_alAddOnVersions.Add("");
                        l_alAddOnVersions.Add("");
                        l_alAddOnVersions.Add("");
                        l_alAddOnVersions.Add("");
                        l_alAddOnVersions.Add("");
                        l_alAddOnVersions.Add("");
                    }

                    l_alAddOnVersions.Add(l_sAddOnVersion);
                    l_alAddOnVersions.Add(l_sCompanyVersion);
                    l_alAddOnVersions.Add(l_sSPVersion);
                    l_alAddOnVersions.Add(l_sOBVersion);
                    l_alAddOnVersions.Add(l_clsAddSegm.CALLAZA_p_CompanyCLVersionReq);
                    l_alAddOnVersions.Add(l_sUPVersion);
                    // Slot 13 of the version list, and later TDB_OK and TDB_FV, take the TDB
                    // values of the main add-on rather than the segment's.
                    l_alAddOnVersions.Add(callaza_i_clsAddOn.CALLAZA_p_CompanyTDBFileVersion);


                    string l_sCodeListXML = "";
                    string l_sCodeListXSD = "";
                    string l_sCodeListUDFXML = "";
                    string l_sCodeListUDFXSD = "";

                    // Same code-list checks as for the main add-on, but paths and versions come
                    // from the segment while the CLC stays the main add-on's. Failures clear only
                    // this segment's l_bEnabled and use the _S message ids.
                    if (l_clsAddSegm.CALLAZA_p_CompanyCLTestOK == false || l_clsAddSegm.CALLAZA_p_CompanyTDBTestOK == false)
                    {
                        if (l_clsAddSegm.CALLAZA_p_CompanyCLVersionReq != "")
                        {
                            l_sCodeListXML = l_clsAddSegm.CALLAZA_p_CodeListDirectoryPath + "CodeList_" + callaza_i_clsMainAddOn.CALLAZA_p_CLCReq + l_clsAddSegm.CALLAZA_p_CodeListExtension;
                            l_sCodeListXSD = l_clsAddSegm.CALLAZA_p_SchemaDirectoryPath + "CodeList_" + callaza_i_clsMainAddOn.CALLAZA_p_CLCReq + l_clsAddSegm.CALLAZA_p_SchemaExtension;
                            if (File.Exists(l_sCodeListXML))
                            {
                                l_dsCLDataSet = new DataSet();
                                l_dsCLDataSet.ReadXmlSchema(l_sCodeListXSD);
                                l_dsCLDataSet.ReadXml(l_sCodeListXML);
                                if (l_dsCLDataSet.Tables.Contains("CodeList") && l_dsCLDataSet.Tables.Contains("SubCodeList") && l_dsCLDataSet.Tables["CodeList"].Columns.Contains("CLC") && l_dsCLDataSet.Tables["CodeList"].Columns.Contains("Version") && l_dsCLDataSet.Tables["CodeList"].Rows.Count > 0)
                                {
                                    string l_sCLC;
                                    l_sCLC = l_dsCLDataSet.Tables["CodeList"].Rows[0]["CLC"].ToString();
                                    l_sCLVersion = l_dsCLDataSet.Tables["CodeList"].Rows[0]["Version"].ToString();
                                
                                    if (l_sCLC == callaza_i_clsMainAddOn.CALLAZA_p_CLCReq)
                                    {
                                        if (l_sCLVersion == l_clsAddSegm.CALLAZA_p_CompanyCLVersionReq)
                                        {
                                            foreach (DataTable l_dt in l_dsCLDataSet.Tables)
                                            {
                                                if (l_dt.TableName == "SubCodeList")
                                                {
                                                    string l_sSboTable;
                                                    foreach (DataRow l_dr in l_dt.Rows)
                                                    {
                                                        l_sSboTable = l_dr["SboTable"].ToString();
                                                        if ((l_sSboTable.IndexOf(l_clsAddSegm.CALLAZA_p_PrefixNamespace) != -1) || (l_clsAddSegm.CALLAZA_p_PrefixNamespace2 != "" && l_sSboTable.IndexOf(l_clsAddSegm.CALLAZA_p_PrefixNamespace2) != -1))
                                                            l_iCLCount += base.CALLAZA_m_ParseInt(l_dr["Records"].ToString()) + 1; // +1 lebo pridavam aj definiciu ciselnika
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            l_bEnabled = false;
                                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_InitializeResourcesS_03");
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + l_sCodeListXML, 1, "", "", "");
                                        }
                                    }
                                    else
                                    {
                                        l_bEnabled = false;
                                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_InitializeResourcesS_02");
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + l_sCodeListXML, 1, "", "", "");
                                    }
                                }
                                l_dsCLDataSet.Dispose();
                                l_dsCLDataSet = null;
                            }
                            else
                            {
                                l_bEnabled = false;
                                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_InitializeResourcesS_01");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + l_sCodeListXML, 1, "", "", "");
                            }

                            l_sCodeListUDFXML = l_clsAddSegm.CALLAZA_p_CodeListUdfDirectoryPath + "ComboUdf_" + callaza_i_clsMainAddOn.CALLAZA_p_CLCReq + l_clsAddSegm.CALLAZA_p_CodeListExtension;
                            l_sCodeListUDFXSD = l_clsAddSegm.CALLAZA_p_SchemaDirectoryPath + "ComboUdf_" + callaza_i_clsMainAddOn.CALLAZA_p_CLCReq + l_clsAddSegm.CALLAZA_p_SchemaExtension;
                            if (File.Exists(l_sCodeListUDFXML))
                            {
                                l_dsCLDataSet = new DataSet();
                                l_dsCLDataSet.ReadXmlSchema(l_sCodeListUDFXSD);
                                l_dsCLDataSet.ReadXml(l_sCodeListUDFXML);
                                if (l_dsCLDataSet.Tables.Contains("UDF"))
                                    l_iUDFCount += l_dsCLDataSet.Tables["UDF"].Rows.Count;
                                l_dsCLDataSet.Dispose();
                                l_dsCLDataSet = null;
                            }
                        }
                    }


                    // test na specificke doplnky
                    string l_sXML = l_clsAddSegm.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_DBGENERX" + l_clsAddSegm.CALLAZA_p_SqlSourceExtension;
                    // A segment may ship a file named CALLAZA_DBGENERX, with its SQL source
                    // extension, in its SQL directory. The statement read from it becomes
                    // BEFORESQL and runs first in the upgrade chain. A read error leaves it empty,
                    // which skips that step.
                    string l_sSpecific = "";
                    if (File.Exists(l_sXML))
                    {
                        try
                        {
                            l_sSpecific = l_clsAddSegm.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(l_sXML, 1);
                        }
                        catch { }
                    }

                    // Segment entries use the same keys as the main entry, with MAIN false and
                    // INDEX equal to the row number.
                    Hashtable l_htTemp = new Hashtable();
                    l_htTemp.Add("INDEX", l_iCounter.ToString());
                    l_htTemp.Add("MAIN", false);
                    // PK is taken only when the segment table had a record. An empty PK makes
                    // CALLAZA_m_WriteResultToCompany insert a new version record.
                    l_htTemp.Add("PK", (bool)l_bAddOnTableExists ? l_htTableVerX["pk"].ToString() : "");
                    l_htTemp.Add("ACOD", l_sAddOnCode);
                    l_htTemp.Add("ANAM", l_sAddOnName);
                    l_htTemp.Add("AVER", l_sAddOnVersion);
                    l_htTemp.Add("AVEREX", l_sAddOnVersionEX);
                    l_htTemp.Add("TABLE", l_sTableVerX);
                    l_htTemp.Add("BEFORESQL", l_sSpecific);
                    l_htTemp.Add("COMPANY_DS", l_dsCompanyDataSet);
                    l_htTemp.Add("COMPANY_CNT", l_iCompanyCount);
                    l_htTemp.Add("COMPANY_OK", l_clsAddSegm.CALLAZA_p_CompanyTestOK);
                    l_htTemp.Add("COMPANY_FV", l_sCompanyVersion);
                    l_htTemp.Add("SP_DS", l_dsSPDataSet);
                    l_htTemp.Add("SP_CNT", l_iSPCount);
                    l_htTemp.Add("SP_OK", l_clsAddSegm.CALLAZA_p_CompanySPTestOK);
                    l_htTemp.Add("SP_FV", l_sSPVersion);
                    l_htTemp.Add("OB_DS", l_dsOBDataSet);
                    l_htTemp.Add("OB_CNT", l_iOBCount);
                    l_htTemp.Add("OB_OK", l_clsAddSegm.CALLAZA_p_CompanyOBTestOK);
                    l_htTemp.Add("OB_FV", l_sOBVersion);
                    l_htTemp.Add("CL_XML", l_sCodeListXML);
                    l_htTemp.Add("CL_XSD", l_sCodeListXSD);
                    l_htTemp.Add("CL_CNT", l_iCLCount);
                    l_htTemp.Add("CL_OK", l_clsAddSegm.CALLAZA_p_CompanyCLTestOK);
                    l_htTemp.Add("CL_FV", l_clsAddSegm.CALLAZA_p_CompanyCLVersionReq);
                    l_htTemp.Add("CL_VCLSDT", null);
                    l_htTemp.Add("CL_VCLSAL", null);
                    l_htTemp.Add("CL_UDFXML", l_sCodeListUDFXML);
                    l_htTemp.Add("CL_UDFXSD", l_sCodeListUDFXSD);
                    l_htTemp.Add("CL_UDFCNT", l_iUDFCount);
                    // ACTION and AKT carry the choice made above. The worker and
                    // CALLAZA_m_DBActivator skip entries whose ACTION is "-".
                    l_htTemp.Add("ACTION", l_sActionNew);
                    l_htTemp.Add("AKT", l_sActivatedNew);
                    l_htTemp.Add("OK", false);
                    l_htTemp.Add("VERSIONS", l_alAddOnVersions);
                    l_htTemp.Add("VER2007", dt2007);
                    l_htTemp.Add("CLASS", l_clsAddSegm);
                    l_htTemp.Add("START", false);
                    // A failed main add-on check disables every segment entry as well.
                    l_htTemp.Add("ENABLED", (bool)callaza_i_bEnabled && (bool)l_bEnabled);
                    l_htTemp.Add("MODULES", null);
                    // SPECIFIC carries the forced-deactivation mark "Y" from mode "A", so that
                    // CALLAZA_m_WriteActivationToCompany also clears CALLAZA_p_AddOnWasActive.
                    l_htTemp.Add("SPECIFIC", l_sVersionEXupg);
                    l_htTemp.Add("UP_DS", l_dsUPDataSet);
                    l_htTemp.Add("UP_CNT", l_iUPCount);
                    l_htTemp.Add("UP_OK", l_clsAddSegm.CALLAZA_p_CompanyUPTestOK);
                    l_htTemp.Add("UP_FV", l_sUPVersion);
                    l_htTemp.Add("TDB_OK", callaza_i_clsAddOn.CALLAZA_p_CompanyTDBTestOK);
                    l_htTemp.Add("TDB_FV", callaza_i_clsAddOn.CALLAZA_p_CompanyTDBFileVersion);
                    l_htTemp.Add("TDB_FVX", l_sVersionEXtdb);
                    callaza_i_alWork.Add(l_htTemp);

                    // The entry keeps the action chosen above; only the row checkbox is disabled
                    // and, outside mode "M", given the caption "-".
                    if (l_bEnabled == false)
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_InitializeResourcesS_04");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", l_clsAddSegm.CALLAZA_p_AddOnName);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        l_sActionNew = "-";
                        if (callaza_i_sMode != "M")
                        {
                            ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_OS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboItem).Enabled = false;
                            ((SAPbouiCOM.CheckBox)CALLAZA_p_Items["CALLAZA_OS" + l_iCounter.ToString() + "A"].CALLAZA_p_SboCheckBox).Caption = l_sActionNew;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts tables and their columns in a company definition. Each row of table Table adds
        /// one, plus one per child row through relation Table_Column, so 2 tables with 3 and 4
        /// columns give 9. The relation must exist in the dataset, because GetChildRows throws for
        /// an unknown relation name.
        /// </summary>
        private int CALLAZA_m_GetPocetPoloziekDB(DataSet callaza_a_dsCompanyDataSet)
        {
            int l_iCompCount = 0;

            foreach (DataRow l_drTable in callaza_a_dsCompanyDataSet.Tables["Table"].Rows)
            {
                foreach (DataRow l_drColumn in l_drTable.GetChildRows("Table_Column"))
                {
                    l_iCompCount++;
                }
                l_iCompCount++;
            }
            return l_iCompCount;
        }

        /// <summary>
        /// Starts the upgrade in mode "U". CALLAZA_m_InitItems runs first because it binds the
        /// progress edit text the worker writes to. The worker then runs
        /// CALLAZA_m_AktualizaciaFirmy while this handler returns, and the form is put back into
        /// update mode right away.
        /// </summary>
        private void CALLAZA_m_DBGenerator()
        {
            try
            {
                // nastavenia itemov a progressbaru
                CALLAZA_m_InitItems();
                callaza_i_WorkThread = new Thread(new ThreadStart(CALLAZA_m_AktualizaciaFirmy));
                callaza_i_WorkThread.Start();
                CALLAZA_m_ModeUpdate();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Resets the progress display: it clears CALLAZA_EPS and CALLAZA_EPB, restores the bar and
        /// leaves the form in OK mode. It is called before each run and again at the end of a run.
        /// </summary>
        private void CALLAZA_m_InitItems()
        {
            try
            {
                callaza_DBGENER_sboEPS = (SAPbouiCOM.EditText)CALLAZA_p_SboForm.Items.Item("CALLAZA_EPS").Specific;
                callaza_DBGENER_sboEPS.String = "";
                callaza_i_clsProgressBar.CALLAZA_m_Restore();
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EPB", "");
                CALLAZA_m_ModeOk();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Upgrade run on the worker thread. Nothing is processed unless the add-on's CLC test
        /// passed. A first pass totals the progress count. A second pass takes each selected entry
        /// through the step chain, writes its version record when every step passed, and stops
        /// early on cancel. The UI is then updated for success or failure, the log is closed and
        /// the buttons are released. Any exception is shown in a message box.
        /// </summary>
        private void CALLAZA_m_AktualizaciaFirmy()
        {
            try
            {
                // Cleared at the start so that a cancel from an earlier run does not stop this
                // one.
                callaza_i_bStorno = false;
                CALLAZA_m_SwitchItemEnable("1", false);
                CALLAZA_m_SwitchItemEnable("2", false);
                if (CALLAZA_p_AddOn.CALLAZA_p_CLCTestOK)
                {
                    int l_iCounter;
                    // l_iProcessActionCount is the fixed total, and l_iProcessCacnelActionCount
                    // the running count that every step advances by reference.
                    int l_iProcessActionCount = 0;
                    int l_iProcessCacnelActionCount = 0;
                    callaza_i_iProcessMessageWidth = 50;
                    // Metadata auto refresh stays off for the rest of the session; only the close
                    // handler turns it back on.
                    callaza_i_clsAddOn.CALLAZA_p_SboApplication.MetadataAutoRefresh = false;
                    string l_sIndex = "";

                    foreach (Hashtable l_htTemp in callaza_i_alWork)
                    {
                        l_sIndex = (string)l_htTemp["INDEX"];
                        // Selection rule used by both passes: the main entry always, a segment
                        // only when its row checkbox is ticked and its ACTION is not "-". && binds
                        // tighter than ||, so MAIN alone is enough.
                        if ((bool)l_htTemp["MAIN"] || ((SAPbouiCOM.CheckBox)CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_SboCheckBox).Checked && l_htTemp["ACTION"].ToString() != "-")
                        {
                            // Only enabled entries add to the total, and only the counts of parts
                            // that failed. COMPANY_OK false with 9 items plus CL_OK false with 16
                            // code-list and 4 UDF items give 29. Procedures and code lists also
                            // count when only TDB_OK is false.
                            if ((bool)l_htTemp["ENABLED"] == true)
                            {
                                if ((bool)l_htTemp["COMPANY_OK"] == false)
                                    l_iProcessActionCount += (int)l_htTemp["COMPANY_CNT"];
                                if ((bool)l_htTemp["SP_OK"] == false || (bool)l_htTemp["TDB_OK"] == false)
                                    l_iProcessActionCount += (int)l_htTemp["SP_CNT"];
                                if ((bool)l_htTemp["OB_OK"] == false)
                                    l_iProcessActionCount += (int)l_htTemp["OB_CNT"];
                                if ((bool)l_htTemp["CL_OK"] == false || (bool)l_htTemp["TDB_OK"] == false)
                                    l_iProcessActionCount += (int)l_htTemp["CL_CNT"] + (int)l_htTemp["CL_UDFCNT"];
                                if ((bool)l_htTemp["UP_OK"] == false)
                                    l_iProcessActionCount += (int)l_htTemp["UP_CNT"];
                            }
                        }
                    }

                    // vytvor log
                    bool l_bAllOK = false;
                    // A new file is started when no log path is set; otherwise the existing file
                    // is appended to. If the log cannot be opened, no entry is processed and the
                    // buttons are still released below.
                    if (CALLAZA_m_CreateLog(callaza_i_sLogFile == ""))
                    {
                        l_bAllOK = true;
                        // l_clsAddOn is reused for each entry. l_sSMSubject collects the mail
                        // subject built by m_PrepareUpgradeMail across all entries that succeed.
                        CALLAZA.Base.AddOn.CALLAZA_AddOn l_clsAddOn = null;
                        string l_sSMSubject = "";
                        foreach (Hashtable l_htTemp in callaza_i_alWork)
                        {
                            l_sIndex = (string)l_htTemp["INDEX"];
                            if ((bool)l_htTemp["MAIN"] || ((SAPbouiCOM.CheckBox)CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_SboCheckBox).Checked && l_htTemp["ACTION"].ToString() != "-")
                            {
                                // The cancel button is offered only once a segment entry is being
                                // processed.
                                if ((bool)l_htTemp["MAIN"] == false) CALLAZA_m_SwitchItemEnable("CALLAZA_BST", true);
                                // l_iCounter counts the steps run for this entry, so START is true
                                // only for the first step that runs. The value is stored in the
                                // entry before each step so that the step can read it.
                                l_iCounter = 0;
                                // Each step flag starts true, is set false when its step begins,
                                // and then takes the step's result. A skipped step leaves its flag
                                // true, so later steps still run.
                                bool l_bStart = true;
                                bool l_bStepBeforeSQL = true;
                                bool l_bStepCompany = true;
                                bool l_bStepSP = true;
                                bool l_bStepOB = true;
                                bool l_bStepBatch = true;
                                bool l_bStepCL = true;
                                bool l_bStepAft = true;
                                bool l_bStepModuls = true;
                                bool l_bStepRpts = true;
                                bool l_bStepRptSAPMenu = true;
                                bool l_bDontCare = true;
                                l_clsAddOn = (CALLAZA.Base.AddOn.CALLAZA_AddOn)l_htTemp["CLASS"];
                                callaza_i_sMessageIdent = l_htTemp["ANAM"].ToString() + " :: ";
                                // Shows the entry's name prefix before any step message is added.
                                CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent);

                                //<STEP - BEFORESQLACTIONS>

                                if (l_htTemp["BEFORESQL"].ToString() != "")
                                {
                                    // Before-SQL runs only for a segment that shipped a statement.
                                    // If it fails, every later step of the entry is blocked.
                                    callaza_i_bAction = true;
                                    l_bStepBeforeSQL = false;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bStepBeforeSQL = CALLAZA_m_BeforeSQLActions(l_clsAddOn, l_htTemp);
                                }

                                //</STEP - BEFORESQLACTIONS>

                                //<STEP - COMPANY>

                                if (l_bStepBeforeSQL && (bool)l_htTemp["COMPANY_OK"] == false)
                                {
                                    // The company structure is generated only when the company
                                    // test failed.
                                    callaza_i_bAction = true;
                                    l_bStepCompany = false;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bStepCompany = CALLAZA_m_GenerateStructureDB(l_clsAddOn, l_htTemp, l_iProcessActionCount, ref l_iProcessCacnelActionCount);
                                }

                                //</STEP - COMPANY>

                                //<STEP - SP>

                                if (l_bStepBeforeSQL && l_bStepCompany && l_htTemp["SP_FV"].ToString() != String.Empty &&
                                    ((bool)l_htTemp["SP_OK"] == false || (bool)l_htTemp["TDB_OK"] == false))
                                {
                                    // Stored procedures need a shipped SP version. They rerun when
                                    // either the SP test or the TDB test failed.
                                    callaza_i_bAction = true;
                                    l_bStepSP = false;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bStepSP = CALLAZA_m_GenerateStoredProcedures(l_clsAddOn, l_htTemp, l_iProcessActionCount, ref l_iProcessCacnelActionCount);
                                }

                                //</STEP - SP>

                                //<STEP - OB>

                                if (l_bStepBeforeSQL && l_bStepCompany && l_bStepSP && l_htTemp["OB_FV"].ToString() != String.Empty && (bool)l_htTemp["OB_OK"] == false)
                                {
                                    // Objects need a shipped OB version and run only when the OB
                                    // test failed.
                                    callaza_i_bAction = true;
                                    l_bStepOB = false;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bStepOB = CALLAZA_m_GenerateObjects(l_clsAddOn, l_htTemp, l_iProcessActionCount, ref l_iProcessCacnelActionCount);
                                }

                                //</STEP - OB>

                                //<STEP - BATCHACTIONS>

                                if (l_bStepBeforeSQL && l_bStepCompany && l_bStepSP && l_bStepOB)
                                {
                                    // Batch actions are entered whenever the earlier steps passed,
                                    // so every processed entry sets callaza_i_bAction. The step
                                    // itself succeeds when no batch procedure exists.
                                    callaza_i_bAction = true;
                                    l_bStepBatch = false;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bStepBatch = CALLAZA_m_BatchActions(l_clsAddOn, l_htTemp);
                                }

                                //</STEP - BATCHACTIONS>

                                //<STEP - CLC>

                                if (l_bStepBeforeSQL && l_bStepCompany && l_bStepSP && l_bStepOB && l_bStepBatch && l_htTemp["CL_FV"].ToString() != String.Empty &&
                                    ((bool)l_htTemp["CL_OK"] == false || (bool)l_htTemp["TDB_OK"] == false))
                                {
                                    // Code lists need a required version. They rerun on a failed
                                    // code-list test or a failed TDB test.
                                    callaza_i_bAction = true;
                                    l_bStepCL = false;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bStepCL = CALLAZA_m_ImportCodeList(l_clsAddOn, l_htTemp, l_iProcessActionCount, ref l_iProcessCacnelActionCount);
                                }

                                //</STEP - CLC>

                                //<STEP - UP>

                                if (l_bStepBeforeSQL && l_bStepCompany && l_bStepSP && l_bStepOB && l_bStepBatch && l_bStepCL &&
                                    l_htTemp["UP_FV"].ToString() != String.Empty && (bool)l_htTemp["UP_OK"] == false)
                                {
                                    // User permissions: l_bDontCare takes this step's result and
                                    // still gates every step after it.
                                    callaza_i_bAction = true;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bDontCare = CALLAZA_m_GenerateUserPermissionTree(l_clsAddOn, l_htTemp, l_iProcessActionCount, ref l_iProcessCacnelActionCount);
                                }

                                //</STEP - UP>

                                //<STEP - AFTERACTIONS>

                                if (l_bStepBeforeSQL && l_bStepCompany && l_bStepSP && l_bStepOB && l_bStepBatch && l_bStepCL && l_bDontCare)
                                {
                                    // After-actions, modules, reports and report menus follow in
                                    // this order, each only after all earlier steps returned true.
                                    callaza_i_bAction = true;
                                    l_bStepAft = false;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bStepAft = CALLAZA_m_AfterActions(l_clsAddOn, l_htTemp);
                                }

                                //</STEP - AFTERACTIONS>

                                //<STEP - SETMODULS>

                                if (l_bStepBeforeSQL && l_bStepCompany && l_bStepSP && l_bStepOB && l_bStepBatch && l_bStepCL && l_bDontCare && l_bStepAft)
                                {
                                    // The module step does nothing for the main entry or for a
                                    // segment without modules, and then returns true.
                                    callaza_i_bAction = true;
                                    l_bStepModuls = false;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bStepModuls = CALLAZA_m_SetModuls(l_clsAddOn, l_htTemp);
                                }

                                //</STEP - SETMODULS>

                                //<STEP - SETRPTS>

                                if (l_bStepBeforeSQL && l_bStepCompany && l_bStepSP && l_bStepOB && l_bStepBatch && l_bStepCL && l_bDontCare && l_bStepAft && l_bStepModuls)
                                {
                                    // The report step depends on the main add-on's
                                    // CALLAZA_p_Functionality88 as well as on the segment having
                                    // reports.
                                    callaza_i_bAction = true;
                                    l_bStepRpts = false;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bStepRpts = CALLAZA_m_SetRpts(l_clsAddOn, l_htTemp);
                                }

                                //</STEP - SETRPTS>

                                //<STEP - SETRPTSAPMENU>

                                if (l_bStepBeforeSQL && l_bStepCompany && l_bStepSP && l_bStepOB && l_bStepBatch && l_bStepCL && l_bDontCare && l_bStepAft && l_bStepModuls && l_bStepRpts)
                                {
                                    // Last step of the chain: report menu entries, for segments
                                    // that enable them.
                                    callaza_i_bAction = true;
                                    l_bStepRptSAPMenu = false;
                                    l_bStart = (l_iCounter == 0);
                                    l_iCounter++;
                                    l_htTemp["START"] = l_bStart;
                                    l_bStepRptSAPMenu = CALLAZA_m_SetRptSAPMenus(l_clsAddOn, l_htTemp);
                                }

                                //</STEP - SETRPTSAPMENU>

                                if (l_bStepBeforeSQL && l_bStepCompany && l_bStepSP && l_bStepOB && l_bStepBatch && l_bStepCL && l_bDontCare && l_bStepAft && l_bStepModuls && l_bStepRpts && l_bStepRptSAPMenu)
                                {
                                    l_bAllOK &= CALLAZA_m_WriteResultToCompany(l_clsAddOn, l_htTemp);
                                    // The subject is passed by reference and grows over the
                                    // entries; an empty result means no mail is sent below.
                                    CALLAZA_p_Bussiness.m_PrepareUpgradeMail((bool)l_htTemp["MAIN"], ref l_clsAddOn, ref l_sSMSubject);
                                }
                                else
                                {
                                    l_bAllOK = false;
                                }

                            }
                            else
                            {
                                // Rows that were not selected are disabled.
                                if ((bool)l_htTemp["MAIN"] == false)
                                {
                                    ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_SboItem).Enabled = false;
                                }
                            }
                            // Cancel is checked after each entry. Steps of the current entry see
                            // it only through their helpers' storno flags, and the code below
                            // still runs with the l_bAllOK gathered so far.
                            if (callaza_i_bStorno == true)
                                break;
                        }

                        // Success path: the upgrade mail is sent when a subject was gathered.
                        // Every entry is then walked to record the outcome flags and update the
                        // rows.
                        if (l_bAllOK == true)
                        {
                            if (l_sSMSubject != "")
                            {
                                CALLAZA_p_Bussiness.m_SendUpgradeMail(l_sSMSubject);
                            }
                            bool l_bAllMainSegmentsUpgraded = false;
                            bool l_bUpgradeNotCompleted = true;

                            foreach (Hashtable l_htTemp in callaza_i_alWork)
                            {
                                l_clsAddOn = (CALLAZA.Base.AddOn.CALLAZA_AddOn)l_htTemp["CLASS"];
                                // START is cleared on every entry so that none is marked as in its
                                // first step after the run.
                                l_htTemp["START"] = false;
                                // resetni vsetky tie OK na true, aby sa to dalej neprocesovalo
                                l_htTemp["COMPANY_OK"] = true;
                                l_htTemp["SP_OK"] = true;
                                l_htTemp["OB_OK"] = true;
                                l_htTemp["CL_OK"] = true;
                                l_htTemp["UP_OK"] = true;
                                l_htTemp["TDB_OK"] = true;
                                if ((bool)l_htTemp["MAIN"])
                                {
                                    // The main entry overwrites both accumulators, so it has to
                                    // stay first in callaza_i_alWork. Main up to date, segment 1
                                    // up to date, and segment 2 active before but not up to date
                                    // give AllSegmentsUpgraded false and UpgradeNotCompleted true.
                                    l_bAllMainSegmentsUpgraded = l_clsAddOn.CALLAZA_p_AddOnAllOK;
                                    l_bUpgradeNotCompleted = !l_clsAddOn.CALLAZA_p_AddOnAllOK;
                                    CALLAZA_p_Items["CALLAZA_EAD1"].CALLAZA_p_ValueConverted = l_htTemp["AVER"].ToString();
                                    l_htTemp["AVEREX"] = l_htTemp["AVER"];
                                }
                                else
                                {
                                    l_bAllMainSegmentsUpgraded &= l_clsAddOn.CALLAZA_p_AddOnAllOK;
                                    l_bUpgradeNotCompleted |= (l_clsAddOn.CALLAZA_p_AddOnWasActive && !l_clsAddOn.CALLAZA_p_AddOnAllOK);
                                    // Rows that ran show the shipped version as installed. The
                                    // checkbox is unticked, its caption emptied and the row
                                    // disabled, and the status is set to up to date.
                                    if (l_htTemp["ACTION"].ToString() != "-")
                                    {
                                        l_sIndex = (string)l_htTemp["INDEX"];
                                        if (((SAPbouiCOM.CheckBox)CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_SboCheckBox).Checked)
                                        {
                                            l_htTemp["AVEREX"] = l_htTemp["AVER"];
                                            CALLAZA_p_Items["CALLAZA_ES" + l_sIndex + "V1"].CALLAZA_p_ValueConverted = l_htTemp["AVER"].ToString();
                                            CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_ValueConverted = "N";
                                            ((SAPbouiCOM.CheckBox)CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_SboCheckBox).Caption = "";
                                            CALLAZA_p_Items["CALLAZA_ES" + l_sIndex + "O"].CALLAZA_p_ValueConverted = callaza_i_sAktualny;
                                            ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_SboItem).Enabled = false;
                                        }
                                    }
                                }
                            }
                            // The close handler reads AllSegmentsUpgraded to decide whether to
                            // remove the upgrade menu entries.
                            callaza_i_clsMainAddOn.CALLAZA_p_AllSegmentsUpgraded = l_bAllMainSegmentsUpgraded;
                            callaza_i_clsMainAddOn.CALLAZA_p_UpgradeNotCompleted = l_bUpgradeNotCompleted;
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_AktualizaciaFirmy_01");
                            CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, "\r\n" + callaza_i_sErrMsg);
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            CALLAZA_m_ModeOk();
                        }
                        else
                        {
                            // Failure path: every actionable segment row still enabled is unticked
                            // and disabled, whether or not its steps ran. The message ends with
                            // the path of the log.
                            foreach (Hashtable l_htTemp in callaza_i_alWork)
                            {
                                // spavime v pripade ze je enabled aj ked sa nic nedelo
                                if ((bool)l_htTemp["MAIN"] == false && l_htTemp["ACTION"].ToString() != "-")
                                {
                                    l_sIndex = (string)l_htTemp["INDEX"];
                                    if (((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_SboItem).Enabled == true)
                                    {
                                        CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_ValueConverted = "N";
                                        ((SAPbouiCOM.CheckBox)CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_SboCheckBox).Caption = "";
                                        ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_SboItem).Enabled = false;
                                    }
                                }
                            }
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_AktualizaciaFirmy_02");
                            CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, "\r\n" + callaza_i_sErrMsg);
                            callaza_i_sErrMsg += "\r\n" + CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_AktualizaciaFirmy_03");
                            callaza_i_sErrMsg += callaza_i_sLogFile;
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        // Closing also clears the log path, so the next run starts a new file.
                        CALLAZA_m_CloseLog();
                    }
                }
                // Reached after success or failure, and also when the CLC test failed and nothing
                // ran.
                CALLAZA_m_SwitchItemEnable("1", true);
                CALLAZA_m_SwitchItemEnable("2", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BST", false);
                // Leaves the form in OK mode, so button "1" does nothing until the form is put
                // back into update mode.
                CALLAZA_m_InitItems();
            }
            catch (Exception ex)
            {
                // Error path: the log and buttons are released and the exception text is shown;
                // the progress display is not reset.
                CALLAZA_m_CloseLog();
                CALLAZA_m_SwitchItemEnable("1", true);
                CALLAZA_m_SwitchItemEnable("2", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BST", false);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Runs the segment's before-SQL statement through the segment's own business helper,
        /// logged under "PRIMARY UPDATE". A success writes an aligned OK line. A failure logs and
        /// shows the error text and returns false, which stops the chain.
        /// </summary>
        private bool CALLAZA_m_BeforeSQLActions(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp)
        {
            bool l_bBeforeSQLActions = false;
            try
            {
                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_a_clsAddSegm, callaza_a_htTemp, "PRIMARY UPDATE");
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_BeforeSQLActions_01");
                CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                string l_sErrorDescription = "";
                l_bBeforeSQLActions = callaza_a_clsAddSegm.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_a_htTemp["BEFORESQL"].ToString(), out l_sErrorDescription);
                if (l_bBeforeSQLActions == true)
                {
                    CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, "BeforeSQLActions" + callaza_i_sDistance + callaza_i_sGenOK, callaza_i_sDistance);
                }
                else
                {
                    CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_ErrorWriteLog(callaza_i_swLog, callaza_i_clsAddOn, l_sErrorDescription);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sErrorDescription, 1, "", "", "");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return l_bBeforeSQLActions;
        }

        /// <summary>
        /// Generates the company structure for one entry through a new CALLAZA_DBGenerSQL. It
        /// writes to the shared log and reports progress through CALLAZA_m_OnInsertingDB. The
        /// running count is passed by reference, so the bar keeps rising across steps and entries
        /// towards the total from the first pass.
        /// </summary>
        private bool CALLAZA_m_GenerateStructureDB(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            bool l_bDBGen = false;
            // The field is cleared first so that the cancel button cannot reach a helper left over
            // from an earlier step.
            callaza_i_clsDBGenerSQL = null;
            try
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_GenerateStructureDB_01");
                CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                // The helper receives the log writer by reference together with the localized
                // texts it writes for each outcome.
                callaza_i_clsDBGenerSQL = new CALLAZA_DBGenerSQL(callaza_a_clsAddSegm, CALLAZA_p_SboCompany, ref callaza_i_swLog);
                callaza_i_clsDBGenerSQL.CALLAZA_p_Storno = false;
                callaza_i_clsDBGenerSQL.CALLAZA_p_ProcessMessageWidth = callaza_i_iProcessMessageWidth;
                callaza_i_clsDBGenerSQL.CALLAZA_p_Exist = callaza_i_sExist;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenOK = callaza_i_sGenOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_ModOK = callaza_i_sModOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_NotModOK = callaza_i_sNotModOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenChyba = callaza_i_sGenChyba;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenStorno = callaza_i_sStorno;
                callaza_i_clsDBGenerSQL.callaza_Inserting += new CALLAZA.Base.DBGenerSql.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingDB);
                l_bDBGen = callaza_i_clsDBGenerSQL.CALLAZA_m_DBGenerCompany(callaza_a_htTemp, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount);

            }
            catch (Exception ex)
            {
                l_bDBGen = false;
                throw ex;
            }
            finally
            {
                if (callaza_i_clsDBGenerSQL != null)
                {
                    // Removing the handler with a new delegate instance works because delegates
                    // compare equal when target and method match. The field is then nulled so that
                    // a later cancel press does not touch the finished helper.
                    callaza_i_clsDBGenerSQL.callaza_Inserting -= new CALLAZA.Base.DBGenerSql.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingDB);
                    callaza_i_clsDBGenerSQL = null;
                }
                // A full collection runs after every generator step.
                GC.Collect();
            }
            return l_bDBGen;
        }

        /// <summary>
        /// Same pattern as CALLAZA_m_GenerateStructureDB, calling the generator's stored-procedure
        /// method.
        /// </summary>
        private bool CALLAZA_m_GenerateStoredProcedures(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            bool l_bSPGen = false;
            string l_sSPList = String.Empty;
            callaza_i_clsDBGenerSQL = null;
            try
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_GenerateStoredProcedures_01");
                CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                callaza_i_clsDBGenerSQL = new CALLAZA_DBGenerSQL(callaza_a_clsAddSegm, CALLAZA_p_SboCompany, ref callaza_i_swLog);
                callaza_i_clsDBGenerSQL.CALLAZA_p_Storno = false;
                callaza_i_clsDBGenerSQL.CALLAZA_p_ProcessMessageWidth = callaza_i_iProcessMessageWidth;
                callaza_i_clsDBGenerSQL.CALLAZA_p_Exist = callaza_i_sExist;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenOK = callaza_i_sGenOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_ModOK = callaza_i_sModOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_NotModOK = callaza_i_sNotModOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenChyba = callaza_i_sGenChyba;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenStorno = callaza_i_sStorno;
                callaza_i_clsDBGenerSQL.callaza_Inserting += new CALLAZA.Base.DBGenerSql.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingDB);
                l_bSPGen = callaza_i_clsDBGenerSQL.CALLAZA_m_DBGenerStoredProcedures(callaza_a_htTemp, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount, out l_sSPList);

            }
            catch (Exception ex)
            {
                l_bSPGen = false;
                throw ex;
            }
            finally
            {
                if (callaza_i_clsDBGenerSQL != null)
                {
                    callaza_i_clsDBGenerSQL.callaza_Inserting -= new CALLAZA.Base.DBGenerSql.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingDB);
                    callaza_i_clsDBGenerSQL = null;
                }
                GC.Collect();
            }
            return l_bSPGen;
        }

        /// <summary>
        /// Same pattern as CALLAZA_m_GenerateStructureDB, calling the generator's object method.
        /// </summary>
        private bool CALLAZA_m_GenerateObjects(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            bool l_bOBGen = false;
            callaza_i_clsDBGenerSQL = null;
            try
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_GenerateObjects_01");
                CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                callaza_i_clsDBGenerSQL = new CALLAZA_DBGenerSQL(callaza_a_clsAddSegm, CALLAZA_p_SboCompany, ref callaza_i_swLog);
                callaza_i_clsDBGenerSQL.CALLAZA_p_Storno = false;
                callaza_i_clsDBGenerSQL.CALLAZA_p_ProcessMessageWidth = callaza_i_iProcessMessageWidth;
                callaza_i_clsDBGenerSQL.CALLAZA_p_Exist = callaza_i_sExist;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenOK = callaza_i_sGenOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_ModOK = callaza_i_sModOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_NotModOK = callaza_i_sNotModOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenChyba = callaza_i_sGenChyba;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenStorno = callaza_i_sStorno;
                callaza_i_clsDBGenerSQL.callaza_Inserting += new CALLAZA.Base.DBGenerSql.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingDB);
                l_bOBGen = callaza_i_clsDBGenerSQL.CALLAZA_m_DBGenerObjects(callaza_a_htTemp, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount);

            }
            catch (Exception ex)
            {
                l_bOBGen = false;
                throw ex;
            }
            finally
            {
                if (callaza_i_clsDBGenerSQL != null)
                {
                    callaza_i_clsDBGenerSQL.callaza_Inserting -= new CALLAZA.Base.DBGenerSql.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingDB);
                    callaza_i_clsDBGenerSQL = null;
                }
                GC.Collect();
            }
            return l_bOBGen;
        }

        /// <summary>
        /// Runs an optional batch procedure for the entry. The name joins "sp_", this form's add-on
        /// prefix, the entry's add-on code and "_BatchActions", with "X" added for the main entry:
        /// prefix "PX_" and code "AB" give "sp_PX_AB_BatchActionsX" for the main entry. When no
        /// such procedure exists, the step succeeds without doing anything.
        /// </summary>
        private bool CALLAZA_m_BatchActions(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp)
        {
            bool l_bBatchAction = false;
            bool l_bExecSP = false;
            string l_sNameSP = "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + callaza_a_htTemp["ACOD"].ToString() + "_BatchActions";
            if ((bool)callaza_a_htTemp["MAIN"])
                l_sNameSP += "X";
            try
            {
                // The log section "DATA UPDATE" is opened only when the procedure exists.
                if (CALLAZA_m_VerifySP(l_sNameSP))
                {
                    CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_a_clsAddSegm, callaza_a_htTemp, "DATA UPDATE");
                    l_bExecSP = true;
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_BatchActions_01");
                    CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                    CALLAZA_StoredProc l_clsSPCall = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_SboCompany);
                    CALLAZA_ResultSP l_clsResultSP = null;
                    ArrayList l_alItems = new ArrayList();
                    // The main entry passes its prefix, code and global table prefix. A segment
                    // passes its second prefix (or the first when that is empty), its code, its
                    // add-on prefix, and then its code again when CALLAZA_p_TablePrefix is 2,
                    // otherwise the add-on prefix.
                    if ((bool)callaza_a_htTemp["MAIN"])
                    {
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace);
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_AddOnCode);
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_GlobalTablePrefix);
                    }
                    else
                    {
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace2 != "" ? callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace2 : callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace);
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_AddOnCode);
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_AddOnPrefix);
                        l_alItems.Add((callaza_a_clsAddSegm.CALLAZA_p_TablePrefix == 2 ? callaza_a_clsAddSegm.CALLAZA_p_AddOnCode : callaza_a_clsAddSegm.CALLAZA_p_AddOnPrefix));
                    }
                    l_clsResultSP = l_clsSPCall.CALLAZA_m_RunSP(l_sNameSP, l_alItems);
                    // On error, the first result row may carry CALLAZA_LogErrCode. A code 7
                    // becomes "Step=7" plus a line break in front of the error text, in both the
                    // log and the message.
                    if (l_clsResultSP.CALLAZA_p_IsError)
                    {
                        l_bBatchAction = false;
                        string l_sStep = "";
                        if (l_clsResultSP.CALLAZA_p_ResultTable.Rows.Count > 0)
                        {
                            if (l_clsResultSP.CALLAZA_p_ResultTable.Columns.Contains("CALLAZA_LogErrCode"))
                                l_sStep = l_clsResultSP.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrCode"].ToString();
                            if (l_sStep != "")
                                l_sStep = "Step=" + l_sStep + "\r\n";
                        }
                        CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sNameSP + callaza_i_sDistance + callaza_i_sGenChyba, callaza_i_sDistance);
                        CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_ErrorWriteLog(callaza_i_swLog, callaza_i_clsAddOn, l_sStep + l_clsResultSP.CALLAZA_p_ErrorDescription);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sStep + l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sNameSP + callaza_i_sDistance + callaza_i_sGenOK, callaza_i_sDistance);
                        l_bBatchAction = true;
                    }
                }
                else
                {
                    l_bBatchAction = true;
                }
            }
            catch (Exception ex)
            {
                l_bBatchAction = false;
                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, ex.Message);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                // CALLAZA_DBEXEC runs its batch only after the procedure ran and succeeded. Its
                // error text is discarded and does not change the result. Being in finally, this
                // block also follows the catch, but l_bBatchAction is false there.
                if (l_bExecSP)
                {
                    if (l_bBatchAction)
                    {
                        string l_sErrMsg;
                        CALLAZA_DBEXEC.CALLAZA_m_ExecBatch(CALLAZA_p_AddOn, this, callaza_a_htTemp, out l_sErrMsg);
                    }
                }
            }
            return l_bBatchAction;
        }

        /// <summary>
        /// Checks whether a stored procedure with the given name exists under dbo, by querying
        /// sysobjects.
        /// </summary>
        private bool CALLAZA_m_VerifySP(string callaza_a_sNameSP)
        {
            bool l_bVerifySP = false;
            CALLAZA_DataSupply l_clsUpgResult = null;
            string l_sSQLControlSP = "select * from dbo.sysobjects where id = object_id(N'[dbo].[callaza_parameter]') and OBJECTPROPERTY(id, N'IsProcedure') = 1";
            try
            {
                // The name sits inside N'[dbo].[...]'. A quote is doubled for the string literal
                // and a closing bracket for the bracketed identifier, so "a]b" becomes "a]]b". A
                // null name becomes empty.
                l_sSQLControlSP = l_sSQLControlSP.Replace("callaza_parameter", (callaza_a_sNameSP ?? "").Replace("'", "''").Replace("]", "]]"));
                l_clsUpgResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSQLControlSP);
                if (l_clsUpgResult.CALLAZA_p_Rows.Count > 0)
                    l_bVerifySP = true;
            }
            catch (Exception ex)
            {
                // Query errors are rethrown with a fixed prefix. The data supply is disposed in
                // every case by the finally block.
                throw new Exception("CALLAZA_StroredProc :: VerifySP :: " + ex.Message);
            }
            finally
            {
                if (l_clsUpgResult != null)
                    l_clsUpgResult.Dispose();
            }
            return l_bVerifySP;
        }

        /// <summary>
        /// Replaces an entry's code lists: delete first, then fill only if the delete succeeded.
        /// Exceptions are shown and turned into false instead of propagating.
        /// </summary>
        private bool CALLAZA_m_ImportCodeList(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            bool l_bOk = true;
            try
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ImportCodeList_01");
                CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                
                //ziskaj CodeLists keys
                if ((bool)callaza_a_htTemp["MAIN"] == false)
                {
                    // For segments, the table returned by CALLAZA_m_GetVCLS for the segment code
                    // is stored as CL_VCLSDT before either helper runs, so both helpers see it
                    // through the entry.
                    DataTable l_dt = callaza_a_clsAddSegm.CALLAZA_p_Bussiness.CALLAZA_m_GetVCLS(callaza_a_clsAddSegm.CALLAZA_p_AddOnCode);
                    callaza_a_htTemp["CL_VCLSDT"] = l_dt;
                }

                l_bOk &= CALLAZA_m_DeleteCodeList(callaza_a_clsAddSegm, callaza_a_htTemp, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount);
                if (l_bOk)
                {
                    l_bOk &= CALLAZA_m_FillCodeList(callaza_a_clsAddSegm, callaza_a_htTemp, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount);
                }
            }
            catch (Exception ex)
            {
                l_bOk = false;
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return l_bOk;
        }

        /// <summary>
        /// Deletes code lists through a new CALLAZA_CodeListSQL wired to CALLAZA_m_OnDeletingCL,
        /// with the same field and cleanup pattern as the generator steps.
        /// </summary>
        private bool CALLAZA_m_DeleteCodeList(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            bool l_bDelCodeList = false;
            callaza_i_clsCodeListSQL = null;
            try
            {
                callaza_i_clsCodeListSQL = new CALLAZA_CodeListSQL(callaza_a_clsAddSegm, CALLAZA_p_SboCompany, ref callaza_i_swLog);
                callaza_i_clsCodeListSQL.CALLAZA_p_Storno = false;
                callaza_i_clsCodeListSQL.CALLAZA_p_ProcessMessageWidth = callaza_i_iProcessMessageWidth;
                callaza_i_clsCodeListSQL.CALLAZA_p_GenOK = callaza_i_sGenOK;
                callaza_i_clsCodeListSQL.CALLAZA_p_GenChyba = callaza_i_sGenChyba;
                callaza_i_clsCodeListSQL.CALLAZA_p_GenStorno = callaza_i_sStorno;

                callaza_i_clsCodeListSQL.callaza_Deleting += new CALLAZA.Base.CodeListSql.callaza_DeletingEventHandler(CALLAZA_m_OnDeletingCL);
                // The column argument is "U_", the second prefix (or the first when the second is
                // empty), and "CALLAZA". A segment with an empty second prefix and prefix "PX_"
                // gives "U_PX_CALLAZA".
                l_bDelCodeList = callaza_i_clsCodeListSQL.CALLAZA_m_DeleteCodeListFromSQL(callaza_a_htTemp, "U_" + ((callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace2 != "") ? callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace2 : callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace) + "CALLAZA", "CALLAZA", callaza_a_iMaxCounter, ref callaza_a_iIncrementCount);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (callaza_i_clsCodeListSQL != null)
                {
                    callaza_i_clsCodeListSQL.callaza_Deleting -= new CALLAZA.Base.CodeListSql.callaza_DeletingEventHandler(CALLAZA_m_OnDeletingCL);
                    callaza_i_clsCodeListSQL = null;
                }
                GC.Collect();
            }
            return l_bDelCodeList;
        }

        /// <summary>
        /// Fills code lists. Then, when the entry counted UDF definitions, it runs the UDF
        /// processor, and finally the default-setup procedure; each stage runs only if the one
        /// before returned true. Both helpers sit in fields while they work so that the cancel
        /// button reaches them, and finally unsubscribes and clears both.
        /// </summary>
        private bool CALLAZA_m_FillCodeList(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            bool l_bFillCodeList = true;
            callaza_i_clsCodeListSQL = null;
            callaza_i_clsUdfProcessor = null;
            try
            {
                callaza_i_clsCodeListSQL = new CALLAZA_CodeListSQL(callaza_a_clsAddSegm, CALLAZA_p_SboCompany, ref callaza_i_swLog);
                callaza_i_clsCodeListSQL.CALLAZA_p_Storno = false;
                callaza_i_clsCodeListSQL.CALLAZA_p_ProcessMessageWidth = callaza_i_iProcessMessageWidth;
                callaza_i_clsCodeListSQL.CALLAZA_p_GenOK = callaza_i_sGenOK;
                callaza_i_clsCodeListSQL.CALLAZA_p_GenChyba = callaza_i_sGenChyba;
                callaza_i_clsCodeListSQL.CALLAZA_p_GenStorno = callaza_i_sStorno;

                callaza_i_clsCodeListSQL.callaza_Inserting += new CALLAZA.Base.CodeListSql.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingCL);
                l_bFillCodeList = callaza_i_clsCodeListSQL.CALLAZA_m_InsertCodeListToSQL(callaza_a_htTemp, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount);

                if (l_bFillCodeList)
                {
                    //uloz UDFs
                    if ((int)callaza_a_htTemp["CL_UDFCNT"] > 0)
                    {
                        // UDF processing starts only when load counted rows in the ComboUdf_ file.
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_FillCodeList_01");
                        CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                        callaza_i_clsUdfProcessor = new CALLAZA_UdfProcessor(callaza_a_clsAddSegm.CALLAZA_p_Bussiness, ref callaza_i_swLog);
                        callaza_i_clsUdfProcessor.CALLAZA_p_Storno = false;
                        callaza_i_clsUdfProcessor.CALLAZA_p_ProcessMessageWidth = callaza_i_iProcessMessageWidth;
                        callaza_i_clsUdfProcessor.CALLAZA_p_GenOK = callaza_i_sGenOK;
                        callaza_i_clsUdfProcessor.CALLAZA_p_GenChyba = callaza_i_sGenChyba;
                        callaza_i_clsUdfProcessor.CALLAZA_p_GenStorno = callaza_i_sStorno;
                        callaza_i_clsUdfProcessor.callaza_Inserting += new CALLAZA.Base.UdfProcessor.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingUDF);
                        l_bFillCodeList = callaza_i_clsUdfProcessor.CALLAZA_m_StartUdfProcessing(callaza_a_htTemp, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount);
                    }

                    //exec prikaz
                    if (l_bFillCodeList)
                    {
                        // The default-setup procedure runs last, after code lists and UDFs are in
                        // place.
                        l_bFillCodeList = CALLAZA_m_DefaultSetup(callaza_a_clsAddSegm, callaza_a_htTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (callaza_i_clsUdfProcessor != null)
                {
                    callaza_i_clsUdfProcessor.callaza_Inserting -= new CALLAZA.Base.UdfProcessor.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingUDF);
                    callaza_i_clsUdfProcessor = null;
                }
                if (callaza_i_clsCodeListSQL != null)
                {
                    callaza_i_clsCodeListSQL.callaza_Inserting -= new CALLAZA.Base.CodeListSql.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingCL);
                    callaza_i_clsCodeListSQL = null;
                }
                GC.Collect();
            }
            return l_bFillCodeList;
        }

        /// <summary>
        /// Like CALLAZA_m_BatchActions, for the procedure ending "_AfterActions" (plus "X" for the
        /// main entry), logged as "AFTER UPDATE". Both branches pass the single parameter
        /// CALLAZA_p_AddOnVersion of the entry's add-on, and no batch follows.
        /// </summary>
        private bool CALLAZA_m_AfterActions(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp)
        {
            bool l_bAfterActions = false;
            string l_sNameSP = "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + callaza_a_htTemp["ACOD"].ToString() + "_AfterActions";
            if ((bool)callaza_a_htTemp["MAIN"])
                l_sNameSP += "X";
            try
            {
                if (CALLAZA_m_VerifySP(l_sNameSP))
                {
                    CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_a_clsAddSegm, callaza_a_htTemp, "AFTER UPDATE");
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_AfterActions_01");
                    CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                    CALLAZA_StoredProc l_clsSPCall = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_SboCompany);
                    CALLAZA_ResultSP l_clsResultSP = null;
                    ArrayList l_alItems = new ArrayList();
                    if ((bool)callaza_a_htTemp["MAIN"])
                    {
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_AddOnVersion);
                    }
                    else
                    {
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_AddOnVersion);
                    }
                    l_clsResultSP = l_clsSPCall.CALLAZA_m_RunSP(l_sNameSP, l_alItems);
                    if (l_clsResultSP.CALLAZA_p_IsError)
                    {
                        l_bAfterActions = false;
                        string l_sStep = "";
                        if (l_clsResultSP.CALLAZA_p_ResultTable.Rows.Count > 0)
                        {
                            if (l_clsResultSP.CALLAZA_p_ResultTable.Columns.Contains("CALLAZA_LogErrCode"))
                                l_sStep = l_clsResultSP.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrCode"].ToString();
                            if (l_sStep != "")
                                l_sStep = "Step=" + l_sStep + "\r\n";
                        }
                        CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sNameSP + callaza_i_sDistance + callaza_i_sGenChyba, callaza_i_sDistance);
                        CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_ErrorWriteLog(callaza_i_swLog, callaza_i_clsAddOn, l_sStep + l_clsResultSP.CALLAZA_p_ErrorDescription);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sStep + l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sNameSP + callaza_i_sDistance + callaza_i_sGenOK, callaza_i_sDistance);
                        l_bAfterActions = true;
                    }
                }
                else
                {
                    l_bAfterActions = true;
                }
            }
            catch (Exception ex)
            {
                l_bAfterActions = false;
                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, ex.Message);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return l_bAfterActions;
        }

        /// <summary>
        /// Builds the user permission tree through the generator's permission method, in the same
        /// pattern as the structure step.
        /// </summary>
        private bool CALLAZA_m_GenerateUserPermissionTree(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            bool l_bUPGen = false;
            callaza_i_clsDBGenerSQL = null;
            try
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_GenerateUserPermissionTree_01");
                CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                callaza_i_clsDBGenerSQL = new CALLAZA_DBGenerSQL(callaza_a_clsAddSegm, CALLAZA_p_SboCompany, ref callaza_i_swLog);
                callaza_i_clsDBGenerSQL.CALLAZA_p_Storno = false;
                callaza_i_clsDBGenerSQL.CALLAZA_p_ProcessMessageWidth = callaza_i_iProcessMessageWidth;
                callaza_i_clsDBGenerSQL.CALLAZA_p_Exist = callaza_i_sExist;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenOK = callaza_i_sGenOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_ModOK = callaza_i_sModOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_NotModOK = callaza_i_sNotModOK;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenChyba = callaza_i_sGenChyba;
                callaza_i_clsDBGenerSQL.CALLAZA_p_GenStorno = callaza_i_sStorno;
                callaza_i_clsDBGenerSQL.callaza_Inserting += new CALLAZA.Base.DBGenerSql.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingDB);
                l_bUPGen = callaza_i_clsDBGenerSQL.CALLAZA_m_DBGenerPermission(callaza_a_htTemp, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount);

            }
            catch (Exception ex)
            {
                l_bUPGen = false;
                throw ex;
            }
            finally
            {
                if (callaza_i_clsDBGenerSQL != null)
                {
                    callaza_i_clsDBGenerSQL.callaza_Inserting -= new CALLAZA.Base.DBGenerSql.callaza_InsertingEventHandler(CALLAZA_m_OnInsertingDB);
                    callaza_i_clsDBGenerSQL = null;
                }
                GC.Collect();
            }
            return l_bUPGen;
        }

        /// <summary>
        /// Mode "A" action for button "1". It writes the activation flag of each ticked segment row
        /// that has an action, inside one company transaction. The loop stops at the first failed
        /// write. Success commits and returns the form to OK mode; a failure or exception rolls
        /// back if a transaction is open. Each write also changes the add-on object's active state,
        /// menus and event registration right away.
        /// </summary>
        private void CALLAZA_m_DBActivator()
        {
            try
            {
                bool l_bAllOK = true;
                string l_sIndex = "";
                CALLAZA_p_SboCompany.StartTransaction();
                foreach (Hashtable l_htTemp in callaza_i_alWork)
                {
                    if ((bool)l_htTemp["MAIN"] == false && l_htTemp["ACTION"].ToString() != "-")
                    {
                        l_sIndex = (string)l_htTemp["INDEX"];
                        if (((SAPbouiCOM.CheckBox)CALLAZA_p_Items["CALLAZA_OS" + l_sIndex + "A"].CALLAZA_p_SboCheckBox).Checked)
                        {
                            l_bAllOK &= CALLAZA_m_WriteActivationToCompany(l_htTemp);
                        }                        
                    }
                    // Once a write has failed, no further entry is tried.
                    if (!l_bAllOK) break;
                }
                if (l_bAllOK)
                {
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                    CALLAZA_m_ModeOk();
                }
                else if (CALLAZA_p_SboCompany.InTransaction)
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
            }
            catch (Exception ex)
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Sets U_CALLAZA_SGACT to the entry's AKT in the record keyed by the entry's PK in its
        /// TABLE. On success the add-on object follows the new state: it is active when AKT is "Y",
        /// its menus are refreshed, and activation creates form CALLAZA_SAPFORM and registers the
        /// add-on's events while deactivation unregisters them. Failures are shown and return
        /// false.
        /// </summary>
        private bool CALLAZA_m_WriteActivationToCompany(Hashtable callaza_a_htTemp)
        {
            bool l_bWriteActivation = false;

            try
            {
                // The shared additive-value list is cleared first so that it holds only this
                // field.
                CALLAZA_p_AdditiveValues.Clear();
                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("S_CALLAZA_SGACT", callaza_a_htTemp["TABLE"].ToString(), "U_CALLAZA_SGACT", callaza_a_htTemp["AKT"].ToString());
                CALLAZA_RecordResult l_clsRecordUpdate = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_a_htTemp["TABLE"].ToString(), callaza_a_htTemp["PK"].ToString(), (CALLAZA_Items)null, CALLAZA_p_AdditiveValues);
                l_bWriteActivation = (l_clsRecordUpdate.CALLAZA_p_IsError == false);

                if (l_bWriteActivation)
                {
                    CALLAZA.Base.AddOn.CALLAZA_AddOn l_clsAddOn = (CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_htTemp["CLASS"];
                    l_clsAddOn.CALLAZA_p_AddOnActive = callaza_a_htTemp["AKT"].ToString() == "Y";
                    // Only the forced deactivation from mode "A" (SPECIFIC "Y", AKT "N") also
                    // clears CALLAZA_p_AddOnWasActive, by copying the now-false active state.
                    if (callaza_a_htTemp["SPECIFIC"].ToString() == "Y" && callaza_a_htTemp["AKT"].ToString() == "N")
                    {
                        l_clsAddOn.CALLAZA_p_AddOnWasActive = l_clsAddOn.CALLAZA_p_AddOnActive;
                    }
                    l_clsAddOn.CALLAZA_m_RefreshMenu();
                    if (l_clsAddOn.CALLAZA_p_AddOnActive)
                    {
                        // The add-on's form is created with this form as parent before its events
                        // are registered.
                        l_clsAddOn.CALLAZA_m_CreateForm("CALLAZA_SAPFORM", this);
                        l_clsAddOn.CALLAZA_m_RegistryEvents(l_clsAddOn.CALLAZA_p_RegisteredAppEvent, l_clsAddOn.CALLAZA_p_RegisteredMenuEvent, l_clsAddOn.CALLAZA_p_RegisteredItemEvent, l_clsAddOn.CALLAZA_p_RegisteredFormDataEvent, l_clsAddOn.CALLAZA_p_RegisteredRightClickEvent);
                    }
                    else
                    {
                        l_clsAddOn.CALLAZA_m_UnRegistryEvents(l_clsAddOn.CALLAZA_p_RegisteredAppEvent, l_clsAddOn.CALLAZA_p_RegisteredMenuEvent, l_clsAddOn.CALLAZA_p_RegisteredItemEvent, l_clsAddOn.CALLAZA_p_RegisteredFormDataEvent, l_clsAddOn.CALLAZA_p_RegisteredRightClickEvent);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_clsRecordUpdate.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return l_bWriteActivation;
        }

        /// <summary>
        /// Opens the module form for one row. The flags are set so that the activate handler waits,
        /// and the entry at the row index is exposed through CALLAZA_p_ParamsDBGENERXM: row "3"
        /// gives callaza_i_alWork[3].
        /// </summary>
        private void CALLAZA_m_ModulActivator(string callaza_a_sIndex)
        {
            try
            {
                callaza_i_bActivatedDBGENERXM = true;
                callaza_i_bSelectedDBGENERXM = false;
                callaza_i_bCanceledDBGENERXM = false;
                callaza_i_htParamsDBGENERXM = (Hashtable)callaza_i_alWork[base.CALLAZA_m_ParseInt(callaza_a_sIndex)];
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_DBGENERXM", this, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Mode "M" action for button "1". Inside one company transaction it writes the module
        /// settings of each segment entry that has a MODULES list, stopping at the first failure.
        /// Success commits and returns to OK mode; failure rolls back.
        /// </summary>
        private void CALLAZA_m_DBModulActivator()
        {
            try
            {
                bool l_bAllOK = true;
                CALLAZA_p_SboCompany.StartTransaction();
                foreach (Hashtable l_htTemp in callaza_i_alWork)
                {
                    // Entries whose MODULES is still null, including every entry never opened in
                    // the module form, are skipped.
                    if ((bool)l_htTemp["MAIN"] == false && l_htTemp["MODULES"] != null)
                    {
                        l_bAllOK &= CALLAZA_m_ModulActivationToCompany(l_htTemp);
                    }
                    if (!l_bAllOK) break;
                }
                if (l_bAllOK)
                {
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                    CALLAZA_m_ModeOk();
                }
                else if (CALLAZA_p_SboCompany.InTransaction)
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
            }
            catch (Exception ex)
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Each MODULES string holds at least three ';'-separated parts: menu code, active flag and
        /// default flag, so "M01;Y;N" passes M01, Y and N. The same list object is cleared and
        /// refilled for each string. A string with fewer parts throws, which is shown, and the
        /// method returns false. Menus are refreshed only after every string has gone through.
        /// </summary>
        private bool CALLAZA_m_ModulActivationToCompany(Hashtable callaza_a_htTemp)
        {
            bool l_bWriteModulActivation = false;
            try
            {
                CALLAZA.Base.AddOn.CALLAZA_AddOn l_clsAddOn = (CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_htTemp["CLASS"];
                ArrayList l_alItems = new ArrayList();

                foreach (string s in (ArrayList)callaza_a_htTemp["MODULES"])
                {
                    string[] l_sArray = s.Split(';');
                    string l_sMenuCode = l_sArray[0];
                    string l_sActiveYN = l_sArray[1];
                    string l_sDefaultYN = l_sArray[2];
                    l_alItems.Clear();
                    l_alItems.Add(l_sMenuCode);
                    l_alItems.Add(l_sActiveYN);
                    l_alItems.Add(l_sDefaultYN);
                    l_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ActiveModuls(l_alItems);
                }
                l_bWriteModulActivation = true;
                l_clsAddOn.CALLAZA_m_RefreshMenu();
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return l_bWriteModulActivation;
        }

        /// <summary>
        /// Records a successful chain in the version table. A record is inserted only when the
        /// entry has no PK, the shipped add-on version differs from the installed one, or the TDB
        /// file version differs from the recorded one; otherwise true is returned without a write.
        /// After a successful insert the entry is marked OK, and the add-on object is set up to
        /// date, its menus refreshed and its user forms deleted.
        /// </summary>
        private bool CALLAZA_m_WriteResultToCompany(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp)
        {
            bool l_bResult = false;
            CALLAZA_Record l_clsRecord = null;
            try
            {
                // For a segment taken over from the older table, PK is empty, so this branch is
                // entered.
                if (callaza_a_htTemp["PK"].ToString() == "" || callaza_a_htTemp["AVER"].ToString() != callaza_a_htTemp["AVEREX"].ToString() || callaza_a_htTemp["TDB_FV"].ToString() != callaza_a_htTemp["TDB_FVX"].ToString())
                {
                    string l_sVersionPrimaryKey = "";

                    // Each old row gets its own new key. Its fields come from the row's ad, db,
                    // sp, ob, cl, clc and dt columns, with SGACT "Y" and an empty ACODE.
                    if (callaza_a_htTemp["VER2007"] != null) // ak existovala predtym VER2007 tabulka, tak jej zaznamy vloz aj sem
                    {
                        foreach (DataRow l_dr in ((DataTable)callaza_a_htTemp["VER2007"]).Rows)
                        {
                            l_clsRecord = new CALLAZA_Record(CALLAZA_p_SboCompany, callaza_a_htTemp["TABLE"].ToString());
                            l_sVersionPrimaryKey = CALLAZA_m_GetVersionTableNewPrimaryKey(callaza_a_htTemp["TABLE"].ToString());
                            CALLAZA_m_SetVersionTablePrimaryKey(callaza_a_htTemp["TABLE"].ToString(), l_sVersionPrimaryKey, l_clsRecord);
                            // Code and Name both get the key padded to eight digits, so key "13"
                            // becomes "00000013".
                            l_clsRecord.CALLAZA_p_Code = CALLAZA_m_DoplnNaPocetZnakov(l_sVersionPrimaryKey, 8);
                            l_clsRecord.CALLAZA_p_Name = l_clsRecord.CALLAZA_p_Code;
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_SGCODE", callaza_a_clsAddSegm.CALLAZA_p_AddOnCode);
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_SGACT", "Y");
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VSG", l_dr["ad"].ToString());
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VDB", l_dr["db"].ToString());
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VSP", l_dr["sp"].ToString());
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VOB", l_dr["ob"].ToString());
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VCL", l_dr["cl"].ToString());
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_CLC", l_dr["clc"].ToString());
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_DTIN", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(l_dr["dt"].ToString()));
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_ACODE", "");
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_AVER", l_dr["ad"].ToString());
                            l_clsRecord.CALLAZA_m_Add();
                        }
                    }

                    l_clsRecord = new CALLAZA_Record(CALLAZA_p_SboCompany, callaza_a_htTemp["TABLE"].ToString());
                    l_sVersionPrimaryKey = CALLAZA_m_GetVersionTableNewPrimaryKey(callaza_a_htTemp["TABLE"].ToString());
                    CALLAZA_m_SetVersionTablePrimaryKey(callaza_a_htTemp["TABLE"].ToString(), l_sVersionPrimaryKey, l_clsRecord);
                    l_clsRecord.CALLAZA_p_Code = CALLAZA_m_DoplnNaPocetZnakov(l_sVersionPrimaryKey, 8);
                    l_clsRecord.CALLAZA_p_Name = l_clsRecord.CALLAZA_p_Code;
                    // The main record stores the add-on code and version under ACODE and VAD, and
                    // the entry's PK takes the new key, so it is no longer empty.
                    if ((bool)callaza_a_htTemp["MAIN"])
                    {
                        callaza_a_htTemp["PK"] = l_sVersionPrimaryKey;
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_ACODE", callaza_a_htTemp["ACOD"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VAD", callaza_a_htTemp["AVER"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VDB", callaza_a_htTemp["COMPANY_FV"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VSP", callaza_a_htTemp["SP_FV"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VOB", callaza_a_htTemp["OB_FV"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VCL", callaza_a_htTemp["CL_FV"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_CLC", CALLAZA_p_MainAddOn.CALLAZA_p_CLCReq);
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_DTIN", CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL("-"));
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_TDB", callaza_a_htTemp["TDB_FV"].ToString());
                    }
                    else
                    {
                        // Segment records also store the main add-on's code and version, next to
                        // the segment's own code, activation and part versions.
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_SGCODE", callaza_a_htTemp["ACOD"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_SGACT", callaza_a_htTemp["AKT"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VSG", callaza_a_htTemp["AVER"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VDB", callaza_a_htTemp["COMPANY_FV"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VSP", callaza_a_htTemp["SP_FV"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VOB", callaza_a_htTemp["OB_FV"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VCL", callaza_a_htTemp["CL_FV"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_CLC", CALLAZA_p_MainAddOn.CALLAZA_p_CLCReq);
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_DTIN", CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL("-"));
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_ACODE", callaza_i_clsAddOn.CALLAZA_p_AddOnCode);
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_AVER", callaza_i_clsAddOn.CALLAZA_p_AddOnVersion); // verzia hlavneho doplnku
                        // VUP is written only when a permission version was shipped.
                        if (callaza_a_htTemp["UP_FV"].ToString() != String.Empty) // ak je to string.empty tak nenastavuj to
                            l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_VUP", callaza_a_htTemp["UP_FV"].ToString());
                        l_clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_TDB", callaza_a_htTemp["TDB_FV"].ToString());
                    }

                    // A failed insert returns false, without a message or log line from this
                    // method.
                    if (!(l_clsRecord.CALLAZA_m_Add().CALLAZA_p_IsError))
                    {
                        l_bResult = true;
                        callaza_a_htTemp["OK"] = true;
                        // reset the segment members
                        callaza_a_clsAddSegm.CALLAZA_p_CompanyTestOK = true;
                        // The main add-on is set active in every case, while a segment follows its
                        // AKT.
                        callaza_a_clsAddSegm.CALLAZA_p_CompanySPTestOK = true;
                        callaza_a_clsAddSegm.CALLAZA_p_CompanyOBTestOK = true;
                        callaza_a_clsAddSegm.CALLAZA_p_CompanyCLTestOK = true;
                        callaza_a_clsAddSegm.CALLAZA_p_CompanyTDBTestOK = true;
                        callaza_a_clsAddSegm.CALLAZA_p_AddonVersionChanged = false;
                        callaza_a_clsAddSegm.CALLAZA_p_AddOnAllOK = true;
                        if ((bool)callaza_a_htTemp["MAIN"])
                            callaza_a_clsAddSegm.CALLAZA_p_AddOnActive = true;
                        else
                            callaza_a_clsAddSegm.CALLAZA_p_AddOnActive = callaza_a_htTemp["AKT"].ToString() == "Y";
                        callaza_a_clsAddSegm.CALLAZA_m_RefreshMenu();
                        callaza_a_clsAddSegm.CALLAZA_m_DeleteUserForms();
                    }
                }
                else
                {
                    l_bResult = true;
                }
            }
            catch (Exception ex)
            {
                l_bResult = false;
                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, ex.Message);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                if (l_clsRecord != null)
                    l_clsRecord.Dispose();
            }
            return l_bResult;
        }

        /// <summary>
        /// Next key for a version table: MAX of the key column plus one, returned as text. The
        /// column name is "U_CALLAZA_" plus the table name after its last '_', with two further
        /// characters skipped: table "AB_CDVER" gives column "U_CALLAZA_VER".
        /// </summary>
        private string CALLAZA_m_GetVersionTableNewPrimaryKey(string callaza_a_sUserTableName)
        {
            int l_iNewPrimaryKEy = 0;
            CALLAZA_DataSupply l_dtsInput = null;
            try
            {
                // za poslednym podtrznikom preskocim 2 znaky a zvysok dam k U_CALLAZA_
                int l_iIndex = callaza_a_sUserTableName.LastIndexOf("_");
                string l_sUserFieldName = "U_CALLAZA_" + callaza_a_sUserTableName.Substring(l_iIndex + 1 + 2);
                // Double quotes in both names are doubled for the quoted identifiers, and the
                // table gets the "@" prefix of user tables.
                string l_sSELECT = "SELECT MAX(\"" + l_sUserFieldName.Replace("\"", "\"\"") + "\") FROM \"@" + callaza_a_sUserTableName.Replace("\"", "\"\"") + "\"";
                l_dtsInput = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSELECT);
                if (l_dtsInput.CALLAZA_p_Rows.Count > 0)
                {
                    // A maximum of 12 gives "13". When the query returns no row, the key stays
                    // "0".
                    l_iNewPrimaryKEy = CALLAZA_m_ParseInt(l_dtsInput.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                    l_iNewPrimaryKEy += 1;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (l_dtsInput != null)
                    l_dtsInput.Dispose();
            }
            return l_iNewPrimaryKEy.ToString();
        }

        private void CALLAZA_m_SetVersionTablePrimaryKey(string callaza_a_sUserTableName, string callaza_a_sValuePrimaryKey, CALLAZA_Record callaza_a_clsRecord)
        {
            try
            {
                // za poslednym podtrznikom preskocim 2 znaky a zvysok dam k U_CALLAZA_
                int l_iIndex = callaza_a_sUserTableName.LastIndexOf("_");
                // Same naming rule as CALLAZA_m_GetVersionTableNewPrimaryKey; the two methods must
                // agree so that the key lands in the column that is maximised.
                string l_sUserFieldName = "U_CALLAZA_" + callaza_a_sUserTableName.Substring(l_iIndex + 1 + 2);
                callaza_a_clsRecord.CALLAZA_m_SetUserFieldAndValue(l_sUserFieldName, callaza_a_sValuePrimaryKey);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Progress callback from the generator. It copies the maximum and current values to the
        /// bar and redraws it. The event is raised from inside the steps, so during an upgrade it
        /// runs on the worker thread.
        /// </summary>
        private void CALLAZA_m_OnInsertingDB(object sender, CALLAZA.Base.DBGenerSql.CALLAZA_InsertingEventArgs callaza_EventArgs)
        {
            try
            {
                callaza_i_clsProgressBar.CALLAZA_p_ProgressMaxValue = callaza_EventArgs.CALLAZA_p_InsertingProgressMaxValue;
                callaza_i_clsProgressBar.CALLAZA_p_ProgressCurrentValue = callaza_EventArgs.CALLAZA_p_InsertingProgressCurrentValue;
                callaza_i_clsProgressBar.CALLAZA_m_Refresh();
                string l_sInsertingCurrentObject = callaza_EventArgs.CALLAZA_p_InsertingCurrentObject;
                string l_sInsertingCurrentMessage = callaza_EventArgs.CALLAZA_p_InsertingCurrentMessage;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                callaza_EventArgs = null;
                sender = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Same as CALLAZA_m_OnInsertingDB, for code-list deletion progress.
        /// </summary>
        private void CALLAZA_m_OnDeletingCL(object sender, CALLAZA.Base.CodeListSql.CALLAZA_DeletingEventArgs callaza_EventArgs)
        {
            try
            {
                callaza_i_clsProgressBar.CALLAZA_p_ProgressMaxValue = callaza_EventArgs.CALLAZA_p_DeletingProgressMaxValue;
                callaza_i_clsProgressBar.CALLAZA_p_ProgressCurrentValue = callaza_EventArgs.CALLAZA_p_DeletingProgressCurrentValue;
                callaza_i_clsProgressBar.CALLAZA_m_Refresh();
                string l_sInsertingCurrentObject = callaza_EventArgs.CALLAZA_p_DeletingCurrentObject;
                string l_sInsertingCurrentMessage = callaza_EventArgs.CALLAZA_p_DeletingCurrentMessage;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                callaza_EventArgs = null;
                sender = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Same as CALLAZA_m_OnInsertingDB, for code-list insertion progress.
        /// </summary>
        private void CALLAZA_m_OnInsertingCL(object sender, CALLAZA.Base.CodeListSql.CALLAZA_InsertingEventArgs callaza_EventArgs)
        {
            try
            {
                callaza_i_clsProgressBar.CALLAZA_p_ProgressMaxValue = callaza_EventArgs.CALLAZA_p_InsertingProgressMaxValue;
                callaza_i_clsProgressBar.CALLAZA_p_ProgressCurrentValue = callaza_EventArgs.CALLAZA_p_InsertingProgressCurrentValue;
                callaza_i_clsProgressBar.CALLAZA_m_Refresh();
                string l_sInsertingCurrentObject = callaza_EventArgs.CALLAZA_p_InsertingCurrentObject;
                string l_sInsertingCurrentMessage = callaza_EventArgs.CALLAZA_p_InsertingCurrentMessage;
                int l_iInsertingTableRowsCount = callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount;
                int l_iInsertingTableCurrentRow = callaza_EventArgs.CALLAZA_p_InsertingTableCurrentRow;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                callaza_EventArgs = null;
                sender = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Same as CALLAZA_m_OnInsertingDB, for UDF processing progress.
        /// </summary>
        private void CALLAZA_m_OnInsertingUDF(object sender, CALLAZA.Base.UdfProcessor.CALLAZA_InsertingEventArgs callaza_EventArgs)
        {
            try
            {
                callaza_i_clsProgressBar.CALLAZA_p_ProgressMaxValue = callaza_EventArgs.CALLAZA_p_InsertingProgressMaxValue;
                callaza_i_clsProgressBar.CALLAZA_p_ProgressCurrentValue = callaza_EventArgs.CALLAZA_p_InsertingProgressCurrentValue;
                callaza_i_clsProgressBar.CALLAZA_m_Refresh();
                string l_sInsertingCurrentObject = callaza_EventArgs.CALLAZA_p_InsertingCurrentObject;
                string l_sInsertingCurrentMessage = callaza_EventArgs.CALLAZA_p_InsertingCurrentMessage;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                callaza_EventArgs = null;
                sender = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Writes a progress text to CALLAZA_EPS. The field is null until CALLAZA_m_InitItems has
        /// run.
        /// </summary>
        private void CALLAZA_m_ProgressMessage(string callaza_a_sMessage)
        {
            callaza_DBGENER_sboEPS.String = callaza_a_sMessage;
        }

        /// <summary>
        /// Formats the company's last error as "ErrorCode: &lt;code&gt;; Description:
        /// &lt;text&gt;".
        /// </summary>
        private string CALLAZA_m_CompanyGetLastErrorMessage()
        {
            int l_iErrorCode;
            string l_sErrMsg;
            CALLAZA_p_SboCompany.GetLastError(out l_iErrorCode, out l_sErrMsg);
            return "ErrorCode: " + l_iErrorCode + "; Description: " + l_sErrMsg;
        }

        /// <summary>
        /// Pads an integer with leading zeros: 42 with length 5 gives "00042".
        /// </summary>
        private string CALLAZA_m_DoplnNaPocetZnakov(int callaza_a_iInputValue, int callaza_a_iPocetZnakov)
        {
            return CALLAZA_m_DoplnNaPocetZnakov(callaza_a_iInputValue.ToString(), callaza_a_iPocetZnakov);
        }

        /// <summary>
        /// Left-pads with zeros up to the given length. Longer input is returned unchanged, so
        /// "123456789" with length 8 stays nine characters. The length is measured after trimming,
        /// while the untrimmed text is what gets padded.
        /// </summary>
        private string CALLAZA_m_DoplnNaPocetZnakov(string callaza_a_sInputString, int callaza_a_iPocetZnakov)
        {
            string l_sReturnSTR = "";
            try
            {

                int iInputLength = callaza_a_sInputString.Trim().Length;

                int iRozdiel = callaza_a_iPocetZnakov - iInputLength;
                string sReturn = "";
                if (iRozdiel > 0)
                {
                    for (int i = 1; i <= iRozdiel; i++)
                    {
                        sReturn = sReturn + "0";
                    }
                    l_sReturnSTR = sReturn + callaza_a_sInputString;
                }
                else
                {
                    l_sReturnSTR = callaza_a_sInputString;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return l_sReturnSTR;
        }

        /// <summary>
        /// With true, starts a new UTF-8 log in the reports directory named "DBGENERX_" + date +
        /// "_" + time + ".log", replacing any file of that name, and writes a header with add-on,
        /// localization and company connection details. With false, reopens callaza_i_sLogFile for
        /// appending. On failure the message shows the path and error, the path and writer are
        /// cleared, and false is returned.
        /// </summary>
        private bool CALLAZA_m_CreateLog(bool callaza_a_bCreate)
        {
            bool l_bCreateLog = false;
            try
            {
                if (callaza_a_bCreate)
                {
                    callaza_i_sLogFile = callaza_i_clsAddOn.CALLAZA_p_ReportsDirectoryPath;
                    callaza_i_sLogFile += "DBGENERX";
                    callaza_i_sLogFile += "_" + callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSQL(false);
                    callaza_i_sLogFile += "_" + callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentTimeForSQL();
                    callaza_i_sLogFile += ".log";
                    callaza_i_swLog = new StreamWriter(callaza_i_sLogFile, false, System.Text.Encoding.UTF8);
                    // AutoFlush is turned on only for new files; the append branch below leaves
                    // the default.
                    callaza_i_swLog.AutoFlush = true;
                    callaza_i_swLog.WriteLine("This Log File        = " + callaza_i_sLogFile);
                    callaza_i_swLog.WriteLine("Add-on Name          = " + callaza_i_clsAddOn.CALLAZA_p_AddOnName);
                    callaza_i_swLog.WriteLine("Localization         = " + callaza_i_clsMainAddOn.CALLAZA_p_CLCReq);
                    callaza_i_swLog.WriteLine("Company Name         = " + CALLAZA_p_SboCompany.CompanyName);
                    callaza_i_swLog.WriteLine("Server Type          = " + CALLAZA_p_SboCompany.DbServerType.ToString());
                    callaza_i_swLog.WriteLine("Server Name          = " + CALLAZA_p_SboCompany.Server);
                    callaza_i_swLog.WriteLine("User DB              = " + CALLAZA_p_SboCompany.DbUserName);
                    callaza_i_swLog.WriteLine("UseTrusted           = " + CALLAZA_p_SboCompany.UseTrusted.ToString());
                    callaza_i_swLog.WriteLine("Database             = " + CALLAZA_p_SboCompany.CompanyDB);
                    callaza_i_swLog.WriteLine("Company Version      = " + CALLAZA_p_SboCompany.Version.ToString());
                    callaza_i_swLog.WriteLine("User SAP             = " + CALLAZA_p_SboCompany.UserName);
                }
                else
                {
                    callaza_i_swLog = new StreamWriter(callaza_i_sLogFile, true, System.Text.Encoding.UTF8);
                }
                l_bCreateLog = true;
            }
            catch (Exception ex)
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_CreateLog_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + callaza_i_sLogFile + "\r\n" + ex.Message, 1, "", "", "");
                callaza_i_sLogFile = "";
                callaza_i_swLog = null;
            }
            return l_bCreateLog;
        }

        /// <summary>
        /// Closes and releases the writer and clears the path, so the next run creates a new file.
        /// With no writer open it does nothing. On failure the writer reference is still dropped
        /// but the path is kept.
        /// </summary>
        private void CALLAZA_m_CloseLog()
        {
            try
            {
                if (callaza_i_swLog != null)
                {
                    callaza_i_swLog.Close();
                    callaza_i_swLog.Dispose();
                    callaza_i_swLog = null;
                    callaza_i_sLogFile = "";
                }
            }
            catch (Exception ex)
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sFormName, "CALLAZA_m_CloseLog_01");
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + "\r\n" + ex.Message, 1, "", "", "");
                callaza_i_swLog = null;
            }
        }

        /// <summary>
        /// Optional procedure ending "_DefaultSetup" ("X" for the main entry), run at the end of
        /// the code-list fill. The main entry passes prefix, code and global table prefix. A
        /// segment passes its second prefix (or the first), its code when CALLAZA_p_TablePrefix is
        /// 2 or else its add-on prefix, and the global table prefix. Unlike the batch and after
        /// procedures, an error code is put in front of the message without "Step=".
        /// </summary>
        private bool CALLAZA_m_DefaultSetup(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp)
        {
            bool l_bDefaultSetup = false;
            string l_sNameSP = "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + callaza_a_htTemp["ACOD"].ToString() + "_DefaultSetup";
            if ((bool)callaza_a_htTemp["MAIN"])
                l_sNameSP += "X";
            try
            {
                if (CALLAZA_m_VerifySP(l_sNameSP))
                {
                    CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_a_clsAddSegm, callaza_a_htTemp, "DEFAULT SETUP");
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_DefaultSetup_01");
                    CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                    CALLAZA_StoredProc l_clsSPCall = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_SboCompany);
                    CALLAZA_ResultSP l_clsResultSP = null;
                    ArrayList l_alItems = new ArrayList();
                    if ((bool)callaza_a_htTemp["MAIN"])
                    {
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace);
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_AddOnCode);
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_GlobalTablePrefix);
                    }
                    else
                    {
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace2 != "" ? callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace2 : callaza_a_clsAddSegm.CALLAZA_p_PrefixNamespace);
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_TablePrefix == 2 ? callaza_a_clsAddSegm.CALLAZA_p_AddOnCode : callaza_a_clsAddSegm.CALLAZA_p_AddOnPrefix);
                        l_alItems.Add(callaza_a_clsAddSegm.CALLAZA_p_GlobalTablePrefix);
                    }
                    l_clsResultSP = l_clsSPCall.CALLAZA_m_RunSP(l_sNameSP, l_alItems);
                    if (l_clsResultSP.CALLAZA_p_IsError)
                    {
                        l_bDefaultSetup = false;
                        string l_sStep = "";
                        if (l_clsResultSP.CALLAZA_p_ResultTable.Rows.Count > 0)
                        {
                            if (l_clsResultSP.CALLAZA_p_ResultTable.Columns.Contains("CALLAZA_LogErrCode"))
                                l_sStep = l_clsResultSP.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrCode"].ToString();
                            if (l_sStep != "")
                                l_sStep += "\r\n";
                        }
                        CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sNameSP + callaza_i_sDistance + callaza_i_sGenChyba, callaza_i_sDistance);
                        CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_ErrorWriteLog(callaza_i_swLog, callaza_i_clsAddOn, l_sStep + l_clsResultSP.CALLAZA_p_ErrorDescription);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sStep + l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sNameSP + callaza_i_sDistance + callaza_i_sGenOK, callaza_i_sDistance);
                        l_bDefaultSetup = true;
                    }
                }
                else
                {
                    l_bDefaultSetup = true;
                }
            }
            catch (Exception ex)
            {
                l_bDefaultSetup = false;
                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, ex.Message);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return l_bDefaultSetup;
        }

        /// <summary>
        /// Writes default submodule settings for a segment that has modules; the main entry and
        /// segments without modules pass through with true. Each CALLAZA_p_SubModuls key is
        /// "module;submodule". The module's string in CALLAZA_p_Moduls and the submodule's value
        /// are split on ';', and their third parts are passed along. Any exception makes the step
        /// fail.
        /// </summary>
        private bool CALLAZA_m_SetModuls(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp)
        {
            bool l_bResult = true;
            try
            {
                if (!(bool)callaza_a_htTemp["MAIN"] && callaza_a_clsAddSegm.CALLAZA_p_Moduls.Count > 0)
                {
                    CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_a_clsAddSegm, callaza_a_htTemp, "SET MODULS");
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SetModuls_01");
                    CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                    l_bResult = false;
                    ArrayList l_alItems = new ArrayList();
                    foreach (DictionaryEntry l_kvItem in callaza_a_clsAddSegm.CALLAZA_p_SubModuls)
                    {
                        string[] l_sSubKey = l_kvItem.Key.ToString().Split(';');
                        // Key "M1;S1", module string "a;b;Y" and value "c;d;N" send M1, S1, Y and
                        // N.
                        string[] l_sKey = callaza_a_clsAddSegm.CALLAZA_p_Moduls[l_sSubKey[0]].ToString().Split(';');
                        string[] l_sValue = l_kvItem.Value.ToString().Split(';');
                        l_alItems.Clear();
                        l_alItems.Add(l_sSubKey[0]);
                        l_alItems.Add(l_sSubKey[1]);
                        l_alItems.Add(l_sKey[2]);
                        l_alItems.Add(l_sValue[2]);
                        callaza_a_clsAddSegm.CALLAZA_p_Bussiness.CALLAZA_m_SetModuls(l_alItems);
                    }
                    CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, "SetModuls" + callaza_i_sDistance + callaza_i_sGenOK, callaza_i_sDistance);
                    l_bResult = true;
                }
            }
            catch (Exception ex)
            {
                l_bResult = false;
                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, ex.Message);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return l_bResult;
        }

        /// <summary>
        /// Registers a segment's reports when the main add-on has CALLAZA_p_Functionality88 set.
        /// Each value splits on ';' into at least five parts, which are sent with the key as six
        /// items. The step succeeds only if every call returned true.
        /// </summary>
        private bool CALLAZA_m_SetRpts(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp)
        {
            bool l_bResult = true;
            try
            {
                if (!(bool)callaza_a_htTemp["MAIN"] && callaza_a_clsAddSegm.CALLAZA_p_Rpts.Count > 0 && CALLAZA_p_MainAddOn.CALLAZA_p_Functionality88)
                {
                    CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_a_clsAddSegm, callaza_a_htTemp, "SET RPTS");
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SetRpts_01");
                    CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                    l_bResult = false;
                    ArrayList l_alItems = new ArrayList();
                    string l_sKey;
                    string[] l_sValue;
                    ArrayList l_alResult = new ArrayList();
                    bool l_bAllSetReports = true;
                    bool l_bSet;
                    foreach (DictionaryEntry l_kvItem in callaza_a_clsAddSegm.CALLAZA_p_Rpts)
                    {
                        l_sKey = l_kvItem.Key.ToString();
                        l_sValue = l_kvItem.Value.ToString().Split(';');
                        l_alItems.Clear();
                        l_alItems.Add(l_sKey);
                        l_alItems.Add(l_sValue[0]);
                        l_alItems.Add(l_sValue[1]);
                        l_alItems.Add(l_sValue[2]);
                        l_alItems.Add(l_sValue[3]);
                        l_alItems.Add(l_sValue[4]);
                        l_bSet = callaza_a_clsAddSegm.CALLAZA_p_Bussiness.CALLAZA_m_SetRpts(l_alItems, ref l_alResult);
                        l_bAllSetReports &= l_bSet;
                        // Result lines containing "...T" are logged as OK with the marker removed.
                        // All others have "...F" removed and are logged as errors.
                        foreach (string l_sResult in l_alResult)
                        {
                            if (l_sResult.IndexOf("...T") > -1)
                                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sResult.Replace("...T", "") + callaza_i_sDistance + callaza_i_sGenOK, callaza_i_sDistance);
                            else
                                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sResult.Replace("...F", "") + callaza_i_sDistance + callaza_i_sGenChyba, callaza_i_sDistance);
                        }
                    }
                    l_bResult = l_bAllSetReports;
                }
            }
            catch (Exception ex)
            {
                l_bResult = false;
                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, ex.Message);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return l_bResult;
        }

        /// <summary>
        /// Same as CALLAZA_m_SetRpts, for report menu entries when the segment has
        /// CALLAZA_p_RptSAPMenu set. Values split on '|' into at least seven parts, which are sent
        /// with the key as eight items.
        /// </summary>
        private bool CALLAZA_m_SetRptSAPMenus(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddSegm, Hashtable callaza_a_htTemp)
        {
            bool l_bResult = true;
            try
            {
                if (!(bool)callaza_a_htTemp["MAIN"] && callaza_a_clsAddSegm.CALLAZA_p_RptSAPMenu && callaza_a_clsAddSegm.CALLAZA_p_RptSAPMenus.Count > 0)
                {
                    CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_a_clsAddSegm, callaza_a_htTemp, "SET RPTSAPMENUS");
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SetRptSAPMenus_01");
                    CALLAZA_m_ProgressMessage(callaza_i_sMessageIdent + callaza_i_sErrMsg);
                    l_bResult = false;
                    ArrayList l_alItems = new ArrayList();
                    string l_sKey;
                    string[] l_sValue;
                    ArrayList l_alResult = new ArrayList();
                    bool l_bAllSetReports = true;
                    bool l_bSet;
                    foreach (DictionaryEntry l_kvItem in callaza_a_clsAddSegm.CALLAZA_p_RptSAPMenus)
                    {
                        l_sKey = l_kvItem.Key.ToString();
                        l_sValue = l_kvItem.Value.ToString().Split('|');
                        l_alItems.Clear();
                        l_alItems.Add(l_sKey);
                        l_alItems.Add(l_sValue[0]);
                        l_alItems.Add(l_sValue[1]);
                        l_alItems.Add(l_sValue[2]);
                        l_alItems.Add(l_sValue[3]);
                        l_alItems.Add(l_sValue[4]);
                        l_alItems.Add(l_sValue[5]);
                        l_alItems.Add(l_sValue[6]);
                        l_bSet = callaza_a_clsAddSegm.CALLAZA_p_Bussiness.CALLAZA_m_SetRptSAPMenus(l_alItems, ref l_alResult);
                        l_bAllSetReports &= l_bSet;
                        foreach (string l_sResult in l_alResult)
                        {
                            if (l_sResult.IndexOf("...T") > -1)
                                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sResult.Replace("...T", "") + callaza_i_sDistance + callaza_i_sGenOK, callaza_i_sDistance);
                            else
                                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sResult.Replace("...F", "") + callaza_i_sDistance + callaza_i_sGenChyba, callaza_i_sDistance);
                        }
                    }
                    l_bResult = l_bAllSetReports;
                }
            }
            catch (Exception ex)
            {
                l_bResult = false;
                CALLAZA.Base.UpgradeLog.CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, ex.Message);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return l_bResult;
        }

        #endregion
    }
}
