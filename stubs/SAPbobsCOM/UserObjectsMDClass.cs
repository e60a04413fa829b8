// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: user-defined objects registered in OUDO (child tables UDO1, find columns UDO2).
using System;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    public class UserObjectsMDClass : UserObjectsMD
    {
        private readonly CompanyClass callaza_i_company;
        private LinesClass callaza_i_children = new LinesClass();
        private LinesClass callaza_i_find = new LinesClass();

        internal UserObjectsMDClass(CompanyClass company) { callaza_i_company = company; }

        public string Code { get; set; }
        public string Name { get; set; }
        public string TableName { get; set; }
        public BoUDOObjType ObjectType { get; set; }
        public BoYesNoEnum CanFind { get; set; }
        public BoYesNoEnum CanDelete { get; set; }
        public BoYesNoEnum CanCancel { get; set; }
        public BoYesNoEnum CanClose { get; set; }
        public BoYesNoEnum CanYearTransfer { get; set; }
        public BoYesNoEnum ManageSeries { get; set; }
        public BoYesNoEnum CanLog { get; set; }
        public UserObjectMD_ChildTables ChildTables { get { return callaza_i_children; } }
        public UserObjectMD_FindColumns FindColumns { get { return callaza_i_find; } }

        private static string YN(BoYesNoEnum v) { return v == BoYesNoEnum.tYES ? "Y" : "N"; }
        private static BoYesNoEnum YN(object v) { return Convert.ToString(v) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO; }

        public bool GetByKey(string Code)
        {
            Dictionary<string, object> l_row = callaza_i_company.Row("SELECT * FROM OUDO WHERE Code = @c", Code);
            if (l_row == null) return false;
            this.Code = (string)l_row["Code"]; Name = Convert.ToString(l_row["Name"]); TableName = Convert.ToString(l_row["TableName"]);
            ObjectType = (BoUDOObjType)Convert.ToInt32(l_row["TYPE"]);
            CanFind = YN(l_row["CanFind"]); CanDelete = YN(l_row["CanDelete"]); CanCancel = YN(l_row["CanCancel"]); CanClose = YN(l_row["CanClose"]);
            CanLog = YN(l_row["CanLog"]); CanYearTransfer = YN(l_row["CanYrTrnsf"]); ManageSeries = YN(l_row["MngSeries"]);
            callaza_i_children = new LinesClass();
            foreach (object[] l_r in callaza_i_company.Query("SELECT TableName FROM UDO1 WHERE Code = @c ORDER BY SonNum", Code).Rows) { callaza_i_children.Add(); callaza_i_children.TableName = (string)l_r[0]; }
            callaza_i_find = new LinesClass();
            foreach (object[] l_r in callaza_i_company.Query("SELECT ColAlias, ColumDesc FROM UDO2 WHERE Code = @c ORDER BY ColumnNumber", Code).Rows) { callaza_i_find.Add(); callaza_i_find.ColumnAlias = (string)l_r[0]; callaza_i_find.ColumnDescription = Convert.ToString(l_r[1]); }
            return true;
        }

        public int Add()
        {
            return callaza_i_company.Guard(() =>
            {
                if (string.IsNullOrEmpty(Code)) return callaza_i_company.Error(-5002, "Code must be filled in (OUDO)");
                if (callaza_i_company.Scalar("SELECT 1 FROM OUDO WHERE Code = @c", Code) != null) return callaza_i_company.Error(-2035, "Object '" + Code + "' already exists");
                if (callaza_i_company.Scalar("SELECT 1 FROM OUTB WHERE TableName = @t", (TableName ?? "").TrimStart('@')) == null)
                    return callaza_i_company.Error(-1, "Table '" + TableName + "' is not a user table");
                callaza_i_company.Query("INSERT INTO OUDO (Code) VALUES (@c)", Code);
                return Save();
            });
        }

        public int Update()
        {
            return callaza_i_company.Guard(() => callaza_i_company.Scalar("SELECT 1 FROM OUDO WHERE Code = @c", Code) == null
                ? callaza_i_company.Error(-2028, "No matching records found (OUDO '" + Code + "')") : Save());
        }

        private int Save()
        {
            callaza_i_company.Query("UPDATE OUDO SET Name = @n, TableName = @t, TYPE = @y, CanFind = @f, CanDelete = @d, CanCancel = @a, CanClose = @l, CanLog = @g, CanYrTrnsf = @r, MngSeries = @s WHERE Code = @c",
                Name ?? "", (TableName ?? "").TrimStart('@'), (int)ObjectType, YN(CanFind), YN(CanDelete), YN(CanCancel), YN(CanClose), YN(CanLog), YN(CanYearTransfer), YN(ManageSeries), Code);
            callaza_i_company.Query("DELETE FROM UDO1 WHERE Code = @c", Code);
            callaza_i_company.Query("DELETE FROM UDO2 WHERE Code = @c", Code);
            int l_i = 0;
            foreach (Dictionary<string, object> l_l in callaza_i_children.Filled)
                callaza_i_company.Query("INSERT INTO UDO1 (Code, SonNum, TableName) VALUES (@c, @n, @t)", Code, l_i++, Convert.ToString(l_l["TableName"]).TrimStart('@'));
            l_i = 0;
            foreach (Dictionary<string, object> l_l in callaza_i_find.Filled)
                callaza_i_company.Query("INSERT INTO UDO2 (Code, ColumnNumber, ColAlias, ColumDesc) VALUES (@c, @n, @a, @d)", Code, l_i++, l_l.ContainsKey("ColAlias") ? l_l["ColAlias"] : "", l_l.ContainsKey("ColumDesc") ? l_l["ColumDesc"] : "");
            return callaza_i_company.Ok();
        }

        public int Remove()
        {
            return callaza_i_company.Guard(() =>
            {
                if (callaza_i_company.Query("DELETE FROM OUDO WHERE Code = @c", Code).Affected == 0) return callaza_i_company.Error(-2028, "No matching records found (OUDO '" + Code + "')");
                callaza_i_company.Query("DELETE FROM UDO1 WHERE Code = @c", Code);
                callaza_i_company.Query("DELETE FROM UDO2 WHERE Code = @c", Code);
                return callaza_i_company.Ok();
            });
        }
    }
}
