// Stand-in for the ERP client's UI API (SAPbouiCOM): an item of a form (position, state, pane range, value or binding).
using System.Linq;

namespace SAPbouiCOM
{
    internal class SboItem : SboControl, Item
    {
        internal readonly SboForm Form;
        private readonly SboDef callaza_i_def;
        private string callaza_i_value = "";
        private bool callaza_i_selected;
        internal readonly SboMatrix Matrix;

        internal SboItem(SboForm form, string uid, BoFormItemTypes type)
        {
            Form = form;
            UniqueID = uid;
            callaza_i_def = new SboDef(type);
            if (type == BoFormItemTypes.it_MATRIX || type == BoFormItemTypes.it_GRID) Matrix = new SboMatrix(this);
        }
        internal override SboDef Def { get { return callaza_i_def; } }
        internal override SboItem Owner { get { return this; } }
        internal override string Raw
        {
            get { return Def.Bind.DataBound ? Form.ReadBound(Def.Bind) : callaza_i_value; }
            set { if (Def.Bind.DataBound) Form.WriteBound(Def.Bind, value ?? ""); else callaza_i_value = value ?? ""; }
        }
        public string UniqueID { get; private set; }
        public BoFormItemTypes Type { get { return Def.Type; } }
        public object Specific { get { return Matrix != null ? (object)Matrix : this; } }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 80;
        public int Height { get; set; } = 15;
        public int FromPane { get; set; }
        public int ToPane { get; set; }
        public string LinkTo { get; set; } = "";
        public bool AffectsFormMode { get; set; } = true;
        public string Description { get; set; } = "";
        public void Click(BoCellClickType ClickType = BoCellClickType.ct_Regular) { Form.App.User.ClickItem(this, ClickType); }

        internal bool OnPane { get { return FromPane == 0 && ToPane == 0 || Form.PaneLevel >= FromPane && Form.PaneLevel <= ToPane; } }

        // option buttons without a binding and folders: one selected in their group (GroupWith, else all of the kind on the form)
        public override bool Selected
        {
            get { return Type == BoFormItemTypes.it_FOLDER || !Def.Bind.DataBound ? callaza_i_selected : Raw == Def.ValOn; }
        }
        public override void Select()
        {
            if (Type == BoFormItemTypes.it_OPTION_BUTTON && Def.Bind.DataBound) { Raw = Def.ValOn; return; }
            foreach (SboItem i in Form.ItemList.List.Where(x => x.Type == Type && x.Def.Group == Def.Group)) i.callaza_i_selected = false;
            callaza_i_selected = true;
            if (Type == BoFormItemTypes.it_FOLDER && Def.Pane > 0) Form.PaneLevel = Def.Pane;
        }
    }
}
