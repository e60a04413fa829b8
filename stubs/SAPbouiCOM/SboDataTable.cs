// Stand-in for the ERP client's UI API (SAPbouiCOM): a data table (rows of a query; the rows a choose-from-list hands back, a grid's content).
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    internal class SboDataTable : DataTable, DataRows
    {
        private readonly ApplicationClass callaza_i_app;
        internal List<string> Columns = new List<string>();
        internal List<object[]> Data = new List<object[]>();
        internal SboDataTable(ApplicationClass app, string uid) { callaza_i_app = app; UniqueID = uid; }
        public string UniqueID { get; private set; }
        public DataRows Rows { get { return this; } }
        public int Count { get { return Data.Count; } }
        public object GetValue(object Column, int rowIndex)
        {
            int c = Column is int ? (int)Column : Columns.FindIndex(x => string.Equals(x, System.Convert.ToString(Column), System.StringComparison.OrdinalIgnoreCase));
            if (c < 0 || c >= Columns.Count || rowIndex < 0 || rowIndex >= Data.Count) throw new COMException("DataTable " + UniqueID + " - no value at " + Column + ", " + rowIndex);
            return Data[rowIndex][c];
        }
        public void ExecuteQuery(string Query) { Data = callaza_i_app.Query(Query, Columns); }
    }
}
