using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;

namespace CALLAZA.QUAMEZO
{
    /// <summary>
    /// Menu form of the generator: opens CALLAZA_DBGENERX with the code the main add-on set before the menu opened this form
    /// (A segments, M modules). It has no client form of its own and leaves the add-on's forms when loaded.
    /// </summary>
    public class CALLAZA_SAPMENUX : CALLAZA_Form
    {
        private string callaza_i_sKodCiselnika = "";

        public CALLAZA_SAPMENUX(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sKodCiselnika = ((CALLAZA_MainAddOn)callaza_a_clsAddOn.CALLAZA_p_MainAddOn).CALLAZA_p_KodCiselnikaNext;
        }

        public string CALLAZA_p_KodCiselnika
        {
            get { return callaza_i_sKodCiselnika; }
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            base.CALLAZA_m_FormLoadEvent();
            CALLAZA_p_AddOn.CALLAZA_p_FormsCollection.Remove(CALLAZA_p_FormUID);
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_DBGENERX", this);
        }
    }
}
