/*
 * Builds an add-on's database objects from definition DataSets stored in a Hashtable under
 * COMPANY_DS, SP_DS, OB_DS and UP_DS. Each public generation method first opens a log section. It
 * then wraps every object in a delegate and passes it to CALLAZA_m_Step, which does the
 * bookkeeping common to all objects. One progress counter is passed by ref into every call, so it
 * keeps counting across calls. The status texts come from the property setters and stay "" until
 * set. The first failing object ends the call with false, and the caller decides what to do next.
 * The internal static helpers at the end can be used without an instance.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using Com = SAPbobsCOM;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.UpgradeLog;

namespace CALLAZA.Base.DBGenerSql
{
    /// <summary>
    /// Builds an add-on's database objects from its definitions (res/Def): user tables and fields (COMPANY_DS) through the
    /// metadata objects, procedures, functions and indexes (SP_DS) through SQL, user objects (OB_DS), permissions (UP_DS).
    /// Per object: counter + 1, callaza_Inserting, log line "object ..... status"; an error or Storno stops the step.
    /// </summary>
    public class CALLAZA_DBGenerSQL
    {
        #region Class Internal Fields

        /// <summary>
        /// Work done for one object. It fills a status text for the log and the progress event, and
        /// an error text ("" when there is none). It returns whether the generation may go on.
        /// </summary>
        private delegate bool callaza_StepAction(out string callaza_a_sStatus, out string callaza_a_sError);

        private CALLAZA_AddOn callaza_i_clsAddOn;
        private Com.Company callaza_i_sboCompany;
        private StreamWriter callaza_i_swLog;
        private string callaza_i_sDistance = "\t..... ";
        /// <summary>
        /// Read before every object. It is volatile, so a value set from another thread is seen at
        /// the next check.
        /// </summary>
        private volatile bool callaza_i_bStorno = false;
        /// <summary>
        /// Width handed to CALLAZA_m_AlignMessage for each status line.
        /// </summary>
        private int callaza_i_iProcessMessageWidth = 50;
        /// <summary>
        /// The status texts are empty until the caller sets them through the matching properties;
        /// log lines and events carry whatever is set at that moment.
        /// </summary>
        private string callaza_i_sExist = "";
        private string callaza_i_sGenOK = "";
        private string callaza_i_sModOK = "";
        private string callaza_i_sNotModOK = "";
        private string callaza_i_sGenChyba = "";
        private string callaza_i_sGenStorno = "";

        #endregion

        #region Class Public Methods

        /// <summary>
        /// Raised once per processed object, after the counter is incremented. Objects that fail or
        /// already exist raise it too; an object stopped by Storno does not.
        /// </summary>
        public event callaza_InsertingEventHandler callaza_Inserting;

        /// <summary>
        /// Only keeps the references: the writer is neither opened nor closed here, and the company
        /// object serves every metadata call.
        /// </summary>
        public CALLAZA_DBGenerSQL(CALLAZA_AddOn callaza_a_clsAddOn, Com.Company callaza_a_sboCompany, ref StreamWriter callaza_a_swLog)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sboCompany = callaza_a_sboCompany;
            callaza_i_swLog = callaza_a_swLog;
        }

        /// <summary>
        /// Runs one step per table, then one step per child row of the Table_Column relation. A
        /// system table (system="Y") is reported as existing and never created, but its fields are
        /// still processed. Example: two tables with three fields each move the counter on by 8.
        /// </summary>
        public bool CALLAZA_m_DBGenerCompany(Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_i_clsAddOn, callaza_a_htTemp, "DB STRUCTURE");
            foreach (DataRow l_drTable in ((DataSet)callaza_a_htTemp["COMPANY_DS"]).Tables["Table"].Rows)
            {
                bool l_bSystem = CALLAZA_m_Attr(l_drTable, "system") == "Y";
                // User tables get "@" (name ABC → "@ABC"), client tables keep their bare name.
                // This ID labels the steps and is the table key for the fields.
                string l_sTableID = (l_bSystem ? "" : "@") + CALLAZA_m_Attr(l_drTable, "name");
                if (!CALLAZA_m_Step(l_sTableID, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount, delegate (out string l_sStatus, out string l_sError)
                    { return l_bSystem ? CALLAZA_m_Result(true, callaza_i_sExist, "", out l_sStatus, out l_sError) : CALLAZA_m_GenerTable(l_drTable, out l_sStatus, out l_sError); }))
                    return false;
                foreach (DataRow l_drColumn in l_drTable.GetChildRows("Table_Column"))
                {
                    // The field label is the table ID + ".U_" + the name, e.g. "@ABC.U_Qty".
                    if (!CALLAZA_m_Step(l_sTableID + ".U_" + CALLAZA_m_Attr(l_drColumn, "name"), callaza_a_iMaxCounter, ref callaza_a_iIncrementCount, delegate (out string l_sStatus, out string l_sError)
                        { return CALLAZA_m_GenerField(l_sTableID, l_drColumn, out l_sStatus, out l_sError); }))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Handles the procedure, function and index tables in that order, each only when the
        /// DataSet contains it. callaza_a_sSPList collects the names of the objects that succeeded,
        /// joined by ";" (e.g. "A;B"); it stops growing at the first failure.
        /// </summary>
        public bool CALLAZA_m_DBGenerStoredProcedures(Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount, out string callaza_a_sSPList)
        {
            callaza_a_sSPList = "";
            CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_i_clsAddOn, callaza_a_htTemp, "STORED PROCEDURES");
            DataSet l_ds = (DataSet)callaza_a_htTemp["SP_DS"];
            string[] l_asTables = { "procedure", "function", "index" };
            for (int l_i = 0; l_i < l_asTables.Length; l_i++)
            {
                if (!l_ds.Tables.Contains(l_asTables[l_i]))
                    continue;
                // The type letter comes from the table's position: procedure → P, function → F,
                // index → I. The same letter is used by CALLAZA_m_GenerDBObject and
                // CALLAZA_m_VerifyDBObject.
                string l_sType = "PFI".Substring(l_i, 1);
                foreach (DataRow l_dr in l_ds.Tables[l_asTables[l_i]].Rows)
                {
                    string l_sName = CALLAZA_m_Attr(l_dr, "name");
                    if (!CALLAZA_m_Step(l_sName, callaza_a_iMaxCounter, ref callaza_a_iIncrementCount, delegate (out string l_sStatus, out string l_sError)
                        { return CALLAZA_m_GenerDBObject(l_sType, l_sName, l_dr, out l_sStatus, out l_sError); }))
                        return false;
                    callaza_a_sSPList += (callaza_a_sSPList == "" ? "" : ";") + l_sName;
                }
            }
            return true;
        }

        /// <summary>
        /// One step per Object row, labelled by its code attribute.
        /// </summary>
        public bool CALLAZA_m_DBGenerObjects(Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_i_clsAddOn, callaza_a_htTemp, "USER OBJECTS");
            foreach (DataRow l_dr in ((DataSet)callaza_a_htTemp["OB_DS"]).Tables["Object"].Rows)
            {
                if (!CALLAZA_m_Step(CALLAZA_m_Attr(l_dr, "code"), callaza_a_iMaxCounter, ref callaza_a_iIncrementCount, delegate (out string l_sStatus, out string l_sError)
                    { return CALLAZA_m_GenerObject(l_dr, out l_sStatus, out l_sError); }))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// One step per Permission row, labelled by its id attribute.
        /// </summary>
        public bool CALLAZA_m_DBGenerPermission(Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_i_clsAddOn, callaza_a_htTemp, "USER PERMISSIONS");
            foreach (DataRow l_dr in ((DataSet)callaza_a_htTemp["UP_DS"]).Tables["Permission"].Rows)
            {
                if (!CALLAZA_m_Step(CALLAZA_m_Attr(l_dr, "id"), callaza_a_iMaxCounter, ref callaza_a_iIncrementCount, delegate (out string l_sStatus, out string l_sError)
                    { return CALLAZA_m_GenerPermission(l_dr, out l_sStatus, out l_sError); }))
                    return false;
            }
            return true;
        }

        #endregion

        #region Class Public Properties

        /// <summary>
        /// Setting true makes the next step log the GenStorno text and return false, which ends the
        /// running generation call. Nothing in this class resets it.
        /// </summary>
        public bool CALLAZA_p_Storno { set { callaza_i_bStorno = value; } }
        public int CALLAZA_p_ProcessMessageWidth { set { callaza_i_iProcessMessageWidth = value; } }
        /// <summary>
        /// Status texts: Exist when the object is already there, GenOK when created, ModOK when
        /// updated or re-created, NotModOK when an update was refused, GenChyba on error, GenStorno
        /// on cancel.
        /// </summary>
        public string CALLAZA_p_Exist { set { callaza_i_sExist = value; } }
        public string CALLAZA_p_GenOK { set { callaza_i_sGenOK = value; } }
        public string CALLAZA_p_ModOK { set { callaza_i_sModOK = value; } }
        public string CALLAZA_p_NotModOK { set { callaza_i_sNotModOK = value; } }
        public string CALLAZA_p_GenChyba { set { callaza_i_sGenChyba = value; } }
        public string CALLAZA_p_GenStorno { set { callaza_i_sGenStorno = value; } }

        #endregion

        #region Class Private Methods

        /// <summary>
        /// One object: Storno check, the action (exceptions count as errors), counter, event, log line and error text.
        /// </summary>
        private bool CALLAZA_m_Step(string callaza_a_sObject, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount, callaza_StepAction callaza_a_Action)
        {
            // Cancellation is checked before the action, so a cancelled object is neither counted
            // nor reported through the event.
            if (callaza_i_bStorno)
            {
                CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_sGenStorno);
                return false;
            }
            bool l_bOK;
            string l_sStatus, l_sError;
            try
            {
                l_bOK = callaza_a_Action(out l_sStatus, out l_sError);
            }
            catch (Exception ex)
            {
                // Any exception from the action becomes a GenChyba status with the exception
                // message as error text, so it is logged like a refused Add.
                l_bOK = CALLAZA_m_Result(false, callaza_i_sGenChyba, ex.Message, out l_sStatus, out l_sError);
            }
            // Counted whether or not it succeeded, so the counter equals the number of objects
            // tried.
            callaza_a_iIncrementCount++;
            if (callaza_Inserting != null)
                callaza_Inserting(this, new CALLAZA_InsertingEventArgs(callaza_a_iMaxCounter, callaza_a_iIncrementCount, callaza_a_sObject, l_sStatus));
            // The status line is written first; the error text follows as its own log entry only
            // when it is not empty.
            CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, callaza_a_sObject + callaza_i_sDistance + l_sStatus, callaza_i_sDistance);
            if (l_sError != "")
                CALLAZA_UpgradeLog.CALLAZA_m_ErrorWriteLog(callaza_i_swLog, callaza_i_clsAddOn, l_sError);
            return l_bOK;
        }

        /// <summary>
        /// Copies the given status and error to the out parameters and returns the flag, so each
        /// branch can set all three in a single return.
        /// </summary>
        private bool CALLAZA_m_Result(bool callaza_a_bOK, string callaza_a_sStatusIn, string callaza_a_sErrorIn, out string callaza_a_sStatus, out string callaza_a_sError)
        {
            callaza_a_sStatus = callaza_a_sStatusIn;
            callaza_a_sError = callaza_a_sErrorIn;
            return callaza_a_bOK;
        }

        /// <summary>
        /// Skips a table that GetByKey finds; otherwise it adds the table with the description and
        /// type from the row. The type goes through CALLAZA_m_ParseInt, so a missing or non-numeric
        /// value is cast as 0. The metadata object is released in finally on every path.
        /// </summary>
        private bool CALLAZA_m_GenerTable(DataRow callaza_a_dr, out string callaza_a_sStatus, out string callaza_a_sError)
        {
            Com.UserTablesMD l_sboTable = (Com.UserTablesMD)callaza_i_sboCompany.GetBusinessObject(Com.BoObjectTypes.oUserTables);
            try
            {
                if (l_sboTable.GetByKey(CALLAZA_m_Attr(callaza_a_dr, "name")))
                    return CALLAZA_m_Result(true, callaza_i_sExist, "", out callaza_a_sStatus, out callaza_a_sError);
                l_sboTable.TableName = CALLAZA_m_Attr(callaza_a_dr, "name");
                l_sboTable.TableDescription = CALLAZA_m_Attr(callaza_a_dr, "description");
                l_sboTable.TableType = (Com.BoUTBTableType)CALLAZA_m_ParseInt(CALLAZA_m_Attr(callaza_a_dr, "type"));
                if (l_sboTable.Add() != 0)
                    return CALLAZA_m_Result(false, callaza_i_sGenChyba, CALLAZA_m_LastError(callaza_i_sboCompany), out callaza_a_sStatus, out callaza_a_sError);
                return CALLAZA_m_Result(true, callaza_i_sGenOK, "", out callaza_a_sStatus, out callaza_a_sError);
            }
            finally
            {
                CALLAZA_m_Release(l_sboTable);
            }
        }

        /// <summary>
        /// Field U_name: type A/M/N/D/B, subtype "" or the client's subtype letter (S, P, Q, R, %, T, ?, #, M, B, I).
        /// An existing field that differs is updated; when the client refuses, the upgrade goes on (NotModOK).
        /// </summary>
        private bool CALLAZA_m_GenerField(string callaza_a_sTableID, DataRow callaza_a_dr, out string callaza_a_sStatus, out string callaza_a_sError)
        {
            string l_sName = CALLAZA_m_Attr(callaza_a_dr, "name");
            string l_sType = CALLAZA_m_Attr(callaza_a_dr, "type");
            string l_sSubType = CALLAZA_m_Attr(callaza_a_dr, "subtype");
            // Checked before any metadata call. The type must be one letter of AMNDB. The subtype
            // must be empty, or one character whose code is a defined BoFldSubTypes value (e.g.
            // "S" → 83). Otherwise the error text gets type+subtype in %par1%.
            if (l_sType.Length != 1 || "AMNDB".IndexOf(l_sType) < 0 || l_sSubType.Length > 1 || (l_sSubType != "" && !Enum.IsDefined(typeof(Com.BoFldSubTypes), (int)l_sSubType[0])))
                return CALLAZA_m_Result(false, callaza_i_sGenChyba, CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness("CALLAZA_DBGenerSQL", "CALLAZA_m_GenerField_01").Replace("%par1%", l_sType + l_sSubType), out callaza_a_sStatus, out callaza_a_sError);
            string l_sDescription = CALLAZA_m_Attr(callaza_a_dr, "description");
            string l_sDefault = CALLAZA_m_Attr(callaza_a_dr, "default");
            int l_iSize = CALLAZA_m_ParseInt(CALLAZA_m_Attr(callaza_a_dr, "size"));
            // Valid values are split on "|" with empty entries dropped, e.g. "Y:Yes||N:No" → 2
            // entries.
            string[] l_asValues = CALLAZA_m_Attr(callaza_a_dr, "validvalues").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            Com.UserFieldsMD l_sboField = (Com.UserFieldsMD)callaza_i_sboCompany.GetBusinessObject(Com.BoObjectTypes.oUserFields);
            try
            {
                // The FieldID is read from CUFD by table ID and name, and is -1 when absent; -1
                // short-circuits GetByKey.
                int l_iFieldID = CALLAZA_m_GetFieldID(callaza_i_clsAddOn.CALLAZA_p_Bussiness, callaza_a_sTableID, l_sName);
                bool l_bExists = l_iFieldID >= 0 && l_sboField.GetByKey(callaza_a_sTableID, l_iFieldID);
                // The field counts as unchanged when description and default match, the size
                // matches (checked only when given, 0 means any), and it has at least as many
                // valid values as the definition. Mandatory and linked table are not compared, so
                // a change only in those leaves the field as it is.
                if (l_bExists && l_sboField.Description == l_sDescription && (l_iSize == 0 || l_sboField.EditSize == l_iSize) && l_sboField.DefaultValue == l_sDefault && l_sboField.ValidValues.Count >= l_asValues.Length)
                    return CALLAZA_m_Result(true, callaza_i_sExist, "", out callaza_a_sStatus, out callaza_a_sError);
                // Name, type and subtype are set only for a new field; an existing field keeps its
                // own.
                if (!l_bExists)
                {
                    l_sboField.TableName = callaza_a_sTableID;
                    l_sboField.Name = l_sName;
                    // The letter's position in "AMNDB" is cast to the field type, e.g. N → 2.
                    l_sboField.Type = (Com.BoFieldTypes)"AMNDB".IndexOf(l_sType);
                    // The subtype is the character code of the letter, e.g. "S" → 83.
                    l_sboField.SubType = l_sSubType == "" ? Com.BoFldSubTypes.st_None : (Com.BoFldSubTypes)(int)l_sSubType[0];
                }
                l_sboField.Description = l_sDescription;
                if (l_iSize > 0)
                    l_sboField.EditSize = l_iSize;
                l_sboField.DefaultValue = l_sDefault;
                l_sboField.Mandatory = CALLAZA_m_Attr(callaza_a_dr, "mandatory") == "Y" ? Com.BoYesNoEnum.tYES : Com.BoYesNoEnum.tNO;
                if (CALLAZA_m_Attr(callaza_a_dr, "linked") != "")
                    l_sboField.LinkedTable = CALLAZA_m_Attr(callaza_a_dr, "linked");
                CALLAZA_m_SetValidValues(l_sboField.ValidValues, l_asValues);
                // A refused Update returns true with NotModOK, so the upgrade goes on. A refused
                // Add returns false with GenChyba. Both log the company's last error.
                if ((l_bExists ? l_sboField.Update() : l_sboField.Add()) != 0)
                    return CALLAZA_m_Result(l_bExists, l_bExists ? callaza_i_sNotModOK : callaza_i_sGenChyba, CALLAZA_m_LastError(callaza_i_sboCompany), out callaza_a_sStatus, out callaza_a_sError);
                return CALLAZA_m_Result(true, l_bExists ? callaza_i_sModOK : callaza_i_sGenOK, "", out callaza_a_sStatus, out callaza_a_sError);
            }
            finally
            {
                CALLAZA_m_Release(l_sboField);
            }
        }

        /// <summary>
        /// Procedure (P), function (F) or index (I; its row names the table): dropped when it exists, then created from the row's text.
        /// </summary>
        private bool CALLAZA_m_GenerDBObject(string callaza_a_sType, string callaza_a_sName, DataRow callaza_a_dr, out string callaza_a_sStatus, out string callaza_a_sError)
        {
            CALLAZA_Bussiness l_clsBussiness = callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            // An index drop names its table from the row's table attribute, giving DROP INDEX
            // [T].[name]. "]" is doubled inside brackets, e.g. a]b → [a]]b].
            string l_sDrop = callaza_a_sType == "P" ? "DROP PROCEDURE [dbo]." : callaza_a_sType == "F" ? "DROP FUNCTION [dbo]." : "DROP INDEX [" + CALLAZA_m_Attr(callaza_a_dr, "table").Replace("]", "]]") + "].";
            bool l_bExists = l_clsBussiness.CALLAZA_m_VerifyDBObject(callaza_a_sType, callaza_a_sName);
            callaza_a_sError = "";
            // The CREATE runs only when nothing existed or the drop succeeded; a failed drop
            // leaves its own error text. The statement comes from the column named after the row's
            // table plus "_Text", e.g. procedure_Text, trimmed.
            bool l_bOK = (!l_bExists || l_clsBussiness.CALLAZA_m_ExecSQLCommand(l_sDrop + "[" + callaza_a_sName.Replace("]", "]]") + "]", out callaza_a_sError))
                && l_clsBussiness.CALLAZA_m_ExecSQLCommand(CALLAZA_m_Attr(callaza_a_dr, callaza_a_dr.Table.TableName + "_Text").Trim(), out callaza_a_sError);
            // An object that existed and was re-created reports ModOK.
            callaza_a_sStatus = l_bOK ? (l_bExists ? callaza_i_sModOK : callaza_i_sGenOK) : callaza_i_sGenChyba;
            return l_bOK;
        }

        /// <summary>
        /// Adds a user object unless its code already exists. The type goes through ParseInt, so it
        /// is 0 when missing or invalid.
        /// </summary>
        private bool CALLAZA_m_GenerObject(DataRow callaza_a_dr, out string callaza_a_sStatus, out string callaza_a_sError)
        {
            Com.UserObjectsMD l_sboObject = (Com.UserObjectsMD)callaza_i_sboCompany.GetBusinessObject(Com.BoObjectTypes.oUserObjectsMD);
            try
            {
                if (l_sboObject.GetByKey(CALLAZA_m_Attr(callaza_a_dr, "code")))
                    return CALLAZA_m_Result(true, callaza_i_sExist, "", out callaza_a_sStatus, out callaza_a_sError);
                l_sboObject.Code = CALLAZA_m_Attr(callaza_a_dr, "code");
                l_sboObject.Name = CALLAZA_m_Attr(callaza_a_dr, "name");
                l_sboObject.TableName = CALLAZA_m_Attr(callaza_a_dr, "table");
                l_sboObject.ObjectType = (Com.BoUDOObjType)CALLAZA_m_ParseInt(CALLAZA_m_Attr(callaza_a_dr, "type"));
                l_sboObject.CanFind = CALLAZA_m_Attr(callaza_a_dr, "canfind") == "Y" ? Com.BoYesNoEnum.tYES : Com.BoYesNoEnum.tNO;
                l_sboObject.CanDelete = CALLAZA_m_Attr(callaza_a_dr, "candelete") == "Y" ? Com.BoYesNoEnum.tYES : Com.BoYesNoEnum.tNO;
                // Child tables are listed in one attribute, separated by ',' or ';'.
                string[] l_asChildTables = CALLAZA_m_Attr(callaza_a_dr, "childtables").Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                for (int l_i = 0; l_i < l_asChildTables.Length; l_i++)
                {
                    if (l_i < l_sboObject.ChildTables.Count)
                        l_sboObject.ChildTables.SetCurrentLine(l_i);
                    else
                        l_sboObject.ChildTables.Add();
                    l_sboObject.ChildTables.TableName = l_asChildTables[l_i].Trim();
                }
                if (l_sboObject.Add() != 0)
                    return CALLAZA_m_Result(false, callaza_i_sGenChyba, CALLAZA_m_LastError(callaza_i_sboCompany), out callaza_a_sStatus, out callaza_a_sError);
                return CALLAZA_m_Result(true, callaza_i_sGenOK, "", out callaza_a_sStatus, out callaza_a_sError);
            }
            finally
            {
                CALLAZA_m_Release(l_sboObject);
            }
        }

        /// <summary>
        /// Adds a permission node unless its id already exists. The parent is set only when given;
        /// the options are cast from ParseInt, so they are 0 when missing or invalid.
        /// </summary>
        private bool CALLAZA_m_GenerPermission(DataRow callaza_a_dr, out string callaza_a_sStatus, out string callaza_a_sError)
        {
            Com.UserPermissionTree l_sboPermission = (Com.UserPermissionTree)callaza_i_sboCompany.GetBusinessObject(Com.BoObjectTypes.oUserPermissionTree);
            try
            {
                if (l_sboPermission.GetByKey(CALLAZA_m_Attr(callaza_a_dr, "id")))
                    return CALLAZA_m_Result(true, callaza_i_sExist, "", out callaza_a_sStatus, out callaza_a_sError);
                l_sboPermission.PermissionID = CALLAZA_m_Attr(callaza_a_dr, "id");
                l_sboPermission.Name = CALLAZA_m_Attr(callaza_a_dr, "name");
                if (CALLAZA_m_Attr(callaza_a_dr, "parent") != "")
                    l_sboPermission.ParentID = CALLAZA_m_Attr(callaza_a_dr, "parent");
                l_sboPermission.Options = (Com.BoUPTOptions)CALLAZA_m_ParseInt(CALLAZA_m_Attr(callaza_a_dr, "options"));
                if (l_sboPermission.Add() != 0)
                    return CALLAZA_m_Result(false, callaza_i_sGenChyba, CALLAZA_m_LastError(callaza_i_sboCompany), out callaza_a_sStatus, out callaza_a_sError);
                return CALLAZA_m_Result(true, callaza_i_sGenOK, "", out callaza_a_sStatus, out callaza_a_sError);
            }
            finally
            {
                CALLAZA_m_Release(l_sboPermission);
            }
        }

        /// <summary>
        /// Empty or non-numeric text gives 0, e.g. "3" → 3, "x" → 0.
        /// </summary>
        private static int CALLAZA_m_ParseInt(string callaza_a_sValue)
        {
            int l_i;
            return int.TryParse(callaza_a_sValue, out l_i) ? l_i : 0;
        }

        #endregion

        #region Class Internal Methods (shared with CodeListSql and UdfProcessor)

        /// <summary>
        /// Returns a column's value as text, or "" when the table has no such column or the value
        /// is DBNull, so optional attributes never throw.
        /// </summary>
        internal static string CALLAZA_m_Attr(DataRow callaza_a_dr, string callaza_a_sColumn)
        {
            return callaza_a_dr.Table.Columns.Contains(callaza_a_sColumn) && !callaza_a_dr.IsNull(callaza_a_sColumn) ? callaza_a_dr[callaza_a_sColumn].ToString() : "";
        }

        /// <summary>
        /// FieldID of the user field U_alias of a table ("@NAME" or a client table), -1 when it does not exist.
        /// </summary>
        internal static int CALLAZA_m_GetFieldID(CALLAZA_Bussiness callaza_a_clsBussiness, string callaza_a_sTableID, string callaza_a_sAlias)
        {
            int l_i;
            // Both names go into N'...' literals with single quotes doubled, e.g. a'b → a''b. An
            // empty or non-numeric result gives -1.
            string l_sFieldID = callaza_a_clsBussiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"FieldID\" FROM \"CUFD\" WHERE \"TableID\" = N'" + callaza_a_sTableID.Replace("'", "''") + "' AND \"AliasID\" = N'" + callaza_a_sAlias.Replace("'", "''") + "'");
            return int.TryParse(l_sFieldID, out l_i) ? l_i : -1;
        }

        /// <summary>
        /// Valid values "value:description" into the field's lines (existing lines overwritten, new ones added).
        /// </summary>
        internal static void CALLAZA_m_SetValidValues(Com.ValidValuesMD callaza_a_sboValidValues, string[] callaza_a_asValues)
        {
            for (int l_i = 0; l_i < callaza_a_asValues.Length; l_i++)
            {
                if (l_i < callaza_a_sboValidValues.Count)
                    callaza_a_sboValidValues.SetCurrentLine(l_i);
                else
                    callaza_a_sboValidValues.Add();
                // Without a colon, IndexOf gives -1, so Value takes the whole text and
                // Substring(0) makes Description the same: "Y" → Y/Y, while "Y:Yes" → Y/Yes. Lines
                // beyond the given values are left as they are.
                int l_iSeparator = callaza_a_asValues[l_i].IndexOf(':');
                callaza_a_sboValidValues.Value = l_iSeparator < 0 ? callaza_a_asValues[l_i] : callaza_a_asValues[l_i].Substring(0, l_iSeparator);
                callaza_a_sboValidValues.Description = callaza_a_asValues[l_i].Substring(l_iSeparator + 1);
            }
        }

        /// <summary>
        /// Formats the company's last error as "ErrorCode: n; Description: text"; it is read right
        /// after a failed Add or Update.
        /// </summary>
        internal static string CALLAZA_m_LastError(Com.Company callaza_a_sboCompany)
        {
            int l_iErrCode;
            string l_sErrMsg;
            callaza_a_sboCompany.GetLastError(out l_iErrCode, out l_sErrMsg);
            return "ErrorCode: " + l_iErrCode.ToString() + "; Description: " + l_sErrMsg;
        }

        /// <summary>
        /// Releases a COM wrapper; null and non-COM objects are passed over.
        /// </summary>
        internal static void CALLAZA_m_Release(object callaza_a_Object)
        {
            if (callaza_a_Object != null && Marshal.IsComObject(callaza_a_Object))
                Marshal.ReleaseComObject(callaza_a_Object);
        }

        #endregion
    }
}
