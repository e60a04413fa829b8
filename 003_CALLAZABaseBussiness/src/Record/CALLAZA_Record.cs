/*
 * Wraps one new row of a user table in the data API. The constructor fetches the UserTables item
 * by the table name stripped of leading "@", callers set Code, Name and user fields on that shared
 * object, and CALLAZA_m_Add saves it and reports the outcome as a CALLAZA_RecordResult.
 */
using System;
using Com = SAPbobsCOM;

namespace CALLAZA.Base.Record
{
    /// <summary>
    /// A new record of a user table ("@NAME", given with or without "@") through the data API's UserTables.
    /// </summary>
    public class CALLAZA_Record
    {
        #region Fields

        private Com.Company callaza_i_sboCompany;
        private Com.UserTable callaza_i_sboUserTable;

        #endregion

        #region Constructors

        public CALLAZA_Record(Com.Company callaza_a_sboCompany, string callaza_a_sTable)
        {
            callaza_i_sboCompany = callaza_a_sboCompany;
            // TrimStart('@') removes every leading '@', so "@PAY" and "PAY" reach the same table.
            callaza_i_sboUserTable = callaza_a_sboCompany.UserTables.Item(callaza_a_sTable.TrimStart('@'));
        }

        #endregion

        #region Properties

        public string CALLAZA_p_Code { get { return callaza_i_sboUserTable.Code; } set { callaza_i_sboUserTable.Code = value; } }
        public string CALLAZA_p_Name { get { return callaza_i_sboUserTable.Name; } set { callaza_i_sboUserTable.Name = value; } }

        #endregion

        #region Methods

        public void CALLAZA_m_SetUserFieldAndValue(string callaza_a_sField, string callaza_a_sValue)
        {
            // The field name goes unchanged to Fields.Item, and the value is always assigned as
            // text.
            callaza_i_sboUserTable.UserFields.Fields.Item(callaza_a_sField).Value = callaza_a_sValue;
        }

        public CALLAZA_RecordResult CALLAZA_m_Add()
        {
            try
            {
                // Add returns 0 on success. Any other return reads the company's last error and
                // reports it as "code: message", so code -1 with text X gives "-1: X".
                if (callaza_i_sboUserTable.Add() == 0)
                    return new CALLAZA_RecordResult(false, "");
                int l_iErrCode;
                string l_sErrMsg;
                callaza_i_sboCompany.GetLastError(out l_iErrCode, out l_sErrMsg);
                return new CALLAZA_RecordResult(true, l_iErrCode.ToString() + ": " + l_sErrMsg);
            }
            #region catch
            catch (Exception exc)
            {
                // Exceptions from the data API also become an error result, so callers only need
                // to check CALLAZA_p_IsError.
                return new CALLAZA_RecordResult(true, exc.Message);
            }
            #endregion
        }

        public void Dispose()
        {
            // Only drops the reference. Afterwards the properties throw NullReferenceException,
            // and CALLAZA_m_Add catches that and returns an error result.
            callaza_i_sboUserTable = null;
        }

        #endregion
    }
}
