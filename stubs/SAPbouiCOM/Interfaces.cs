// Stand-in for the ERP client's UI API (SAPbouiCOM): the client objects the add-on reaches (application, forms, items, data sources, menus, events).
using System.Collections;

namespace SAPbouiCOM
{
    public interface Application
    {
        /// <summary>
        /// Only five events are declared here, while the client's Application raises more, such as
        /// print and progress-bar events, which no handler can subscribe to in this stub.
        /// </summary>
        event _IApplicationEvents_ItemEventEventHandler ItemEvent;
        event _IApplicationEvents_MenuEventEventHandler MenuEvent;
        event _IApplicationEvents_RightClickEventEventHandler RightClickEvent;
        event _IApplicationEvents_FormDataEventEventHandler FormDataEvent;
        event _IApplicationEvents_AppEventEventHandler AppEvent;
        Company Company { get; }
        Menus Menus { get; }
        Forms Forms { get; }
        StatusBar StatusBar { get; }
        bool MetadataAutoRefresh { get; set; }
        void LoadBatchActions(ref string XmlStr);
        int MessageBox(string Text, int DefaultBtn = 1, string Btn1Caption = "Ok", string Btn2Caption = "", string Btn3Caption = "");
        void ActivateMenuItem(string MenuUID);
        void SendKeys(string Keys);
        object CreateObject(BoCreatableObjectType ObjectType);
    }
    public interface Company { object GetDICompany(); string Name { get; } }
    public interface StatusBar { void SetText(string Text, BoMessageTime Seconds = BoMessageTime.bmt_Medium, BoStatusBarMessageType Type = BoStatusBarMessageType.smt_Error); }

    public interface Forms : IEnumerable
    {
        int Count { get; }
        Form Item(object Index);
        Form ActiveForm { get; }
        Form GetFormByTypeAndCount(int Type, int Count);
    }
    public interface Menus : IEnumerable
    {
        int Count { get; }
        bool Exists(string UID);
        MenuItem Item(object Index);
        void RemoveEx(string UID);
        MenuItem Add(string UniqueID, string String, BoMenuType Type, int Position);
    }
    public interface MenuItem { string UID { get; } string String { get; set; } bool Enabled { get; set; } bool Checked { get; set; } Menus SubMenus { get; } BoMenuType Type { get; } }

    public interface ItemEvent
    {
        string FormUID { get; } string FormTypeEx { get; } int FormType { get; } int FormTypeCount { get; } int FormMode { get; }
        string ItemUID { get; } string ColUID { get; } int Row { get; } BoEventTypes EventType { get; }
        bool BeforeAction { get; } bool ItemChanged { get; }
    }
    public interface IChooseFromListEvent : ItemEvent { string ChooseFromListUID { get; } DataTable SelectedObjects { get; } }
    public interface ChooseFromListEvent : IChooseFromListEvent { }
    public interface MenuEvent { string MenuUID { get; } bool BeforeAction { get; } }
    public interface ContextMenuInfo { string FormUID { get; } string ItemUID { get; } string ColUID { get; } int Row { get; } bool BeforeAction { get; } BoEventTypes EventType { get; } }
    public interface BusinessObjectInfo { string FormUID { get; } string FormTypeEx { get; } BoEventTypes EventType { get; } bool BeforeAction { get; } string Type { get; } }

    /// <summary>
    /// This Form carries only part of the client's form members; the client's Form also has members
    /// such as Menu, which are absent here.
    /// </summary>
    public interface Form
    {
        string UniqueID { get; } string TypeEx { get; } int Type { get; } int TypeCount { get; }
        BoFormMode Mode { get; set; } string Title { get; set; } bool Visible { get; set; } bool Selected { get; }
        string ActiveItem { get; set; } int PaneLevel { get; set; } BoFormStateEnum State { get; set; }
        int Width { get; set; } int Height { get; set; } int Left { get; set; } int Top { get; set; } int ClientWidth { get; } int ClientHeight { get; }
        Items Items { get; } DataSources DataSources { get; } ChooseFromListCollection ChooseFromLists { get; } FormSettings Settings { get; }
        void Freeze(bool newVal); void Close(); void Select(); void Update(); void EnableMenu(string MenuUID, bool EnableFlag);
    }
    public interface FormSettings { string MatrixUID { get; set; } bool Enabled { get; set; } }
    public interface Items : IEnumerable { int Count { get; } Item Item(object Index); Item Add(string UniqueID, BoFormItemTypes Type); }
    public interface Item
    {
        string UniqueID { get; } BoFormItemTypes Type { get; } object Specific { get; } bool Visible { get; set; } bool Enabled { get; set; }
        int Left { get; set; } int Top { get; set; } int Width { get; set; } int Height { get; set; } int FromPane { get; set; } int ToPane { get; set; }
        string LinkTo { get; set; } bool AffectsFormMode { get; set; } string Description { get; set; }
        void Click(BoCellClickType ClickType = BoCellClickType.ct_Regular);
    }

