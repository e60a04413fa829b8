// Stand-in for the ERP client's UI API (SAPbouiCOM): the data of an event the client sends to the add-on (item, menu, right-click, form data).
namespace SAPbouiCOM
{
    /// <summary>
    /// One object carries item, choose-from-list, menu, right-click and form-data details, so it
    /// casts to any of these interfaces, unlike the client's separate event objects.
    /// </summary>
    internal class SboEvent : ChooseFromListEvent, MenuEvent, ContextMenuInfo, BusinessObjectInfo
    {
        public string FormUID { get; internal set; } = "";
        public string FormTypeEx { get; internal set; } = "";
        public int FormType { get; internal set; }
        public int FormTypeCount { get; internal set; }
        public int FormMode { get; internal set; }
        public string ItemUID { get; internal set; } = "";
        public string ColUID { get; internal set; } = "";
        public int Row { get; internal set; } = -1;
        public BoEventTypes EventType { get; internal set; }
        public bool BeforeAction { get; internal set; }
        public bool ItemChanged { get; internal set; }
        public string ChooseFromListUID { get; internal set; } = "";
        public DataTable SelectedObjects { get; internal set; }
        public string MenuUID { get; internal set; } = "";
        public string Type { get; internal set; } = "";

        internal SboEvent(SboForm form, BoEventTypes type, bool before)
        {
            EventType = type;
            BeforeAction = before;
            if (form == null) return;
            FormUID = form.UniqueID;
            FormTypeEx = form.TypeEx;
            FormType = form.Type;
            FormTypeCount = form.TypeCount;
            FormMode = (int)form.Mode;
        }
    }
}
