/*
 * Builds SQL from stored template strings by replacing callaza_parameter placeholders, then runs
 * it through the shared helpers CALLAZA_m_GetDataTable, CALLAZA_m_GetFirstValueFromRecord and
 * CALLAZA_m_ExecSQLCommand. It covers add-on settings, licence columns, version tables, saved
 * browse sortings and the recreating of SQL Server objects. Placeholder values come from
 * CALLAZA_p_AddOn (table names, add-on codes, versions, message language) and from caller
 * arguments, and several free-text arguments have their single quotes doubled before they go into
 * a literal. Most methods rethrow any exception, while the sorting write methods and
 * m_ReCreateDBObject turn it into an out error message and a false result. m_CheckBeforeActions
 * ties the last region together: it recreates a procedure through m_ReCreateDBObject, which first
 * asks CALLAZA_m_VerifyDBObject whether an old one must be dropped, and then runs it.
 */
using System;
using System.Collections;
using Data = System.Data;
using SAP = SAPbouiCOM;
using Com = SAPbobsCOM;

namespace CALLAZA.Base.Bussiness
{
    public partial class CALLAZA_Bussiness
    {
        #region Methods

        #region Public

        /// <summary>
        /// Two-step read: the template, with its placeholder set to CALLAZA_p_TableNASX, is run for
        /// a single value, and that value is itself the SQL whose rows are returned. So the stored
        /// query must yield SQL text, not data. An empty template leaves the fresh empty table as
        /// the result.
        /// </summary>
        public Data.DataTable CALLAZA_m_GetNastaveniaMain()
        {
            Data.DataTable dtTemp = new Data.DataTable();
            try
            {
                string sSql = callaza_i_sSelectNastaveniaMain.Replace("callaza_parameter", CALLAZA_p_AddOn.CALLAZA_p_TableNASX);
                if (sSql != "")
                {
                    sSql = CALLAZA_m_GetFirstValueFromRecord(sSql);
                    dtTemp = CALLAZA_m_GetDataTable(sSql);
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion

            return dtTemp;
        }
        /// <summary>
        /// Returns the cell in column callaza_a_sCode of the first settings row, or "" when there
        /// are no rows or no such column; the column test keeps an unknown code from throwing. Each
        /// call runs CALLAZA_m_GetNastaveniaDF again, so reading several codes repeats both of its
        /// queries every time.
        /// </summary>
        public string CALLAZA_m_GetNastaveniaDF(string callaza_a_sCode)
        {
            string sRetVal = "";
            try
            {
                Data.DataTable dtTemp = CALLAZA_m_GetNastaveniaDF();
                if (dtTemp.Rows.Count > 0)
                    if (dtTemp.Columns.Contains(callaza_a_sCode))
                        sRetVal = dtTemp.Rows[0][callaza_a_sCode].ToString();
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion

            return sRetVal;
        }
        /// <summary>
        /// Same two-step pattern as CALLAZA_m_GetNastaveniaMain: the template's first value is the
        /// SQL that is then run for rows. Here the template has no placeholder to fill.
        /// </summary>
        public Data.DataTable CALLAZA_m_GetNastaveniaDF()
        {
            Data.DataTable dtTemp = new Data.DataTable();
            try
            {
                string sSql = callaza_i_sSelectNastaveniaDF;
                if (sSql != "")
                {
                    sSql = CALLAZA_m_GetFirstValueFromRecord(sSql);
                    dtTemp = CALLAZA_m_GetDataTable(sSql);
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return dtTemp;
        }
        /// <summary>
        /// Fills table CALLAZA_p_TableNAS and the given column into the template; the first value
        /// is parsed as an integer and anything above zero counts as present, so a first value of 0
        /// gives false.
        /// </summary>
        public bool CALLAZA_m_ExistLic(string callaza_a_sColumn)
        {
            bool bRetVal = false;
            try
            {
                string sSelect = callaza_i_sSelectExistLic.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_TableNAS);
                sSelect = sSelect.Replace("callaza_parameter2", callaza_a_sColumn);
                bRetVal = CALLAZA_m_ParseInt(CALLAZA_m_GetFirstValueFromRecord(sSelect)) > 0;
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return bRetVal;
        }
        /// <summary>
        /// Writes the licence text into the given column of CALLAZA_p_TableNAS; nothing is
        /// returned, and a failing command surfaces as an exception.
        /// </summary>
        public void CALLAZA_m_UpdateLic(string callaza_a_sLicence, string callaza_a_sColumn)
        {
            try
            {
                string sSql = callaza_i_sSelectUpdateLic.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_TableNAS);
                sSql = sSql.Replace("callaza_parameter2", callaza_a_sColumn);
                // A null licence becomes "" and each ' is doubled so the text stays inside its SQL
                // literal, e.g. ab'c becomes ab''c.
                sSql = sSql.Replace("callaza_parameter3", (callaza_a_sLicence ?? "").Replace("'", "''"));
                CALLAZA_m_ExecSQLCommand(sSql);
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            } 
            #endregion
        }
        /// <summary>
        /// Returns the whole file as text. The decrypting path is taken only when the caller asks
        /// for it and CALLAZA_p_Sec is also set; otherwise the file is read as plain text even if
        /// callaza_a_bCrypted is true. callaza_a_sMode matters only on the decrypting path.
        /// </summary>
        public string CALLAZA_m_GetTextFileContent(string callaza_a_sFilePath, bool callaza_a_bCrypted, string callaza_a_sMode)
        {
            string sRetVal = "";
            try
            {
                if (callaza_a_bCrypted && CALLAZA_p_AddOn.CALLAZA_p_Sec)
                {
                    // The stream is opened read-only and handed to CALLAZA_m_DecryptDataG, which
                    // produces the text; the using block disposes it again after the explicit
                    // Close.
                    using (System.IO.FileStream msInputSquareE = new System.IO.FileStream(callaza_a_sFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        sRetVal = CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG(callaza_a_sMode, msInputSquareE);
                        msInputSquareE.Close();
                        msInputSquareE.Dispose();
                    }
                }
                else
                {
                    // The true argument lets StreamReader pick the encoding from a byte order
                    // mark; files without one are read as UTF-8.
                    System.IO.StreamReader srTempM = new System.IO.StreamReader(callaza_a_sFilePath, true);
                    sRetVal = srTempM.ReadToEnd();
                    srTempM.Close();
                    srTempM.Dispose();
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return sRetVal;
        }
        /// <summary>
        /// Fills callaza_a_htInfo from a version table in up to three queries: existence of the
        /// table, a probe for optional columns, then the row for callaza_a_sCode. Returns true only
        /// when that last query yields at least one row.
        /// </summary>
        public bool CALLAZA_m_CheckVersionTable88(string callaza_a_sVersionTable, string callaza_a_sCode, bool callaza_a_bMain, ref Hashtable callaza_a_htInfo, bool callaza_a_bFromSegment)
        {
            bool bRetVal = false;
            try
            {
                // All ten keys are reset to "" up front, so after a false result, or when the up
                // or tdb column is absent, a caller still finds every key with an empty string.
                callaza_a_htInfo.Clear();
                callaza_a_htInfo.Add("pk", "");
                callaza_a_htInfo.Add("ad", "");
                callaza_a_htInfo.Add("db", "");
                callaza_a_htInfo.Add("sp", "");
                callaza_a_htInfo.Add("ob", "");
                callaza_a_htInfo.Add("cl", "");
                callaza_a_htInfo.Add("clc", "");
                callaza_a_htInfo.Add("akt", "");
                callaza_a_htInfo.Add("up", "");
                callaza_a_htInfo.Add("tdb", "");

                // The first query must return exactly one row whose pocet column reads "1"; any
                // other outcome skips all later queries and returns false.
                string sSql = callaza_i_sSelect88_1.Replace("callaza_parameter1", callaza_a_sVersionTable);
                Data.DataTable dtTemp = CALLAZA_m_GetDataTable(sSql);
                if (dtTemp.Rows.Count == 1 && dtTemp.Rows[0]["pocet"].ToString() == "1")
                {
                    //Set true if +license column exist
                    sSql = callaza_i_sSelect88_4.Replace("callaza_parameter1", callaza_a_sVersionTable);
                    // The probe reports in pocetVUP and pocetTDB whether optional columns exist;
                    // its single row decides which template lines are kept.
                    dtTemp = CALLAZA_m_GetDataTable(sSql);
                    // callaza_a_bMain picks template 2 or 3. In both, placeholders 3 and 4 become
                    // "" to keep their line or "--" to turn it into an SQL line comment, so the
                    // optional part is dropped when the probe did not report that column with a
                    // value of "1".
                    if (callaza_a_bMain)
                        sSql = callaza_i_sSelect88_2.Replace("callaza_parameter1", callaza_a_sVersionTable);
                    else
                        sSql = callaza_i_sSelect88_3.Replace("callaza_parameter1", callaza_a_sVersionTable);
                    //Row get add if exist +license
                    if (dtTemp.Rows.Count == 1 && dtTemp.Rows[0]["pocetVUP"].ToString() == "1") { sSql = sSql.Replace("callaza_parameter3", ""); }
                    else { sSql = sSql.Replace("callaza_parameter3", "--"); }

                    //Row get add if exists +su
                    if (dtTemp.Rows.Count == 1 && dtTemp.Rows[0]["pocetTDB"].ToString() == "1") { sSql = sSql.Replace("callaza_parameter4", ""); }
                    else { sSql = sSql.Replace("callaza_parameter4", "--"); }

                    // Company and add-on version strings from CALLAZA_p_AddOn are inserted as
                    // plain text.
                    sSql = sSql.Replace("callaza_parameter5", CALLAZA_p_AddOn.CALLAZA_p_CompanyTDBFileVersion);
                    sSql = sSql.Replace("callaza_parameter61", CALLAZA_p_AddOn.CALLAZA_p_AddOnVersion);
                    // callaza_a_bFromSegment switches between two alternative lines: true comments
                    // out the parameter62 line and keeps the parameter63 line, false does the
                    // reverse.
                    if (callaza_a_bFromSegment)
                    {
                        sSql = sSql.Replace("callaza_parameter62", "--");
                        sSql = sSql.Replace("callaza_parameter63", "");
                    }
                    else
                    {
                        sSql = sSql.Replace("callaza_parameter62", "");
                        sSql = sSql.Replace("callaza_parameter63", "--");
                    }
                    sSql = sSql.Replace("callaza_parameter2", callaza_a_sCode);

                    // Only the first row of the final query is used; with no rows the keys keep
                    // their "" values and false is returned.
                    dtTemp = CALLAZA_m_GetDataTable(sSql);
                    if (dtTemp.Rows.Count > 0)
                    {
                        // The raw cell objects are stored, so a NULL in the database arrives as
                        // DBNull.Value rather than "".
                        callaza_a_htInfo["pk"] = dtTemp.Rows[0]["pk"];
                        callaza_a_htInfo["ad"] = dtTemp.Rows[0]["ad"];
                        callaza_a_htInfo["db"] = dtTemp.Rows[0]["db"];
                        callaza_a_htInfo["sp"] = dtTemp.Rows[0]["sp"];
                        callaza_a_htInfo["ob"] = dtTemp.Rows[0]["ob"];
                        callaza_a_htInfo["cl"] = dtTemp.Rows[0]["cl"];
                        callaza_a_htInfo["clc"] = dtTemp.Rows[0]["clc"];
                        callaza_a_htInfo["akt"] = dtTemp.Rows[0]["akt"];
                        // up and tdb appear only when their lines were kept, so they are copied
                        // only if the result actually has those columns.
                        if (dtTemp.Columns.Contains("up"))
                            callaza_a_htInfo["up"] = dtTemp.Rows[0]["up"];
                        if (dtTemp.Columns.Contains("tdb"))
                            callaza_a_htInfo["tdb"] = dtTemp.Rows[0]["tdb"];

                        bRetVal = true;
                    }
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            } 
            #endregion

            return bRetVal;
        }
        /// <summary>
        /// Overload for the non-segment path: it passes false, which keeps the parameter62 line and
        /// comments out the parameter63 line.
        /// </summary>
        public bool CALLAZA_m_CheckVersionTable88(string callaza_a_sVersionTable, string callaza_a_sCode, bool callaza_a_bMain, ref Hashtable callaza_a_htInfo)
        {
            bool bRetVal = false;
            try
            {
                bRetVal = CALLAZA_m_CheckVersionTable88(callaza_a_sVersionTable, callaza_a_sCode, callaza_a_bMain, ref callaza_a_htInfo, false);
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            } 
            #endregion

            return bRetVal;
        }
        /// <summary>
        /// Same existence-then-read check as CALLAZA_m_CheckVersionTable88 for the other table
        /// layout: eight keys instead of ten, no probe for optional columns, and one template
        /// filled only with table and code.
        /// </summary>
        public bool CALLAZA_m_CheckVersionTable2007(string callaza_a_sVersionTable, string callaza_a_sCode, ref Hashtable callaza_a_htInfo)
        {
            bool bRetVal = false;
            try
            {
                callaza_a_htInfo.Clear();
                callaza_a_htInfo.Add("pk", "");
                callaza_a_htInfo.Add("ad", "");
                callaza_a_htInfo.Add("db", "");
                callaza_a_htInfo.Add("sp", "");
                callaza_a_htInfo.Add("ob", "");
                callaza_a_htInfo.Add("cl", "");
                callaza_a_htInfo.Add("clc", "");
                callaza_a_htInfo.Add("akt", "");

                string sSql = callaza_i_sSelect2007_1.Replace("callaza_parameter1", callaza_a_sVersionTable);
                Data.DataTable dtTemp = CALLAZA_m_GetDataTable(sSql);
                // Returns false without a second query unless the existence query yields exactly
                // one row with pocet equal to "1".
                if (dtTemp.Rows.Count == 1 && dtTemp.Rows[0]["pocet"].ToString() == "1")
                {
                    sSql = callaza_i_sSelect2007_2.Replace("callaza_parameter1", callaza_a_sVersionTable);
                    sSql = sSql.Replace("callaza_parameter2", callaza_a_sCode);

                    dtTemp = CALLAZA_m_GetDataTable(sSql);
                    if (dtTemp.Rows.Count > 0)
                    {
                        callaza_a_htInfo["pk"] = dtTemp.Rows[0]["pk"];
                        callaza_a_htInfo["ad"] = dtTemp.Rows[0]["ad"];
                        callaza_a_htInfo["db"] = dtTemp.Rows[0]["db"];
                        callaza_a_htInfo["sp"] = dtTemp.Rows[0]["sp"];
                        callaza_a_htInfo["ob"] = dtTemp.Rows[0]["ob"];
                        callaza_a_htInfo["cl"] = dtTemp.Rows[0]["cl"];
                        callaza_a_htInfo["clc"] = dtTemp.Rows[0]["clc"];
                        callaza_a_htInfo["akt"] = dtTemp.Rows[0]["akt"];

                        bRetVal = true;
                    }
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion

            return bRetVal;
        }
        /// <summary>
        /// Runs template 2007_3 for the given table and code and returns whatever rows it yields,
        /// unchanged.
        /// </summary>
        public Data.DataTable CALLAZA_m_MoveVersionTable2007(string callaza_a_sVersionTable, string callaza_a_sCode)
        {
            Data.DataTable dtTemp = null;
            try
            {
                string sSql = callaza_i_sSelect2007_3.Replace("callaza_parameter1", callaza_a_sVersionTable);
                sSql = sSql.Replace("callaza_parameter2", callaza_a_sCode);
                dtTemp = CALLAZA_m_GetDataTable(sSql);
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return dtTemp;
        }
        /// <summary>
        /// Executes the history template with CALLAZA_p_TableNAS as parameter0 and this add-on's
        /// code as parameter1; nothing is returned, and failures surface as exceptions.
        /// </summary>
        public void CALLAZA_m_BackupOldLicence()
        {
            try
            {
                string sSql = callaza_i_sSelectHistoriaLic.Replace("callaza_parameter0", CALLAZA_p_AddOn.CALLAZA_p_TableNAS);
                sSql = sSql.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                CALLAZA_m_ExecSQLCommand(sSql);
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
        }
        /// <summary>
        /// Returns null, not an empty table, when column CALLAZA_LIC is not found in
        /// CALLAZA_p_TableNAS, so callers must test for null before reading rows.
        /// </summary>
        public Data.DataTable CALLAZA_m_GetHistLicences()
        {
            Data.DataTable dtTemp = null;
            try
            {
                if (CALLAZA_m_ExistLic("CALLAZA_LIC"))
                {
                    string sSql = callaza_i_sSelectHistLic.Replace("callaza_parameter0", CALLAZA_p_AddOn.CALLAZA_p_TableNAS);
                    sSql = sSql.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                    dtTemp = CALLAZA_m_GetDataTable(sSql);
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return dtTemp;
        }
        /// <summary>
        /// Fills the segment code into the template and returns the rows as they come.
        /// </summary>
        public Data.DataTable CALLAZA_m_GetVCLS(string callaza_a_sSGCode)
        {
            Data.DataTable dtTemp;
            try
            {
                string sSql = callaza_i_sSelectVCLS.Replace("callaza_parameter1", callaza_a_sSGCode);
                dtTemp = CALLAZA_m_GetDataTable(sSql);
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return dtTemp;
        }
        /// <summary>
        /// Writes the version for one table of a segment; all three values are inserted verbatim
        /// into the command.
        /// </summary>
        public void CALLAZA_m_UpdateVCLS(string callaza_a_sSGCode, string callaza_a_sTable, string callaza_a_sVersion)
        {
            try
            {
                string sSql = callaza_i_sSelectUpdateVCLS.Replace("callaza_parameter1", callaza_a_sSGCode);
                sSql = sSql.Replace("callaza_parameter2", callaza_a_sTable);
                sSql = sSql.Replace("callaza_parameter3", callaza_a_sVersion);
                CALLAZA_m_ExecSQLCommand(sSql);
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
        }
        /// <summary>
        /// Masks password input for an SAP form item: callaza_a_sValue carries the real text
        /// between key presses, while CALLAZA_p_ValueConverted on the item holds the asterisks that
        /// are shown. At most 30 characters are kept.
        /// </summary>
        public void CALLAZA_m_CitajHeslo(int callaza_a_iCharPressed, SAP.BoModifiersEnum callaza_a_sboModifiers, CALLAZA.Base.Form.CALLAZA_Item callaza_a_clsItem, ref string callaza_a_sValue)
        {
            string sPass = callaza_a_sValue;
            int iMaxLenght = 30;
            char cPassChar = Convert.ToChar("*");
            // Convert.ToChar runs before any check and throws OverflowException for codes outside
            // the char range, such as negative values.
            char cKeyChar = Convert.ToChar(callaza_a_iCharPressed);


            // Code 8, or 36 with no modifier keys, clears both the real value and the mask at once
            // instead of removing a single character.
            if (callaza_a_iCharPressed == 8 || (callaza_a_iCharPressed == 36 && callaza_a_sboModifiers == 0))
            {
                //Backspace or Delete
                sPass = "";
                callaza_a_clsItem.CALLAZA_p_ValueConverted = "";
            }
            else if (callaza_a_iCharPressed >= 32 && sPass.Length < iMaxLenght)
            {
                //Correct characters
                sPass = sPass + cKeyChar.ToString();
                // Codes of 32 and above append to both strings while the value is under 30
                // characters; e.g. value "ab" and code 99 give "abc" and one more asterisk.
                callaza_a_clsItem.CALLAZA_p_ValueConverted = callaza_a_clsItem.CALLAZA_p_ValueConverted + "*";
            }
            else
            {
                //Show characters if paste
                callaza_a_clsItem.CALLAZA_p_ValueConverted = "".PadLeft(sPass.Length, cPassChar);
            }

            // Any other code, or a printable one at the 30-character limit, leaves the value
            // unchanged and rebuilds the mask as one asterisk per stored character; the caller
            // receives the real value back through the ref parameter.
            callaza_a_sValue = sPass;
        }
        /// <summary>
        /// Maps a name to a stored select template; any name other than SelectVVItem or
        /// SelectVVColumn yields "".
        /// </summary>
        public string CALLAZA_m_GetSelect(string callaza_a_sSelect)
        {
            string sRetVal = "";
            switch (callaza_a_sSelect)
            {
                case "SelectVVItem":
                    sRetVal = callaza_i_sSelectVVItem;
                    break;
                case "SelectVVColumn":
                    sRetVal = callaza_i_sSelectVVColumn;
                    break;
            }
            return sRetVal;
        }

        /// <summary>
        /// Disposes the given table when it is not null and ignores any exception raised while
        /// doing so.
        /// </summary>
        public void CALLAZA_m_ReleaseDataTable(Data.DataTable callaza_a_dtTemp)
        {
            try
            {
                if (callaza_a_dtTemp != null)
                {
                    callaza_a_dtTemp.Dispose();
                    callaza_a_dtTemp = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// True only when the branch query's first value is exactly "Y"; "y", "N" or an empty
        /// result all give false.
        /// </summary>
        public bool CALLAZA_m_EnableBranches()
        {
            bool bRetVal = false;
            try
            {
                bRetVal = CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectExistBranches) == "Y";
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return bRetVal;
        }
        #endregion

        #region Browse Sorting
        /// <summary>
        /// Builds, but does not run, the browse query of saved sortings for a form. Every sorting
        /// query in this region fills the same four placeholders: the main add-on code, this
        /// add-on's code, the logged-in user's signature and the form ID. The label for defining a
        /// new sorting depends on CALLAZA_p_MessagesLng (SK, CZ, anything else gives English), and
        /// it goes into the SQL and back through a_sNewSorting.
        /// </summary>
        public string m_SortTableGetVV(string a_sFormID, ref string a_sNewSorting)
        {
            string functionReturnValue = "";
            // Cleared first so the caller sees "" if an exception is thrown before a label is
            // chosen.
            a_sNewSorting = "";
            try
            {
                string sSql = callaza_i_sSortTableVV;
                sSql = sSql.Replace("callaza_parameter(AdnCode)", CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(SgmCode)", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(UserSign)", ((Com.ICompany)CALLAZA_p_SboCompany).UserSignature.ToString());
                sSql = sSql.Replace("callaza_parameter(FormID)", a_sFormID);
                switch (CALLAZA_p_AddOn.CALLAZA_p_MessagesLng)
                {
                    case "SK":
                        a_sNewSorting = "Definovanie nových";
                        break;
                    case "CZ":
                        a_sNewSorting = "Nové definování";
                        break;
                    default:
                        a_sNewSorting = "Define New";
                        break;
                }
                sSql = sSql.Replace("callaza_parameter(NewSorting)", a_sNewSorting);
                functionReturnValue = sSql;
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return functionReturnValue;
        }
        /// <summary>
        /// Asks whether a sorting with the same column list already exists; the query is expected
        /// to return "code|name" or nothing. With no match it returns 0 and both outputs stay "".
        /// With a match it shows a two-button message and returns the pressed button number, and
        /// only button 1 fills a_sCodeX and a_sSortNameX.
        /// </summary>
        public int m_SortTableTestColsC(string a_sFormID, string a_sSortColsC, ref string a_sCodeX, ref string a_sSortNameX)
        {
            int functionReturnValue = 0;
            a_sCodeX = "";
            a_sSortNameX = "";
            try
            {
                string sSql = callaza_i_sSortTableExistColsC;
                sSql = sSql.Replace("callaza_parameter(AdnCode)", CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(SgmCode)", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(UserSign)", ((Com.ICompany)CALLAZA_p_SboCompany).UserSignature.ToString());
                sSql = sSql.Replace("callaza_parameter(FormID)", a_sFormID);
                sSql = sSql.Replace("callaza_parameter(SortColsC)", (a_sSortColsC ?? "").Replace("'", "''"));
                string sGet = CALLAZA_m_GetFirstValueFromRecord(sSql);
                if (sGet != "")
                {
                    // A value without '|' makes index [1] throw, and the exception propagates to
                    // the caller.
                    string sCodeX = sGet.Split('|')[0];
                    string sSortNameX = sGet.Split('|')[1];
                    // The message text carries two button captions after its last two % signs,
                    // split off below.
                    string lsT = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sBaseFormName, "m_SortTableTestColsC_01");
                    lsT = lsT.Replace("%par1%", "\r\n" + sSortNameX + "\r\n");
                    // Trace for template "Exists:%par1%%Yes%No": after %par1% is replaced, ls5 is
                    // "No", the text is cut to "Exists:\r\nname\r\n%Yes", ls3 becomes "Yes", and
                    // lsT is left as "Exists:\r\nname\r\n". A # in a caption becomes &.
                    string ls5 = lsT.Substring(lsT.LastIndexOf("%") + 1).Replace("#", "&");
                    lsT = lsT.Substring(0, lsT.LastIndexOf("%"));
                    string ls3 = lsT.Substring(lsT.LastIndexOf("%") + 1).Replace("#", "&");
                    lsT = lsT.Substring(0, lsT.LastIndexOf("%"));
                    // MessageBox gets default button 1, first caption ls3 and second caption ls5;
                    // it returns the number of the button the user pressed.
                    functionReturnValue = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lsT, 1, ls3, ls5, "");
                    if (functionReturnValue == 1)
                    {
                        a_sCodeX = sCodeX;
                        a_sSortNameX = sSortNameX;
                    }
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return functionReturnValue;
        }
        /// <summary>
        /// Checks whether a sorting name exists and judges the answer by a_sMode: "sort" needs it
        /// to exist, "rename" needs it to be free, and "add" always succeeds but renames the new
        /// sorting when the name is taken. Any other mode returns false with no message.
        /// a_sSortNameX starts as the requested name; a_sSortColsCX receives the stored column list
        /// when a row is found.
        /// </summary>
        public bool m_SortTableTestName(string a_sFormID, string a_sSortName, string a_sMode, ref string a_sSortNameX, ref string a_sSortColsCX)
        {
            bool functionReturnValue = false;
            a_sSortNameX = a_sSortName;
            a_sSortColsCX = "";
            try
            {
                string sSql = callaza_i_sSortTableExistName;
                sSql = sSql.Replace("callaza_parameter(AdnCode)", CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(SgmCode)", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(UserSign)", ((Com.ICompany)CALLAZA_p_SboCompany).UserSignature.ToString());
                sSql = sSql.Replace("callaza_parameter(FormID)", a_sFormID);
                sSql = sSql.Replace("callaza_parameter(SortName)", (a_sSortName ?? "").Replace("'", "''"));
                string sGet = CALLAZA_m_GetFirstValueFromRecord(sSql);
                if (sGet != "")
                {
                    // The found value is split as code|columns; a value without '|' throws on
                    // index [1].
                    string sCodeX = sGet.Split('|')[0];
                    a_sSortColsCX = sGet.Split('|')[1];
                }
                switch (a_sMode)
                {
                    // A missing name shows message _02 with the name appended and returns false.
                    case "sort":
                        if (sGet != "")
                            functionReturnValue = true;
                        else
                        {
                            string lsT = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sBaseFormName, "m_SortTableTestName_02");
                            lsT = lsT + "\r\n" + a_sSortName;
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lsT, 1, "", "", "");
                        }
                        break;
                    // A name that is already taken shows message _01 and returns false.
                    case "rename":
                        if (sGet == "")
                            functionReturnValue = true;
                        else
                        {
                            string lsT = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sBaseFormName, "m_SortTableTestName_01");
                            lsT = lsT.Replace("%par1%", "\r\n" + a_sSortName + "\r\n");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lsT, 1, "", "", "");
                        }
                        break;
                    case "add":
                        if (sGet != "")
                        {
                            string lsT = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sBaseFormName, "m_SortTableTestName_03");
                            lsT = lsT.Replace("%par1%", "\r\n" + a_sSortName + "\r\n");

                            // An underscore and a yyyyMMdd HHmmss stamp, 16 characters in all, are
                            // appended and the result is cut to 50; a 40-character name grows to
                            // 56 and loses the last 6 characters of the stamp.
                            a_sSortNameX = a_sSortNameX + "_" + DateTime.Now.ToString("yyyyMMdd HHmmss");
                            if (a_sSortNameX.Length > 50)
                                a_sSortNameX = a_sSortNameX.Substring(0, 50);
                            lsT = lsT + "\r\n" + a_sSortNameX;
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lsT, 1, "", "", "");
                        }
                        // add returns true in both cases, so the caller must use a_sSortNameX
                        // rather than its own name.
                        functionReturnValue = true;
                        break;
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return functionReturnValue;
        }
        /// <summary>
        /// Inserts a new sorting or, when a_bReplace is true, runs the update template with
        /// a_sCode. Text values have quotes doubled and the default flag becomes Y or N. Unlike
        /// most methods here it does not rethrow: any exception becomes a_sErrMsg with a false
        /// result, otherwise result and message come from CALLAZA_m_ExecSQLCommand.
        /// </summary>
        public bool m_SortTableUpSert(string a_sFormID, string a_sSortName, string a_sSortColsC, string a_sSortColsT, bool a_bDflt, bool a_bReplace, string a_sCode, out string a_sErrMsg)
        {
            bool functionReturnValue = false;
            a_sErrMsg = "";
            try
            {
                string sSql = "";
                if (a_bReplace)
                    sSql = callaza_i_sSortTableUpdate;
                else
                    sSql = callaza_i_sSortTableInsert;
                sSql = sSql.Replace("callaza_parameter(AdnCode)", CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(SgmCode)", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(UserSign)", ((Com.ICompany)CALLAZA_p_SboCompany).UserSignature.ToString());
                sSql = sSql.Replace("callaza_parameter(FormID)", a_sFormID);
                sSql = sSql.Replace("callaza_parameter(SortName)", (a_sSortName ?? "").Replace("'", "''"));
                sSql = sSql.Replace("callaza_parameter(SortColsC)", (a_sSortColsC ?? "").Replace("'", "''"));
                sSql = sSql.Replace("callaza_parameter(SortColsT)", (a_sSortColsT ?? "").Replace("'", "''"));
                sSql = sSql.Replace("callaza_parameter(Dflt)", (a_bDflt ? "Y" : "N"));
                sSql = sSql.Replace("callaza_parameter(Code)", (a_sCode ?? "").Replace("'", "''"));
                functionReturnValue = CALLAZA_m_ExecSQLCommand(sSql, out a_sErrMsg);
            }
            #region catch
            catch (Exception exc)
            {
                a_sErrMsg = exc.Message;
            }
            #endregion
            return functionReturnValue;
        }
        /// <summary>
        /// Marks the sorting with a_sCode as default, using the usual four placeholder values;
        /// failures come back through a_sErrMsg as in m_SortTableUpSert.
        /// </summary>
        public bool m_SortTableSetDflt(string a_sFormID, string a_sCode, out string a_sErrMsg)
        {
            bool functionReturnValue = false;
            a_sErrMsg = "";
            try
            {
                string sSql = callaza_i_sSortTableSetDflt;
                sSql = sSql.Replace("callaza_parameter(AdnCode)", CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(SgmCode)", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(UserSign)", ((Com.ICompany)CALLAZA_p_SboCompany).UserSignature.ToString());
                sSql = sSql.Replace("callaza_parameter(FormID)", a_sFormID);
                sSql = sSql.Replace("callaza_parameter(Code)", (a_sCode ?? "").Replace("'", "''"));
                functionReturnValue = CALLAZA_m_ExecSQLCommand(sSql, out a_sErrMsg);
            }
            #region catch
            catch (Exception exc)
            {
                a_sErrMsg = exc.Message;
            }
            #endregion
            return functionReturnValue;
        }
        /// <summary>
        /// Deletes by code alone, without add-on, user or form values; errors are reported through
        /// a_sErrMsg as in m_SortTableUpSert.
        /// </summary>
        public bool m_SortTableDelete(string a_sCode, out string a_sErrMsg)
        {
            bool functionReturnValue = false;
            a_sErrMsg = "";
            try
            {
                string sSql = callaza_i_sSortTableDelete;
                sSql = sSql.Replace("callaza_parameter(Code)", (a_sCode ?? "").Replace("'", "''"));
                functionReturnValue = CALLAZA_m_ExecSQLCommand(sSql, out a_sErrMsg);
            }
            #region catch
            catch (Exception exc)
            {
                a_sErrMsg = exc.Message;
            }
            #endregion
            return functionReturnValue;
        }
        /// <summary>
        /// Loads the saved sortings into the matrix CALLAZA_MSort of the given form through
        /// CALLAZA_m_SetMatrixFromDataSupply.
        /// </summary>
        public void m_SortTableBrowse(SAP.Form a_sboFormSrt, string a_sFormID)
        {
            try
            {
                string sSql = callaza_i_sSortTableBrowse;
                sSql = sSql.Replace("callaza_parameter(AdnCode)", CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(SgmCode)", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(UserSign)", ((Com.ICompany)CALLAZA_p_SboCompany).UserSignature.ToString());
                sSql = sSql.Replace("callaza_parameter(FormID)", a_sFormID);
                CALLAZA_m_SetMatrixFromDataSupply(a_sboFormSrt, "CALLAZA_MSort", sSql);
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
        }

        /// <summary>
        /// Starts from the supplied defaults and replaces name and column list only when the
        /// default query returns "name|cols". a_sSortColsTD goes into the query but has no output.
        /// If an exception propagates, the outputs already hold the defaults.
        /// </summary>
        public void m_SortTableGetDflt(string a_sFormID, string a_sSortNameD, string a_sSortColsCD, string a_sSortColsTD, 
                                                ref string a_sSortName, ref string a_sSortColsC)
        {
            a_sSortName = a_sSortNameD;
            a_sSortColsC = a_sSortColsCD;
            try
            {
                string sSql = callaza_i_sSortTableGetDflt;
                sSql = sSql.Replace("callaza_parameter(AdnCode)", CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(SgmCode)", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                sSql = sSql.Replace("callaza_parameter(UserSign)", ((Com.ICompany)CALLAZA_p_SboCompany).UserSignature.ToString());
                sSql = sSql.Replace("callaza_parameter(FormID)", a_sFormID);
                sSql = sSql.Replace("callaza_parameter(SortName)", (a_sSortNameD ?? "").Replace("'", "''"));
                sSql = sSql.Replace("callaza_parameter(SortColsC)", (a_sSortColsCD ?? "").Replace("'", "''"));
                sSql = sSql.Replace("callaza_parameter(SortColsT)", (a_sSortColsTD ?? "").Replace("'", "''"));
                string sSet = CALLAZA_m_GetFirstValueFromRecord(sSql);
                if (sSet != "")
                {
                    a_sSortName = sSet.Split('|')[0];
                    a_sSortColsC = sSet.Split('|')[1];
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
        #endregion

#region SQL Object Methods

#region SP Executation Preparation
        /// <summary>
        /// Commands starting with CREATE (case-sensitive, leading spaces not trimmed) are taken as
        /// the body of a check procedure named sp_ + CALLAZA_p_PrefixNamespace +
        /// CALLAZA_p_AddOnCode + _SelectBeforeActions. It is recreated, run without parameters, and
        /// its first result row decides the result. Any other command is run directly.
        /// </summary>
        public bool m_CheckBeforeActions(string a_SqlCommand, out string a_sErrMsg)
        {
            bool functionReturnValue = false;
            a_sErrMsg = "";
            System.Collections.ArrayList laListParSP;
            CALLAZA.Base.StoredProcs.CALLAZA_ResultSP lsResultsSP;
            try
            {
                if (a_SqlCommand.StartsWith("CREATE"))
                {
                    if (!m_ReCreateDBObject("P", "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_SelectBeforeActions",
                                a_SqlCommand, "", out a_sErrMsg))
                    {
                        // A failed recreation is shown to the user in a message box and returns
                        // false without running anything.
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(a_sErrMsg, 1, "OK", "", "");
                        return functionReturnValue;
                    }

                    laListParSP = new System.Collections.ArrayList();
                    lsResultsSP = CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_SelectBeforeActions",
                                                        laListParSP, false);
                    // On an error, CALLAZA_ErrMsg from the first result row is preferred over the
                    // runner's own error description.
                    if (lsResultsSP.CALLAZA_p_IsError)
                    {
                        if (lsResultsSP.CALLAZA_p_ResultTable != null && lsResultsSP.CALLAZA_p_ResultTable.Rows.Count > 0)
                        {
                            a_sErrMsg = lsResultsSP.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_ErrMsg"].ToString();
                        }
                        else
                        {
                            a_sErrMsg = lsResultsSP.CALLAZA_p_ErrorDescription;
                        }
                    }
                    else
                    {
                        if (lsResultsSP.CALLAZA_p_ResultTable != null)
                        {
                            if (lsResultsSP.CALLAZA_p_ResultTable.Rows.Count > 0)
                            {
                                // Success needs CALLAZA_ErrCode to parse to 0; any other code
                                // returns false with CALLAZA_ErrMsg. No rows gives false with the
                                // error description, and a null table without an error gives false
                                // with an empty message.
                                if (CALLAZA_m_ParseInt(lsResultsSP.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_ErrCode"].ToString()) == 0)
                                {
                                    functionReturnValue = true;
                                }
                                else
                                {
                                    a_sErrMsg = lsResultsSP.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_ErrMsg"].ToString();
                                }
                            }
                            else
                            {
                                a_sErrMsg = lsResultsSP.CALLAZA_p_ErrorDescription;
                            }
                        }
                    }
                }
                else
                {
                    // A non-CREATE command returns CALLAZA_m_ExecSQLCommand's result and message
                    // unchanged.
                    functionReturnValue = CALLAZA_m_ExecSQLCommand(a_SqlCommand, out a_sErrMsg);
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            return functionReturnValue;
        }
        private bool m_ReCreateDBObject(string callaza_a_sType, string callaza_a_sName, string callaza_a_sContent,
                                            string callaza_a_sTableName, out string callaza_a_sErrMsg)
        {
            bool bRetVal = false;
            callaza_a_sErrMsg = "";
            try
            {
                string sName = callaza_a_sName.Trim();
                string sContent = callaza_a_sContent.Trim();
                string sSql = "";
                string sSetOn = "EXEC ('SET ANSI_NULLS ON')";
                string sDropSP = @"DROP PROCEDURE [dbo].[callaza_parameter]";
                string sDropFN = @"DROP FUNCTION [dbo].[callaza_parameter]";
                // Index drops use the table.index form, so callaza_a_sTableName matters only for
                // type I; it is trimmed for every type, and a null here throws into the catch,
                // giving false.
                string sDropIX = @"DROP INDEX " + callaza_a_sTableName.Trim() + ".callaza_parameter";
                string sDropVW = @"DROP VIEW [dbo].[callaza_parameter]";
                string sDrop = "";
                switch (callaza_a_sType)
                {
                    case "P":
                        sDrop = sDropSP;
                        break;
                    case "F":
                        sDrop = sDropFN;
                        break;
                    case "I":
                        sDrop = sDropIX;
                        break;
                    case "V":
                        sDrop = sDropVW;
                        break;
                }
                if (CALLAZA_m_VerifyDBObject(callaza_a_sType, sName)) //Exist
                {
                    sDrop = sDrop.Replace("callaza_parameter", sName);
                    sDrop = "('" + sDrop + "')";
                    sSql = "EXEC " + sDrop;
                    callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSql);
                }
                // ANSI_NULLS ON is sent before the create and again after it.
                sSetOn = "EXEC ('SET ANSI_NULLS ON')";
                callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSetOn);

                //Create object
                sContent = sContent.Replace("'", "''"); // make content SQL ready
                // Example: CREATE VIEW v AS SELECT 'x' AS c becomes EXEC ('CREATE VIEW v AS SELECT
                // ''x'' AS c').
                sContent = "('" + sContent + "')";
                sSql = "EXEC " + sContent;
                callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSql);

                callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(sSetOn);
                bRetVal = true;
            }
            #region catch
            catch (Exception exc)
            {
                callaza_a_sErrMsg = exc.Message;
            } 
            #endregion
            return bRetVal;
        }
        public bool CALLAZA_m_VerifyDBObject(string callaza_a_sType, string callaza_a_sName)
        {
            //callaza_a_sType
            //P - stored procedure
            //F - function
            //V - view
            //I - index
            bool bRetVal = false;
            string sSelectSP = "SELECT COUNT(*) AS cnt FROM dbo.sysobjects WHERE id=OBJECT_ID(N'[dbo].[callaza_parameter]') AND OBJECTPROPERTY(id, N'IsProcedure')=1";
            string sSelectFN = "SELECT COUNT(*) AS cnt FROM dbo.sysobjects WHERE id=OBJECT_ID(N'[dbo].[callaza_parameter]') AND OBJECTPROPERTY(id, N'IsScalarFunction')=1";
            string sSelectIX = "SELECT COUNT(*) AS cnt FROM dbo.sysindexes WHERE UPPER(name)=UPPER(N'callaza_parameter')";
            string sSelectVW = "SELECT COUNT(*) AS cnt FROM dbo.sysobjects WHERE id=OBJECT_ID(N'[dbo].[callaza_parameter]') AND OBJECTPROPERTY(id, N'IsView')=1";
            try
            {
                string sSql = "";
                switch (callaza_a_sType)
                {
                    case "P":
                        sSql = sSelectSP.Replace("callaza_parameter", callaza_a_sName);
                        break;
                    case "F":
                        sSql = sSelectFN.Replace("callaza_parameter", callaza_a_sName);
                        break;
                    case "I":
                        sSql = sSelectIX.Replace("callaza_parameter", callaza_a_sName);
                        break;
                    case "V":
                        sSql = sSelectVW.Replace("callaza_parameter", callaza_a_sName);
                        break;
                }
                string lsCount = callaza_i_clsAddOn.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSql);
                if (lsCount != "0")
                {
                    bRetVal = true;
                }
            }
            #region catch
            catch (Exception exc)
            {
                throw new Exception("VerifyDBObject ::(" + callaza_a_sType + ") " + exc.Message);
            }
            #endregion
            return bRetVal;
        }
        #endregion

        #endregion
    }
}
