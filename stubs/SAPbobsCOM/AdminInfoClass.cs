// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: the company's administration data (OADM, ADM1).
using System;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    public class AdminInfoClass : AdminInfo
    {
        private readonly Dictionary<string, object> callaza_i_row;

        internal AdminInfoClass(CompanyClass company)
        {
            callaza_i_row = company.Row("SELECT * FROM OADM") ?? new Dictionary<string, object>();
        }

        private string S(string column) { object l_v; return callaza_i_row.TryGetValue(column, out l_v) ? Convert.ToString(l_v) : ""; }

        public string CompanyName { get { return S("CompnyName"); } }
        public string Address { get { return S("CompnyAddr"); } }
        public string Country { get { return S("Country"); } }
        public string LocalCurrency { get { return S("MainCurncy"); } }
        public string PhoneNumber1 { get { return S("Phone1"); } }
        public string AdditionalIdNumber { get { return S("AddId"); } }
        public string PrintingHeader { get { return S("PrintHeadr"); } }
        /// <summary>
        /// A missing or non-numeric SumDec gives a fixed 2 in this stub instead of a company
        /// setting.
        /// </summary>
        public int TotalsAccuracy { get { int l_i; return int.TryParse(S("SumDec"), out l_i) ? l_i : 2; } }
        public string AccountSegmentsSeparator { get { return S("SegSep"); } }
        public BoYesNoEnum DisplayCurrencyontheRight { get { return S("CurOnRight") == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO; } }
    }
}
