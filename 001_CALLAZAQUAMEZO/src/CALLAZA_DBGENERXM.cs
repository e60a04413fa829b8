/*
 * Fills a matrix with the modules of the segment add-on passed in the parent generator's parameter
 * table, sorted by code, each with a Y/N taken from an earlier choice or from the company's
 * permission check. The constructor must run first. It binds the parent form, its shared Hashtable
 * and the segment from the "CLASS" entry, and the load and the OK handler both read all three.
 * Pressing item "1" writes the rows back into that Hashtable and flags the parent. The close
 * handler clears the parent's activation flag whenever it runs.
 */
using System.Collections;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;

namespace CALLAZA.QUAMEZO
{
    /// <summary>
    /// Modal module chooser of the generator (mode M) for the segment of the parent's CALLAZA_p_ParamsDBGENERXM: one row a module
    /// of the segment's definition. OK puts "module;activeYN;defaultYN" rows into the item's MODULES and marks the choice selected;
    /// any other close marks it canceled.
    /// </summary>
    public class CALLAZA_DBGENERXM : CALLAZA_Form
    {
        #region Class Internal Fields

        private CALLAZA_DBGENERX callaza_i_clsParentForm;
        /// <summary>
        /// Held through the parent's CALLAZA_p_ParamsDBGENERXM. The MODULES entry written on OK is
        /// what CALLAZA_m_GetActive reads back when the form is opened again with the same table.
        /// </summary>
        private Hashtable callaza_i_htParams;
        private CALLAZA_AddOn callaza_i_clsAddSegm;
        /// <summary>
        /// Set only by the OK handler, so the close handler can tell an OK close from any other
        /// close.
        /// </summary>
        private bool callaza_i_bSelected = false;

        #endregion

        #region Class Public Methods

        public CALLAZA_DBGENERXM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsParentForm = (CALLAZA_DBGENERX)callaza_a_ParentObject;
            callaza_i_htParams = callaza_i_clsParentForm.CALLAZA_p_ParamsDBGENERXM;
            // A missing "CLASS" key gives null here, and the load then fails when it reads
            // CALLAZA_p_Moduls.
            callaza_i_clsAddSegm = (CALLAZA_AddOn)callaza_i_htParams["CLASS"];
        }

        #endregion

        #region Class Protected Methods

        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_Matrix l_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MMOD"];
            ArrayList l_alModuls = new ArrayList(callaza_i_clsAddSegm.CALLAZA_p_Moduls.Keys);
            // Sorting the keys gives rows in code order: keys B, A, C become rows A, B, C. The OK
            // handler reads the codes back from the rows, so the order affects only the display.
            l_alModuls.Sort();
            CALLAZA_p_Items["CALLAZA_ESN"].CALLAZA_p_ValueConverted = callaza_i_clsAddSegm.CALLAZA_p_AddOnName;
            foreach (string l_sModul in l_alModuls)
            {
                // The module value is ;-separated. Its second field is the display name and its
                // third the default flag read on OK. With fewer than two fields, the code itself
                // is shown as the name.
                string[] l_asModul = callaza_i_clsAddSegm.CALLAZA_p_Moduls[l_sModul].ToString().Split(';');
                l_clsMatrix.CALLAZA_p_SboMatrix.AddRow(1, -1);
                // AddRow appends at the end, so RowCount is the 1-based index of the new row; the
                // third module goes into row 3.
                int l_iRow = l_clsMatrix.CALLAZA_p_SboMatrix.RowCount;
                l_clsMatrix.CALLAZA_m_SetCellValue("CALLAZA_CMOD", l_iRow, l_sModul);
                l_clsMatrix.CALLAZA_m_SetCellValue("CALLAZA_CNAM", l_iRow, l_asModul.Length > 1 ? l_asModul[1] : l_sModul);
                l_clsMatrix.CALLAZA_m_SetCellValue("CALLAZA_CACT", l_iRow, CALLAZA_m_GetActive(l_sModul));
            }
            CALLAZA_m_ModeOk();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // The base handler runs first and sets BubbleEvent. Only item "1" goes on to collect
            // the rows.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            if (pVal.ItemUID != "1")
                return;
            ArrayList l_alModules = new ArrayList();
            CALLAZA_Matrix l_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MMOD"];
            for (int l_iRow = 1; l_iRow <= l_clsMatrix.CALLAZA_p_SboMatrix.RowCount; l_iRow++)
            {
                string l_sModul = l_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_CMOD", l_iRow);
                string[] l_asModul = callaza_i_clsAddSegm.CALLAZA_p_Moduls[l_sModul].ToString().Split(';');
                // Each row yields "code;active;default". Module FI with row value Y and stored
                // value "FI;Finance;Y" gives "FI;Y;Y". A stored value without a third field gives
                // default N.
                l_alModules.Add(l_sModul + ";" + l_clsMatrix.CALLAZA_m_GetCellValue("CALLAZA_CACT", l_iRow) + ";" + (l_asModul.Length > 2 ? l_asModul[2] : "N"));
            }
            // Replaces any earlier list, so each OK stores the whole set of rows.
            callaza_i_htParams["MODULES"] = l_alModules;
            // Must be set before Close, because the close handler decides between selected and
            // canceled from this flag.
            callaza_i_bSelected = true;
            callaza_i_clsParentForm.CALLAZA_p_SelectedDBGENERXM = true;
            CALLAZA_p_SboForm.Close();
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (!callaza_i_bSelected)
                callaza_i_clsParentForm.CALLAZA_p_CanceledDBGENERXM = true;
            callaza_i_clsParentForm.CALLAZA_p_ActivatedDBGENERXM = false;
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Class Private Methods

        /// <summary>
        /// Y/N: the choice made before in this generator, else whether the module is activated for the company.
        /// </summary>
        private string CALLAZA_m_GetActive(string callaza_a_sModul)
        {
            // An earlier list wins: the first entry whose code field matches returns its second
            // field. A module kept in MODULES therefore keeps its last choice even if the company
            // permission has changed.
            if (callaza_i_htParams["MODULES"] != null)
                foreach (string l_sModule in (ArrayList)callaza_i_htParams["MODULES"])
                    if (l_sModule.Split(';')[0] == callaza_a_sModul)
                        return l_sModule.Split(';')[1];
            return callaza_i_clsAddSegm.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul(callaza_a_sModul, true, false) ? "Y" : "N";
        }

        #endregion
    }
}
