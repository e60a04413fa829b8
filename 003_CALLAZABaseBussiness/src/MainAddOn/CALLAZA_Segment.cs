using CALLAZA.Base.AddOn;

namespace CALLAZA.Base.MainAddOn
{
    /// <summary>
    /// Segment hosted by the main add-on: its definition and its add-on object.
    /// </summary>
    public class CALLAZA_Segment
    {
        #region Fields

        private string callaza_i_sCode;
        private CALLAZA_AddOn callaza_i_clsAddOn;

        #endregion

        public CALLAZA_Segment(string callaza_a_sCode, CALLAZA_AddOn callaza_a_clsAddOn)
        {
            callaza_i_sCode = callaza_a_sCode;
            callaza_i_clsAddOn = callaza_a_clsAddOn;
        }

        #region Properties

        public string CALLAZA_p_Code { get { return callaza_i_sCode; } }
        public CALLAZA_AddOn CALLAZA_p_Class { get { return callaza_i_clsAddOn; } }

        #endregion
    }
}
