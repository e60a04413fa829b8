using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CALLAZA.Base.AddOn;

namespace CALLAZA.QUAMEZO
{
    /// <summary>
    /// The program's main add-on: starts the segments, checks the versions in the company, opens the generator or the menus.
    /// </summary>
    public class CALLAZA_MainAddOn : CALLAZA.Base.MainAddOn.CALLAZA_MainAddOn
    {
        public CALLAZA_MainAddOn(string callaza_a_sConnectionString) : base(callaza_a_sConnectionString)
        {
        }

        #region Properties

        /// <summary>
        /// Code list ("A" segments, "M" modules) of the CALLAZA_SAPMENUX opened next from the menu.
        /// </summary>
        public string CALLAZA_p_KodCiselnikaNext { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Start: segments, version tables; generator (mode U) when a structure or version is missing or differs,
        /// else the menus, CALLAZA_SAPFORM and the events of the main add-on and of each active segment.
        /// </summary>
        public void CALLAZA_m_Start()
        {
            try
            {
                CALLAZA_m_CreateSegments();
                bool l_bUpgrade = !CALLAZA_m_CheckVersions(this, CALLAZA_p_TableVERXX, true);
                foreach (var l_kvpSegment in CALLAZA_p_Segments)
                    l_bUpgrade = !CALLAZA_m_CheckVersions(l_kvpSegment.Value[0].CALLAZA_p_Class, CALLAZA_p_TableSEGMXX, false) || l_bUpgrade;

                List<CALLAZA_AddOn> l_lstAddOns = new List<CALLAZA_AddOn>();
                l_lstAddOns.Add(this);
                foreach (var l_kvpSegment in CALLAZA_p_Segments)
                {
                    CALLAZA_AddOn l_clsSegment = l_kvpSegment.Value[0].CALLAZA_p_Class;
                    l_clsSegment.CALLAZA_p_AddOnActive = !l_bUpgrade && l_clsSegment.CALLAZA_p_AddOnWasActive;
                    if (l_clsSegment.CALLAZA_p_AddOnActive) l_lstAddOns.Add(l_clsSegment);
                }

                foreach (CALLAZA_AddOn l_clsAddOn in l_lstAddOns)
                {
                    l_clsAddOn.CALLAZA_m_RefreshMenu();
                    if (!l_bUpgrade && l_clsAddOn.GetType().Assembly.GetType(l_clsAddOn.CALLAZA_p_ProjectNamespace + "CALLAZA_SAPFORM") != null)
                        l_clsAddOn.CALLAZA_m_CreateForm("CALLAZA_SAPFORM", l_clsAddOn);
                    l_clsAddOn.CALLAZA_m_RegistryEvents(l_clsAddOn.CALLAZA_p_RegisteredAppEvent, l_clsAddOn.CALLAZA_p_RegisteredMenuEvent, l_clsAddOn.CALLAZA_p_RegisteredItemEvent, l_clsAddOn.CALLAZA_p_RegisteredFormDataEvent, l_clsAddOn.CALLAZA_p_RegisteredRightClickEvent);
                }

                if (l_bUpgrade)
                    CALLAZA_m_CreateForm("CALLAZA_DBGENERX", this);
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
        }

        /// <summary>
        /// Reads the add-on's newest version row and compares it with the definition files as CALLAZA_DBGENERX writes it
        /// (main row: ad db sp ob cl tdb; segment row: also up and akt); sets the test flags, returns CALLAZA_p_AddOnAllOK.
        /// </summary>
        private bool CALLAZA_m_CheckVersions(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sTable, bool callaza_a_bMain)
        {
            Hashtable l_htVersions = new Hashtable();
            bool l_bExists = CALLAZA_p_Bussiness.CALLAZA_m_CheckVersionTable88(callaza_a_sTable, callaza_a_clsAddOn.CALLAZA_p_AddOnCode, callaza_a_bMain, ref l_htVersions, false);

            callaza_a_clsAddOn.CALLAZA_p_AddonVersionChanged = !l_bExists || Convert.ToString(l_htVersions["ad"]) != callaza_a_clsAddOn.CALLAZA_p_AddOnVersion;
            callaza_a_clsAddOn.CALLAZA_p_CompanyTestOK = CALLAZA_m_SameVersion(l_bExists, l_htVersions["db"], CALLAZA_m_FileVersion(callaza_a_clsAddOn.CALLAZA_p_CompanyDataset, "Company"));
            callaza_a_clsAddOn.CALLAZA_p_CompanySPTestOK = CALLAZA_m_SameVersion(l_bExists, l_htVersions["sp"], CALLAZA_m_FileVersion(callaza_a_clsAddOn.CALLAZA_p_SPDataset, "SP"));
            callaza_a_clsAddOn.CALLAZA_p_CompanyOBTestOK = CALLAZA_m_SameVersion(l_bExists, l_htVersions["ob"], CALLAZA_m_FileVersion(callaza_a_clsAddOn.CALLAZA_p_OBDataset, "OB"));
            callaza_a_clsAddOn.CALLAZA_p_CompanyCLTestOK = CALLAZA_m_SameVersion(l_bExists, l_htVersions["cl"], callaza_a_clsAddOn.CALLAZA_p_CompanyCLVersionReq);
            // the main row keeps no permission version (DBGENERX writes U_CALLAZA_VUP for segments only)
            callaza_a_clsAddOn.CALLAZA_p_CompanyUPTestOK = callaza_a_bMain || CALLAZA_m_SameVersion(l_bExists, l_htVersions["up"], CALLAZA_m_FileVersion(callaza_a_clsAddOn.CALLAZA_p_UPDataset, "Permissions"));
            callaza_a_clsAddOn.CALLAZA_p_CompanyTDBTestOK = CALLAZA_m_SameVersion(l_bExists, l_htVersions["tdb"], CALLAZA_p_CompanyTDBFileVersion);
            callaza_a_clsAddOn.CALLAZA_p_CLCTestOK = Convert.ToString(l_htVersions["clc"]) == "" || Convert.ToString(l_htVersions["clc"]) == CALLAZA_p_CLCReq;
            callaza_a_clsAddOn.CALLAZA_p_AddOnWasActive = callaza_a_bMain || Convert.ToString(l_htVersions["akt"]) == "Y";
            callaza_a_clsAddOn.CALLAZA_p_AddOnAllOK = !callaza_a_clsAddOn.CALLAZA_p_AddonVersionChanged && callaza_a_clsAddOn.CALLAZA_p_CompanyTestOK && callaza_a_clsAddOn.CALLAZA_p_CompanySPTestOK
                && callaza_a_clsAddOn.CALLAZA_p_CompanyOBTestOK && callaza_a_clsAddOn.CALLAZA_p_CompanyCLTestOK && callaza_a_clsAddOn.CALLAZA_p_CompanyUPTestOK && callaza_a_clsAddOn.CALLAZA_p_CompanyTDBTestOK;
            return callaza_a_clsAddOn.CALLAZA_p_AddOnAllOK;
        }

        /// <summary>
        /// A part without a definition file (version "") needs nothing; else the stored version must equal the file's.
        /// </summary>
        private static bool CALLAZA_m_SameVersion(bool callaza_a_bExists, object callaza_a_oStored, string callaza_a_sFile)
        {
            return callaza_a_sFile == "" || callaza_a_bExists && Convert.ToString(callaza_a_oStored) == callaza_a_sFile;
        }

        private static string CALLAZA_m_FileVersion(DataSet callaza_a_ds, string callaza_a_sTable)
        {
            return callaza_a_ds == null ? "" : callaza_a_ds.Tables[callaza_a_sTable].Rows[0]["version"].ToString();
        }

        /// <summary>
        /// Menu entries of the main add-on: segments/modules (CALLAZA_SAPMENUX with code A/M), upgrade (CALLAZA_DBGENERX), forms.
        /// </summary>
        protected override void CALLAZA_m_MenuItemClick(string callaza_a_sItem)
        {
            switch (callaza_a_sItem)
            {
                case "CALLAZA_SAPMENUX_A":
                case "CALLAZA_SAPMENUX_M":
                    CALLAZA_p_KodCiselnikaNext = callaza_a_sItem.Substring(callaza_a_sItem.Length - 1);
                    CALLAZA_m_CreateForm("CALLAZA_SAPMENUX", this);
                    break;
                case "UpgradeN":
                    CALLAZA_m_CreateForm("CALLAZA_DBGENERX", this);
                    break;
                default:
                    base.CALLAZA_m_MenuItemClick(callaza_a_sItem);
                    break;
            }
        }

        #endregion
    }
}
