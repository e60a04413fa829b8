// Stand-in for the ERP client's UI API (SAPbouiCOM): an open form (mode, title, size, pane, items, data sources, choose-from-lists, settings).
using System.Collections.Generic;

namespace SAPbouiCOM
{
    internal class SboForm : Form, FormSettings, DataSources
    {
        internal readonly ApplicationClass App;
        internal readonly SboItems ItemList;
        internal readonly SboUserDataSources UDSList = new SboUserDataSources();
        internal readonly SboDBDataSources DBList;
        internal readonly SboChooseFromLists CflList = new SboChooseFromLists();
        internal readonly HashSet<string> DisabledMenus = new HashSet<string>();
        internal bool Closing;
        private bool callaza_i_visible;
        private int callaza_i_width, callaza_i_height, callaza_i_dw, callaza_i_dh, callaza_i_restoreW, callaza_i_restoreH;
        private BoFormStateEnum callaza_i_state = BoFormStateEnum.fs_Restore;

        internal SboForm(ApplicationClass app, string uid, string typeEx, int typeCount)
        {
            App = app;
            UniqueID = uid;
            TypeEx = typeEx;
            TypeCount = typeCount;
            ItemList = new SboItems(this);
            DBList = new SboDBDataSources(app);
        }
        internal void InitSize(int width, int height, int clientWidth, int clientHeight, bool visible)
        {
            callaza_i_width = width; callaza_i_height = height;
            callaza_i_dw = clientWidth > 0 ? width - clientWidth : 10;
            callaza_i_dh = clientHeight > 0 ? height - clientHeight : 30;
            callaza_i_visible = visible;
        }

        public string UniqueID { get; private set; }
        public string TypeEx { get; private set; }
        public int Type { get { int t; return int.TryParse(TypeEx, out t) ? t : 0; } }
        public int TypeCount { get; private set; }
        public BoFormMode Mode { get; set; } = BoFormMode.fm_OK_MODE;
        public string Title { get; set; } = "";
        public bool Visible { get { return callaza_i_visible; } set { bool was = callaza_i_visible; callaza_i_visible = value; if (value && !was) App.Activate(this); } }
        public bool Selected { get { return App.Active == this; } }
        public string ActiveItem { get; set; } = "";
        public int PaneLevel { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get { return callaza_i_width; } set { Resize(value, callaza_i_height); } }
        public int Height { get { return callaza_i_height; } set { Resize(callaza_i_width, value); } }
        public int ClientWidth { get { return callaza_i_width - callaza_i_dw; } }
        public int ClientHeight { get { return callaza_i_height - callaza_i_dh; } }
        public BoFormStateEnum State
        {
            get { return callaza_i_state; }
            set
            {
                if (value == callaza_i_state) return;
                if (callaza_i_state != BoFormStateEnum.fs_Maximized) { callaza_i_restoreW = callaza_i_width; callaza_i_restoreH = callaza_i_height; }
                callaza_i_state = value;
                // Maximizing sets a fixed 1600 by 1000 size in this stub, whereas the client sizes
                // a maximized form to fit its own main window.
                if (value == BoFormStateEnum.fs_Maximized) Resize(1600, 1000);
                else if (value == BoFormStateEnum.fs_Restore) Resize(callaza_i_restoreW, callaza_i_restoreH);
            }
        }
        private void Resize(int width, int height)
        {
            if (width == callaza_i_width && height == callaza_i_height) return;
            callaza_i_width = width; callaza_i_height = height;
            App.Resized(this);
        }
        public Items Items { get { return ItemList; } }
        public DataSources DataSources { get { return this; } }
        public UserDataSources UserDataSources { get { return UDSList; } }
        public DBDataSources DBDataSources { get { return DBList; } }
        public ChooseFromListCollection ChooseFromLists { get { return CflList; } }
        public FormSettings Settings { get { return this; } }
        public string MatrixUID { get; set; } = "";
        bool FormSettings.Enabled { get; set; } = true;

        /// <summary>
        /// Freeze does nothing in this stub, unlike the client, where freezing holds off redrawing
        /// the form until it is unfrozen.
        /// </summary>
        public void Freeze(bool newVal) { }
        public void Close() { App.CloseForm(this); }
        public void Select() { App.Activate(this); }
        /// <summary>
        /// Update does nothing here, while in the client it redraws the form.
        /// </summary>
        public void Update() { }
        public void EnableMenu(string MenuUID, bool EnableFlag) { if (EnableFlag) DisabledMenus.Remove(MenuUID); else DisabledMenus.Add(MenuUID); }

        // value of an item bound to a user data source (no table) or to a DB data source (at its offset)
        internal string ReadBound(DataBind b)
        {
            if (b.TableName == "") { SboUserDataSource u = UDSList.Find(b.Alias); return u == null ? "" : u.ValueEx; }
            SboDBDataSource d = DBList.Find(b.TableName);
            return d == null || d.Offset >= d.Size ? "" : d.GetValue(b.Alias, d.Offset);
        }
        internal void WriteBound(DataBind b, string value)
        {
            if (b.TableName == "") { UDSList.Get(b.Alias).ValueEx = value; return; }
            SboDBDataSource d = DBList.Get(b.TableName);
            if (d.Size == 0) d.InsertRecord(0);
            d.SetValue(b.Alias, d.Offset < d.Size ? d.Offset : 0, value);
        }
    }
}
