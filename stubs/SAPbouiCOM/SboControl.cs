// Stand-in for the ERP client's UI API (SAPbouiCOM): what Item.Specific / Cell.Specific hands the add-on (edit text, combo, check box, option, folder, button, static, link).
namespace SAPbouiCOM
{
    /// <summary>
    /// One object serves as every control type, so casting Specific to any control interface
    /// succeeds here, whereas the client's Specific casts only to the item's own control type.
    /// </summary>
    internal abstract class SboControl : Button, StaticText, Folder, EditText, CheckBox, OptionBtn, ComboBox, LinkedButton
    {
        internal abstract SboDef Def { get; }
        internal abstract string Raw { get; set; }
        internal abstract SboItem Owner { get; }

        public string Caption { get { return Def.Caption; } set { Def.Caption = value ?? ""; } }
        public string String { get { return Raw; } set { Raw = value ?? ""; } }
        public string Value { get { return Raw; } set { Raw = value ?? ""; } }
        public DataBind DataBind { get { return Def.Bind; } }
        Item EditText.Item { get { return Owner; } }
        Item ComboBox.Item { get { return Owner; } }
        public string ChooseFromListUID { get { return Def.CflUid; } set { Def.CflUid = value ?? ""; } }
        public string ChooseFromListAlias { get { return Def.CflAlias; } set { Def.CflAlias = value ?? ""; } }
        public bool Checked { get { return Raw == Def.ValOn; } set { Raw = value ? Def.ValOn : Def.ValOff; } }
        public string ValOn { get { return Def.ValOn; } set { Def.ValOn = value ?? ""; } }
        public string ValOff { get { return Def.ValOff; } set { Def.ValOff = value ?? ""; } }
        public virtual bool Selected { get { return Checked; } }
        public virtual void Select() { Checked = true; }
        public void GroupWith(string GroupWithUID) { Def.Group = GroupWithUID ?? ""; }
        public ValidValues ValidValues { get { return Def.VV; } }
        ValidValue ComboBox.Selected { get { return Def.VV.List.Find(v => v.Value == Raw); } }
        public BoExpandType ExpandType { get { return Def.ExpandType; } set { Def.ExpandType = value; } }
        public void Select(object Index, BoSearchKey SearchKey = BoSearchKey.psk_ByValue) { Raw = Def.VV.Search(Index, SearchKey).Value; }
        public BoLinkedObject LinkedObject { get { return Def.LinkedObject; } set { Def.LinkedObject = value; } }
        public string LinkedObjectType { get { return Def.LinkedObjectType; } set { Def.LinkedObjectType = value ?? ""; } }

        // the value `show` prints
        internal string Shown
        {
            get
            {
                switch (Def.Type)
                {
                    case BoFormItemTypes.it_CHECK_BOX: return Checked ? "Y" : "N";
                    case BoFormItemTypes.it_OPTION_BUTTON: case BoFormItemTypes.it_FOLDER: return Selected ? "Y" : "N";
                    case BoFormItemTypes.it_BUTTON: case BoFormItemTypes.it_STATIC: return Def.Bind.DataBound ? Raw : Caption;
                    default: return Raw;
                }
            }
        }
    }
}
