using System;
using CALLAZA.Base.Form;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Progress of the bulk internal reconciliations (CALLAZA_Bussiness.CALLAZA_m_BulkInternalReconciliations): document
    /// number (CALLAZA_EDN) and "n/m" (CALLAZA_EPB). The flags tell a watcher of the client's reconciliation forms
    /// (120060803 selection, 120060805 reconciliation) which step of the current item it is in.
    /// </summary>
    public class CALLAZA_FDBGND : CALLAZA_Form
    {
        #region Fields

        private CALLAZA_AddOn callaza_i_clsAddOn;

        #endregion

        #region Constructors

        public CALLAZA_FDBGND(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = (CALLAZA_AddOn)callaza_a_clsAddOn;
        }

        #endregion

        #region Properties

        public bool CALLAZA_p_F120060803Activated { get; set; }
        public bool CALLAZA_p_F120060803Selected { get; set; }
        public bool CALLAZA_p_F120060805Activated { get; set; }
        public bool CALLAZA_p_F120060805Selected { get; set; }

        #endregion

        #region Class Protected Methods

        /// <summary>
        /// The business object that opened the form waits for it (CALLAZA_p_FDBGND).
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_Bussiness l_clsBussiness = CALLAZA_p_ParentObject as CALLAZA_Bussiness;
            if (l_clsBussiness != null)
                l_clsBussiness.CALLAZA_p_FDBGND = this;
            base.CALLAZA_m_FormLoadEvent();
        }

        #endregion
    }
}
