using System;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// Bank segment: created by the main add-on from its definition (res/Def/AddOn.xml).
    /// </summary>
    public class CALLAZA_AddOn : CALLAZA.Base.AddOn.CALLAZA_AddOn
    {
        #region Constructors

        public CALLAZA_AddOn(CALLAZA.Base.MainAddOn.CALLAZA_MainAddOn callaza_a_clsMainAddOn)
            : base(callaza_a_clsMainAddOn)
        {
        }

        protected override CALLAZA.Base.Bussiness.CALLAZA_Bussiness CALLAZA_m_CreateBussiness()
        {
            return new CALLAZA_Bussiness(this);
        }

        #endregion

        #region Properties

        public new CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return (CALLAZA_Bussiness)base.CALLAZA_p_Bussiness; }
        }

        #endregion

        #region Menu

        /// <summary>
        /// The suppliers' bank-account lists have no form of their own: the menu entry starts the load.
        /// </summary>
        protected override void CALLAZA_m_MenuItemClick(string callaza_a_sItem)
        {
            if (callaza_a_sItem == "CALLAZA_m_LoadBankAccounts")
                CALLAZA_p_Bussiness.CALLAZA_m_LoadBankAccounts();
            else
                base.CALLAZA_m_MenuItemClick(callaza_a_sItem);
        }

        #endregion
    }
}
