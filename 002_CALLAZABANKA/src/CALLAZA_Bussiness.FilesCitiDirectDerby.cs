/*
 * Each private method turns one payment series into a bank import file and follows the same path.
 * It fills the series and a grouped flag into the callaza_i_sSelectPLPR_01 query and stops with a
 * localized message if the result is a single ERR column. It then gets the next file name from
 * CALLAZA_m_GetNextFileNameDB and writes one record per result row with an ASCII StreamWriter. The
 * two CitiDirect methods write a tagged layout in which each field number line is followed by its
 * value lines and every payment ends with "-1"; the Derby method writes fixed-width lines between
 * a header and a trailer that holds the count and the total. On success the file is marked
 * read-only and true is returned; on any exception the file is deleted, the
 * callaza_i_sSelectDeleteBABO1 command runs for the series and the exception message is shown.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using SAPbobsCOM;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Drawing.Printing;

namespace CALLAZA.BANKA
{
   public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
   {
      /// <summary>
      /// Writes the T variant of the tagged layout and returns true only when the file was fully
      /// written and marked read-only. callaza_a_sOutputFile stays "" if the method stops before
      /// the writer opens. The reader of this layout depends on the exact line order, because a
      /// value is identified only by the field number line written just before it.
      /// </summary>
      private bool CALLAZA_m_CreateFile_CitiDirect_T(string callaza_a_sStrOut, string callaza_a_sPathOut,
         string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod,
         bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
      {
         bool callaza_tmp_SuccessProcessing = false;
         callaza_a_sOutputFile = "";

         StreamWriter callaza_l_StrOut = null;

         // The extension argument is overwritten, so the new file and the delete in the catch
         // block always use ".IMP", whatever the caller passes.
         callaza_a_sExt = ".IMP";

         string callaza_l_SQLCommand;

         try
         {
            int callaza_l_PaymID = 0;

            string callaza_l_RecLine;
            string callaza_l_TmpDueDate;
            string callaza_l_TmpTxt;
            string callaza_l_TmpTxt2;

            DataTable callaza_l_DT = new DataTable();

            if (callaza_a_bGroupPayments == true)
            {
               // Both branches build the same query and differ only in the value put into the
               // grouped placeholder: "1" when payments are grouped, "0" otherwise.
               callaza_l_SQLCommand = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
               callaza_l_SQLCommand = callaza_l_SQLCommand.Replace("callaza_parameter(Grouped)", "1");

               callaza_l_DT = CALLAZA_m_GetDataTable(callaza_l_SQLCommand);
            }
            else
            {
               callaza_l_SQLCommand = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
               callaza_l_SQLCommand = callaza_l_SQLCommand.Replace("callaza_parameter(Grouped)", "0");

               callaza_l_DT = CALLAZA_m_GetDataTable(callaza_l_SQLCommand);
            }
            // The query reports failure as exactly one row with one column named ERR that holds an
            // error number. That number is looked up as a localized message, "%par1%" in it
            // becomes a line break, and the method returns false before any file exists and before
            // any cleanup command runs.
            if ((callaza_l_DT != null)&&(callaza_l_DT.Rows.Count == 1) && (callaza_l_DT.Columns.Count == 1)
                  &&(callaza_l_DT.Columns[0].ColumnName == "ERR"))
            {
               string callaza_tmp_sErrNum = callaza_l_DT.Rows[0][0].ToString();

               callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP",callaza_tmp_sErrNum);
               callaza_i_sErrMsg= callaza_i_sErrMsg.Replace("%par1%", "\r\n");
               CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"OK","","");
               return callaza_tmp_SuccessProcessing;
            }

            // The next name is written back into callaza_a_sFileName. When this returns false the
            // method returns false without creating a file and without running the cleanup in the
            // catch block.
            if (CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName,
                  callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries,out callaza_a_sFileName) == false)
            {
               return callaza_tmp_SuccessProcessing;
            }

            callaza_l_TmpTxt = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

            // The path is plain concatenation, so callaza_a_sPathOut must already end with a
            // directory separator. With ASCII encoding, any character outside ASCII is written as
            // '?'.
            callaza_l_StrOut = new StreamWriter((callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt), false, Encoding.ASCII);  // false=ak existuje tak prepise
            // The catch block assigns this same path again while deleting, so after a failure the
            // caller still receives the name of the removed file.
            callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

            Hashtable callaza_l_MyAddress;
            Hashtable callaza_l_BPAdress;
            Hashtable callaza_l_BPAdressInfo;
            // Own bank data is read once for the payment method and reused for every record, so
            // every payment in the file carries the same ordering account.
            callaza_l_MyAddress = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
            // An empty result produces an empty file. A null table passes the ERR check and lets
            // the file be created, but then Rows throws, and the catch block deletes the file.
            foreach (DataRow callaza_l_DR in callaza_l_DT.Rows)
            {
               // 1-based sequence number of the payment within this file, written later as field
               // 3.
               callaza_l_PaymID++;
               //Zistujem info o BP a jeho banke podla definicie cez SalesOn
               callaza_l_BPAdress = CALLAZA_m_GetBPInfo(callaza_l_DR["CardCode"].ToString());

               // The BP bank details are built from the whole row. A Hashtable returns null for a
               // missing key, so a missing "acctname" or "BNBU" makes ToString throw and fails the
               // whole file.
               callaza_l_BPAdressInfo = CALLAZA_m_GetBPBankInfo(callaza_l_DR);


               // Field 0 carries the currency, cut or padded to exactly three characters; for
               // example "EU" becomes "EU ".
               callaza_l_RecLine = "0";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);


               callaza_l_TmpTxt = callaza_l_DR["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3);
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);


               callaza_l_RecLine = "1";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);


               // The amount is always written with two decimals, whatever the currency, unlike the
               // Z variant.
               callaza_l_TmpTxt = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(callaza_l_DR["Amount"].ToString()), 2, false);

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);


               callaza_l_RecLine = "2";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);


               callaza_l_TmpDueDate = callaza_l_DR["DueDate"].ToString();


               // DueDate is expected as eight digits of year, month and day. Characters 6–7, 4–5
               // and 2–3 give day/month/two-digit year joined by "/". A shorter string makes
               // Substring throw, which aborts the run and deletes the file.
               callaza_l_TmpTxt = callaza_l_TmpDueDate.Substring(6, 2) + "/" + callaza_l_TmpDueDate.Substring(4, 2)
                     + "/" + callaza_l_TmpDueDate.Substring(2, 2);
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);


               callaza_l_RecLine = "3";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);


               callaza_l_TmpTxt = callaza_l_PaymID.ToString();
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //Ucet obstaravatela
               callaza_l_RecLine = "4";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // Only the account-number part of the own account is used, left-padded with zeros
               // to 10 digits. Substring(0,10) keeps the leftmost ten, so a longer number loses
               // its trailing digits.
               callaza_l_TmpTxt = CALLAZA_m_GetAccountOnlyFromAccount(callaza_l_MyAddress["account"].ToString()).PadLeft(10, '0').Substring(0, 10);

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //Prefix 6

               callaza_l_RecLine = "6";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // Fields 6 and 7 always get an empty value line, so the field number and value
               // lines stay paired.
               callaza_l_TmpTxt = "";

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //Account 7
               callaza_l_RecLine = "7";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               callaza_l_TmpTxt = "";
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //10. Kod banky prijemcu
               callaza_l_RecLine = "10";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // The bank code is cut or padded to four characters; for example "75" becomes
               // "0075".
               callaza_l_TmpTxt = CALLAZA_m_GetPureBankCode(callaza_l_DR["BankCode"].ToString()).PadLeft(4, '0').Substring(0, 4);

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);


               //11. Ucet prijemcu
               callaza_l_RecLine = "11";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // Unlike the own account, the beneficiary's account and prefix are only trimmed,
               // never padded or cut, so their length comes straight from the stored value.
               callaza_l_TmpTxt = CALLAZA_m_GetAccountOnlyFromAccount(callaza_l_DR["Account"].ToString()).Trim();

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //12. Prefix prijemcu
               callaza_l_RecLine = "12";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               callaza_l_TmpTxt = CALLAZA_m_GetPrefixOnlyFromAccount(callaza_l_DR["Account"].ToString()).Trim();

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //13. spec. symbol
               callaza_l_RecLine = "13";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // An all-zero symbol is blanked: "0000000000" becomes ten spaces and then "" after
               // Trim. Any run of ten zeros inside a longer value is also turned into spaces.
               callaza_l_TmpTxt = callaza_l_DR["SpecSym"].ToString().Replace("0000000000", "          ").Trim();

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //14. Variabilny symbol
               callaza_l_RecLine = "14";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // A non-blank Avizo takes precedence over VarSym. The check trims first, so an
               // Avizo made only of spaces falls back to VarSym.
               if (callaza_l_DR["Avizo"].ToString().Trim() != "")
               {
                  callaza_l_TmpTxt = callaza_l_DR["Avizo"].ToString().Trim();
               }
               else
               {
                  callaza_l_TmpTxt = callaza_l_DR["VarSym"].ToString().Trim();
               }

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //15. Prijemca

               callaza_l_RecLine = "15";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // BNBU is compared with "Y" without regard to case. When it matches, the name comes
               // from the BP bank info; otherwise it comes from CardName. Either name is cut to 20
               // characters before the trim, so the trim also removes the padding added to short
               // names.
               if (callaza_l_BPAdress["BNBU"].ToString().ToUpper() == "Y")
               {

                  callaza_l_TmpTxt2 = callaza_l_BPAdressInfo["acctname"].ToString().PadRight(20, ' ').Substring(0, 20).Trim();

               }
               else
               {
                  callaza_l_TmpTxt2 = callaza_l_DR["CardName"].ToString().PadRight(20, ' ').Substring(0, 20).Trim();
               }

               callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);


               //16. Typ platby

               callaza_l_RecLine = "16";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               callaza_l_TmpTxt = "11";  // vnutro firemna

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);


               //17. Konst symbol
               callaza_l_RecLine = "17";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // The constant symbol is written as four zero-padded characters; for example "308"
               // becomes "0308". A longer value keeps only its first four characters.
               callaza_l_TmpTxt = callaza_l_DR["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);


               // Field 20 is written only when Pozn is non-empty. It then always has four value
               // lines: the remark cut to 35 characters, followed by three empty lines.
               if(callaza_l_DR["Pozn"].ToString()!="")
               {
                  callaza_l_RecLine = "20";
                  callaza_l_StrOut.WriteLine(callaza_l_RecLine);

                  callaza_l_TmpTxt2 = callaza_l_DR["Pozn"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();

                  callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);
                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

                  callaza_l_TmpTxt = "";
                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);
               }

               // "-1" closes each payment record, including the last one in the file.
               callaza_l_RecLine = "-1";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);


            }

            // The writer is closed before the attributes change, so all buffered text is on disk
            // when the file is marked.
            callaza_l_StrOut.Flush();
            callaza_l_StrOut.Close();



            // While ReadOnly is set, opening this same path again with StreamWriter(path, false,
            // ...) throws.
            File.SetAttributes(callaza_a_sOutputFile, FileAttributes.Archive | FileAttributes.ReadOnly);


            callaza_tmp_SuccessProcessing = true;


         }
         catch (Exception callaza_tmp_exc)
         {

            // Failures during closing or deleting are swallowed, so the cleanup command and the
            // message below still run. The assignment inside File.Delete also sets the out path.
            if (callaza_l_StrOut != null)
            {
               try
               {
                  //Neulozil sa subor kvoli prebiehajucej priprave uzobne
                  callaza_l_StrOut.Close();
                  File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
               }
               catch
               {
               }
            }


            // This runs for any non-empty series, even when the failure happened before the file
            // was opened, and its own errors are ignored.
            try  //Zrusit EntryID v BABO1 pre dany SeriesID
            {
               if (callaza_a_sSeries != "")
               {
                  callaza_l_SQLCommand = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);

                  CALLAZA_m_ExecSQLCommand(callaza_l_SQLCommand);
               }
            }
            catch
            {
            }

            // The user sees the raw exception message, and the method then returns false.
            CALLAZA_p_SboApplication.MessageBox(callaza_tmp_exc.Message,1,"","","");
         }
         return callaza_tmp_SuccessProcessing;
      }


      /// <summary>
      /// Writes the Z variant through the same steps as the T method, but with a longer tagged
      /// record that holds beneficiary and ordering address blocks, an IBAN and a SWIFT field.
      /// Field numbers and fixed values differ from the T layout, so a change to one layout does
      /// not carry over to the other.
      /// </summary>
      private bool CALLAZA_m_CreateFile_CitiDirect_Z(string callaza_a_sStrOut, string callaza_a_sPathOut,
         string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod,
         bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
      {
         bool callaza_tmp_SuccessProcessing = false;
         callaza_a_sOutputFile = "";

         StreamWriter callaza_l_StrOut = null;

         // As in the T method, ".IMP" replaces the extension argument for creating and deleting
         // the file.
         callaza_a_sExt = ".IMP";

         string callaza_l_SQLCommand;

         try
         {
            int callaza_l_PaymID = 0;

            DataTable callaza_l_DT = new DataTable();


            String callaza_l_RecLine;

            string callaza_l_TmpDueDate;
            string callaza_l_TmpTxt;
            string callaza_l_TmpTxt2;

            int callaza_l_i;

            // The branches differ only in the grouped placeholder value, "1" or "0".
            if (callaza_a_bGroupPayments == true)
            {
               callaza_l_SQLCommand = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
               callaza_l_SQLCommand = callaza_l_SQLCommand.Replace("callaza_parameter(Grouped)", "1");

               callaza_l_DT = CALLAZA_m_GetDataTable(callaza_l_SQLCommand);
            }
            else
            {
               callaza_l_SQLCommand = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
               callaza_l_SQLCommand = callaza_l_SQLCommand.Replace("callaza_parameter(Grouped)", "0");

               callaza_l_DT = CALLAZA_m_GetDataTable(callaza_l_SQLCommand);
            }
            // A single ERR cell is shown as a localized message, and false is returned before any
            // file or cleanup.
            if ((callaza_l_DT != null) && (callaza_l_DT.Rows.Count == 1) && (callaza_l_DT.Columns.Count == 1)
                  && (callaza_l_DT.Columns[0].ColumnName == "ERR"))
            {
               string callaza_tmp_sErrNum = callaza_l_DT.Rows[0][0].ToString();

               callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", callaza_tmp_sErrNum);
               callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
               CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
               return callaza_tmp_SuccessProcessing;
            }


            // On false nothing is written and no cleanup command runs.
            if (CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName,
                  callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName) == false)
            {
               return callaza_tmp_SuccessProcessing;
            }

            callaza_l_TmpTxt = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);


            // callaza_a_sPathOut must end with a separator; non-ASCII characters are written as
            // '?'.
            callaza_l_StrOut = new StreamWriter((callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt), false, Encoding.ASCII);  // false=ak existuje tak prepise
            callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

            Hashtable callaza_l_MyAddress;
            Hashtable callaza_l_BPAdress;
            Hashtable callaza_l_BPAdressInfo;
            // Loaded once, so field 7 is the same in every record of the file.
            callaza_l_MyAddress = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
            foreach (DataRow callaza_l_DR in callaza_l_DT.Rows)
            {
               callaza_l_PaymID++;
               //Zistujem info o BP a jeho banke podla definicie cez SalesOn
               callaza_l_BPAdress = CALLAZA_m_GetBPInfo(callaza_l_DR["CardCode"].ToString());

               // A missing key in either hashtable yields null, and the following ToString throws,
               // deleting the file.
               callaza_l_BPAdressInfo = CALLAZA_m_GetBPBankInfo(callaza_l_DR);


               //0.Beneficiary Bank
               callaza_l_RecLine = "0";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // Fields 0 and 1 carry fixed text that does not depend on the row. No field 2 is
               // written.
               callaza_l_TmpTxt = "CITIBANK BRATISLAVA";
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //1.Payment Transaction Type Code
               callaza_l_RecLine = "1";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               callaza_l_TmpTxt = "TT";
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //3.Beneficiary's Account Number

               callaza_l_RecLine = "3";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // CardCode is cut to 16 characters and then trimmed for field 3.
               callaza_l_TmpTxt = callaza_l_DR["CardCode"].ToString().PadRight(16, ' ').Substring(0, 16).Trim();
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //4.Sending currency code
               callaza_l_RecLine = "4";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               callaza_l_TmpTxt = callaza_l_DR["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3);
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //5.Amount

               callaza_l_RecLine = "5";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // JPY amounts are written with 0 decimals and all other currencies with 2. The
               // comparison is exact and case-sensitive, so "jpy" or "JPY " gets two decimals.
               callaza_l_TmpTxt = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(callaza_l_DR["Amount"].ToString()),
                  (callaza_l_DR["DocCur"].ToString()=="JPY")? 0: 2, false);

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //6.Settlement Date
               callaza_l_RecLine = "6";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // A DueDate shorter than eight characters makes the substrings below throw, which
               // deletes the file.
               callaza_l_TmpDueDate = callaza_l_DR["DueDate"].ToString();

               //DDMMYY

               callaza_l_TmpTxt = callaza_l_TmpDueDate.Substring(6, 2) + "/" + callaza_l_TmpDueDate.Substring(4, 2)
                     + "/" + callaza_l_TmpDueDate.Substring(2, 2);
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //7.Instructing Account Number
               callaza_l_RecLine = "7";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // The own account number is left-padded with zeros to 10 digits, and the leftmost
               // ten are kept.
               callaza_l_TmpTxt = CALLAZA_m_GetAccountOnlyFromAccount(callaza_l_MyAddress["account"].ToString()).PadLeft(10,'0').Substring(0,10);

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //8. Beneficiary's Account Number (long Format)
               callaza_l_RecLine = "8";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // Spaces are removed before the 34-character cut, so "SK12 3456" becomes
               // "SK123456".
               callaza_l_TmpTxt = callaza_l_DR["IBAN"].ToString().Replace(" ", "").PadRight(34, ' ').Substring(0, 34).Trim();

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //9. Beneficiary Name
               callaza_l_RecLine = "9";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // Same choice of name as in the T variant, but limited to 35 characters instead of
               // 20.
               if (callaza_l_BPAdress["BNBU"].ToString().ToUpper() == "Y")
               {

                  callaza_l_TmpTxt2 = callaza_l_BPAdressInfo["acctname"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();

               }
               else
               {
                  callaza_l_TmpTxt2 = callaza_l_DR["CardName"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               }

               callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //10. Beneficiary Address Line #1

               int callaza_tmp_iVypln = 1;
               // Block 10 always has exactly three value lines. Street, city and country code are
               // written when non-empty, and blank lines fill the rest. The counter starts at 1
               // and the filler loop writes lines counter+1 through 4. For example, only the city
               // present gives a counter of 2 and two blanks; nothing present gives three blanks.
               callaza_l_RecLine = "10";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               callaza_l_TmpTxt2 = callaza_l_BPAdress["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               if (callaza_l_TmpTxt2 != "")
               {
                  callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);

                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);
                  callaza_tmp_iVypln++;
               }


               // Beneficiary Address Line #2

               callaza_l_TmpTxt2 = callaza_l_BPAdress["city"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               if (callaza_l_TmpTxt2 != "")
               {
                  callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);
                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);
                  callaza_tmp_iVypln++;
               }


               callaza_l_TmpTxt2 = callaza_l_BPAdress["countrycode"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               if (callaza_l_TmpTxt2 != "")
               {
                  callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);
                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);
                  callaza_tmp_iVypln++;
               }

               // With all three parts present the counter reaches 4 and no blank line is added.
               if (callaza_tmp_iVypln < 4)
               {
                  for (callaza_l_i = callaza_tmp_iVypln + 1; callaza_l_i <= 4; callaza_l_i++)
                  {
                     callaza_l_StrOut.WriteLine("");
                  }

               }


               //11. Ordering Customer Name
               callaza_l_RecLine = "11";
               // Block 11 takes all its parts from the BP bank info hashtable and always has
               // exactly four value lines: name, street, city and country code.
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // Here the counter starts at 0, because this block has four possible lines. For
               // example, two non-empty parts make the loop run for 3 and 4, adding two blanks.
               callaza_tmp_iVypln = 0;

               callaza_l_TmpTxt2 = callaza_l_BPAdressInfo["name"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               if (callaza_l_TmpTxt2 != "")
               {
                  callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);
                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

                  callaza_tmp_iVypln++;

               }

               // Ordering Customer Address Line #1
               callaza_l_TmpTxt2 = callaza_l_BPAdressInfo["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               if (callaza_l_TmpTxt2 != "")
               {
                  callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);
                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);
                  callaza_tmp_iVypln++;
               }
               // Ordering Customer Address Line #2
               callaza_l_TmpTxt2 = callaza_l_BPAdressInfo["city"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               if (callaza_l_TmpTxt2 != "")
               {
                  callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);
                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);
                  callaza_tmp_iVypln++;
               }

               callaza_l_TmpTxt2 = callaza_l_BPAdressInfo["countrycode"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               if (callaza_l_TmpTxt2 != "")
               {
                  callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);
                  callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);
                  callaza_tmp_iVypln++;
               }
               // With no part present the loop runs from 1 to 4 and writes four blank lines.
               if (callaza_tmp_iVypln < 4)
               {
                  for (callaza_l_i = callaza_tmp_iVypln + 1; callaza_l_i <= 4; callaza_l_i++)
                  {
                     callaza_l_StrOut.WriteLine("");
                  }
               }


               // Fields 13, 16 and 21 carry fixed values. Field 15 is the Charges column, padded
               // or cut to three characters.
               callaza_l_RecLine = "13";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               callaza_l_TmpTxt = "N";
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               callaza_l_RecLine = "15";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               callaza_l_TmpTxt = callaza_l_DR["Charges"].ToString().PadRight(3,' ').Substring(0,3);
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               callaza_l_RecLine = "16";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               callaza_l_TmpTxt = "4";
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //17. Sender to Receiver Info
               callaza_l_RecLine = "17";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // DocNum is cut to 35 characters and trimmed.
               callaza_l_TmpTxt =callaza_l_DR["DocNum"].ToString().PadRight(35,' ').Substring(0,35).Trim();
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //18.Beneficiary Customer Reference

               callaza_l_RecLine = "18";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // Unlike the T variant, this check does not trim, so an Avizo made only of spaces
               // is chosen and written as an empty line instead of falling back to VarSym.
               if (callaza_l_DR["Avizo"].ToString()!="")
               {
                  callaza_l_TmpTxt = callaza_l_DR["Avizo"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               }
               else
               {
                  callaza_l_TmpTxt = callaza_l_DR["VarSym"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               }

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //19.Remittance Information (description)
               callaza_l_RecLine = "19";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // Field 19 is always written, as an empty line when Pozn is empty, unlike the
               // optional field 20 of the T variant.
               callaza_l_TmpTxt2 = callaza_l_DR["Pozn"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
               callaza_l_TmpTxt = CALLAZA_m_PrekodujRetazec(callaza_l_TmpTxt2, "", false);
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               callaza_l_RecLine = "20";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);


               // A non-empty symbol is padded to four and characters 1–3 are kept: "308" becomes
               // "0308" and then "308", "8" becomes "008", and "12345" becomes "234". An empty
               // symbol gives the fixed "120".
               if (callaza_l_DR["ConsSym"].ToString()!="")
               {
                  callaza_l_TmpTxt = callaza_l_DR["ConsSym"].ToString().PadLeft(4,'0').Substring(1,3);
               }
               else
               {
                  callaza_l_TmpTxt = "120";
               }
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //21. Details of charges
               callaza_l_RecLine = "21";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               callaza_l_TmpTxt = "IS";
               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               //22. Ordering Customer SWIFT Code
               callaza_l_RecLine = "22";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

               // SWIFT comes from the BP bank info and is limited to 11 characters.
               callaza_l_TmpTxt = callaza_l_BPAdressInfo["swift"].ToString().PadRight(11, ' ').Substring(0, 11).Trim();

               callaza_l_StrOut.WriteLine(callaza_l_TmpTxt);

               // "-1" closes each payment record.
               callaza_l_RecLine = "-1";
               callaza_l_StrOut.WriteLine(callaza_l_RecLine);

            }

            // The writer is closed before the file is marked read-only.
            callaza_l_StrOut.Flush();
            callaza_l_StrOut.Close();



            // A read-only file at this path blocks a later overwrite by StreamWriter.
            File.SetAttributes(callaza_a_sOutputFile, FileAttributes.Archive | FileAttributes.ReadOnly);


            callaza_tmp_SuccessProcessing = true;


         }
         catch (Exception callaza_tmp_exc)
         {

            // Close and delete errors are swallowed, and the delete also sets the out path.
            if (callaza_l_StrOut != null)
            {
               try
               {
                  //Neulozil sa subor kvoli prebiehajucej priprave uzobne
                  callaza_l_StrOut.Close();
                  File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
               }
               catch
               {
               }
            }


            // This runs for any non-empty series, even if the writer never opened; its errors are
            // ignored.
            try  //Zrusit EntryID v BABO1 pre dany SeriesID
            {
               if (callaza_a_sSeries != "")
               {
                  callaza_l_SQLCommand = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);

                  CALLAZA_m_ExecSQLCommand(callaza_l_SQLCommand);
               }

            }
            catch
            {
            }

            // The raw exception message is shown, and false is returned.
            CALLAZA_p_SboApplication.MessageBox(callaza_tmp_exc.Message, 1, "", "", "");
         }
         return callaza_tmp_SuccessProcessing;
      }

      /// <summary>
      /// Writes the Derby fixed-width layout: one header line, one line per payment with no
      /// separators, then a trailer with the payment count and the total. Unlike the CitiDirect
      /// methods, it keeps the extension the caller passes.
      /// </summary>
      private bool CALLAZA_m_CreateFile_Derby_T(string callaza_a_sStrOut, string callaza_a_sPathOut,
         string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod,
         bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
      {
         bool callaza_tmp_SuccessProcessing = false;
         callaza_a_sOutputFile = "";

         StreamWriter callaza_l_StrOut = null;

         string callaza_l_SQLCommand;

         try
         {
            int callaza_l_PaymID = 0;

            string callaza_l_RecLine;
            string callaza_l_TmpTxt;

            int callaza_l_TmpAmount;
            Hashtable callaza_l_MyAddress;

            // Running total in hundredths held as an int. Each amount and the total must stay
            // within int range, which is 2,147,483,647 hundredths, about 21.47 million currency
            // units.
            int callaza_l_TmpSumAmount=0;

            DataTable callaza_l_DT = new DataTable();

            if (callaza_a_bGroupPayments == true)
            {
               callaza_l_SQLCommand = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
               callaza_l_SQLCommand = callaza_l_SQLCommand.Replace("callaza_parameter(Grouped)", "1");

               callaza_l_DT = CALLAZA_m_GetDataTable(callaza_l_SQLCommand);
            }
            else
            {
               callaza_l_SQLCommand = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
               callaza_l_SQLCommand = callaza_l_SQLCommand.Replace("callaza_parameter(Grouped)", "0");

               callaza_l_DT = CALLAZA_m_GetDataTable(callaza_l_SQLCommand);
            }
            // A single ERR cell is shown as a localized message, and false is returned before any
            // file or cleanup.
            if ((callaza_l_DT != null) && (callaza_l_DT.Rows.Count == 1) && (callaza_l_DT.Columns.Count == 1)
                  && (callaza_l_DT.Columns[0].ColumnName == "ERR"))
            {
               string callaza_tmp_sErrNum = callaza_l_DT.Rows[0][0].ToString();

               callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", callaza_tmp_sErrNum);
               callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
               CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
               return callaza_tmp_SuccessProcessing;
            }

            // On false no file is written and no cleanup command runs.
            if (CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName,
                  callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries,out callaza_a_sFileName) == false)
            {
               return callaza_tmp_SuccessProcessing;
            }

            callaza_l_TmpTxt = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);


            // The path must end with a separator; non-ASCII characters in the company name or
            // remark are written as '?'.
            callaza_l_StrOut = new StreamWriter((callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt), false, Encoding.ASCII);  // false=ak existuje tak prepise
            callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
            callaza_l_MyAddress = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

            callaza_l_RecLine = "00"; // Message type
            callaza_l_RecLine += "000001"; // Variable symbol

            // The header date is the current date from CALLAZA_m_GetCurrentDateForSQL, reformatted
            // by CALLAZA_m_Date1To2. The company name is then padded or cut to 20 characters. The
            // header is written once, before any payment line.
            callaza_l_TmpTxt = CALLAZA_m_Date1To2(CALLAZA_m_GetCurrentDateForSQL(false),"",false);

            callaza_l_RecLine += callaza_l_TmpTxt;

            //name of account
            callaza_l_RecLine += ((SAPbobsCOM.Company)CALLAZA_p_SboCompany).CompanyName.PadRight(20, ' ').Substring(0, 20);

            callaza_l_StrOut.WriteLine(callaza_l_RecLine);



            foreach (DataRow callaza_l_DR in callaza_l_DT.Rows)
            {
               // The amount is multiplied by 100, rendered with 0 decimals and parsed as int, so
               // 12.34 gives 1234. The same value goes into the line and into the trailer total,
               // so the two always agree.
               callaza_l_PaymID++;

               // suma platby
               callaza_l_TmpAmount = CALLAZA_m_ParseInt(CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(callaza_l_DR["Amount"].ToString()) * 100, 0));
               callaza_l_TmpSumAmount += callaza_l_TmpAmount;

               // Each line starts with "11", then the converted due date, then the 1-based
               // sequence as 8 digits; for example, the third row gives "00000003".
               callaza_l_RecLine = "11" + CALLAZA_m_Date1To2(callaza_l_DR["DueDate"].ToString(), "", false);
               callaza_l_RecLine += callaza_l_PaymID.ToString().PadLeft(8, '0');

               //ucet prikazcu
               // znacka systemu +cislo bez znacky

               callaza_l_TmpTxt = CALLAZA_m_GetPrefixOnlyFromAccount(callaza_l_MyAddress["account"].ToString()).PadLeft(6,'0').Substring(0,6);
               callaza_l_TmpTxt += CALLAZA_m_GetAccountOnlyFromAccount(callaza_l_MyAddress["account"].ToString()).PadLeft(10, '0').Substring(0, 10);
               // The ordering account is 16 digits: the prefix padded to 6 plus the number padded
               // to 10. For example, prefix "19" and number "123456789" give "0000190123456789".
               // An overlong part loses its trailing digits.
               callaza_l_RecLine += callaza_l_TmpTxt;

               // ucet prijemcu
               callaza_l_TmpTxt = CALLAZA_m_GetPrefixOnlyFromAccount(callaza_l_DR["Account"].ToString()).PadLeft(6, '0').Substring(0, 6);
               callaza_l_TmpTxt += CALLAZA_m_GetAccountOnlyFromAccount(callaza_l_DR["Account"].ToString()).PadLeft(10, '0').Substring(0, 10);
               // The recipient account uses the same 6+10 layout, taken from the row's Account
               // column.
               callaza_l_RecLine += callaza_l_TmpTxt;

               // banka prijemcu
               callaza_l_RecLine += "000"+CALLAZA_m_GetPureBankCode(callaza_l_DR["BankCode"].ToString()).PadLeft(4, '0').Substring(0, 4);

               // The bank code before this is seven characters: "000" plus the four-digit code.
               // The amount has no Substring, so a value with more than 15 digits widens the line.
               callaza_l_RecLine += callaza_l_TmpAmount.ToString().PadLeft(15, '0');

               //Mena
               callaza_l_RecLine += callaza_l_DR["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3);

               // The symbol is zero-padded to ten digits, and the leftmost ten are kept when
               // longer.
               callaza_l_TmpTxt = callaza_l_DR["SpecSym"].ToString();

               callaza_l_RecLine += callaza_l_TmpTxt.PadLeft(10, '0').Substring(0, 10);


               callaza_l_RecLine += callaza_l_DR["SpecSym"].ToString().PadLeft(10, '0').Substring(0, 10);

               //Variable symbol
               if (callaza_l_DR["Avizo"].ToString() != "")
               {
                  // A non-empty Avizo is used without trimming; otherwise VarSym is used. Either
                  // is zero-padded to ten digits.
                  callaza_l_TmpTxt = callaza_l_DR["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10);
               }
               else
               {
                  callaza_l_TmpTxt = callaza_l_DR["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
               }

               callaza_l_RecLine += callaza_l_TmpTxt;

               // The constant symbol is zero-padded to ten digits, for example "308" becomes
               // "0000000308".
               callaza_l_RecLine += callaza_l_DR["ConsSym"].ToString().PadLeft(10,'0').Substring(0,10);


               // The text is padded to 20 and not trimmed, so every payment line keeps the same
               // length at its end.
               if (callaza_l_DR["Pozn"].ToString() != "")
               {
                  callaza_l_RecLine += callaza_l_DR["Pozn"].ToString().PadRight(20, ' ').Substring(0, 20);
               }
               else
               {
                  callaza_l_RecLine += callaza_l_DR["DocNum"].ToString().PadRight(20, ' ').Substring(0, 20);
               }




               callaza_l_StrOut.WriteLine(callaza_l_RecLine);
            }

            // After the loop the counter equals the number of payment lines written.
            callaza_l_TmpTxt = callaza_l_PaymID.ToString();



            //Zapis trailer

            callaza_l_RecLine = "51";
            // The trailer is "51", the count as 5 digits and the total as 20 digits. For example,
            // 3 payments totalling 1234 hundredths give "51", "00003" and "00000000000000001234".
            // An empty table gives "51", "00000" and twenty zeros. The count has no Substring, so
            // more than 99999 payments widen the line.
            callaza_l_RecLine += callaza_l_TmpTxt.PadLeft(5,'0');
            callaza_l_RecLine += callaza_l_TmpSumAmount.ToString().PadLeft(20, '0');
            callaza_l_StrOut.WriteLine(callaza_l_RecLine);

            // The writer is closed before the attributes change, so the trailer is on disk when
            // the file is marked.
            callaza_l_StrOut.Flush();
            callaza_l_StrOut.Close();



            // While ReadOnly is set, a later StreamWriter overwrite of this path throws.
            File.SetAttributes(callaza_a_sOutputFile, FileAttributes.Archive | FileAttributes.ReadOnly); 


            callaza_tmp_SuccessProcessing = true;


         }
         catch (Exception callaza_tmp_exc)
         {

            // Close and delete errors are swallowed, so the cleanup command and the message still
            // run.
            if (callaza_l_StrOut != null)
            {
               try
               {
                  //Neulozil sa subor kvoli prebiehajucej priprave uzobne
                  callaza_l_StrOut.Close();
                  File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
               }
               catch
               {
               }
            }


            // This runs for any non-empty series, even when the failure came before the file was
            // opened.
            try  //Zrusit EntryID v BABO1 pre dany SeriesID
            {
               if (callaza_a_sSeries != "")
               {
                  callaza_l_SQLCommand = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);

                  CALLAZA_m_ExecSQLCommand(callaza_l_SQLCommand);
               }

            }
            catch
            {
            }

            // The user sees the raw exception message, and the method returns false.
            CALLAZA_p_SboApplication.MessageBox(callaza_tmp_exc.Message, 1, "", "", "");
         }
         return callaza_tmp_SuccessProcessing;
      }
   }
}
