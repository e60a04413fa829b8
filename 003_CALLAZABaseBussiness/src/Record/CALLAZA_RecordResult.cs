/*
 * Read-only outcome of a record operation: an error flag plus a description. A null description is
 * stored as an empty string, so the text is never null, and success is false with an empty text.
 */
namespace CALLAZA.Base.Record
{
    /// <summary>
    /// Outcome of a record operation: error flag and the data API's error text.
    /// </summary>
    public class CALLAZA_RecordResult
    {
        #region Fields

        private bool callaza_i_bIsError;
        private string callaza_i_sErrorDescription;

        #endregion

        #region Constructors

        public CALLAZA_RecordResult(bool callaza_a_bIsError, string callaza_a_sErrorDescription)
        {
            callaza_i_bIsError = callaza_a_bIsError;
            callaza_i_sErrorDescription = callaza_a_sErrorDescription ?? "";
        }

        #endregion

        #region Properties

        public bool CALLAZA_p_IsError { get { return callaza_i_bIsError; } }
        public string CALLAZA_p_ErrorDescription { get { return callaza_i_sErrorDescription; } }

        #endregion
    }
}
