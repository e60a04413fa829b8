// Stand-in for the ERP client's UI API (SAPbouiCOM): a form's user data source (one value kept by the client).
namespace SAPbouiCOM
{
    internal class SboUserDataSource : UserDataSource
    {
        internal SboUserDataSource(string uid, BoDataType type) { UID = uid; DataType = type; }
        public string UID { get; private set; }
        public BoDataType DataType { get; private set; }
        private string callaza_i_sValue = "";
        // a whole-number source keeps the number, without the leading zeros of a text
        public string ValueEx { get { return callaza_i_sValue; } set { long n; callaza_i_sValue = DataType == BoDataType.dt_LONG_NUMBER && long.TryParse(value, out n) ? n.ToString() : value; } }
        public string Value { get { return ValueEx; } set { ValueEx = value ?? ""; } }
    }
}
