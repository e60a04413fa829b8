/*
 * Base class for add-on forms. The constructor loads the form's XML layout hidden under a fresh
 * UID and registers the instance in the add-on's forms collection by that UID. CALLAZA_m_Load then
 * runs the load hook and shows the form. Client item, menu and right-click events enter through
 * CALLAZA_m_ItemEvent, CALLAZA_m_MenuEvent and CALLAZA_m_RightClickEvent, which mark changed items
 * and call the virtual handlers. The item wrappers, the primary key item and the cached table
 * column lists tie form items to table columns. Closing or unloading removes the instance from the
 * collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;
using SAP = SAPbouiCOM;
using Com = SAPbobsCOM;
using CALLAZA.Base.AddOn;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Base of the add-on's forms: loads res/Forms/&lt;name&gt;.xml, wraps items and matrices, raises the client's events to the handlers below.
    /// Handlers ..._BeforeActionTRUE run before the client's action (BubbleEvent = false stops it), ..._BeforeActionFALSE after it.
    /// </summary>
    public class CALLAZA_Form
    {
        #region Fields

        private CALLAZA_AddOn callaza_i_clsAddOn;
        private string callaza_i_sFormName;
        private string callaza_i_sFormUID;
        private object callaza_i_ParentObject;
        private SAP.Form callaza_i_sboForm;
        /// <summary>
        /// Built from the add-on's SQL source directory, the form name and the extension; nothing
        /// here checks that the file exists.
        /// </summary>
        private string callaza_i_sSqlSourceFileName;
        /// <summary>
        /// Taken from the add-on at construction; when true, the layout gets modality="1".
        /// </summary>
        private bool callaza_i_bModal;
        private CALLAZA_Items callaza_i_clsItems;
        /// <summary>
        /// Filled by CALLAZA_p_PrimaryKeyItem on its first read and kept afterwards.
        /// </summary>
        private CALLAZA_Item callaza_i_clsPrimaryKeyItem;
        private CALLAZA_Matrixes callaza_i_clsMatrixes;
        private CALLAZA_FormDataSupply callaza_i_clsFormDataSupply;
        private CALLAZA_FormDataProcess callaza_i_clsFormDataProcess;
        private CALLAZA_AdditiveValues callaza_i_clsAdditiveValues = new CALLAZA_AdditiveValues();
        private CALLAZA_Form callaza_i_clsCallerForm;
        /// <summary>
        /// Column names per table, filled once by CALLAZA_m_GetTableColumns and never refreshed.
        /// </summary>
        private Dictionary<string, List<string>> callaza_i_dicTableColumns = new Dictionary<string, List<string>>();
        /// <summary>
        /// True between CALLAZA_m_LoadingBegin and CALLAZA_m_LoadingEnd, so only the first Begin
        /// freezes the form.
        /// </summary>
        private bool callaza_i_bLoading;
        /// <summary>
        /// Visibility asked for by the layout; the form is loaded hidden and made visible in
        /// CALLAZA_m_Load when this is true.
        /// </summary>
        private bool callaza_i_bShow;

        #endregion

        #region Constructor

        public CALLAZA_Form(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
        {
            try
            {
                callaza_i_clsAddOn = callaza_a_clsAddOn;
                callaza_i_sFormName = callaza_a_sFormName;
                callaza_i_ParentObject = callaza_a_ParentObject;
                callaza_i_bModal = callaza_a_clsAddOn.CALLAZA_m_TakeCreateModal();
                callaza_i_sSqlSourceFileName = callaza_a_clsAddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_a_sFormName + callaza_a_clsAddOn.CALLAZA_p_SqlSourceExtension;
                // The layout's uid attribute is replaced with this UID, and the client form is
                // looked up and registered under it.
                callaza_i_sFormUID = CALLAZA_AddOn.CALLAZA_m_NewFormUID(callaza_a_sFormName);
                callaza_i_clsItems = new CALLAZA_Items(this);
                callaza_i_clsMatrixes = new CALLAZA_Matrixes(this);
                callaza_i_clsFormDataSupply = new CALLAZA_FormDataSupply(this);
                callaza_i_clsFormDataProcess = new CALLAZA_FormDataProcess(this);
                string l_sLayout = callaza_a_clsAddOn.CALLAZA_m_GetFormLayout(callaza_a_sFormName);
                // With a null layout, callaza_i_sboForm stays null. The instance is still
                // registered, and the methods that need the client form either check for null or
                // must not be called.
                if (l_sLayout != null)
                {
                    XmlDocument l_xmlDoc = new XmlDocument();
                    l_xmlDoc.LoadXml(l_sLayout);
                    XmlElement l_xmlForm = (XmlElement)l_xmlDoc.SelectSingleNode("//form");
                    l_xmlForm.SetAttribute("uid", callaza_i_sFormUID);
                    // Any visible value other than "0", including a missing attribute, counts as
                    // visible.
                    callaza_i_bShow = l_xmlForm.GetAttribute("visible") != "0";
                    // Loaded hidden; CALLAZA_m_Load shows it after CALLAZA_m_FormLoadEvent has
                    // run.
                    l_xmlForm.SetAttribute("visible", "0");
                    if (callaza_i_bModal) l_xmlForm.SetAttribute("modality", "1");
                    string l_sXml = l_xmlDoc.OuterXml;
                    // LoadBatchActions creates the form from the XML, and the form is then fetched
                    // by the UID set above.
                    CALLAZA_p_SboApplication.LoadBatchActions(ref l_sXml);
                    callaza_i_sboForm = CALLAZA_p_SboApplication.Forms.Item(callaza_i_sFormUID);
                }
                // Registration comes last, so when the layout fails to load the exception
                // propagates and no entry is left in the collection.
                callaza_a_clsAddOn.CALLAZA_p_FormsCollection[callaza_i_sFormUID] = this;
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
        }

        #endregion

        #region Properties

        public CALLAZA_AddOn CALLAZA_p_AddOn { get { return callaza_i_clsAddOn; } }
        public CALLAZA.Base.MainAddOn.CALLAZA_MainAddOn CALLAZA_p_MainAddOn { get { return callaza_i_clsAddOn.CALLAZA_p_MainAddOn; } }
        public CALLAZA.Base.Bussiness.CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; } }
        public SAP.Application CALLAZA_p_SboApplication { get { return callaza_i_clsAddOn.CALLAZA_p_SboApplication; } }
        public Com.Company CALLAZA_p_SboCompany { get { return callaza_i_clsAddOn.CALLAZA_p_SboCompany; } }
        /// <summary>
        /// The client form; null for a form without layout (a watcher of the client's own forms, e.g. CALLAZA_SAPFORM).
        /// </summary>
        public SAP.Form CALLAZA_p_SboForm { get { return callaza_i_sboForm; } }
        public string CALLAZA_p_FormName { get { return callaza_i_sFormName; } }
        public string CALLAZA_p_FormUID { get { return callaza_i_sFormUID; } }
        public string CALLAZA_p_SqlSourceFileName { get { return callaza_i_sSqlSourceFileName; } }
        public object CALLAZA_p_ParentObject { get { return callaza_i_ParentObject; } }
        public CALLAZA_Form CALLAZA_p_CallerForm
        {
            get { return callaza_i_clsCallerForm; }
            // Setting the caller form also makes it the add-on's current form.
            set { callaza_i_clsCallerForm = value; callaza_i_clsAddOn.CALLAZA_p_CurrentForm = value; }
        }
        public CALLAZA_Items CALLAZA_p_Items { get { return callaza_i_clsItems; } }
        public CALLAZA_Matrixes CALLAZA_p_Matrixes { get { return callaza_i_clsMatrixes; } }
        public CALLAZA_FormDataSupply CALLAZA_p_FormDataSupply { get { return callaza_i_clsFormDataSupply; } }
        public CALLAZA_FormDataProcess CALLAZA_p_FormDataProcess { get { return callaza_i_clsFormDataProcess; } }
        public CALLAZA_AdditiveValues CALLAZA_p_AdditiveValues { get { return callaza_i_clsAdditiveValues; } }

        /// <summary>
        /// The item holding the record key (column Code): the item bound to alias "Code" or named CALLAZA_?Code, else a hidden value.
        /// </summary>
        public CALLAZA_Item CALLAZA_p_PrimaryKeyItem
        {
            get
            {
                if (callaza_i_clsPrimaryKeyItem == null)
                {
                    // The first item with a value whose bind alias or key is CODE (any case) wins.
                    // Only when there is none is a wrapper without a client item, named
                    // CALLAZA_PrimaryKey, added to the items. The result is cached, so items added
                    // later are never considered.
                    foreach (CALLAZA_Item l_clsItem in CALLAZA_m_AllItems())
                        if (callaza_i_clsPrimaryKeyItem == null && l_clsItem.CALLAZA_p_HasValue && (l_clsItem.CALLAZA_p_BindAlias.ToUpper() == "CODE" || l_clsItem.CALLAZA_p_Key.ToUpper() == "CODE"))
                            callaza_i_clsPrimaryKeyItem = l_clsItem;
                    if (callaza_i_clsPrimaryKeyItem == null)
                    {
                        callaza_i_clsPrimaryKeyItem = new CALLAZA_Item(this, null, "CALLAZA_PrimaryKey");
                        callaza_i_clsItems.CALLAZA_m_Add(callaza_i_clsPrimaryKeyItem);
                    }
                }
                return callaza_i_clsPrimaryKeyItem;
            }
        }

        /// <summary>
        /// Items marked changed, or whose converted value differs from the value loaded from the record.
        /// </summary>
        public CALLAZA_Items CALLAZA_p_ItemsChanged
        {
            get
            {
                CALLAZA_Items l_clsChanged = new CALLAZA_Items(null);
                foreach (CALLAZA_Item l_clsItem in CALLAZA_m_AllItems())
                {
                    try
                    {
                        // && binds before ||, so an item counts when it has a value and is marked
                        // changed, or when its loaded value is not null and differs from its
                        // converted value.
                        if (l_clsItem.CALLAZA_p_HasValue && l_clsItem.CALLAZA_p_ValueChanged || (l_clsItem.CALLAZA_p_ValueLoaded != null && l_clsItem.CALLAZA_p_ValueLoaded != l_clsItem.CALLAZA_p_ValueConverted))
                            l_clsChanged.CALLAZA_m_Add(l_clsItem);
                    }
                    catch { }
                }
                return l_clsChanged;
            }
        }

        #endregion

        #region Internal: load, dispose, item ↔ column

        internal void CALLAZA_m_Load()
        {
            // The load hook runs while the form is still hidden; afterwards the form is shown if
            // the layout asked for it and it is not visible yet.
            CALLAZA_m_FormLoadEvent();
            if (callaza_i_sboForm != null && callaza_i_bShow && !callaza_i_sboForm.Visible) callaza_i_sboForm.Visible = true;
        }

        internal void CALLAZA_m_Dispose(bool callaza_a_bClose)
        {
            // Removed from the collection first. The client form is closed only on request; the
            // dispatch below passes false after FORM_CLOSE and FORM_UNLOAD. Errors from Close are
            // ignored.
            callaza_i_clsAddOn.CALLAZA_p_FormsCollection.Remove(callaza_i_sFormUID);
            if (callaza_a_bClose && callaza_i_sboForm != null)
            {
                try { callaza_i_sboForm.Close(); }
                catch { }
            }
        }

        internal List<CALLAZA_Item> CALLAZA_m_AllItems()
        {
            List<CALLAZA_Item> l_lstItems = new List<CALLAZA_Item>();
            // Every client item UID goes through the items indexer before the collection is
            // enumerated. The list holds whatever wrappers exist after those lookups, including
            // ones without a client item, such as the primary key item.
            if (callaza_i_sboForm != null)
                for (int l_i = 0; l_i < callaza_i_sboForm.Items.Count; l_i++)
                { CALLAZA_Item l_clsItem = callaza_i_clsItems[callaza_i_sboForm.Items.Item(l_i).UniqueID]; }
            foreach (CALLAZA_Item l_clsItem in callaza_i_clsItems) l_lstItems.Add(l_clsItem);
            return l_lstItems;
        }

        /// <summary>
        /// Column of an item: the primary key item ↔ Code; an item bound to an alias equal to a column ↔ that column;
        /// CALLAZA_&lt;kind letter&gt;&lt;X&gt; ↔ the column X, U_X or ending with _X (CALLAZA_EZDS ↔ U_WELRILIO_ZDS).
        /// </summary>
        internal string CALLAZA_m_GetItemColumn(CALLAZA_Item callaza_a_clsItem, List<string> callaza_a_lstColumns)
        {
            // The primary key item is matched by reference and maps to the Code column, whatever
            // its value state.
            if (object.ReferenceEquals(callaza_a_clsItem, CALLAZA_p_PrimaryKeyItem))
                return callaza_a_lstColumns.Find(delegate (string l_s) { return l_s.ToUpper() == "CODE"; });
            if (!callaza_a_clsItem.CALLAZA_p_HasValue) return null;
            string l_sAlias = callaza_a_clsItem.CALLAZA_p_BindAlias.ToUpper();
            string l_sKey = callaza_a_clsItem.CALLAZA_p_Key.ToUpper();
            // The bound alias is tried first. Only when it names no column is the key tried,
            // accepting X, U_X or U_..._X; the first match in column order wins, and the result is
            // null when nothing matches.
            string l_sColumn = l_sAlias == "" ? null : callaza_a_lstColumns.Find(delegate (string l_s) { return l_s.ToUpper() == l_sAlias; });
            if (l_sColumn == null && l_sKey != "")
                l_sColumn = callaza_a_lstColumns.Find(delegate (string l_s) { string l_sU = l_s.ToUpper(); return l_sU == l_sKey || l_sU == "U_" + l_sKey || (l_sU.StartsWith("U_") && l_sU.EndsWith("_" + l_sKey)); });
            return l_sColumn;
        }

        internal List<string> CALLAZA_m_GetTableColumns(string callaza_a_sTable)
        {
            List<string> l_lstColumns;
            // Cached per table name after the first lookup.
            if (callaza_i_dicTableColumns.TryGetValue(callaza_a_sTable, out l_lstColumns)) return l_lstColumns;
            DataTable l_dt = callaza_i_clsFormDataSupply.CALLAZA_p_DataTable;
            // The form's own data table is used whenever it has a Code column, even when another
            // table name is asked for. Otherwise an empty query on "@"+table (WHERE 1 = 0) returns
            // only the column names.
            if (l_dt == null || !l_dt.Columns.Contains("Code"))
                l_dt = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable("SELECT * FROM \"@" + callaza_a_sTable + "\" WHERE 1 = 0");
            l_lstColumns = CALLAZA_m_ColumnNames(l_dt);
            callaza_i_dicTableColumns[callaza_a_sTable] = l_lstColumns;
            return l_lstColumns;
        }

        internal static List<string> CALLAZA_m_ColumnNames(DataTable callaza_a_dt)
        {
            List<string> l_lstColumns = new List<string>();
            foreach (DataColumn l_dc in callaza_a_dt.Columns) l_lstColumns.Add(l_dc.ColumnName);
            return l_lstColumns;
        }

        #endregion

        #region Internal: event dispatch

        internal void CALLAZA_m_ItemEvent(ref SAP.ItemEvent pVal, out bool BubbleEvent)
        {
            // Starts as true; a handler may set it false to stop the client's action.
            BubbleEvent = true;
            bool l_bBefore = pVal.BeforeAction;
            // Only after the action, and only for items outside matrix columns. A changed VALIDATE
            // or COMBO_SELECT marks the item changed; ITEM_PRESSED does so only for check boxes
            // and option buttons.
            if (!l_bBefore && pVal.ColUID == "" && pVal.ItemUID != "" && callaza_i_sboForm != null &&
                ((pVal.ItemChanged && (pVal.EventType == SAP.BoEventTypes.et_VALIDATE || pVal.EventType == SAP.BoEventTypes.et_COMBO_SELECT)) ||
                 pVal.EventType == SAP.BoEventTypes.et_ITEM_PRESSED))
            {
                try
                {
                    CALLAZA_Item l_clsItem = callaza_i_clsItems[pVal.ItemUID];
                    if (pVal.EventType != SAP.BoEventTypes.et_ITEM_PRESSED || l_clsItem.CALLAZA_p_SboItem.Type == SAP.BoFormItemTypes.it_CHECK_BOX || l_clsItem.CALLAZA_p_SboItem.Type == SAP.BoFormItemTypes.it_OPTION_BUTTON)
                        l_clsItem.CALLAZA_p_ValueChanged = true;
                }
                catch { }
            }
            // Each event type reaches only the phases listed here; e.g. DOUBLE_CLICK only before
            // the action, COMBO_SELECT only after it.
            switch (pVal.EventType)
            {
                case SAP.BoEventTypes.et_ITEM_PRESSED:
                    if (l_bBefore) CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent); else CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_CLICK:
                    if (l_bBefore) CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent); else CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_DOUBLE_CLICK:
                    if (l_bBefore) CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_COMBO_SELECT:
                    if (!l_bBefore) CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_VALIDATE:
                    if (l_bBefore) CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent); else CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_LOST_FOCUS:
                    if (!l_bBefore) CALLAZA_m_LOST_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_CHOOSE_FROM_LIST:
                    if (!l_bBefore) CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_MATRIX_LINK_PRESSED:
                    if (l_bBefore) CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent); else CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_GRID_SORT:
                    if (!l_bBefore) CALLAZA_m_GRID_SORT_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_FORM_ACTIVATE:
                    if (!l_bBefore) CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_FORM_RESIZE:
                    if (!l_bBefore) CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case SAP.BoEventTypes.et_FORM_CLOSE:
                    if (l_bBefore) CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else { CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent); CALLAZA_m_Dispose(false); }
                    break;
                case SAP.BoEventTypes.et_FORM_UNLOAD:
                    if (!l_bBefore) CALLAZA_m_Dispose(false);
                    break;
            }
        }

        internal void CALLAZA_m_MenuEvent(ref SAP.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            string l_sMenuUID = pVal.MenuUID;
            SAP.Form l_sboForm = callaza_i_sboForm;
            if (pVal.BeforeAction)
            {
                switch (l_sMenuUID)
                {
                    // Before the action, the record menus Find, Add, Next, Previous, First and
                    // Last go to their handlers and return at once.
                    case "1281": CALLAZA_m_RecordFind_BeforeActionTRUE(ref pVal, out BubbleEvent); return;
                    case "1282": CALLAZA_m_RecordAdd_BeforeActionTRUE(ref pVal, out BubbleEvent); return;
                    case "1288": CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent); return;
                    case "1289": CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent); return;
                    case "1290": CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent); return;
                    case "1291": CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent); return;
                }
                // 1292, or any UID ending in _1292 (such as a context entry made by
                // CALLAZA_m_CreateContextMenu), goes to the row-add handler, but only when a
                // client form exists.
                if (l_sboForm != null && (l_sMenuUID == "1292" || l_sMenuUID.EndsWith("_1292")))
                    CALLAZA_m_RowAdd_BeforeActionTRUE(ref l_sboForm, ref pVal, out BubbleEvent);
            }
            else if (l_sboForm != null && l_sMenuUID == "4869")
                CALLAZA_m_SortTable_BeforeActionFALSE(ref l_sboForm, ref pVal, out BubbleEvent);
        }

        internal void CALLAZA_m_RightClickEvent(ref SAP.ContextMenuInfo eventInfo, out bool BubbleEvent)
        {
            BubbleEvent = true;
            if (eventInfo.BeforeAction)
            {
                try
                {
                    // Right-clicking a matrix makes it the form's Settings.MatrixUID. Any failure
                    // here, including a form without a client form, is ignored, and the handler
                    // still runs.
                    if (eventInfo.ItemUID != "" && callaza_i_sboForm.Items.Item(eventInfo.ItemUID).Type == SAP.BoFormItemTypes.it_MATRIX)
                        callaza_i_sboForm.Settings.MatrixUID = eventInfo.ItemUID;
                }
                catch { }
                CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref eventInfo, out BubbleEvent);
            }
            else CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref eventInfo, out BubbleEvent);
        }

        #endregion

        #region Event handlers (virtual)

        /// <summary>
        /// Hook called by CALLAZA_m_Load before the form is shown; it is empty in the base class.
        /// </summary>
        protected virtual void CALLAZA_m_FormLoadEvent()
        {
        }

        /// <summary>
        /// Every default handler leaves BubbleEvent true, so the client's action goes on unless an
        /// override sets it false.
        /// </summary>
        protected virtual void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_CLICK_BeforeActionTRUE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_LOST_FOCUS_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionTRUE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_GRID_SORT_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAP.ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref SAP.ContextMenuInfo ContextMenuInfo, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref SAP.ContextMenuInfo ContextMenuInfo, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordFind_BeforeActionTRUE(ref SAP.MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordAdd_BeforeActionTRUE(ref SAP.MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref SAP.MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref SAP.MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordNext_BeforeActionTRUE(ref SAP.MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordLast_BeforeActionTRUE(ref SAP.MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RowAdd_BeforeActionTRUE(ref SAP.Form callaza_a_sboForm, ref SAP.MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_SortTable_BeforeActionFALSE(ref SAP.Form callaza_a_sboForm, ref SAP.MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }

        #endregion

        #region Methods

        /// <summary>
        /// Parses trimmed, invariant integer text; null or blank gives 0. " 7 " → 7, while "1.5" or
        /// "abc" throws FormatException.
        /// </summary>
        public int CALLAZA_m_ParseInt(string callaza_a_sValue)
        {
            string l_s = (callaza_a_sValue ?? "").Trim();
            return l_s == "" ? 0 : int.Parse(l_s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public decimal CALLAZA_m_ParseDecimal(string callaza_a_sValue)
        {
            // The text is normalized by CALLAZA_Item.CALLAZA_m_ToNumber and then parsed invariant,
            // with thousands separators and an exponent allowed; an empty result gives 0.
            string l_s = CALLAZA_Item.CALLAZA_m_ToNumber(callaza_a_sValue);
            return l_s == "" ? 0m : decimal.Parse(l_s, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
        }

        protected void CALLAZA_m_ModeOk()
        {
            // Both mode setters do nothing when there is no client form.
            if (callaza_i_sboForm != null) callaza_i_sboForm.Mode = SAP.BoFormMode.fm_OK_MODE;
        }

        protected void CALLAZA_m_ModeUpdate()
        {
            if (callaza_i_sboForm != null) callaza_i_sboForm.Mode = SAP.BoFormMode.fm_UPDATE_MODE;
        }

        /// <summary>
        /// Enables the record menus on the form: Find, Add, First, Previous, Next, Last.
        /// </summary>
        protected void CALLAZA_m_SwitchToolBarIcons(bool callaza_a_bFind, bool callaza_a_bAdd, bool callaza_a_bFirst, bool callaza_a_bPrevious, bool callaza_a_bNext, bool callaza_a_bLast)
        {
            if (callaza_i_sboForm == null) return;
            // Menu IDs pair with the flags by position: 1281 Find, 1282 Add, 1290 First, 1289
            // Previous, 1288 Next, 1291 Last.
            string[] l_asMenus = { "1281", "1282", "1290", "1289", "1288", "1291" };
            bool[] l_abEnable = { callaza_a_bFind, callaza_a_bAdd, callaza_a_bFirst, callaza_a_bPrevious, callaza_a_bNext, callaza_a_bLast };
            for (int l_i = 0; l_i < l_asMenus.Length; l_i++) callaza_i_sboForm.EnableMenu(l_asMenus[l_i], l_abEnable[l_i]);
        }

        protected void CALLAZA_m_SwitchItemEnable(string callaza_a_sItemUID, bool callaza_a_bEnable)
        {
            // Needs a client form and an item with that UID; otherwise the call throws.
            callaza_i_sboForm.Items.Item(callaza_a_sItemUID).Enabled = callaza_a_bEnable;
        }

        protected void CALLAZA_m_SwitchItemsEnable(ArrayList callaza_a_alItems, bool callaza_a_bEnable)
        {
            // Each entry's ToString() is used as the item UID.
            foreach (object l_oItemUID in callaza_a_alItems) CALLAZA_m_SwitchItemEnable(l_oItemUID.ToString(), callaza_a_bEnable);
        }

        /// <summary>
        /// Fills the combo from a SELECT with the columns Kod, Popis (with an empty entry first when callaza_a_bEmpty); the selected value stays.
        /// </summary>
        protected void CALLAZA_m_SetItemValidValuesDB(SAP.ComboBox callaza_a_sboComboBox, string callaza_a_sSql, bool callaza_a_bEmpty)
        {
            string l_sSelected = "";
            // Any error while reading Value leaves "", and then nothing is reselected.
            try { l_sSelected = callaza_a_sboComboBox.Value ?? ""; }
            catch { }
            CALLAZA_m_FillValidValues(callaza_a_sboComboBox.ValidValues, callaza_a_sSql, callaza_a_bEmpty);
            if (l_sSelected != "") CALLAZA_Item.CALLAZA_m_SelectCombo(callaza_a_sboComboBox, l_sSelected);
        }

        protected void CALLAZA_m_SetColumnValidValuesDB(SAP.Matrix callaza_a_sboMatrix, string callaza_a_sColumnUID, string callaza_a_sSql, bool callaza_a_bEmpty)
        {
            // Fills a matrix column's list the same way, but keeps no selection.
            CALLAZA_m_FillValidValues(callaza_a_sboMatrix.Columns.Item(callaza_a_sColumnUID).ValidValues, callaza_a_sSql, callaza_a_bEmpty);
        }

        private void CALLAZA_m_FillValidValues(SAP.ValidValues callaza_a_sboValidValues, string callaza_a_sSql, bool callaza_a_bEmpty)
        {
            while (callaza_a_sboValidValues.Count > 0) callaza_a_sboValidValues.Remove(callaza_a_sboValidValues.Count - 1, SAP.BoSearchKey.psk_Index);
            // The list is emptied from the last index down. With callaza_a_bEmpty, an empty entry
            // comes first and rows with an empty Kod are skipped, so "" is never added twice.
            if (callaza_a_bEmpty) callaza_a_sboValidValues.Add("", "");
            DataTable l_dt = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_a_sSql);
            foreach (DataRow l_dr in l_dt.Rows)
            {
                // The SELECT must return a Kod column, or the row indexer throws. Without a Popis
                // column, the code is also used as the description.
                string l_sKod = l_dr["Kod"].ToString();
                if (callaza_a_bEmpty && l_sKod == "") continue;
                callaza_a_sboValidValues.Add(l_sKod, l_dt.Columns.Contains("Popis") ? l_dr["Popis"].ToString() : l_sKod);
            }
        }

        protected SAP.ChooseFromList CALLAZA_m_SetCFL_Item(SAP.Form callaza_a_sboForm, string callaza_a_sItemUID, string callaza_a_sCFLUID, string callaza_a_sObjectType, string callaza_a_sAlias, SAP.BoConditionOperation callaza_a_Operation, string callaza_a_sCondAlias)
        {
            // Same as the main overload, with an empty condition value.
            return CALLAZA_m_SetCFL_Item(callaza_a_sboForm, callaza_a_sItemUID, callaza_a_sCFLUID, callaza_a_sObjectType, callaza_a_sAlias, callaza_a_Operation, callaza_a_sCondAlias, "");
        }

        /// <summary>
        /// Adds a choose-from-list (object type, one condition) to the form and links it to the edit item with the alias it returns.
        /// </summary>
        protected SAP.ChooseFromList CALLAZA_m_SetCFL_Item(SAP.Form callaza_a_sboForm, string callaza_a_sItemUID, string callaza_a_sCFLUID, string callaza_a_sObjectType, string callaza_a_sAlias, SAP.BoConditionOperation callaza_a_Operation, string callaza_a_sCondAlias, string callaza_a_sCondValue)
        {
            SAP.ChooseFromList l_sboCFL = null;
            // A list with that UID already on the form is reused; otherwise a single-selection
            // list for the object type is created.
            for (int l_i = 0; l_i < callaza_a_sboForm.ChooseFromLists.Count && l_sboCFL == null; l_i++)
                if (callaza_a_sboForm.ChooseFromLists.Item(l_i).UniqueID == callaza_a_sCFLUID) l_sboCFL = callaza_a_sboForm.ChooseFromLists.Item(l_i);
            if (l_sboCFL == null)
            {
                SAP.ChooseFromListCreationParams l_sboParams = (SAP.ChooseFromListCreationParams)CALLAZA_p_SboApplication.CreateObject(SAP.BoCreatableObjectType.cot_ChooseFromListCreationParams);
                l_sboParams.UniqueID = callaza_a_sCFLUID;
                l_sboParams.ObjectType = callaza_a_sObjectType;
                l_sboParams.MultiSelection = false;
                l_sboCFL = callaza_a_sboForm.ChooseFromLists.Add(l_sboParams);
            }
            // Each call appends one condition to those already on the list, so two calls with the
            // same UID leave two conditions.
            SAP.Conditions l_sboConditions = l_sboCFL.GetConditions();
            SAP.Condition l_sboCondition = l_sboConditions.Add();
            l_sboCondition.Alias = callaza_a_sCondAlias;
            l_sboCondition.Operation = callaza_a_Operation;
            l_sboCondition.CondVal = callaza_a_sCondValue;
            l_sboCFL.SetConditions(l_sboConditions);
            // The item must be an edit text, or the cast throws.
            SAP.EditText l_sboEdit = (SAP.EditText)callaza_a_sboForm.Items.Item(callaza_a_sItemUID).Specific;
            l_sboEdit.ChooseFromListUID = callaza_a_sCFLUID;
            l_sboEdit.ChooseFromListAlias = callaza_a_sAlias;
            return l_sboCFL;
        }

        protected void CALLAZA_m_LoadingBegin(string callaza_a_sMessage)
        {
            try
            {
                // Shows the message as a long warning in the status bar and freezes the form only
                // on the first Begin; any error is ignored.
                CALLAZA_p_SboApplication.StatusBar.SetText(callaza_a_sMessage, SAP.BoMessageTime.bmt_Long, SAP.BoStatusBarMessageType.smt_Warning);
                if (callaza_i_sboForm != null && !callaza_i_bLoading) callaza_i_sboForm.Freeze(true);
                callaza_i_bLoading = true;
            }
            catch { }
        }

        protected void CALLAZA_m_LoadingEnd()
        {
            try
            {
                // Unfreezes only when a Begin was recorded. The flag is cleared even if Freeze
                // fails.
                if (callaza_i_sboForm != null && callaza_i_bLoading) callaza_i_sboForm.Freeze(false);
            }
            catch { }
            callaza_i_bLoading = false;
        }

        /// <summary>
        /// Adds an entry to the client's right-click menu (1280); an entry ending in _1292 reaches CALLAZA_m_RowAdd_BeforeActionTRUE.
        /// </summary>
        protected void CALLAZA_m_CreateContextMenu(string callaza_a_sMenuUID, string callaza_a_sCaption, bool callaza_a_bEnabled)
        {
            SAP.Menus l_sboMenus = CALLAZA_p_SboApplication.Menus;
            // An existing menu UID is left as it is, so the caption and enabled state of a repeat
            // call are not applied.
            if (l_sboMenus.Exists(callaza_a_sMenuUID)) return;
            l_sboMenus = CALLAZA_AddOn.CALLAZA_m_SubMenus(l_sboMenus, "1280");
            // Added as the last entry of the submenu under 1280.
            SAP.MenuItem l_sboMenuItem = l_sboMenus.Add(callaza_a_sMenuUID, callaza_a_sCaption, SAP.BoMenuType.mt_STRING, l_sboMenus.Count);
            if (l_sboMenuItem != null) l_sboMenuItem.Enabled = callaza_a_bEnabled;
        }

        protected void CALLAZA_m_RemoveContextMenu(string callaza_a_sMenuUID)
        {
            // Removes the entry only when it exists, so repeat calls do nothing.
            if (CALLAZA_p_SboApplication.Menus.Exists(callaza_a_sMenuUID)) CALLAZA_p_SboApplication.Menus.RemoveEx(callaza_a_sMenuUID);
        }

        #endregion
    }
}
