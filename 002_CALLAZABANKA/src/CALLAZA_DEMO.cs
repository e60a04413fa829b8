/*
 * Enforces a record-count limit per form while demo checking is on. The five-argument CheckDemo
 * picks query 1 to 6 from the add-on's CALLAZA_DEMO SQL source file by the parent's full type
 * name, and for CALLAZA_SAPFORM also by module code. It then runs that query and compares its cnt
 * column with its lim column, while the shorter overloads only fill in defaults and pass on. The
 * last parent form and the last limit message are static and shared by all calls.
 */
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using Microsoft.VisualBasic;
using System;

namespace CALLAZA.BANKA
{
    public class CALLAZA_DEMO
    {
        private const string callaza_i_sFormName = "CALLAZA_DEMO";
        /// <summary>
        /// Holds the message of the last failed check. Each failure rebuilds it from scratch, and a
        /// passing check leaves it unchanged.
        /// </summary>
        private static string callaza_i_sErrMsg = "";
        /// <summary>
        /// On by default. Setting CALLAZA_p_UseDemo to false makes every check return true without
        /// querying.
        /// </summary>
        private static bool callaza_i_bUseDemo = true;
        /// <summary>
        /// Set from the parent of the latest check that ran with demo checking on and a non-null
        /// parent; the SQL path and company come from its add-on.
        /// </summary>
        private static CALLAZA.Base.Form.CALLAZA_Form callaza_i_clsParentForm = (CALLAZA.Base.Form.CALLAZA_Form)null;

        public static bool CALLAZA_p_UseDemo
        {
            get
            {
                return CALLAZA_DEMO.callaza_i_bUseDemo;
            }
            set
            {
                CALLAZA_DEMO.callaza_i_bUseDemo = value;
            }
        }

        /// <summary>
        /// The overloads default callaza_a_bAdd to true and the module code to "".
        /// </summary>
        public static bool CALLAZA_m_CheckDemo(object callaza_a_ParentObject, CALLAZA_Bussiness callaza_a_clsBussiness)
        {
            // The message is computed but dropped; only the bool reaches the caller.
            string callazaASErrorMessage = "";
            return CALLAZA_DEMO.CALLAZA_m_CheckDemo(callaza_a_ParentObject, callaza_a_clsBussiness, out callazaASErrorMessage);
        }

        public static bool CALLAZA_m_CheckDemo(object callaza_a_ParentObject, CALLAZA_Bussiness callaza_a_clsBussiness, out string callaza_a_sErrorMessage)
        {
            callaza_a_sErrorMessage = "";
            return CALLAZA_DEMO.CALLAZA_m_CheckDemo(callaza_a_ParentObject, callaza_a_clsBussiness, out callaza_a_sErrorMessage, true);
        }

        public static bool CALLAZA_m_CheckDemo(object callaza_a_ParentObject, CALLAZA_Bussiness callaza_a_clsBussiness, out string callaza_a_sErrorMessage, bool callaza_a_bAdd)
        {
            callaza_a_sErrorMessage = "";
            return CALLAZA_DEMO.CALLAZA_m_CheckDemo(callaza_a_ParentObject, callaza_a_clsBussiness, out callaza_a_sErrorMessage, callaza_a_bAdd, "");
        }

