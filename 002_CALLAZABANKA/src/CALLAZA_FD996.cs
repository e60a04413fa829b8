/*
 * Builds a dialog of three sort rows, each pairing a column taken from the parent's first matrix
 * with a direction, and hands those rows back to the parent. On load, the column choice list is
 * filled from the parent form, and the user data sources seed each row. The OK button "1" passes
 * the matrix and both data sources to the parent's sort method and then closes the form. The save
 * button is shown only when the parent is CALLAZA_FDPLN. The parent must be a CALLAZA_Form,
 * because the load step casts it to one.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base.Form;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Moduly: CALLAZA_FD996 – triedenie matice rodiča (CALLAZA_FDPLN, CALLAZA_FDPPL): stĺpec a smer (1 vzostupne, 2 zostupne) v riadkoch,
    /// uloženie triedenia (len CALLAZA_FDPLN)
    /// </summary>
    public class CALLAZA_FD996 : CALLAZA_Form
    {
        /// <summary>
        /// Cast to CALLAZA_Form when the form loads, and tested against the two parent types when a
        /// button is pressed.
        /// </summary>
        private object callaza_i_oParent;
        private Matrix callaza_i_sboMatrix;
        /// <summary>
        /// The column and direction sources act as a row buffer: their current values are written
        /// into a matrix row by SetLineData.
        /// </summary>
        private UserDataSource callaza_i_udsCol;
        private UserDataSource callaza_i_udsSort;

        public CALLAZA_FD996(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_oParent = callaza_a_ParentObject;
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                callaza_i_sboMatrix = (Matrix)CALLAZA_p_SboForm.Items.Item("CALLAZA_M996").Specific;
                callaza_i_udsCol = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_996Col");
                callaza_i_udsSort = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_996Sort");
                // Stĺpce matice rodiča viazané na dáta; položka 0 = bez triedenia
                ValidValues l_sboVV = callaza_i_sboMatrix.Columns.Item(1).ValidValues;
                // "-" with an empty caption is the no-sort entry, and every row starts with it.
                l_sboVV.Add("-", "");
                SAPbouiCOM.Form l_sboParent = ((CALLAZA_Form)callaza_i_oParent).CALLAZA_p_SboForm;
                for (int i = 0; i < l_sboParent.Items.Count; i++)
                {
                    // Only the first matrix item found is read, because the break below ends the
                    // loop after it.
                    if (l_sboParent.Items.Item(i).Type != BoFormItemTypes.it_MATRIX) continue;
                    foreach (Column l_sboColumn in ((Matrix)l_sboParent.Items.Item(i).Specific).Columns)
                    {
                        // Skips the "#" row-number column and any column that is hidden, has zero
                        // width or is not data-bound.
                        if (l_sboColumn.Visible && l_sboColumn.Width > 0 && l_sboColumn.DataBind.DataBound && l_sboColumn.TitleObject.Caption != "#")
                            l_sboVV.Add(l_sboColumn.UniqueID, l_sboColumn.TitleObject.Caption);
                    }
                    break;
                }
                // Appends three rows at the end.
                callaza_i_sboMatrix.AddRow(3, -1);
                for (int i = 1; i <= 3; i++)
                {
                    callaza_i_udsCol.ValueEx = "-";
                    callaza_i_udsSort.ValueEx = "1";
                    // Each pass copies "-" and direction "1" into row i, so rows 1 to 3 start as
                    // no sort, ascending.
                    callaza_i_sboMatrix.SetLineData(i);
                }
                CALLAZA_p_Items["CALLAZA_BSave"].CALLAZA_p_SboItem.Visible = callaza_i_oParent is CALLAZA_FDPLN;
                CALLAZA_m_ModeOk();
            }
            catch (Exception e)
            {
                // The base load still runs after an error.
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "1":
                        // Any other parent type skips sorting, but the form still closes.
                        if (callaza_i_oParent is CALLAZA_FDPLN) ((CALLAZA_FDPLN)callaza_i_oParent).CALLAZA_m_SortTable996(callaza_i_sboMatrix, callaza_i_udsCol, callaza_i_udsSort);
                        else if (callaza_i_oParent is CALLAZA_FDPPL) ((CALLAZA_FDPPL)callaza_i_oParent).CALLAZA_m_SortTable996(callaza_i_sboMatrix, callaza_i_udsCol, callaza_i_udsSort);
                        CALLAZA_p_SboForm.Close();
                        break;
                    case "CALLAZA_BSave":
                        ((CALLAZA_FDPLN)callaza_i_oParent).CALLAZA_m_SaveSortingBefore(CALLAZA_p_FormUID, callaza_i_sboMatrix, callaza_i_udsCol, callaza_i_udsSort);
                        break;
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
    }
}
