/*
 * Wraps a SAP matrix and reads or writes single cells as strings. The cell handling is chosen by
 * the column's type first, then by the cell's runtime type. Check boxes read and write Y/N, combos
 * use their value, and edits use their text. Writing to a combo adds a missing value through
 * CALLAZA_Item.CALLAZA_m_SelectCombo. The wrapper also holds per-column wrappers for mandatory
 * messages, and CALLAZA_m_Clear empties the matrix itself.
 */
using System;
using SAP = SAPbouiCOM;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Matrix wrapper: cell values as strings (check box Y/N, combo its value, edit its value).
    /// </summary>
    public class CALLAZA_Matrix
    {
        #region Fields

        private SAP.Matrix callaza_i_sboMatrix;
        private string callaza_i_sUID;
        /// <summary>
        /// Column wrappers are created on demand by UID and are separate from the SAP columns, so
        /// they carry only the messages set on them.
        /// </summary>
        private CALLAZA_MatrixColumns callaza_i_clsColumns = new CALLAZA_MatrixColumns();

        #endregion

        internal CALLAZA_Matrix(SAP.Matrix callaza_a_sboMatrix, string callaza_a_sUID)
        {
            callaza_i_sboMatrix = callaza_a_sboMatrix;
            callaza_i_sUID = callaza_a_sUID;
        }

        #region Properties

        public string CALLAZA_p_UID { get { return callaza_i_sUID; } }
        public SAP.Matrix CALLAZA_p_SboMatrix { get { return callaza_i_sboMatrix; } }
        public CALLAZA_MatrixColumns CALLAZA_p_ColumnsMtx { get { return callaza_i_clsColumns; } }

        #endregion

        #region Methods

        public string CALLAZA_m_GetCellValue(string callaza_a_sColumnUID, int callaza_a_iRow)
        {
            SAP.Column l_sboColumn = callaza_i_sboMatrix.Columns.Item(callaza_a_sColumnUID);
            object l_oCell = l_sboColumn.Cells.Item(callaza_a_iRow).Specific;
            // Column-type matches are tried first. When the column type matches none of them, the
            // runtime type of the cell decides, and an unknown cell kind gives "".
            if (l_sboColumn.Type == SAP.BoFormItemTypes.it_CHECK_BOX && l_oCell is SAP.CheckBox) return ((SAP.CheckBox)l_oCell).Checked ? "Y" : "N";
            if (l_sboColumn.Type == SAP.BoFormItemTypes.it_COMBO_BOX && l_oCell is SAP.ComboBox) return ((SAP.ComboBox)l_oCell).Value ?? "";
            if (l_oCell is SAP.EditText) return ((SAP.EditText)l_oCell).Value ?? "";
            if (l_oCell is SAP.ComboBox) return ((SAP.ComboBox)l_oCell).Value ?? "";
            if (l_oCell is SAP.CheckBox) return ((SAP.CheckBox)l_oCell).Checked ? "Y" : "N";
            // Static cells are read by their caption. The write side has no static case, so writes
            // leave such cells untouched.
            if (l_oCell is SAP.StaticText) return ((SAP.StaticText)l_oCell).Caption ?? "";
            return "";
        }

        public void CALLAZA_m_SetCellValue(string callaza_a_sColumnUID, int callaza_a_iRow, string callaza_a_sValue)
        {
            SAP.Column l_sboColumn = callaza_i_sboMatrix.Columns.Item(callaza_a_sColumnUID);
            object l_oCell = l_sboColumn.Cells.Item(callaza_a_iRow).Specific;
            // A check box is checked only for "Y"; any other value, including "N" or "", unchecks
            // it. The row number is passed to Cells.Item unchanged.
            if (l_sboColumn.Type == SAP.BoFormItemTypes.it_CHECK_BOX && l_oCell is SAP.CheckBox) ((SAP.CheckBox)l_oCell).Checked = callaza_a_sValue == "Y";
            else if (l_sboColumn.Type == SAP.BoFormItemTypes.it_COMBO_BOX && l_oCell is SAP.ComboBox) CALLAZA_Item.CALLAZA_m_SelectCombo((SAP.ComboBox)l_oCell, callaza_a_sValue);
            else if (l_oCell is SAP.EditText) ((SAP.EditText)l_oCell).Value = callaza_a_sValue;
            else if (l_oCell is SAP.ComboBox) CALLAZA_Item.CALLAZA_m_SelectCombo((SAP.ComboBox)l_oCell, callaza_a_sValue);
            else if (l_oCell is SAP.CheckBox) ((SAP.CheckBox)l_oCell).Checked = callaza_a_sValue == "Y";
        }

        public void CALLAZA_m_Clear()
        {
            callaza_i_sboMatrix.Clear();
        }

        #endregion
    }
}
