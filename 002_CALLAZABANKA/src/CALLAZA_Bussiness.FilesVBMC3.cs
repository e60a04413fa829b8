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
        /// Writes one fixed-width line per payment row of the series, using the system ANSI code
        /// page. Returns true only after the file is closed and set read-only. On an ERR result or
        /// a failed numbering it returns false and touches no file. On an exception the partial
        /// file and the series records are removed.
        /// </summary>
        private bool CALLAZA_m_CreateFile_VB_SDF_Z(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool flag = false;
            callaza_a_sOutputFile = "";
            StreamWriter writer = null;
            try
            {
                string str;
                DataRow row;
                string str2;
                Hashtable hashtable2;
                string text = "";
                DataTable table2 = new DataTable();
                if (callaza_a_bGroupPayments)
                {
                    // Apostrophes in the series are doubled before it goes into a quoted SQL
                    // literal. The two branches differ only in the Grouped flag, 1 or 0.
                    text = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    text = text.Replace("callaza_parameter(Grouped)", "1");
                    table2 = base.CALLAZA_m_GetDataTable(text);
                }
                else
                {
                    text = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    text = text.Replace("callaza_parameter(Grouped)", "0");
                    table2 = base.CALLAZA_m_GetDataTable(text);
                }
                // A single row with a single column named ERR signals a rejected series. Its value
                // is an error code, not a payment. The method returns false before any number is
                // taken or any file is opened.
                if (((table2 != null) && (table2.Rows.Count == 1)) && ((table2.Columns.Count == 1) && (table2.Columns[0].ColumnName == "ERR")))
                {
                    string str3 = table2.Rows[0][0].ToString();
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", str3);
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "OK", "", "");
                    return flag;
                }
                // The numbered name replaces the incoming file name and is used for both the
                // writer and the cleanup path. If numbering fails, the method returns false with
                // no file created.
                if (!this.CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                {
                    return flag;
                }
                string text2 = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                // Passing false overwrites any file already at this path.
                writer = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.Default);
                // The output path is set only after the writer opens. If the constructor throws,
                // writer stays null and the catch deletes nothing.
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                Hashtable hashtable = this.CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
                IEnumerator enumerator = table2.Rows.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        row = (DataRow) enumerator.Current;
                        Hashtable hashtable3 = this.CALLAZA_m_GetBPInfo(row["CardCode"].ToString());
                        hashtable2 = this.CALLAZA_m_GetBPBankInfo(row);
                        // Padding and then cutting gives exactly three characters: EU becomes "EU
                        // " and a longer code is cut to three.
                        str2 = row["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3);
                        str = str2;
                        // Each record is a fixed-width line, so every field must keep its width.
                        // PadLeft never shortens, so an amount string over 12 characters widens
                        // the line and shifts every later field.
                        str2 = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(row["Amount"].ToString()), 2, false);
                        str2 = str2.PadLeft(12, '0');
                        str = str + str2;
                        // Only the leftmost ten characters are kept, so a longer account number
                        // loses its trailing digits.
                        str2 = this.CALLAZA_m_GetAccountOnlyFromAccount(hashtable["account"].ToString()).PadLeft(10, '0').Substring(0, 10);
                        str = str + str2;
                        // DueDate is written unpadded, so its width depends on the query's output.
                        str2 = row["DueDate"].ToString();
                        str = str + str2;
                        str2 = row["DocNum"].ToString().PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        // Avizo takes precedence over the variable symbol whenever it is
                        // non-empty.
                        if (row["Avizo"].ToString() != "")
                        {
                            str2 = row["Avizo"].ToString().PadRight(35, ' ').Substring(0, 35);
                        }
                        else
                        {
                            str2 = row["VarSym"].ToString().PadRight(35, ' ').Substring(0, 35);
                        }
                        str = str + str2;
                        str2 = row["Pozn"].ToString().PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = "".PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        // Charges must hold at least two characters. A shorter value makes
                        // Substring throw, which aborts the file through the catch below.
                        str2 = row["Charges"].ToString().Substring(0, 1);
                        str = str + str2;
                        str2 = row["Charges"].ToString().Substring(1, 1);
                        str = str + str2;
                        str = str + "1";
                        if (row["ConsSym"].ToString() != "")
                        {
                            // PadLeft(4) then Substring(1, 3) keeps characters two to four, so "1"
                            // becomes "001", "308" stays "308" and "12345" becomes "234". An empty
                            // symbol is written as 120.
                            str = str + row["ConsSym"].ToString().PadLeft(4, '0').Substring(1, 3);
                        }
                        else
                        {
                            str = str + "120";
                        }
                        // For BNBU set to Y, in either case, the bank account name replaces the
                        // partner name.
                        if (hashtable3["BNBU"].ToString().ToUpper() == "Y")
                        {
                            str2 = hashtable2["acctname"].ToString().PadRight(35, ' ').Substring(0, 35);
                            str = str + str2;
                            // PadRight(70).Substring(35, 35) gives characters 36 to 70 as a second
                            // 35-character name field. Anything past 70 characters is dropped.
                            str2 = hashtable2["acctname"].ToString().PadRight(70, ' ').Substring(35, 35);
                            str = str + str2;
                        }
                        else
                        {
                            str2 = row["CardName"].ToString().PadRight(35, ' ').Substring(0, 35);
                            str = str + str2;
                            str2 = row["CardName"].ToString().PadRight(70, ' ').Substring(35, 35);
                            str = str + str2;
                        }
                        str2 = hashtable3["street"].ToString().PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = hashtable3["city"].ToString().PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = hashtable3["country"].ToString().PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = "".PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = hashtable2["swift"].ToString().PadRight(11, ' ').Substring(0, 11);
                        str = str + str2;
                        str2 = "".PadRight(12, ' ').Substring(0, 12);
                        str = str + str2;
                        str2 = hashtable2["name"].ToString().PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = hashtable2["name"].ToString().PadRight(70, ' ').Substring(35, 35);
                        str = str + str2;
                        str2 = hashtable2["street"].ToString().PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        // A blank city falls back to the branch value.
                        str2 = hashtable2["city"].ToString().Trim();
                        str2 = (str2 == "") ? hashtable2["branch"].ToString() : str2;
                        str2 = str2.PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = "".PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = "".PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = "".PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = "".PadRight(35, ' ').Substring(0, 35);
                        str = str + str2;
                        str2 = hashtable2["countrycode"].ToString().PadRight(3, ' ').Substring(0, 3);
                        str = str + str2;
                        // Spaces are removed from the IBAN before it is padded to 34.
                        str2 = row["IBAN"].ToString().Replace(" ", "").PadRight(34, ' ').Substring(0, 34);
                        str = str + str2;
                        // Recoding is applied once to the whole assembled line.
                        str = base.CALLAZA_m_PrekodujRetazec(str, "", false);
                        writer.WriteLine(str);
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
                // The writer is closed before the attributes change. Only a fully written file is
                // marked read-only.
                writer.Flush();
                writer.Close();
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                flag = true;
            }
            catch (Exception exception)
            {
                // The catch runs only for exceptions after the ERR check. The partial file is
                // closed and deleted so no half-written order stays on disk. The path is rebuilt
                // from the numbered file name. The empty catch keeps a cleanup failure from hiding
                // the original message shown below.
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
                // The run's records for this series are removed so the run can be repeated. This
                // is skipped for an empty series. Apostrophes are doubled, as in the select.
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
                // The original exception message is shown, not a cleanup error.
                base.CALLAZA_p_SboApplication.MessageBox(exception.Message, 1, "", "", "");
            }
            return flag;
        }

        /// <summary>
        /// Writes the .CFD tagged format in code page 852. Each payment becomes a block of lines
        /// headed HD, then S1 and S3 close the file. The success and failure rules match the
        /// fixed-width writer.
        /// </summary>
        private bool CALLAZA_m_CreateFile_MC3_2CZ_T(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool flag = false;
            callaza_a_sOutputFile = "";
            StreamWriter writer = null;
            // The extension is forced before the next file name is taken, so the numbering and the
            // file on disk both use .CFD, whatever the caller passed.
            callaza_a_sExt = ".CFD";
            try
            {
                int num = 0;
                string text;
                DataRow row;
                Hashtable hashtable3;
                string str7 = "";
                DataTable dataTable = new DataTable();
                if (callaza_a_bGroupPayments)
                {
                    str7 = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    str7 = str7.Replace("callaza_parameter(Grouped)", "1");
                    dataTable = base.CALLAZA_m_GetDataTable(str7);
                }
                else
                {
                    str7 = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    str7 = str7.Replace("callaza_parameter(Grouped)", "0");
                    dataTable = base.CALLAZA_m_GetDataTable(str7);
                }
                if (((dataTable != null) && (dataTable.Rows.Count == 1)) && ((dataTable.Columns.Count == 1) && (dataTable.Columns[0].ColumnName == "ERR")))
                {
                    string str8 = dataTable.Rows[0][0].ToString();
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", str8);
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "OK", "", "");
                    return flag;
                }
                if (!this.CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                {
                    return flag;
                }
                string text2 = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                writer = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.GetEncoding(852));
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                Hashtable hashtable = this.CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
                decimal num2 = 0M;
                string text3 = "";
                string text4 = "";
                string text5 = "";
                this.CALLAZA_m_GetCompanyAddresses(out text3, out text4, out text5, false);
                // 0x23 is 35. Addresses are upper-cased, cut to 35 and trimmed. An empty one is
                // skipped below.
                text3 = text3.ToUpper().PadRight(0x23, ' ').Substring(0, 0x23).Trim();
                text4 = text4.ToUpper().PadRight(0x23, ' ').Substring(0, 0x23).Trim();
                text5 = text5.ToUpper().PadRight(0x23, ' ').Substring(0, 0x23).Trim();
                IEnumerator enumerator = dataTable.Rows.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        // The record number is 1-based. It appears in each HD line and is the S1
                        // count.
                        num++;
                        row = (DataRow) enumerator.Current;
                        // The running total feeds the S1 trailer.
                        num2 += base.CALLAZA_m_ParseDecimal(row["Amount"].ToString());
                        Hashtable hashtable4 = this.CALLAZA_m_GetBPInfo(row["CardCode"].ToString());
                        hashtable3 = this.CALLAZA_m_GetBPBankInfo(row);
                        text = "HD:";
                        text = text + "11 ";
                        // Dropping the first two characters turns an eight-digit DueDate into six
                        // digits. A value shorter than two characters throws and aborts the file.
                        text2 = row["DueDate"].ToString().Substring(2);
                        text = text + text2 + " ";
                        // The own bank code is zero-padded on the left and cut to four characters.
                        text2 = hashtable["bankcode"].ToString().PadLeft(4, '0').Substring(0, 4);
                        text = text + text2 + " ";
                        text2 = num.ToString();
                        text = text + text2 + " ";
                        text2 = this.CALLAZA_m_GetPureBankCode(row["BankCode"].ToString()).PadLeft(4, '0').Substring(0, 4);
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "KC:";
                        // With the decimal point removed the amount is in hundredths: 1234.50 is
                        // written as 123450. The same applies to the S1 total.
                        text2 = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(row["Amount"].ToString()), 2, false).Replace(".", "");
                        text = text + text2 + " ";
                        text = text + "000000 ";
                        text2 = row["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "UD:";
                        text2 = this.CALLAZA_m_GetPrefixOnlyFromAccount(hashtable["account"].ToString());
                        text = text + text2 + " ";
                        text2 = this.CALLAZA_m_GetAccountOnlyFromAccount(hashtable["account"].ToString());
                        text = text + text2 + " ";
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "DI:";
                        this.CALLAZA_m_GetAdminInfo("CompanyName", ref text2);
                        text2 = text2.ToUpper().PadRight(0x23, ' ').Substring(0, 0x23).Trim();
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        // Each address line is indented three spaces and written only when
                        // non-empty.
                        if (text3 != "")
                        {
                            text = "   " + text3;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        }
                        if (text4 != "")
                        {
                            text = "   " + text4;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        }
                        if (text5 != "")
                        {
                            text = "   " + text5;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        }
                        text = "UK:";
                        text2 = this.CALLAZA_m_GetPrefixOnlyFromAccount(row["Account"].ToString());
                        text = text + text2 + " ";
                        text2 = this.CALLAZA_m_GetAccountOnlyFromAccount(row["Account"].ToString());
                        text = text + text2 + " ";
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "AK:";
                        text2 = row["SpecSym"].ToString();
                        // A special symbol of ten zeros is written as a single 0.
                        text2 = (text2 == "0000000000") ? "0" : text2;
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "KI:";
                        if (hashtable4["BNBU"].ToString().ToUpper() == "Y")
                        {
                            text2 = hashtable3["acctname"].ToString().ToUpper().PadRight(0x23, ' ').Substring(0, 0x23).Trim();
                        }
                        else
                        {
                            text2 = row["CardName"].ToString().ToUpper().PadRight(0x23, ' ').Substring(0, 0x23).Trim();
                        }
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "EC:";
                        // The constant symbol is written as-is here, unlike the .SKI format.
                        text2 = row["ConsSym"].ToString();
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "ZK:";
                        if (row["Avizo"].ToString() != "")
                        {
                            text2 = row["Avizo"].ToString();
                        }
                        else
                        {
                            text2 = row["VarSym"].ToString();
                        }
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "AV:";
                        text2 = row["Pozn"].ToString();
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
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
                // The S1 trailer is written after the loop, so it covers every record. The count
                // is zero-padded to nine digits, so three records give 000000003. The total is the
                // sum collected per record.
                text = "S1:";
                text2 = num.ToString().PadLeft(9, '0').Substring(0, 9);
                text = text + text2 + " ";
                text2 = base.CALLAZA_m_TransformNumberToString(num2, 2, false).Replace(".", "");
                text = text + text2;
                writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                // S3 always carries a zero count and 000.
                text = "S3:";
                text2 = "0".PadLeft(9, '0').Substring(0, 9);
                text = text + text2 + " ";
                text2 = "000";
                text = text + text2;
                writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                writer.Flush();
                writer.Close();
                // Read-only is set only after the writer is closed.
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                flag = true;
            }
            catch (Exception exception)
            {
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
            return flag;
        }

        /// <summary>
        /// Writes the .SKI tagged format in code page 852. It has the same block layout as the .CFD
        /// writer, plus AD and ZD lines, and most fields are padded to a fixed width. The success
        /// and failure rules are the same.
        /// </summary>
        private bool CALLAZA_m_CreateFile_MC3_2SK_T(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool flag = false;
            callaza_a_sOutputFile = "";
            StreamWriter writer = null;
            // The extension is forced before the next file name is taken, so the numbering and the
            // file on disk both use .SKI, whatever the caller passed.
            callaza_a_sExt = ".SKI";
            try
            {
                int num = 0;
                string text;
                DataRow row;
                Hashtable hashtable3;
                string str7 = "";
                DataTable dataTable = new DataTable();
                if (callaza_a_bGroupPayments)
                {
                    str7 = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    str7 = str7.Replace("callaza_parameter(Grouped)", "1");
                    dataTable = base.CALLAZA_m_GetDataTable(str7);
                }
                else
                {
                    str7 = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    str7 = str7.Replace("callaza_parameter(Grouped)", "0");
                    dataTable = base.CALLAZA_m_GetDataTable(str7);
                }
                if (((dataTable != null) && (dataTable.Rows.Count == 1)) && ((dataTable.Columns.Count == 1) && (dataTable.Columns[0].ColumnName == "ERR")))
                {
                    string str8 = dataTable.Rows[0][0].ToString();
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", str8);
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "OK", "", "");
                    return flag;
                }
                if (!this.CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                {
                    return flag;
                }
                string text2 = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                writer = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.GetEncoding(852));
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                Hashtable hashtable = this.CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
                decimal num2 = 0M;
                string text3 = "";
                string text4 = "";
                string text5 = "";
                this.CALLAZA_m_GetCompanyAddresses(out text3, out text4, out text5, false);
                // These lines are not trimmed, unlike the .CFD format, so each stays exactly 35
                // characters with trailing spaces.
                text3 = text3.ToUpper().PadRight(0x23, ' ').Substring(0, 0x23);
                text4 = text4.ToUpper().PadRight(0x23, ' ').Substring(0, 0x23);
                text5 = text5.ToUpper().PadRight(0x23, ' ').Substring(0, 0x23);
                IEnumerator enumerator = dataTable.Rows.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        num++;
                        row = (DataRow) enumerator.Current;
                        num2 += base.CALLAZA_m_ParseDecimal(row["Amount"].ToString());
                        Hashtable hashtable4 = this.CALLAZA_m_GetBPInfo(row["CardCode"].ToString());
                        hashtable3 = this.CALLAZA_m_GetBPBankInfo(row);
                        text = "HD:";
                        text = text + "11 ";
                        text2 = row["DueDate"].ToString().Substring(2);
                        text = text + text2 + " ";
                        text2 = hashtable["bankcode"].ToString().PadLeft(4, '0').Substring(0, 4);
                        text = text + text2 + " ";
                        text2 = num.ToString();
                        text = text + text2 + " ";
                        text2 = this.CALLAZA_m_GetPureBankCode(row["BankCode"].ToString()).PadLeft(4, '0').Substring(0, 4);
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "KC:";
                        text2 = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(row["Amount"].ToString()), 2, false).Replace(".", "");
                        text = text + text2 + " ";
                        text = text + "000000 ";
                        text2 = row["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "UD:";
                        text2 = this.CALLAZA_m_GetPrefixOnlyFromAccount(hashtable["account"].ToString());
                        text = text + text2 + " ";
                        // Here the account is zero-padded to ten, and the company name follows in
                        // 20 characters, not upper-cased.
                        text2 = this.CALLAZA_m_GetAccountOnlyFromAccount(hashtable["account"].ToString()).PadLeft(10, '0').Substring(0, 10);
                        text = text + text2 + " ";
                        this.CALLAZA_m_GetAdminInfo("CompanyName", ref text2);
                        text2 = text2.PadRight(20, ' ').Substring(0, 20);
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        // AD repeats the special symbol that AK carries below.
                        text = "AD:";
                        text2 = row["SpecSym"].ToString();
                        text2 = (text2 == "0000000000") ? "0" : text2;
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "DI:";
                        this.CALLAZA_m_GetAdminInfo("CompanyName", ref text2);
                        text2 = text2.ToUpper().PadRight(0x23, ' ').Substring(0, 0x23);
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        if (text3.Trim() != "")
                        {
                            text = "   " + text3;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        }
                        if (text4.Trim() != "")
                        {
                            text = "   " + text4;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        }
                        if (text5.Trim() != "")
                        {
                            text = "   " + text5;
                            writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        }
                        text = "UK:";
                        text2 = this.CALLAZA_m_GetPrefixOnlyFromAccount(row["Account"].ToString());
                        text = text + text2 + " ";
                        text2 = this.CALLAZA_m_GetAccountOnlyFromAccount(row["Account"].ToString());
                        text = text + text2 + " ";
                        // The UK line gets a 20-character account name only for BNBU set to Y,
                        // otherwise 20 spaces. No Substring follows, so a longer name is not cut.
                        if (hashtable4["BNBU"].ToString().ToUpper() == "Y")
                        {
                            text2 = hashtable3["acctname"].ToString().PadRight(20, ' ');
                        }
                        else
                        {
                            text2 = "".PadRight(20, ' ');
                        }
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "AK:";
                        text2 = row["SpecSym"].ToString();
                        text2 = (text2 == "0000000000") ? "0" : text2;
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "KI:";
                        if (hashtable4["BNBU"].ToString().ToUpper() == "Y")
                        {
                            text2 = hashtable3["acctname"].ToString().ToUpper().PadRight(0x23, ' ').Substring(0, 0x23);
                        }
                        else
                        {
                            text2 = row["CardName"].ToString().ToUpper().PadRight(0x23, ' ').Substring(0, 0x23);
                        }
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "EC:";
                        // The constant symbol is zero-padded to four, and the leftmost four
                        // characters are kept.
                        text2 = row["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        // ZD and ZK carry the same value: Avizo if present, else the variable
                        // symbol, zero-padded to ten.
                        text = "ZD:";
                        if (row["Avizo"].ToString() != "")
                        {
                            text2 = row["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            text2 = row["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "ZK:";
                        if (row["Avizo"].ToString() != "")
                        {
                            text2 = row["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            text2 = row["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                        text = "AV:";
                        // The note is padded or cut to exactly 35 characters.
                        text2 = row["Pozn"].ToString().PadRight(0x23, ' ').Substring(0, 0x23);
                        text = text + text2;
                        writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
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
                text = "S1:";
                text2 = num.ToString().PadLeft(9, '0').Substring(0, 9);
                text = text + text2 + " ";
                text2 = base.CALLAZA_m_TransformNumberToString(num2, 2, false).Replace(".", "");
                text = text + text2;
                writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                text = "S3:";
                text2 = "0".PadLeft(9, '0').Substring(0, 9);
                text = text + text2 + " ";
                text2 = "000";
                text = text + text2;
                writer.WriteLine(base.CALLAZA_m_PrekodujRetazec(text, "", false));
                writer.Flush();
                writer.Close();
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                flag = true;
            }
            catch (Exception exception)
            {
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
            return flag;
        }
    }
}
