namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Column of a matrix wrapper: its mandatory message.
    /// </summary>
    public class CALLAZA_MatrixColumn
    {
        private string callaza_i_sUID;

        internal CALLAZA_MatrixColumn(string callaza_a_sColumnUID)
        {
            callaza_i_sUID = callaza_a_sColumnUID;
            CALLAZA_p_MandatoryErrMsg = "";
        }

        public string CALLAZA_p_UID { get { return callaza_i_sUID; } }
        public string CALLAZA_p_MandatoryErrMsg { get; set; }
    }
}
