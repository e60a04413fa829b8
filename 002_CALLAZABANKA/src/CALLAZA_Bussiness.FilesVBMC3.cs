/*
 * Builds bank payment order files for a payment series in three layouts. One writes a fixed-width
 * line per payment in the system ANSI encoding. The other two write tagged multi-line blocks in
 * code page 852, with the extensions .CFD and .SKI. Each method runs the same steps: it puts the
 * series and a grouping flag into callaza_i_sSelectPLPR_01, reads the payment rows, stops if the
 * result is a single ERR cell, gets the file name from CALLAZA_m_GetNextFileNameDB, and then
 * writes one record per row. Record data comes from CALLAZA_m_GetMyBankInfo, CALLAZA_m_GetBPInfo
 * and CALLAZA_m_GetBPBankInfo. On success the file is closed and marked ReadOnly and Archive, and
 * the method returns true with the path in the out parameter. On any exception the partial file is
 * removed, the series rows are deleted with callaza_i_sSelectDeleteBABO1, the message is shown and
 * the method returns false.
 */
namespace CALLAZA.BANKA
{
    using System;
    using System.Collections;
    using System.Data;
    using System.IO;
    using System.Text;

    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        /// <summary>
        /// Writes one fixed-width line per payment row, with fields joined and no separators, to
        /// sPathOut plus the obtained name plus sExt; the caller's extension is used as given.
        /// Returns false on an ERR result, on a failed name lookup or on any exception. In the
        /// first two cases callaza_a_sOutputFile stays empty.
        /// </summary>
        private bool CALLAZA_m_CreateFile_VB_SDF_Z(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            // bResult stays false until the file is fully written and its attributes are set.
            // Every early return and the catch path return it unchanged.
            bool bResult = false;
            callaza_a_sOutputFile = "";
            // Declared outside the try so the catch can close the half-written file before
            // deleting it.
            StreamWriter writer = null;
            try
            {
                string sLine;
                DataRow row;
                string sValue;
                Hashtable htBPBank;
                string sSelect = "";
                DataTable dtPayments = new DataTable();
                // Both branches build the same query and differ only in the Grouped flag, 1 or 0,
                // written into the SQL text.
                if (callaza_a_bGroupPayments)
                {
                    // Single quotes in the series are doubled before being put into the SQL text,
                    // so a series O'B becomes O''B inside the literal.
                    sSelect = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sSelect = sSelect.Replace("callaza_parameter(Grouped)", "1");
                    dtPayments = base.CALLAZA_m_GetDataTable(sSelect);
                }
                else
                {
                    sSelect = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sSelect = sSelect.Replace("callaza_parameter(Grouped)", "0");
                    dtPayments = base.CALLAZA_m_GetDataTable(sSelect);
                }
                // The query signals failure by returning exactly one row with one column named
                // ERR, holding an error code. Any other shape, including zero rows, is treated as
                // payment data, so an empty series still produces an empty file and returns true.
                if (((dtPayments != null) && (dtPayments.Rows.Count == 1)) && ((dtPayments.Columns.Count == 1) && (dtPayments.Columns[0].ColumnName == "ERR")))
                {
                    string sErrCode = dtPayments.Rows[0][0].ToString();
                    // The code is turned into message text using the add-on code and the
                    // CALLAZA_SP group. Every %par1% in it becomes a line break before the message
                    // box is shown, and no file is created.
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", sErrCode);
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "OK", "", "");
                    return bResult;
                }
                // On success callaza_a_sFileName is replaced by the name returned here. The path
                // built below and the delete in the catch both use this returned name.
                if (!this.CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                {
                    return bResult;
                }
                // Takes the last callaza_a_iLength characters of the name, e.g. name ABC0007 with
                // length 4 gives 0007. A name shorter than the length throws and lands in the
                // catch.
                string sFileId = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                // false truncates any existing file of that name. Encoding.Default is the system's
                // ANSI code page.
                writer = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.Default);
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                // Own bank data is read once and reused for every row; this layout uses only its
                // account entry.
                Hashtable htMyBank = this.CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
                // Manual enumeration with the finally below matches what foreach does, disposing
                // the enumerator when it implements IDisposable.
                IEnumerator enumerator = dtPayments.Rows.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        row = (DataRow) enumerator.Current;
                        // Partner master data and partner bank data are fetched again for each
                        // row.
                        Hashtable htBP = this.CALLAZA_m_GetBPInfo(row["CardCode"].ToString());
                        htBPBank = this.CALLAZA_m_GetBPBankInfo(row);
                        // The currency is forced to exactly three characters: padded right with
                        // spaces, then cut.
                        sValue = row["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3);
                        sLine = sValue;
                        // The amount is parsed, formatted with two decimals and left-padded with
                        // zeros to 12 characters. PadLeft never shortens, so the field is at least
                        // 12 characters wide.
                        sValue = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(row["Amount"].ToString()), 2, false);
                        sValue = sValue.PadLeft(12, '0');
                        sLine = sLine + sValue;
                        // Only the account part returned by CALLAZA_m_GetAccountOnlyFromAccount is
                        // written, zero-padded on the left and cut to 10, e.g. 123456 becomes
                        // 0000123456.
                        sValue = this.CALLAZA_m_GetAccountOnlyFromAccount(htMyBank["account"].ToString()).PadLeft(10, '0').Substring(0, 10);
                        sLine = sLine + sValue;
                        // DueDate is copied exactly as the query returns it, with no padding or
                        // cutting, so its width depends on the query.
                        sValue = row["DueDate"].ToString();
                        sLine = sLine + sValue;
                        // Text fields use the recurring 35-character rule: pad right with spaces,
                        // then take the first 35. Shorter values are padded and longer ones are
                        // truncated.
                        sValue = row["DocNum"].ToString().PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        // The advice text takes precedence, and the variable symbol is used only
                        // when Avizo is empty.
                        if (row["Avizo"].ToString() != "")
                        {
                            sValue = row["Avizo"].ToString().PadRight(35, ' ').Substring(0, 35);
                        }
                        else
                        {
                            sValue = row["VarSym"].ToString().PadRight(35, ' ').Substring(0, 35);
                        }
                        sLine = sLine + sValue;
                        sValue = row["Pozn"].ToString().PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        // An all-blank 35-character field is written as a placeholder; the same
                        // pattern below produces the other blank fields.
                        sValue = "".PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        // The first two characters of Charges become two one-character fields. A
                        // Charges value shorter than two characters makes Substring throw, and the
                        // file is abandoned in the catch.
                        sValue = row["Charges"].ToString().Substring(0, 1);
                        sLine = sLine + sValue;
                        sValue = row["Charges"].ToString().Substring(1, 1);
                        sLine = sLine + sValue;
                        // A constant single character follows the two charge flags.
                        sLine = sLine + "1";
                        // A non-empty constant symbol is padded to four digits and characters 1 to
                        // 3 are kept, e.g. 308 → 0308 → 308 and 0558 → 558, while 12345 yields
                        // 234. An empty symbol falls back to the fixed 120.
                        if (row["ConsSym"].ToString() != "")
                        {
                            sLine = sLine + row["ConsSym"].ToString().PadLeft(4, '0').Substring(1, 3);
                        }
                        else
                        {
                            sLine = sLine + "120";
                        }
                        // When BNBU is Y (in any case), the partner's bank account name becomes
                        // the beneficiary name; otherwise CardName is used.
                        if (htBP["BNBU"].ToString().ToUpper() == "Y")
                        {
                            // The name is split into two 35-character fields: characters 0–34,
                            // then 35–69 after padding to 70. Anything past 70 characters is
                            // dropped.
                            sValue = htBPBank["acctname"].ToString().PadRight(35, ' ').Substring(0, 35);
                            sLine = sLine + sValue;
                            sValue = htBPBank["acctname"].ToString().PadRight(70, ' ').Substring(35, 35);
                            sLine = sLine + sValue;
                        }
                        else
                        {
                            sValue = row["CardName"].ToString().PadRight(35, ' ').Substring(0, 35);
                            sLine = sLine + sValue;
                            sValue = row["CardName"].ToString().PadRight(70, ' ').Substring(35, 35);
                            sLine = sLine + sValue;
                        }
                        // Partner street, city and country follow, each as a 35-character field,
                        // then one blank field.
                        sValue = htBP["street"].ToString().PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        sValue = htBP["city"].ToString().PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        sValue = htBP["country"].ToString().PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        sValue = "".PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        // The SWIFT code is padded or cut to 11 characters, and 12 blanks follow
                        // it.
                        sValue = htBPBank["swift"].ToString().PadRight(11, ' ').Substring(0, 11);
                        sLine = sLine + sValue;
                        sValue = "".PadRight(12, ' ').Substring(0, 12);
                        sLine = sLine + sValue;
                        // The bank name uses the same 35+35 split as the beneficiary name.
                        sValue = htBPBank["name"].ToString().PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        sValue = htBPBank["name"].ToString().PadRight(70, ' ').Substring(35, 35);
                        sLine = sLine + sValue;
                        sValue = htBPBank["street"].ToString().PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        // The bank city is trimmed; when nothing is left, the branch value takes
                        // its place before padding to 35.
                        sValue = htBPBank["city"].ToString().Trim();
                        sValue = (sValue == "") ? htBPBank["branch"].ToString() : sValue;
                        sValue = sValue.PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        // Four blank 35-character fields follow the bank city.
                        sValue = "".PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        sValue = "".PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        sValue = "".PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        sValue = "".PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        // The bank country code is forced to three characters.
                        sValue = htBPBank["countrycode"].ToString().PadRight(3, ' ').Substring(0, 3);
                        sLine = sLine + sValue;
                        // Spaces are removed from the IBAN before it is padded or cut to 34, so
                        // AB12 3456 becomes AB123456 followed by 26 spaces.
                        sValue = row["IBAN"].ToString().Replace(" ", "").PadRight(34, ' ').Substring(0, 34);
                        sLine = sLine + sValue;
                        // The fully assembled line passes through CALLAZA_m_PrekodujRetazec just
                        // before it is written.
                        sLine = base.CALLAZA_m_PrekodujRetazec(sLine, "", false);
                        writer.WriteLine(sLine);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                // The writer is flushed and closed first so the attributes are set on a complete
                // file. Success is reported only after the file is marked ReadOnly and Archive.
                writer.Flush();
                writer.Close();
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                bResult = true;
            }
            catch (Exception exception)
            {
                // Cleanup is best-effort: the writer is closed and the file deleted, and any error
                // from either is swallowed so the original exception message is still shown.
                if (writer != null)
                {
                    try
                    {
                        writer.Close();
                        // The assignment inside the call also sets callaza_a_sOutputFile, so on
                        // failure the out value names the file just deleted.
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                    catch
                    {
                    }
                }
                // Only this catch path removes the series rows with callaza_i_sSelectDeleteBABO1;
                // the ERR and file-name early returns leave them in place. An empty series skips
                // the delete, and errors from it are swallowed.
                try
                {
                    if (callaza_a_sSeries != "")
                    {
                        string sCommand = this.callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries.Replace("'", "''"));
                        base.CALLAZA_m_ExecSQLCommand(sCommand);
                    }
                }
                catch
                {
                }
                // The raw exception text is shown, and the method returns false.
                base.CALLAZA_p_SboApplication.MessageBox(exception.Message, 1, "", "", "");
            }
            return bResult;
        }

        /// <summary>
        /// Writes a tagged multi-line layout. Each payment becomes a block of lines prefixed HD:,
        /// KC:, UD:, DI:, up to three address lines, UK:, AK:, KI:, EC:, ZK: and AV:. Two trailer
        /// lines, S1: and S3:, close the file.
        /// </summary>
        private bool CALLAZA_m_CreateFile_MC3_2CZ_T(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool bResult = false;
            callaza_a_sOutputFile = "";
            StreamWriter writer = null;
            // The extension argument is ignored and replaced with .CFD. That value is then passed
            // to the file-name lookup and used by the delete path.
            callaza_a_sExt = ".CFD";
            try
            {
                // iRecord counts rows as they are written. It numbers each HD: line and becomes
                // the count on S1:.
                int iRecord = 0;
                string sLine;
                DataRow row;
                Hashtable htBPBank;
                string sSelect = "";
                DataTable dtPayments = new DataTable();
                if (callaza_a_bGroupPayments)
                {
                    sSelect = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sSelect = sSelect.Replace("callaza_parameter(Grouped)", "1");
                    dtPayments = base.CALLAZA_m_GetDataTable(sSelect);
                }
                else
                {
                    sSelect = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sSelect = sSelect.Replace("callaza_parameter(Grouped)", "0");
                    dtPayments = base.CALLAZA_m_GetDataTable(sSelect);
                }
                if (((dtPayments != null) && (dtPayments.Rows.Count == 1)) && ((dtPayments.Columns.Count == 1) && (dtPayments.Columns[0].ColumnName == "ERR")))
                {
                    string sErrCode = dtPayments.Rows[0][0].ToString();
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", sErrCode);
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "OK", "", "");
                    return bResult;
                }
                if (!this.CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                {
                    return bResult;
                }
                string sValue = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                // Code page 852 is requested explicitly, unlike the fixed-width layout, which
                // writes with Encoding.Default.
                writer = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.GetEncoding(852));
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                Hashtable htMyBank = this.CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
                // dTotal adds up every parsed amount and becomes the total on the S1: trailer.
                decimal dTotal = 0M;
                string sAddress1 = "";
                string sAddress2 = "";
                string sAddress3 = "";
                // The company address lines are fetched once, before the loop, and repeated in
                // every payment block.
                this.CALLAZA_m_GetCompanyAddresses(out sAddress1, out sAddress2, out sAddress3, false);
                // Addresses are upper-cased, cut to 35 and trimmed. An empty one is
                // skipped below.
                sAddress1 = sAddress1.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                sAddress2 = sAddress2.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                sAddress3 = sAddress3.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                IEnumerator enumerator = dtPayments.Rows.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        // Incremented before use, so the first HD: line carries 1.
                        iRecord++;
                        row = (DataRow) enumerator.Current;
                        dTotal += base.CALLAZA_m_ParseDecimal(row["Amount"].ToString());
                        Hashtable htBP = this.CALLAZA_m_GetBPInfo(row["CardCode"].ToString());
                        htBPBank = this.CALLAZA_m_GetBPBankInfo(row);
                        // The HD: line holds the constant 11, DueDate without its first two
                        // characters, the own bank code, the record number and the partner bank
                        // code, separated by single spaces.
                        sLine = "HD:";
                        sLine = sLine + "11 ";
                        // Substring(2) drops the first two characters, e.g. an eight-character
                        // value keeps its last six. A value shorter than two characters throws.
                        sValue = row["DueDate"].ToString().Substring(2);
                        sLine = sLine + sValue + " ";
                        // The own bank code is zero-padded on the left to four and cut to four,
                        // e.g. 800 → 0800 and 12345 → 1234. The partner code below goes through
                        // CALLAZA_m_GetPureBankCode and the same rule.
                        sValue = htMyBank["bankcode"].ToString().PadLeft(4, '0').Substring(0, 4);
                        sLine = sLine + sValue + " ";
                        sValue = iRecord.ToString();
                        sLine = sLine + sValue + " ";
                        sValue = this.CALLAZA_m_GetPureBankCode(row["BankCode"].ToString()).PadLeft(4, '0').Substring(0, 4);
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "KC:";
                        // The two-decimal amount text loses its dot, so a formatted 1234.50 is
                        // written as 123450.
                        sValue = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(row["Amount"].ToString()), 2, false).Replace(".", "");
                        sLine = sLine + sValue + " ";
                        // A fixed block of six zeros sits between the amount and the currency.
                        sLine = sLine + "000000 ";
                        // The currency is forced to three characters and upper-cased.
                        sValue = row["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        // UD: carries the own account, split into prefix and number by the two
                        // account helpers, each followed by a space.
                        sLine = "UD:";
                        sValue = this.CALLAZA_m_GetPrefixOnlyFromAccount(htMyBank["account"].ToString());
                        sLine = sLine + sValue + " ";
                        sValue = this.CALLAZA_m_GetAccountOnlyFromAccount(htMyBank["account"].ToString());
                        sLine = sLine + sValue + " ";
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "DI:";
                        // The company name is read into sValue through the ref argument, then
                        // upper-cased, cut to 35 and trimmed.
                        this.CALLAZA_m_GetAdminInfo("CompanyName", ref sValue);
                        sValue = sValue.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        // Empty addresses produce no line. Non-empty ones are written as
                        // continuation lines that start with three spaces and carry no tag.
                        if (sAddress1 != "")
                        {
                            sLine = "   " + sAddress1;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        }
                        if (sAddress2 != "")
                        {
                            sLine = "   " + sAddress2;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        }
                        if (sAddress3 != "")
                        {
                            sLine = "   " + sAddress3;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        }
                        // UK: splits the partner account from the row's Account column the same
                        // way UD: does, with no padding.
                        sLine = "UK:";
                        sValue = this.CALLAZA_m_GetPrefixOnlyFromAccount(row["Account"].ToString());
                        sLine = sLine + sValue + " ";
                        sValue = this.CALLAZA_m_GetAccountOnlyFromAccount(row["Account"].ToString());
                        sLine = sLine + sValue + " ";
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "AK:";
                        // A special symbol of ten zeros is reduced to a single 0; any other value
                        // is written unchanged.
                        sValue = row["SpecSym"].ToString();
                        sValue = (sValue == "0000000000") ? "0" : sValue;
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "KI:";
                        // Same BNBU choice as in the fixed-width layout, but the name is
                        // upper-cased, cut to 35 and trimmed instead of split.
                        if (htBP["BNBU"].ToString().ToUpper() == "Y")
                        {
                            sValue = htBPBank["acctname"].ToString().ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                        }
                        else
                        {
                            sValue = row["CardName"].ToString().ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                        }
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "EC:";
                        // The constant symbol is written unpadded here, unlike the three-digit
                        // form in the fixed-width layout.
                        sValue = row["ConsSym"].ToString();
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "ZK:";
                        // Avizo takes precedence over VarSym here as well, and both are written
                        // without padding.
                        if (row["Avizo"].ToString() != "")
                        {
                            sValue = row["Avizo"].ToString();
                        }
                        else
                        {
                            sValue = row["VarSym"].ToString();
                        }
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "AV:";
                        sValue = row["Pozn"].ToString();
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                // The S1: trailer holds the record count zero-padded to nine digits, e.g. 3 rows →
                // 000000003, then the total with its dot removed.
                sLine = "S1:";
                sValue = iRecord.ToString().PadLeft(9, '0').Substring(0, 9);
                sLine = sLine + sValue + " ";
                sValue = base.CALLAZA_m_TransformNumberToString(dTotal, 2, false).Replace(".", "");
                sLine = sLine + sValue;
                writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                // S3: is always 000000000 followed by 000, whatever the data.
                sLine = "S3:";
                sValue = "0".PadLeft(9, '0').Substring(0, 9);
                sLine = sLine + sValue + " ";
                sValue = "000";
                sLine = sLine + sValue;
                writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                writer.Flush();
                writer.Close();
                // As in the fixed-width layout, success is reported only after the file is closed
                // and flagged ReadOnly and Archive.
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                bResult = true;
            }
            catch (Exception exception)
            {
                // Failure handling matches the fixed-width method: a best-effort close and delete
                // using the .CFD path, then the series delete and the raw exception message.
                if (writer != null)
                {
                    try
                    {
                        writer.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                    catch
                    {
                    }
                }
                try
                {
                    if (callaza_a_sSeries != "")
                    {
                        string sCommand = this.callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries.Replace("'", "''"));
                        base.CALLAZA_m_ExecSQLCommand(sCommand);
                    }
                }
                catch
                {
                }
                base.CALLAZA_p_SboApplication.MessageBox(exception.Message, 1, "", "", "");
            }
            return bResult;
        }

        /// <summary>
        /// Writes the same tagged block layout and trailers as the .CFD writer. It adds AD: and ZD:
        /// lines, puts the company name on UD:, and pads several fields to fixed widths.
        /// </summary>
        private bool CALLAZA_m_CreateFile_MC3_2SK_T(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool bResult = false;
            callaza_a_sOutputFile = "";
            StreamWriter writer = null;
            // The extension argument is replaced with .SKI before the file name is looked up.
            callaza_a_sExt = ".SKI";
            try
            {
                int iRecord = 0;
                string sLine;
                DataRow row;
                Hashtable htBPBank;
                string sSelect = "";
                DataTable dtPayments = new DataTable();
                if (callaza_a_bGroupPayments)
                {
                    sSelect = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sSelect = sSelect.Replace("callaza_parameter(Grouped)", "1");
                    dtPayments = base.CALLAZA_m_GetDataTable(sSelect);
                }
                else
                {
                    sSelect = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sSelect = sSelect.Replace("callaza_parameter(Grouped)", "0");
                    dtPayments = base.CALLAZA_m_GetDataTable(sSelect);
                }
                if (((dtPayments != null) && (dtPayments.Rows.Count == 1)) && ((dtPayments.Columns.Count == 1) && (dtPayments.Columns[0].ColumnName == "ERR")))
                {
                    string sErrCode = dtPayments.Rows[0][0].ToString();
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", sErrCode);
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "OK", "", "");
                    return bResult;
                }
                if (!this.CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                {
                    return bResult;
                }
                string sValue = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                writer = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.GetEncoding(852));
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                Hashtable htMyBank = this.CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
                decimal dTotal = 0M;
                string sAddress1 = "";
                string sAddress2 = "";
                string sAddress3 = "";
                this.CALLAZA_m_GetCompanyAddresses(out sAddress1, out sAddress2, out sAddress3, false);
                // Unlike the .CFD writer, the addresses are not trimmed, so each continuation line
                // keeps the full 35 characters, trailing spaces included.
                sAddress1 = sAddress1.ToUpper().PadRight(35, ' ').Substring(0, 35);
                sAddress2 = sAddress2.ToUpper().PadRight(35, ' ').Substring(0, 35);
                sAddress3 = sAddress3.ToUpper().PadRight(35, ' ').Substring(0, 35);
                IEnumerator enumerator = dtPayments.Rows.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        iRecord++;
                        row = (DataRow) enumerator.Current;
                        dTotal += base.CALLAZA_m_ParseDecimal(row["Amount"].ToString());
                        Hashtable htBP = this.CALLAZA_m_GetBPInfo(row["CardCode"].ToString());
                        htBPBank = this.CALLAZA_m_GetBPBankInfo(row);
                        sLine = "HD:";
                        sLine = sLine + "11 ";
                        sValue = row["DueDate"].ToString().Substring(2);
                        sLine = sLine + sValue + " ";
                        sValue = htMyBank["bankcode"].ToString().PadLeft(4, '0').Substring(0, 4);
                        sLine = sLine + sValue + " ";
                        sValue = iRecord.ToString();
                        sLine = sLine + sValue + " ";
                        sValue = this.CALLAZA_m_GetPureBankCode(row["BankCode"].ToString()).PadLeft(4, '0').Substring(0, 4);
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "KC:";
                        sValue = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(row["Amount"].ToString()), 2, false).Replace(".", "");
                        sLine = sLine + sValue + " ";
                        sLine = sLine + "000000 ";
                        sValue = row["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "UD:";
                        sValue = this.CALLAZA_m_GetPrefixOnlyFromAccount(htMyBank["account"].ToString());
                        sLine = sLine + sValue + " ";
                        // The own account number is zero-padded to 10 and cut. The company name is
                        // then appended to the same UD: line, not upper-cased and padded or cut to
                        // 20.
                        sValue = this.CALLAZA_m_GetAccountOnlyFromAccount(htMyBank["account"].ToString()).PadLeft(10, '0').Substring(0, 10);
                        sLine = sLine + sValue + " ";
                        this.CALLAZA_m_GetAdminInfo("CompanyName", ref sValue);
                        sValue = sValue.PadRight(20, ' ').Substring(0, 20);
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "AD:";
                        // AD: writes the special symbol that AK: repeats below, using the same
                        // ten-zeros-to-0 rule.
                        sValue = row["SpecSym"].ToString();
                        sValue = (sValue == "0000000000") ? "0" : sValue;
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "DI:";
                        this.CALLAZA_m_GetAdminInfo("CompanyName", ref sValue);
                        // The DI: company name is upper-cased and fixed at 35 characters, without
                        // trimming.
                        sValue = sValue.ToUpper().PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        // The emptiness test trims first, because the stored addresses are padded
                        // to 35 and would never equal an empty string.
                        if (sAddress1.Trim() != "")
                        {
                            sLine = "   " + sAddress1;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        }
                        if (sAddress2.Trim() != "")
                        {
                            sLine = "   " + sAddress2;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        }
                        if (sAddress3.Trim() != "")
                        {
                            sLine = "   " + sAddress3;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        }
                        sLine = "UK:";
                        sValue = this.CALLAZA_m_GetPrefixOnlyFromAccount(row["Account"].ToString());
                        sLine = sLine + sValue + " ";
                        sValue = this.CALLAZA_m_GetAccountOnlyFromAccount(row["Account"].ToString());
                        sLine = sLine + sValue + " ";
                        // With BNBU set to Y, the bank account name is padded to 20 but not cut,
                        // so a longer name is written in full. Otherwise 20 spaces follow the
                        // account.
                        if (htBP["BNBU"].ToString().ToUpper() == "Y")
                        {
                            sValue = htBPBank["acctname"].ToString().PadRight(20, ' ');
                        }
                        else
                        {
                            sValue = "".PadRight(20, ' ');
                        }
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "AK:";
                        sValue = row["SpecSym"].ToString();
                        sValue = (sValue == "0000000000") ? "0" : sValue;
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "KI:";
                        if (htBP["BNBU"].ToString().ToUpper() == "Y")
                        {
                            sValue = htBPBank["acctname"].ToString().ToUpper().PadRight(35, ' ').Substring(0, 35);
                        }
                        else
                        {
                            sValue = row["CardName"].ToString().ToUpper().PadRight(35, ' ').Substring(0, 35);
                        }
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "EC:";
                        // The constant symbol is left-padded to four and its first four characters
                        // are kept, e.g. 308 → 0308 and 12345 → 1234.
                        sValue = row["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        // ZD: and ZK: carry the same value: Avizo if present, otherwise VarSym,
                        // zero-padded on the left to 10 and cut to its first 10 characters.
                        sLine = "ZD:";
                        if (row["Avizo"].ToString() != "")
                        {
                            sValue = row["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            sValue = row["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "ZK:";
                        if (row["Avizo"].ToString() != "")
                        {
                            sValue = row["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            sValue = row["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                        sLine = "AV:";
                        // The note is fixed at 35 characters here, padded or cut.
                        sValue = row["Pozn"].ToString().PadRight(35, ' ').Substring(0, 35);
                        sLine = sLine + sValue;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                // The trailers are built exactly as in the .CFD writer, from iRecord and dTotal.
                sLine = "S1:";
                sValue = iRecord.ToString().PadLeft(9, '0').Substring(0, 9);
                sLine = sLine + sValue + " ";
                sValue = base.CALLAZA_m_TransformNumberToString(dTotal, 2, false).Replace(".", "");
                sLine = sLine + sValue;
                writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                sLine = "S3:";
                sValue = "0".PadLeft(9, '0').Substring(0, 9);
                sLine = sLine + sValue + " ";
                sValue = "000";
                sLine = sLine + sValue;
                writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(sLine, "", false));
                writer.Flush();
                writer.Close();
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                bResult = true;
            }
            catch (Exception exception)
            {
                // Failure cleanup matches the other two writers, here removing the .SKI file.
                if (writer != null)
                {
                    try
                    {
                        writer.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                    catch
                    {
                    }
                }
                try
                {
                    if (callaza_a_sSeries != "")
                    {
                        string sCommand = this.callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries.Replace("'", "''"));
                        base.CALLAZA_m_ExecSQLCommand(sCommand);
                    }
                }
                catch
                {
                }
                base.CALLAZA_p_SboApplication.MessageBox(exception.Message, 1, "", "", "");
            }
            return bResult;
        }
    }
}
