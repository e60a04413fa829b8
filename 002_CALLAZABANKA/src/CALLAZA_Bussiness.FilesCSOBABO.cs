/*
 * Writes bank payment export files for one payment series in three layouts. The first writer
 * produces tagged lines grouped into one block per payment under a file header.
 * CALLAZA_m_CreateFile_ABO_T writes header, group, payment and trailer records.
 * CALLAZA_m_CreateFile_ABO_Z writes one fixed-width line per payment. Each writer substitutes the
 * series and a grouped flag into the shared payment query and stops with a localized message if
 * the result is a single ERR column. It then reserves the next file name through
 * CALLAZA_m_GetNextFileNameDB and writes the query rows together with own-bank, partner and
 * partner-bank lookups. On success the file is closed, marked read-only and archive, and true is
 * returned; on an exception the partial file is deleted, the series delete statement runs, the
 * message is shown and false is returned.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using CALLAZA.Base;
using System.Collections;

namespace CALLAZA.BANKA
{
    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {

        #region Private Methods

        /// <summary>
        /// Writes the tagged-line payment file for the series and returns true only after the file
        /// is written and marked read-only. callaza_a_sOutputFile receives the full path as soon as
        /// the writer is opened, and stays empty if the method stops earlier.
        /// </summary>
        private bool CALLAZA_m_CreateFile_MC_CSOBCZ(string callaza_a_sStrOut, string callaza_a_sPathOut,
            string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod,
            bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
              bool bRet = false;
              callaza_a_sOutputFile = "";
              StreamWriter swOutput =null;
              // The extension is overwritten here, so whatever the caller passes has no effect on
              // either the reserved name or the written file.
              callaza_a_sExt =".CFA";

            try
            {
                string sTMP;

                int iRow = 0;
                string sValue, sValue1;

                DataTable dtBABO1 = new DataTable();
                // The two branches differ only in the Grouped value, "1" or "0". Single quotes in
                // the series are doubled so the series stays a single SQL literal inside the query
                // text.
                if (callaza_a_bGroupPayments)
                {
                    sTMP = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sTMP = sTMP.Replace("callaza_parameter(Grouped)", "1");
                    dtBABO1 = CALLAZA_m_GetDataTable(sTMP);
                }
                else
                {
                    sTMP = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sTMP = sTMP.Replace("callaza_parameter(Grouped)", "0");
                    dtBABO1 = CALLAZA_m_GetDataTable(sTMP);
                }

                // A result of exactly one row and one column named ERR is the query's error signal
                // rather than payment data. Its value is looked up as a code in the localized
                // message table, "%par1%" becomes a line break, and false is returned before any
                // file name is reserved.
                if (dtBABO1 != null && dtBABO1.Rows.Count == 1 && dtBABO1.Columns.Count == 1 && dtBABO1.Columns[0].ColumnName == "ERR")
                {
                    string error_code = dtBABO1.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", error_code);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    return bRet;
                }

                // Reserves the next file name for the series. The out parameter replaces the
                // passed base name, so every later use of callaza_a_sFileName sees the reserved
                // name; if reservation fails, false is returned and nothing is written.
                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, 
                    callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                    return bRet;

                string id = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                // The writer overwrites any existing file because append is false, and it encodes
                // with code page 852. The out path is set right after, so the catch block and the
                // caller see the same path.
                swOutput = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, System.Text.Encoding.GetEncoding(852));
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

                // Own-bank values keyed "swift", "bankcode" and "account" depend on the payment
                // method. The three company address lines are fetched once and reused in the
                // header and in every payment block.
                Hashtable htMyBank = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
                string sMyPostAddress1, sMyPostAddress2, sMyPostAddress3;
                CALLAZA_m_GetCompanyAddresses(out sMyPostAddress1, out sMyPostAddress2, out sMyPostAddress3, false);

                // Each address line is uppercased and cut to at most 35 characters. Padding first
                // keeps Substring from throwing on short values, and Trim removes that padding
                // again, so an empty line stays empty and is skipped below.
                sMyPostAddress1 = sMyPostAddress1.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                sMyPostAddress2 = sMyPostAddress2.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                sMyPostAddress3 = sMyPostAddress3.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();

                // The series total is read once as a string and parsed back to a decimal when the
                // second header line is built.
                sTMP = callaza_i_sSelectMC3_2_03.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));                
                string sSum = base.CALLAZA_m_GetFirstValueFromRecord(sTMP);
                string sBankCode = "";

                #region Write Header Records

                // The file starts with an empty line, before the first header line.
                swOutput.WriteLine("");
                
                //---Header Record 1--------------------
                sValue = ":01:";
                swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                //---Header Record 2--------------------
                sValue = ":02:";
                // The total gets two decimals, a comma instead of the point, and right-padding to
                // 17 characters. For example, if the formatter yields 1500.00, the line reads
                // ":02:1500,00" followed by ten spaces.
                sValue1 = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(sSum), 2, false).Replace(".", ",").PadRight(17, ' ');
                sValue += sValue1;
                swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                //---Header Record 3--------------------
                sValue = ":03:";
                // The count is the number of rows returned by the payment query, zero-padded to
                // five digits, so 7 rows give ":03:00007".
                int iMax = dtBABO1.Rows.Count;
                sValue1 = iMax.ToString().PadLeft(5, '0');
                sValue += sValue1;
                swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                //---Header Record 4--------------------
                sValue = ":04:";
                // An empty own SWIFT code becomes eleven spaces. A non-empty one is written as
                // stored, uppercased, and is neither padded nor cut.
                sValue1 = htMyBank["swift"].ToString().ToUpper();
                if (sValue1.Length == 0)
                    sValue1 = sValue1.PadRight(11, ' ');
                sValue += sValue1;
                swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                //---Header Record 5--------------------
                sValue = ":05:";
                // The company name goes through the same uppercase 35-character cut as the address
                // lines.
                CALLAZA_m_GetAdminInfo("CompanyName", ref sValue1);
                sValue1 = sValue1.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                sValue += sValue1;
                swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                //---Header Record 6--------------------
                if (sMyPostAddress1 != "")
                {
                    // Address lines carry no tag and follow the name line. Empty ones are left
                    // out, so the header holds between zero and three of them.
                    sValue = sMyPostAddress1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                }
                if (sMyPostAddress2 != "")
                {
                    sValue = sMyPostAddress2;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                }
                if (sMyPostAddress3 != "")
                {
                    sValue = sMyPostAddress3;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                }

                //---Header Record 7--------------------
                sValue = ":07:";
                // The header names the file by its reserved name plus the ".CFA" extension.
                sValue1 = callaza_a_sFileName + callaza_a_sExt;
                sValue += sValue1;
                swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                #endregion
                
                // One block is written per payment row. The partner is looked up by CardCode, and
                // the partner bank is derived from the row itself.
                foreach (DataRow dtRow in dtBABO1.Rows)
                {
                    iRow++;
                    Hashtable htBP = CALLAZA_m_GetBPInfo(dtRow["CardCode"].ToString());
                    Hashtable htBPBank = CALLAZA_m_GetBPBankInfo(dtRow);

                    #region  Create Input BankStatement File CSOB
                                        
                    // Blocks are chained: the first row opens directly with "{1:F01", and each
                    // later row first closes the previous block with "-}$". The last row closes
                    // its own block with "-}". With no rows, only the header is written.
                    if (iRow == 1)
                        sValue = "";
                    else
                        sValue = "-}$";
                    //---Header-F01-------------------------------
                    sValue += "{1:F01";
                    
                    // The own bank code is zero-padded and cut to four characters, so "75" becomes
                    // "0075" and "12345" becomes "1234".
                    sValue1 = htMyBank["bankcode"].ToString().PadLeft(4, '0').Substring(0, 4);
                    sValue += sValue1;
                    sValue += "XXXXAXXX"; //service Id
                    sValue += "0001"; //logical terminal
                    sValue += "000001}"; //session number

                    //---Header-I100------------------------------
                    sValue += "{2:I100";
                    // The receiver field always ends up twelve characters long. Codes of up to
                    // eight characters are padded with X and get "AXXX", so "ABCDEF" becomes
                    // "ABCDEFXXAXXX". Longer codes are padded with X to eleven and get "A"
                    // inserted after the eighth character, so "ABCDEFGH1" becomes "ABCDEFGHA1XX";
                    // characters past the eleventh are dropped.
                    sValue1 = htBPBank["swift"].ToString().ToUpper();
                    if (sValue1.Length <= 8)
                        sValue1 = sValue1.PadRight(8, 'X') + "AXXX";
                    else
                    {
                        sValue1 = sValue1.PadRight(11, 'X');                        
                        sValue1 = sValue1.Substring(0, 8) + "A" + sValue1.Substring(8, 3); //ToMessageType + AccessUnitInstituteCode + ToBranchCode
                    }

                    sValue += sValue1; //receiver
                    sValue += "N"; //presenec in villidation flag
                    sValue += "1}"; //priority
                    sValue += "{4:";
                    // The first line of each block carries both block headers and the "{4:"
                    // opener. The tagged lines that follow belong to that block until the next
                    // "-}$" or the final "-}".
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    //--------------------------------------------
                    sValue = ":20:";
                    // The reference is padded or cut to exactly 16 characters and keeps any
                    // trailing spaces, unlike the trimmed name fields.
                    sValue1 = dtRow["Avizo"].ToString().PadRight(16, ' ').Substring(0, 16);
                    sValue += sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    //--------------------------------------------
                    sValue = ":32A:";
                    sValue1 = dtRow["DueDate"].ToString();
                    // Characters at positions 2–7 of the due date are taken, so a yyyyMMdd value
                    // gives yyMMdd. The value needs at least eight characters, or Substring throws
                    // and the catch path abandons the whole file.
                    sValue1 = sValue1.Substring(2, 2) + sValue1.Substring(4, 2) + sValue1.Substring(6, 2);
                    sValue += sValue1;
                    // Date, currency and amount are joined without separators. The currency is
                    // fixed to three uppercase characters and the amount uses a comma as decimal
                    // mark, so an amount formatted as 250.00 in EUR gives the yyMMdd date followed
                    // by "EUR250,00".
                    sValue1 = dtRow["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();                            
                    
                    sValue += sValue1;                                                            
                    sValue1 = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(dtRow["Amount"].ToString()), 2, false).Replace(".", ",");                                                
                            
                    sValue += sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    //--------------------------------------------
                    sValue = ":50:";
                    // The ordering party is the company name again, read fresh for each block. It
                    // is followed by the same non-empty address lines as in the header.
                    CALLAZA_m_GetAdminInfo("CompanyName", ref sValue1);
                    sValue1 = sValue1.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();

                    sValue += sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                    //--------------------------------------------
                    if (sMyPostAddress1 != "")
                    {
                        sValue = sMyPostAddress1;
                        swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    }
                    if (sMyPostAddress2 != "")
                    {
                        sValue = sMyPostAddress2;
                        swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    }
                    if (sMyPostAddress3 != "")
                    {
                        sValue = sMyPostAddress3;
                        swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    }	

                    //--------------------------------------------
                    sValue = ":52D:";
                    // The own account is split into a prefix fixed to six digits and a number
                    // fixed to ten, giving 16 digits in total. For example, prefix "19" and number
                    // "123456789" give "0000190123456789".
                    sValue1 = CALLAZA_m_GetPrefixOnlyFromAccount(htMyBank["account"].ToString()).PadLeft(6, '0').Substring(0, 6);
                    sValue += sValue1;
                    sValue1 = CALLAZA_m_GetAccountOnlyFromAccount(htMyBank["account"].ToString()).PadLeft(10, '0').Substring(0, 10);                    
                    sValue += sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                    //--------------------------------------------                    
                    if (dtRow["Charges"].ToString() == "BEN")
                    {
                        // When the charges value is exactly "BEN", this untagged line is sixteen
                        // zeros. Any other value, including lowercase or empty, repeats the own
                        // 16-digit account.
                        sValue = "0000000000000000";
                    }
                    else
                    {
                        sValue1 = CALLAZA_m_GetPrefixOnlyFromAccount(htMyBank["account"].ToString()).PadLeft(6, '0').Substring(0, 6);
                        sValue = sValue1;
                        sValue1 = CALLAZA_m_GetAccountOnlyFromAccount(htMyBank["account"].ToString()).PadLeft(10, '0').Substring(0, 10);                        
                        sValue += sValue1;
                    }
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                    //------------------------------------------
                    sValue1 = dtRow["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper(); 
                    // The currency is written twice with a space between, for example "EUR EUR";
                    // both halves come from the same column.
                    sValue = sValue1 + " ";
                    sValue1 = dtRow["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                    sValue += sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));                    
                    //--------------------------------------------
                    if (dtRow["ConsSym"].ToString() != "")
                        sValue = dtRow["ConsSym"].ToString().PadLeft(4, '0').Substring(1, 3) + " ";
                    else
                        sValue = "120 ";
                    // The line opens with three digits of ConsSym: the value is zero-padded to
                    // four and characters 1–3 are kept, so "308" stays "308" and "1234" gives
                    // "234". An empty value gives "120". The partner and partner-bank country
                    // codes follow, each fixed to two uppercase characters, for example "308 CZ
                    // DE".
                    sValue1 = htBP["countrycode"].ToString().PadRight(2, ' ').Substring(0, 2).ToUpper();
                    sValue = sValue + sValue1 + " ";
                    sValue1 = htBPBank["countrycode"].ToString().PadRight(2, ' ').Substring(0, 2).ToUpper();
                    sValue += sValue1;                    
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    //--------------------------------------------
                    sValue = ":57A:";
                    // On this line the partner-bank SWIFT code is padded with spaces, not X, to 8
                    // or 11 characters. Codes longer than 11 are written in full.
                    sValue1 = htBPBank["swift"].ToString().ToUpper();
                    if (sValue1.Length <= 8)
                        sValue1 = sValue1.PadRight(8, ' ');
                    else
                    {
                        sValue1 = sValue1.PadRight(11, ' ');
                    }

                    sValue += sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    //--------------------------------------------                    
                    sValue = ":57D:";
                    // The bank name may take up to 140 characters on a single line, uppercased and
                    // trimmed.
                    sValue1 = htBPBank["name"].ToString().ToUpper().PadRight(140, ' ').Substring(0, 140).Trim();
                    sValue += sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    //--------------------------------------------
                    sValue1 = htBPBank["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    // The partner-bank address is written only when the street is non-empty.
                    // Without a street, zip code and city are skipped as well.
                    if (sValue1.Length > 0)
                    {
                        sValue = sValue1;
                        swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                        // Zip code and city are joined with a space and spread over at most two
                        // 35-character lines. A 50-character text gives one line of 35 and one of
                        // 15; anything past 70 characters is dropped.
                        sValue1 = htBPBank["zipcode"].ToString() + " " + htBPBank["city"].ToString();
                        if(sValue1.Length > 0)
                        {
                            sValue = sValue1.PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                            swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                        }
                        if (sValue1.Length > 35)
                        {
                            sValue = sValue1.PadRight(70, ' ').Substring(35).Trim().ToUpper();
                            swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                        }                        
                    }
                    
                    //---------------------------------------------
                    sValue = ":59:";
                    sValue += "/";
                    // The IBAN follows "/" with all spaces removed and is uppercased; its length
                    // is not checked.
                    sValue1 = dtRow["IBAN"].ToString().Replace(" ", "").ToUpper();
                    sValue += sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    //--------------------------------------------
                    if (htBP["BNBU"].ToString().ToUpper() == "Y")
                        sValue1 = htBPBank["acctname"].ToString().ToUpper().PadRight(140, ' ').Substring(0, 140).Trim();
                    else
                        sValue1 = htBP["name"].ToString().ToUpper().PadRight(140, ' ').Substring(0, 140).Trim();
                    
                    // When the partner's BNBU flag is "Y" in any case, the beneficiary name is the
                    // bank account holder name; otherwise it is the partner name. Either is cut to
                    // 140 characters.
                    sValue = sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    //------------------------
                    sValue1 = htBP["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    // The beneficiary address uses the partner record and follows the same
                    // street-gated, two-line zip-and-city rule as the partner-bank address above.
                    if (sValue1.Length > 0)
                    {
                        sValue = sValue1;
                        swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                        sValue1 = htBP["zipcode"].ToString() + " " + htBP["city"].ToString();
                        if (sValue1.Length > 0)
                        {
                            sValue = sValue1.PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                            swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                        }
                        if (sValue1.Length > 35)
                        {
                            sValue = sValue1.PadRight(70, ' ').Substring(35).Trim().ToUpper();
                            swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                        }
                    }
                    
                    //---------------------------------------------
                    sValue = ":70:";
                    // With grouping on, the detail lists the documents behind the grouped row. The
                    // second query is filtered by series, due date, IBAN, account, bank code, card
                    // name, card code, currency and charges, all taken from the current row with
                    // quotes doubled.
                    if (callaza_a_bGroupPayments)
                    {
                        int iNumDocs = 0;
                        sValue1 = "";
                        sTMP = callaza_i_sSelectMC3_2_04.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                        sTMP = sTMP.Replace("callaza_parameter(DueDate)", dtRow["DueDate"].ToString().Replace("'", "''"));
                        sTMP = sTMP.Replace("callaza_parameter(IBAN)", dtRow["IBAN"].ToString().Replace("'", "''"));
                        sTMP = sTMP.Replace("callaza_parameter(Account)", dtRow["Account"].ToString().Replace("'", "''"));
                        sTMP = sTMP.Replace("callaza_parameter(BankCode)", dtRow["BankCode"].ToString().Replace("'", "''"));
                        sTMP = sTMP.Replace("callaza_parameter(CardName)", dtRow["CardName"].ToString().Replace("'", "''"));
                        sTMP = sTMP.Replace("callaza_parameter(CardCode)", dtRow["CardCode"].ToString().Replace("'", "''"));
                        sTMP = sTMP.Replace("callaza_parameter(DocCur)", dtRow["DocCur"].ToString().Replace("'", "''"));
                        sTMP = sTMP.Replace("callaza_parameter(Charges)", dtRow["Charges"].ToString().Replace("'", "''"));
                        DataTable dtTemp1 = CALLAZA_m_GetDataTable(sTMP);
                        // The document list is used only when more than one document matches. With
                        // one or none, the row's own VarSym is written, exactly as when grouping
                        // is off.
                        if (dtTemp1.Rows.Count > 1)
                        {
                            foreach (DataRow dtRowTemp1 in dtTemp1.Rows)
                            {
                                // Each VarSym gets a trailing space while the line stays under 35
                                // characters, and no space when it ends exactly at 35. Otherwise
                                // the line is written and a new one starts with that VarSym plus
                                // ";". With ten-character values the length goes 0, 11, 22, 33;
                                // the fourth value does not fit, so ":70:" plus 33 characters is
                                // written. Only the first line carries ":70:", and after four
                                // written lines the loop stops.
                                if (iNumDocs >= 4)
                                    break;
                                sBankCode = dtRowTemp1["VarSym"].ToString().Trim();
                                if (sValue1.Length < 35 - sBankCode.Length)
                                    sValue1 += sBankCode + " ";
                                else if (sValue1.Length == 35 - sBankCode.Length)
                                    sValue1 += sBankCode;
                                else
                                {
                                    sValue += sValue1;
                                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                                    iNumDocs++;
                                    sValue = "";
                                    sValue1 = sBankCode + ";";
                                }
                            }
                            // The last partial line is written only while fewer than four lines
                            // exist, so the detail never exceeds four lines and later values are
                            // dropped.
                            if (iNumDocs < 4)
                                if (sValue1 != "")
                                {
                                    sValue += sValue1;
                                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                                }
                        }
                        else
                        {
                            sValue1 = dtRow["VarSym"].ToString().Trim();
                            sValue += sValue1;
                            swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                        }
                    }
                    else
                    {
                        sValue1 = dtRow["VarSym"].ToString().Trim();
                        sValue += sValue1;
                        swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    }
                    //------------------------------------------
                    sValue = ":71A:";
                    // The charges code is padded or cut to three uppercase characters.
                    sValue1 = dtRow["Charges"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                    sValue += sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    //------------------------------------------
                    sValue = ":72:";
                    // The ":72:" line has fixed content. It is followed by an empty line and then
                    // the row's VarSym on its own line.
                    sValue1 = "00 00 00 00";
                    sValue += sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                    sValue1 = "";
                    sValue = sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                    sValue1 = dtRow["VarSym"].ToString().Trim();
                    sValue = sValue1;
                    swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));

                    // Only the last row closes its block here, because no following block will
                    // write the "-}$" that closes the earlier ones.
                    if (iRow == dtBABO1.Rows.Count)
                    {
                        sValue = "-}";
                        swOutput.WriteLine(CALLAZA_m_PrekodujRetazec(sValue, "", false));
                    }
                    #endregion
                }

                // Closing first releases the file handle before the attributes are set. Setting
                // ReadOnly and Archive replaces any other attributes the file had. With no payment
                // rows, the header-only file still counts as success.
                swOutput.Flush();
                swOutput.Close();

                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);

                bRet = true;
            }
            catch (Exception e)
            {
                // On failure the writer is closed and the partial file is deleted, with the path
                // rebuilt from the reserved name. Errors here are ignored so the cleanup below
                // still runs. If the failure came before the writer was opened, no file is
                // touched.
                if (swOutput != null)
                {
                    try
                    {
                        swOutput.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                    catch { }
                }
                try
                {
                    // With a non-empty series, the series delete statement is run and its errors
                    // are ignored as well. The exception message is then shown and false is
                    // returned.
                    if (callaza_a_sSeries != "")
                    {
                        string sTMP = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries.Replace("'", "''"));
                        CALLAZA_m_ExecSQLCommand(sTMP);
                    }
                }
                catch { }
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }

            return bRet;
        }

        /// <summary>
        /// Writes the record-based file in which payments are listed under one group line per row
        /// of a second query. It uses the caller's extension unchanged and writes lines as built,
        /// without passing them through CALLAZA_m_PrekodujRetazec.
        /// </summary>
        private bool CALLAZA_m_CreateFile_ABO_T(string callaza_a_sStrOut, string callaza_a_sPathOut, 
            string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, 
            bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool bRet = false;

            callaza_a_sOutputFile = "";
            StreamWriter swOutput = null;

            try
            {
                string sTMP;
                int iRow = 0;
                string sValue;

                DataTable dtBABO1 = new DataTable();
                DataTable dtBABO1_tab = new DataTable();
                // Both branches run the same group query and differ only in the Grouped value used
                // for the payment query.
                if (callaza_a_bGroupPayments)
                {
                    sTMP = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sTMP = sTMP.Replace("callaza_parameter(Grouped)", "1");
                    dtBABO1 = CALLAZA_m_GetDataTable(sTMP);

                    sTMP = callaza_i_sSelectABO_03.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    dtBABO1_tab = CALLAZA_m_GetDataTable(sTMP);
                }
                else
                {
                    sTMP = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sTMP = sTMP.Replace("callaza_parameter(Grouped)", "0");
                    dtBABO1 = CALLAZA_m_GetDataTable(sTMP);

                    sTMP = callaza_i_sSelectABO_03.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    dtBABO1_tab = CALLAZA_m_GetDataTable(sTMP);
                }

                // This is the same ERR check as in the first writer, applied only to the payment
                // query result and not to the group query.
                if (dtBABO1 != null && dtBABO1.Rows.Count == 1 && dtBABO1.Columns.Count == 1 && dtBABO1.Columns[0].ColumnName == "ERR")
                {
                    string error_code = dtBABO1.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", error_code);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    return bRet;
                }

                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, 
                    callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                    return bRet;

                // The last callaza_a_iLength characters of the reserved name are written, followed
                // by "000", on the second line. A name shorter than that makes Substring throw,
                // which sends control to the catch path.
                string sZLastDay = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                // The system default encoding is used here, whereas the other two writers use code
                // page 852 and ASCII.
                swOutput = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, System.Text.Encoding.Default);
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

                Hashtable htMyBank = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                //---UHL1 Record
                //si4....................constant value 'UHL1'
                //si6....................unsigned six digit number DDMMYY
                //sj20...................company name
                //ni10...................Customer identification number -> additional id
                //ni03...................constant value 001
                //ni03...................constant value 999
                //ni06...................constant value 000000
                //	si6..................constant value 000000
                sValue = "UHL1";

                // The run date takes positions 6–7, 4–5 and 2–3 of the SQL date string, so a
                // yyyyMMdd value becomes ddMMyy.
                sTMP = CALLAZA_m_GetCurrentDateForSQL(false);
                sTMP = sTMP.Substring(6, 2) + sTMP.Substring(4, 2) + sTMP.Substring(2, 2);
                sValue += sTMP;
                CALLAZA_m_GetAdminInfo("CompanyName", ref sTMP);
                // The company name is padded or cut to 20 characters, uppercased, and any "@" is
                // removed.
                sTMP = sTMP.PadRight(20, ' ').Substring(0, 20).ToUpper().Replace("@", "");
                sValue += sTMP;
                CALLAZA_m_GetAdminInfo("AdditionalIdNumber", ref sTMP);
                // The additional id is trimmed, zero-padded to ten and cut to its first ten
                // characters.
                sTMP = sTMP.Trim().PadLeft(10, '0').Substring(0, 10);
                sValue += sTMP;
                sValue += "001";
                sValue += "999";
                sValue += "000000";
                sValue += "000000";
                sValue = sValue ?? "";
                swOutput.WriteLine(sValue);
                iRow++;

                //---UHD1 Record
                sValue = "1";
                // The second line has four space-separated parts: "1", "1501", the name sequence
                // plus "000", and the own bank code as four digits.
                sValue += " ";
                sValue += "1501";
                sValue += " ";
                sValue += sZLastDay + "000";
                sValue += " ";
                sTMP = htMyBank["bankcode"].ToString().PadLeft(4, '0').Substring(0, 4);
                sValue += sTMP;
                sValue = sValue ?? "";
                swOutput.WriteLine(sValue);
                iRow++;
                
                string sDueDate, sSum;
                bool bOK;
                // For each group row, a "2" line gives the own account, the group amount and the
                // due date. Every payment row with the same due date string follows, and then a "3
                // +" line. The payment rows are scanned in full for each group. A payment whose
                // due date matches no group row is never written, and group rows sharing a due
                // date repeat the same payments.
                foreach (DataRow dtRow_tab in dtBABO1_tab.Rows)
                {                    
                    sTMP = dtRow_tab["DueDate"].ToString();
                    // This is the same ddMMyy reordering as in the header, so DueDate needs at
                    // least eight characters.
                    sDueDate = sTMP.Substring(6, 2) + sTMP.Substring(4, 2) + sTMP.Substring(2, 2); //DDMMYY

                    // Amounts lose their decimal point and are not padded, so a value formatted as
                    // 1234.50 becomes 123450.
                    sSum = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dtRow_tab["Amount"].ToString()), 2, false).Replace(".", "");

                    //---TAB Record
                    //si1....................constant value '2'
                    //si1....................constant value ' '
                    //ni18...................Account number in CR System
                    //si1....................constant value ' '
                    //ni11...................Amount for this record
                    //si1....................constant value ' '
                    //si6....................Date of payment DDMMYY
                    sValue = "2";
                    sValue += " ";
                    // The own account is written exactly as stored, without padding and without
                    // splitting into prefix and number.
                    sTMP = htMyBank["account"].ToString();
                    sValue += sTMP;
                    sValue += " ";
                    sValue += sSum;
                    sValue += " ";
                    sValue += sDueDate;
                    sValue = sValue ?? "";
                    swOutput.WriteLine(sValue);
                    iRow++;

                    foreach (DataRow dtRow in dtBABO1.Rows)
                    {
                        // Whatever the grouping flag, a payment falls under a group when its due
                        // date string equals the group's due date string.
                        if (callaza_a_bGroupPayments)
                            bOK = (dtRow["DueDate"].ToString() == dtRow_tab["DueDate"].ToString());
                        else
                            bOK = (dtRow["DueDate"].ToString() == dtRow_tab["DueDate"].ToString());
                        
                        if (bOK)
                        {
                            //---DATA Record
                            //ni18...................credit account
                            //si1....................constant value ' '
                            //ni11...................Amount for this record
                            //si1....................constant value ' '
                            //ni10...................the variable symbol
                            //si1....................constant value ' '
                            //ni2....................constant
                            //ni4....................the code of bank regarding the credit account
                            //ni4....................constant symbol
                            //si1....................constant value ' '
                            //ni10...................specific symbol
                            //si1....................constant value ' '
                            //si35...................notice for authorised person
                            sValue = "";
                            // The credit account is written as stored, followed by the amount in
                            // hundredths, computed the same way as on the group line.
                            sTMP = dtRow["Account"].ToString();
                            sValue += sTMP;
                            sValue += " ";
                            sSum = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dtRow["Amount"].ToString()), 2, false).Replace(".", "");
                            sValue += sSum;
                            sValue += " ";
                            if (dtRow["Avizo"].ToString() != "")
                                sTMP = dtRow["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10);
                            else
                                sTMP = dtRow["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                            // The symbol prefers Avizo and falls back to VarSym. It is zero-padded
                            // to ten and cut to its first ten characters, so "4711" becomes
                            // "0000004711".
                            sValue += sTMP;
                            sValue += " ";
                            sTMP = "00";

                            // This field joins "00", the bank code from CALLAZA_m_GetPureBankCode
                            // fixed to four digits, and ConsSym fixed to four digits. If the bank
                            // code comes back as 300 and ConsSym is 308, the field is
                            // "0003000308". An empty ConsSym becomes "0000".
                            sTMP += CALLAZA_m_GetPureBankCode(dtRow["BankCode"].ToString()).PadLeft(4, '0').Substring(0, 4);

                            sTMP += dtRow["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
                            sValue += sTMP;
                            sValue += " ";
                            sTMP = dtRow["SpecSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                            sValue += sTMP;
                            sValue += " ";
                            if (dtRow["Pozn"].ToString() != "")
                                sTMP = dtRow["Pozn"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                            else
                                sTMP = dtRow["CardName"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();

                            // The notice prefers Pozn over CardName and is cut to 35 characters
                            // and trimmed. It ends the line, so it is not padded.
                            sValue += sTMP;                            
                            sValue = sValue ?? "";
                            swOutput.WriteLine(sValue);
                            iRow++;
                        }
                    }

                    //-----KOD Record
                    sValue = "3";
                    // "3 +" closes the group that was just opened. The "5 +" line after the loop
                    // ends the file.
                    sValue += " ";
                    sValue += "+";

                    sValue = sValue ?? "";
                    swOutput.WriteLine(sValue);
                    iRow++;

                }

                //---LOT Record
                //si1....................constant value '5'
                //si1....................constant value ' '
                sValue = "5";
                sValue += " ";
                sValue += "+";
                sValue = sValue ?? "";
                swOutput.WriteLine(sValue);
                iRow++;

                swOutput.Flush();
                swOutput.Close();

                // Attributes are set only on success. With no group rows, the file holds only the
                // two header lines and the final "5 +" line.
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);

                bRet = true;
            }
            catch (Exception e)
            {
                if (swOutput != null)
                {
                    try
                    {
                        swOutput.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                    catch { }
                }
                try
                {
                    if (callaza_a_sSeries != "")
                    {
                        string sTMP = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries.Replace("'", "''"));
                        CALLAZA_m_ExecSQLCommand(sTMP);
                    }
                }
                catch { }
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }

            return bRet;
        }

        /// <summary>
        /// Writes one fixed-width line per payment row with ASCII encoding. Each line is built in
        /// full and passed through CALLAZA_m_PrekodujRetazec before writing. The caller's extension
        /// is used unchanged.
        /// </summary>
        private bool CALLAZA_m_CreateFile_ABO_Z(string callaza_a_sStrOut, string callaza_a_sPathOut, 
            string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, 
            bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool bRet = false;
           
            callaza_a_sOutputFile = "";
            StreamWriter swOutput = null;

            try
            {                 
                string sTMP;
                int iRow = 0;
                string sValue, sValue1;                
                
                DataTable dtBABO1 = new DataTable();
                if (callaza_a_bGroupPayments)
                {
                    sTMP = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sTMP = sTMP.Replace("callaza_parameter(Grouped)", "1");
                    dtBABO1 = CALLAZA_m_GetDataTable(sTMP);
                }
                else
                {
                    sTMP = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries.Replace("'", "''"));
                    sTMP = sTMP.Replace("callaza_parameter(Grouped)", "0");
                    dtBABO1 = CALLAZA_m_GetDataTable(sTMP);
                }

                if (dtBABO1 != null && dtBABO1.Rows.Count == 1 && dtBABO1.Columns.Count == 1 && dtBABO1.Columns[0].ColumnName == "ERR")
                {
                    string error_code = dtBABO1.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", error_code);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    return bRet;
                }

                // The contact name and phone come from the first row of a query keyed by the
                // current company user name. If that query returns no row, Rows[0] throws while
                // the first payment line is built, and the catch path deletes the file.
                DataTable dtLicUser = new DataTable();

                dtLicUser = CALLAZA_m_GetDataTable(callaza_i_sSelectABO2.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.UserName.Replace("'", "''")));

                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, 
                    callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                    return bRet;

                string id = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                swOutput = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, System.Text.Encoding.ASCII);
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

                Hashtable htMyBank = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                // The printing header is read once and becomes the third field of every line.
                string sException2 = "";
                CALLAZA_m_GetAdminInfo("PrintingHeader", ref sException2);

                // Partner and partner-bank data are looked up per row, as in the first writer,
                // with no header or trailer lines around the payments.
                foreach (DataRow dtRow in dtBABO1.Rows)
                {
                    iRow++;
                    Hashtable htBP = CALLAZA_m_GetBPInfo(dtRow["CardCode"].ToString());
                    Hashtable htBPBank = CALLAZA_m_GetBPBankInfo(dtRow);

                    #region  Create Output BankStatement File ABO-FORMAT
                    //ni6....................prefix of my bank account                    
                    //ni10...................account number of my bank account                    
                    //sc35...................printing header
                    //sc35...................Not Used
                    //sc35...................Not Used
                    //sc35...................Not Used
                    //sc35...................partner name
                    //sc35...................Not Used
                    //sc35...................Not Used
                    //sc35...................Not Used
                    //sc35...................Not Used
                    //si2....................country code of partner bank
                    //sc20...................my Person name
                    //sc20...................my Person phone
                    //si3....................currency of payment
                    //ni20...................amount of payment
                    //si1....................code for bank charges(O=ours,S=shared)
                    //sc34...................IBAN
                    //sc140..................partner bank name, street, city, country code
                    //sc35...................partner id
                    //sc35...................variable symbol
                    //sc35...................specific symbol
                    //sc35...................notice
                    //si4....................constant symbol

                    sValue = CALLAZA_m_GetPrefixOnlyFromAccount(htMyBank["account"].ToString()).PadLeft(6, '0').Substring(0, 6);
                    // Every value is padded and then cut to its width, so a long value never
                    // shifts later fields. Each line starts with the own account as 6 plus 10
                    // digits, followed by the 35-character printing header.
                    sValue1 = sValue;
                    sValue = CALLAZA_m_GetAccountOnlyFromAccount(htMyBank["account"].ToString()).PadLeft(10, '0').Substring(0, 10);
                    sValue1 += sValue;
                    sValue = sException2.PadRight(35, ' ').Substring(0, 35);
                    sValue1 += sValue;                    
                    // One 35-space block is appended three times for the unused address fields.
                    sValue = "".PadRight(35, ' ');//adress1
                    sValue1 += sValue;
                    sValue1 += sValue;
                    sValue1 += sValue;
                    // When BNBU is "Y", the name is the bank account holder name; otherwise it is
                    // the row's CardName. It is fixed to 35 characters and is neither trimmed nor
                    // uppercased.
                    if (htBP["BNBU"].ToString().ToUpper() == "Y")
                        sValue = htBPBank["acctname"].ToString().PadRight(35, ' ').Substring(0, 35);
                    else
                        sValue = dtRow["CardName"].ToString().PadRight(35, ' ').Substring(0, 35);
                    sValue1 += sValue;
                    // Four more 35-space blocks follow the name: one here and three below.
                    sValue = "".PadRight(35, ' ');
                    sValue1 += sValue;

                    sValue = "".PadRight(35, ' ');
                    sValue1 += sValue;
                    sValue1 += sValue;
                    sValue1 += sValue;                                        
                    sValue = htBPBank["countrycode"].ToString().PadRight(2, ' ').Substring(0, 2);
                    sValue1 += sValue;
                    // Contact name and phone take 20 characters each.
                    sValue = dtLicUser.Rows[0]["KontOsobaMeno"].ToString().PadRight(20, ' ').Substring(0, 20);
                    sValue1 += sValue;
                    sValue = dtLicUser.Rows[0]["KontOsobaTel"].ToString().PadRight(20, ' ').Substring(0, 20);
                    sValue1 += sValue;
                    sValue = dtRow["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3);                    
                    sValue1 += sValue;
                    // The amount uses the two-argument formatter, a comma as decimal mark and left
                    // zero-padding to 20. For example, "1234,50" becomes thirteen zeros followed
                    // by "1234,50"; a longer value keeps only its first 20 characters.
                    sValue = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(dtRow["Amount"].ToString()), 2).Replace(".", ",").PadLeft(20, '0').Substring(0, 20);                    
                    sValue1 += sValue;

                    // "SHA" maps to "S" and "OUR" to "O". Any other value, including "BEN" and
                    // lowercase codes, becomes a single space.
                    switch (dtRow["Charges"].ToString())
                    {
                        case "SHA":
                            sValue = "S";
                            break;
                        case "OUR":
                            sValue = "O";
                            break;
                        default:
                            sValue = "".PadRight(1, ' ');
                            break;
                    }
                    sValue1 += sValue;
                    // The IBAN loses its spaces and is fixed to 34 characters; unlike the first
                    // writer, it is not uppercased.
                    sValue = dtRow["IBAN"].ToString().Replace(" ", "").PadRight(34, ' ').Substring(0, 34);                    
                    sValue1 += sValue;
                    // The partner-bank block is four 35-character fields (name, street, city and
                    // country code), 140 characters in all.
                    sValue = htBPBank["name"].ToString().PadRight(35, ' ').Substring(0, 35);
                    sValue += htBPBank["street"].ToString().PadRight(35, ' ').Substring(0, 35);
                    sValue += htBPBank["city"].ToString().PadRight(35, ' ').Substring(0, 35);
                    sValue += htBPBank["countrycode"].ToString().PadRight(35, ' ').Substring(0, 35);
                    sValue1 += sValue;

                    // The "ID/", "VS/" and "SS/" prefixes are added before the 35-character cut,
                    // so each value keeps at most 32 of its own characters. VS prefers Avizo over
                    // VarSym, as in CALLAZA_m_CreateFile_ABO_T.
                    sValue = ("ID/" + htBP["id"].ToString()).PadRight(35, ' ').Substring(0, 35);
                    sValue1 += sValue;

                    if (dtRow["Avizo"].ToString() != "")
                        sValue = ("VS/" + dtRow["Avizo"].ToString()).PadRight(35, ' ').Substring(0, 35);
                    else
                        sValue = ("VS/" + dtRow["VarSym"].ToString()).PadRight(35, ' ').Substring(0, 35);
                    sValue1 += sValue;
                    sValue = ("SS/" + dtRow["SpecSym"].ToString()).PadRight(35, ' ').Substring(0, 35);
                    sValue1 += sValue;
                    sValue = dtRow["Pozn"].ToString().PadRight(35, ' ').Substring(0, 35);
                    sValue1 += sValue;
                    if (dtRow["ConsSym"].ToString() != "")
                        sValue = dtRow["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
                    else
                        sValue = "0120";
                    // An empty ConsSym becomes "0120". A non-empty one is zero-padded to four and
                    // keeps its first four characters, so "308" becomes "0308".
                    sValue1 += sValue;

                    // The fixed values "S", "N" and "0" and a 50-space field come before the due
                    // date.
                    sValue = "S";
                    sValue1 += sValue;
                    sValue = "N";
                    sValue1 += sValue;
                    sValue = "0";
                    sValue1 += sValue;
                    sValue = "".PadRight(50, ' ');
                    sValue1 += sValue;

                    // The due date is converted by CALLAZA_m_Date1To2 with "." as separator. The
                    // field takes whatever width that method returns, and the fields after it
                    // start wherever it ends.
                    sValue = CALLAZA_m_Date1To2(dtRow["DueDate"].ToString(), ".", true);
                    sValue1 += sValue;

                    sValue = "0";
                    sValue1 += sValue;
                    // The partner-bank SWIFT code is fixed to 11 characters. A 33-space field and
                    // four 35-space fields then end the line.
                    sValue = htBPBank["swift"].ToString().PadRight(11, ' ').Substring(0, 11);
                    sValue1 += sValue;
                    sValue = "".PadRight(33, ' ');
                    sValue1 += sValue;
                    sValue = "".PadRight(35, ' ');
                    sValue1 += sValue;
                    sValue1 += sValue;
                    sValue1 += sValue;
                    sValue1 += sValue;
                    // The whole line is converted in one pass before writing. The ASCII encoder
                    // then replaces any character still outside ASCII with "?".
                    sValue1 = base.CALLAZA_m_PrekodujRetazec(sValue1, "", false);
                    swOutput.WriteLine(sValue1);
                    #endregion
                }
                // With no payment rows, an empty file is still marked read-only and reported as
                // success.
                swOutput.Flush();
                swOutput.Close();

                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);

                bRet = true;
            }
            catch (Exception e)
            {
                // This is the same cleanup as in the other writers: delete the partial file, run
                // the series delete statement, show the message and return false.
                if (swOutput != null)
                {
                    try
                    {
                        swOutput.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                    catch { }
                }
                try
                {
                    if (callaza_a_sSeries != "")
                    {
                        string sTMP = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries.Replace("'", "''"));
                        CALLAZA_m_ExecSQLCommand(sTMP);
                    }
                }
                catch { }
                CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
            }

            return bRet;
        }

        #endregion

    }
}
