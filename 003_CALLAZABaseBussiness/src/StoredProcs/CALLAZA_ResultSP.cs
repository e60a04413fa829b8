/*
 * Read-only outcome of CALLAZA_StoredProc.CALLAZA_m_RunSP, built only inside this assembly through
 * the internal constructor. A null error text becomes an empty string and a null table becomes an
 * empty DataTable, so callers can read Rows without null checks.
 */
using Data = System.Data;

namespace CALLAZA.Base.StoredProcs
{
    /// <summary>
    /// Outcome of a stored procedure: its result table (empty, never null), the error flag and the one error text.
    /// </summary>
    public class CALLAZA_ResultSP
    {
        #region Fields

        private bool callaza_i_bIsError;
        private string callaza_i_sErrorDescription;
        private Data.DataTable callaza_i_dtResult;

        #endregion

        #region Constructors

        internal CALLAZA_ResultSP(bool callaza_a_bIsError, string callaza_a_sErrorDescription, Data.DataTable callaza_a_dtResult)
        {
            callaza_i_bIsError = callaza_a_bIsError;
            callaza_i_sErrorDescription = callaza_a_sErrorDescription ?? "";
            // A failure before the query returned passes a null table, which is replaced here by
            // an empty one.
            callaza_i_dtResult = callaza_a_dtResult ?? new Data.DataTable();
        }

        #endregion

        #region Properties

        public bool CALLAZA_p_IsError { get { return callaza_i_bIsError; } }
        public string CALLAZA_p_ErrorDescription { get { return callaza_i_sErrorDescription; } }
        public Data.DataTable CALLAZA_p_ResultTable { get { return callaza_i_dtResult; } }

        #endregion
    }
}
