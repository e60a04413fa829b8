// Stand-in for the ERP client's UI API (SAPbouiCOM): a form's DB data source (records of one table of the company file, queried through the data API).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    internal class SboDBDataSource : DBDataSource, Fields
    {
        private class SboField : Field { public string Name { get; set; } }
        private readonly ApplicationClass callaza_i_app;
        private List<string> callaza_i_fields;
        private readonly List<Dictionary<string, string>> callaza_i_records = new List<Dictionary<string, string>>();

        internal SboDBDataSource(ApplicationClass app, string table) { callaza_i_app = app; TableName = table; }
        public string TableName { get; private set; }
        public int Size { get { return callaza_i_records.Count; } }
        public int Offset { get; set; }
        public Fields Fields { get { return this; } }

        private List<string> Names
        {
            get
            {
                if (callaza_i_fields == null)
                {
                    callaza_i_fields = new List<string>();
                    foreach (string sql in new[] { "SELECT * FROM [" + TableName + "] WHERE 1 = 0", "SELECT TOP 1 * FROM [" + TableName + "]" })
                        if (callaza_i_fields.Count == 0) try { callaza_i_app.Query(sql, callaza_i_fields); } catch (COMException) { }
                }
                return callaza_i_fields;
            }
        }
        private Dictionary<string, string> Record(int RecordNumber)
        {
            if (RecordNumber < 0 || RecordNumber >= callaza_i_records.Count) throw new COMException("DBDataSource " + TableName + " - record out of range: " + RecordNumber);
            return callaza_i_records[RecordNumber];
        }
        private string Name(object Index) { return Index is int ? Names[(int)Index] : System.Convert.ToString(Index); }
        public string GetValue(object Index, int RecordNumber) { string v; return Record(RecordNumber).TryGetValue(Name(Index), out v) ? v : ""; }
        public void SetValue(object Index, int RecordNumber, string NewVal) { Record(RecordNumber)[Name(Index)] = NewVal ?? ""; }

        public void Query(Conditions Conditions = null)
        {
            string sql = "SELECT * FROM [" + TableName + "]" + ApplicationClass.Where(Conditions as ConditionsClass);
            List<string> cols = new List<string>();
            List<object[]> rows = callaza_i_app.Query(sql, cols);
            callaza_i_fields = cols;
            callaza_i_records.Clear();
            foreach (object[] r in rows) callaza_i_records.Add(NewRecord(cols.Select((c, i) => new KeyValuePair<string, string>(c, ApplicationClass.Str(r[i])))));
            Offset = 0;
        }
        private static Dictionary<string, string> NewRecord(IEnumerable<KeyValuePair<string, string>> values)
        {
            Dictionary<string, string> d = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, string> kv in values) d[kv.Key] = kv.Value;
            return d;
        }
        public void Clear() { callaza_i_records.Clear(); Offset = 0; }
        public void InsertRecord(int Index)
        {
            callaza_i_records.Insert(System.Math.Max(0, System.Math.Min(Index, callaza_i_records.Count)), NewRecord(Names.Select(n => new KeyValuePair<string, string>(n, ""))));
        }
        public void RemoveRecord(int Index) { Record(Index); callaza_i_records.RemoveAt(Index); }

        int Fields.Count { get { return Names.Count; } }
        Field Fields.Item(object Index) { return new SboField { Name = Name(Index) }; }
        IEnumerator IEnumerable.GetEnumerator() { return Names.Select(n => (Field)new SboField { Name = n }).ToList().GetEnumerator(); }
    }
}
