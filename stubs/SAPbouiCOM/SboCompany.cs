// Stand-in for the ERP client's UI API (SAPbouiCOM): the company the client is logged on to; hands the add-on the data-API company on the same file.
namespace SAPbouiCOM
{
    internal class SboCompany : Company
    {
        private readonly string callaza_i_file;
        private SAPbobsCOM.CompanyClass callaza_i_di;
        internal SboCompany(string file) { callaza_i_file = file; }
        internal SAPbobsCOM.CompanyClass Di
        {
            get
            {
                if (callaza_i_di == null)
                {
                    callaza_i_di = new SAPbobsCOM.CompanyClass(callaza_i_file);
                    if (!callaza_i_di.Connected) callaza_i_di.Connect();
                }
                return callaza_i_di;
            }
        }
        public object GetDICompany() { return Di; }
        public string Name { get { return Di.CompanyName; } }
    }
}
