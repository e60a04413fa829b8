/*
 * Loads a fixed set of numbered SQL statements from an XML file once, in the constructor, and
 * keeps them in fields; later methods replace placeholder tokens such as "callaza_parameter"
 * before running them through a DI API recordset or the data-supply helper. Conversion helpers
 * move numbers and dates between the invariant SQL form and the separators the add-on object
 * reports. Form helpers choose, by item type, how to read or write a combo box, check box, option
 * button, static text, button or edit text. Parameters and module activation live in user tables,
 * handled by GetByKey followed by Update or Add, and a nonzero result becomes an exception
 * carrying the company's last error. Almost every member depends on the add-on object given to the
 * constructor for the company, the application, the separators and the table names.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Data = System.Data;
using SAP = SAPbouiCOM;
using Com = SAPbobsCOM;

namespace CALLAZA.Base.Bussiness
{
    /// <summary>
    /// Data and business layer of an add-on: statements read from the SQL files, queries and commands on the company
    /// database, conversions, settings, module permission and the items of the client's forms.
    /// </summary>
    public partial class CALLAZA_Bussiness
    {
        #region Fields

        /// <summary>
        /// Source of the company connection, the UI application, the number separators, the
        /// prefixes and the settings table name used throughout; the properties below read through
        /// it on every access.
        /// </summary>
        private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Created in the constructor and handed out through CALLAZA_p_GlobalCrypting.
        /// </summary>
        private CALLAZA.Base.CALLAZA_GlobalCrypting callaza_i_clsGlobalCrypting;
        /// <summary>
        /// Serves both as the base name of the SQL file (CALLAZA_BaseBussiness.xml) and as the form
        /// key for language texts in messages, so changing it affects both.
        /// </summary>
        private string callaza_i_sBaseFormName = "CALLAZA_BaseBussiness";
        /// <summary>
        /// User table for section/key/value parameters; row codes come from CALLAZA_m_ParamCode and
        /// the fields used are U_CALLAZA_SECT, U_CALLAZA_KEY and U_CALLAZA_VAL.
        /// </summary>
        private const string callaza_i_sTablePAR = "CALLAZA_APAR";
        /// <summary>
        /// TryParseExact tries these formats with the invariant culture before
        /// CALLAZA_m_TryParseDate falls back to parsing in the current culture.
        /// </summary>
        private static readonly string[] callaza_i_asDateFormats = { "yyyyMMdd", "yyyy-MM-dd", "yyyy.MM.dd", "dd.MM.yyyy", "d.M.yyyy", "dd.MM.yy", "dd/MM/yyyy", "yyyy-MM-dd HH:mm:ss", "yyyyMMdd HH:mm:ss" };

        /// <summary>
        /// Statement texts, each filled by Id in the constructor; an Id that is absent from the
        /// file leaves "", which CALLAZA_m_GetDataTable turns into an empty table and
        /// CALLAZA_m_ExecSQLCommand into no action.
        /// </summary>
        private string callaza_i_sSelectNastaveniaMain = "";
        private string callaza_i_sSelectNastaveniaDF = "";
        private string callaza_i_sSelectNastavenia = "";
        private string callaza_i_sSelectExistLic = "";
        private string callaza_i_sSelectUpdateLic = "";
        private string callaza_i_sSelectHistoriaLic = "";
        private string callaza_i_sSelectHistLic = "";
        private string callaza_i_sSelect88_1 = "";
        private string callaza_i_sSelect88_2 = "";
        private string callaza_i_sSelect88_3 = "";
        private string callaza_i_sSelect88_4 = "";
        private string callaza_i_sSelect2007_1 = "";
        private string callaza_i_sSelect2007_2 = "";
        private string callaza_i_sSelect2007_3 = "";
        private string callaza_i_sSelectVCLS = "";
        private string callaza_i_sSelectUpdateVCLS = "";
        private string callaza_i_sSelectVVItem = "";
        private string callaza_i_sSelectVVColumn = "";
        private string callaza_i_sSelectExistBranches = "";
        private string callaza_i_sSelectSuperUser = "";
        private string callaza_i_sSortTableVV = "";
        private string callaza_i_sSortTableExistColsC = "";
        private string callaza_i_sSortTableExistName = "";
        private string callaza_i_sSortTableUpdate = "";
        private string callaza_i_sSortTableInsert = "";
        private string callaza_i_sSortTableSetDflt = "";
        private string callaza_i_sSortTableDelete = "";
        private string callaza_i_sSortTableBrowse = "";
        private string callaza_i_sSortTableGetDflt = "";

        #endregion

        #region Constructors

        /// <summary>
        /// The statements come from CALLAZA_BaseBussiness.xml in res/CALLAZA.Base/Sql next to this assembly.
        /// </summary>
        public CALLAZA_Bussiness(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn)
        {
            // Must be stored before anything else, because the properties used by later members
            // read through it.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_clsGlobalCrypting = new CALLAZA.Base.CALLAZA_GlobalCrypting();
            // Resolves to <folder of this assembly>\res\<assembly simple
            // name>\Sql\CALLAZA_BaseBussiness.xml; the assembly name, not the namespace, picks the
            // subfolder.
            string l_sFile = Path.Combine(Path.Combine(Path.Combine(Path.Combine(Path.GetDirectoryName(typeof(CALLAZA_Bussiness).Assembly.Location), "res"),
                                typeof(CALLAZA_Bussiness).Assembly.GetName().Name), "Sql"), callaza_i_sBaseFormName + ".xml");
            // Every call below reads and parses the whole file again, so the file is loaded once
            // per statement. The Ids come in groups (1–7, 10–13, 20–22, 30–31, 40–43, 50–58) and
            // must match the Id attributes in the file exactly. Malformed XML escapes the
            // constructor through the rethrow in CALLAZA_m_GetSelectFromXml.
            callaza_i_sSelectNastaveniaMain = CALLAZA_m_GetSelectFromXml(l_sFile, 1);
            callaza_i_sSelectNastaveniaDF = CALLAZA_m_GetSelectFromXml(l_sFile, 2);
            callaza_i_sSelectNastavenia = CALLAZA_m_GetSelectFromXml(l_sFile, 3);
            callaza_i_sSelectExistLic = CALLAZA_m_GetSelectFromXml(l_sFile, 4);
            callaza_i_sSelectUpdateLic = CALLAZA_m_GetSelectFromXml(l_sFile, 5);
            callaza_i_sSelectHistoriaLic = CALLAZA_m_GetSelectFromXml(l_sFile, 6);
            callaza_i_sSelectHistLic = CALLAZA_m_GetSelectFromXml(l_sFile, 7);
            callaza_i_sSelect88_1 = CALLAZA_m_GetSelectFromXml(l_sFile, 10);
            callaza_i_sSelect88_2 = CALLAZA_m_GetSelectFromXml(l_sFile, 11);
            callaza_i_sSelect88_3 = CALLAZA_m_GetSelectFromXml(l_sFile, 12);
            callaza_i_sSelect88_4 = CALLAZA_m_GetSelectFromXml(l_sFile, 13);
            callaza_i_sSelect2007_1 = CALLAZA_m_GetSelectFromXml(l_sFile, 20);
            callaza_i_sSelect2007_2 = CALLAZA_m_GetSelectFromXml(l_sFile, 21);
            callaza_i_sSelect2007_3 = CALLAZA_m_GetSelectFromXml(l_sFile, 22);
            callaza_i_sSelectVCLS = CALLAZA_m_GetSelectFromXml(l_sFile, 30);
            callaza_i_sSelectUpdateVCLS = CALLAZA_m_GetSelectFromXml(l_sFile, 31);
            callaza_i_sSelectVVItem = CALLAZA_m_GetSelectFromXml(l_sFile, 40);
            callaza_i_sSelectVVColumn = CALLAZA_m_GetSelectFromXml(l_sFile, 41);
            callaza_i_sSelectExistBranches = CALLAZA_m_GetSelectFromXml(l_sFile, 42);
            callaza_i_sSelectSuperUser = CALLAZA_m_GetSelectFromXml(l_sFile, 43);
            callaza_i_sSortTableVV = CALLAZA_m_GetSelectFromXml(l_sFile, 50);
            callaza_i_sSortTableExistColsC = CALLAZA_m_GetSelectFromXml(l_sFile, 51);
            callaza_i_sSortTableExistName = CALLAZA_m_GetSelectFromXml(l_sFile, 52);
            callaza_i_sSortTableUpdate = CALLAZA_m_GetSelectFromXml(l_sFile, 53);
            callaza_i_sSortTableInsert = CALLAZA_m_GetSelectFromXml(l_sFile, 54);
            callaza_i_sSortTableSetDflt = CALLAZA_m_GetSelectFromXml(l_sFile, 55);
            callaza_i_sSortTableDelete = CALLAZA_m_GetSelectFromXml(l_sFile, 56);
            callaza_i_sSortTableBrowse = CALLAZA_m_GetSelectFromXml(l_sFile, 57);
            callaza_i_sSortTableGetDflt = CALLAZA_m_GetSelectFromXml(l_sFile, 58);
        }

        #endregion

        #region Properties

        public CALLAZA.Base.AddOn.CALLAZA_AddOn CALLAZA_p_AddOn { get { return callaza_i_clsAddOn; } }
        /// <summary>
        /// Read from the add-on on every access, so it always reflects the add-on's current object.
        /// </summary>
        public SAP.Application CALLAZA_p_SboApplication { get { return callaza_i_clsAddOn.CALLAZA_p_SboApplication; } }
        public Com.Company CALLAZA_p_SboCompany { get { return callaza_i_clsAddOn.CALLAZA_p_SboCompany; } }
        public CALLAZA.Base.CALLAZA_GlobalCrypting CALLAZA_p_GlobalCrypting { get { return callaza_i_clsGlobalCrypting; } }

        /// <summary>
        /// Namespace of the add-on's own tables and fields (PrefixNamespace2, else PrefixNamespace).
        /// </summary>
        private string CALLAZA_p_TableNamespace
        {
            // Example: PrefixNamespace2 "" with PrefixNamespace "NS" gives "NS". Any non-empty
            // PrefixNamespace2 takes precedence.
            get { return callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace2 != "" ? callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace2 : callaza_i_clsAddOn.CALLAZA_p_PrefixNamespace; }
        }

        /// <summary>
        /// User table of the add-on's modules, e.g. WELRILIO_BMODUL: Code = module or "module;submodule", U_&lt;ns&gt;ACT, U_&lt;ns&gt;DFLT.
        /// </summary>
        private string CALLAZA_p_TableMODUL
        {
            // Example: namespace "NS", TablePrefix 2 and AddOnCode "AB" give "NSABMODUL"; any
            // other TablePrefix value uses AddOnPrefix in place of the code.
            get { return CALLAZA_p_TableNamespace + (callaza_i_clsAddOn.CALLAZA_p_TablePrefix == 2 ? callaza_i_clsAddOn.CALLAZA_p_AddOnCode : callaza_i_clsAddOn.CALLAZA_p_AddOnPrefix) + "MODUL"; }
        }

        #endregion

        #region Methods

        #region SQL

        /// <summary>
        /// Statement number callaza_a_iIndex of an SQL file (&lt;Selects&gt;&lt;Select Id="n"&gt;); "" when the file has no such number.
        /// </summary>
        public string CALLAZA_m_GetSelectFromXml(string callaza_a_sFileName, int callaza_a_iIndex)
        {
            // Remains "" when no Select element carries the requested Id.
            string sRetVal = "";
            try
            {
                XmlDocument l_xmlDoc = new XmlDocument();
                // Reads and parses the whole file on every call; nothing is cached here.
                l_xmlDoc.LoadXml(CALLAZA_m_GetTextFileContent(callaza_a_sFileName, true, "A"));
                // The XPath compares the Id attribute as text, so Id="01" does not match index 1.
                // When several elements share an Id, only the first is used.
                XmlNode l_xmlSelect = l_xmlDoc.SelectSingleNode("/Selects/Select[@Id='" + callaza_a_iIndex.ToString() + "']");
                if (l_xmlSelect != null)
                    sRetVal = l_xmlSelect.InnerText.Trim();
            }
            #region catch
            catch (Exception exc)
            {
                // Load and parse failures go back to the caller; nothing is swallowed here.
                throw exc;
            }
            #endregion
            return sRetVal;
        }

        public Data.DataTable CALLAZA_m_GetDataTable(string callaza_a_sSql)
        {
            // By default the column types stay as the query helper produces them instead of being
            // forced to text.
            return CALLAZA_m_GetDataTable(callaza_a_sSql, false);
        }

        /// <summary>
        /// Rows of a SELECT (an empty table for an empty text); with callaza_a_bAsText every column holds text.
        /// </summary>
        public Data.DataTable CALLAZA_m_GetDataTable(string callaza_a_sSql, bool callaza_a_bAsText)
        {
            // Whitespace-only text also returns early, giving a table with no columns and no rows
            // and avoiding any database call.
            if (string.IsNullOrEmpty(callaza_a_sSql) || callaza_a_sSql.Trim() == "")
                return new Data.DataTable();
            // The statement is sent unchanged, so callers must replace their placeholders first.
            return CALLAZA.Base.DataSupply.CALLAZA_DataSupply.CALLAZA_m_Query(CALLAZA_p_SboCompany, callaza_a_sSql, callaza_a_bAsText);
        }

        /// <summary>
        /// First column of the first row as text; "" when there is no row.
        /// </summary>
        public string CALLAZA_m_GetFirstValueFromRecord(string callaza_a_sSql)
        {
            // Asks for text columns so the first cell comes back in its text form; a DBNull cell
            // becomes "" through ToString.
            Data.DataTable l_dtTemp = CALLAZA_m_GetDataTable(callaza_a_sSql, true);
            // The column check also covers the column-less table returned for an empty statement.
            if (l_dtTemp.Rows.Count == 0 || l_dtTemp.Columns.Count == 0)
                return "";
            return l_dtTemp.Rows[0][0].ToString();
        }

        /// <summary>
        /// Runs a command; a failure throws (an empty text does nothing).
        /// </summary>
        public void CALLAZA_m_ExecSQLCommand(string callaza_a_sSql)
        {
            // Whitespace-only text returns without creating a recordset.
            if (string.IsNullOrEmpty(callaza_a_sSql) || callaza_a_sSql.Trim() == "")
                return;
            // A new recordset is created for each call. DoQuery raises a COM exception on a
            // failing statement, and that exception propagates to the caller.
            Com.Recordset l_sboRecordset = (Com.Recordset)CALLAZA_p_SboCompany.GetBusinessObject(Com.BoObjectTypes.oRecordset);
            l_sboRecordset.DoQuery(callaza_a_sSql);
        }

        /// <summary>
        /// Non-throwing form: it returns true on success, or false with the exception message in
        /// the out parameter. Empty text counts as success because the inner overload simply
        /// returns.
        /// </summary>
        public bool CALLAZA_m_ExecSQLCommand(string callaza_a_sSql, out string callaza_a_sErrMsg)
        {
            // Set up front so the out value is "" whenever the command succeeds.
            callaza_a_sErrMsg = "";
            try
            {
                CALLAZA_m_ExecSQLCommand(callaza_a_sSql);
                return true;
            }
            #region catch
            catch (Exception exc)
            {
                callaza_a_sErrMsg = exc.Message;
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Builds a data-supply object over the same company connection and passes the statement
        /// through unchanged.
        /// </summary>
        public CALLAZA.Base.DataSupply.CALLAZA_DataSupply CALLAZA_m_GetDataSupply(string callaza_a_sSql)
        {
            return new CALLAZA.Base.DataSupply.CALLAZA_DataSupply(CALLAZA_p_SboCompany, callaza_a_sSql);
        }

        public CALLAZA.Base.StoredProcs.CALLAZA_ResultSP CALLAZA_m_RunStoredProcedure(string callaza_a_sName, ArrayList callaza_a_alParams)
        {
            // Failures are not shown here; they are reported only through the returned result.
            return CALLAZA_m_RunStoredProcedure(callaza_a_sName, callaza_a_alParams, false);
        }

        /// <summary>
        /// Runs a procedure; with callaza_a_bShowError a failure is also shown in the status bar.
        /// </summary>
        public CALLAZA.Base.StoredProcs.CALLAZA_ResultSP CALLAZA_m_RunStoredProcedure(string callaza_a_sName, ArrayList callaza_a_alParams, bool callaza_a_bShowError)
        {
            // A new stored-procedure runner is built for each call from the add-on and the
            // company; the result carries both the error flag and the description.
            CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsResult = new CALLAZA.Base.StoredProcs.CALLAZA_StoredProc(callaza_i_clsAddOn, CALLAZA_p_SboCompany).CALLAZA_m_RunSP(callaza_a_sName, callaza_a_alParams);
            // The status text reads "<procedure name>: <error description>"; the result is
            // returned whether or not it was shown.
            if (l_clsResult.CALLAZA_p_IsError && callaza_a_bShowError)
                CALLAZA_p_SboApplication.StatusBar.SetText(callaza_a_sName + ": " + l_clsResult.CALLAZA_p_ErrorDescription, SAP.BoMessageTime.bmt_Short, SAP.BoStatusBarMessageType.smt_Error);
            return l_clsResult;
        }

        #endregion

        #region Conversions

        /// <summary>
        /// A number written with "." (or only ","), spaces ignored; 0 when empty or not a number.
        /// </summary>
        public decimal CALLAZA_m_ParseDecimal(string callaza_a_sValue)
        {
            // Spaces are removed first, so "1 234.5" gives 1234.5. Commas become dots only when no
            // dot is present. Examples: "1,5" gives 1.5, but "1,234" also becomes "1.234" and
            // gives 1.234. "1,234.50" keeps its comma as an invariant group separator and gives
            // 1234.50, while "1.234,5" cannot be parsed and gives 0.
            string l_sValue = (callaza_a_sValue ?? "").Replace(" ", "").Trim();
            if (l_sValue.IndexOf('.') < 0)
                l_sValue = l_sValue.Replace(',', '.');
            decimal l_dValue;
            // AllowExponent lets "1E3" give 1000. Anything unparsable, including null or "",
            // yields 0 instead of throwing.
            return decimal.TryParse(l_sValue, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out l_dValue) ? l_dValue : 0m;
        }

        public int CALLAZA_m_ParseInt(string callaza_a_sValue)
        {
            int l_iValue;
            // Plain integer text is parsed directly. Otherwise the decimal parse is truncated
            // toward zero: "12.9" gives 12, "-3,7" gives -3 and "abc" gives 0. A value outside the
            // int range throws OverflowException from the cast.
            if (int.TryParse((callaza_a_sValue ?? "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l_iValue))
                return l_iValue;
            return (int)decimal.Truncate(CALLAZA_m_ParseDecimal(callaza_a_sValue));
        }

        /// <summary>
        /// Text for bank files: national characters replaced by their base letters (unless callaza_a_bKeepNational),
        /// other characters outside ASCII by "?"; with a code page name (callaza_a_sCode) recoded through that charset.
        /// </summary>
        public string CALLAZA_m_PrekodujRetazec(string callaza_a_sText, string callaza_a_sCode, bool callaza_a_bKeepNational)
        {
            // A null text is treated as "".
            string l_sText = callaza_a_sText ?? "";
            if (!callaza_a_bKeepNational)
            {
                StringBuilder l_sbText = new StringBuilder();
                // FormD splits a letter with a diacritic into its base letter and a combining
                // mark. The mark is skipped, so "č" becomes "c" and "á" becomes "a". Characters
                // without a decomposition that remain at 128 or above, such as "ß" or "ø", become
                // '?'; ASCII, including control characters, is kept.
                foreach (char l_c in l_sText.Normalize(NormalizationForm.FormD))
                {
                    if (CharUnicodeInfo.GetUnicodeCategory(l_c) == UnicodeCategory.NonSpacingMark) continue;
                    l_sbText.Append(l_c < 128 ? l_c : '?');
                }
                l_sText = l_sbText.ToString();
            }
            if (!string.IsNullOrEmpty(callaza_a_sCode))
            {
                // GetEncoding throws for an unknown code page name. The round trip through bytes
                // means characters the code page cannot hold come back according to that
                // encoding's default fallback. The result is still a .NET string, not bytes.
                Encoding l_encCode = Encoding.GetEncoding(callaza_a_sCode);
                l_sText = l_encCode.GetString(l_encCode.GetBytes(l_sText));
            }
            return l_sText;
        }

        public string CALLAZA_m_DoplnNaPocetZnakov(int callaza_a_iValue, int callaza_a_iLength)
        {
            // Example: (42, 6) gives "000042". A number already longer than the length is left as
            // is, and a negative number is padded in front of its sign: (-5, 4) gives "00-5".
            return callaza_a_iValue.ToString(CultureInfo.InvariantCulture).PadLeft(callaza_a_iLength, '0');
        }

        public string CALLAZA_m_TransformNumberToString(decimal callaza_a_dValue, int callaza_a_iDecimals)
        {
            // Defaults to the invariant form without grouping.
            return CALLAZA_m_TransformNumberToString(callaza_a_dValue, callaza_a_iDecimals, false);
        }

        /// <summary>
        /// "1234.50" (invariant, no grouping); with callaza_a_bDisplay in the add-on's display format ("1,234.50").
        /// </summary>
        public string CALLAZA_m_TransformNumberToString(decimal callaza_a_dValue, int callaza_a_iDecimals, bool callaza_a_bDisplay)
        {
            // The "F" format always uses "." and no grouping; 1234.5 with 2 decimals gives
            // "1234.50", as used in SQL text.
            if (!callaza_a_bDisplay)
                return callaza_a_dValue.ToString("F" + callaza_a_iDecimals.ToString(), CultureInfo.InvariantCulture);
            // "N" applies the add-on separators through CALLAZA_m_DisplayFormat with invariant
            // groups of three; with decimal "," and thousands " ", 1234.5 gives "1 234,50".
            return callaza_a_dValue.ToString("N" + callaza_a_iDecimals.ToString(), CALLAZA_m_DisplayFormat());
        }

        /// <summary>
        /// A number as the client shows it (add-on separators, currency text around it allowed) to "1234.50".
        /// </summary>
        public string CALLAZA_m_ConvertNumberSapToSql(string callaza_a_sNumber)
        {
            // Three steps: drop the group separator, turn the decimal separator into ".", then
            // keep only digits, '.' and '-'. With decimal "," and group ".", "1.234,50 EUR"
            // becomes "1234,50 EUR", then "1234.50 EUR", then "1234.50".
            NumberFormatInfo l_nfi = CALLAZA_m_DisplayFormat();
            string l_sNumber = callaza_a_sNumber ?? "";
            // Skipped when both separators are equal, because removing one would also remove the
            // decimal mark.
            if (l_nfi.NumberGroupSeparator != l_nfi.NumberDecimalSeparator)
                l_sNumber = l_sNumber.Replace(l_nfi.NumberGroupSeparator, "");
            l_sNumber = l_sNumber.Replace(l_nfi.NumberDecimalSeparator, ".");
            StringBuilder l_sbNumber = new StringBuilder();
            foreach (char l_c in l_sNumber)
                if (char.IsDigit(l_c) || l_c == '.' || l_c == '-') l_sbNumber.Append(l_c);
            // Gives "0" when nothing is left, for example for "" or "abc".
            return l_sbNumber.Length == 0 ? "0" : l_sbNumber.ToString();
        }

        /// <summary>
        /// A number from SQL or .NET ("1234.5" or "1234,5") as the client takes it: the add-on's decimal separator, no grouping.
        /// </summary>
        public string CALLAZA_m_ConvertNumberSqlToSap(string callaza_a_sNumber)
        {
            NumberFormatInfo l_nfi = CALLAZA_m_DisplayFormat();
            // Parsing goes through CALLAZA_m_ParseDecimal, so unparsable text gives "0". The value
            // is printed invariantly and the "." is swapped for the add-on separator: "1234.5"
            // with "," gives "1234,5". A decimal keeps the scale it was parsed with, so "1.50"
            // stays "1,50".
            return CALLAZA_m_ParseDecimal(callaza_a_sNumber).ToString(CultureInfo.InvariantCulture).Replace(".", l_nfi.NumberDecimalSeparator);
        }

        private NumberFormatInfo CALLAZA_m_DisplayFormat()
        {
            // The invariant NumberFormat is read-only; the clone is writable. A new instance is
            // built on every call, so a change to the add-on's separators takes effect at once.
            NumberFormatInfo l_nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            l_nfi.NumberDecimalSeparator = callaza_i_clsAddOn.CALLAZA_p_DecimalSeparator;
            l_nfi.NumberGroupSeparator = callaza_i_clsAddOn.CALLAZA_p_ThousandSeparator;
            return l_nfi;
        }

        /// <summary>
        /// Today as yyyyMMdd; quoted ('yyyyMMdd') for an SQL text with callaza_a_bQuoted.
        /// </summary>
        public string CALLAZA_m_GetCurrentDateForSQL(bool callaza_a_bQuoted)
        {
            // Uses the local machine clock (DateTime.Now), not the database server's.
            string l_sDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            // The quoted form can be placed directly in an SQL statement as a literal.
            return callaza_a_bQuoted ? "'" + l_sDate + "'" : l_sDate;
        }

        /// <summary>
        /// Today with the given separator, e.g. yyyy-MM-dd.
        /// </summary>
        public string CALLAZA_m_GetCurrentDateForSQL(string callaza_a_sSeparator)
        {
            // The separator sits inside quotes in the custom format, so characters such as "/" or
            // ":" are written literally instead of being replaced by the culture's date or time
            // separator.
            return DateTime.Now.ToString("yyyy'" + callaza_a_sSeparator + "'MM'" + callaza_a_sSeparator + "'dd", CultureInfo.InvariantCulture);
        }

        public string CALLAZA_m_GetCurrentTimeForSQL()
        {
            // 24-hour clock, six digits with no separators.
            return DateTime.Now.ToString("HHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A date from SQL (yyyyMMdd, yyyy-MM-dd, …); a text that is no date throws.
        /// </summary>
        public DateTime CALLAZA_m_ConvertDateSqlToDateTime(string callaza_a_sDate)
        {
            DateTime l_dtDate;
            // A null, blank or unrecognised text fails both parse attempts and throws
            // FormatException, with the original text in the message.
            if (!CALLAZA_m_TryParseDate(callaza_a_sDate, out l_dtDate))
                throw new FormatException("ConvertDateSqlToDateTime :: " + callaza_a_sDate);
            return l_dtDate;
        }

        /// <summary>
        /// A date of the client (yyyyMMdd or as shown, e.g. dd.MM.yyyy) as yyyyMMdd, quoted with callaza_a_bQuoted; "" stays "".
        /// </summary>
        public string CALLAZA_m_ConvertDateSapToSql(string callaza_a_sDate, bool callaza_a_bQuoted, Com.Company callaza_a_sboCompany)
        {
            // The blank check comes first, so "" returns "" instead of throwing in the parser.
            if ((callaza_a_sDate ?? "").Trim() == "")
                return "";
            // Any listed format, or a date the current culture accepts, is normalised to yyyyMMdd;
            // any time part is dropped.
            string l_sDate = CALLAZA_m_ConvertDateSqlToDateTime(callaza_a_sDate).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return callaza_a_bQuoted ? "'" + l_sDate + "'" : l_sDate;
        }

        /// <summary>
        /// yyyyMMdd (or any date text) as yyyy-MM-dd; "" stays "".
        /// </summary>
        public string CALLAZA_m_ConvertDateSqlToSqlSeparated(string callaza_a_sDate)
        {
            if ((callaza_a_sDate ?? "").Trim() == "")
                return "";
            // Same normalisation, but written with dashes; an unparsable non-blank text throws.
            return CALLAZA_m_ConvertDateSqlToDateTime(callaza_a_sDate).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static bool CALLAZA_m_TryParseDate(string callaza_a_sDate, out DateTime callaza_a_dtDate)
        {
            string l_sDate = (callaza_a_sDate ?? "").Trim();
            // The exact formats are tried with the invariant culture first, so yyyyMMdd text never
            // depends on the user's locale. Only text that matches no listed format reaches the
            // current-culture fallback, and that result can differ between machines.
            // DateTimeStyles.None leaves the Kind unspecified.
            return DateTime.TryParseExact(l_sDate, callaza_i_asDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out callaza_a_dtDate)
                || DateTime.TryParse(l_sDate, CultureInfo.CurrentCulture, DateTimeStyles.None, out callaza_a_dtDate);
        }

        #endregion

        #region Form items

        public void CALLAZA_m_SetItemValue(SAP.Form callaza_a_sboForm, string callaza_a_sItemUID, string callaza_a_sValue)
        {
            // The item's own type decides how its Specific is written; a null value is written as
            // "".
            SAP.Item l_sboItem = callaza_a_sboForm.Items.Item(callaza_a_sItemUID);
            CALLAZA_m_SetSpecificValue(l_sboItem.Specific, l_sboItem.Type, callaza_a_sValue ?? "");
        }

        /// <summary>
        /// An item of a client form found by form type and count.
        /// </summary>
        public void CALLAZA_m_SetItemValue(int callaza_a_iFormType, int callaza_a_iFormCount, string callaza_a_sItemUID, string callaza_a_sValue)
        {
            // Form type together with the instance count picks one open form of that type.
            CALLAZA_m_SetItemValue(CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(callaza_a_iFormType, callaza_a_iFormCount), callaza_a_sItemUID, callaza_a_sValue);
        }

        public object CALLAZA_m_GetItemValue(SAP.Form callaza_a_sboForm, string callaza_a_sItemUID)
        {
            SAP.Item l_sboItem = callaza_a_sboForm.Items.Item(callaza_a_sItemUID);
            // Returns the string from CALLAZA_m_GetSpecificValue, typed as object.
            return CALLAZA_m_GetSpecificValue(l_sboItem.Specific, l_sboItem.Type);
        }

        public string CALLAZA_m_GetMatrixCellValueFromSAPForm(SAP.Matrix callaza_a_sboMatrix, object callaza_a_Column, int callaza_a_iRow)
        {
            // The column is found by UID or by index; the row is the matrix's 1-based row number,
            // and the column's type decides how the cell's Specific is read.
            SAP.Column l_sboColumn = callaza_a_sboMatrix.Columns.Item(callaza_a_Column);
            return CALLAZA_m_GetSpecificValue(l_sboColumn.Cells.Item(callaza_a_iRow).Specific, l_sboColumn.Type);
        }

        /// <summary>
        /// Fills a matrix with the rows of a SELECT: a column takes the result column named like its UID or its bound
        /// alias, column "#" the row number.
        /// </summary>
        public void CALLAZA_m_SetMatrixFromDataSupply(SAP.Form callaza_a_sboForm, string callaza_a_sMatrixUID, string callaza_a_sSql)
        {
            // The cast assumes the item is a matrix.
            SAP.Matrix l_sboMatrix = (SAP.Matrix)callaza_a_sboForm.Items.Item(callaza_a_sMatrixUID).Specific;
            // Text columns, so every value reaches the cells as text.
            Data.DataTable l_dtData = CALLAZA_m_GetDataTable(callaza_a_sSql, true);
            // Cleared before filling, so old rows disappear even when the statement returns no
            // rows or is empty.
            l_sboMatrix.Clear();
            foreach (Data.DataRow l_drRow in l_dtData.Rows)
            {
                // AddRow(1, -1) appends one row at the end, after which RowCount is that row's
                // 1-based number.
                l_sboMatrix.AddRow(1, -1);
                int l_iRow = l_sboMatrix.RowCount;
                foreach (SAP.Column l_sboColumn in l_sboMatrix.Columns)
                {
                    string l_sValue = null;
                    // Value priority: "#" gets the row number, then a result column named like the
                    // column UID, then one named like the bound alias. Example: column "C1" bound
                    // to alias "ItemCode" takes the ItemCode result column when there is no "C1"
                    // column.
                    if (l_sboColumn.UniqueID == "#")
                        l_sValue = l_iRow.ToString();
                    else if (l_dtData.Columns.Contains(l_sboColumn.UniqueID))
                        l_sValue = l_drRow[l_sboColumn.UniqueID].ToString();
                    else if (l_sboColumn.DataBind.Alias != "" && l_dtData.Columns.Contains(l_sboColumn.DataBind.Alias))
                        l_sValue = l_drRow[l_sboColumn.DataBind.Alias].ToString();
                    // Columns without a match are left untouched rather than cleared.
                    if (l_sValue != null)
                        CALLAZA_m_SetSpecificValue(l_sboColumn.Cells.Item(l_iRow).Specific, l_sboColumn.Type, l_sValue);
                }
            }
        }

        /// <summary>
        /// Points a linked button at a business object: its kind and the object type code (e.g. "18").
        /// </summary>
        public void CALLAZA_m_LinkToBObject(SAP.Form callaza_a_sboForm, string callaza_a_sItemUID, SAP.BoLinkedObject callaza_a_LinkedObject, string callaza_a_sValue)
        {
            // The cast assumes the item is a linked button.
            SAP.LinkedButton l_sboLinkedButton = (SAP.LinkedButton)callaza_a_sboForm.Items.Item(callaza_a_sItemUID).Specific;
            l_sboLinkedButton.LinkedObject = callaza_a_LinkedObject;
            // The object type is set as a text code after the link kind.
            l_sboLinkedButton.LinkedObjectType = callaza_a_sValue;
        }

        private static void CALLAZA_m_SetSpecificValue(object callaza_a_oSpecific, SAP.BoFormItemTypes callaza_a_Type, string callaza_a_sValue)
        {
            // Any type not listed falls to the default branch and is treated as an edit text.
            switch (callaza_a_Type)
            {
                // Selects by the valid value, not by its description.
                case SAP.BoFormItemTypes.it_COMBO_BOX:
                    ((SAP.ComboBox)callaza_a_oSpecific).Select(callaza_a_sValue, SAP.BoSearchKey.psk_ByValue);
                    break;
                case SAP.BoFormItemTypes.it_CHECK_BOX:
                    SAP.CheckBox l_sboCheckBox = (SAP.CheckBox)callaza_a_oSpecific;
                    // Checked only when the text equals ValOn exactly; any other text, including
                    // ValOff or "", unchecks the box.
                    l_sboCheckBox.Checked = callaza_a_sValue == l_sboCheckBox.ValOn;
                    break;
                case SAP.BoFormItemTypes.it_OPTION_BUTTON:
                    SAP.OptionBtn l_sboOptionBtn = (SAP.OptionBtn)callaza_a_oSpecific;
                    // A matching ValOn selects the button; any other text changes nothing, so an
                    // option button is never cleared here.
                    if (callaza_a_sValue == l_sboOptionBtn.ValOn) l_sboOptionBtn.Select();
                    break;
                case SAP.BoFormItemTypes.it_STATIC:
                    ((SAP.StaticText)callaza_a_oSpecific).Caption = callaza_a_sValue;
                    break;
                case SAP.BoFormItemTypes.it_BUTTON:
                    ((SAP.Button)callaza_a_oSpecific).Caption = callaza_a_sValue;
                    break;
                default:
                    ((SAP.EditText)callaza_a_oSpecific).Value = callaza_a_sValue;
                    break;
            }
        }

        private static string CALLAZA_m_GetSpecificValue(object callaza_a_oSpecific, SAP.BoFormItemTypes callaza_a_Type)
        {
            // Mirrors CALLAZA_m_SetSpecificValue for the same item types.
            switch (callaza_a_Type)
            {
                case SAP.BoFormItemTypes.it_COMBO_BOX:
                    return ((SAP.ComboBox)callaza_a_oSpecific).Value ?? "";
                case SAP.BoFormItemTypes.it_CHECK_BOX:
                    SAP.CheckBox l_sboCheckBox = (SAP.CheckBox)callaza_a_oSpecific;
                    // Returns ValOn or ValOff, the same texts the setter compares against.
                    return l_sboCheckBox.Checked ? l_sboCheckBox.ValOn : l_sboCheckBox.ValOff;
                case SAP.BoFormItemTypes.it_OPTION_BUTTON:
                    SAP.OptionBtn l_sboOptionBtn = (SAP.OptionBtn)callaza_a_oSpecific;
                    // An unselected button gives "", so a group is read by asking each of its
                    // buttons.
                    return l_sboOptionBtn.Selected ? l_sboOptionBtn.ValOn : "";
                case SAP.BoFormItemTypes.it_STATIC:
                    return ((SAP.StaticText)callaza_a_oSpecific).Caption;
                case SAP.BoFormItemTypes.it_BUTTON:
                    return ((SAP.Button)callaza_a_oSpecific).Caption;
                default:
                    // A null value from an edit text is returned as "".
                    return ((SAP.EditText)callaza_a_oSpecific).Value ?? "";
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Settings row of the add-on (its table CALLAZA_p_TableNAS), every column as text.
        /// </summary>
        public Data.DataTable CALLAZA_m_GetNastavenia()
        {
            // Every occurrence of "callaza_parameter" in statement 3 is replaced by the add-on's
            // table name; the row comes back with all columns as text.
            return CALLAZA_m_GetDataTable(callaza_i_sSelectNastavenia.Replace("callaza_parameter", callaza_i_clsAddOn.CALLAZA_p_TableNAS), true);
        }

        /// <summary>
        /// Column of the main settings row (CALLAZA_m_GetNastaveniaMain()), "" when there is none.
        /// </summary>
        public string CALLAZA_m_GetNastaveniaMain(string callaza_a_sCode)
        {
            string sRetVal = "";
            try
            {
                // Only the first row is read, and only the column whose name equals the code; when
                // there are no rows or no such column the result stays "".
                Data.DataTable dtTemp = CALLAZA_m_GetNastaveniaMain();
                if (dtTemp.Rows.Count > 0)
                    if (dtTemp.Columns.Contains(callaza_a_sCode))
                        sRetVal = dtTemp.Rows[0][callaza_a_sCode].ToString();
            }
            #region catch
            catch (Exception exc)
            {
                // Failures go back to the caller unchanged.
                throw exc;
            }
            #endregion
            return sRetVal;
        }

        /// <summary>
        /// Parameter table (@CALLAZA_APAR): the value kept under section and key, "" when none.
        /// </summary>
        protected string m_GetParamTable(string a_sSection, string a_sKey)
        {
            // GetByKey both checks that the row exists and loads it; the code is built from
            // section and key exactly as in m_SetParamTable.
            Com.UserTable l_sboTable = CALLAZA_p_SboCompany.UserTables.Item(callaza_i_sTablePAR);
            if (!l_sboTable.GetByKey(CALLAZA_m_ParamCode(a_sSection, a_sKey)))
                return "";
            // The value is converted with the invariant culture.
            return Convert.ToString(l_sboTable.UserFields.Fields.Item("U_CALLAZA_VAL").Value, CultureInfo.InvariantCulture);
        }

        protected void m_SetParamTable(string a_sSection, string a_sKey, string a_sValue)
        {
            // Uses the same code as the reader, so reads and writes agree even when the code is
            // cut short.
            string l_sCode = CALLAZA_m_ParamCode(a_sSection, a_sKey);
            Com.UserTable l_sboTable = CALLAZA_p_SboCompany.UserTables.Item(callaza_i_sTablePAR);
            // When the row is found, GetByKey also loads it, so the Update below writes over that
            // row.
            bool l_bExists = l_sboTable.GetByKey(l_sCode);
            if (!l_bExists)
            {
                l_sboTable = CALLAZA_p_SboCompany.UserTables.Item(callaza_i_sTablePAR);
                // Code and Name both hold the combined code. Section and key are written only when
                // the row is created; an existing row keeps its original section and key fields.
                l_sboTable.Code = l_sCode;
                l_sboTable.Name = l_sCode;
                l_sboTable.UserFields.Fields.Item("U_CALLAZA_SECT").Value = a_sSection;
                l_sboTable.UserFields.Fields.Item("U_CALLAZA_KEY").Value = a_sKey;
            }
            l_sboTable.UserFields.Fields.Item("U_CALLAZA_VAL").Value = a_sValue;
            // Update for an existing row, Add for a new one; a nonzero return code becomes an
            // exception naming the table.
            CALLAZA_m_CheckResult(l_bExists ? l_sboTable.Update() : l_sboTable.Add(), callaza_i_sTablePAR);
        }

        private static string CALLAZA_m_ParamCode(string callaza_a_sSection, string callaza_a_sKey)
        {
            // Example: section "RPT_AB" and key "R1" give "RPT_AB|R1". The code is cut to 50
            // characters, so two pairs that differ only after the 50th character map to the same
            // row.
            string l_sCode = callaza_a_sSection + "|" + callaza_a_sKey;
            return l_sCode.Length > 50 ? l_sCode.Substring(0, 50) : l_sCode;
        }

        private void CALLAZA_m_CheckResult(int callaza_a_iResult, string callaza_a_sTable)
        {
            // A result of 0 means success for DI API Add and Update; any other value reads the
            // company's last error.
            if (callaza_a_iResult == 0) return;
            int l_iErrCode;
            string l_sErrMsg;
            CALLAZA_p_SboCompany.GetLastError(out l_iErrCode, out l_sErrMsg);
            // Message format: "<table> :: <error code>: <error text>".
            throw new Exception(callaza_a_sTable + " :: " + l_iErrCode.ToString() + ": " + l_sErrMsg);
        }

        /// <summary>
        /// Values of the company's administration the framework resolves (CompanyName, AdditionalIdNumber, PrintingHeader,
        /// Country, PhoneNumber1, TotalsAccuracy); false for any other code.
        /// </summary>
        public virtual bool CALLAZA_m_GetAdminInfo(string callaza_a_sCode, ref string callaza_a_sValue)
        {
            // Stays false, and callaza_a_sValue stays unchanged, for any code outside the six
            // listed.
            bool bRetVal = false;
            try
            {
                switch (callaza_a_sCode)
                {
                    case "CompanyName":
                    case "AdditionalIdNumber":
                    case "PrintingHeader":
                    case "Country":
                    case "PhoneNumber1":
                    case "TotalsAccuracy":
                        // Admin info is fetched fresh on every call, and only for the listed
                        // codes.
                        Com.AdminInfo l_sboAdminInfo = CALLAZA_p_SboCompany.GetCompanyService().GetAdminInfo();
                        // CompanyName and Country are read directly; the other codes are read by
                        // looking up a property of that name on the object's runtime type.
                        if (callaza_a_sCode == "CompanyName")
                            callaza_a_sValue = l_sboAdminInfo.CompanyName;
                        else if (callaza_a_sCode == "Country")
                            callaza_a_sValue = l_sboAdminInfo.Country;
                        else
                        {
                            System.Reflection.PropertyInfo l_piValue = l_sboAdminInfo.GetType().GetProperty(callaza_a_sCode);
                            // When no such property is found, break leaves the result false and
                            // callaza_a_sValue unchanged.
                            if (l_piValue == null) break;
                            // The value is turned into text with the invariant culture, so a
                            // numeric value such as TotalsAccuracy comes back as plain digits.
                            callaza_a_sValue = Convert.ToString(l_piValue.GetValue(l_sboAdminInfo, null), CultureInfo.InvariantCulture);
                        }
                        bRetVal = true;
                        break;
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
        /// Standard texts of a segment's business class (the segment overrides it; the framework keeps none).
        /// </summary>
        public virtual void CALLAZA_m_ReadStandardMessages()
        {
        }

        #endregion

        #region Modules and reports

        public bool CALLAZA_m_IsPermittedModul(string callaza_a_sModul, bool callaza_a_bUseDemo)
        {
            // Refuses silently, without a status bar message.
            return CALLAZA_m_IsPermittedModul(callaza_a_sModul, callaza_a_bUseDemo, false);
        }

        /// <summary>
        /// A module is permitted only in the trial (callaza_a_bUseDemo) and only where it is activated for the company
        /// (its row in the add-on's module table has ACT = Y); with callaza_a_bMessage a refusal is shown.
        /// </summary>
        public bool CALLAZA_m_IsPermittedModul(string callaza_a_sModul, bool callaza_a_bUseDemo, bool callaza_a_bMessage)
        {
            // Both conditions must hold; because of short-circuiting, the module table is not read
            // at all when callaza_a_bUseDemo is false.
            bool bRetVal = callaza_a_bUseDemo && CALLAZA_m_IsActiveModul(callaza_a_sModul);
            if (!bRetVal && callaza_a_bMessage)
                CALLAZA_m_ShowNotPermitted("CALLAZA_m_IsPermittedModul_01", callaza_a_sModul);
            return bRetVal;
        }

        public bool CALLAZA_m_IsPermittedModul(string callaza_a_sModul, string callaza_a_sSubModul, bool callaza_a_bUseDemo, bool callaza_a_bMessage)
        {
            // Both the "module" row and the "module;submodule" row must be active. Example: module
            // "M" with submodule "S" checks keys "M" and "M;S", and a refusal shows "M / S".
            bool bRetVal = callaza_a_bUseDemo && CALLAZA_m_IsActiveModul(callaza_a_sModul) && CALLAZA_m_IsActiveModul(callaza_a_sModul + ";" + callaza_a_sSubModul);
            if (!bRetVal && callaza_a_bMessage)
                CALLAZA_m_ShowNotPermitted("CALLAZA_m_IsPermittedModul_01", callaza_a_sModul + " / " + callaza_a_sSubModul);
            return bRetVal;
        }

        private bool CALLAZA_m_IsActiveModul(string callaza_a_sKey)
        {
            try
            {
                // The table name comes from CALLAZA_p_TableMODUL and the field is
                // U_<namespace>ACT; only the exact text "Y" counts as active.
                Com.UserTable l_sboTable = CALLAZA_p_SboCompany.UserTables.Item(CALLAZA_p_TableMODUL);
                return l_sboTable.GetByKey(callaza_a_sKey)
                    && Convert.ToString(l_sboTable.UserFields.Fields.Item("U_" + CALLAZA_p_TableNamespace + "ACT").Value) == "Y";
            }
            catch
            {
                // Any exception, such as a missing table or field, counts as inactive instead of
                // propagating.
                return false;
            }
        }

        /// <summary>
        /// Writes a module's row (callaza_a_bOverwrite) or adds it when it is missing.
        /// </summary>
        private void CALLAZA_m_WriteModul(string callaza_a_sKey, string callaza_a_sActive, string callaza_a_sDefault, bool callaza_a_bOverwrite)
        {
            string l_sTable = CALLAZA_p_TableMODUL;
            Com.UserTable l_sboTable = CALLAZA_p_SboCompany.UserTables.Item(l_sTable);
            bool l_bExists = l_sboTable.GetByKey(callaza_a_sKey);
            // An existing row is left untouched unless overwrite is requested; CALLAZA_m_SetModuls
            // relies on this to keep a company's own choice.
            if (l_bExists && !callaza_a_bOverwrite) return;
            if (!l_bExists)
            {
                l_sboTable = CALLAZA_p_SboCompany.UserTables.Item(l_sTable);
                // A new row gets the key as both Code and Name.
                l_sboTable.Code = callaza_a_sKey;
                l_sboTable.Name = callaza_a_sKey;
            }
            // ACT and DFLT are both written, in the fields of the add-on's namespace.
            l_sboTable.UserFields.Fields.Item("U_" + CALLAZA_p_TableNamespace + "ACT").Value = callaza_a_sActive;
            l_sboTable.UserFields.Fields.Item("U_" + CALLAZA_p_TableNamespace + "DFLT").Value = callaza_a_sDefault;
            // Update or Add, depending on whether the row was found; a failure throws with the
            // table name.
            CALLAZA_m_CheckResult(l_bExists ? l_sboTable.Update() : l_sboTable.Add(), l_sTable);
        }

        /// <summary>
        /// Module activation chosen in the generator: (module, active Y/N, default Y/N).
        /// </summary>
        public void CALLAZA_m_ActiveModuls(ArrayList callaza_a_alItems)
        {
            // Items 0 to 2 must be present. Overwrite is true, so the generator's choice replaces
            // an existing row.
            CALLAZA_m_WriteModul(callaza_a_alItems[0].ToString(), callaza_a_alItems[1].ToString(), callaza_a_alItems[2].ToString(), true);
        }

        /// <summary>
        /// Upgrade: (module, submodule, module default, submodule default); rows missing for the company are added with
        /// their default activation, existing rows are kept.
        /// </summary>
        public void CALLAZA_m_SetModuls(ArrayList callaza_a_alItems)
        {
            // The module row gets item 2 as both ACT and DFLT, and the "module;submodule" row gets
            // item 3 for both. Example: ("M", "S", "Y", "N") adds "M" active and "M;S" inactive
            // when they are missing.
            CALLAZA_m_WriteModul(callaza_a_alItems[0].ToString(), callaza_a_alItems[2].ToString(), callaza_a_alItems[2].ToString(), false);
            CALLAZA_m_WriteModul(callaza_a_alItems[0] + ";" + callaza_a_alItems[1], callaza_a_alItems[3].ToString(), callaza_a_alItems[3].ToString(), false);
        }

        /// <summary>
        /// Upgrade: keeps a report definition (key, values…) for the company; result line "key...T" or "key...F".
        /// </summary>
        public bool CALLAZA_m_SetRpts(ArrayList callaza_a_alItems, ref ArrayList callaza_a_alResult)
        {
            // Stored under the section "RPT_" followed by the add-on code.
            return CALLAZA_m_SetParamItems("RPT_", callaza_a_alItems, ref callaza_a_alResult);
        }

        public bool CALLAZA_m_SetRptSAPMenus(ArrayList callaza_a_alItems, ref ArrayList callaza_a_alResult)
        {
            // Same as CALLAZA_m_SetRpts, under the section "RPTM_" followed by the add-on code.
            return CALLAZA_m_SetParamItems("RPTM_", callaza_a_alItems, ref callaza_a_alResult);
        }

        private bool CALLAZA_m_SetParamItems(string callaza_a_sSection, ArrayList callaza_a_alItems, ref ArrayList callaza_a_alResult)
        {
            // The result list is replaced rather than appended to, so the caller receives exactly
            // one line.
            callaza_a_alResult = new ArrayList();
            // Read outside the try, so an empty list throws to the caller instead of producing an
            // "...F" line.
            string l_sKey = callaza_a_alItems[0].ToString();
            try
            {
                // The remaining items are joined with ";" and null items become "". Example:
                // ("R1", "a", "b") stores "a;b" under the code "RPT_<code>|R1", cut to 50
                // characters.
                string[] l_asValues = new string[callaza_a_alItems.Count - 1];
                for (int l_i = 1; l_i < callaza_a_alItems.Count; l_i++)
                    l_asValues[l_i - 1] = Convert.ToString(callaza_a_alItems[l_i]);
                m_SetParamTable(callaza_a_sSection + callaza_i_clsAddOn.CALLAZA_p_AddOnCode, l_sKey, string.Join(";", l_asValues));
                // Success line, e.g. "R1...T".
                callaza_a_alResult.Add(l_sKey + "...T");
                return true;
            }
            #region catch
            catch (Exception exc)
            {
                // Any failure while writing the table is caught here and reported as "R1
                // (<message>)...F" with false.
                callaza_a_alResult.Add(l_sKey + " (" + exc.Message + ")...F");
                return false;
            }
            #endregion
        }

        /// <summary>
        /// The current user may work with the object only as a superuser; with callaza_a_bMessage a refusal is shown.
        /// </summary>
        public bool CALLAZA_m_ObjectPermission(string callaza_a_sObject, bool callaza_a_bMessage)
        {
            // Statement 43 gets the current user's signature number in place of
            // "callaza_parameter1"; only a first value of exactly "Y" grants access, and an empty
            // result refuses. The object name is used only in the message.
            bool bRetVal = CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectSuperUser.Replace("callaza_parameter1", CALLAZA_p_SboCompany.UserSignature.ToString())) == "Y";
            if (!bRetVal && callaza_a_bMessage)
                CALLAZA_m_ShowNotPermitted("CALLAZA_m_ObjectPermission_01", callaza_a_sObject);
            return bRetVal;
        }

        private void CALLAZA_m_ShowNotPermitted(string callaza_a_sKey, string callaza_a_sWhat)
        {
            // Language text looked up for this base form and the given key, with %par1% replaced
            // by the module or object; shown as a short error.
            CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sBaseFormName, callaza_a_sKey).Replace("%par1%", callaza_a_sWhat),
                                                       SAP.BoMessageTime.bmt_Short, SAP.BoStatusBarMessageType.smt_Error);
        }

        #endregion

        #region Menus and upgrade mail

        /// <summary>
        /// Removes the menu entries prefix + each ";"-separated item that exist.
        /// </summary>
        public void CALLAZA_m_DeleteMenuItem(string callaza_a_sPrefix, string callaza_a_sMenuUIDs)
        {
            // Null becomes "". Split keeps empty pieces, which the check skips; prefix "AB_" with
            // "1;2;" removes "AB_1" and "AB_2" where they exist, and missing entries are ignored.
            foreach (string l_sItem in (callaza_a_sMenuUIDs ?? "").Split(';'))
            {
                string l_sUID = callaza_a_sPrefix + l_sItem;
                if (l_sItem != "" && CALLAZA_p_SboApplication.Menus.Exists(l_sUID))
                    CALLAZA_p_SboApplication.Menus.RemoveEx(l_sUID);
            }
        }

        /// <summary>
        /// Adds an upgraded add-on (name and version) to the subject of the upgrade message.
        /// </summary>
        public void m_PrepareUpgradeMail(bool a_bMain, ref CALLAZA.Base.AddOn.CALLAZA_AddOn a_clsAddOn, ref string a_sSubject)
        {
            // The first add-on starts the subject with the language text and a space; each later
            // one is appended after ", ", giving "<text> <name> <version>, <name> <version>".
            if (a_sSubject == "")
                a_sSubject = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sBaseFormName, "m_PrepareUpgradeMail_01") + " ";
            else
                a_sSubject += ", ";
            a_sSubject += a_clsAddOn.CALLAZA_p_AddOnName + " " + a_clsAddOn.CALLAZA_p_AddOnVersion;
        }

        /// <summary>
        /// Sends the upgrade message to the current user's inbox; a failure is only shown in the status bar.
        /// </summary>
        public void m_SendUpgradeMail(string a_sSubject)
        {
            try
            {
                Com.MessagesService l_sboMessagesService = (Com.MessagesService)CALLAZA_p_SboCompany.GetCompanyService().GetBusinessService(Com.ServiceTypes.MessagesService);
                Com.Message l_sboMessage = (Com.Message)l_sboMessagesService.GetDataInterface(Com.MessagesServiceDataInterfaces.msdiMessage);
                // The subject is cut to 254 characters; the body still ends with the full subject.
                l_sboMessage.Subject = a_sSubject.Length > 254 ? a_sSubject.Substring(0, 254) : a_sSubject;
                // Body placeholders: %par1% is the company name, %par2% the current local time as
                // yyyy-MM-dd HH:mm and %par3% the user name; a line break and the subject follow.
                l_sboMessage.Text = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sBaseFormName, "m_SendUpgradeMail_01")
                                        .Replace("%par1%", CALLAZA_p_SboCompany.CompanyName).Replace("%par2%", DateTime.Now.ToString("yyyy-MM-dd HH:mm"))
                                        .Replace("%par3%", CALLAZA_p_SboCompany.UserName) + "\r\n" + a_sSubject;
                // Adds one recipient, then takes the last entry of the zero-based collection to
                // fill it in.
                l_sboMessage.RecipientCollection.Add();
                Com.Recipient l_sboRecipient = l_sboMessage.RecipientCollection.Item(l_sboMessage.RecipientCollection.Count - 1);
                // Sent to the current user as an internal user, without an e-mail copy.
                l_sboRecipient.UserCode = CALLAZA_p_SboCompany.UserName;
                l_sboRecipient.UserType = Com.BoMsgRcpTypes.rt_InternalUser;
                l_sboRecipient.SendEmail = Com.BoYesNoEnum.tNO;
                l_sboMessagesService.SendMessage(l_sboMessage);
            }
            #region catch
            catch (Exception exc)
            {
                // Any failure becomes a short warning containing the exception message and is not
                // rethrown, so the caller carries on.
                CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sBaseFormName, "m_SendUpgradeMail_02").Replace("%par1%", exc.Message),
                                                           SAP.BoMessageTime.bmt_Short, SAP.BoStatusBarMessageType.smt_Warning);
            }
            #endregion
        }

        #endregion

        #endregion
    }
}
