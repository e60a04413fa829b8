/*
 * Applies valid values and default values to existing user fields listed in an XML file, one UDF
 * row at a time, through the data API's UserFieldsMD object. CALLAZA_m_StartUdfProcessing reads
 * the schema and data named in the work-item hashtable and looks up each field's ID with
 * CALLAZA_DBGenerSQL. For each field it updates the field, raises callaza_Inserting and writes an
 * aligned status line to the shared log. The run stops at the first failing field, or when
 * CALLAZA_p_Storno is set. Set the status texts and width through the write-only properties before
 * the run, or the status texts stay empty.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using Com = SAPbobsCOM;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.UpgradeLog;
using CALLAZA_DBGenerSQL = CALLAZA.Base.DBGenerSql.CALLAZA_DBGenerSQL;

namespace CALLAZA.Base.UdfProcessor
{
    /// <summary>
    /// Valid values of existing user fields for a localisation: ComboUdf_&lt;CLC&gt;.xml (CL_UDFXML, schema CL_UDFXSD), one row a field:
    /// &lt;UDF TableID="OCRD" AliasID="WELRILIO_X" ValidValues="A:First|B:Second" Default="A"/&gt; (TableID "@NAME" for a user table).
    /// </summary>
    public class CALLAZA_UdfProcessor
    {
        #region Class Internal Fields

        private CALLAZA_Bussiness callaza_i_clsBussiness;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        private Com.Company callaza_i_sboCompany;
        private StreamWriter callaza_i_swLog;
        /// <summary>
        /// Separator placed between object name and status. CALLAZA_m_AlignMessage splits the
        /// message on this exact text, so the two must stay equal.
        /// </summary>
        private string callaza_i_sDistance = "\t..... ";
        /// <summary>
        /// Volatile so that a write from another thread is seen by the loop. It is checked only
        /// before each field, so a field already in progress still finishes.
        /// </summary>
        private volatile bool callaza_i_bStorno = false;
        private int callaza_i_iProcessMessageWidth = 50;
        private string callaza_i_sGenOK = "";
        private string callaza_i_sGenChyba = "";
        private string callaza_i_sGenStorno = "";

        #endregion

        #region Class Public Methods

        public event callaza_InsertingEventHandler callaza_Inserting;

        /// <summary>
        /// The ref parameter is read only once, so reassigning the caller's variable later does not
        /// change the writer used here; a null writer means no log.
        /// </summary>
        public CALLAZA_UdfProcessor(CALLAZA_Bussiness callaza_a_clsBussiness, ref StreamWriter callaza_a_swLog)
        {
            callaza_i_clsBussiness = callaza_a_clsBussiness;
            callaza_i_clsAddOn = callaza_a_clsBussiness.CALLAZA_p_AddOn;
            callaza_i_sboCompany = callaza_a_clsBussiness.CALLAZA_p_SboCompany;
            callaza_i_swLog = callaza_a_swLog;
        }

        /// <summary>
        /// Returns true only when every row was updated. callaza_a_iIncrementCount is the caller's
        /// running counter: it rises by one for each processed row, including a failing one, and is
        /// reported against callaza_a_iMaxCounter.
        /// </summary>
        public bool CALLAZA_m_StartUdfProcessing(Hashtable callaza_a_htTemp, int callaza_a_iMaxCounter, ref int callaza_a_iIncrementCount)
        {
            CALLAZA_UpgradeLog.CALLAZA_m_StartLog(callaza_i_swLog, callaza_i_clsAddOn, callaza_a_htTemp, "UDF VALID VALUES");
            DataSet l_ds = new DataSet();
            // The schema is read first so the XML loads into its typed tables. A missing CL_UDFXSD
            // or CL_UDFXML key, or a file without a UDF table, throws out of this method, because
            // this part is outside the try.
            l_ds.ReadXmlSchema(callaza_a_htTemp["CL_UDFXSD"].ToString());
            l_ds.ReadXml(callaza_a_htTemp["CL_UDFXML"].ToString());
            foreach (DataRow l_dr in l_ds.Tables["UDF"].Rows)
            {
                if (callaza_i_bStorno)
                {
                    CALLAZA_UpgradeLog.CALLAZA_m_WriteLog(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_sGenStorno);
                    return false;
                }
                string l_sTableID = CALLAZA_DBGenerSQL.CALLAZA_m_Attr(l_dr, "TableID");
                // Object name used for progress and log: TableID OCRD with AliasID X gives
                // "OCRD.U_X".
                string l_sObject = l_sTableID + ".U_" + CALLAZA_DBGenerSQL.CALLAZA_m_Attr(l_dr, "AliasID");
                string l_sError = "";
                Com.UserFieldsMD l_sboField = null;
                try
                {
                    // A fresh UserFieldsMD is fetched for each row and released in finally, even
                    // when GetByKey or Update throws.
                    l_sboField = (Com.UserFieldsMD)callaza_i_sboCompany.GetBusinessObject(Com.BoObjectTypes.oUserFields);
                    int l_iFieldID = CALLAZA_DBGenerSQL.CALLAZA_m_GetFieldID(callaza_i_clsBussiness, l_sTableID, CALLAZA_DBGenerSQL.CALLAZA_m_Attr(l_dr, "AliasID"));
                    // A negative ID means the field was not found. The localised message then has
                    // %par1% replaced by the object name.
                    if (l_iFieldID < 0 || !l_sboField.GetByKey(l_sTableID, l_iFieldID))
                        l_sError = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness("CALLAZA_UdfProcessor", "CALLAZA_m_StartUdfProcessing_01").Replace("%par1%", l_sObject);
                    else
                    {
                        // Entries are split on '|' with empty ones dropped, so
                        // "A:First||B:Second|" gives two entries. CALLAZA_m_SetValidValues reads
                        // their format.
                        CALLAZA_DBGenerSQL.CALLAZA_m_SetValidValues(l_sboField.ValidValues, CALLAZA_DBGenerSQL.CALLAZA_m_Attr(l_dr, "ValidValues").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
                        // An empty Default attribute leaves the field's current default unchanged.
                        if (CALLAZA_DBGenerSQL.CALLAZA_m_Attr(l_dr, "Default") != "")
                            l_sboField.DefaultValue = CALLAZA_DBGenerSQL.CALLAZA_m_Attr(l_dr, "Default");
                        // A non-zero Update return is a failure, and its text comes from the
                        // company's last error.
                        if (l_sboField.Update() != 0)
                            l_sError = CALLAZA_DBGenerSQL.CALLAZA_m_LastError(callaza_i_sboCompany);
                    }
                }
                catch (Exception ex)
                {
                    l_sError = ex.Message;
                }
                finally
                {
                    CALLAZA_DBGenerSQL.CALLAZA_m_Release(l_sboField);
                }
                callaza_a_iIncrementCount++;
                string l_sStatus = l_sError == "" ? callaza_i_sGenOK : callaza_i_sGenChyba;
                if (callaza_Inserting != null)
                    callaza_Inserting(this, new CALLAZA_InsertingEventArgs(callaza_a_iMaxCounter, callaza_a_iIncrementCount, l_sObject, l_sStatus));
                CALLAZA_UpgradeLog.CALLAZA_m_AlignMessage(callaza_i_swLog, callaza_i_clsAddOn, callaza_i_iProcessMessageWidth, l_sObject + callaza_i_sDistance + l_sStatus, callaza_i_sDistance);
                if (l_sError != "")
                {
                    CALLAZA_UpgradeLog.CALLAZA_m_ErrorWriteLog(callaza_i_swLog, callaza_i_clsAddOn, l_sError);
                    // The error text is logged under the status line and the run stops, so later
                    // rows are not touched.
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Class Public Properties

        public bool CALLAZA_p_Storno { set { callaza_i_bStorno = value; } }
        public int CALLAZA_p_ProcessMessageWidth { set { callaza_i_iProcessMessageWidth = value; } }
        public string CALLAZA_p_GenOK { set { callaza_i_sGenOK = value; } }
        public string CALLAZA_p_GenChyba { set { callaza_i_sGenChyba = value; } }
        public string CALLAZA_p_GenStorno { set { callaza_i_sGenStorno = value; } }

        #endregion
    }
}
