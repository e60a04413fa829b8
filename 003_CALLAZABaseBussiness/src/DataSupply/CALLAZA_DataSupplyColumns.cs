/*
 * Column access for one DataRow: each indexer call builds a new CALLAZA_DataSupplyColumn holding
 * the value as text. An unknown name or an index out of range throws from the DataRow indexer.
 */
using Data = System.Data;

namespace CALLAZA.Base.DataSupply
{
    /// <summary>
    /// Columns of a row, by position or by name.
    /// </summary>
    public class CALLAZA_DataSupplyColumns
    {
        #region Fields

        private Data.DataRow callaza_i_drRow;

        #endregion

        #region Constructors

        internal CALLAZA_DataSupplyColumns(Data.DataRow callaza_a_drRow)
        {
            callaza_i_drRow = callaza_a_drRow;
        }

        #endregion

        #region Properties

        public CALLAZA_DataSupplyColumn this[int callaza_a_iColumn] { get { return new CALLAZA_DataSupplyColumn(callaza_i_drRow[callaza_a_iColumn]); } }
        public CALLAZA_DataSupplyColumn this[string callaza_a_sColumn] { get { return new CALLAZA_DataSupplyColumn(callaza_i_drRow[callaza_a_sColumn]); } }

        #endregion
    }
}
