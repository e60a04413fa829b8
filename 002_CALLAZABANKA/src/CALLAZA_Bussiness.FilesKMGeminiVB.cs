/*
 * Builds bank payment-order text files from the payment rows of one series, in four layouts. Each
 * builder fills the query template callaza_i_sSelectPLPR_01 with the escaped series and a grouped
 * flag of 1 or 0, then loads the rows. A single-cell ERR result becomes a localized message box.
 * Otherwise the builder takes a numbered file name from CALLAZA_m_GetNextFileNameDB, writes the
 * lines, closes the file and marks it read-only. Any exception deletes the partial file, runs
 * callaza_i_sSelectDeleteBABO1 for the series and shows the exception text.
 * CALLAZA_m_CreateFile_KM_T also reads a detail query and nests the payment lines under dated
 * group lines; the other three write one line per payment row.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.IO;
using CALLAZA.Base;

namespace CALLAZA.BANKA {
    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness {

        /// <summary>
        /// Doubles every single quote so the series can sit inside a quoted SQL literal: O'Neil
        /// becomes O''Neil. A null input comes back as null, and String.Replace then removes the
        /// placeholder from the template altogether.
        /// </summary>
        private static string EscapeSqlLiteral(string value) {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Writes a line-oriented file: a UHL1 header, a type-1 line carrying the file counter,
        /// then one group per detail row, and finally a single type-5 line. Each group holds a
        /// type-2 line with the detail row's due date and amount, one payment line for each header
        /// row whose DueDate string equals it, and a type-3 line. Returns true only after the file
        /// is closed and set read-only. The callaza_a_sOutputFile value is "" when the method stops
        /// before the writer is opened.
        /// </summary>
        private bool CALLAZA_m_CreateFile_KM_T(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile) {
            var vt_ret = false;
            callaza_a_sOutputFile = "";

            StreamWriter fd_write = null;
            string st_sql;
            try {
                int i_lineCounter = 0;
                string st_lineOut, st_dat, st_amt, st_fileCounter;
                DataTable dt_hlavicky, dt_detaily;

                // The two branches differ only in the value that replaces the Grouped placeholder
                // (1 here, 0 below). The detail query callaza_i_sSelectKM_03 is filled the same
                // way in both.
                if (callaza_a_bGroupPayments) {
                    st_sql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", EscapeSqlLiteral(callaza_a_sSeries));
                    st_sql = st_sql.Replace("callaza_parameter(Grouped)", "1");
                    dt_hlavicky = CALLAZA_m_GetDataTable(st_sql);
                    st_sql = callaza_i_sSelectKM_03.Replace("callaza_parameter(Series)", EscapeSqlLiteral(callaza_a_sSeries));
                    dt_detaily = CALLAZA_m_GetDataTable(st_sql);
                }
                else {
                    st_sql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", EscapeSqlLiteral(callaza_a_sSeries));
                    st_sql = st_sql.Replace("callaza_parameter(Grouped)", "0");
                    dt_hlavicky = CALLAZA_m_GetDataTable(st_sql);
                    st_sql = callaza_i_sSelectKM_03.Replace("callaza_parameter(Series)", EscapeSqlLiteral(callaza_a_sSeries));
                    dt_detaily = CALLAZA_m_GetDataTable(st_sql);
                }

                // The query signals a failure by returning exactly one row with one column named
                // ERR, whose value is an error code. A null table passes this test, and the later
                // loop over the rows then throws into the catch block.
                if (dt_hlavicky != null && dt_hlavicky.Rows.Count == 1 && dt_hlavicky.Columns.Count == 1 && dt_hlavicky.Columns[0].ColumnName == "ERR") {
                    var st_errCode = dt_hlavicky.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", st_errCode);
                    // The %par1% marker in the looked-up text becomes a CR/LF line break, so the
                    // message box shows it on two lines.
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    // This return happens before a file name is reserved and outside the catch
                    // block, so no file exists, no mapping rows are deleted and
                    // callaza_a_sOutputFile stays "".
                    return vt_ret;
                }
                // Replaces callaza_a_sFileName with the numbered name the file is written under.
                // On false no file is created and the mapping is left as is.
                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName)) {
                    return vt_ret;
                }
                // The counter is the last callaza_a_iLength characters of the numbered name; with
                // length 3, a name ending in 042 gives 042. A name shorter than callaza_a_iLength
                // throws here and goes to the catch block, which has no file to delete and clears
                // the mapping.
                st_fileCounter = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                // Passing false to the StreamWriter truncates any file of the same name.
                // Encoding.Default is the system ANSI code page on .NET Framework. If this
                // constructor throws, fd_write stays null, so the catch block skips the file
                // delete.
                fd_write = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.Default);
                // The output path is set only once the writer exists. The caller therefore gets a
                // path only when a file was actually opened.
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

                // Only the "account" entry of this table is used, once per payment line, as the
                // sender account.
                Hashtable myBankInfo = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                //Línia typu: UHL1 + Datum + Nazov firmy + Identifikacne cislo + 001 + 999 + medzery     ** POVINNY RADEK **
                st_lineOut = "UHL1";
                st_dat = CALLAZA_m_GetCurrentDateForSQL(false);
                // Takes characters 6–7, 4–5 and 2–3 of the returned date, so an eight-character
                // yyyyMMdd value becomes ddMMyy. A shorter value throws
                // ArgumentOutOfRangeException, which the catch block handles.
                st_dat = st_dat.Substring(6, 2) + st_dat.Substring(4, 2) + st_dat.Substring(2, 2);
                st_lineOut += st_dat;
                CALLAZA_m_GetAdminInfo("CompanyName", ref st_dat);
                // The company name is padded with spaces and cut to exactly 20 characters, so a
                // longer name loses its tail.
                st_dat = st_dat.PadRight(20, Char.Parse(" ")).Substring(0, 20);
                st_lineOut += st_dat;
                CALLAZA_m_GetAdminInfo("AdditionalIdNumber", ref st_dat);
                // The identification number is left-padded with zeros to 10 characters: 12345
                // becomes 0000012345. A longer value keeps only its first 10 characters.
                st_dat = st_dat.PadLeft(10, Char.Parse("0")).Substring(0, 10);
                st_lineOut += st_dat;
                // With the fixed parts (4 + 6 + 20 + 10 + 3 + 3 + 6 + 6), the header line is
                // always 58 characters wide.
                st_lineOut += "001";
                st_lineOut += "999";
                st_lineOut += "      ";
                st_lineOut += "      ";
                st_lineOut = st_lineOut ?? "";
                fd_write.WriteLine(st_lineOut);
                i_lineCounter++;

                //Línia typu: 1 + 1501 + XXX000 + 0100    ** POVOLENY RADEK **
                st_lineOut = "1" + " ";
                st_lineOut += "1501";
                st_lineOut += " ";
                // The counter is followed by 000, so a counter of 042 gives the line "1 1501
                // 042000 0100".
                st_lineOut += st_fileCounter;
                st_lineOut += "000";
                st_lineOut += " ";
                st_lineOut += "0100";
                st_lineOut = st_lineOut ?? "";
                fd_write.WriteLine(st_lineOut);
                i_lineCounter++;

                // Each detail row produces exactly one type-2 line and one type-3 line, whether or
                // not any header row matches it. With no detail rows, the file holds only the
                // header, the type-1 line and the type-5 line.
                foreach (DataRow dr_detaily1 in dt_detaily.Rows) {
                    //Línia typu: 2 + VariabilnySym(17)/ + SUMA(17)/ + DDMMYY      ** POVOLENY RADEK **
                    st_dat = dr_detaily1["DueDate"].ToString();
                    // Same ddMMyy reordering as the header date, but applied to the row's DueDate
                    // text. The text must therefore be at least eight characters long.
                    st_dat = st_dat.Substring(6, 2) + st_dat.Substring(4, 2) + st_dat.Substring(2, 2);
                    // The amount is formatted with two decimals and the dot is removed. If the
                    // helper returns 1234.50, the line gets 123450. The field is not padded, so
                    // its width follows the amount.
                    st_amt = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr_detaily1["Amount"].ToString()), 2, false).Replace(".", "");

                    st_lineOut = "2" + " ";
                    // The symbol field of every type-2 line is seventeen zeros. The detail row
                    // supplies only the amount and the date.
                    st_lineOut += "00000000000000000";
                    st_lineOut += " ";
                    st_lineOut += st_amt;
                    st_lineOut += " ";
                    st_lineOut += st_dat;
                    st_lineOut = st_lineOut ?? "";
                    fd_write.WriteLine(st_lineOut);
                    i_lineCounter++;

                    // The whole header table is scanned again for every detail row. A header row
                    // is written once for each detail row whose DueDate text equals its own, and
                    // header rows that match no detail row are never written.
                    foreach (DataRow dr_detaily2 in dt_hlavicky.Rows) {
                        Hashtable htBPInfo = CALLAZA_m_GetBPInfo(dr_detaily2["CardCode"].ToString());
                        Hashtable BpBankInfo = CALLAZA_m_GetBPBankInfo(dr_detaily2);

                        // Both branches apply the same test: rows are paired by comparing the
                        // DueDate values as strings. A difference in formatting between the two
                        // queries would therefore drop the payment.
                        if (callaza_a_bGroupPayments) {
                            if (dr_detaily2["DueDate"].ToString() != dr_detaily1["DueDate"].ToString()) {
                                continue;
                            }
                        }
                        else {
                            if (dr_detaily2["DueDate"].ToString() != dr_detaily1["DueDate"].ToString()) {
                                continue;
                            }
                        }

                        //Odosielatel
                        st_lineOut = myBankInfo["account"].ToString();
                        // The sender and recipient accounts are written exactly as stored, without
                        // padding, and separated by single spaces.
                        st_lineOut += " ";
                        //Prijemca
                        st_dat = dr_detaily2["Account"].ToString();
                        st_lineOut += st_dat;
                        st_lineOut += " ";

                        //Castka
                        st_amt = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr_detaily2["Amount"].ToString()), 2, false).Replace(".", "");
                        // The payment amount is taken from the header row, with the dot removed as
                        // in the type-2 line.
                        st_lineOut += st_amt;
                        st_lineOut += " ";

                        // A non-empty Avizo takes precedence over VarSym. Either value is
                        // left-padded with zeros to 10 characters or cut to its first 10.
                        if (dr_detaily2["Avizo"].ToString() != "") {
                            //Var. Symbol
                            st_dat = dr_detaily2["Avizo"].ToString().PadLeft(10, Char.Parse("0")).Substring(0, 10);
                        }
                        else {
                            //Var. Symbol
                            st_dat = dr_detaily2["VarSym"].ToString().PadLeft(10, Char.Parse("0")).Substring(0, 10);
                        }
                        st_lineOut += st_dat;
                        st_lineOut += " ";

                        //CisloBanky
                        st_dat = "00";
                        // The field is 00, the four-character bank code and the four-character
                        // ConsSym. Bank code 123 and ConsSym 8 give 0001230008.
                        st_dat += CALLAZA_m_GetPureBankCode(dr_detaily2["BankCode"].ToString()).PadLeft(4, Char.Parse("0")).Substring(0, 4);
                        st_dat += dr_detaily2["ConsSym"].ToString().PadLeft(4, Char.Parse("0")).Substring(0, 4);
                        st_lineOut += st_dat;
                        st_lineOut += " ";

                        //Spec. Symbol
                        st_dat = dr_detaily2["SpecSym"].ToString().PadLeft(10, Char.Parse("0")).Substring(0, 10);
                        // The specific symbol gets the same 10-character zero padding and
                        // truncation as the variable symbol.
                        st_lineOut += st_dat;
                        st_lineOut += " ";

                        // When the BP info flag BNBU is Y (in either case), the bank account name
                        // is used; otherwise the row's CardName is used. Both are trimmed.
                        if (htBPInfo["BNBU"].ToString().ToUpper() == "Y") {
                            st_dat = BpBankInfo["acctname"].ToString().Trim();
                        }
                        else {
                            st_dat = dr_detaily2["CardName"].ToString().Trim();
                        }

                        // The trimmed Pozn remark is appended after the name, separated by |, only
                        // when it is non-empty.
                        string st_r = dr_detaily2["Pozn"].ToString().Trim();
                        // Names longer than 70 characters are split into 35-character pieces
                        // joined by |. An 80-character name gives AV: + 35 + | + 35 + | + the last
                        // 10 padded to 35. The third piece is padded but never cut, so a name over
                        // 105 characters keeps its full tail.
                        if (st_dat.Length > 70) {
                            if (st_r != "") {
                                st_dat = "AV:" + st_dat.Substring(0, 35) + "|" + st_dat.Substring(35, 35) + "|" + (st_dat.Substring(70)).PadRight(35, Char.Parse(" ")) + "|" + st_r;
                            }
                            else {
                                st_dat = "AV:" + st_dat.Substring(0, 35) + "|" + st_dat.Substring(35, 35) + "|" + st_dat.Substring(70);
                            }
                        }
                        else if (st_dat.Length > 35) {
                            if (st_r != "") {
                                // For 36 to 70 characters there are two pieces. The second is
                                // padded to 35 only when a remark follows it.
                                st_dat = "AV:" + st_dat.Substring(0, 35) + "|" + (st_dat.Substring(35)).PadRight(35, Char.Parse(" ")) + "|" + st_r;
                            }
                            else {
                                st_dat = "AV:" + st_dat.Substring(0, 35) + "|" + (st_dat.Substring(35));
                            }
                        }
                        else if (st_dat.Length > 0) {
                            if (st_r != "") {
                                // Names of up to 35 characters are padded to 35 only when a remark
                                // follows. Without a remark, the name ends the line unpadded.
                                st_dat = "AV:" + (st_dat.Substring(0)).PadRight(35, Char.Parse(" ")) + "|" + st_r;
                            }
                            else {
                                st_dat = "AV:" + st_dat.Substring(0);
                            }
                        }
                        else {
                            // With an empty name, the line ends with AV: followed directly by the
                            // remark, or with just AV: when the remark is also empty.
                            st_dat = "AV:" + st_r;
                        }
                        st_lineOut += st_dat;

                        st_lineOut = st_lineOut ?? "";
                        fd_write.WriteLine(st_lineOut);
                        i_lineCounter++;
                    }

                    //Línia typu: 3 + plus    ** POVINNY RADEK **
                    st_lineOut = "3" + " ";
                    // The type-3 line closes the group of the current detail row and is written
                    // after its matching payment lines.
                    st_lineOut += "+";
                    st_lineOut = st_lineOut ?? "";
                    fd_write.WriteLine(st_lineOut);
                    i_lineCounter++;
                }

                //Línia typu: 5 + plus, koniec suboru    ** POVINNY RADEK **
                st_lineOut = "5" + " ";
                // The type-5 line is written once, after all detail groups.
                st_lineOut += "+";
                st_lineOut = st_lineOut ?? "";
                fd_write.WriteLine(st_lineOut);
                i_lineCounter++;

                // The file must be closed before its attributes are changed. SetAttributes then
                // replaces all existing attributes with ReadOnly and Archive.
                fd_write.Flush();
                fd_write.Close();

                //Uz je užitočné nastaviť vypočítaný súbor na read only, preto fd_write.Close predchádza
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                vt_ret = true;
            }
            catch (Exception e) {
                // fd_write is non-null only if the writer was opened. In that case the partial
                // file is closed and deleted, and any error from doing so is ignored so that the
                // cleanup continues.
                if (fd_write != null) {
                    try {
                        fd_write.Close();
                        // The output path is rebuilt from the numbered name even though the file
                        // has just been deleted. On failure the caller can therefore receive a
                        // path to a file that no longer exists.
                        callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                        File.Delete(callaza_a_sOutputFile);
                    }
                    catch { }
                }
                //Vymaz tabulky namapovaných platieb
                try {
                    // An empty series skips the mapping delete. This template takes the plain
                    // "callaza_parameter" placeholder, not the "(Series)" form used by the select
                    // queries.
                    if (callaza_a_sSeries != "") {
                        // The delete runs for failures after the ERR check as well as before it,
                        // but not for the two early returns, which bypass the catch block. A
                        // failed delete is ignored.
                        st_sql = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", EscapeSqlLiteral(callaza_a_sSeries));
                        CALLAZA_m_ExecSQLCommand(st_sql);
                    }
                }
                catch (Exception) { }

                // The raw exception text is shown, and the method then returns false.
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            // Returns true only when the whole try block ran, including the read-only marking.
            return vt_ret;
        }

        /// <summary>
        /// Writes one fixed-layout ASCII line per payment row, with no header or trailer. Each line
        /// is passed through CALLAZA_m_PrekodujRetazec before it is written. Failure handling and
        /// the output path follow the same rules as CALLAZA_m_CreateFile_KM_T.
        /// </summary>
        private bool CALLAZA_m_CreateFile_Gemini_T(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile) {
            bool vt_ret = false;
            callaza_a_sOutputFile = "";

            StreamWriter fd_write = null;
            string st_sql;

            try {
                int i_lineCounter = 0;
                string st_lineOut, st_help;
                DataTable dt_platby;

                // The branches differ only in the 1 or 0 that replaces the Grouped placeholder in
                // the shared template.
                if (callaza_a_bGroupPayments) {
                    st_sql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", EscapeSqlLiteral(callaza_a_sSeries));
                    st_sql = st_sql.Replace("callaza_parameter(Grouped)", "1");
                    dt_platby = CALLAZA_m_GetDataTable(st_sql);
                }
                else {
                    st_sql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", EscapeSqlLiteral(callaza_a_sSeries));
                    st_sql = st_sql.Replace("callaza_parameter(Grouped)", "0");
                    dt_platby = CALLAZA_m_GetDataTable(st_sql);
                }

                // Same ERR convention as the other builders: a single ERR cell becomes a localized
                // message and the method returns false before a file name is reserved.
                if (dt_platby != null && dt_platby.Rows.Count == 1 && dt_platby.Columns.Count == 1 && dt_platby.Columns[0].ColumnName == "ERR") {
                    string st_errCode = dt_platby.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", st_errCode);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    return vt_ret;
                }

                // On success callaza_a_sFileName holds the numbered name, which is used both for
                // the file path and for the path the catch block deletes.
                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName)) {
                    return vt_ret;
                }

                string st_fileCounter = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                // Encoding.ASCII writes any character above 127 as a question mark. This is what
                // the line would lose if CALLAZA_m_PrekodujRetazec left such characters in it.
                fd_write = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.ASCII);
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                Hashtable myBankInfo = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
                string st_myCompany = "";
                // The PrintingHeader admin value fills the 20-character sender name field of every
                // line.
                CALLAZA_m_GetAdminInfo("PrintingHeader", ref st_myCompany);

                // The line counter is incremented before use, so the first line carries 1.
                foreach (DataRow dr_detaily in dt_platby.Rows) {
                    i_lineCounter++;

                    Hashtable htBPInfo = CALLAZA_m_GetBPInfo(dr_detaily["CardCode"].ToString());
                    Hashtable BpBankInfo = CALLAZA_m_GetBPBankInfo(dr_detaily);

                    // The running counter is passed to CALLAZA_m_DoplnNaPocetZnakov with width 6
                    // and starts the line.
                    st_help = CALLAZA_m_DoplnNaPocetZnakov(i_lineCounter, 6);
                    st_lineOut = st_help;

                    st_lineOut += "11"; //Druh zprávy, příkaz k inkasu nebo k úhradě
                    st_help = CALLAZA_m_GetCurrentDateForSQL(false);
                    // Takes characters 2–3, 4–5 and 6–7, so an eight-character yyyyMMdd value
                    // becomes yyMMdd. This is the reverse order of the ddMMyy form used in the KM
                    // file.
                    st_help = st_help.Substring(2, 2) + st_help.Substring(4, 2) + st_help.Substring(6, 2);
                    st_lineOut += st_help;

                    // The sender bank code is left-padded with zeros to four characters. Three
                    // spaces follow it before the recipient bank code.
                    st_help = myBankInfo["bankcode"].ToString().PadLeft(4, Char.Parse("0")).Substring(0, 4);
                    st_lineOut += st_help;
                    st_lineOut += "   ";

                    // The recipient bank code is left-aligned and space-padded to seven
                    // characters: 123 becomes "123    ".
                    st_help = CALLAZA_m_GetPureBankCode(dr_detaily["BankCode"].ToString()).PadRight(7, Char.Parse(" ")).Substring(0, 7);
                    st_lineOut += st_help;

                    st_help = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr_detaily["Amount"].ToString()), 2, false).Replace(".", "");
                    // The dot is removed and the amount is zero-padded to 15. If the helper
                    // returns 1234.50, the field is 000000000123450. PadLeft never truncates, so a
                    // longer amount widens the line.
                    st_help = st_help.PadLeft(15, Char.Parse("0"));
                    st_lineOut += st_help;

                    st_help = dr_detaily["DueDate"].ToString();
                    // The due date is reordered to yyMMdd in the same way as today's date.
                    st_help = st_help.Substring(2, 2) + st_help.Substring(4, 2) + st_help.Substring(6, 2);
                    st_lineOut += st_help;

                    // Here ConsSym takes a full 10-character zero-padded field, whereas the KM
                    // file uses 4 characters.
                    st_help = dr_detaily["ConsSym"].ToString().PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    st_lineOut += st_help;

                    // A non-empty Avizo replaces VarSym in the variable symbol field.
                    if (dr_detaily["Avizo"].ToString() != "") {
                        st_help = dr_detaily["Avizo"].ToString().PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    }
                    else {
                        st_help = dr_detaily["VarSym"].ToString().PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    }
                    st_lineOut += st_help;

                    st_help = dr_detaily["SpecSym"].ToString().PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    st_lineOut += st_help;

                    // CALLAZA_m_GetPrefixOnlyFromAccount and CALLAZA_m_GetAccountOnlyFromAccount
                    // split each account into a 6-character prefix and a 10-character number, both
                    // zero-padded. The sender's pair is written first, then the recipient's.
                    st_help = CALLAZA_m_GetPrefixOnlyFromAccount(myBankInfo["account"].ToString()).PadLeft(6, Char.Parse("0")).Substring(0, 6);
                    st_lineOut += st_help;

                    st_help = CALLAZA_m_GetAccountOnlyFromAccount(myBankInfo["account"].ToString()).PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    st_lineOut += st_help;

                    st_help = CALLAZA_m_GetPrefixOnlyFromAccount(dr_detaily["Account"].ToString()).PadLeft(6, Char.Parse("0")).Substring(0, 6);
                    st_lineOut += st_help;

                    st_help = CALLAZA_m_GetAccountOnlyFromAccount(dr_detaily["Account"].ToString()).PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    st_lineOut += st_help;

                    // DocNum fills a 140-character space-padded field.
                    st_help = dr_detaily["DocNum"].ToString().PadRight(140, Char.Parse(" ")).Substring(0, 140);
                    st_lineOut += st_help;

                    st_help = st_myCompany.PadRight(20, Char.Parse(" ")).Substring(0, 20);
                    st_lineOut += st_help;

                    // As in the KM file, BNBU equal to Y selects the bank account name over
                    // CardName. Here the name is cut to 20 characters without trimming.
                    if (htBPInfo["BNBU"].ToString().ToUpper() == "Y") {
                        st_help = BpBankInfo["acctname"].ToString().PadRight(20, Char.Parse(" ")).Substring(0, 20);
                    }
                    else {
                        st_help = dr_detaily["CardName"].ToString().PadRight(20, Char.Parse(" ")).Substring(0, 20);
                    }
                    st_lineOut += st_help;

                    // Both 10-character code fields are always written as zeros.
                    st_help = "".PadLeft(10, Char.Parse("0")).Substring(0, 10); //Kód fyzické osoby plátce
                    st_lineOut += st_help;

                    st_help = "".PadLeft(10, Char.Parse("0")).Substring(0, 10); //Kód fyzické osoby příjemce
                    st_lineOut += st_help;

                    // Pozn is cut or padded to 140 characters.
                    st_help = dr_detaily["Pozn"].ToString().PadRight(140, Char.Parse(" ")).Substring(0, 140);
                    st_lineOut += st_help;

                    // The trailing 140 blanks bring the part after the counter to 585 characters,
                    // as long as the amount fits in 15.
                    st_help = "".PadRight(140, Char.Parse(" ")).Substring(0, 140);
                    st_lineOut += st_help;

                    // Each line passes CALLAZA_m_PrekodujRetazec before it is written.
                    st_lineOut = CALLAZA_m_PrekodujRetazec(st_lineOut, "", false);
                    // Lines are written in row order, and no trailer follows the last one.
                    fd_write.WriteLine(st_lineOut);
                }

                // The close comes before the read-only marking so that the attribute change
                // applies to the finished file.
                fd_write.Flush();
                fd_write.Close();
                //Uz je užitočné nastaviť vypočítaný súbor na read only, preto fd_write.Close predchádza
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                vt_ret = true;
            }
            catch (Exception e) {
                // The partial file is deleted only if the writer was opened. Errors from the close
                // or the delete are ignored.
                if (fd_write != null) {
                    try {
                        fd_write.Close();
                        callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                        File.Delete(callaza_a_sOutputFile);
                    }
                    catch { }
                }
                //Vymaz tabulky namapovaných platieb
                try {
                    if (callaza_a_sSeries != "") {
                        // The series is escaped the same way as in the select query, and the
                        // statement runs only for a non-empty series.
                        st_sql = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", EscapeSqlLiteral(callaza_a_sSeries));
                        CALLAZA_m_ExecSQLCommand(st_sql);
                    }
                }
                catch (Exception) { }

                // Shows the exception text. The method then returns false.
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            return vt_ret;
        }

        /// <summary>
        /// Writes one ASCII line per payment row for foreign transfers. The layout depends on
        /// callaza_a_sStrOut: G04O has its own field set. G02O and G03O differ from the rest only
        /// in the enrichment code and in where the recipient country code comes from.
        /// </summary>
        private bool CALLAZA_m_CreateFile_Gemini_Z(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile) {
            bool vt_ret = false;
            callaza_a_sOutputFile = "";

            StreamWriter fd_write = null;
            string st_sql;

            try {
                int i_lineCounter = 0;
                DataTable dtPlatby = new DataTable();
                string st_lineOut, st_help, st_value;
                DataTable dt_platby;

                // The branches differ only in the grouped flag value, 1 or 0.
                if (callaza_a_bGroupPayments) {
                    st_sql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", EscapeSqlLiteral(callaza_a_sSeries));
                    st_sql = st_sql.Replace("callaza_parameter(Grouped)", "1");
                    dt_platby = CALLAZA_m_GetDataTable(st_sql);
                }
                else {
                    st_sql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", EscapeSqlLiteral(callaza_a_sSeries));
                    st_sql = st_sql.Replace("callaza_parameter(Grouped)", "0");
                    dt_platby = CALLAZA_m_GetDataTable(st_sql);
                }

                // The ERR single-cell result stops the method before a file name is taken.
                if (dt_platby != null && dt_platby.Rows.Count == 1 && dt_platby.Columns.Count == 1 && dt_platby.Columns[0].ColumnName == "ERR") {
                    string st_errCode = dt_platby.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", st_errCode);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    return vt_ret;
                }

                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName)) {
                    return vt_ret;
                }

                string st_fileCounter = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                // ASCII output, as in CALLAZA_m_CreateFile_Gemini_T. Each line goes through
                // CALLAZA_m_PrekodujRetazec before it is written.
                fd_write = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.ASCII);

                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                // Only the sender's "account" entry is read from this table: its number part in
                // every layout, and its prefix at the end of G04O lines.
                Hashtable myBankInfo = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                string st_myCompany = "";
                CALLAZA_m_GetAdminInfo("PrintingHeader", ref st_myCompany);

                // Every layout writes one line per payment row, and the counter starts at 1.
                foreach (DataRow dr_detaily in dt_platby.Rows) {
                    i_lineCounter++;
                    Hashtable htBPInfo = CALLAZA_m_GetBPInfo(dr_detaily["CardCode"].ToString());
                    Hashtable BpBankInfo = CALLAZA_m_GetBPBankInfo(dr_detaily);

                    // Each line starts with INT followed by the counter, which is passed to
                    // CALLAZA_m_DoplnNaPocetZnakov with width 6.
                    st_lineOut = "INT"; //Identifikátor zpráv vytvořených systémovými nástroji - začátek souboru
                    st_help = CALLAZA_m_DoplnNaPocetZnakov(i_lineCounter, 6);
                    st_lineOut += st_help;

                    // G04O writes today's date as returned by CALLAZA_m_GetCurrentDateForSQL and
                    // leaves the 140-character bank block blank. The other layouts write the row's
                    // DueDate followed by the recipient bank's name, street, city and country.
                    if (callaza_a_sStrOut == "G04O") {
                        st_help = CALLAZA_m_GetCurrentDateForSQL(false);
                        st_lineOut += st_help;
                        //Pole 113: Název banky (35)        Blank (35) 
                        //Pole 114: Ulice banky (35)        Blank (35) 
                        //Pole 115: Město banky (35)        Blank (35) 
                        //Pole 116: Země banky (35)        Blank (35) 
                        st_help = "".PadRight(140, Char.Parse(" "));
                        // The 140 blanks take the place of the four 35-character bank fields of
                        // the other layouts.
                        st_lineOut += st_help;
                    }
                    else {
                        st_help = dr_detaily["DueDate"].ToString();
                        st_lineOut += st_help;

                        st_value = BpBankInfo["name"].ToString();
                        // Each bank field is space-padded or cut to exactly 35 characters, so the
                        // four together always take 140.
                        st_help = st_value.PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        st_lineOut += st_help;

                        st_value = BpBankInfo["street"].ToString();
                        st_help = st_value.PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        st_lineOut += st_help;

                        st_value = BpBankInfo["city"].ToString().Trim();
                        // When the bank city is blank after trimming, the branch value is used
                        // instead. The branch value itself is not trimmed.
                        st_value = st_value == "" ? BpBankInfo["branch"].ToString() : st_value;
                        st_help = st_value.PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        st_lineOut += st_help;

                        st_value = BpBankInfo["country"].ToString();
                        st_help = st_value.PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        st_lineOut += st_help;
                    }

                    // G04O fills any empty recipient field with a single dot padded to 35, so no
                    // recipient field is all blanks. The other layouts write the values even when
                    // they are empty.
                    if (callaza_a_sStrOut == "G04O") {
                        if (htBPInfo["BNBU"].ToString().ToUpper() == "Y") {
                            if (BpBankInfo["acctname"].ToString().Trim() != "") {
                                st_help = BpBankInfo["acctname"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                            }
                            else {
                                // An empty name in G04O becomes "." followed by 34 spaces.
                                st_help = ".".PadRight(35, Char.Parse(" "));
                            }
                        }
                        else {
                            if (dr_detaily["CardName"].ToString().Trim() != "") {
                                st_help = dr_detaily["CardName"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                            }
                            else {
                                st_help = ".".PadRight(35, Char.Parse(" "));
                            }
                        }
                        st_lineOut += st_help;

                        // The street, city and country are tested after trimming but written
                        // untrimmed, cut or padded to 35 characters.
                        if (htBPInfo["street"].ToString().Trim() != "") {
                            st_help = htBPInfo["street"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        }
                        else {
                            st_help = ".".PadRight(35, Char.Parse(" "));
                        }
                        st_lineOut += st_help;

                        if (htBPInfo["city"].ToString().Trim() != "") {
                            st_help = htBPInfo["city"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        }
                        else {
                            st_help = ".".PadRight(35, Char.Parse(" "));
                        }
                        st_lineOut += st_help;

                        if (htBPInfo["country"].ToString().Trim() != "") {
                            st_help = htBPInfo["country"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        }
                        else {
                            st_help = ".".PadRight(35, Char.Parse(" "));
                        }
                        st_lineOut += st_help;
                    }
                    else {
                        // For the non-G04O layouts, the recipient name follows the same BNBU
                        // choice as G04O but has no dot fallback.
                        if (htBPInfo["BNBU"].ToString().ToUpper() == "Y") {
                            st_help = BpBankInfo["acctname"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        }
                        else {
                            st_help = dr_detaily["CardName"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        }
                        st_lineOut += st_help;

                        st_help = htBPInfo["street"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        st_lineOut += st_help;

                        st_help = htBPInfo["city"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        st_lineOut += st_help;

                        st_help = htBPInfo["country"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        st_lineOut += st_help;
                    }

                    //Pole 36: Částka (16)
                    st_help = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr_detaily["Amount"].ToString()), 2, false);
                    // Unlike the domestic formats, this amount keeps its decimal dot. If the
                    // helper returns 1234.50, the field is 0000000001234.50. A longer amount is
                    // not cut.
                    st_help = st_help.PadLeft(16, Char.Parse("0"));
                    st_lineOut += st_help;

                    //Pole 41: Mena (3)
                    st_help = dr_detaily["DocCur"].ToString().PadRight(3, Char.Parse(" ")).Substring(0, 3);
                    // The currency code is cut or padded to three characters.
                    st_lineOut += st_help;

                    //Pole 49: Číslo účtu odesilatele (10)
                    st_help = CALLAZA_m_GetAccountOnlyFromAccount(myBankInfo["account"].ToString()).PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    // Only the number part of the sender account is written here. G04O adds the
                    // prefix near the end of the line.
                    st_lineOut += st_help;

                    //Pole 78: Číslo účtu příjemce (34)        IBAN
                    st_value = dr_detaily["IBAN"].ToString().Replace(" ", ""); //Gemini nechce medzery v IBANe.
                    // The IBAN is stripped of spaces and then cut or padded to 34 characters: AB12
                    // 3456 becomes AB123456 followed by 26 spaces.
                    st_help = st_value.PadRight(34, Char.Parse(" ")).Substring(0, 34);
                    st_lineOut += st_help;

                    //Pole 81: Poplatky (3)
                    st_help = dr_detaily["Charges"].ToString().PadRight(3, Char.Parse(" ")).Substring(0, 3);
                    // The charges code is cut or padded to three characters.
                    st_lineOut += st_help;

                    //Pole 84: Země pobočky (3)        '120'
                    if (callaza_a_sStrOut == "G04O") {
                        // G04O leaves the three-character branch country field blank.
                        st_lineOut += "".PadRight(3, Char.Parse(" "));
                    }
                    else {
                        if (dr_detaily["ConsSym"].ToString() != "") {
                            // ConsSym is left-padded to four and characters 1–3 are kept. 308
                            // stays 308, 12 becomes 012, and 1234 becomes 234.
                            st_lineOut += dr_detaily["ConsSym"].ToString().PadLeft(4, Char.Parse("0")).Substring(1, 3);
                        }
                        else {
                            // An empty ConsSym writes the fixed value 120.
                            st_lineOut += "120";
                        }
                    }

                    //Pole 87: Země příjemce (2)
                    if (callaza_a_sStrOut == "G03O" || callaza_a_sStrOut == "G04O") {
                        st_value = BpBankInfo["countrycode"].ToString();
                        // The country code is cut or padded to two characters, whichever table it
                        // comes from.
                        st_help = st_value.PadRight(2, Char.Parse(" ")).Substring(0, 2);
                    }
                    else {
                        st_value = htBPInfo["countrycode"].ToString();
                        st_help = st_value.PadRight(2, Char.Parse(" ")).Substring(0, 2);
                    }
                    st_lineOut += st_help;

                    //Pole 85: Textová informace k příjemci (140)
                    if (callaza_a_sStrOut == "G04O") { //Pole sa rozdelilo na 4 diely
                        //Pole 117: Informace 1 (35)
                        if (dr_detaily["Avizo"].ToString() != "") {
                            // In G04O the text is split into four 35-character parts. The first
                            // holds Avizo when it is non-empty, otherwise VarSym.
                            st_help = dr_detaily["Avizo"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        }
                        else {
                            st_help = dr_detaily["VarSym"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        }
                        st_lineOut += st_help;
                        //Pole 118: Informace 2 (35)
                        if (dr_detaily["Pozn"].ToString().Trim() != "") {
                            // A blank Pozn becomes a single dot padded to 35.
                            st_help = dr_detaily["Pozn"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                        }
                        else {
                            st_help = ".".PadRight(35, Char.Parse(" "));
                        }
                        st_lineOut += st_help;
                        //Pole 119: Informace 3 (35)
                        st_help = ".".PadRight(35, Char.Parse(" "));
                        // Parts 3 and 4 are always a single dot padded to 35.
                        st_lineOut += st_help;
                        //Pole 120: Informace 4 (35)
                        st_help = ".".PadRight(35, Char.Parse(" "));
                        st_lineOut += st_help;
                    }
                    else { //VarSym alebo Avizo a udaj z Pozn
                        if (dr_detaily["Avizo"].ToString() != "") {
                            // Otherwise Avizo or VarSym, a space and Pozn share one 140-character
                            // field, and anything past 140 characters is cut.
                            st_help = (dr_detaily["Avizo"].ToString() + " " + dr_detaily["Pozn"].ToString()).PadRight(140, Char.Parse(" ")).Substring(0, 140);
                        }
                        else {
                            st_help = (dr_detaily["VarSym"].ToString() + " " + dr_detaily["Pozn"].ToString()).PadRight(140, Char.Parse(" ")).Substring(0, 140);
                        }
                        st_lineOut += st_help;
                    }

                    //Pole 121: Check For Void (1)        Blank (1)
                    //Pole 122: Vytvořitel (19)        Blank (19)
                    //Pole 123: Zpusob obohaceni (2)        Blank (2)
                    if (callaza_a_sStrOut == "G04O") {
                        // The 22 blanks cover the 1-, 19- and 2-character fields named above.
                        st_lineOut += "".PadRight(22, Char.Parse(" "));
                    }
                    else {
                        //Pole 114: Odesilatel (20)
                        st_help = st_myCompany.PadRight(20, Char.Parse(" ")).Substring(0, 20);
                        // The other layouts put the PrintingHeader value, cut or padded to 20, in
                        // the sender name field.
                        st_lineOut += st_help;
                        //Pole 122: Zpusob obohaceni (2)
                        if (callaza_a_sStrOut == "G02O") {
                            // G02O writes 02 as the enrichment code; G03O and all other non-G04O
                            // layouts write 00.
                            st_lineOut += "02";
                        }
                        else {
                            st_lineOut += "00";
                        }
                    }

                    //Pole 114: Ulice odesilatele (30)
                    if (callaza_a_sStrOut == "G04O") {
                        // G04O writes the sender street and three sender information fields as dot
                        // placeholders of 30, 33, 33 and 33 characters, followed by 11 blanks.
                        st_help = ".".PadRight(30, Char.Parse(" "));
                        st_lineOut += st_help;
                        //Pole 118: Informace odesilatele 2 (33)
                        st_help = ".".PadRight(33, Char.Parse(" "));
                        st_lineOut += st_help;
                        //Pole 119: Informace odesilatele 3 (33)
                        st_help = ".".PadRight(33, Char.Parse(" "));
                        st_lineOut += st_help;
                        //Pole 120: Informace odesilatele 4 (33)
                        st_help = ".".PadRight(33, Char.Parse(" "));
                        st_lineOut += st_help;
                        //Pole 113: Mesto odesilatele (11)        Blank (11)
                        st_help = "".PadRight(11, Char.Parse(" "));
                        st_lineOut += st_help;
                    }
                    else {
                        // The other layouts leave this whole 140-character block blank.
                        st_help = "".PadRight(140, Char.Parse(" "));
                        st_lineOut += st_help;
                    }

                    // The recipient bank SWIFT code is cut or padded to 11 characters in every
                    // layout. Non-G04O lines end after it.
                    st_help = BpBankInfo["swift"].ToString().PadRight(11, Char.Parse(" ")).Substring(0, 11);
                    st_lineOut += st_help;

                    //Pole 123: Cislo divize odesilatele (6)        predcislie uctu
                    //Pole 124: Datum splatnosti (6)
                    if (callaza_a_sStrOut == "G04O") {
                        // G04O alone appends the sender account prefix, zero-padded to six
                        // characters.
                        st_help = CALLAZA_m_GetPrefixOnlyFromAccount(myBankInfo["account"].ToString()).PadLeft(6, Char.Parse("0")).Substring(0, 6);
                        st_lineOut += st_help;

                        // Characters 2–7 of the DueDate are taken, so an eight-character yyyyMMdd
                        // value gives yyMMdd. A due date shorter than eight characters throws into
                        // the catch block.
                        st_help = dr_detaily["DueDate"].ToString().Substring(2, 6);
                        st_lineOut += st_help;
                    }

                    // Every line, in every layout, passes through CALLAZA_m_PrekodujRetazec before
                    // it is written.
                    st_lineOut = CALLAZA_m_PrekodujRetazec(st_lineOut, "", false);
                    fd_write.WriteLine(st_lineOut);
                }

                fd_write.Flush();
                // The close must come before the attribute change so that the finished file is the
                // one marked read-only.
                fd_write.Close();
                //Uz je užitočné nastaviť vypočítaný súbor na read only, preto fd_write.Close predchádza
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                vt_ret = true;
            }
            catch (Exception e) {
                // Cleanup deletes the partial file only if the writer was opened, and ignores
                // errors from the close or the delete.
                if (fd_write != null) {
                    try {
                        fd_write.Close();
                        callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                        File.Delete(callaza_a_sOutputFile);
                    }
                    catch { }
                }
                //Vymaz tabulky namapovaných platieb
                try {
                    if (callaza_a_sSeries != "") {
                        // The mapping delete runs only when the series is non-empty. A failure of
                        // the delete itself is ignored.
                        st_sql = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", EscapeSqlLiteral(callaza_a_sSeries));
                        CALLAZA_m_ExecSQLCommand(st_sql);
                    }
                }
                catch (Exception) { }

                // Shows the exception text. The method then returns false.
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            return vt_ret;
        }

        /// <summary>
        /// Writes one line per payment row in the system ANSI code page, with no header or trailer.
        /// It skips the CALLAZA_m_PrekodujRetazec step used by the Gemini formats. Returns true
        /// only after the file is closed and set read-only.
        /// </summary>
        private bool CALLAZA_m_CreateFile_VB_SDF_T(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile) {
            bool vt_ret = false;
            callaza_a_sOutputFile = "";

            StreamWriter fd_write = null;
            string st_sql;

            try {
                int i_lineCounter = 0;
                string st_lineOut, st_help;
                DataTable dt_platby;

                // The two branches differ only in the 1 or 0 that replaces the Grouped
                // placeholder.
                if (callaza_a_bGroupPayments) {
                    st_sql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", EscapeSqlLiteral(callaza_a_sSeries));
                    st_sql = st_sql.Replace("callaza_parameter(Grouped)", "1");
                    dt_platby = CALLAZA_m_GetDataTable(st_sql);
                }
                else {
                    st_sql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", EscapeSqlLiteral(callaza_a_sSeries));
                    st_sql = st_sql.Replace("callaza_parameter(Grouped)", "0");
                    dt_platby = CALLAZA_m_GetDataTable(st_sql);
                }

                // The ERR single-cell result produces a localized message and returns before any
                // file name is taken.
                if (dt_platby != null && dt_platby.Rows.Count == 1 && dt_platby.Columns.Count == 1 && dt_platby.Columns[0].ColumnName == "ERR") {
                    string st_errCode = dt_platby.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", st_errCode);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    return vt_ret;
                }

                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName)) {
                    return vt_ret;
                }

                string st_fileCounter = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                // Lines are written unchanged in Encoding.Default, so characters outside ASCII
                // keep whatever form that code page gives them.
                fd_write = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.Default);
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                Hashtable myBankInfo = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                // One line per payment row. The counter is incremented but does not appear in the
                // line.
                foreach (DataRow dr_detaily in dt_platby.Rows) {
                    i_lineCounter++;
                    Hashtable htBPInfo = CALLAZA_m_GetBPInfo(dr_detaily["CardCode"].ToString());
                    Hashtable BpBankInfo = CALLAZA_m_GetBPBankInfo(dr_detaily);

                    //Měna (3)
                    st_lineOut = dr_detaily["DocCur"].ToString().PadRight(3, Char.Parse(" ")).Substring(0, 3);
                    //Částka (12)
                    st_help = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr_detaily["Amount"].ToString()), 2, false);
                    // The amount keeps its decimal dot and is zero-padded to 12. If the helper
                    // returns 1234.50, the field is 000001234.50.
                    st_help = st_help.PadLeft(12, Char.Parse("0"));
                    st_lineOut += st_help;
                    //Číslo účtu odesilatele (10)
                    st_help = CALLAZA_m_GetAccountOnlyFromAccount(myBankInfo["account"].ToString()).PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    // Only the number part of the sender account is written, zero-padded to 10.
                    // Its prefix does not appear.
                    st_lineOut += st_help;
                    //Datum
                    st_help = CALLAZA_m_GetCurrentDateForSQL(false);
                    // Today's date and the due date are written exactly as returned or stored,
                    // with no reordering and no fixed width.
                    st_lineOut += st_help;
                    //Datum splatnosti
                    st_help = dr_detaily["DueDate"].ToString();
                    st_lineOut += st_help;
                    //Číslo účtu (10)
                    st_help = CALLAZA_m_GetAccountOnlyFromAccount(dr_detaily["Account"].ToString()).PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    // In this layout the recipient's 10-character account number comes before its
                    // 6-character prefix, the reverse of the Gemini order.
                    st_lineOut += st_help;
                    //Předčíslí čísla účtu (6)
                    st_help = CALLAZA_m_GetPrefixOnlyFromAccount(dr_detaily["Account"].ToString()).PadLeft(6, Char.Parse("0")).Substring(0, 6);
                    st_lineOut += st_help;
                    //Číslo banky příjemce (4)
                    st_help = CALLAZA_m_GetPureBankCode(dr_detaily["BankCode"].ToString()).PadRight(4, Char.Parse(" ")).Substring(0, 4);
                    // The recipient bank code is left-aligned and space-padded to four characters.
                    st_lineOut += st_help;
                    //Název účtu příjemce (20)
                    if (htBPInfo["BNBU"].ToString().ToUpper() == "Y") {
                        // BNBU equal to Y selects the bank account name over CardName, cut or
                        // padded to 20.
                        st_help = BpBankInfo["acctname"].ToString().PadRight(20, Char.Parse(" ")).Substring(0, 20);
                    }
                    else {
                        st_help = dr_detaily["CardName"].ToString().PadRight(20, Char.Parse(" ")).Substring(0, 20);
                    }
                    st_lineOut += st_help;
                    //Konstantní symbol (4)
                    st_help = dr_detaily["ConsSym"].ToString().PadLeft(4, Char.Parse("0")).Substring(0, 4);
                    // ConsSym is zero-padded or cut to four characters.
                    st_lineOut += st_help;
                    //Variabilní symbol (10)
                    if (dr_detaily["Avizo"].ToString() != "") {
                        // A non-empty Avizo takes the variable symbol field in place of VarSym.
                        st_help = dr_detaily["Avizo"].ToString().PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    }
                    else {
                        st_help = dr_detaily["VarSym"].ToString().PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    }
                    st_lineOut += st_help;
                    //Specifický symbol (10)
                    st_help = dr_detaily["SpecSym"].ToString().PadLeft(10, Char.Parse("0")).Substring(0, 10);
                    // The specific symbol is zero-padded or cut to 10 characters. The fixed 1
                    // follows it.
                    st_lineOut += st_help;
                    //'1'
                    st_lineOut += "1";
                    //Informace 1 (35)        Text 1
                    st_help = dr_detaily["DocNum"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                    // DocNum takes 35 characters here, not the 140 used by
                    // CALLAZA_m_CreateFile_Gemini_T.
                    st_lineOut += st_help;
                    //Informace 2 (35)        Text 2
                    st_help = dr_detaily["Pozn"].ToString().PadRight(35, Char.Parse(" ")).Substring(0, 35);
                    st_lineOut += st_help;
                    //Informace 3 (35)        Blank (35)
                    st_help = "".PadRight(35, Char.Parse(" ")).Substring(0, 35);
                    st_lineOut += st_help;
                    //Informace 4 (35)        Blank (35)
                    st_help = "".PadRight(35, Char.Parse(" ")).Substring(0, 35);
                    st_lineOut += st_help;

                    // The line is written as built, with no call to CALLAZA_m_PrekodujRetazec.
                    fd_write.WriteLine(st_lineOut);
                }

                fd_write.Flush();
                // Closing first lets the read-only marking apply to the finished file.
                fd_write.Close();
                //Uz je užitočné nastaviť vypočítaný súbor na read only, preto fd_write.Close predchádza
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                vt_ret = true;
            }
            catch (Exception e) {
                // The partial file is deleted only when the writer exists. Errors from the close
                // or the delete are ignored.
                if (fd_write != null) {
                    try {
                        fd_write.Close();
                        callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                        File.Delete(callaza_a_sOutputFile);
                    }
                    catch { }
                }
                //Vymaz tabulky namapovaných platieb
                try {
                    if (callaza_a_sSeries != "") {
                        // The series is escaped with EscapeSqlLiteral before it replaces the
                        // placeholder, and the delete runs only for a non-empty series.
                        st_sql = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", EscapeSqlLiteral(callaza_a_sSeries));
                        CALLAZA_m_ExecSQLCommand(st_sql);
                    }
                }
                catch (Exception) { }

                // Shows the exception text. The method then returns false.
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }
            // Returns true only when every line was written and the file was marked read-only.
            return vt_ret;
        }
    }
}
