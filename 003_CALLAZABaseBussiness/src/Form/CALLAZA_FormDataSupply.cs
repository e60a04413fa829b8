/*
 * Runs a form's SQL query through the add-on's business layer and copies one result row at a time
 * into the form's item wrappers. CALLAZA_m_GetDataSupply stores the query and loads it.
 * CALLAZA_m_RefreshDataSupply reruns the stored query and replaces the whole table.
 * CALLAZA_m_MoveFirst and CALLAZA_m_RefreshItemsValues then write each mapped column into an item
 * and mark that item as loaded and unchanged. Database values pass through CALLAZA_m_DbToString,
 * so dates and numbers reach the items in the same text form that CALLAZA_Item converts to.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// The form's rows read by its SELECT; a row is pushed into the items whose UID maps to a column (see CALLAZA_Form.CALLAZA_m_GetItemColumn).
    /// </summary>
    public class CALLAZA_FormDataSupply
    {
        #region Fields

        private CALLAZA_Form callaza_i_clsForm;
        /// <summary>
        /// Kept so CALLAZA_m_RefreshDataSupply can rerun the same query later without the caller
        /// passing it again.
        /// </summary>
        private string callaza_i_sSql = "";
        private DataTable callaza_i_dtData;

        #endregion

        internal CALLAZA_FormDataSupply(CALLAZA_Form callaza_a_clsForm)
        {
            callaza_i_clsForm = callaza_a_clsForm;
        }

        #region Properties

        /// <summary>
        /// A table that was never loaded counts as zero rows, so CALLAZA_m_MoveFirst and
        /// CALLAZA_m_RefreshItemsValues do nothing before the first load.
        /// </summary>
        public int CALLAZA_p_RecordCount { get { return callaza_i_dtData == null ? 0 : callaza_i_dtData.Rows.Count; } }
        internal DataTable CALLAZA_p_DataTable { get { return callaza_i_dtData; } }

        #endregion

        #region Methods

        public void CALLAZA_m_GetDataSupply(string callaza_a_sSql)
        {
            callaza_i_sSql = callaza_a_sSql;
            CALLAZA_m_RefreshDataSupply();
        }

        public void CALLAZA_m_RefreshDataSupply()
        {
            callaza_i_dtData = callaza_i_clsForm.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSql);
        }

        public void CALLAZA_m_MoveFirst()
        {
            if (CALLAZA_p_RecordCount > 0) CALLAZA_m_RefreshItemsValues(0);
        }

        public void CALLAZA_m_RefreshItemsValues(int callaza_a_iRecord)
        {
            // An index outside 0 to count-1 returns quietly and leaves every item as it was.
            if (callaza_a_iRecord < 0 || callaza_a_iRecord >= CALLAZA_p_RecordCount) return;
            DataRow l_dr = callaza_i_dtData.Rows[callaza_a_iRecord];
            CALLAZA_Item l_clsPrimaryKeyItem = callaza_i_clsForm.CALLAZA_p_PrimaryKeyItem;
            // Column names are gathered once per row push and shared by every item's column
            // lookup.
            System.Collections.Generic.List<string> l_lstColumns = CALLAZA_Form.CALLAZA_m_ColumnNames(callaza_i_dtData);
            foreach (CALLAZA_Item l_clsItem in callaza_i_clsForm.CALLAZA_m_AllItems())
            {
                // A failure on one item skips only that item, and the rest of the row is still
                // pushed.
                try
                {
                    string l_sColumn = callaza_i_clsForm.CALLAZA_m_GetItemColumn(l_clsItem, l_lstColumns);
                    // Items whose UID maps to no column of the result keep their current values.
                    if (l_sColumn == null) continue;
                    l_clsItem.CALLAZA_p_ValueConverted = CALLAZA_m_DbToString(l_dr[l_sColumn]);
                    // The loaded value is read back through the item rather than taken from the
                    // raw string. A check box therefore stores its own Y/N state, and later change
                    // checks compare like with like.
                    l_clsItem.CALLAZA_p_ValueLoaded = l_clsItem.CALLAZA_p_ValueConverted;
                    l_clsItem.CALLAZA_p_ValueChanged = false;
                }
                catch { }
            }
        }

        /// <summary>
        /// DateTime must be tested before IFormattable, because DateTime also implements it and
        /// would otherwise keep its time part. Numbers are formatted with the invariant culture, so
        /// a decimal 1234.5 always gives "1234.5".
        /// </summary>
        internal static string CALLAZA_m_DbToString(object callaza_a_oValue)
        {
            if (callaza_a_oValue == null || callaza_a_oValue == DBNull.Value) return "";
            if (callaza_a_oValue is DateTime) return ((DateTime)callaza_a_oValue).ToString("yyyyMMdd");
            if (callaza_a_oValue is IFormattable) return ((IFormattable)callaza_a_oValue).ToString(null, CultureInfo.InvariantCulture);
            string l_s = callaza_a_oValue.ToString();
            // A date string in yyyy-MM-dd form, with no time or a midnight time, keeps its first
            // ten characters with the dashes removed. Any other time of day leaves the string
            // unchanged.
            if (Regex.IsMatch(l_s, @"^\d{4}-\d{2}-\d{2}([ T]00:00:00(\.0+)?)?$")) return l_s.Substring(0, 10).Replace("-", "");
            return l_s;
        }

        #endregion
    }
}
