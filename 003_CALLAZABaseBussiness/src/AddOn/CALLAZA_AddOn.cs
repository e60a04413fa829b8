/*
 * Reads an add-on's definition from XML files under res/<assembly name>/ next to the assembly and
 * exposes it through properties. It also creates form classes by reflection, builds client menus
 * from Menus.xml and routes client events to the form objects kept in the forms collection. A main
 * add-on calls CALLAZA_m_Initialize itself; a segment gets application and company from the main
 * add-on through the public constructor. Initialization must run first, because every resource,
 * definition, menu and directory path builds on the path it sets. Menu clicks map through the
 * UID-to-item table filled by CALLAZA_m_RefreshMenu to a form name passed to CALLAZA_m_CreateForm,
 * while item, right-click and menu events reach forms looked up by client form UID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using SAP = SAPbouiCOM;
using Com = SAPbobsCOM;
using CALLAZA.Base.Form;

namespace CALLAZA.Base.AddOn
{
    /// <summary>
    /// Add-on (main add-on or segment): definition, resources, forms, menus and client events.
    /// </summary>
    public class CALLAZA_AddOn
    {
        #region Fields

        private SAP.Application callaza_i_sboApplication;
        private Com.Company callaza_i_sboCompany;
        /// <summary>
        /// Null until CALLAZA_p_Bussiness first creates it; every later read returns the same
        /// object.
        /// </summary>
        private CALLAZA.Base.Bussiness.CALLAZA_Bussiness callaza_i_clsBussiness;
        /// <summary>
        /// For a main add-on this is the instance itself, for a segment the main add-on;
        /// CALLAZA_m_Initialize compares the two by reference to decide CALLAZA_p_AddOnActive.
        /// </summary>
        private CALLAZA.Base.MainAddOn.CALLAZA_MainAddOn callaza_i_clsMainAddOn;
        /// <summary>
        /// Form objects keyed by client form UID; the handlers look forms up here, so a form absent
        /// from this table gets no item, right-click or menu events from this add-on.
        /// </summary>
        private Hashtable callaza_i_htFormsCollection = new Hashtable();
        /// <summary>
        /// This and the next three tables hold key/value pairs copied from the Modul, SubModul, Rpt
        /// and RptSAPMenu tables of AddOn.xml; each stays empty when its table is absent.
        /// </summary>
        private Hashtable callaza_i_htModuls = new Hashtable();
        private Hashtable callaza_i_htSubModuls = new Hashtable();
        private Hashtable callaza_i_htRpts = new Hashtable();
        private Hashtable callaza_i_htRptSAPMenus = new Hashtable();
        /// <summary>
        /// Menu UID to item name for every entry CALLAZA_m_RefreshMenu handled, including entries
        /// that already existed; the menu handler uses it to recognise clicks on this add-on's
        /// entries.
        /// </summary>
        private Hashtable callaza_i_htMenuItems = new Hashtable();
        /// <summary>
        /// Cache of layout XML per form name; a null value records a missing file so the disk is
        /// not probed again.
        /// </summary>
        private Hashtable callaza_i_htFormLayouts = new Hashtable();
        /// <summary>
        /// Only the UIDs this instance actually added, in insertion order; CALLAZA_m_DeleteMenu
        /// removes exactly these.
        /// </summary>
        private ArrayList callaza_i_alMenuUIDs = new ArrayList();
        private DataSet callaza_i_dsAddOn, callaza_i_dsCompany, callaza_i_dsSP, callaza_i_dsOB, callaza_i_dsUP;
        /// <summary>
        /// First row of the MainAddon or Addon table, the source of every definition property; when
        /// it is null they all return their defaults.
        /// </summary>
        private DataRow callaza_i_drDef;
        /// <summary>
        /// Set by CALLAZA_m_Initialize to res/&lt;assembly name&gt;/ with a trailing separator;
        /// every resource path is appended to it.
        /// </summary>
        private string callaza_i_sResDirectoryPath = "";
        /// <summary>
        /// Null here and on the next line means not yet resolved; the directory properties resolve
        /// them on first read.
        /// </summary>
        private string callaza_i_sReportsDirectoryPath = null;
        private string callaza_i_sLogsDirectoryPath = null;
        /// <summary>
        /// Whether each handler is currently attached, so registering or unregistering twice never
        /// adds or removes a handler twice.
        /// </summary>
        private bool callaza_i_bOnApp, callaza_i_bOnMenu, callaza_i_bOnItem, callaza_i_bOnFormData, callaza_i_bOnRightClick;
        /// <summary>
        /// The modal flag is true only while CALLAZA_m_CreateForm runs a form constructor; the
        /// reading flag guards the settings query against re-entry.
        /// </summary>
        private bool callaza_i_bCreateModal, callaza_i_bReadingSettings;
        private CALLAZA_Form callaza_i_clsCurrentForm;
        /// <summary>
        /// Static, so the counter is shared by the main add-on and all segments and form UIDs stay
        /// unique across them.
        /// </summary>
        private static int callaza_i_iFormCounter = 0;

        #endregion

        #region Constructors

        /// <summary>
        /// Main add-on: it connects itself and then calls CALLAZA_m_Initialize.
        /// </summary>
        protected CALLAZA_AddOn()
        {
        }

        /// <summary>
        /// Segment: client application and company come from the main add-on.
        /// </summary>
        public CALLAZA_AddOn(CALLAZA.Base.MainAddOn.CALLAZA_MainAddOn callaza_a_clsMainAddOn)
        {
            // The main add-on passed in differs from this instance, so the segment starts with
            // CALLAZA_p_AddOnActive false and without app events.
            CALLAZA_m_Initialize(callaza_a_clsMainAddOn.CALLAZA_p_SboApplication, callaza_a_clsMainAddOn.CALLAZA_p_SboCompany, callaza_a_clsMainAddOn);
        }

        /// <summary>
        /// Order matters: the resource path must be set before the definition is read, and the
        /// definition before the add-on code is used to register messages.
        /// </summary>
        protected void CALLAZA_m_Initialize(SAP.Application callaza_a_sboApplication, Com.Company callaza_a_sboCompany, CALLAZA.Base.MainAddOn.CALLAZA_MainAddOn callaza_a_clsMainAddOn)
        {
            try
            {
                callaza_i_sboApplication = callaza_a_sboApplication;
                callaza_i_sboCompany = callaza_a_sboCompany;
                callaza_i_clsMainAddOn = callaza_a_clsMainAddOn;
                string l_sAssemblyName = this.GetType().Assembly.GetName().Name;
                // Example: an assembly named Seg loaded from C:\App\Seg.dll gives C:\App\res\Seg\
                // as the resource path.
                callaza_i_sResDirectoryPath = Path.Combine(Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), "res"), l_sAssemblyName) + Path.DirectorySeparatorChar;
                // Reads from <resource path>/Def/ and fills the definition row that
                // CALLAZA_p_AddOnCode, used a few lines below, depends on.
                CALLAZA_m_ReadDefinition();
                // True only when this instance is the main add-on itself.
                CALLAZA_p_AddOnActive = object.ReferenceEquals(this, callaza_a_clsMainAddOn);
                CALLAZA_p_AddOnAllOK = true;
                // All seven company and check flags start true here.
                CALLAZA_p_CompanyTestOK = CALLAZA_p_CompanySPTestOK = CALLAZA_p_CompanyOBTestOK = CALLAZA_p_CompanyCLTestOK = CALLAZA_p_CompanyTDBTestOK = CALLAZA_p_CompanyUPTestOK = CALLAZA_p_CLCTestOK = true;
                // Only the main add-on asks for app events; the app-event handler deletes menus
                // and exits the application.
                CALLAZA_p_RegisteredAppEvent = CALLAZA_p_AddOnActive;
                CALLAZA_p_RegisteredMenuEvent = CALLAZA_p_RegisteredItemEvent = CALLAZA_p_RegisteredFormDataEvent = CALLAZA_p_RegisteredRightClickEvent = true;
                // Registers the message file under the add-on code, so the definition must already
                // be loaded or the code is empty.
                CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_Register(CALLAZA_p_AddOnCode, callaza_i_sResDirectoryPath + "Lang" + Path.DirectorySeparatorChar + "Messages.xml");
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
        }

        /// <summary>
        /// Business object of the add-on; a segment returns its own subclass.
        /// </summary>
        protected virtual CALLAZA.Base.Bussiness.CALLAZA_Bussiness CALLAZA_m_CreateBussiness()
        {
            return new CALLAZA.Base.Bussiness.CALLAZA_Bussiness(this);
        }

        #endregion

        #region Properties

        public CALLAZA.Base.Bussiness.CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                // Created on first access, with the standard messages read once right after; the
                // virtual factory runs here, so a segment's override supplies the subclass.
                if (callaza_i_clsBussiness == null)
                {
                    callaza_i_clsBussiness = CALLAZA_m_CreateBussiness();
                    callaza_i_clsBussiness.CALLAZA_m_ReadStandardMessages();
                }
                return callaza_i_clsBussiness;
            }
        }
        public CALLAZA.Base.MainAddOn.CALLAZA_MainAddOn CALLAZA_p_MainAddOn { get { return callaza_i_clsMainAddOn; } }
        public SAP.Application CALLAZA_p_SboApplication { get { return callaza_i_sboApplication; } }
        public Com.Company CALLAZA_p_SboCompany { get { return callaza_i_sboCompany; } }
        public Hashtable CALLAZA_p_FormsCollection { get { return callaza_i_htFormsCollection; } }
        public CALLAZA_Form CALLAZA_p_CurrentForm { get { return callaza_i_clsCurrentForm; } set { callaza_i_clsCurrentForm = value; } }

        #region Definition

        /// <summary>
        /// Definition properties reread the definition row on each access and return the default
        /// when the row, the column or the value is missing.
        /// </summary>
        public string CALLAZA_p_AddOnCode { get { return CALLAZA_m_GetDef("code", ""); } }
        public string CALLAZA_p_AddOnName { get { return CALLAZA_m_GetDef("name", ""); } }
        /// <summary>
        /// Prefers mainaddonversion, then addonversion, then an empty string.
        /// </summary>
        public string CALLAZA_p_AddOnVersion { get { return CALLAZA_m_GetDef("mainaddonversion", CALLAZA_m_GetDef("addonversion", "")); } }
        public string CALLAZA_p_AddOnPrefix { get { return CALLAZA_m_GetDef("addonprefix", ""); } }
        public string CALLAZA_p_PrefixNamespace { get { return CALLAZA_m_GetDef("prefixnamespace", ""); } }
        public string CALLAZA_p_PrefixNamespace2 { get { return CALLAZA_m_GetDef("prefixnamespace2", ""); } }
        public string CALLAZA_p_GlobalTablePrefix { get { return CALLAZA_m_GetDef("globaltableprefix", ""); } }
        /// <summary>
        /// Falls back to 1 when tableprefix is missing or not an integer, e.g. "A1" gives 1.
        /// </summary>
        public int CALLAZA_p_TablePrefix { get { int l_i; return int.TryParse(CALLAZA_m_GetDef("tableprefix", "1"), out l_i) ? l_i : 1; } }
        /// <summary>
        /// Namespace of the concrete subclass plus a dot, prepended to form names to find their
        /// types, e.g. "CALLAZA.BANKA." + "CALLAZA_SAPFORM" gives CALLAZA.BANKA.CALLAZA_SAPFORM.
        /// </summary>
        public string CALLAZA_p_ProjectNamespace { get { return this.GetType().Namespace + "."; } }
        /// <summary>
        /// Settings table name; when empty the output directories are never read from the database
        /// and always use the default.
        /// </summary>
        public string CALLAZA_p_TableNAS { get { return CALLAZA_m_GetDef("tablenas", ""); } }
        /// <summary>
        /// Defaults to the tablenas value when tablenasx is absent.
        /// </summary>
        public string CALLAZA_p_TableNASX { get { return CALLAZA_m_GetDef("tablenasx", CALLAZA_p_TableNAS); } }
        public string CALLAZA_p_TableSEGMXX { get { return CALLAZA_m_GetDef("tablesegmxx", ""); } }
        public string CALLAZA_p_TableVERXX { get { return CALLAZA_m_GetDef("tableverxx", ""); } }
        public string CALLAZA_p_CLCReq { get { return CALLAZA_m_GetDef("clcreq", ""); } }
        public string CALLAZA_p_CompanyCLVersionReq { get { return CALLAZA_m_GetDef("clversionreq", ""); } }
        public string CALLAZA_p_CompanyTDBFileVersion { get { return CALLAZA_m_GetDef("tdbfileversion", ""); } }
        public string CALLAZA_p_MessagesLng { get { return CALLAZA_m_GetDef("messageslng", "EN"); } }
        public bool CALLAZA_p_Sec { get { return false; } }
        /// <summary>
        /// Only the exact value "Y" counts; "y" or a missing value gives false.
        /// </summary>
        public bool CALLAZA_p_RptSAPMenu { get { return CALLAZA_m_GetDef("rptsapmenu", "N") == "Y"; } }
        public DataSet CALLAZA_p_AddOnDataset { get { return callaza_i_dsAddOn; } }
        public DataSet CALLAZA_p_CompanyDataset { get { return callaza_i_dsCompany; } }
        public DataSet CALLAZA_p_SPDataset { get { return callaza_i_dsSP; } }
        public DataSet CALLAZA_p_OBDataset { get { return callaza_i_dsOB; } }
        public DataSet CALLAZA_p_UPDataset { get { return callaza_i_dsUP; } }
        public Hashtable CALLAZA_p_Moduls { get { return callaza_i_htModuls; } }
        public Hashtable CALLAZA_p_SubModuls { get { return callaza_i_htSubModuls; } }
        public Hashtable CALLAZA_p_Rpts { get { return callaza_i_htRpts; } }
        public Hashtable CALLAZA_p_RptSAPMenus { get { return callaza_i_htRptSAPMenus; } }

        #endregion

        #region State flags

        public bool CALLAZA_p_AddOnActive { get; set; }
        /// <summary>
        /// Decides in CALLAZA_m_RefreshMenu whether entries marked info "U" or all other non-popup
        /// entries are shown.
        /// </summary>
        public bool CALLAZA_p_AddOnAllOK { get; set; }
        public bool CALLAZA_p_AddOnWasActive { get; set; }
        public bool CALLAZA_p_AddonVersionChanged { get; set; }
        public bool CALLAZA_p_CompanyTestOK { get; set; }
        public bool CALLAZA_p_CompanySPTestOK { get; set; }
        public bool CALLAZA_p_CompanyOBTestOK { get; set; }
        public bool CALLAZA_p_CompanyCLTestOK { get; set; }
        public bool CALLAZA_p_CompanyTDBTestOK { get; set; }
        public bool CALLAZA_p_CompanyUPTestOK { get; set; }
        public bool CALLAZA_p_CLCTestOK { get; set; }

        /// <summary>
        /// Kinds of client events the add-on handles (what CALLAZA_m_RegistryEvents switches on when passed these).
        /// </summary>
        public bool CALLAZA_p_RegisteredAppEvent { get; protected set; }
        public bool CALLAZA_p_RegisteredMenuEvent { get; protected set; }
        public bool CALLAZA_p_RegisteredItemEvent { get; protected set; }
        public bool CALLAZA_p_RegisteredFormDataEvent { get; protected set; }
        public bool CALLAZA_p_RegisteredRightClickEvent { get; protected set; }
        public bool CALLAZA_p_RegisteredToolBarEventForSAPFORM { get; protected set; }

        #endregion

        #region Directories

        /// <summary>
        /// These resource subfolder paths are built from strings only and are not created.
        /// </summary>
        public string CALLAZA_p_FormsDirectoryPath { get { return callaza_i_sResDirectoryPath + "Forms" + Path.DirectorySeparatorChar; } }
        public string CALLAZA_p_SqlSourceDirectoryPath { get { return callaza_i_sResDirectoryPath + "Sql" + Path.DirectorySeparatorChar; } }
        public string CALLAZA_p_SqlSourceExtension { get { return ".xml"; } }
        public string CALLAZA_p_CodeListDirectoryPath { get { return callaza_i_sResDirectoryPath + "CodeList" + Path.DirectorySeparatorChar; } }
        public string CALLAZA_p_CodeListUdfDirectoryPath { get { return CALLAZA_p_CodeListDirectoryPath; } }
        public string CALLAZA_p_CodeListExtension { get { return ".xml"; } }
        public string CALLAZA_p_SchemaDirectoryPath { get { return callaza_i_sResDirectoryPath + "Schema" + Path.DirectorySeparatorChar; } }
        public string CALLAZA_p_SchemaExtension { get { return ".xsd"; } }
        /// <summary>
        /// Unlike the folders above, the Rpt folder is created on first read if it is missing.
        /// </summary>
        public string CALLAZA_p_RptDirectoryPath { get { return CALLAZA_m_EnsureDirectory(callaza_i_sResDirectoryPath + "Rpt" + Path.DirectorySeparatorChar); } }
        public string CALLAZA_p_RptExtension { get { return ".rpt"; } }
        public string CALLAZA_p_ReportsDirectoryPath
        {
            get
            {
                // Resolved once, from the settings table or the default, then kept; calling
                // CALLAZA_m_HandleUserReports again re-resolves it.
                if (callaza_i_sReportsDirectoryPath == null) CALLAZA_m_HandleUserReports();
                // Creation is retried on every read, and its errors are swallowed, so the path is
                // returned even when the folder could not be made.
                return CALLAZA_m_EnsureDirectory(callaza_i_sReportsDirectoryPath);
            }
        }
        public string CALLAZA_p_LogsDirectoryPath
        {
            get
            {
                if (callaza_i_sLogsDirectoryPath == null) CALLAZA_m_HandleUserLogs();
                return CALLAZA_m_EnsureDirectory(callaza_i_sLogsDirectoryPath);
            }
        }

        #endregion

        #region Company

        public string CALLAZA_p_LocalCurrency
        {
            get
            {
                // Falls back to "EUR" whenever the company service call throws.
                try { return callaza_i_sboCompany.GetCompanyService().GetAdminInfo().LocalCurrency; }
                catch { return "EUR"; }
            }
        }
        /// <summary>
        /// Fixed separators, independent of company and thread culture.
        /// </summary>
        public string CALLAZA_p_DecimalSeparator { get { return "."; } }
        public string CALLAZA_p_ThousandSeparator { get { return ","; } }

        #endregion

        #endregion

        #region Methods

        #region Definition

        private void CALLAZA_m_ReadDefinition()
        {
            // A missing file leaves its dataset null rather than empty.
            string l_sDef = callaza_i_sResDirectoryPath + "Def" + Path.DirectorySeparatorChar;
            callaza_i_dsAddOn = CALLAZA_m_ReadDataSet(l_sDef + "AddOn.xml");
            callaza_i_dsCompany = CALLAZA_m_ReadDataSet(l_sDef + "Company.xml");
            callaza_i_dsSP = CALLAZA_m_ReadDataSet(l_sDef + "SP.xml");
            callaza_i_dsOB = CALLAZA_m_ReadDataSet(l_sDef + "OB.xml");
            callaza_i_dsUP = CALLAZA_m_ReadDataSet(l_sDef + "UP.xml");
            // Without AddOn.xml the definition row stays null and the hashtables stay empty, so
            // every definition property returns its default.
            if (callaza_i_dsAddOn == null) return;
            // MainAddon is checked before Addon, so when both tables have rows the Addon row is
            // the one kept.
            foreach (string l_sTable in new string[] { "MainAddon", "Addon" })
                if (callaza_i_dsAddOn.Tables.Contains(l_sTable) && callaza_i_dsAddOn.Tables[l_sTable].Rows.Count > 0)
                    callaza_i_drDef = callaza_i_dsAddOn.Tables[l_sTable].Rows[0];
            CALLAZA_m_FillHashtable("Modul", callaza_i_htModuls);
            CALLAZA_m_FillHashtable("SubModul", callaza_i_htSubModuls);
            CALLAZA_m_FillHashtable("Rpt", callaza_i_htRpts);
            CALLAZA_m_FillHashtable("RptSAPMenu", callaza_i_htRptSAPMenus);
        }

        private DataSet CALLAZA_m_ReadDataSet(string callaza_a_sFile)
        {
            // A missing file gives null; a malformed file makes ReadXml throw, which aborts
            // initialization.
            if (!File.Exists(callaza_a_sFile)) return null;
            DataSet l_ds = new DataSet();
            l_ds.ReadXml(callaza_a_sFile);
            return l_ds;
        }

        private void CALLAZA_m_FillHashtable(string callaza_a_sTable, Hashtable callaza_a_ht)
        {
            // Only reached with callaza_i_dsAddOn non-null, since CALLAZA_m_ReadDefinition returns
            // earlier otherwise.
            if (!callaza_i_dsAddOn.Tables.Contains(callaza_a_sTable)) return;
            // Rows need key and value columns; a repeated key keeps the last value read.
            foreach (DataRow l_dr in callaza_i_dsAddOn.Tables[callaza_a_sTable].Rows)
                callaza_a_ht[l_dr["key"].ToString()] = l_dr["value"].ToString();
        }

        /// <summary>
        /// Attribute of the add-on's definition row (MainAddon/Addon in res/Def/AddOn.xml).
        /// </summary>
        public string CALLAZA_m_GetDef(string callaza_a_sColumn, string callaza_a_sDefault)
        {
            // IsNull covers rows whose XML element lacks this attribute while other rows have it.
            if (callaza_i_drDef == null || !callaza_i_drDef.Table.Columns.Contains(callaza_a_sColumn) || callaza_i_drDef.IsNull(callaza_a_sColumn))
                return callaza_a_sDefault;
            return callaza_i_drDef[callaza_a_sColumn].ToString();
        }

        private string CALLAZA_m_EnsureDirectory(string callaza_a_sPath)
        {
            // Failures are ignored; the caller gets the path either way and will only fail later
            // when it writes there.
            try { if (!System.IO.Directory.Exists(callaza_a_sPath)) System.IO.Directory.CreateDirectory(callaza_a_sPath); }
            catch { }
            return callaza_a_sPath;
        }

        #endregion

        #region Settings, culture, dialogs

        /// <summary>
        /// Output directory for reports and files: the setting column "..._OUT" of the add-on's settings table, else a default.
        /// </summary>
        public void CALLAZA_m_HandleUserReports()
        {
            callaza_i_sReportsDirectoryPath = CALLAZA_m_GetSettingDirectory("_OUT", "Reports");
        }

        public void CALLAZA_m_HandleUserLogs()
        {
            callaza_i_sLogsDirectoryPath = CALLAZA_m_GetSettingDirectory("_LOUT", "Logs");
        }

        /// <summary>
        /// Reads the first settings row and takes the value of the column whose upper-cased name
        /// ends with the suffix; otherwise it uses &lt;assembly
        /// folder&gt;/&lt;default&gt;/&lt;add-on code&gt;/. A column U_REP_LOUT does not end with
        /// "_OUT", so the reports and logs suffixes never match each other.
        /// </summary>
        private string CALLAZA_m_GetSettingDirectory(string callaza_a_sColumnEnd, string callaza_a_sDefault)
        {
            string l_sDir = "";
            bool l_bReading = false;
            try
            {
                // The flag blocks re-entry: if the query through CALLAZA_p_Bussiness reads a
                // directory again, the nested call skips the database and falls back to the
                // default.
                if (CALLAZA_p_TableNAS != "" && !callaza_i_bReadingSettings)
                {
                    // l_bReading records that this call set the flag, so only this call clears it
                    // in finally.
                    callaza_i_bReadingSettings = l_bReading = true;
                    // With tablenas X the query reads the user table "@X"; only its first row is
                    // used.
                    DataTable l_dt = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable("SELECT * FROM \"@" + CALLAZA_p_TableNAS + "\"");
                    // If several columns match the suffix, the last one in column order wins; a
                    // whitespace-only value counts as empty after Trim.
                    if (l_dt.Rows.Count > 0)
                        foreach (DataColumn l_dc in l_dt.Columns)
                            if (l_dc.ColumnName.ToUpper().EndsWith(callaza_a_sColumnEnd))
                                l_sDir = l_dt.Rows[0][l_dc].ToString().Trim();
                }
            }
            catch { l_sDir = ""; }
            finally { if (l_bReading) callaza_i_bReadingSettings = false; }
            // Example: code BK, default "Logs", assembly in C:\App gives C:\App\Logs\BK\ after the
            // separator is appended below.
            if (l_sDir == "")
                l_sDir = Path.Combine(Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), callaza_a_sDefault), CALLAZA_p_AddOnCode);
            // A trailing separator is ensured; a path already ending in "/" is kept as is.
            if (!l_sDir.EndsWith(Path.DirectorySeparatorChar.ToString()) && !l_sDir.EndsWith("/")) l_sDir += Path.DirectorySeparatorChar;
            return l_sDir;
        }

        public void CALLAZA_m_SetCultureInfoUS()
        {
            // Affects only the calling thread's parsing and formatting.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        }

        public string CALLAZA_m_FolderBrowserDialog(Environment.SpecialFolder callaza_a_RootFolder, string callaza_a_sDescription)
        {
            string l_sPath = "";
            // Windows Forms dialogs need a single-threaded apartment, so the dialog runs on a new
            // STA thread while the caller waits.
            CALLAZA_m_RunSTA(delegate
            {
                using (System.Windows.Forms.FolderBrowserDialog l_dlg = new System.Windows.Forms.FolderBrowserDialog())
                {
                    l_dlg.RootFolder = callaza_a_RootFolder;
                    l_dlg.Description = callaza_a_sDescription;
                    // Cancel leaves the result empty.
                    if (l_dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) l_sPath = l_dlg.SelectedPath;
                }
            });
            return l_sPath;
        }

        /// <summary>
        /// File dialog; callaza_a_htParams: extension → description.
        /// </summary>
        public string CALLAZA_m_OpenFileDialog(string callaza_a_sInitialDirectory, Hashtable callaza_a_htParams)
        {
            string l_sFile = "";
            string l_sFilter = "";
            if (callaza_a_htParams != null)
                foreach (DictionaryEntry l_de in callaza_a_htParams)
                    l_sFilter += (l_sFilter == "" ? "" : "|") + l_de.Value + "|*." + l_de.Key;
            CALLAZA_m_RunSTA(delegate
            {
                using (System.Windows.Forms.OpenFileDialog l_dlg = new System.Windows.Forms.OpenFileDialog())
                {
                    if (l_sFilter != "") l_dlg.Filter = l_sFilter;
                    if (!string.IsNullOrEmpty(callaza_a_sInitialDirectory)) l_dlg.InitialDirectory = callaza_a_sInitialDirectory;
                    if (l_dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) l_sFile = l_dlg.FileName;
                }
            });
            return l_sFile;
        }

        /// <summary>
        /// Starts an STA thread for the action, blocks until it ends, and rethrows on the caller's
        /// thread any exception the action raised.
        /// </summary>
        private void CALLAZA_m_RunSTA(ThreadStart callaza_a_Action)
        {
            Exception l_exc = null;
            // The exception is captured so it surfaces in the caller instead of escaping on the
            // worker thread.
            Thread l_thread = new Thread(delegate () { try { callaza_a_Action(); } catch (Exception exc) { l_exc = exc; } });
            l_thread.SetApartmentState(ApartmentState.STA);
            l_thread.Start();
            l_thread.Join();
            if (l_exc != null) throw l_exc;
        }

        #endregion

        #region Forms

        /// <summary>
        /// Non-modal overload.
        /// </summary>
        public void CALLAZA_m_CreateForm(string callaza_a_sFormName, object callaza_a_ParentObject)
        {
            CALLAZA_m_CreateForm(callaza_a_sFormName, callaza_a_ParentObject, false);
        }

        /// <summary>
        /// Creates the form class &lt;ProjectNamespace&gt;&lt;name&gt; with (addOn, name, parent); its constructor loads res/Forms/&lt;name&gt;.xml.
        /// </summary>
        public void CALLAZA_m_CreateForm(string callaza_a_sFormName, object callaza_a_ParentObject, bool callaza_a_bModal)
        {
            CALLAZA_Form l_clsForm = null;
            try
            {
                // throwOnError true: a name with no type in the add-on's assembly throws
                // TypeLoadException.
                Type l_type = this.GetType().Assembly.GetType(CALLAZA_p_ProjectNamespace + callaza_a_sFormName, true);
                // The flag is visible through CALLAZA_m_TakeCreateModal only while the constructor
                // runs; finally resets it so a failure cannot leave the next creation modal.
                callaza_i_bCreateModal = callaza_a_bModal;
                try
                {
                    // The type needs a constructor taking (add-on, name, parent), as
                    // CALLAZA_SAPFORM has, and must derive from CALLAZA_Form or the cast throws.
                    l_clsForm = (CALLAZA_Form)Activator.CreateInstance(l_type, new object[] { this, callaza_a_sFormName, callaza_a_ParentObject });
                }
                catch (System.Reflection.TargetInvocationException exc)
                {
                    // Unwraps the reflection wrapper so callers see the constructor's own
                    // exception.
                    throw exc.InnerException;
                }
                finally
                {
                    callaza_i_bCreateModal = false;
                }
                // Load runs only after the modal flag is reset and the object is fully
                // constructed.
                l_clsForm.CALLAZA_m_Load();
            }
            #region catch
            catch (Exception exc)
            {
                // When construction succeeded but Load failed, the partly built form is disposed
                // before the error is passed on.
                if (l_clsForm != null) l_clsForm.CALLAZA_m_Dispose(true);
                throw exc;
            }
            #endregion
        }

        internal bool CALLAZA_m_TakeCreateModal()
        {
            return callaza_i_bCreateModal;
        }

        internal static string CALLAZA_m_NewFormUID(string callaza_a_sFormName)
        {
            // The counter spans all form names and threads, e.g. after two other forms the next
            // form named X gets UID X_3.
            return callaza_a_sFormName + "_" + Interlocked.Increment(ref callaza_i_iFormCounter).ToString();
        }

        /// <summary>
        /// Layout XML of a form (res/Forms/&lt;name&gt;.xml), read once; null when the add-on has none.
        /// </summary>
        internal string CALLAZA_m_GetFormLayout(string callaza_a_sFormName)
        {
            // Locked so concurrent form creation reads each file at most once.
            lock (callaza_i_htFormLayouts)
            {
                if (!callaza_i_htFormLayouts.ContainsKey(callaza_a_sFormName))
                {
                    string l_sFile = CALLAZA_p_FormsDirectoryPath + callaza_a_sFormName + ".xml";
                    // A missing file is cached as null, so a file added later is only seen after
                    // CALLAZA_m_DeleteUserForms clears the cache.
                    callaza_i_htFormLayouts[callaza_a_sFormName] = File.Exists(l_sFile) ? File.ReadAllText(l_sFile) : null;
                }
                return (string)callaza_i_htFormLayouts[callaza_a_sFormName];
            }
        }

        /// <summary>
        /// Drops the form layouts read so far (after an upgrade the next forms are built from the files again).
        /// </summary>
        public void CALLAZA_m_DeleteUserForms()
        {
            lock (callaza_i_htFormLayouts) callaza_i_htFormLayouts.Clear();
        }

        #endregion

        #region Menus

        /// <summary>
        /// Example: prefix namespace "ABC" and code "BANKA" give "ABCBANKA_", so item Rep gets menu
        /// UID ABCBANKA_Rep.
        /// </summary>
        private string CALLAZA_p_MenuPrefix { get { return CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOnCode + "_"; } }

        /// <summary>
        /// Removes the add-on's menus and adds the entries of res/Menus.xml the add-on's state and modules permit.
        /// </summary>
        public void CALLAZA_m_RefreshMenu()
        {
            try
            {
                // Old entries are removed first, even when the add-on is inactive or Menus.xml is
                // missing, which leaves an inactive add-on with no menus.
                CALLAZA_m_DeleteMenu();
                string l_sFile = callaza_i_sResDirectoryPath + "Menus.xml";
                if (!File.Exists(l_sFile) || !CALLAZA_p_AddOnActive) return;
                DataSet l_ds = new DataSet();
                l_ds.ReadXml(l_sFile);
                if (!l_ds.Tables.Contains("Menu")) return;
                Dictionary<int, string> l_dicParents = new Dictionary<int, string>();
                foreach (DataRow l_dr in l_ds.Tables["Menu"].Rows)
                {
                    // Level and type default to 1; a non-numeric value throws and stops the rest
                    // of the refresh.
                    int l_iLevel = int.Parse(CALLAZA_m_Field(l_dr, "level", "1"));
                    string l_sItem = CALLAZA_m_Field(l_dr, "item", "");
                    string l_sInfo = CALLAZA_m_Field(l_dr, "info", "N");
                    string l_sModul = CALLAZA_m_Field(l_dr, "modul", "");
                    SAP.BoMenuType l_type = (SAP.BoMenuType)int.Parse(CALLAZA_m_Field(l_dr, "type", "1"));
                    // Cleared before any skip test, so when a popup is skipped its children at the
                    // next level find no parent and are skipped too.
                    l_dicParents.Remove(l_iLevel);
                    // Popups always pass; other entries show when info is "U" and the all-OK flag
                    // is false, or info is anything else and it is true, e.g. info "U" with the
                    // flag true is skipped.
                    if (l_type != SAP.BoMenuType.mt_POPUP && (l_sInfo == "U") == CALLAZA_p_AddOnAllOK) continue;
                    // Entries tied to a module appear only when the business object permits that
                    // module; demo "Y" is passed on.
                    if (l_sModul != "" && !CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul(l_sModul, CALLAZA_m_Field(l_dr, "demo", "") == "Y", false)) continue;
                    // Level 1 hangs under client menu 43520; deeper levels hang under the last
                    // popup kept at the level above.
                    string l_sParent = l_iLevel > 1 ? (l_dicParents.ContainsKey(l_iLevel - 1) ? l_dicParents[l_iLevel - 1] : null) : "43520";
                    if (l_iLevel > 1 && l_sParent == null) continue;
                    string l_sUID = CALLAZA_p_MenuPrefix + l_sItem;
                    // An unknown parent makes CALLAZA_m_SubMenus return the root collection, so
                    // the entry is added at the top.
                    SAP.Menus l_sboMenus = CALLAZA_m_SubMenus(callaza_i_sboApplication.Menus, l_sParent);
                    // Appends at the end by default; beforeitem may name a client UID or an item
                    // of this add-on without prefix, e.g. Rep matches ABCBANKA_Rep.
                    int l_iPosition = l_sboMenus.Count;
                    string l_sBefore = CALLAZA_m_Field(l_dr, "beforeitem", "");
                    for (int l_i = 0; l_sBefore != "" && l_i < l_sboMenus.Count; l_i++)
                        if (l_sboMenus.Item(l_i).UID == l_sBefore || l_sboMenus.Item(l_i).UID == CALLAZA_p_MenuPrefix + l_sBefore) { l_iPosition = l_i; break; }
                    // An existing UID is neither added again nor recorded for deletion, but it is
                    // still mapped below so its clicks are handled.
                    if (!callaza_i_sboApplication.Menus.Exists(l_sUID))
                    {
                        l_sboMenus.Add(l_sUID, CALLAZA_m_Field(l_dr, "txt", l_sItem), l_type, l_iPosition);
                        callaza_i_alMenuUIDs.Add(l_sUID);
                    }
                    callaza_i_htMenuItems[l_sUID] = l_sItem;
                    // Only popups become parents for the next level.
                    if (l_type == SAP.BoMenuType.mt_POPUP) l_dicParents[l_iLevel] = l_sUID;
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
        }

        /// <summary>
        /// Sub-menus of a client menu (43520 modules, 1280 right-click), else the root menus.
        /// </summary>
        internal static SAP.Menus CALLAZA_m_SubMenus(SAP.Menus callaza_a_sboMenus, string callaza_a_sParentUID)
        {
            // Any lookup failure, including a null or unknown parent UID, falls back to the
            // collection passed in.
            try { return callaza_a_sboMenus.Item(callaza_a_sParentUID).SubMenus; }
            catch { return callaza_a_sboMenus; }
        }

        private static string CALLAZA_m_Field(DataRow callaza_a_dr, string callaza_a_sColumn, string callaza_a_sDefault)
        {
            // A missing column, a null value and an empty string all give the default.
            if (!callaza_a_dr.Table.Columns.Contains(callaza_a_sColumn) || callaza_a_dr.IsNull(callaza_a_sColumn)) return callaza_a_sDefault;
            string l_s = callaza_a_dr[callaza_a_sColumn].ToString();
            return l_s == "" ? callaza_a_sDefault : l_s;
        }

        public void CALLAZA_m_DeleteMenu()
        {
            // Removes in reverse order of adding, so children go before the popups that hold them;
            // each failure is ignored so the rest are still removed.
            for (int l_i = callaza_i_alMenuUIDs.Count - 1; l_i >= 0; l_i--)
            {
                try
                {
                    string l_sUID = callaza_i_alMenuUIDs[l_i].ToString();
                    if (callaza_i_sboApplication.Menus.Exists(l_sUID)) callaza_i_sboApplication.Menus.RemoveEx(l_sUID);
                }
                catch { }
            }
            // Both tables are cleared even for UIDs whose removal failed.
            callaza_i_alMenuUIDs.Clear();
            callaza_i_htMenuItems.Clear();
        }

        /// <summary>
        /// A click on one of the add-on's menu entries: opens the form of that name, if the add-on has one.
        /// </summary>
        protected virtual void CALLAZA_m_MenuItemClick(string callaza_a_sItem)
        {
            // throwOnError false: items with no matching type, or whose type is not a form, are
            // ignored.
            Type l_type = this.GetType().Assembly.GetType(CALLAZA_p_ProjectNamespace + callaza_a_sItem, false);
            if (l_type != null && typeof(CALLAZA_Form).IsAssignableFrom(l_type))
                CALLAZA_m_CreateForm(callaza_a_sItem, this);
        }

        #endregion

        #region Events

        /// <summary>
        /// Shortcut that touches only the menu handler.
        /// </summary>
        public void CALLAZA_m_RegistryEvents(bool callaza_a_bMenuEvent)
        {
            CALLAZA_m_RegistryEvents(false, callaza_a_bMenuEvent, false, false, false);
        }

        public void CALLAZA_m_RegistryEvents(bool callaza_a_bAppEvent, bool callaza_a_bMenuEvent, bool callaza_a_bItemEvent, bool callaza_a_bFormDataEvent, bool callaza_a_bRightClickEvent)
        {
            // The lock and the flags stop concurrent or repeated calls from attaching a handler
            // twice.
            lock (this)
            {
                if (callaza_a_bAppEvent && !callaza_i_bOnApp) { callaza_i_sboApplication.AppEvent += CALLAZA_m_SboApplication_AppEvent; callaza_i_bOnApp = true; }
                if (callaza_a_bMenuEvent && !callaza_i_bOnMenu) { callaza_i_sboApplication.MenuEvent += CALLAZA_m_SboApplication_MenuEvent; callaza_i_bOnMenu = true; }
                if (callaza_a_bItemEvent && !callaza_i_bOnItem) { callaza_i_sboApplication.ItemEvent += CALLAZA_m_SboApplication_ItemEvent; callaza_i_bOnItem = true; }
                if (callaza_a_bFormDataEvent && !callaza_i_bOnFormData) { callaza_i_sboApplication.FormDataEvent += CALLAZA_m_SboApplication_FormDataEvent; callaza_i_bOnFormData = true; }
                if (callaza_a_bRightClickEvent && !callaza_i_bOnRightClick) { callaza_i_sboApplication.RightClickEvent += CALLAZA_m_SboApplication_RightClickEvent; callaza_i_bOnRightClick = true; }
            }
        }

        public void CALLAZA_m_UnRegistryEvents(bool callaza_a_bMenuEvent)
        {
            CALLAZA_m_UnRegistryEvents(false, callaza_a_bMenuEvent, false, false, false);
        }

        public void CALLAZA_m_UnRegistryEvents(bool callaza_a_bAppEvent, bool callaza_a_bMenuEvent, bool callaza_a_bItemEvent, bool callaza_a_bFormDataEvent, bool callaza_a_bRightClickEvent)
        {
            lock (this)
            {
                // Only handlers this instance attached are detached.
                if (callaza_a_bAppEvent && callaza_i_bOnApp) { callaza_i_sboApplication.AppEvent -= CALLAZA_m_SboApplication_AppEvent; callaza_i_bOnApp = false; }
                if (callaza_a_bMenuEvent && callaza_i_bOnMenu) { callaza_i_sboApplication.MenuEvent -= CALLAZA_m_SboApplication_MenuEvent; callaza_i_bOnMenu = false; }
                if (callaza_a_bItemEvent && callaza_i_bOnItem) { callaza_i_sboApplication.ItemEvent -= CALLAZA_m_SboApplication_ItemEvent; callaza_i_bOnItem = false; }
                if (callaza_a_bFormDataEvent && callaza_i_bOnFormData) { callaza_i_sboApplication.FormDataEvent -= CALLAZA_m_SboApplication_FormDataEvent; callaza_i_bOnFormData = false; }
                if (callaza_a_bRightClickEvent && callaza_i_bOnRightClick) { callaza_i_sboApplication.RightClickEvent -= CALLAZA_m_SboApplication_RightClickEvent; callaza_i_bOnRightClick = false; }
            }
        }

        private void CALLAZA_m_SboApplication_AppEvent(SAP.BoAppEventTypes EventType)
        {
            switch (EventType)
            {
                // Each of these three events removes this add-on's menus and ends the Windows
                // Forms message loop.
                case SAP.BoAppEventTypes.aet_ShutDown:
                case SAP.BoAppEventTypes.aet_CompanyChanged:
                case SAP.BoAppEventTypes.aet_ServerTerminition:
                    CALLAZA_m_DeleteMenu();
                    System.Windows.Forms.Application.Exit();
                    break;
            }
        }

        private void CALLAZA_m_SboApplication_ItemEvent(string FormUID, ref SAP.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            // Events of forms outside this add-on's collection pass through with BubbleEvent true.
            CALLAZA_Form l_clsForm = callaza_i_htFormsCollection[FormUID] as CALLAZA_Form;
            if (l_clsForm == null) return;
            try
            {
                // The form decides BubbleEvent; its exceptions go to the status bar instead of the
                // client.
                l_clsForm.CALLAZA_m_ItemEvent(ref pVal, out BubbleEvent);
            }
            catch (Exception exc)
            {
                CALLAZA_m_ShowError(l_clsForm.CALLAZA_p_FormName, exc);
            }
        }

        private void CALLAZA_m_SboApplication_MenuEvent(ref SAP.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                // For this add-on's own entries the form opens in the before-action phase only,
                // and both phases return without reaching any form.
                if (callaza_i_htMenuItems.ContainsKey(pVal.MenuUID))
                {
                    if (pVal.BeforeAction) CALLAZA_m_MenuItemClick(callaza_i_htMenuItems[pVal.MenuUID].ToString());
                    return;
                }
                CALLAZA_Form l_clsForm = null;
                string l_sFormUID = null;
                try
                {
                    // Reading ActiveForm can throw when no form is open; the catch leaves both
                    // values null.
                    SAP.Form l_sboForm = callaza_i_sboApplication.Forms.ActiveForm;
                    if (l_sboForm != null) l_sFormUID = l_sboForm.UniqueID;
                    if (l_sboForm != null) l_clsForm = callaza_i_htFormsCollection[l_sFormUID] as CALLAZA_Form;
                }
                catch { }
                // An active form of this add-on gets the event alone.
                if (l_clsForm != null)
                {
                    l_clsForm.CALLAZA_m_MenuEvent(ref pVal, out BubbleEvent);
                    return;
                }
                // the watchers of the client's own forms: not while a form of another add-on is active
                if (l_sFormUID != null && callaza_i_clsMainAddOn != null && (callaza_i_clsMainAddOn.CALLAZA_p_FormsCollection.ContainsKey(l_sFormUID)
                    || callaza_i_clsMainAddOn.CALLAZA_p_Segments.Values.Any(l => l[0].CALLAZA_p_Class.CALLAZA_p_FormsCollection.ContainsKey(l_sFormUID))))
                    return;
                // Iterates a copy so a watcher may change the collection; watchers without a
                // client form are called in turn until one sets BubbleEvent false, in unspecified
                // order.
                foreach (CALLAZA_Form l_clsWatcher in new ArrayList(callaza_i_htFormsCollection.Values))
                    if (l_clsWatcher.CALLAZA_p_SboForm == null && BubbleEvent)
                        l_clsWatcher.CALLAZA_m_MenuEvent(ref pVal, out BubbleEvent);
            }
            catch (Exception exc)
            {
                CALLAZA_m_ShowError(pVal.MenuUID, exc);
            }
        }

        private void CALLAZA_m_SboApplication_RightClickEvent(ref SAP.ContextMenuInfo eventInfo, out bool BubbleEvent)
        {
            BubbleEvent = true;
            // Only forms in this add-on's collection get right-clicks; errors go to the status
            // bar.
            CALLAZA_Form l_clsForm = callaza_i_htFormsCollection[eventInfo.FormUID] as CALLAZA_Form;
            if (l_clsForm == null) return;
            try
            {
                l_clsForm.CALLAZA_m_RightClickEvent(ref eventInfo, out BubbleEvent);
            }
            catch (Exception exc)
            {
                CALLAZA_m_ShowError(l_clsForm.CALLAZA_p_FormName, exc);
            }
        }

        private void CALLAZA_m_SboApplication_FormDataEvent(ref SAP.BusinessObjectInfo BusinessObjectInfo, out bool BubbleEvent)
        {
            // Every form data event passes through unhandled.
            BubbleEvent = true;
        }

        private void CALLAZA_m_ShowError(string callaza_a_sWhere, Exception callaza_a_exc)
        {
            // Shows "where :: message" on the status bar; failure to show it is ignored.
            try { callaza_i_sboApplication.StatusBar.SetText(callaza_a_sWhere + " :: " + callaza_a_exc.Message, SAP.BoMessageTime.bmt_Short, SAP.BoStatusBarMessageType.smt_Error); }
            catch { }
        }

        #endregion

        #endregion
    }
}
