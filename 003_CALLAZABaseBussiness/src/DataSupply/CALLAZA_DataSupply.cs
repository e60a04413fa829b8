/*
 * Runs one SQL statement on the company database through a recordset and exposes the result as
 * rows and columns of text. The constructor always queries with text conversion on and wraps the
 * DataTable in CALLAZA_DataSupplyRows, which builds row and column wrappers on each access.
 * CALLAZA_m_ToText is also used by the column wrapper, so values come out in the same format
 * either way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Data = System.Data;
using Com = SAPbobsCOM;

namespace CALLAZA.Base.DataSupply
{
    /// <summary>
    /// Rows and columns of one statement run on the company database, every value as text.
    /// </summary>
    public class CALLAZA_DataSupply
    {
        #region Fields

        private Data.DataTable callaza_i_dtData;
        private CALLAZA_DataSupplyRows callaza_i_clsRows;

        #endregion

        #region Constructors

        public CALLAZA_DataSupply(Com.Company callaza_a_sboCompany, string callaza_a_sSql)
        {
            callaza_i_dtData = CALLAZA_m_Query(callaza_a_sboCompany, callaza_a_sSql, true);
            callaza_i_clsRows = new CALLAZA_DataSupplyRows(callaza_i_dtData);
        }

        #endregion

        #region Properties

        public CALLAZA_DataSupplyRows CALLAZA_p_Rows { get { return callaza_i_clsRows; } }

        #endregion

        #region Methods

        /// <summary>
        /// Disposes the table and drops the reference; a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (callaza_i_dtData != null)
                callaza_i_dtData.Dispose();
            callaza_i_dtData = null;
        }

        /// <summary>
        /// Runs the statement through a recordset; the table has the recordset's columns, typed by their values
        /// (a column with mixed types, and every column when callaza_a_bAsText, holds text).
        /// </summary>
        internal static Data.DataTable CALLAZA_m_Query(Com.Company callaza_a_sboCompany, string callaza_a_sSql, bool callaza_a_bAsText)
        {
            // The recordset is read in full into object arrays first, because column types are
            // chosen from all values of a column.
            Data.DataTable l_dtData = new Data.DataTable();
            Com.Recordset l_sboRecordset = (Com.Recordset)callaza_a_sboCompany.GetBusinessObject(Com.BoObjectTypes.oRecordset);
            l_sboRecordset.DoQuery(callaza_a_sSql);
            int l_iCount = l_sboRecordset.Fields.Count;
            List<object[]> l_lstRows = new List<object[]>();
            while (!l_sboRecordset.EoF)
            {
                object[] l_aoRow = new object[l_iCount];
                for (int l_i = 0; l_i < l_iCount; l_i++)
                    l_aoRow[l_i] = l_sboRecordset.Fields.Item(l_i).Value;
                l_lstRows.Add(l_aoRow);
                l_sboRecordset.MoveNext();
            }
            for (int l_i = 0; l_i < l_iCount; l_i++)
            {
                Type l_type = null;
                // The first non-null value sets the type; any value of another type turns the
                // column to string, e.g. Int32 then Double → string.
                foreach (object[] l_aoRow in l_lstRows)
                {
                    if (l_aoRow[l_i] == null || l_aoRow[l_i] is DBNull) continue;
                    if (l_type == null) l_type = l_aoRow[l_i].GetType();
                    else if (l_type != l_aoRow[l_i].GetType()) l_type = typeof(string);
                }
                // A column with only null values, and every column when callaza_a_bAsText is set,
                // becomes string.
                if (callaza_a_bAsText || l_type == null) l_type = typeof(string);
                string l_sName = l_sboRecordset.Fields.Item(l_i).Name;
                string l_sColumn = l_sName;
                // Repeated names get a number: two columns named Code become Code and Code1, and
                // Code2 is used if Code1 is taken.
                for (int l_j = 1; l_dtData.Columns.Contains(l_sColumn); l_j++) l_sColumn = l_sName + l_j.ToString();
                l_dtData.Columns.Add(l_sColumn, l_type);
            }
            foreach (object[] l_aoRow in l_lstRows)
            {
                Data.DataRow l_dr = l_dtData.NewRow();
                for (int l_i = 0; l_i < l_iCount; l_i++)
                {
                    // String columns get the invariant text form; other columns get the raw value,
                    // or DBNull for null.
                    if (l_dtData.Columns[l_i].DataType == typeof(string))
                        l_dr[l_i] = CALLAZA_m_ToText(l_aoRow[l_i]);
                    else
                        l_dr[l_i] = l_aoRow[l_i] ?? DBNull.Value;
                }
                l_dtData.Rows.Add(l_dr);
            }
            return l_dtData;
        }

        /// <summary>
        /// A database value as text: "" for null, dates yyyyMMdd, numbers with "." and no grouping.
        /// </summary>
        internal static string CALLAZA_m_ToText(object callaza_a_oValue)
        {
            // A decimal 1234.5 becomes "1234.5" whatever the thread culture. Values that are not
            // IFormattable fall back to ToString().
            if (callaza_a_oValue == null || callaza_a_oValue is DBNull) return "";
            if (callaza_a_oValue is DateTime) return ((DateTime)callaza_a_oValue).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            IFormattable l_oFormattable = callaza_a_oValue as IFormattable;
            return l_oFormattable != null ? l_oFormattable.ToString(null, CultureInfo.InvariantCulture) : callaza_a_oValue.ToString();
        }

        #endregion
    }
}
