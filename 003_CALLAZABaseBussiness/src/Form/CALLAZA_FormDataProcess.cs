/*
 * Persists a form's record into an SAP Business One user table through the DI API and checks the
 * form's mandatory fields. The usual order is to establish an empty record, which yields its key,
 * and then update that key from the changed form items and additive values; delete removes a
 * record by key. The RecordOnlyEstablished flag is shared by these three calls: establish sets it,
 * and a successful update or delete clears it. DI failures come back as a result carrying the
 * error code and message, and exceptions are caught and returned as error results rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Com = SAPbobsCOM;
using CALLAZA.Base.Record;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Writes the form's record into its user table: establish, update (changed items + additive values), delete; mandatory check.
    /// </summary>
    public class CALLAZA_FormDataProcess
    {
        #region Fields

        private CALLAZA_Form callaza_i_clsForm;
        /// <summary>
        /// True from a successful establish until a successful update or delete, marking a record
        /// that exists but has never been filled.
        /// </summary>
        private bool callaza_i_bRecordOnlyEstablished;

        #endregion

        internal CALLAZA_FormDataProcess(CALLAZA_Form callaza_a_clsForm)
        {
            callaza_i_clsForm = callaza_a_clsForm;
        }

        #region Properties

        public bool CALLAZA_p_RecordOnlyEstablished { get { return callaza_i_bRecordOnlyEstablished; } }

        #endregion

        #region Methods

        /// <summary>
        /// Creates an empty record with the next key (Code = Name = MAX(Code)+1, 8 digits).
        /// </summary>
        public CALLAZA_RecordResult CALLAZA_m_RecordEstablish(string callaza_a_sTable, out string callaza_a_sKey)
        {
            callaza_a_sKey = "";
            try
            {
                // Table names work with or without a leading '@': the SQL puts it back, while
                // UserTables.Item takes the bare name.
                string l_sTable = callaza_a_sTable.TrimStart('@');
                string l_sMax = callaza_i_clsForm.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord("SELECT MAX(CAST(Code AS INT)) FROM \"@" + l_sTable + "\"");
                int l_iMax;
                // When the value does not parse, TryParse leaves 0, so the key becomes 00000001.
                // For a maximum of 41, the key is 00000042.
                int.TryParse(l_sMax, out l_iMax);
                string l_sKey = (l_iMax + 1).ToString("D8");
                Com.UserTable l_sboTable = callaza_i_clsForm.CALLAZA_p_SboCompany.UserTables.Item(l_sTable);
                l_sboTable.Code = l_sKey;
                l_sboTable.Name = l_sKey;
                // On failure the out key stays empty and the flag keeps its previous value.
                if (l_sboTable.Add() != 0) return CALLAZA_m_LastError();
                callaza_a_sKey = l_sKey;
                callaza_i_bRecordOnlyEstablished = true;
                return CALLAZA_m_Result(false, "");
            }
            #region catch
            catch (Exception exc)
            {
                return CALLAZA_m_Result(true, exc.Message);
            }
            #endregion
        }

        public CALLAZA_RecordResult CALLAZA_m_RecordUpdate(string callaza_a_sTable, string callaza_a_sKey, CALLAZA_Items callaza_a_clsItemsChanged, CALLAZA_AdditiveValues callaza_a_clsAdditiveValues)
        {
            try
            {
                string l_sTable = callaza_a_sTable.TrimStart('@');
                Com.UserTable l_sboTable = callaza_i_clsForm.CALLAZA_p_SboCompany.UserTables.Item(l_sTable);
                // A key that is not found produces an error of the form "table: key ?", and
                // nothing is written.
                if (!l_sboTable.GetByKey(callaza_a_sKey)) return CALLAZA_m_Result(true, l_sTable + ": " + callaza_a_sKey + " ?");
                if (callaza_a_clsItemsChanged != null && callaza_a_clsItemsChanged.Count > 0)
                {
                    List<string> l_lstColumns = callaza_i_clsForm.CALLAZA_m_GetTableColumns(l_sTable);
                    foreach (CALLAZA_Item l_clsItem in callaza_a_clsItemsChanged)
                    {
                        string l_sColumn = callaza_i_clsForm.CALLAZA_m_GetItemColumn(l_clsItem, l_lstColumns);
                        // Items with no resolved column are skipped, and Code is the key, so it is
                        // never overwritten. Name is a system field and goes through its property,
                        // while every other column goes through UserFields.
                        if (l_sColumn == null || l_sColumn == "Code") continue;
                        if (l_sColumn == "Name") l_sboTable.Name = l_clsItem.CALLAZA_p_ValueConverted;
                        else l_sboTable.UserFields.Fields.Item(l_sColumn).Value = l_clsItem.CALLAZA_p_ValueConverted;
                    }
                }
                // Each additive entry holds the table at index 1, the field at 2 and the value at
                // 3. Only entries for this table, compared without '@', are applied. They run
                // after the item values, so they win when both set the same field.
                if (callaza_a_clsAdditiveValues != null)
                    foreach (string[] l_asValue in callaza_a_clsAdditiveValues.CALLAZA_p_Values)
                        if (l_asValue[1].TrimStart('@') == l_sTable)
                            l_sboTable.UserFields.Fields.Item(l_asValue[2]).Value = l_asValue[3];
                if (l_sboTable.Update() != 0) return CALLAZA_m_LastError();
                callaza_i_bRecordOnlyEstablished = false;
                // Change flags are reset only after Update succeeds, so a failed update leaves
                // them set for the next attempt.
                if (callaza_a_clsItemsChanged != null)
                    foreach (CALLAZA_Item l_clsItem in callaza_a_clsItemsChanged) l_clsItem.CALLAZA_p_ValueChanged = false;
                return CALLAZA_m_Result(false, "");
            }
            #region catch
            catch (Exception exc)
            {
                return CALLAZA_m_Result(true, exc.Message);
            }
            #endregion
        }

        public CALLAZA_RecordResult CALLAZA_m_RecordDelete(string callaza_a_sTable, string callaza_a_sKey)
        {
            try
            {
                Com.UserTable l_sboTable = callaza_i_clsForm.CALLAZA_p_SboCompany.UserTables.Item(callaza_a_sTable.TrimStart('@'));
                // A key that is not found removes nothing and still returns success.
                if (l_sboTable.GetByKey(callaza_a_sKey) && l_sboTable.Remove() != 0) return CALLAZA_m_LastError();
                callaza_i_bRecordOnlyEstablished = false;
                return CALLAZA_m_Result(false, "");
            }
            #region catch
            catch (Exception exc)
            {
                return CALLAZA_m_Result(true, exc.Message);
            }
            #endregion
        }

        /// <summary>
        /// False and the message of the first mandatory item (or matrix column) left empty.
        /// </summary>
        public bool CALLAZA_m_TestMandatoryItems(out string callaza_a_sErrMsg)
        {
            callaza_a_sErrMsg = "";
            string l_sMsg = null;
            // The null check keeps the first empty mandatory item found. Items are checked before
            // matrix columns, so an item message takes precedence.
            foreach (CALLAZA_Item l_clsItem in callaza_i_clsForm.CALLAZA_p_Items)
                if (l_sMsg == null && !string.IsNullOrEmpty(l_clsItem.CALLAZA_p_MandatoryErrMsg) && l_clsItem.CALLAZA_p_ValueConverted.Trim() == "")
                    l_sMsg = l_clsItem.CALLAZA_p_MandatoryErrMsg;
            foreach (CALLAZA_Matrix l_clsMatrix in callaza_i_clsForm.CALLAZA_p_Matrixes)
                foreach (CALLAZA_MatrixColumn l_clsColumn in l_clsMatrix.CALLAZA_p_ColumnsMtx)
                    for (int l_i = 1; l_sMsg == null && !string.IsNullOrEmpty(l_clsColumn.CALLAZA_p_MandatoryErrMsg) && l_i <= l_clsMatrix.CALLAZA_p_SboMatrix.RowCount; l_i++)
                        if (l_clsMatrix.CALLAZA_m_GetCellValue(l_clsColumn.CALLAZA_p_UID, l_i).Trim() == "")
                            l_sMsg = l_clsColumn.CALLAZA_p_MandatoryErrMsg + " " + l_i.ToString();
            if (l_sMsg == null) return true;
            string l_sText = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness("CALLAZA_Form", "CALLAZA_m_TestMandatoryItems_01");
            // When the localized text has the %par1% placeholder, the found message is substituted
            // into it; otherwise the raw message is used alone.
            callaza_a_sErrMsg = l_sText.Contains("%par1%") ? l_sText.Replace("%par1%", l_sMsg) : l_sMsg;
            return false;
        }

        private CALLAZA_RecordResult CALLAZA_m_LastError()
        {
            int l_iCode;
            string l_sMsg;
            callaza_i_clsForm.CALLAZA_p_SboCompany.GetLastError(out l_iCode, out l_sMsg);
            // The description is the DI error code, a space, and the DI error text.
            return CALLAZA_m_Result(true, l_iCode.ToString() + " " + l_sMsg);
        }

        private static CALLAZA_RecordResult CALLAZA_m_Result(bool callaza_a_bIsError, string callaza_a_sErrorDescription)
        {
            return new CALLAZA_RecordResult(callaza_a_bIsError, callaza_a_sErrorDescription);
        }

        #endregion
    }
}
