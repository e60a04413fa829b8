// Stand-in for the ERP client's UI API (SAPbouiCOM): the binding of an item or matrix column to a user or DB data source.
namespace SAPbouiCOM
{
    internal class SboBind : DataBind
    {
        public bool DataBound { get; private set; }
        public string TableName { get; private set; } = "";
        public string Alias { get; private set; } = "";
        public void SetBound(bool Bound, string TableName = "", string Alias = "")
        {
            DataBound = Bound;
            this.TableName = TableName ?? "";
            this.Alias = Alias ?? "";
        }
    }
}
