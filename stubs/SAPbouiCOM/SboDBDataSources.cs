// Stand-in for the ERP client's UI API (SAPbouiCOM): a form's DB data sources.
namespace SAPbouiCOM
{
    internal class SboDBDataSources : SboList<SboDBDataSource>, DBDataSources
    {
        private readonly ApplicationClass callaza_i_app;
        internal SboDBDataSources(ApplicationClass app) : base("DBDataSource", x => x.TableName) { callaza_i_app = app; }
        public DBDataSource Item(object Index) { return Get(Index); }
        public DBDataSource Add(string TableName) { return AddNew(new SboDBDataSource(callaza_i_app, TableName)); }
    }
}
