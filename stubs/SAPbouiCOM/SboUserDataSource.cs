// Stand-in for the ERP client's UI API (SAPbouiCOM): a form's user data source (one value kept by the client).
namespace SAPbouiCOM
{
    internal class SboUserDataSource : UserDataSource
    {
        internal SboUserDataSource(string uid, BoDataType type) { UID = uid; DataType = type; }
        public string UID { get; private set; }
        public BoDataType DataType { get; private set; }
        public string ValueEx { get; set; } = "";
        public string Value { get { return ValueEx; } set { ValueEx = value ?? ""; } }
    }
}
