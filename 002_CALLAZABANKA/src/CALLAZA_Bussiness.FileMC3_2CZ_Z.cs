/*
 * Builds a bank payment-order file for one payment series. It loads the payment rows through a
 * query template and reserves the next file name. It then streams a header block, followed by one
 * message block per row, into a text file and marks that file read-only. A single-column result
 * named ERR means the database reported an error instead of returning payments, so no file is
 * created. Header data (company name, addresses, own bank SWIFT and account, total amount) is read
 * once and reused in every row block. Every line passes through CALLAZA_m_PrekodujRetazec before
 * it is written. On any exception the partly written file is deleted and a cleanup statement runs
 * for the series.
 */
using System;
using System.Linq;
using System.Text;
using SAPbouiCOM;
using SAPbobsCOM;
using CrystalDecisions.CrystalReports.Engine;
using System.Data;
using CALLAZA.Base;
using System.Data.SqlClient;
using System.Collections;
using System.IO;
using CrystalDecisions.Shared;
using System.Windows.Forms;

namespace CALLAZA.BANKA
{
    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        /// <summary>
        /// Returns true only when every row block has been written and the file has been closed and
        /// marked read-only; callaza_a_sOutputFile then holds the full path. Early exits return
        /// false with callaza_a_sOutputFile still empty. After an exception it returns false, and
        /// callaza_a_sOutputFile may still name the file that was just deleted.
        /// </summary>
        bool CALLAZA_m_CreateFile_MC3_2CZ_Z(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt,
            int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries,
            out string callaza_a_sOutputFile)
        {
            bool callaza_l_bResult = false;
            callaza_a_sOutputFile = "";

            StreamWriter callaza_l_swLogWriter = null;
            // The caller's extension is replaced here, so every file gets ".CFA". That value feeds
            // both the file-name lookup and the :07: header line.
            callaza_a_sExt = ".CFA";

            string callaza_l_sSQLq;
            int callaza_l_iI;
            string callaza_l_sKey;
            string callaza_l_sValue;
            System.Data.DataTable callaza_l_dtPayments;
            Hashtable callaza_l_htMyBankInfo;
            string callaza_l_sAddress1;
            string callaza_l_sAddress2;
            string callaza_l_sAddress3;
            string callaza_l_sTotalAmount;
            string callaza_l_sSumVarSym;

            Hashtable callaza_l_htBPInfo;
            Hashtable callaza_l_htBPBankInfo;

            try
            {
                /////////////////////////////////////////////////////////////////////////////////////////////
                callaza_l_iI = 0;
                /////////////////////////////////////////////////////////////////////////////////////////////

                System.Data.DataTable callaza_l_dtErrorCheck = new System.Data.DataTable();
                ///////////////////////////////////////////////
                if (callaza_a_bGroupPayments == true)
                {
                    // The series and the grouped flag ("1" here, "0" in the other branch) are put
                    // into the SQL text by plain string replacement of the placeholders.
                    callaza_l_sSQLq = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                    callaza_l_sSQLq = callaza_l_sSQLq.Replace("callaza_parameter(Grouped)", "1");

                    callaza_l_dtPayments = CALLAZA_m_GetDataTable(callaza_l_sSQLq);
                }
                else
                {
                    callaza_l_sSQLq = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                    callaza_l_sSQLq = callaza_l_sSQLq.Replace("callaza_parameter(Grouped)", "0");
                    callaza_l_dtPayments = CALLAZA_m_GetDataTable(callaza_l_sSQLq);
                }

                ////////////////////////
                if (callaza_l_dtPayments != null && callaza_l_dtPayments.Rows.Count == 1 && callaza_l_dtPayments.Columns.Count == 1 && callaza_l_dtPayments.Columns[0].ColumnName == "ERR")
                {
                    // This branch is reached only when the previous check matched a one-row,
                    // one-column result named ERR; the cell holds an error code that is looked up
                    // in the add-on's language table.
                    callaza_l_sValue = callaza_l_dtPayments.Rows[0][0].ToString();
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", callaza_l_sValue);
                    // The %par1% marker in the looked-up text becomes a line break in the message
                    // box.
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", Environment.NewLine);

                    (this.CALLAZA_p_SboApplication as SAPbouiCOM.Application).MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    // Returns false before any file or writer exists, so the catch block's cleanup
                    // is not needed here.
                    return callaza_l_bResult;
                }

                ////////////////////////
                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut,
                                callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength,
                                callaza_a_sSeries, out callaza_a_sFileName))
                {
                    // On success the out argument overwrites callaza_a_sFileName with the
                    // generated name; that name is used for the path and the :07: line. On failure
                    // nothing has been written yet.
                    return callaza_l_bResult;
                }

