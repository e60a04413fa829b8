// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: user-defined objects registered in OUDO (child tables UDO1).
using System;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    /// <summary>
    /// Keeps only the code, name, table, type, find and delete flags and child tables, and offers
    /// only GetByKey and Add; the DI API object also has settings such as CanCancel, CanClose,
    /// CanLog and default-form options, and Update and Remove methods.
    /// </summary>
    public class UserObjectsMDClass : UserObjectsMD
    {
        private readonly CompanyClass callaza_i_company;
        private LinesClass callaza_i_children = new LinesClass();

        internal UserObjectsMDClass(CompanyClass company) { callaza_i_company = company; }

        public string Code { get; set; }
        public string Name { get; set; }
        public string TableName { get; set; }
        public BoUDOObjType ObjectType { get; set; }
        public BoYesNoEnum CanFind { get; set; }
        public BoYesNoEnum CanDelete { get; set; }
        public UserObjectMD_ChildTables ChildTables { get { return callaza_i_children; } }

        private static string YN(BoYesNoEnum v) { return v == BoYesNoEnum.tYES ? "Y" : "N"; }
        private static BoYesNoEnum YN(object v) { return Convert.ToString(v) == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO; }

        public bool GetByKey(string Code)
        {
            Dictionary<string, object> l_row = callaza_i_company.Row("SELECT * FROM OUDO WHERE Code = @c", Code);
            if (l_row == null) return false;
            this.Code = (string)l_row["Code"]; Name = Convert.ToString(l_row["Name"]); TableName = Convert.ToString(l_row["TableName"]);
            ObjectType = (BoUDOObjType)Convert.ToInt32(l_row["TYPE"]);
            CanFind = YN(l_row["CanFind"]); CanDelete = YN(l_row["CanDelete"]);
            callaza_i_children = new LinesClass();
            foreach (object[] l_r in callaza_i_company.Query("SELECT TableName FROM UDO1 WHERE Code = @c ORDER BY SonNum", Code).Rows) { callaza_i_children.Add(); callaza_i_children.TableName = (string)l_r[0]; }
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

        private int Save()
        {
            callaza_i_company.Query("UPDATE OUDO SET Name = @n, TableName = @t, TYPE = @y, CanFind = @f, CanDelete = @d WHERE Code = @c",
                Name ?? "", (TableName ?? "").TrimStart('@'), (int)ObjectType, YN(CanFind), YN(CanDelete), Code);
            callaza_i_company.Query("DELETE FROM UDO1 WHERE Code = @c", Code);
            int l_i = 0;
            foreach (Dictionary<string, object> l_l in callaza_i_children.Filled)
                callaza_i_company.Query("INSERT INTO UDO1 (Code, SonNum, TableName) VALUES (@c, @n, @t)", Code, l_i++, Convert.ToString(l_l["TableName"]).TrimStart('@'));
            return callaza_i_company.Ok();
        }
    }
}
