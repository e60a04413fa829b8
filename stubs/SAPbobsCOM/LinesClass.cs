// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: the line collections of the objects (valid values, child tables, attachment lines, partner bank accounts).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SAPbobsCOM
{
    public class LinesClass : ValidValuesMD, UserObjectMD_ChildTables, Attachments2_Lines, BPBankAccounts, UserFields
    {
        internal readonly List<Dictionary<string, object>> Lines = new List<Dictionary<string, object>>();
        private readonly List<KeyValuePair<string, string>> callaza_i_userColumns;
        private int callaza_i_iCurrent = -1;

        /// <summary>Lines keyed by the columns of their table; userColumns are the U_ columns UserFields shows.</summary>
        internal LinesClass(List<KeyValuePair<string, string>> userColumns = null)
        {
            callaza_i_userColumns = userColumns ?? new List<KeyValuePair<string, string>>();
        }

        public int Count { get { return Lines.Count; } }

        public void Add()
        {
            Lines.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
            callaza_i_iCurrent = Lines.Count - 1;
        }

        public void SetCurrentLine(int LineNum)
        {
            if (LineNum < 0 || LineNum >= Lines.Count) throw new COMException("Line " + LineNum + " does not exist");
            callaza_i_iCurrent = LineNum;
        }

        internal object Get(string column)
        {
            object l_v;
            return callaza_i_iCurrent >= 0 && Lines[callaza_i_iCurrent].TryGetValue(column, out l_v) ? l_v : null;
        }

        internal void Set(string column, object value)
        {
            // SAP's line collections start with one line already in place. This list starts empty,
            // so Count is 0 and reads give nothing until the first value set adds that line.
            if (Lines.Count == 0) Add();
            Lines[callaza_i_iCurrent][column] = value;
        }

        /// <summary>Lines with at least one value set.</summary>
        internal IEnumerable<Dictionary<string, object>> Filled { get { return Lines.Where(l => l.Values.Any(v => v != null && Convert.ToString(v) != "")); } }

        private string S(string column) { return Convert.ToString(Get(column)); }

        public string Value { get { return S("FldValue"); } set { Set("FldValue", value); } }
        public string Description { get { return S("Descr"); } set { Set("Descr", value); } }
        public string TableName { get { return S("TableName"); } set { Set("TableName", value); } }
        public string SourcePath { get { return S("srcPath"); } set { Set("srcPath", value); } }
        public string FileName { get { return S("FileName"); } set { Set("FileName", value); } }
        public string FileExtension { get { return S("FileExt"); } set { Set("FileExt", value); } }
        public BoYesNoEnum Override { get { return S("Override") == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO; } set { Set("Override", value == BoYesNoEnum.tYES ? "Y" : "N"); } }
        public string BankCode { get { return S("BankCode"); } set { Set("BankCode", value); } }
        public string Country { get { return S("Country"); } set { Set("Country", value); } }
        public string BICSwiftCode { get { return S("SwiftNum"); } set { Set("SwiftNum", value); } }
        public string AccountNo { get { return S("Account"); } set { Set("Account", value); } }
        public string IBAN { get { return S("IBAN"); } set { Set("IBAN", value); } }

        public UserFields UserFields { get { return this; } }

        public Fields Fields
        {
            get
            {
                FieldsClass l_fields = new FieldsClass();
                foreach (KeyValuePair<string, string> l_col in callaza_i_userColumns)
                {
                    KeyValuePair<string, string> c = l_col;
                    l_fields.List.Add(new FieldClass(c.Key, CompanyClass.Kind(c.Value), () => CompanyClass.FromDb(Get(c.Key), CompanyClass.Kind(c.Value)), v => Set(c.Key, CompanyClass.ToDb(v, c.Value))));
                }
                return l_fields;
            }
        }
    }
}
