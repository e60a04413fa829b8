// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: the user permission tree (OUPT).
using System;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    /// <summary>
    /// Only the ID, name, parent and options are stored. The DI API object also links forms to a
    /// permission through its UserPermissionForms collection, which this stub lacks.
    /// </summary>
    public class UserPermissionTreeClass : UserPermissionTree
    {
        private readonly CompanyClass callaza_i_company;

        internal UserPermissionTreeClass(CompanyClass company) { callaza_i_company = company; }

        public string PermissionID { get; set; }
        public string Name { get; set; }
        public string ParentID { get; set; }
        public BoUPTOptions Options { get; set; }

        public bool GetByKey(string id)
        {
            Dictionary<string, object> l_row = callaza_i_company.Row("SELECT * FROM OUPT WHERE AbsId = @i", id);
            if (l_row == null) return false;
            PermissionID = (string)l_row["AbsId"]; Name = Convert.ToString(l_row["Name"]); ParentID = Convert.ToString(l_row["Father"]);
            Options = (BoUPTOptions)Convert.ToInt32(l_row["Options"] ?? 0);
            return true;
        }

        public int Add()
        {
            return callaza_i_company.Guard(() =>
            {
                if (string.IsNullOrEmpty(PermissionID)) return callaza_i_company.Error(-5002, "PermissionID must be filled in (OUPT)");
                if (callaza_i_company.Scalar("SELECT 1 FROM OUPT WHERE AbsId = @i", PermissionID) != null) return callaza_i_company.Error(-2035, "Permission '" + PermissionID + "' already exists");
                if (!string.IsNullOrEmpty(ParentID) && callaza_i_company.Scalar("SELECT 1 FROM OUPT WHERE AbsId = @i", ParentID) == null)
                    return callaza_i_company.Error(-1, "Parent permission '" + ParentID + "' does not exist");
                callaza_i_company.Query("INSERT INTO OUPT (AbsId) VALUES (@i)", PermissionID);
                return Save();
            });
        }

        public int Update()
        {
            return callaza_i_company.Guard(() => callaza_i_company.Scalar("SELECT 1 FROM OUPT WHERE AbsId = @i", PermissionID) == null
                ? callaza_i_company.Error(-2028, "No matching records found (OUPT '" + PermissionID + "')") : Save());
        }

        private int Save()
        {
            callaza_i_company.Query("UPDATE OUPT SET Name = @n, Father = @f, Options = @o WHERE AbsId = @i", Name ?? "", ParentID ?? "", (int)Options, PermissionID);
            return callaza_i_company.Ok();
        }

        public int Remove()
        {
            return callaza_i_company.Guard(() =>
            {
                if (callaza_i_company.Query("DELETE FROM OUPT WHERE AbsId = @i", PermissionID).Affected == 0) return callaza_i_company.Error(-2028, "No matching records found (OUPT '" + PermissionID + "')");
                return callaza_i_company.Ok();
            });
        }
    }
}
