// Stand-in for the ERP client's UI API (SAPbouiCOM): the items of a form.
namespace SAPbouiCOM
{
    internal class SboItems : SboList<SboItem>, Items
    {
        private readonly SboForm callaza_i_form;
        internal SboItems(SboForm form) : base("Item", x => x.UniqueID) { callaza_i_form = form; }
        public Item Item(object Index) { return Get(Index); }
        public Item Add(string UniqueID, BoFormItemTypes Type) { return AddNew(new SboItem(callaza_i_form, UniqueID, Type)); }
    }
}
