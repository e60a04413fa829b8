/*
 * Builds an EXEC statement from the procedure name and its parameters turned into SQL literals,
 * runs it through CALLAZA_DataSupply.CALLAZA_m_Query, and wraps the outcome in a CALLAZA_ResultSP.
 * A procedure can report its own failure through a CALLAZA_ErrCode column in its first row. Any
 * exception becomes an error result carrying whatever table had already been read.
 */
using System;
using System.Collections;
using System.Globalization;
using Data = System.Data;
using Com = SAPbobsCOM;

namespace CALLAZA.Base.StoredProcs
{
    /// <summary>
    /// Runs a stored procedure with positional parameters (texts as N'..' literals, numbers as they are).
    /// It fails when the statement fails or when its first row has a non-zero CALLAZA_ErrCode (text: CALLAZA_ErrMsg).
    /// </summary>
    public class CALLAZA_StoredProc
    {
        #region Fields

        private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;
        private Com.Company callaza_i_sboCompany;

        #endregion

        #region Constructors

        public CALLAZA_StoredProc(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, Com.Company callaza_a_sboCompany)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sboCompany = callaza_a_sboCompany;
        }

        #endregion

        #region Methods

        public CALLAZA_ResultSP CALLAZA_m_RunSP(string callaza_a_sName, ArrayList callaza_a_alParams)
        {
            Data.DataTable l_dtResult = null;
            try
            {
                // The name is put in brackets with every ']' doubled, so "a]b" becomes "[a]]b]". A
                // dotted name stays a single bracketed identifier.
                string l_sSql = "EXEC [" + callaza_a_sName.Replace("]", "]]") + "]";
                if (callaza_a_alParams != null)
                    for (int l_i = 0; l_i < callaza_a_alParams.Count; l_i++)
                        l_sSql += (l_i == 0 ? " " : ", ") + CALLAZA_m_Literal(callaza_a_alParams[l_i]);
                l_dtResult = CALLAZA.Base.DataSupply.CALLAZA_DataSupply.CALLAZA_m_Query(callaza_i_sboCompany, l_sSql, false);
                if (l_dtResult.Rows.Count > 0 && l_dtResult.Columns.Contains("CALLAZA_ErrCode"))
                {
                    string l_sErrCode = l_dtResult.Rows[0]["CALLAZA_ErrCode"].ToString().Trim();
                    // An empty code or "0" counts as success. A code of "5" with no CALLAZA_ErrMsg
                    // column gives the text "P: 5".
                    if (l_sErrCode != "" && l_sErrCode != "0")
                        return new CALLAZA_ResultSP(true, l_dtResult.Columns.Contains("CALLAZA_ErrMsg") ? l_dtResult.Rows[0]["CALLAZA_ErrMsg"].ToString() : callaza_a_sName + ": " + l_sErrCode, l_dtResult);
                }
                return new CALLAZA_ResultSP(false, "", l_dtResult);
            }
            #region catch
            catch (Exception exc)
            {
                // l_dtResult is still null when the failure came before or inside the query, and
                // the result then holds an empty table.
                return new CALLAZA_ResultSP(true, exc.Message, l_dtResult);
            }
            #endregion
        }

        private static string CALLAZA_m_Literal(object callaza_a_oParam)
        {
            if (callaza_a_oParam == null || callaza_a_oParam is DBNull) return "NULL";
            // Only these five numeric types are written bare, using the invariant culture so that
            // 1.5 stays "1.5". Float, byte and other types fall through to quoted text.
            if (callaza_a_oParam is int || callaza_a_oParam is long || callaza_a_oParam is short || callaza_a_oParam is decimal || callaza_a_oParam is double)
                return ((IFormattable)callaza_a_oParam).ToString(null, CultureInfo.InvariantCulture);
            // Dates become a quoted yyyyMMdd literal, and the time of day is dropped.
            if (callaza_a_oParam is DateTime) return "'" + ((DateTime)callaza_a_oParam).ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "'";
            // Every other value is its ToString as a Unicode literal with each ' doubled, so a
            // bool true becomes N'True'.
            return "N'" + callaza_a_oParam.ToString().Replace("'", "''") + "'";
        }

        #endregion
    }
}
