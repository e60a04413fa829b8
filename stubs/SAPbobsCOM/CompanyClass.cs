// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: the company on a SQLite file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public class CompanyClass : Company
    {
        private readonly string callaza_i_sFile;
        private SqliteConnection callaza_i_conn;
        private SqliteTransaction callaza_i_tran;
        private int callaza_i_iErrCode;
        private string callaza_i_sErrMsg = "";
        internal string NewObjectKey = "";

        static CompanyClass() { TSql.Register(); }

        public CompanyClass(string sFile)
        {
            callaza_i_sFile = Path.GetFullPath(sFile);
            Connect();
        }

        #region Connection and names

        /// <summary>
        /// Always returns 0 after opening a SQLite file, building it from schema.sql and sample.sql
        /// in a company folder beside the assembly when the file is missing. SAP Business One's
        /// Connect logs on to a server with credentials and returns non-zero on failure.
        /// </summary>
        public int Connect()
        {
            if (Connected) return 0;
            bool l_bNew = !File.Exists(callaza_i_sFile);
            callaza_i_conn = new SqliteConnection("Data Source=" + callaza_i_sFile + ";Default Timeout=10");
            callaza_i_conn.Open();
            if (l_bNew)
            {
                string l_sDir = Path.Combine(Path.GetDirectoryName(typeof(CompanyClass).Assembly.Location), "company");
                using (SqliteTransaction l_tran = callaza_i_conn.BeginTransaction())
                using (SqliteCommand l_cmd = new SqliteCommand(File.ReadAllText(Path.Combine(l_sDir, "schema.sql")) + "\n" + File.ReadAllText(Path.Combine(l_sDir, "sample.sql")), callaza_i_conn, l_tran))
                {
                    l_cmd.ExecuteNonQuery();
                    l_tran.Commit();
                }
            }
            return 0;
        }

        public bool Connected { get { return callaza_i_conn != null && callaza_i_conn.State == System.Data.ConnectionState.Open; } }

        public void Disconnect()
        {
            if (callaza_i_tran != null) EndTransaction(BoWfTransOpt.wf_RollBack);
            if (callaza_i_conn != null) callaza_i_conn.Close();
            callaza_i_conn = null;
        }

        public string CompanyName { get { return Convert.ToString(Scalar("SELECT CompnyName FROM OADM")); } }
        /// <summary>
        /// CompanyDB is the file name without extension, and Server is the local machine name
        /// rather than a database server.
        /// </summary>
        public string CompanyDB { get { return Path.GetFileNameWithoutExtension(callaza_i_sFile); } }
        public string Server { get { return Environment.MachineName; } }
        /// <summary>
        /// User, signature, server type, trusted flag and version are fixed values in this stub,
        /// whereas SAP Business One reports those of the current connection.
        /// </summary>
        public string UserName { get { return "manager"; } }
        public string DbUserName { get { return "sa"; } }
        public int UserSignature { get { return 1; } }
        public BoDataServerTypes DbServerType { get { return BoDataServerTypes.dst_MSSQL; } }
        public bool UseTrusted { get { return false; } }
        public int Version { get { return 1000000; } }

        #endregion

        #region Transactions and errors

        public bool InTransaction { get { return callaza_i_tran != null; } }

        public void StartTransaction()
        {
            if (callaza_i_tran != null) throw Fail(-1, "Transaction is already active");
            callaza_i_tran = callaza_i_conn.BeginTransaction();
        }

        public void EndTransaction(BoWfTransOpt endType)
        {
            if (callaza_i_tran == null) throw Fail(-1, "No active transaction");
            SqliteTransaction l_tran = callaza_i_tran;
            callaza_i_tran = null;
            if (endType == BoWfTransOpt.wf_Commit) l_tran.Commit(); else l_tran.Rollback();
        }

        public void GetLastError(out int errCode, out string errMsg) { errCode = callaza_i_iErrCode; errMsg = callaza_i_sErrMsg; }
        public int GetLastErrorCode() { return callaza_i_iErrCode; }
        public string GetNewObjectKey() { return NewObjectKey; }

        /// <summary>Sets the last error; returned as the exception thrown by members that throw.</summary>
        internal COMException Fail(int code, string message)
        {
            callaza_i_iErrCode = code;
            callaza_i_sErrMsg = message;
            return new COMException(message, unchecked((int)0x80004005));
        }

        /// <summary>The negative code of Add/Update/Remove, with the last error set.</summary>
        internal int Error(int code, string message) { Fail(code, message); return code; }

        internal int Ok() { callaza_i_iErrCode = 0; callaza_i_sErrMsg = ""; return 0; }

        #endregion

        #region Objects

        public object GetBusinessObject(BoObjectTypes Object)
        {
            switch (Object)
            {
                case BoObjectTypes.oRecordset: return new RecordsetClass(this);
                case BoObjectTypes.oUserTables: return new UserTablesMDClass(this);
                case BoObjectTypes.oUserFields: return new UserFieldsMDClass(this);
                case BoObjectTypes.oUserObjectsMD: return new UserObjectsMDClass(this);
                case BoObjectTypes.oUserPermissionTree: return new UserPermissionTreeClass(this);
                case BoObjectTypes.oBusinessPartners: return new BusinessPartnersClass(this);
                case BoObjectTypes.oAttachments2: return new Attachments2Class(this);
            }
            // Only the seven types listed build an object and any other throws here, whereas SAP
            // Business One supports many more object types.
            throw Fail(-1, "Object type " + Object + " is not supported");
        }

        public CompanyService GetCompanyService() { return new CompanyServiceClass(this); }

        public UserTables UserTables { get { return new UserTablesMDClass(this); } }

        #endregion

        #region SQL

        /// <summary>T-SQL of the callers: translated and run; a failure sets the last error and throws COMException.</summary>
        internal TSqlResult RunTSql(string sql)
        {
            try
            {
                TSqlResult l_res = TSql.Run(this, sql, new Dictionary<string, object>()) ?? new TSqlResult { Names = new string[0], Types = new string[0] };
                Ok();
                return l_res;
            }
            catch (COMException) { throw; }
            catch (Exception exc) { throw Fail(-1, Message(exc)); }
        }

        private static string Message(Exception exc)
        {
            string l_s = exc.Message;
            return exc is SqliteException && l_s.StartsWith("SQLite error") ? l_s.Substring(12).Trim() : l_s;
        }

        /// <summary>SQLite text with parameters by name; Names is null when the statement gives no result set.</summary>
        internal TSqlResult Execute(string sql, Dictionary<string, object> args)
        {
            if (!Connected) throw Fail(-1, "Not connected to the company");
            TSqlResult l_res = new TSqlResult();
            using (SqliteCommand l_cmd = new SqliteCommand(sql, callaza_i_conn, callaza_i_tran))
            {
                foreach (KeyValuePair<string, object> l_kv in args)
                    if (sql.IndexOf(l_kv.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                        l_cmd.Parameters.Add(new SqliteParameter(l_kv.Key, ToDb(l_kv.Value, "")));
                using (SqliteDataReader l_rd = l_cmd.ExecuteReader())
                {
                    if (l_rd.FieldCount == 0) { l_res.Affected = l_rd.RecordsAffected; return l_res; }
                    l_res.Names = Enumerable.Range(0, l_rd.FieldCount).Select(i => l_rd.GetName(i)).ToArray();
                    l_res.Types = Enumerable.Range(0, l_rd.FieldCount).Select(i => (l_rd.GetDataTypeName(i) ?? "").ToUpperInvariant()).ToArray();
                    while (l_rd.Read())
                    {
                        object[] l_row = new object[l_rd.FieldCount];
                        for (int i = 0; i < l_row.Length; i++)
                            l_row[i] = l_rd.IsDBNull(i) ? DBNull.Value : Kind(l_res.Types[i]) == BoFieldTypes.db_Float ? l_rd.GetDouble(i) : l_rd.GetValue(i);
                        l_res.Rows.Add(l_row);
                    }
                }
            }
            return l_res;
        }

        /// <summary>SQLite text whose @parameters take the values in the order they first appear.</summary>
        internal TSqlResult Query(string sql, params object[] values)
        {
            List<string> l_names = Regex.Matches(Regex.Replace(sql, "\"[^\"]*\"|'[^']*'", ""), @"@\w+").Cast<Match>().Select(m => m.Value).Distinct().ToList();
            Dictionary<string, object> l_args = new Dictionary<string, object>();
            for (int i = 0; i < l_names.Count; i++) l_args[l_names[i]] = values[i];
            return Execute(sql, l_args);
        }

        internal object Scalar(string sql, params object[] values)
        {
            TSqlResult l_res = Query(sql, values);
            return l_res.Rows.Count > 0 ? l_res.Rows[0][0] : null;
        }

        /// <summary>Columns of a table: name → declared type.</summary>
        internal List<KeyValuePair<string, string>> Columns(string table)
        {
            return Query("PRAGMA table_info(\"" + table.Replace("\"", "\"\"") + "\")").Rows
                .Select(r => new KeyValuePair<string, string>((string)r[1], ((string)r[2]).ToUpperInvariant())).ToList();
        }

        internal static BoFieldTypes Kind(string declType)
        {
            if (declType.Contains("DATE")) return BoFieldTypes.db_Date;
            if (declType.Contains("INT")) return BoFieldTypes.db_Numeric;
            if (declType.Contains("REAL") || declType.Contains("FLOA") || declType.Contains("DOUB") || declType.Contains("NUM") || declType.Contains("DEC")) return BoFieldTypes.db_Float;
            return BoFieldTypes.db_Alpha;
        }

        /// <summary>A stored value as the data API gives it: int, double, DateTime or text.</summary>
        internal static object FromDb(object raw, BoFieldTypes kind)
        {
            DateTime l_dt;
            if (raw == null || raw is DBNull)
                return kind == BoFieldTypes.db_Numeric ? (object)0 : kind == BoFieldTypes.db_Float ? (object)0.0 : kind == BoFieldTypes.db_Date ? (object)DBNull.Value : "";
            switch (kind)
            {
                case BoFieldTypes.db_Numeric:
                    long l_l = Convert.ToInt64(raw, CultureInfo.InvariantCulture);
                    return l_l >= int.MinValue && l_l <= int.MaxValue ? (object)(int)l_l : l_l;
                case BoFieldTypes.db_Float: return Convert.ToDouble(raw, CultureInfo.InvariantCulture);
                case BoFieldTypes.db_Date: return TSql.ParseDate(raw, out l_dt) ? (object)l_dt : raw;
            }
            return raw is double ? ((double)raw).ToString("0.######", CultureInfo.InvariantCulture) : Convert.ToString(raw, CultureInfo.InvariantCulture);
        }

        /// <summary>A value for storing: dates as yyyyMMdd text, "" in a date or number column as NULL.</summary>
        internal static object ToDb(object value, string declType)
        {
            DateTime l_dt;
            if (value == null) return DBNull.Value;
            if (value is DateTime) return TSql.DateText((DateTime)value);
            if (value is Enum) return Convert.ToInt32(value);
            BoFieldTypes l_kind = Kind(declType);
            if (value is string && l_kind != BoFieldTypes.db_Alpha && declType != "")
            {
                if (((string)value).Trim() == "") return DBNull.Value;
                if (l_kind == BoFieldTypes.db_Date && TSql.ParseDate(value, out l_dt)) return TSql.DateText(l_dt);
            }
            return value;
        }

        internal static string Q(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

        /// <summary>INSERT of the given columns (or UPDATE … WHERE the key columns) of a table; returns the rows affected.</summary>
        internal int Write(string table, IDictionary<string, object> values, params string[] keys)
        {
            Dictionary<string, string> l_types = Columns(table).ToDictionary(c => c.Key, c => c.Value, StringComparer.OrdinalIgnoreCase);
            Dictionary<string, object> l_args = new Dictionary<string, object>();
            List<string> l_cols = values.Keys.Where(k => l_types.ContainsKey(k)).ToList();
            for (int i = 0; i < l_cols.Count; i++) l_args["@p" + i] = ToDb(values[l_cols[i]], l_types[l_cols[i]]);
            string l_sql;
            if (keys.Length == 0)
                l_sql = "INSERT INTO " + Q(table) + " (" + string.Join(", ", l_cols.Select(Q)) + ") VALUES (" + string.Join(", ", l_cols.Select((c, i) => "@p" + i)) + ")";
            else
            {
                for (int i = 0; i < keys.Length; i++) l_args["@k" + i] = values[keys[i]];
                l_sql = "UPDATE " + Q(table) + " SET " + string.Join(", ", l_cols.Select((c, i) => Q(c) + " = @p" + i)) + " WHERE " + string.Join(" AND ", keys.Select((k, i) => Q(k) + " = @k" + i));
            }
            return Execute(l_sql, l_args).Affected;
        }

        /// <summary>First row of a query as column → value (null when there is none).</summary>
        internal Dictionary<string, object> Row(string sql, params object[] values)
        {
            TSqlResult l_res = Query(sql, values);
            if (l_res.Rows.Count == 0) return null;
            Dictionary<string, object> l_row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < l_res.Names.Length; i++) l_row[l_res.Names[i]] = l_res.Rows[0][i] is DBNull ? null : l_res.Rows[0][i];
            return l_row;
        }

        /// <summary>Runs an Add/Update/Remove body: 0, or the code of a database error with the last error set.</summary>
        internal int Guard(Func<int> body)
        {
            try { return body(); }
            catch (COMException) { return callaza_i_iErrCode != 0 ? callaza_i_iErrCode : -1; }
            catch (Exception exc) { return Error(-1, Message(exc)); }
        }

        #endregion
    }
}