                callaza_l_sValue = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                // The file is opened for overwrite (append false) using code page 852. The path is
                // built by plain concatenation, so callaza_a_sPathOut must already end with a
                // directory separator.
                callaza_l_swLogWriter = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, System.Text.Encoding.GetEncoding(852));
                // The output path is set only after the writer exists, which lets the catch block
                // close and delete exactly this file.
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

                callaza_l_htMyBankInfo = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                CALLAZA_m_GetCompanyAddresses(
                     out callaza_l_sAddress1,   out callaza_l_sAddress2,
                     out callaza_l_sAddress3, false);

                // Each address is uppercased, cut to 35 characters and trimmed. A 40-character
                // address keeps its first 35, and an empty address stays empty so its line is
                // skipped below.
                callaza_l_sAddress1 = callaza_l_sAddress1.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                callaza_l_sAddress2 = callaza_l_sAddress2.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();
                callaza_l_sAddress3 = callaza_l_sAddress3.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();

                //////////////////////////////////////////////////////////
                callaza_l_sSQLq = callaza_i_sSelectMC3_2_03.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                // The total is read once for the whole series from the first value of the first
                // record of callaza_i_sSelectMC3_2_03, not summed from the rows in this loop.
                callaza_l_sTotalAmount = CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQLq);
                callaza_l_sSumVarSym = "";


                // The file starts with an empty line before the :01: record.
                callaza_l_swLogWriter.WriteLine("");
                ///////////////////
                //TMC - Initial block // initial record
                callaza_l_sKey = ":01:";
                //format, must be exactly ":01:"
                callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                callaza_l_sKey = ":02:";
                //:02: Field 02: Sum of all amounts in the block xxx<strong>nnnnnnnnnnnnn,%%
                //1 - 3 strong - string that identifies the type of information in the file
                //4 - 18 nnnnnnnnnnnnn,%% - a sum of all payment orders amounts in the block, i.e payment blocks subtotal,%%
                callaza_l_sValue = CALLAZA_m_TransformNumberToString(
                                    CALLAZA_m_ParseDecimal(callaza_l_sTotalAmount), 2, false).Replace(".", ",").PadRight(17, ' '); //jen castka, bez meny
                // The total is formatted with two decimals, the point becomes a comma, and the
                // result is padded to 17 characters. If the formatter yields "1234.50", the field
                // is "1234,50" followed by ten spaces.
                callaza_l_sKey += callaza_l_sValue;
                callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                //:03: Field 03: Total number of payment orders xxxnnnnnnnnnnnnn
                //1 - 3 strong - string that identifies the type of information in the file
                //4 - 18 nnnnnnnnnnnnn - the number of transaction-payment orders, - without descriptive transactions
                callaza_l_sKey = ":03:";
                // The count of payment rows is zero-padded to five digits, so 12 rows give
                // "00012". In grouped mode each grouped row counts once.
                callaza_l_sValue = callaza_l_dtPayments.Rows.Count.ToString().PadLeft(5, '0');
                callaza_l_sKey += callaza_l_sValue;
                callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                callaza_l_sKey = ":04:";
                //:04: Field 03: Recipient AA SWIFT_BIC (First 8 or 11 characters) xxxxNNNNNNNN
                //1 - 3 strong - string that identifies the type of information in the file
                //4 - 14 – BIC, for recipients outside the Czech Republic field is a mandatory
                //        if it begins with the numbers SWIFT BIC 8 characters, it is filled "SWIFT BIC XXXXXXXX"
                //        if it begins with letters SWIFT BIC 11 characters, it is filled "SWIFT BIC XXXXXXXXXXX"
                callaza_l_sValue = callaza_l_htMyBankInfo["swift"].ToString().ToUpper();
                // A SWIFT code of up to 8 characters is space-padded to 8 and a longer one to 11.
                // Codes longer than 11 characters are not shortened.
                if (callaza_l_sValue.Length <= 8)
                {
                    callaza_l_sValue = callaza_l_sValue.PadRight(8, ' ');
                }
                else //its 11, maybe
                {
                    callaza_l_sValue = callaza_l_sValue.PadRight(11, ' ');
                }

                callaza_l_sKey += callaza_l_sValue;
                callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                callaza_l_sKey = ":05:";
                //:05: Field 04: Sender name xxxx................
                //1 - 3 strong - string that identifies the type of information in the file
                //4 - 38 “…………………..” – Name of the sender, the maximum length is 35 characters, if more is truncated
                CALLAZA_m_GetAdminInfo("CompanyName", ref callaza_l_sValue);
                // CALLAZA_m_GetAdminInfo fills callaza_l_sValue by reference; the name is then
                // uppercased and limited to 35 characters.
                callaza_l_sValue = callaza_l_sValue.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();

                callaza_l_sKey += callaza_l_sValue;
                callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                //Field 05: Address 1
                if (callaza_l_sAddress1 != "")
                {
                    // Address lines carry no tag and are written directly after the :05: line, one
                    // line per non-empty address.
                    callaza_l_sKey = callaza_l_sAddress1;

                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                }

                //Field 05: Address 2
                if (callaza_l_sAddress2 != "")
                {
                    callaza_l_sKey = callaza_l_sAddress2;

                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                }

                //Field 05: Address 3
                if (callaza_l_sAddress3 != "")
                {
                    callaza_l_sKey = callaza_l_sAddress3;

                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                }

                callaza_l_sKey = ":07:";
                //:07: Field 04: Recipient AA file name xxxxnnnnnnnn
                //1 - 3 strong - string that identifies the type of information in the file
                //4 - 18: “xxxxnnnnnnnn” up to 12 characters in the form {name extension} e.g. "BANKOVNI.MC3, {02CB1234.CFA
                callaza_l_sValue = callaza_a_sFileName + callaza_a_sExt;

                // The :07: value is the generated name plus ".CFA", the same name used to create
                // the file.
                callaza_l_sKey += callaza_l_sValue;
                callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));





                // One message block is written per payment row; callaza_l_iI counts rows so the
                // first and last blocks can be opened and closed differently.
                foreach (DataRow callaza_l_drOneDoc in callaza_l_dtPayments.Rows)
                {
                    callaza_l_iI += 1;
                    // Partner details are looked up by CardCode, while the partner's bank details
                    // are built from the whole row.
                    callaza_l_htBPInfo = CALLAZA_m_GetBPInfo(callaza_l_drOneDoc["CardCode"].ToString());
                    callaza_l_htBPBankInfo = CALLAZA_m_GetBPBankInfo(callaza_l_drOneDoc);

                    //for first record dont add first line
                    if (callaza_l_iI == 1)
                    {
                        callaza_l_sKey = "";
                    }
                    else
                    {
                        // Every block after the first starts with "-}$", which closes the previous
                        // block on the same line; the last block is closed by the "-}" written
                        // after it.
                        callaza_l_sKey = "-}$";
                    }

                    callaza_l_sKey += "{1:F01";

                    // The own bank code is zero-padded and cut to four characters: "800" becomes
                    // "0800" and "12345" becomes "1234".
                    callaza_l_sValue = callaza_l_htMyBankInfo["bankcode"].ToString().PadLeft(4, '0').Substring(0, 4);
                    callaza_l_sKey += callaza_l_sValue;

                    // These three literals are appended unchanged to every block header.
                    callaza_l_sKey += "XXXXAXXX"; //BIC Sender bank
                    callaza_l_sKey += "0001";//SessionNumber
                    callaza_l_sKey += "000001}";
                    callaza_l_sKey += "{2:I100";

                    callaza_l_sValue = callaza_l_htBPBankInfo["swift"].ToString().ToUpper();
                    if (callaza_l_sValue.Length <= 8)
                    {
                        // A partner SWIFT of up to 8 characters is padded with X to 8, then "AXXX"
                        // is appended, so "ABCDEF" becomes "ABCDEFXXAXXX".
                        callaza_l_sValue = callaza_l_sValue.PadRight(8, 'X') + "AXXX";
                    }
                    else
                    {
                        callaza_l_sValue = callaza_l_sValue.PadRight(11, 'X');
                        // For longer codes an "A" is inserted after the eighth character, so
                        // "ABCDEFGH123" becomes "ABCDEFGHA123". Characters beyond the eleventh are
                        // dropped by the substrings.
                        callaza_l_sValue = callaza_l_sValue.Substring(0, 8) + "A" + callaza_l_sValue.Substring(8, 3);
                    }
                    callaza_l_sKey += callaza_l_sValue;

                    callaza_l_sKey += "N";
                    callaza_l_sKey += "1}";
                    callaza_l_sKey += "{4:";


                    // The block header line ends with "{4:", and the tagged fields follow on their
                    // own lines.
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                    /////////////////////////////////////////////////////////////
                    callaza_l_sKey = ":20:";
                    // Avizo is padded or cut to exactly 16 characters.
                    callaza_l_sValue = callaza_l_drOneDoc["Avizo"].ToString().PadRight(16, ' ').Substring(0,  16);

                    callaza_l_sKey += callaza_l_sValue;
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    ////////////////////////////////////////////
                    callaza_l_sKey = ":32A:";
                    callaza_l_sValue = callaza_l_drOneDoc["DueDate"].ToString();
                    // Takes the characters at positions 2 to 7 of the DueDate text, so an 8-digit
                    // yyyyMMdd value becomes yyMMdd. A value shorter than 8 characters throws and
                    // ends in the catch block.
                    callaza_l_sValue = callaza_l_sValue.Substring(2, 2) + callaza_l_sValue.Substring(4, 2) + callaza_l_sValue.Substring(6, 2);
                    callaza_l_sKey += callaza_l_sValue;

                    // The currency is padded or cut to three characters and uppercased.
                    callaza_l_sValue = callaza_l_drOneDoc["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                    callaza_l_sKey += callaza_l_sValue;

                    callaza_l_sValue = CALLAZA_m_TransformNumberToString(
                                        CALLAZA_m_ParseDecimal(callaza_l_drOneDoc["Amount"].ToString()), 2, false).Replace(".", ",");
                    callaza_l_sKey += callaza_l_sValue;
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                    callaza_l_sKey = ":50:";
                    // The company name is read again for every row and limited to 35 characters as
                    // in the header.
                    CALLAZA_m_GetAdminInfo("CompanyName", ref callaza_l_sValue);
                    callaza_l_sValue = callaza_l_sValue.ToUpper().PadRight(35, ' ').Substring(0, 35).Trim();

                    callaza_l_sKey += callaza_l_sValue;
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                    //Field 05: Address 1
                    if (callaza_l_sAddress1 != "")
                    {
                        callaza_l_sKey = callaza_l_sAddress1;

                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    }

                    //Field 05: Address 2
                    if (callaza_l_sAddress2 != "")
                    {
                        callaza_l_sKey = callaza_l_sAddress2;

                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    }

                    //Field 05: Address 3
                    if (callaza_l_sAddress3 != "")
                    {
                        callaza_l_sKey = callaza_l_sAddress3;

                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    }

                    callaza_l_sKey = ":52D:";
                    // The own account is split into a prefix zero-padded to 6 and a number
                    // zero-padded to 10. A prefix "19" becomes "000019", giving a 16-digit value
                    // after the :52D: tag.
                    callaza_l_sValue = CALLAZA_m_GetPrefixOnlyFromAccount(callaza_l_htMyBankInfo["account"].ToString()).PadLeft(6, '0').Substring(0, 6);
                    callaza_l_sKey += callaza_l_sValue;

                    callaza_l_sValue = CALLAZA_m_GetAccountOnlyFromAccount(callaza_l_htMyBankInfo["account"].ToString()).PadLeft(10, '0').Substring(0, 10);
                    callaza_l_sKey += callaza_l_sValue;
                    //////////////////////////////
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    /////////////////////////////

                    if (callaza_l_drOneDoc["Charges"].ToString() == "BN2")
                    {
                        // When the row's Charges is "BN2", the line holds 16 zeros instead of the
                        // own account repeated.
                        callaza_l_sKey = "0000000000000000";
                    }
                    else
                    {
                        callaza_l_sValue = CALLAZA_m_GetPrefixOnlyFromAccount(callaza_l_htMyBankInfo["account"].ToString()).PadLeft(6, '0').Substring(0, 6);
                        callaza_l_sKey = callaza_l_sValue;

                        callaza_l_sValue = CALLAZA_m_GetAccountOnlyFromAccount(callaza_l_htMyBankInfo["account"].ToString()).PadLeft(10, '0').Substring(0, 10);
                        callaza_l_sKey += callaza_l_sValue;
                    }

                    //////////////////////////////
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    /////////////////////////////

                    callaza_l_sValue = callaza_l_drOneDoc["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                    // The row currency is written twice with a space between, for example "EUR
                    // EUR".
                    callaza_l_sKey = callaza_l_sValue + " ";

                    callaza_l_sValue = callaza_l_drOneDoc["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                    callaza_l_sKey += callaza_l_sValue;
                    ///////////////////////////
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    ///////////////////////////

                    if (callaza_l_drOneDoc["ConsSym"].ToString() != "")
                    {
                        // ConsSym is zero-padded to 4 and characters 1 to 3 are taken: "308" gives
                        // "308" and "1234" gives "234". An empty ConsSym falls back to "120 ".
                        callaza_l_sValue = callaza_l_drOneDoc["ConsSym"].ToString().PadLeft(4, '0').Substring(1, 3) + " ";
                        callaza_l_sKey = callaza_l_sValue;
                    }
                    else
                    {
                        callaza_l_sKey = "120 ";
                    }

                    // The partner's country code and the partner bank's country code follow as two
                    // letters each, giving a line such as "308 CZ SK".
                    callaza_l_sValue = callaza_l_htBPInfo["countrycode"].ToString().PadRight(2, ' ').Substring(0, 2).ToUpper();
                    callaza_l_sKey = callaza_l_sKey + callaza_l_sValue + " ";

                    callaza_l_sValue = callaza_l_htBPBankInfo["countrycode"].ToString().PadRight(2, ' ').Substring(0, 2).ToUpper();
                    callaza_l_sKey += callaza_l_sValue;
                    ///////////////////////////
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    ///////////////////////////


                    callaza_l_sKey = ":57A:";
                    callaza_l_sValue = callaza_l_htBPBankInfo["swift"].ToString().ToUpper();

                    // The partner SWIFT is padded the same way as the own SWIFT in the :04: header
                    // line.
                    if (callaza_l_sValue.Length <= 8)
                    {
                        callaza_l_sValue = callaza_l_sValue.PadRight(8, ' ');
                    }
                    else //its 11, maybe
                    {
                        callaza_l_sValue = callaza_l_sValue.PadRight(11, ' ');
                    }

                    callaza_l_sKey += callaza_l_sValue;
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                    callaza_l_sKey = ":57D:";
                    callaza_l_sValue = callaza_l_htBPBankInfo["name"].ToString().ToUpper();
                    // A bank name longer than 35 characters is split: the first 35 go after :57D:
                    // and the rest goes uncut on the next line. A 50-character name gives lines of
                    // 35 and 15 characters.
                    if (callaza_l_sValue.Length > 35)
                    {
                        callaza_l_sKey += callaza_l_sValue.Substring(0, 35);
                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                        callaza_l_sKey = callaza_l_sValue.Substring(35);
                    }
                    else
                    {
                        callaza_l_sKey += callaza_l_sValue;
                    }
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                    // Street and city are limited to 35 characters and written only when something
                    // remains after trimming.
                    callaza_l_sValue = callaza_l_htBPBankInfo["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    if (callaza_l_sValue.Length > 0)
                    {
                        callaza_l_sKey = callaza_l_sValue;
                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    }

                    callaza_l_sValue = callaza_l_htBPBankInfo["city"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    if (callaza_l_sValue.Length > 0)
                    {
                        callaza_l_sKey = callaza_l_sValue;
                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    }

                    callaza_l_sKey = ":59:";
                    callaza_l_sKey += "/";
                    // IBAN spaces are removed and the value is prefixed with "/".
                    callaza_l_sValue = callaza_l_drOneDoc["IBAN"].ToString().Replace(" ", "").ToUpper();
                    callaza_l_sKey += callaza_l_sValue;

                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                    // When the partner's BNBU value is "Y", the bank account holder name is used;
                    // otherwise the partner name is used. Either is split at 35 characters like
                    // the bank name.
                    if (callaza_l_htBPInfo["BNBU"].ToString().ToUpper() == "Y")
                    {
                        callaza_l_sValue = callaza_l_htBPBankInfo["acctname"].ToString().ToUpper();
                    }
                    else
                    {
                        callaza_l_sValue = callaza_l_htBPInfo["name"].ToString().ToUpper();
                    }

                    if (callaza_l_sValue.Length > 35)
                    {
                        callaza_l_sKey = callaza_l_sValue.Substring(0, 35);
                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                        callaza_l_sKey = callaza_l_sValue.Substring(35);
                    }
                    else
                    {
                        callaza_l_sKey = callaza_l_sValue;
                    }
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                    // The partner's own street and city follow the same 35-character,
                    // skip-if-empty rule as the bank address.
                    callaza_l_sValue = callaza_l_htBPInfo["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    if (callaza_l_sValue.Length > 0)
                    {
                        callaza_l_sKey = callaza_l_sValue;
                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    }

                    callaza_l_sValue = callaza_l_htBPInfo["city"].ToString().PadRight(35, ' ').Substring(0, 35).Trim().ToUpper();
                    if (callaza_l_sValue.Length > 0)
                    {
                        callaza_l_sKey = callaza_l_sValue;
                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    }

                    callaza_l_sKey = ":70:";
                    // In grouped mode the detail rows behind this grouped payment are fetched with
                    // callaza_i_sSelectMC3_2_04, filtered by the row's values. Single quotes are
                    // doubled so that a value containing one stays inside its SQL literal.
                    if (callaza_a_bGroupPayments == true)
                    {
                        int callaza_l_iLimitCounter = 0;
                        callaza_l_sValue = "";
                        callaza_l_sSQLq = callaza_i_sSelectMC3_2_04.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                        callaza_l_sSQLq = callaza_l_sSQLq.Replace("callaza_parameter(DueDate)", callaza_l_drOneDoc["DueDate"].ToString().Replace("'", "''"));
                        callaza_l_sSQLq = callaza_l_sSQLq.Replace("callaza_parameter(IBAN)", callaza_l_drOneDoc["IBAN"].ToString().Replace("'", "''"));
                        callaza_l_sSQLq = callaza_l_sSQLq.Replace("callaza_parameter(Account)", callaza_l_drOneDoc["Account"].ToString().Replace("'", "''"));
                        callaza_l_sSQLq = callaza_l_sSQLq.Replace("callaza_parameter(BankCode)", callaza_l_drOneDoc["BankCode"].ToString().Replace("'", "''"));
                        callaza_l_sSQLq = callaza_l_sSQLq.Replace("callaza_parameter(CardName)", callaza_l_drOneDoc["CardName"].ToString().Replace("'", "''"));
                        callaza_l_sSQLq = callaza_l_sSQLq.Replace("callaza_parameter(CardCode)", callaza_l_drOneDoc["CardCode"].ToString().Replace("'", "''"));
                        callaza_l_sSQLq = callaza_l_sSQLq.Replace("callaza_parameter(DocCur)", callaza_l_drOneDoc["DocCur"].ToString().Replace("'", "''"));
                        callaza_l_sSQLq = callaza_l_sSQLq.Replace("callaza_parameter(Charges)", callaza_l_drOneDoc["Charges"].ToString().Replace("'", "''"));

                        callaza_l_dtErrorCheck = CALLAZA_m_GetDataTable(callaza_l_sSQLq);
                        // With more than one detail row, the VarSym values are joined with ";"
                        // into lines of at most about 35 characters. With 10-character symbols the
                        // value grows to 11, 22 and then 33 characters; at that point the next
                        // symbol no longer fits, so the 33-character line is written and a new
                        // line starts with that symbol.
                        if (callaza_l_dtErrorCheck.Rows.Count > 1)
                        {
                            foreach (DataRow callaza_l_drOneDocVarSym in callaza_l_dtErrorCheck.Rows)
                            {
                                // Four lines have already been written here, so the remaining
                                // symbols are dropped.
                                if (callaza_l_iLimitCounter >= 4)
                                {
                                    break;
                                }

                                callaza_l_sSumVarSym = callaza_l_drOneDocVarSym["VarSym"].ToString().Trim();

                                if (callaza_l_sValue.Length < 35 - callaza_l_sSumVarSym.Length)
                                {
                                    callaza_l_sValue = callaza_l_sValue + callaza_l_sSumVarSym + ";";
                                }
                                else if (callaza_l_sValue.Length == 35 - callaza_l_sSumVarSym.Length)
                                {
                                    // When the symbol fits exactly, it is appended without ";" so
                                    // the line reaches 35 characters; the next symbol then forces
                                    // a flush.
                                    callaza_l_sValue = callaza_l_sValue + callaza_l_sSumVarSym;
                                }
                                else
                                {
                                    callaza_l_sKey += callaza_l_sValue;
                                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                                    callaza_l_iLimitCounter += 1;

                                    // Only the first written line carries the :70: tag; later
                                    // lines are continuation lines.
                                    callaza_l_sKey = "";
                                    callaza_l_sValue = callaza_l_sSumVarSym + ";";
                                }
                            }

                            // The partly filled last line is written only if fewer than four lines
                            // were flushed, which keeps the field at four lines at most.
                            if (callaza_l_iLimitCounter < 4)
                            {
                                if (callaza_l_sValue != "")
                                {
                                    callaza_l_sKey += callaza_l_sValue;
                                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                                }
                            }
                        }
                        else
                        {
                            // With zero or one detail row, the grouped payment's own VarSym is
                            // written.
                            callaza_l_sValue = callaza_l_drOneDoc["VarSym"].ToString().Trim();
                            callaza_l_sKey += callaza_l_sValue;
                            callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                        }
                    }
                    else
                    {
                        callaza_l_sValue = callaza_l_drOneDoc["VarSym"].ToString().Trim();
                        callaza_l_sKey += callaza_l_sValue;
                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    }

                    /////////////////////////////////////////////////////////////////////////////////
                    callaza_l_sKey = ":71A:";
                    // The Charges code is padded or cut to three characters and uppercased.
                    callaza_l_sValue = callaza_l_drOneDoc["Charges"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                    callaza_l_sKey += callaza_l_sValue;
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    /////////////////////////////////////////////////////////////////////////////////

                    /////////////////////////////////////////////////////////////////////////////////
                    callaza_l_sKey = ":72:";
                    // This fixed value is written for every payment.
                    callaza_l_sValue = "01 00 00 00";
                    callaza_l_sKey += callaza_l_sValue;
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                    callaza_l_sKey = "";
                    // Writes a line of 35 spaces.
                    callaza_l_sValue = callaza_l_sKey.PadRight(35, ' ').Substring(0, 35).ToUpper();
                    callaza_l_sKey = callaza_l_sValue;
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                    if (callaza_l_drOneDoc["Pozn"].ToString() != "")
                    {
                        // The Pozn value is used when present, otherwise VarSym; it is padded to
                        // 35 characters but not truncated.
                        callaza_l_sKey = callaza_l_drOneDoc["Pozn"].ToString().PadRight(35, ' ');
                    }
                    else
                    {
                        callaza_l_sKey = callaza_l_drOneDoc["VarSym"].ToString().PadRight(35, ' ');
                    }
                    callaza_l_sValue = callaza_l_sKey;
                    callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));

                    // Only after the last row is the block closed with "-}". With no rows no block
                    // is written, and the file ends after the :07: line.
                    if (callaza_l_iI == callaza_l_dtPayments.Rows.Count)
                    {
                        callaza_l_sKey = "-}";
                        callaza_l_swLogWriter.WriteLine(CALLAZA_m_PrekodujRetazec(callaza_l_sKey, "", false));
                    }
                }
                // The writer must be flushed and closed before the file attributes can be set on
                // the finished file.
                callaza_l_swLogWriter.Flush();
                callaza_l_swLogWriter.Close();

                // Marks the finished file read-only and archive.
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);

                callaza_l_bResult = true;
            }
            catch (Exception callaza_l_err)
            {
                // Closes the writer and removes the partial file; any error here is ignored so the
                // cleanup statement and the message still run.
                if (callaza_l_swLogWriter != null)
                {
                    try
                    {
                        callaza_l_swLogWriter.Close();
                        // The assignment inside the call also resets callaza_a_sOutputFile to the
                        // deleted file's path.
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                    catch { }
                }

                try
                {
                    // The cleanup statement runs only for a non-empty series, with the series put
                    // in place of the "callaza_parameter" placeholder; any failure here is
                    // ignored.
                    if (callaza_a_sSeries != "")
                    {
                        callaza_l_sSQLq = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);
                        base.CALLAZA_m_ExecSQLCommand(callaza_l_sSQLq);
                    }
                }
                catch { }

                (this.CALLAZA_p_SboApplication as SAPbouiCOM.Application).MessageBox(callaza_l_err.Message, 1, "", "", "");
            }

            // callaza_l_bResult becomes true only after the file has been closed and marked
            // read-only; every other path returns false.
            return callaza_l_bResult;
        }
    }
}
