/*
 * Wraps one DataRow of a query result and exposes its columns through a single
 * CALLAZA_DataSupplyColumns, built in the constructor and reused on every access.
 */
using Data = System.Data;

namespace CALLAZA.Base.DataSupply
{
    public class CALLAZA_DataSupplyRow
    {
        #region Fields

        private CALLAZA_DataSupplyColumns callaza_i_clsColumns;

        #endregion

        #region Constructors

        internal CALLAZA_DataSupplyRow(Data.DataRow callaza_a_drRow)
        {
            callaza_i_clsColumns = new CALLAZA_DataSupplyColumns(callaza_a_drRow);
        }

        #endregion

        #region Properties

        public CALLAZA_DataSupplyColumns CALLAZA_p_Columns { get { return callaza_i_clsColumns; } }

        #endregion
    }
}
