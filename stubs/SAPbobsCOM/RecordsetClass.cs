// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: a recordset running T-SQL on the company.
using System;
using System.Linq;

namespace SAPbobsCOM
{
    public class RecordsetClass : Recordset
    {
        private readonly CompanyClass callaza_i_company;
        private TSqlResult callaza_i_res = new TSqlResult { Names = new string[0], Types = new string[0] };
        private int callaza_i_iPos;
        private FieldsClass callaza_i_fields = new FieldsClass();

        internal RecordsetClass(CompanyClass company) { callaza_i_company = company; }

        public void DoQuery(string QueryStr)
        {
            callaza_i_res = callaza_i_company.RunTSql(QueryStr);
            callaza_i_iPos = 0;
            callaza_i_fields = new FieldsClass();
            for (int i = 0; i < callaza_i_res.Names.Length; i++)
            {
                int l_i = i;
                callaza_i_fields.List.Add(new FieldClass(callaza_i_res.Names[i], ColumnKind(i), () => Cell(l_i), null));
            }
        }

        // The declared type of a column, else the values' type (any real → float, integers only → numeric, else text).
        private BoFieldTypes ColumnKind(int i)
        {
            // Without a declared type the kind is guessed from the values, so a column with no
            // rows or only nulls reads as db_Alpha; the library reports each field's type from the
            // query's column instead.
            if (callaza_i_res.Types[i] != "") return CompanyClass.Kind(callaza_i_res.Types[i]);
            var l_vals = callaza_i_res.Rows.Select(r => r[i]).Where(v => !(v is DBNull)).ToList();
            if (l_vals.Count == 0 || l_vals.Any(v => v is string || v is byte[] || v is DateTime)) return BoFieldTypes.db_Alpha;
            return l_vals.Any(v => v is double) ? BoFieldTypes.db_Float : BoFieldTypes.db_Numeric;
        }

        private object Cell(int i)
        {
            FieldClass l_fld = callaza_i_fields.List[i];
            return CompanyClass.FromDb(EoF ? null : callaza_i_res.Rows[callaza_i_iPos][i], l_fld.Type);
        }

        public int RecordCount { get { return callaza_i_res.Rows.Count; } }
        public bool EoF { get { return callaza_i_iPos >= callaza_i_res.Rows.Count; } }
        public void MoveNext() { if (!EoF) callaza_i_iPos++; }
        public Fields Fields { get { return callaza_i_fields; } }
    }
}
