using CALLAZA.Base.Form;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Watcher of the client's own forms for the bank segment (created when the segment is activated; no layout).
    /// </summary>
    public class CALLAZA_SAPFORM : CALLAZA_Form
    {
        public CALLAZA_SAPFORM(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
        }
    }
}
