// Stand-in for the ERP client's UI API (SAPbouiCOM): a form's user data sources.
namespace SAPbouiCOM
{
    internal class SboUserDataSources : SboList<SboUserDataSource>, UserDataSources
    {
        internal SboUserDataSources() : base("UserDataSource", x => x.UID) { }
        public UserDataSource Item(object Index) { return Get(Index); }
        public UserDataSource Add(string UID, BoDataType DataType, int Length = 10) { return AddNew(new SboUserDataSource(UID, DataType)); }
    }
}
