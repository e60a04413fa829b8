/*
 * Imports an add-on's code lists into its user tables. On each call, the list file and its schema,
 * found through the CL_XML and CL_XSD entries of the Hashtable, are parsed into a DataSet; only
 * lists whose SboTable contains one of the add-on's prefixes are kept. Deletion runs one SQL
 * DELETE per table for the rows that carry a given marker. Insertion writes each row through the
 * data API user table and stamps the marker field. Both share the log writer, the status texts set
 * through the write-only properties, and the Storno flag, which is checked before each table or
 * row and ends the run with false.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using Com = SAPbobsCOM;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.UpgradeLog;
using CALLAZA_DBGenerSQL = CALLAZA.Base.DBGenerSql.CALLAZA_DBGenerSQL;

namespace CALLAZA.Base.CodeListSql
{
    /// <summary>
    /// Code lists of an add-on (CL_XML read with CL_XSD): SubCodeList (SboTable, Records) → Row (Code, Name) → Field (Column, Value).
    /// Only the lists whose SboTable holds the add-on's namespace prefix. Rows carry the marker U_&lt;NS&gt;CALLAZA = 'CALLAZA',
    /// so a new import deletes the add-on's rows and inserts them again; rows the user added stay.
    /// </summary>
    public class CALLAZA_CodeListSQL
    {
        #region Class Internal Fields

        private CALLAZA_AddOn callaza_i_clsAddOn;
        private Com.Company callaza_i_sboCompany;
        private StreamWriter callaza_i_swLog;
        /// <summary>
        /// Separator between the object name and its status in each log line.
        /// </summary>
        private string callaza_i_sDistance = "\t..... ";
        private string callaza_i_sMarkerField;
        private string callaza_i_sMarkerValue = "CALLAZA";
        /// <summary>
        /// Volatile so a value written from another thread is seen by the loops that read it before
        /// each table or row.
        /// </summary>
        private volatile bool callaza_i_bStorno = false;
        private int callaza_i_iProcessMessageWidth = 50;
        /// <summary>
        /// These status texts stay empty until set, so log lines and events carry an empty status
        /// until then.
        /// </summary>
        private string callaza_i_sGenOK = "";
        private string callaza_i_sGenChyba = "";
        private string callaza_i_sGenStorno = "";

        #endregion

        #region Class Public Methods

        public event callaza_DeletingEventHandler callaza_Deleting;
        public event callaza_InsertingEventHandler callaza_Inserting;

        public CALLAZA_CodeListSQL(CALLAZA_AddOn callaza_a_clsAddOn, Com.Company callaza_a_sboCompany, ref StreamWriter callaza_a_swLog)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sboCompany = callaza_a_sboCompany;
            callaza_i_swLog = callaza_a_swLog;
            // Example: with an empty second prefix and a first prefix "ABC", the marker field is
            // "U_ABCCALLAZA"; a non-empty second prefix takes precedence.
            callaza_i_sMarkerField = "U_" + (callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 != "" ? callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 : callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace) + "CALLAZA";
        }

        /// <summary>
        /// Deletes the rows of each code-list table whose marker field holds the marker value.
        /// </summary>
        public bool CALLAZA_m_DeleteCodeListFromSQL(Hashtable callaza_a_htTemp, string callaza_a_sMarkerField, string callaza_a_sMarkerValue, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_i_clsAddOn, callaza_a_htTemp, "CODE LISTS");
            foreach (DataRow l_drList in CALLAZA_m_GetCodeLists(callaza_a_htTemp))
            {
                string l_sTable = l_drList["SboTable"].ToString();
                // Tables handled before the Storno flag was set stay deleted.
                if (callaza_i_bStorno)
                    return CALLAZA_m_Storno();
                string l_sError;
                // Doubling quote characters keeps the table and field names each one quoted
                // identifier and the value one N-prefixed string literal. The table name is used
                // as written, including any leading '@'.
                bool l_bOK = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand("DELETE FROM \"" + l_sTable.Replace("\"", "\"\"") + "\" WHERE \"" + callaza_a_sMarkerField.Replace("\"", "\"\"") + "\" = N'" + callaza_a_sMarkerValue.Replace("'", "''") + "'", out l_sError);
                // The counter is passed on as received; the delete never changes it.
                if (callaza_Deleting != null)
                    callaza_Deleting(this, new CALLAZA_DeletingEventArgs(callaza_a_iMaxCounter, callaza_a_iIncrementCount, l_sTable, l_bOK ? callaza_i_sGenOK : callaza_i_sGenChyba));
                // A failed delete is logged with its error and stops the remaining tables.
                if (!CALLAZA_m_Log("DELETE " + l_sTable, l_bOK, l_sError))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Inserts (or updates, when the code is there) each row of the add-on's code lists; counter + 1 per list and per row.
        /// </summary>
        public bool CALLAZA_m_InsertCodeListToSQL(Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            foreach (DataRow l_drList in CALLAZA_m_GetCodeLists(callaza_a_htTemp))
            {
                string l_sTable = l_drList["SboTable"].ToString();
                DataRow[] l_adrRows = l_drList.GetChildRows("SubCodeList_Row");
                // One step per list before its rows: for a list of 3 rows with the counter at 10,
                // events are raised at 11 (row 0), then at 12, 13 and 14 (rows 1 to 3).
                callaza_a_iIncrementCount++;
                CALLAZA_m_OnInserting(callaza_a_iMaxCounter, callaza_a_iIncrementCount, l_sTable, "", l_adrRows.Length, 0);
                for (int l_i = 0; l_i < l_adrRows.Length; l_i++)
                {
                    if (callaza_i_bStorno)
                        return CALLAZA_m_Storno();
                    string l_sCode = CALLAZA_DBGenerSQL.CALLAZA_m_Attr(l_adrRows[l_i], "Code");
                    string l_sError = "";
                    try
                    {
                        // The data API takes the table name without its leading '@'. An exception
                        // during the row write becomes that row's error text.
                        l_sError = CALLAZA_m_InsertRow(l_sTable.TrimStart('@'), l_adrRows[l_i]);
                    }
                    catch (Exception ex)
                    {
                        l_sError = ex.Message;
                    }
                    callaza_a_iIncrementCount++;
                    // Raised after each row, failed ones included, with the row's code as the
                    // message.
                    CALLAZA_m_OnInserting(callaza_a_iMaxCounter, callaza_a_iIncrementCount, l_sTable, l_sCode, l_adrRows.Length, l_i + 1);
                    // The first failed row ends the import with false; rows and lists written
                    // before it stay.
                    if (l_sError != "")
                        return CALLAZA_m_Log(l_sTable + " " + l_sCode, false, l_sError);
                }
                // Writes a success line per list with its row count; its true result needs no
                // check.
                CALLAZA_m_Log(l_sTable + " (" + l_adrRows.Length.ToString() + ")", true, "");
            }
            return true;
        }

        #endregion

        #region Class Public Properties

        public bool CALLAZA_p_Storno { set { callaza_i_bStorno = value; } }
        public int CALLAZA_p_ProcessMessageWidth { set { callaza_i_iProcessMessageWidth = value; } }
        public string CALLAZA_p_GenOK { set { callaza_i_sGenOK = value; } }
        public string CALLAZA_p_GenChyba { set { callaza_i_sGenChyba = value; } }
        public string CALLAZA_p_GenStorno { set { callaza_i_sGenStorno = value; } }

        #endregion

        #region Class Private Methods

        private ArrayList CALLAZA_m_GetCodeLists(Hashtable callaza_a_htTemp)
        {
            ArrayList l_alLists = new ArrayList();
            DataSet l_ds = new DataSet();
            // The schema is read first so the XML is loaded into its tables and relations. The
            // Hashtable values are used as file paths.
            l_ds.ReadXmlSchema(callaza_a_htTemp["CL_XSD"].ToString());
            l_ds.ReadXml(callaza_a_htTemp["CL_XML"].ToString());
            string l_sNS = callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace;
            string l_sNS2 = callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace2;
            if (l_ds.Tables.Contains("SubCodeList"))
                foreach (DataRow l_dr in l_ds.Tables["SubCodeList"].Rows)
                    if (l_dr["SboTable"].ToString().IndexOf(l_sNS) != -1 || (l_sNS2 != "" && l_dr["SboTable"].ToString().IndexOf(l_sNS2) != -1))
                        l_alLists.Add(l_dr);
            return l_alLists;
        }

        /// <summary>
        /// One row through the data API's user table; returns "" or the error text.
        /// </summary>
        private string CALLAZA_m_InsertRow(string callaza_a_sTable, DataRow callaza_a_drRow)
        {
            Com.UserTable l_sboTable = callaza_i_sboCompany.UserTables.Item(callaza_a_sTable);
            try
            {
                string l_sCode = CALLAZA_DBGenerSQL.CALLAZA_m_Attr(callaza_a_drRow, "Code");
                string l_sName = CALLAZA_DBGenerSQL.CALLAZA_m_Attr(callaza_a_drRow, "Name");
                // An existing code is loaded and updated; otherwise the code is set and a new row
                // is added.
                bool l_bExists = l_sboTable.GetByKey(l_sCode);
                if (!l_bExists)
                    l_sboTable.Code = l_sCode;
                // An empty name falls back to the code.
                l_sboTable.Name = l_sName != "" ? l_sName : l_sCode;
                Com.Fields l_sboFields = l_sboTable.UserFields.Fields;
                // The marker is set only if the table has a user field with exactly that name.
                for (int l_i = 0; l_i < l_sboFields.Count; l_i++)
                    if (l_sboFields.Item(l_i).Name == callaza_i_sMarkerField)
                        l_sboFields.Item(l_i).Value = callaza_i_sMarkerValue;
                // Each Field child names a user field in Column and gives its value as text.
                foreach (DataRow l_drField in callaza_a_drRow.GetChildRows("Row_Field"))
                    l_sboFields.Item(CALLAZA_DBGenerSQL.CALLAZA_m_Attr(l_drField, "Column")).Value = CALLAZA_DBGenerSQL.CALLAZA_m_Attr(l_drField, "Value");
                // A non-zero result from Add or Update returns the company's last error text; ""
                // means success.
                return (l_bExists ? l_sboTable.Update() : l_sboTable.Add()) != 0 ? CALLAZA_DBGenerSQL.CALLAZA_m_LastError(callaza_i_sboCompany) : "";
            }
            finally
            {
                // The user table object is released even when a step throws.
                CALLAZA_DBGenerSQL.CALLAZA_m_Release(l_sboTable);
            }
        }

        private void CALLAZA_m_OnInserting(int callaza_a_iMaxCounter, int callaza_a_iIncrementCount, string callaza_a_sObject, string callaza_a_sMessage, int callaza_a_iRowsCount, int callaza_a_iCurrentRow)
        {
            if (callaza_Inserting != null)
                callaza_Inserting(this, new CALLAZA_InsertingEventArgs(callaza_a_iMaxCounter, callaza_a_iIncrementCount, callaza_a_sObject, callaza_a_sMessage, callaza_a_iRowsCount, callaza_a_iCurrentRow));
        }

        private bool CALLAZA_m_Log(string callaza_a_sObject, bool callaza_a_bOK, string callaza_a_sError)
        {
            // Writes the object and its OK or error status as one aligned line at the configured
            // width.
            CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, callaza_a_sObject + callaza_i_sDistance + (callaza_a_bOK ? callaza_i_sGenOK : callaza_i_sGenChyba), callaza_i_sDistance);
            if (!callaza_a_bOK)
                CALLAZA_UpgradeLog.CALLAZA_m_ErrorWriteLog(callaza_i_swLog, callaza_i_clsAddOn, callaza_a_sError);
            return callaza_a_bOK;
        }

        private bool CALLAZA_m_Storno()
        {
            CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_sGenStorno);
            // Always returns false, so a caller can end its loop with return CALLAZA_m_Storno().
            return false;
        }

        #endregion
    }
}
