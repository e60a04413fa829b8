// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: rows of a user table "@NAME" by Code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    public class UserTableClass : UserTable, UserFields
    {
        private readonly CompanyClass callaza_i_company;
        private readonly LinesClass callaza_i_row;
        private string callaza_i_sKey;

        internal UserTableClass(CompanyClass company, string name)
        {
            callaza_i_company = company;
            TableName = name.TrimStart('@');
            List<KeyValuePair<string, string>> l_cols = company.Columns("@" + TableName);
            if (l_cols.Count == 0) throw company.Fail(-1, "Invalid table name '@" + TableName + "'");
            callaza_i_row = new LinesClass(l_cols.Where(c => c.Key.StartsWith("U_")).ToList());
            callaza_i_row.Add();
        }

        public string TableName { get; private set; }
        public string Code { get { return Convert.ToString(callaza_i_row.Get("Code")); } set { callaza_i_row.Set("Code", value); } }
        public string Name { get { return Convert.ToString(callaza_i_row.Get("Name")); } set { callaza_i_row.Set("Name", value); } }
        public UserFields UserFields { get { return this; } }
        public Fields Fields { get { return callaza_i_row.Fields; } }

        public bool GetByKey(string Code)
        {
            Dictionary<string, object> l_row = callaza_i_company.Row("SELECT * FROM " + CompanyClass.Q("@" + TableName) + " WHERE \"Code\" = @c", Code);
            if (l_row == null) return false;
            callaza_i_row.Lines[0] = l_row;
            callaza_i_sKey = Code;
            return true;
        }

        public int Add()
        {
            return callaza_i_company.Guard(() =>
            {
                if (Code == "") return callaza_i_company.Error(-5002, "Code must be filled in (@" + TableName + ")");
                if (callaza_i_company.Scalar("SELECT 1 FROM " + CompanyClass.Q("@" + TableName) + " WHERE \"Code\" = @c", Code) != null)
                    return callaza_i_company.Error(-2035, "This entry already exists in the following tables: '@" + TableName + "' (Code " + Code + ")");
                if (callaza_i_company.Columns("@" + TableName).Exists(c => c.Key == "DocEntry") && callaza_i_row.Get("DocEntry") == null)
                    callaza_i_row.Set("DocEntry", callaza_i_company.Scalar("SELECT IFNULL(MAX(\"DocEntry\"), 0) + 1 FROM " + CompanyClass.Q("@" + TableName)));
                if (!Mandatory(callaza_i_row.Lines[0], true)) return callaza_i_company.GetLastErrorCode();
                callaza_i_company.Write("@" + TableName, callaza_i_row.Lines[0]);
                callaza_i_sKey = Code;
                return callaza_i_company.Ok();
            });
        }

        public int Update()
        {
            return callaza_i_company.Guard(() =>
            {
                Dictionary<string, object> l_values = new Dictionary<string, object>(callaza_i_row.Lines[0], StringComparer.OrdinalIgnoreCase);
                l_values["Code"] = callaza_i_sKey ?? Code;
                if (!Mandatory(l_values, false)) return callaza_i_company.GetLastErrorCode();
                if (callaza_i_company.Write("@" + TableName, l_values, "Code") == 0) return callaza_i_company.Error(-2028, "No matching records found (@" + TableName + ", Code " + Code + ")");
                return callaza_i_company.Ok();
            });
        }

        /// <summary>A field defined as mandatory takes its default on Add, else it must not be empty.</summary>
        private bool Mandatory(Dictionary<string, object> values, bool add)
        {
            foreach (object[] l_f in callaza_i_company.Query("SELECT AliasID, Descr, Dflt FROM CUFD WHERE TableID = @t AND \"NotNull\" = 'Y'", "@" + TableName).Rows)
            {
                string l_sCol = "U_" + l_f[0];
                object l_v;
                values.TryGetValue(l_sCol, out l_v);
                if (add && (l_v == null || Convert.ToString(l_v) == "") && Convert.ToString(l_f[2]) != "") values[l_sCol] = l_f[2];
                else if (Convert.ToString(l_v) == "" && (add || values.ContainsKey(l_sCol)))
                {
                    callaza_i_company.Error(-5002, "Field '" + l_f[1] + "' (" + l_sCol + ") of '@" + TableName + "' must be filled in");
                    return false;
                }
            }
            return true;
        }

        public int Remove()
        {
            return callaza_i_company.Guard(() =>
            {
                if (callaza_i_company.Query("DELETE FROM " + CompanyClass.Q("@" + TableName) + " WHERE \"Code\" = @c", callaza_i_sKey ?? Code).Affected == 0)
                    return callaza_i_company.Error(-2028, "No matching records found (@" + TableName + ", Code " + Code + ")");
                return callaza_i_company.Ok();
            });
        }
    }
}
