// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: user fields U_NAME of user or standard tables (CUFD, UFD1).
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    public class UserFieldsMDClass : UserFieldsMD
    {
        private const string callaza_c_sTypes = "AMNDB";
        private readonly CompanyClass callaza_i_company;
        private string callaza_i_sName = "";
        private LinesClass callaza_i_values = new LinesClass();

        internal UserFieldsMDClass(CompanyClass company) { callaza_i_company = company; FieldID = -1; }

        public string TableName { get; set; }
        public string Name { get { return callaza_i_sName; } set { callaza_i_sName = value != null && value.StartsWith("U_") ? value.Substring(2) : value ?? ""; } }
        public string Description { get; set; }
        public BoFieldTypes Type { get; set; }
        public BoFldSubTypes SubType { get; set; }
        public int EditSize { get; set; }
        public int Size { get { return EditSize; } set { EditSize = value; } }
        public string DefaultValue { get; set; }
        public BoYesNoEnum Mandatory { get; set; }
        public string LinkedTable { get; set; }
        public ValidValuesMD ValidValues { get { return callaza_i_values; } }
        public int FieldID { get; private set; }

        // "@NAME" for a user table (also when given without "@"), else the standard table.
        private string Table
        {
            get
            {
                string l_s = TableName ?? "";
                return !l_s.StartsWith("@") && callaza_i_company.Scalar("SELECT 1 FROM OUTB WHERE TableName = @t", l_s) != null ? "@" + l_s : l_s;
            }
        }

        public bool GetByKey(string TableName, int FieldID)
        {
            this.TableName = TableName;
            Dictionary<string, object> l_row = callaza_i_company.Row("SELECT * FROM CUFD WHERE TableID = @t AND FieldID = @f", Table, FieldID);
            if (l_row == null) return false;
            this.TableName = (string)l_row["TableID"];
            this.FieldID = FieldID;
            Name = (string)l_row["AliasID"];
            Description = Convert.ToString(l_row["Descr"]);
            Type = (BoFieldTypes)callaza_c_sTypes.IndexOf(Convert.ToString(l_row["TypeID"]));
            string l_sSub = Convert.ToString(l_row["EditType"]);
            SubType = l_sSub == "" ? BoFldSubTypes.st_None : (BoFldSubTypes)l_sSub[0];
            EditSize = Convert.ToInt32(l_row["EditSize"] ?? 0);
            DefaultValue = Convert.ToString(l_row["Dflt"]);
            Mandatory = Convert.ToString(l_row["NotNull"]) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            LinkedTable = Convert.ToString(l_row["RTable"]);
            callaza_i_values = new LinesClass();
            foreach (object[] l_v in callaza_i_company.Query("SELECT FldValue, Descr FROM UFD1 WHERE TableID = @t AND FieldID = @f ORDER BY IndexID", this.TableName, FieldID).Rows)
            {
                callaza_i_values.Add();
                callaza_i_values.Value = Convert.ToString(l_v[0]);
                callaza_i_values.Description = Convert.ToString(l_v[1]);
            }
            return true;
        }

        public int Add()
        {
            return callaza_i_company.Guard(() =>
            {
                string l_sTable = Table;
                if (callaza_i_sName == "" || Type < 0 || (int)Type >= callaza_c_sTypes.Length) return callaza_i_company.Error(-5002, "Invalid field name or type");
                List<KeyValuePair<string, string>> l_cols = callaza_i_company.Columns(l_sTable);
                if (l_cols.Count == 0) return callaza_i_company.Error(-1, "Invalid table name '" + l_sTable + "'");
                if (l_cols.Any(c => string.Equals(c.Key, "U_" + callaza_i_sName, StringComparison.OrdinalIgnoreCase)))
                    return callaza_i_company.Error(-2035, "Field 'U_" + callaza_i_sName + "' already exists in table '" + l_sTable + "'");
                string l_sType = Type == BoFieldTypes.db_Numeric ? "INTEGER" : Type == BoFieldTypes.db_Float ? "REAL" : Type == BoFieldTypes.db_Date ? "DATETEXT" : "TEXT";
                string l_sDflt = string.IsNullOrEmpty(DefaultValue) ? "" : " DEFAULT '" + DefaultValue.Replace("'", "''") + "'";
                callaza_i_company.Query("ALTER TABLE " + CompanyClass.Q(l_sTable) + " ADD COLUMN " + CompanyClass.Q("U_" + callaza_i_sName) + " " + l_sType + l_sDflt);
                FieldID = Convert.ToInt32(callaza_i_company.Scalar("SELECT IFNULL(MAX(FieldID), -1) + 1 FROM CUFD WHERE TableID = @t", l_sTable));
                TableName = l_sTable;
                callaza_i_company.Query("INSERT INTO CUFD (TableID, FieldID, AliasID, TypeID) VALUES (@t, @f, @a, @y)", l_sTable, FieldID, callaza_i_sName, callaza_c_sTypes.Substring((int)Type, 1));
                return Save();
            });
        }

        public int Update()
        {
            return callaza_i_company.Guard(() => FieldID < 0 || callaza_i_company.Scalar("SELECT 1 FROM CUFD WHERE TableID = @t AND FieldID = @f", Table, FieldID) == null
                ? callaza_i_company.Error(-2028, "No matching records found (CUFD)") : Save());
        }

        private int Save()
        {
            callaza_i_company.Query("UPDATE CUFD SET Descr = @d, EditType = @e, SizeID = @s, EditSize = @s, Dflt = @v, \"NotNull\" = @n, RTable = @r WHERE TableID = @t AND FieldID = @f",
                Description ?? "", SubType == BoFldSubTypes.st_None ? "" : ((char)(int)SubType).ToString(), EditSize, DefaultValue ?? "",
                Mandatory == BoYesNoEnum.tYES ? "Y" : "N", LinkedTable ?? "", TableName, FieldID);
            callaza_i_company.Query("DELETE FROM UFD1 WHERE TableID = @t AND FieldID = @f", TableName, FieldID);
            int l_i = 0;
            foreach (Dictionary<string, object> l_v in callaza_i_values.Filled)
                callaza_i_company.Query("INSERT INTO UFD1 (TableID, FieldID, IndexID, FldValue, Descr) VALUES (@t, @f, @i, @v, @d)",
                    TableName, FieldID, l_i++, l_v.ContainsKey("FldValue") ? l_v["FldValue"] : "", l_v.ContainsKey("Descr") ? l_v["Descr"] : "");
            return callaza_i_company.Ok();
        }

        public int Remove()
        {
            return callaza_i_company.Guard(() =>
            {
                string l_sTable = Table;
                if (callaza_i_company.Query("DELETE FROM CUFD WHERE TableID = @t AND FieldID = @f", l_sTable, FieldID).Affected == 0)
                    return callaza_i_company.Error(-2028, "No matching records found (CUFD)");
                callaza_i_company.Query("DELETE FROM UFD1 WHERE TableID = @t AND FieldID = @f", l_sTable, FieldID);
                callaza_i_company.Query("ALTER TABLE " + CompanyClass.Q(l_sTable) + " DROP COLUMN " + CompanyClass.Q("U_" + callaza_i_sName));
                return callaza_i_company.Ok();
            });
        }
    }
}
