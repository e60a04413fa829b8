/*
 * Builds Citi payment order files for one payment series: quoted comma-separated text lines in the
 * two private writers, or an ISO 20022 pain.001.001.03 credit-transfer XML document in the public
 * one. Each writer fills callaza_i_sSelectPLPR_01 with the series and grouping flag, stops with a
 * message if the query answers with a single ERR column, and asks CALLAZA_m_GetNextFileNameDB for
 * the file name before writing anything. The text writers emit one detail line per payment row
 * followed by a type 9 trailer holding the line count and the amount total. The XML writer groups
 * rows by due date into PmtInf blocks under one GrpHdr. On success the file is marked read-only
 * and archive; on an exception, the file is deleted if its writer was opened,
 * callaza_i_sSelectDeleteBABO1 runs for a non-empty series, and the exception text is shown.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Xml;
using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base;

namespace CALLAZA.BANKA
{
    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        #region private methods

        /// <summary>
        /// Writes the domestic text format, where each payment row becomes a line starting with
        /// record type 1. Returns true only when the file is fully written. a_bErrSoft is set true
        /// only when the row limit stops the run, so the caller can tell that case apart from every
        /// other failure. callaza_a_sExt is overwritten with .txt, so the caller's extension is
        /// ignored both for the name lookup and for the file itself.
        /// </summary>
        private bool
        CALLAZA_m_CreateFile_CitiBank_T
        (
            string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt,
            int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments,
            string callaza_a_sSeries, out string callaza_a_sOutputFile, out bool a_bErrSoft
        )
        {
            // bret stays false on every early return and becomes true only after the file is
            // closed and its attributes are set.
            bool bret = false;
            callaza_a_sOutputFile = "";
            a_bErrSoft = false;
            StreamWriter sw = null;
            string sSelect;

            String sPolozka, sProm;
            // Text fields are wrapped in sEnd quotes and separated by sDel. Amounts go out
            // unquoted, and the last field of a line has no trailing comma.
            String sEnd = "\"";
            String sDel = ",";
            callaza_a_sExt = ".txt";


            System.Data.DataTable dtOut = new System.Data.DataTable();

            // naplni sa

            try
            {
                // i numbers detail lines from 1 and is incremented once more after the loop, so
                // the trailer carries the row count plus one: with 3 rows the lines are numbered
                // 001, 002 and 003, and the trailer shows 004.
                int i = 0;

                // The two branches differ only in the value put into the Grouped placeholder: 1
                // when payments are grouped, 0 otherwise. The Series placeholder receives the
                // series text as is.
                if (callaza_a_bGroupPayments)
                {
                    sSelect = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                    sSelect = sSelect.Replace("callaza_parameter(Grouped)", "1");
                    dtOut = CALLAZA_m_GetDataTable(sSelect);
                }
                else
                {
                    sSelect = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                    sSelect = sSelect.Replace("callaza_parameter(Grouped)", "0");
                    dtOut = CALLAZA_m_GetDataTable(sSelect);
                }

                // The query reports a failure as one row in one column named ERR. Its value is a
                // code looked up as a business message under CALLAZA_SP, and %par1% in that
                // message becomes a line break. No file is written and no cleanup statement runs
                // on this path.
                if (dtOut != null && dtOut.Rows.Count == 1 && dtOut.Columns.Count == 1
                                                           && dtOut.Columns[0].ColumnName == "ERR")
                {
                    string sCode = dtOut.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", sCode);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    return bret;
                }

                // callaza_a_sFileName is both the input and the out value here, so from this point
                // it holds the generated name.
                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt,
                                            callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName)
                   )
                {
                    return bret;
                };
                sProm = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                // More than 99 detail rows stops the run with a message and sets a_bErrSoft. The
                // file name has already been obtained from CALLAZA_m_GetNextFileNameDB at this
                // point, but no file is created.
                if (dtOut.Rows.Count > 99)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode,
                                                                     callaza_i_sFormName, "CALLAZA_m_CreateFile_CitiBank_T_01");
                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    a_bErrSoft = true;
                    return bret;
                }
                // vytvori sa FD
                sw = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt,
                                      false, System.Text.Encoding.ASCII);
                // The writer opened above uses ASCII with append off, so an existing unlocked file
                // of that name is overwritten, and any non-ASCII character still present when a
                // line is written becomes a question mark.
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                // ht holds the company's own bank data for the payment method; only its account
                // key is read here, for the payer account field of every line.
                Hashtable ht = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                // Running total of the Amount column, parsed with CALLAZA_m_ParseDecimal and
                // written unquoted in the trailer.
                decimal dSum = 0;

                // zapise sa HDR "1",i,acctno, "",date, sum , "","","","","","" 
                foreach (System.Data.DataRow dr in dtOut.Rows)
                {
                    i++;
                    dSum += CALLAZA_m_ParseDecimal(dr["Amount"].ToString());
                    sPolozka = "";

                    sPolozka = sPolozka + "1" + sDel;

                    // Line number padded to three digits, so 7 becomes 007.
                    sProm = (i).ToString().PadLeft(3, '0');
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;

                    // Own account padded and cut to exactly ten characters: 12345 becomes
                    // 0000012345, and a longer value keeps only its first ten characters. The same
                    // pad-then-cut pattern sets the width of the symbol fields below.
                    sProm = CALLAZA_m_GetAccountOnlyFromAccount(ht["account"].ToString())
                        .PadLeft(10, '0').Substring(0, 10);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;

                    // Citi HEADER
                    if (dr["Avizo"].ToString() != "")
                    {
                        // When Avizo is set, this field carries VarSym and the later symbol field
                        // carries Avizo. When Avizo is empty, this field stays empty and the later
                        // field carries VarSym instead.
                        sProm = dr["VarSym"].ToString()
                            .PadLeft(10, '0').Substring(0, 10);
                    }
                    else sProm = "";
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    // The due date goes through CALLAZA_m_Date1To2, and the amount that follows is
                    // the only unquoted field of the detail line.
                    sProm = CALLAZA_m_Date1To2(dr["DueDate"].ToString(), "", true);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr["Amount"].ToString()), 2);
                    sPolozka = sPolozka + sProm + sDel;
                    // The payee account is split by the two helper calls into a six-character
                    // prefix and a ten-character number, each zero-padded, so prefix 19 becomes
                    // 000019.
                    sProm = CALLAZA_m_GetPrefixOnlyFromAccount(dr["Account"].ToString())
                        .PadLeft(6, '0').Substring(0, 6);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = CALLAZA_m_GetAccountOnlyFromAccount(dr["Account"].ToString())
                        .PadLeft(10, '0').Substring(0, 10);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;

                    // Bank code reduced by CALLAZA_m_GetPureBankCode and held at four characters,
                    // as is ConsSym in the next field.
                    sProm = CALLAZA_m_GetPureBankCode(dr["BankCode"].ToString());
                    sProm = sProm.PadLeft(4, '0').Substring(0, 4);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = dr["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    if (dr["Avizo"].ToString() != "")
                    {
                        sProm = dr["Avizo"].ToString()
                            .PadLeft(10, '0').Substring(0, 10);
                    }
                    else
                    {
                        sProm = dr["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                    }
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = dr["SpecSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    // Pozn is only upper-cased, with no width limit, and closes the line without a
                    // trailing delimiter.
                    sProm = (dr["Pozn"].ToString()).ToUpper();
                    sPolozka = sPolozka + sEnd + sProm + sEnd;
                    // The finished line, not each field, is passed through
                    // CALLAZA_m_PrekodujRetazec, so the quotes and commas added above are part of
                    // what it receives.
                    sPolozka = CALLAZA_m_PrekodujRetazec(sPolozka, "", false);
                    sw.WriteLine(sPolozka);
                }
                // trailer
                i++;
                // Trailer: type 9, the counter (detail rows plus one) and the total of all
                // amounts. For example, two rows of 10.50 and 4.50 give count 003 and a sum of 15
                // formatted with precision 2.
                sPolozka = "";
                sProm = "9";
                sPolozka = sPolozka + sProm + sDel;
                sProm = (i).ToString().PadLeft(3, '0');
                sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                sProm = CALLAZA_m_TransformNumberToString(dSum, 2);
                sPolozka = sPolozka + sProm;
                sw.WriteLine(sPolozka);

                // Flush and close come before SetAttributes. Once the file is marked read-only and
                // archive, it cannot be opened for writing again without clearing that attribute.
                sw.Flush();
                sw.Close();
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly
                                    | FileAttributes.Archive);

                bret = true;
            }
            catch (Exception ex)
            {
                // The writer is closed and the file deleted only when the writer was opened; the
                // output path is reassigned inside the same call. Failures here are swallowed so
                // the message below is still shown.
                try
                {
                    if (sw != null)
                    {
                        sw.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                }
                catch
                {
                };
                try
                {
                    // For a non-empty series, callaza_i_sSelectDeleteBABO1 runs with the series in
                    // its placeholder, even when the failure came before any file existed.
                    if (callaza_a_sSeries != "")
                    {
                        sSelect = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);
                        CALLAZA_m_ExecSQLCommand(sSelect);
                    }
                }
                catch { };
                // The exception text is shown and false is returned; a_bErrSoft stays false for
                // every exception.
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return bret;
        }

        /// <summary>
        /// Writes the foreign-payment text format. The flow, the 99-row limit, the trailer and the
        /// cleanup are the same as in the type 1 writer. Each detail line starts with record type 3
        /// and carries currency, IBAN, recipient and recipient-bank names and addresses, labelled
        /// symbols, charges and a composed code field.
        /// </summary>
        private bool
                CALLAZA_m_CreateFile_CitiBank_Z
                (
                    string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt,
                    int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments,
                    string callaza_a_sSeries, out string callaza_a_sOutputFile, out bool a_bErrSoft
                )
        {
            bool bret = false;
            callaza_a_sOutputFile = "";
            a_bErrSoft = false;
            StreamWriter sw = null;
            string sSelect;

            String sPolozka, sProm;
            String sEnd = "\"";
            String sDel = ",";
            callaza_a_sExt = ".txt";


            System.Data.DataTable dtOut = new System.Data.DataTable();

            // naplni sa

            try
            {
                int i = 0;

                if (callaza_a_bGroupPayments)
                {
                    sSelect = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                    sSelect = sSelect.Replace("callaza_parameter(Grouped)", "1");
                    dtOut = CALLAZA_m_GetDataTable(sSelect);
                }
                else
                {
                    sSelect = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                    sSelect = sSelect.Replace("callaza_parameter(Grouped)", "0");
                    dtOut = CALLAZA_m_GetDataTable(sSelect);
                }

                // Same ERR handling as the type 1 writer: a single ERR column means a coded
                // message and a false return with nothing written.
                if (dtOut != null && dtOut.Rows.Count == 1 && dtOut.Columns.Count == 1
                                                           && dtOut.Columns[0].ColumnName == "ERR")
                {
                    string sCode = dtOut.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", sCode);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    return bret;
                }

                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt,
                                            callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName)
                   )
                {
                    return bret;
                };
                sProm = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                // Same 99-row limit as the type 1 writer; only the message key differs, ending in
                // _Z_01.
                if (dtOut.Rows.Count > 99)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode,
                                                                     callaza_i_sFormName, "CALLAZA_m_CreateFile_CitiBank_Z_01");
                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    a_bErrSoft = true;
                    return bret;
                }
                // vytvori sa FD
                sw = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt,
                                      false, System.Text.Encoding.ASCII);
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                Hashtable ht = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                decimal dSum = 0;

                foreach (System.Data.DataRow dr in dtOut.Rows)
                {
                    i++;
                    dSum += CALLAZA_m_ParseDecimal(dr["Amount"].ToString());

                    // Partner data by CardCode and partner bank data built from the row are
                    // fetched again for every row. A key missing from either hashtable makes
                    // ToString throw, which sends the run to the catch path.
                    Hashtable htBP = CALLAZA_m_GetBPInfo(dr["CardCode"].ToString());
                    Hashtable htBPB = CALLAZA_m_GetBPBankInfo(dr);

                    sPolozka = "";


                    sPolozka = sPolozka + "3" + sDel;

                    sProm = (i).ToString().PadLeft(3, '0');
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;

                    sProm = CALLAZA_m_GetAccountOnlyFromAccount(ht["account"].ToString())
                        .PadLeft(10, '0').Substring(0, 10);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;

                    if (dr["Avizo"].ToString() != "")
                    {
                        sProm = dr["VarSym"].ToString()
                            .PadLeft(10, '0').Substring(0, 10);
                    }
                    else sProm = "";
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = CALLAZA_m_Date1To2(dr["DueDate"].ToString(), "", true);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr["Amount"].ToString()), 2);
                    sPolozka = sPolozka + sProm + sDel;
                    // Currency is padded on the right and cut to three characters; IBAN has its
                    // spaces removed but no width limit.
                    sProm = dr["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = dr["IBAN"].ToString().Replace(" ", "");
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;

                    // When the partner's BNBU value is Y, the recipient name comes from the bank
                    // account name; otherwise it comes from CardName. Text fields here are cut to
                    // 35 characters, trimmed and upper-cased: a 40-character name keeps its first
                    // 35, and a short one loses only the padding.
                    if (htBP["BNBU"].ToString().ToUpper() == "Y")
                    {
                        sProm = htBPB["acctname"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    }
                    else
                    {
                        sProm = dr["CardName"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    }
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = htBP["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = htBP["city"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = htBP["country"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;

                    sProm = htBPB["name"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = htBPB["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    // Bank city falls back to the bank's branch value when blank, before the same
                    // 35-character cut.
                    sProm = htBPB["city"].ToString().Trim();
                    sProm = (sProm == "") ? htBPB["branch"].ToString() : sProm;
                    sProm = sProm.PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = htBPB["country"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;

                    // Symbols carry labels here. VS gets Avizo when present, else VarSym, at ten
                    // characters; SS gets ten and KS four. For example, VarSym 123 gives
                    // VS:0000000123.
                    if (dr["Avizo"].ToString() != "")
                    {
                        sProm = "VS:" + dr["Avizo"].ToString()
                            .PadLeft(10, '0').Substring(0, 10);
                    }
                    else sProm = "VS:" + dr["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = "SS:" + dr["SpecSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = "KS:" + dr["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = (dr["Pozn"].ToString()).ToUpper();
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    // Charges are held at three characters, followed by a constant field of 1.
                    sProm = dr["Charges"].ToString().PadRight(3, ' ').Substring(0, 3);
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                    sProm = "1";
                    sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;

                    // The last field starts with three characters from ConsSym: the value is
                    // padded to four and its first character dropped, so 308 gives 0308 then 308,
                    // and 1234 gives 234. An empty ConsSym gives 120. The letter N, the partner's
                    // country code and 1 follow.
                    if (dr["ConsSym"].ToString() != "")
                    {
                        sProm = dr["ConsSym"].ToString().PadLeft(4, '0').Substring(1, 3);
                    }
                    else
                    {
                        sProm = "120";
                    }
                    sProm = sProm + "N";// 3. char = classification type (N = net, G = gross, K = negative adjustment, Z = 0)
                    sProm = sProm + htBP["countrycode"].ToString();	// 4&5 recipient account country code
                    sProm = sProm + "1";// 6. account number checked (1) or not (0)
                    sPolozka = sPolozka + sEnd + sProm + sEnd;
                    sPolozka = CALLAZA_m_PrekodujRetazec(sPolozka, "", false);
                    sw.WriteLine(sPolozka);
                }
                // trailer
                i++;
                // Trailer identical in form to the type 1 writer: 9, the row count plus one, and
                // the amount total.
                sPolozka = "";
                sProm = "9";
                sPolozka = sPolozka + sProm + sDel;
                sProm = (i).ToString().PadLeft(3, '0');
                sPolozka = sPolozka + sEnd + sProm + sEnd + sDel;
                sProm = CALLAZA_m_TransformNumberToString(dSum, 2);
                sPolozka = sPolozka + sProm;
                sw.WriteLine(sPolozka);

                sw.Flush();
                sw.Close();
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly
                                    | FileAttributes.Archive);

                bret = true;
            }
            catch (Exception ex)
            {
                // Same cleanup as the text writer above: delete the file if the writer exists, run
                // the series cleanup, show the exception text.
                try
                {
                    if (sw != null)
                    {
                        sw.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                }
                catch
                {
                };
                try
                {
                    if (callaza_a_sSeries != "")
                    {
                        sSelect = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);
                        CALLAZA_m_ExecSQLCommand(sSelect);
                    }
                }
                catch { };
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return bret;
        }

        /// <summary>
        /// Public entry for the XML variant. It has no a_bErrSoft and no row limit. The whole
        /// payload is assembled as strings and parsed into an XmlDocument before anything is
        /// written to disk, so a parse failure leaves no file behind. The finally block releases
        /// both data tables on every exit, early returns included.
        /// </summary>
        public bool
        CALLAZA_m_CreateFile_CitiBank_TX
        (
            string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt,
            int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments,
            string callaza_a_sSeries, out string callaza_a_sOutputFile
        )
        {
            bool bret = false;
            callaza_a_sOutputFile = "";
            XmlTextWriter xw = null;
            string sSelect;
            // rs holds the payment rows and rs4Length one row per due date with its Amount; both
            // are released in finally.
            System.Data.DataTable rs = null;
            System.Data.DataTable rs4Length = null;

            int NNNN;
            string sPmtInfId;
            String sPolozka, sProm;
            decimal dSum;
            bool ifirstbp;
            bool isSKGov;
            bool issplit;

            ArrayList arZlozenka;
            Hashtable htBP, htBPB, htMyBankInfo;
            String CreationDt, InvCurrency, ChargeBearer;
            String sHeaderMsgId, sInitgPty;
            XmlDocument xDoc;
            XmlElement xRoot;
            XmlDocumentFragment xEl1, xGrpHdr, xConstructedGrpPaymInfos;
            String sTotPaymInfos;
            String sGrpPaymInfs, sPmtInfId1, sDateCond;
            int iRecordsByGroup;

            // ifirstbp marks that currency and charge bearer still hold their defaults; NNNN
            // numbers the due-date groups from 1.
            ifirstbp = true;
            NNNN = 0;
            sTotPaymInfos = "";
            try
            {
                sProm = "";
                // All three queries run before the ERR check, so their results are fetched even
                // when rs reports an error.
                sSelect = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                sSelect = sSelect.Replace("callaza_parameter(Grouped)", callaza_a_bGroupPayments ? "1" : "0");
                rs = CALLAZA_m_GetDataTable(sSelect);

                // rs4Length drives the grouping: each of its rows supplies a DueDate and the
                // Amount used as that group's CtrlSum. The first value of the Sepa_02 query
                // becomes the document-wide CtrlSum.
                sSelect = callaza_i_sSelectSepa_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                rs4Length = CALLAZA_m_GetDataTable(sSelect);

                sSelect = callaza_i_sSelectSepa_02.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                dSum = CALLAZA_m_ParseDecimal(CALLAZA_m_GetFirstValueFromRecord(sSelect));
                if (rs != null && rs.Rows.Count == 1 && rs.Columns.Count == 1
                                                           && rs.Columns[0].ColumnName == "ERR")
                {
                    string sCode = rs.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", sCode);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    return bret;
                }


                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt,
                                            callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName)
                   )
                {
                    return bret;
                };
                // Takes the last callaza_a_iLength characters of the generated name: "PL00042"
                // with length 5 gives "00042". A shorter name makes Substring throw, and the catch
                // path runs.
                sPmtInfId = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                // Unlike the text writers, this one keeps the extension passed in, and the output
                // path is set before any file exists.
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

                // isSKGov is true only for ungrouped runs where the column check on JDT1 returns
                // exactly 4 for the four CALLAZA_BZPP columns. It decides whether rows may use the
                // m_GetZlozenka remittance lines.
                isSKGov = (!(callaza_a_bGroupPayments) && (m_ExistsUserColumns("JDT1", "'CALLAZA_BZPP1','CALLAZA_BZPP2','CALLAZA_BZPP3','CALLAZA_BZPP4'") == 4));
                issplit = false;
                arZlozenka = new ArrayList();


                htMyBankInfo = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                String sEND = "\"";
                // The company name is cut to 70 characters and each address line to 35, trimmed
                // after the cut. The name and both lines pass through
                // CALLAZA_m_OcistiRetazecPreXML and CALLAZA_m_PrekodujRetazec before use.
                int HorizMaxLenDabaPis = 35;
                int HorizMaxLenSEPA = 70;

                CALLAZA_m_GetAdminInfo("CompanyName", ref sProm);
                String myName = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(sProm), "", false);
                myName = myName.PadRight(HorizMaxLenSEPA, ' ').Substring(0, HorizMaxLenSEPA).Trim();

                String myAddr1, myAddr2, myAddr3;
                CALLAZA_m_GetCompanyAddresses(out myAddr1, out myAddr2, out myAddr3, true);
                myAddr1 = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(myAddr1)
                                    .PadRight(HorizMaxLenDabaPis, ' ').Substring(0, HorizMaxLenDabaPis).Trim(),
                                    "", false);
                myAddr2 = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(myAddr2)
                                    .PadRight(HorizMaxLenDabaPis, ' ').Substring(0, HorizMaxLenDabaPis).Trim(),
                                    "", false);

                // sProm is reused as the ref buffer; the Country value is written unchanged as the
                // debtor's Ctry.
                CALLAZA_m_GetAdminInfo("Country", ref sProm);
                String myCountryCode = sProm;



                // hlavicka vystupu

                // GrpHdr
                //      MsgId
                //      CreDatDt YYYY-MM-DDTHH:MM:SS
                //      NbOfTxs = count of the credit transfer transactions by all groups
                //      CtrlSum = tot amount by the credit transfer transactions by all grops
                //      InitgPty/Name

                InvCurrency = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                // Defaults are the local currency and SHAR. They are replaced by DocCur and
                // Charges of the first transaction row processed, and are then used for every
                // amount, every debtor account currency and every ChrgBr in the file.
                ChargeBearer = "SHAR";

                // Both timestamps use local time. The message id joins a yyyyMMdd-HHmmss stamp
                // with the file number, and every MsgId, PmtInfId and InstrId below is built from
                // it.
                CreationDt = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                sHeaderMsgId = DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + sPmtInfId;

                sInitgPty = myName;

                // The root is parsed from a constant string so it carries the pain.001.001.03
                // namespace; the payload is later set as its inner XML.
                xDoc = new XmlDocument();
                sPolozka = "<?xml version='1.0' encoding='UTF-8'?>";
                sPolozka = sPolozka + "<Document xmlns='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03'" +
                                   " xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'>";
                sPolozka = sPolozka + "</Document>";
                xDoc.LoadXml(sPolozka);

                xRoot = xDoc.DocumentElement;

                xConstructedGrpPaymInfos = xDoc.CreateDocumentFragment();

                xEl1 = xDoc.CreateDocumentFragment();

                // In GrpHdr, MsgId is MS-, then the message id, the add-on version number and a
                // trailing N. NbOfTxs counts all rows of rs across every due-date group.
                sPolozka = "<GrpHdr>";
                sProm = "MS-" + sHeaderMsgId;
                sPolozka = sPolozka + "<MsgId>" + sProm + "-" + _sAddonVersionNum + "N" + "</MsgId>";
                sPolozka = sPolozka + "<CreDtTm>" + CreationDt + "</CreDtTm>";
                sProm = (rs.Rows.Count).ToString();
                sPolozka = sPolozka + "<NbOfTxs>" + sProm + "</NbOfTxs>";
                sProm = CALLAZA_m_TransformNumberToString(dSum, 2);
                sPolozka = sPolozka + "<CtrlSum>" + sProm + "</CtrlSum>";
                sPolozka = sPolozka + "<InitgPty>";
                sPolozka = sPolozka + "<Nm>" + sInitgPty + "</Nm>";
                sPolozka = sPolozka + "</InitgPty>";
                sPolozka = sPolozka + "</GrpHdr>";
                xEl1.InnerXml = sPolozka;

                xGrpHdr = xDoc.CreateDocumentFragment();
                // One PmtInf is written per due-date row. Rows of rs are picked with a Select
                // filter built from the group's DueDate text. A row matching no group appears in
                // no PmtInf, yet still counts in the GrpHdr NbOfTxs.
                foreach (DataRow drDates in rs4Length.Rows)
                {
                    NNNN = NNNN + 1;

                    sGrpPaymInfs = "";

                    sDateCond = drDates["DueDate"].ToString();

                    iRecordsByGroup = 0;

                    foreach (DataRow dr in rs.Select("DueDate='" + sDateCond + "'"))
                    {
                        iRecordsByGroup = iRecordsByGroup + 1;
                        htBP = CALLAZA_m_GetBPInfo(dr["CardCode"].ToString());

                        htBPB = CALLAZA_m_GetBPBankInfo(dr);

                        sPmtInfId1 = "<CdtTrfTxInf>";

                        sPmtInfId1 = sPmtInfId1 + "<PmtId>";
                        // InstrId numbers the transaction within its group: the second row of the
                        // third group gets IN-, the message id, -3-2.
                        sProm = "IN-" + sHeaderMsgId + "-" + NNNN.ToString() + "-" + iRecordsByGroup.ToString();
                        sPmtInfId1 = sPmtInfId1 + "<InstrId>" + sProm + "</InstrId>";
                        // EndToEndId joins VS, SS and KS parts: VarSym 123 with an empty SpecSym
                        // and ConsSym 308 gives /VS0000000123/SS/KS0308. VS takes Avizo instead of
                        // VarSym when Avizo is set, and an empty SS or KS keeps only its label.
                        sProm = "";
                        if (dr["Avizo"].ToString() != "")
                        {
                            sProm = sProm + "/VS" + dr["Avizo"].ToString()
                                .PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            sProm = sProm + "/VS" + dr["VarSym"].ToString()
                                .PadLeft(10, '0').Substring(0, 10);
                        }
                        if (dr["SpecSym"].ToString().Trim() != "")
                        {
                            sProm = sProm + "/SS" + dr["SpecSym"].ToString()
                                .PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            sProm = sProm + "/SS";
                        }

                        if (dr["ConsSym"].ToString().Trim() != "")
                        {
                            sProm = sProm + "/KS" + dr["ConsSym"].ToString()
                                .PadLeft(4, '0').Substring(0, 4);
                        }
                        else
                        {
                            sProm = sProm + "/KS";
                        }

                        sPmtInfId1 = sPmtInfId1 + "<EndToEndId>" + sProm + "</EndToEndId>";
                        sPmtInfId1 = sPmtInfId1 + "</PmtId>";
                        sPmtInfId1 = sPmtInfId1 + "<Amt>";
                        // Only the first row of the whole file sets currency and charge bearer;
                        // later rows, in any group, reuse those values.
                        if (ifirstbp)
                        {
                            InvCurrency = dr["DocCur"].ToString();
                            ChargeBearer = dr["Charges"].ToString();
                            ifirstbp = false;
                        }
                        sPmtInfId1 = sPmtInfId1 + "<InstdAmt Ccy=" + sEND + InvCurrency + sEND + ">";
                        sProm = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dr["Amount"].ToString()), 2);
                        sPmtInfId1 = sPmtInfId1 + sProm + "</InstdAmt>";
                        sPmtInfId1 = sPmtInfId1 + "</Amt>";
                        sPmtInfId1 = sPmtInfId1 + "<CdtrAgt>";
                        sPmtInfId1 = sPmtInfId1 + "<FinInstnId>";
                        // BIC is written only when the partner bank has a swift value; the
                        // four-character clearing member id is always written.
                        sProm = htBPB["swift"].ToString();
                        if (sProm != "")
                        {
                            sPmtInfId1 = sPmtInfId1 + "<BIC>" + sProm + "</BIC>";
                        }
                        sPmtInfId1 = sPmtInfId1 + "<ClrSysMmbId>";
                        sProm = CALLAZA_m_GetPureBankCode(dr["BankCode"].ToString());
                        sProm = sProm.PadLeft(4, '0').Substring(0, 4);

                        sPmtInfId1 = sPmtInfId1 + "<MmbId>" + sProm + "</MmbId>";
                        sPmtInfId1 = sPmtInfId1 + "</ClrSysMmbId>";
                        // Bank name appears only when it is non-empty after
                        // CALLAZA_m_OcistiRetazecPreXML; the bank country is always written, even
                        // if empty.
                        sProm = CALLAZA_m_OcistiRetazecPreXML(htBPB["name"].ToString());
                        if (sProm != "")
                        {
                            sPmtInfId1 = sPmtInfId1 + "<Nm>" + sProm + "</Nm>";
                        }
                        sPmtInfId1 = sPmtInfId1 + "<PstlAdr>";
                        sProm = htBPB["countrycode"].ToString();
                        sPmtInfId1 = sPmtInfId1 + "<Ctry>" + sProm + "</Ctry>";
                        sPmtInfId1 = sPmtInfId1 + "</PstlAdr>";
                        sPmtInfId1 = sPmtInfId1 + "</FinInstnId>";
                        sPmtInfId1 = sPmtInfId1 + "</CdtrAgt>";
                        sPmtInfId1 = sPmtInfId1 + "<Cdtr>";


                        // The creditor name follows the same rule as the text writers (bank
                        // account name when BNBU is Y, else CardName), but here it is cut to 70
                        // characters.
                        if (htBP["BNBU"].ToString().ToUpper() == "Y")
                        {
                            sProm = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(htBPB["acctname"].ToString()
                                .PadRight(HorizMaxLenSEPA, ' ').Substring(0, HorizMaxLenSEPA).Trim()),
                                "", false);
                        }
                        else
                        {
                            sProm = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(dr["CardName"].ToString()
                                .PadRight(HorizMaxLenSEPA, ' ').Substring(0, HorizMaxLenSEPA).Trim()),
                                "", false);
                        }
                        sPmtInfId1 = sPmtInfId1 + "<Nm>" + sProm + "</Nm>";
                        sPmtInfId1 = sPmtInfId1 + "<PstlAdr>";
                        sProm = htBP["countrycode"].ToString();
                        sPmtInfId1 = sPmtInfId1 + "<Ctry>" + sProm + "</Ctry>";
                        // Street and city each become an AdrLine only when non-empty, after the
                        // country.
                        sProm = htBP["street"].ToString();
                        if (sProm != "")
                        {
                            sPmtInfId1 = sPmtInfId1 + "<AdrLine>" + sProm + "</AdrLine>";
                        }
                        sProm = htBP["city"].ToString();
                        if (sProm != "")
                        {
                            sPmtInfId1 = sPmtInfId1 + "<AdrLine>" + sProm + "</AdrLine>";
                        }
                        sPmtInfId1 = sPmtInfId1 + "</PstlAdr>";
                        sPmtInfId1 = sPmtInfId1 + "</Cdtr>";
                        sPmtInfId1 = sPmtInfId1 + "<CdtrAcct>";
                        sPmtInfId1 = sPmtInfId1 + "<Id>";

                        sPmtInfId1 = sPmtInfId1 + "<Othr>";
                        // The creditor account goes into Othr/Id exactly as stored in Account, not
                        // as an IBAN element.
                        sProm = dr["Account"].ToString();
                        sPmtInfId1 = sPmtInfId1 + "<Id>" + sProm + "</Id>";
                        sPmtInfId1 = sPmtInfId1 + "</Othr>";

                        sPmtInfId1 = sPmtInfId1 + "</Id>";
                        sPmtInfId1 = sPmtInfId1 + "</CdtrAcct>";
                        // issplit is reset for each row. In isSKGov runs it turns true when any of
                        // entries 1 to 3 from m_GetZlozenka is non-empty; entry 0 alone does not
                        // count. The list must hold at least four entries, since indexes up to 3
                        // are read.
                        issplit = false;
                        if (isSKGov)
                        {
                            arZlozenka = m_GetZlozenka(dr);

                            for (int iSfromOne = 1; iSfromOne < 4; iSfromOne++)
                            {
                                if (arZlozenka[iSfromOne].ToString() != "")
                                {
                                    issplit = true;
                                    break;
                                }
                            }
                        }
                        if (issplit)
                        {
                            // The split form writes every non-empty entry from 0 to 3 as its own
                            // Ustrd and nothing else. The Pozn and EMCV/EMCS lines appear only in
                            // the other branch.
                            sPmtInfId1 = sPmtInfId1 + "<RmtInf>";
                            for (int i = 0; i < 4; i++)
                            {
                                if (arZlozenka[i].ToString() != "")
                                {
                                    sProm = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(arZlozenka[i].ToString()), "", false);
                                    sPmtInfId1 = sPmtInfId1 + "<Ustrd>" + sProm + "</Ustrd>";
                                }

                            }
                            sPmtInfId1 = sPmtInfId1 + "</RmtInf>";
                        }
                        else
                        {
                            // Default remittance: Pozn as a Ustrd when non-empty, then /EMCV/ with
                            // Avizo or VarSym at ten characters, then /EMCS/ with SpecSym or
                            // nothing. For example, Avizo 55 gives /EMCV/0000000055. The RmtInf
                            // element is always present.
                            sPmtInfId1 = sPmtInfId1 + "<RmtInf>";
                            sProm = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(dr["Pozn"].ToString())
                                    , "", false);
                            if (sProm != "")
                            {
                                sPmtInfId1 = sPmtInfId1 + "<Ustrd>" + sProm + "</Ustrd>";
                            }
                            if (dr["Avizo"].ToString() != "")
                            {
                                sProm = "/EMCV/" + dr["Avizo"].ToString()
                                    .PadLeft(10, '0').Substring(0, 10);
                            }
                            else
                            {
                                sProm = "/EMCV/" + dr["VarSym"].ToString()
                                    .PadLeft(10, '0').Substring(0, 10);
                            }
                            sPmtInfId1 = sPmtInfId1 + "<Ustrd>" + sProm + "</Ustrd>";
                            if (dr["SpecSym"].ToString().Trim() != "")
                            {
                                sProm = "/EMCS/" + dr["SpecSym"].ToString()
                                    .PadLeft(10, '0').Substring(0, 10);
                            }
                            else
                            {
                                sProm = "/EMCS/";
                            }
                            sPmtInfId1 = sPmtInfId1 + "<Ustrd>" + sProm + "</Ustrd>";
                            sPmtInfId1 = sPmtInfId1 + "</RmtInf>";
                        }

                        sPmtInfId1 = sPmtInfId1 + "</CdtTrfTxInf>";
                        sGrpPaymInfs = sGrpPaymInfs + sPmtInfId1;
                    }
                    // The group header is built after its transactions, so the currency and charge
                    // bearer set by the first row are already in place. NbOfTxs repeats the
                    // Select, while CtrlSum comes from the rs4Length row rather than from the
                    // amounts just written.
                    sPolozka = "<PmtInf>";
                    sProm = "PM-" + sHeaderMsgId + "-" + NNNN.ToString();
                    sPolozka = sPolozka + "<PmtInfId>" + sProm + "</PmtInfId>";
                    sPolozka = sPolozka + "<PmtMtd>TRF</PmtMtd>";
                    sProm = (rs.Select("DueDate='" + sDateCond + "'")).Length.ToString();
                    sPolozka = sPolozka + "<NbOfTxs>" + sProm + "</NbOfTxs>";
                    sProm = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(drDates["Amount"].ToString()), 2);
                    sPolozka = sPolozka + "<CtrlSum>" + sProm + "</CtrlSum>";
                    sPolozka = sPolozka + "<PmtTpInf>";
                    sPolozka = sPolozka + "<LclInstrm>";
                    // Every group uses the constant proprietary instrument CITI555. Its requested
                    // execution date is the group's due date, formatted by CALLAZA_m_DateToSep
                    // with dashes.
                    sPolozka = sPolozka + "<Prtry>CITI555</Prtry>";
                    sPolozka = sPolozka + "</LclInstrm>";
                    sPolozka = sPolozka + "</PmtTpInf>";
                    sProm = CALLAZA_m_DateToSep(sDateCond, "-");
                    sPolozka = sPolozka + "<ReqdExctnDt>" + sProm + "</ReqdExctnDt>";
                    sPolozka = sPolozka + "<Dbtr>";
                    sPolozka = sPolozka + "<Nm>" + myName + "</Nm>";
                    // A debtor PstlAdr with the company country is written when any of the three
                    // address parts is non-empty; only the first two become AdrLine elements.
                    if ((myAddr1 + myAddr2 + myAddr3) != "")
                    {
                        sPolozka = sPolozka + "<PstlAdr>";
                        sPolozka = sPolozka + "<Ctry>" + myCountryCode + "</Ctry>";
                        if (myAddr1 != "")
                        {
                            sPolozka = sPolozka + "<AdrLine>" + myAddr1 + "</AdrLine>";
                        }
                        if (myAddr2 != "")
                        {
                            sPolozka = sPolozka + "<AdrLine>" + myAddr2 + "</AdrLine>";
                        }
                        sPolozka = sPolozka + "</PstlAdr>";
                    }
                    sPolozka = sPolozka + "</Dbtr>";
                    sPolozka = sPolozka + "<DbtrAcct>";
                    sPolozka = sPolozka + "<Id>";
                    // The debtor account is the own IBAN with spaces removed. The BIC comes from
                    // the own swift value and is written even when empty.
                    sProm = htMyBankInfo["iban"].ToString();
                    sProm = sProm.Replace(" ", "");
                    sPolozka = sPolozka + "<IBAN>" + sProm + "</IBAN>";
                    sPolozka = sPolozka + "</Id>";
                    sPolozka = sPolozka + "<Ccy>" + InvCurrency + "</Ccy>";
                    sPolozka = sPolozka + "</DbtrAcct>";
                    sPolozka = sPolozka + "<DbtrAgt>";
                    sPolozka = sPolozka + "<FinInstnId>";
                    sProm = htMyBankInfo["swift"].ToString();
                    sPolozka = sPolozka + "<BIC>" + sProm + "</BIC>";
                    sPolozka = sPolozka + "</FinInstnId>";
                    sPolozka = sPolozka + "</DbtrAgt>";
                    sPolozka = sPolozka + "<ChrgBr>" + ChargeBearer + "</ChrgBr>";
                    sPolozka = sPolozka + sGrpPaymInfs;
                    sPolozka = sPolozka + "</PmtInf>";

                    sTotPaymInfos = sTotPaymInfos + sPolozka;
                }

                // Setting InnerXml parses the concatenated groups, so malformed content throws
                // here. No file exists yet at this point, so the catch only runs the series
                // cleanup and shows the message.
                xGrpHdr.InnerXml = sTotPaymInfos;
                // The GrpHdr fragment and all PmtInf blocks are wrapped in CstmrCdtTrfInitn and
                // placed as the root's only content.
                sPolozka = "<CstmrCdtTrfInitn>";
                sPolozka = sPolozka + xEl1.InnerXml;
                sPolozka = sPolozka + xGrpHdr.InnerXml;
                sPolozka = sPolozka + "</CstmrCdtTrfInitn>";
                xConstructedGrpPaymInfos.InnerXml = sPolozka;
                xRoot.InnerXml = xConstructedGrpPaymInfos.InnerXml;

                // The file is created only now, with UTF-8 and indentation. WriteContentTo writes
                // the document's children, including the declaration and the root.
                xw = new XmlTextWriter(callaza_a_sOutputFile, System.Text.Encoding.UTF8);
                xw.Formatting = System.Xml.Formatting.Indented;
                //write all inner nodes
                xDoc.WriteContentTo(xw);
                xw.Flush();
                xw.Close();


                // Marked read-only and archive after closing, as in the text writers.
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly
                                    | FileAttributes.Archive);

                bret = true;
            }
            catch (Exception ex)
            {
                // The file is deleted only if the writer was created; the series cleanup and the
                // message follow as in the text writers.
                try
                {
                    if (xw != null)
                    {
                        xw.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                }
                catch
                {
                };
                try
                {
                    if (callaza_a_sSeries != "")
                    {
                        sSelect = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);
                        CALLAZA_m_ExecSQLCommand(sSelect);
                    }
                }
                catch { };
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                // Runs on every path, including the early returns inside try and the catch path.
                CALLAZA_m_ReleaseDataTable(rs);
                CALLAZA_m_ReleaseDataTable(rs4Length);
            }
            return bret;
        }

        #endregion private methods
    }
}
