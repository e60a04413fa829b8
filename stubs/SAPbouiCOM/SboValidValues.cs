// Stand-in for the ERP client's UI API (SAPbouiCOM): the valid values of a combo box or matrix combo column.
namespace SAPbouiCOM
{
    internal class SboValidValues : SboList<SboValidValues.SboValidValue>, ValidValues
    {
        internal class SboValidValue : ValidValue { public string Value { get; set; } public string Description { get; set; } }
        internal SboValidValues() : base("ValidValue", x => x.Value) { }
        public ValidValue Item(object Index) { return Get(Index); }
        public void Add(string Value, string Description) { AddNew(new SboValidValue { Value = Value ?? "", Description = Description ?? "" }); }
        public void Remove(object Index, BoSearchKey SearchKey = BoSearchKey.psk_Index) { List.Remove(Search(Index, SearchKey)); }
        internal SboValidValue Search(object Index, BoSearchKey SearchKey)
        {
            if (SearchKey == BoSearchKey.psk_Index) return Get(System.Convert.ToInt32(Index));
            string s = System.Convert.ToString(Index);
            SboValidValue v = List.Find(x => SearchKey == BoSearchKey.psk_ByValue ? x.Value == s : x.Description == s);
            if (v == null) throw new System.Runtime.InteropServices.COMException("ValidValue - not found: " + s);
            return v;
        }
    }
}
