/*
 * Holds one value of a query row as text. It is converted once with
 * CALLAZA_DataSupply.CALLAZA_m_ToText when the wrapper is built, so null reads as "".
 */
namespace CALLAZA.Base.DataSupply
{
    public class CALLAZA_DataSupplyColumn
    {
        #region Fields

        private string callaza_i_sValue;

        #endregion

        #region Constructors

        internal CALLAZA_DataSupplyColumn(object callaza_a_oValue)
        {
            callaza_i_sValue = CALLAZA_DataSupply.CALLAZA_m_ToText(callaza_a_oValue);
        }

        #endregion

        #region Properties

        public string CALLAZA_p_Value { get { return callaza_i_sValue; } }

        #endregion
    }
}
