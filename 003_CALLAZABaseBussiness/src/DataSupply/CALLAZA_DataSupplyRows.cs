/*
 * Row access over the query's DataTable: Count reads the table's row count, and the indexer builds
 * a new CALLAZA_DataSupplyRow on each call. An index outside 0..Count-1 throws.
 */
using Data = System.Data;

namespace CALLAZA.Base.DataSupply
{
    public class CALLAZA_DataSupplyRows
    {
        #region Fields

        private Data.DataTable callaza_i_dtData;

        #endregion

        #region Constructors

        internal CALLAZA_DataSupplyRows(Data.DataTable callaza_a_dtData)
        {
            callaza_i_dtData = callaza_a_dtData;
        }

        #endregion

        #region Properties

        public int Count { get { return callaza_i_dtData.Rows.Count; } }
        public CALLAZA_DataSupplyRow this[int callaza_a_iRow] { get { return new CALLAZA_DataSupplyRow(callaza_i_dtData.Rows[callaza_a_iRow]); } }

        #endregion
    }
}
