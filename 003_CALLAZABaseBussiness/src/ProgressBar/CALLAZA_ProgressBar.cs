/*
 * Shows progress as text in an edit item of a form and remembers the item's text from the moment
 * of construction. The caller sets the maximum and current values, then calls CALLAZA_m_Refresh to
 * write them. CALLAZA_m_Restore resets both counters to zero and writes the remembered text back.
 * The item is looked up by UID on every access, so it must exist on the form whenever the object
 * is constructed, refreshed or restored.
 */
using System;
using SAP = SAPbouiCOM;

namespace CALLAZA.Base.ProgressBar
{
    /// <summary>
    /// Progress shown in a form item (an edit text): Refresh writes "current / max (percent %)", Restore puts back the
    /// item's text from before.
    /// </summary>
    public class CALLAZA_ProgressBar
    {
        #region Fields

        private SAP.Form callaza_i_sboForm;
        private string callaza_i_sItemUID;
        private string callaza_i_sOriginalValue;
        private int callaza_i_iMaxValue;
        private int callaza_i_iCurrentValue;

        #endregion

        #region Constructors

        public CALLAZA_ProgressBar(SAP.Form callaza_a_sboForm, string callaza_a_sItemUID)
        {
            callaza_i_sboForm = callaza_a_sboForm;
            callaza_i_sItemUID = callaza_a_sItemUID;
            callaza_i_sOriginalValue = CALLAZA_p_EditText.Value;
        }

        #endregion

        #region Properties

        public int CALLAZA_p_ProgressMaxValue { get { return callaza_i_iMaxValue; } set { callaza_i_iMaxValue = value; } }
        public int CALLAZA_p_ProgressCurrentValue { get { return callaza_i_iCurrentValue; } set { callaza_i_iCurrentValue = value; } }
        private SAP.EditText CALLAZA_p_EditText { get { return (SAP.EditText)callaza_i_sboForm.Items.Item(callaza_i_sItemUID).Specific; } }

        #endregion

        #region Methods

        public void CALLAZA_m_Refresh()
        {
            // The current value is clamped into 0 to max. With current 150 and max 120, the shown
            // value is 120 and the text is "120 / 120 (100 %)".
            int l_iCurrent = Math.Max(0, Math.Min(callaza_i_iCurrentValue, callaza_i_iMaxValue));
            // Integer division truncates, so 1 of 3 shows 33 %. A max of zero or less gives 0 %,
            // and the clamp above also shows the current value as 0.
            int l_iPercent = callaza_i_iMaxValue > 0 ? l_iCurrent * 100 / callaza_i_iMaxValue : 0;
            CALLAZA_p_EditText.Value = l_iCurrent.ToString() + " / " + callaza_i_iMaxValue.ToString() + " (" + l_iPercent.ToString() + " %)";
        }

        public void CALLAZA_m_Restore()
        {
            // Both counters are reset so the next use starts from zero.
            callaza_i_iMaxValue = 0;
            callaza_i_iCurrentValue = 0;
            CALLAZA_p_EditText.Value = callaza_i_sOriginalValue;
        }

        #endregion
    }
}
