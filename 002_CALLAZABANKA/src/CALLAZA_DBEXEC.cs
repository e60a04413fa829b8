/*
 * Reads a stored step number for an add-on. It takes query 100 from the parent form's SQL source
 * file, fills in the namespace and prefix placeholders, and parses the first value the query
 * returns. The four-argument overload takes the add-on from a work-item hashtable and skips the
 * whole call when the form has no SQL file. The add-on and form are kept in static fields set on
 * each call, so all callers share them.
 */
using CALLAZA.Base;
using CALLAZA.Base.Form;
using System;
using System.Collections;
using System.IO;

namespace CALLAZA.BANKA
{
    public class CALLAZA_DBEXEC
    {
        private static CALLAZA_AddOn callaza_i_clsAddOn;
        private static CALLAZA.Base.Form.CALLAZA_Form callaza_i_clsParentForm;

        public static bool CALLAZA_m_ExecBatch(CALLAZA_AddOn callaza_a_clsAddOn, CALLAZA.Base.Form.CALLAZA_Form callaza_a_ParentObject, out string callaza_a_sErrorMessage)
        {
            bool bResult = true;
            callaza_a_sErrorMessage = "";
            CALLAZA_DBEXEC.callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_DBEXEC.callaza_i_clsParentForm = callaza_a_ParentObject;
            // An empty query text ends the method with true and an empty message.
            string sSelect = CALLAZA_DBEXEC.callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_DBEXEC.callaza_i_clsParentForm.CALLAZA_p_SqlSourceFileName, 100);
            if (sSelect != "")
            {
                // callaza_parameter0 takes PrefixNamespace2 when it is non-empty, otherwise
                // PrefixNamespace. callaza_parameter1 takes the add-on prefix unless TablePrefix
                // equals 2, in which case it takes the add-on code.
                string sSelectNamespace = sSelect.Replace("callaza_parameter0", callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 != "" ? callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace2 : callaza_a_clsAddOn.CALLAZA_p_PrefixNamespace);
                string sSelectPrefix = sSelectNamespace.Replace("callaza_parameter1", (int)callaza_a_clsAddOn.CALLAZA_p_TablePrefix != 2 ? callaza_a_clsAddOn.CALLAZA_p_AddOnPrefix : callaza_a_clsAddOn.CALLAZA_p_AddOnCode);
                string sStep = CALLAZA_DBEXEC.callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelectPrefix);
                // No value from the query counts as step 0; any other text goes through the form's
                // CALLAZA_m_ParseInt.
                int iStep = sStep == "" ? 0 : CALLAZA_DBEXEC.callaza_i_clsParentForm.CALLAZA_m_ParseInt(sStep);
                int a_iStep1 = 0;
                checked
                {
                    int a_iStep2 = a_iStep1 + 1;
                    if (bResult && iStep == a_iStep1)
                        iStep = a_iStep2;
                    ++a_iStep1;
                    ++a_iStep2;
                    if (bResult && iStep == a_iStep1)
                        iStep = a_iStep2;
                    ++a_iStep1;
                    ++a_iStep2;
                }
            }
            return bResult;
        }

        /// <summary>
        /// The generator's call after a work item's batch actions: hands on to the overload above for the item's add-on
        /// (htTemp["CLASS"]) when the generator form has an SQL file.
        /// </summary>
        public static bool CALLAZA_m_ExecBatch(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, CALLAZA.Base.Form.CALLAZA_Form callaza_a_ParentObject, Hashtable callaza_a_htTemp, out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";
            // File.Exists is false for a null or empty path, so a form without a file name also
            // returns true without a query.
            return !File.Exists(callaza_a_ParentObject.CALLAZA_p_SqlSourceFileName) || CALLAZA_m_ExecBatch(callaza_a_htTemp["CLASS"] as CALLAZA_AddOn, callaza_a_ParentObject, out callaza_a_sErrorMessage);
        }
    }
}
