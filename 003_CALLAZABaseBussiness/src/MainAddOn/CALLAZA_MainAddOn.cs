/*
 * Connects to the running SAP Business One client through the UI API with the connection string it
 * receives. It then takes the DI API company of that client session and passes both to the base
 * class's initialisation. After that, CALLAZA_m_CreateSegments loads the segment add-ons listed in
 * the add-on dataset's Segment table by reflection. Each segment class is built with this main
 * add-on as its only constructor argument and stored under its code. The upgrade and restart flags
 * are only stored here; other code sets and reads them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using SAP = SAPbouiCOM;
using Com = SAPbobsCOM;
using CALLAZA.Base.AddOn;

namespace CALLAZA.Base.MainAddOn
{
    /// <summary>
    /// Main add-on: connects to the client, hosts the segments.
    /// </summary>
    public class CALLAZA_MainAddOn : CALLAZA_AddOn
    {
        #region Fields

        private Dictionary<string, List<CALLAZA_Segment>> callaza_i_dicSegments = new Dictionary<string, List<CALLAZA_Segment>>();

        #endregion

        #region Constructor

        /// <summary>
        /// Connects to the running client with the connection string it passed to the program.
        /// </summary>
        public CALLAZA_MainAddOn(string callaza_a_sConnectionString)
        {
            try
            {
                SAP.SboGuiApi l_sboGuiApi = new SAP.SboGuiApi();
                l_sboGuiApi.Connect(callaza_a_sConnectionString);
                SAP.Application l_sboApplication = l_sboGuiApi.GetApplication(-1);
                // Taken from the UI application, so the DI company works with the same company the
                // client is logged into.
                Com.Company l_sboCompany = (Com.Company)l_sboApplication.Company.GetDICompany();
                // Runs only after the connection succeeds, because it needs both the application
                // and the company.
                CALLAZA_m_Initialize(l_sboApplication, l_sboCompany, this);
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
        }

        #endregion

        #region Properties

        public Dictionary<string, List<CALLAZA_Segment>> CALLAZA_p_Segments { get { return callaza_i_dicSegments; } }
        public bool CALLAZA_p_AllSegmentsUpgraded { get; set; }
        public bool CALLAZA_p_UpgradeNotCompleted { get; set; }
        public bool CALLAZA_p_RestartRequired { get; set; }
        public bool CALLAZA_p_Functionality88 { get { return CALLAZA_m_GetDef("functionality88", "Y") == "Y"; } }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the add-on of each segment listed in res/Def/AddOn.xml (Segment rows: code, assembly, class).
        /// </summary>
        public void CALLAZA_m_CreateSegments()
        {
            try
            {
                // Cleared first, so each call replaces all segments. Without the dataset or its
                // Segment table, the result is empty.
                callaza_i_dicSegments.Clear();
                if (CALLAZA_p_AddOnDataset == null || !CALLAZA_p_AddOnDataset.Tables.Contains("Segment")) return;
                foreach (DataRow l_dr in CALLAZA_p_AddOnDataset.Tables["Segment"].Rows)
                {
                    string l_sCode = l_dr["code"].ToString();
                    string l_sAssembly = l_dr["assembly"].ToString();
                    string l_sClass = l_dr["class"].ToString();
                    // GetType with throwOnError set to true throws for an unknown class instead of
                    // returning null.
                    Type l_type = Assembly.Load(l_sAssembly).GetType(l_sClass, true);
                    CALLAZA_AddOn l_clsAddOn;
                    try
                    {
                        // The segment class needs a public constructor with one parameter that
                        // accepts this main add-on.
                        l_clsAddOn = (CALLAZA_AddOn)Activator.CreateInstance(l_type, new object[] { this });
                    }
                    catch (TargetInvocationException exc)
                    {
                        // Reflection wraps constructor errors in TargetInvocationException. This
                        // line rethrows the constructor's own exception instead.
                        throw exc.InnerException;
                    }
                    // A repeated code replaces the earlier row's segment, and each list holds
                    // exactly one segment.
                    callaza_i_dicSegments[l_sCode] = new List<CALLAZA_Segment> { new CALLAZA_Segment(l_sCode, l_clsAddOn) };
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
        }

        #endregion
    }
}