        /// <summary>
        /// Returns false once the record count reaches the limit. A parent that is not a
        /// CALLAZA_Form throws, wrapped as a "CheckDemo :: " exception. A null parent passes.
        /// </summary>
        public static bool CALLAZA_m_CheckDemo(object callaza_a_ParentObject, CALLAZA_Bussiness callaza_a_clsBussiness, out string callaza_a_sErrorMessage, bool callaza_a_bAdd, string callaza_a_sModulCode)
        {
            bool flag = true;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callazaDataSupply = (CALLAZA_DataSupply)null;
            try
            {
                if (CALLAZA_DEMO.callaza_i_bUseDemo && callaza_a_ParentObject != null)
                {
                    string sSql = "";
                    CALLAZA_DEMO.callaza_i_clsParentForm = (CALLAZA.Base.Form.CALLAZA_Form)callaza_a_ParentObject;
                    // Matching uses the exact full type name, so any type not listed, including a
                    // subclass of a listed form, gets no query and passes.
                    switch (callaza_a_ParentObject.GetType().FullName)
                    {
                        case "CALLAZA.BANKA.CALLAZA_FDPLN":
                        case "CALLAZA.BANKA.CALLAZA_FDPZP":
                        case "CALLAZA.BANKA.CALLAZA_FZPPLN":
                        case "CALLAZA.BANKA.CALLAZA_FDPPL":
                            // The four forms in this group share query 1. The file path is a plain
                            // concatenation of directory, "CALLAZA_DEMO" and extension, so the
                            // directory path must end in a separator.
                            sSql = callaza_a_clsBussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_DEMO" + CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
                            break;
                        case "CALLAZA.BANKA.CALLAZA_SAPFORM":
                            // Module codes must match exactly. Any other code, including "", means
                            // no query, so the check passes. ZAP uses the same query as
                            // CALLAZA_FDZAP.
                            switch (callaza_a_sModulCode)
                            {
                                case "POKL":
                                    sSql = callaza_a_clsBussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_DEMO" + CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 2);
                                    break;
                                case "ZAP":
                                    sSql = callaza_a_clsBussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_DEMO" + CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 3);
                                    break;
                                case "IMPD":
                                    sSql = callaza_a_clsBussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_DEMO" + CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 4);
                                    break;
                            }
                            break;
                        case "CALLAZA.BANKA.CALLAZA_FDZAP":
                            sSql = callaza_a_clsBussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_DEMO" + CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 3);
                            break;
                        case "CALLAZA.BANKA.CALLAZA_FDPREC":
                            sSql = callaza_a_clsBussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_DEMO" + CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 5);
                            break;
                        case "CALLAZA.BANKA.CALLAZA_FDFAKT":
                            sSql = callaza_a_clsBussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_DEMO" + CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 6);
                            break;
                    }
                    // An empty query, from an unlisted type, an unmatched module code or an empty
                    // result from CALLAZA_m_GetSelectFromXml, leaves flag true.
                    if (sSql != "")
                    {
                        // The query runs on the SBO company of the parent's add-on; a result with
                        // no rows passes the check.
                        callazaDataSupply = new CALLAZA_DataSupply(CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_SboCompany, sSql);
                        if (callazaDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            // cnt and lim are parsed with int.Parse, so an empty or non-numeric
                            // value throws and surfaces as a CheckDemo :: exception.
                            int num1 = int.Parse(callazaDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["cnt"].CALLAZA_p_Value);
                            int num2 = int.Parse(callazaDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["lim"].CALLAZA_p_Value);
                            // With callaza_a_bAdd false, the count is lowered by one before
                            // comparing. Example: cnt 10 and lim 10 fail when adding (10 >= 10)
                            // but pass otherwise (9 >= 10 is false).
                            if (!callaza_a_bAdd)
                                --num1;
                            if (num1 >= num2)
                            {
                                flag = false;
                                // The message is the text for key CALLAZA_m_CheckDemo_00, followed
                                // by the text whose key is the query's msg column, with %par1%
                                // replaced by the limit, so lim 10 shows as 10.
                                CALLAZA_DEMO.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_DEMO", "CALLAZA_m_CheckDemo_00");
                                string callazaValue = callazaDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["msg"].CALLAZA_p_Value;
                                CALLAZA_DEMO.callaza_i_sErrMsg += CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_DEMO.callaza_i_clsParentForm.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_DEMO", callazaValue);
                                CALLAZA_DEMO.callaza_i_sErrMsg = CALLAZA_DEMO.callaza_i_sErrMsg.Replace("%par1%", num2.ToString());
                                callaza_a_sErrorMessage = CALLAZA_DEMO.callaza_i_sErrMsg;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception that carries only the inner message after the
                // CheckDemo :: prefix, including for a failed cast of the parent.
                throw new Exception("CheckDemo :: " + ex.Message);
            }
            finally
            {
                // The data supply is disposed on the pass, fail and exception paths.
                if (callazaDataSupply != null)
                    callazaDataSupply.Dispose();
            }
            return flag;
        }
    }
}
