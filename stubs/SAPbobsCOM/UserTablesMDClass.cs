// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: user tables (metadata in OUTB) and their rows.
using System;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    public class UserTablesMDClass : UserTablesMD, UserTables
    {
        private readonly CompanyClass callaza_i_company;
        private string callaza_i_sName = "";

        internal UserTablesMDClass(CompanyClass company) { callaza_i_company = company; }

        public string TableName { get { return callaza_i_sName; } set { callaza_i_sName = (value ?? "").TrimStart('@'); } }
        public string TableDescription { get; set; }
        public BoUTBTableType TableType { get; set; }

        public UserTable Item(object Index) { return new UserTableClass(callaza_i_company, Convert.ToString(Index)); }

        public bool GetByKey(string TableName)
        {
            Dictionary<string, object> l_row = callaza_i_company.Row("SELECT * FROM OUTB WHERE TableName = @t", (TableName ?? "").TrimStart('@'));
            if (l_row == null) return false;
            callaza_i_sName = (string)l_row["TableName"];
            TableDescription = (string)l_row["Descr"];
            TableType = (BoUTBTableType)Convert.ToInt32(l_row["ObjectType"]);
            return true;
        }

        public int Add()
        {
            return callaza_i_company.Guard(() =>
            {
                if (callaza_i_sName == "" || callaza_i_sName.Length > 19) return callaza_i_company.Error(-5002, "Invalid table name '" + callaza_i_sName + "'");
                if (callaza_i_company.Scalar("SELECT 1 FROM sqlite_master WHERE lower(name) = lower(@t)", "@" + callaza_i_sName) != null)
                    return callaza_i_company.Error(-2035, "Table '@" + callaza_i_sName + "' already exists");
                string l_sCols;
                switch (TableType)
                {
                    // For master-data, document and line tables the client creates more system
                    // columns than the ones listed in this switch, such as LogInst, CreateTime and
                    // UpdateTime, and Series and Period for documents. Code that reads one of
                    // those columns finds no such column in this stub.
                    case BoUTBTableType.bott_MasterData: l_sCols = "\"Code\" TEXT PRIMARY KEY, \"Name\" TEXT, \"DocEntry\" INTEGER, \"Canceled\" TEXT DEFAULT 'N', \"Object\" TEXT, \"UserSign\" INTEGER, \"CreateDate\" DATETEXT, \"UpdateDate\" DATETEXT"; break;
                    case BoUTBTableType.bott_MasterDataLines: l_sCols = "\"Code\" TEXT, \"LineId\" INTEGER, \"Object\" TEXT, PRIMARY KEY (\"Code\", \"LineId\")"; break;
                    case BoUTBTableType.bott_Document: l_sCols = "\"DocEntry\" INTEGER PRIMARY KEY, \"DocNum\" INTEGER, \"Canceled\" TEXT DEFAULT 'N', \"Status\" TEXT DEFAULT 'O', \"Object\" TEXT, \"UserSign\" INTEGER, \"CreateDate\" DATETEXT, \"UpdateDate\" DATETEXT"; break;
                    case BoUTBTableType.bott_DocumentLines: l_sCols = "\"DocEntry\" INTEGER, \"LineId\" INTEGER, \"VisOrder\" INTEGER, \"Object\" TEXT, PRIMARY KEY (\"DocEntry\", \"LineId\")"; break;
                    default: l_sCols = "\"Code\" TEXT PRIMARY KEY, \"Name\" TEXT"; break;
                }
                callaza_i_company.Query("CREATE TABLE " + CompanyClass.Q("@" + callaza_i_sName) + " (" + l_sCols + ")");
                callaza_i_company.Query("INSERT INTO OUTB (TableName, Descr, TblNum, ObjectType) VALUES (@t, @d, (SELECT IFNULL(MAX(TblNum), 0) + 1 FROM OUTB), @o)",
                    callaza_i_sName, TableDescription ?? "", (int)TableType);
                return callaza_i_company.Ok();
            });
        }

        public int Update()
        {
            return callaza_i_company.Guard(() => callaza_i_company.Query("UPDATE OUTB SET Descr = @d WHERE TableName = @t", TableDescription ?? "", callaza_i_sName).Affected == 0
                ? callaza_i_company.Error(-2028, "No matching records found (OUTB '" + callaza_i_sName + "')") : callaza_i_company.Ok());
        }

        public int Remove()
        {
            return callaza_i_company.Guard(() =>
            {
                if (callaza_i_company.Query("DELETE FROM OUTB WHERE TableName = @t", callaza_i_sName).Affected == 0)
                    return callaza_i_company.Error(-2028, "No matching records found (OUTB '" + callaza_i_sName + "')");
                callaza_i_company.Query("DROP TABLE " + CompanyClass.Q("@" + callaza_i_sName));
                callaza_i_company.Query("DELETE FROM CUFD WHERE TableID = @t", "@" + callaza_i_sName);
                callaza_i_company.Query("DELETE FROM UFD1 WHERE TableID = @t", "@" + callaza_i_sName);
                return callaza_i_company.Ok();
            });
        }
    }
}