    /// <summary>
    /// Only user and DB data sources are offered here, whereas the client's DataSources also holds
    /// DataTables, so a form in this stub has no data-table collection.
    /// </summary>
    public interface DataSources { UserDataSources UserDataSources { get; } DBDataSources DBDataSources { get; } }
    public interface UserDataSources : IEnumerable { int Count { get; } UserDataSource Item(object Index); UserDataSource Add(string UID, BoDataType DataType, int Length = 10); }
    public interface UserDataSource { string UID { get; } BoDataType DataType { get; } string Value { get; set; } string ValueEx { get; set; } }
    public interface DBDataSources : IEnumerable { int Count { get; } DBDataSource Item(object Index); DBDataSource Add(string TableName); }
    public interface DBDataSource
    {
        string TableName { get; } int Size { get; } int Offset { get; set; } Fields Fields { get; }
        string GetValue(object Index, int RecordNumber); void SetValue(object Index, int RecordNumber, string NewVal);
        void Query(Conditions Conditions = null); void Clear(); void InsertRecord(int Index); void RemoveRecord(int Index);
    }
    public interface Fields : IEnumerable { int Count { get; } Field Item(object Index); }
    public interface Field { string Name { get; } }
    public interface DataTable
    {
        string UniqueID { get; } DataRows Rows { get; }
        object GetValue(object Column, int rowIndex); void ExecuteQuery(string Query);
    }
    public interface DataRows { int Count { get; } }
    public interface Condition { string Alias { get; set; } BoConditionOperation Operation { get; set; } string CondVal { get; set; } }
    public interface Conditions : IEnumerable { int Count { get; } Condition Add(); Condition Item(int Index); }

    public interface ChooseFromListCollection : IEnumerable { int Count { get; } ChooseFromList Item(object Index); ChooseFromList Add(ChooseFromListCreationParams CreationPackage); }
    public interface ChooseFromList { string UniqueID { get; } string ObjectType { get; } bool MultiSelection { get; } Conditions GetConditions(); void SetConditions(Conditions Conditions); }
    public interface ChooseFromListCreationParams { bool MultiSelection { get; set; } string ObjectType { get; set; } string UniqueID { get; set; } }

    public interface DataBind { bool DataBound { get; } string TableName { get; } string Alias { get; } void SetBound(bool Bound, string TableName = "", string Alias = ""); }
    public interface ValidValues : IEnumerable { int Count { get; } ValidValue Item(object Index); void Add(string Value, string Description); void Remove(object Index, BoSearchKey SearchKey = BoSearchKey.psk_Index); }
    public interface ValidValue { string Value { get; } string Description { get; } }

    public interface Button { string Caption { get; set; } }
    public interface StaticText { string Caption { get; set; } }
    public interface Folder { string Caption { get; set; } bool Selected { get; } void Select(); void GroupWith(string GroupWithUID); DataBind DataBind { get; } }
    public interface EditText
    {
        string String { get; set; } string Value { get; set; } DataBind DataBind { get; } Item Item { get; }
        string ChooseFromListUID { get; set; } string ChooseFromListAlias { get; set; }
    }
    public interface CheckBox { bool Checked { get; set; } string Caption { get; set; } string ValOn { get; set; } string ValOff { get; set; } DataBind DataBind { get; } }
    public interface OptionBtn { bool Selected { get; } void Select(); string Caption { get; set; } string ValOn { get; set; } void GroupWith(string GroupWithUID); DataBind DataBind { get; } }
    public interface ComboBox
    {
        ValidValues ValidValues { get; } ValidValue Selected { get; } string Value { get; } DataBind DataBind { get; } Item Item { get; }
        BoExpandType ExpandType { get; set; } void Select(object Index, BoSearchKey SearchKey = BoSearchKey.psk_ByValue);
    }
    public interface LinkedButton { BoLinkedObject LinkedObject { get; set; } string LinkedObjectType { get; set; } }

    public interface Matrix
    {
        Columns Columns { get; } int RowCount { get; } BoMatrixSelect SelectionMode { get; set; } CommonSetting CommonSetting { get; }
        void AddRow(int RowCount = 1, int Position = -1); void Clear(); void LoadFromDataSource();
        void GetLineData(int lRow); void SetLineData(int lRow); void SelectRow(int Row, bool Select, bool MultiSelect);
        int GetNextSelectedRow(int StartingRow = 0, BoOrderType OrderType = BoOrderType.ot_SelectionOrder); void AutoResizeColumns();
    }
    public interface Columns : IEnumerable { int Count { get; } Column Item(object Index); Column Add(string UniqueID, BoFormItemTypes Type); }
    public interface Column
    {
        string UniqueID { get; } BoFormItemTypes Type { get; } string Title { get; set; } ColumnTitle TitleObject { get; } bool Editable { get; set; }
        bool Visible { get; set; } int Width { get; set; } DataBind DataBind { get; } Cells Cells { get; } ValidValues ValidValues { get; } object ExtendedObject { get; }
    }
    public interface ColumnTitle { string Caption { get; set; } bool Sortable { get; set; } }
    public interface Cells { int Count { get; } Cell Item(int Index); }
    public interface Cell { object Specific { get; } }
    public interface CommonSetting { void SetCellFontColor(int Row, int Column, int Color); int GetCellFontColor(int Row, int Column); }
    public interface Grid { DataTable DataTable { get; set; } }
}
