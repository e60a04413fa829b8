/*
 * Writes a payment order file for one payment series in one of three layouts: a block of tagged
 * lines per payment, one comma-separated line per payment, or an ISO 20022 pain.001.001.03 credit
 * transfer XML. All three methods follow the same path. Each fills the series and grouping flag
 * into the shared template callaza_i_sSelectPLPR_01 and stops with a message if the result is a
 * single ERR column. Each then gets the file name from CALLAZA_m_GetNextFileNameDB and loads the
 * ordering bank by payment method. For each payment row it loads partner and partner bank data and
 * writes the output. A finished file is marked read-only and archive; an exception deletes the
 * file if its writer was opened, removes the series batch rows through
 * callaza_i_sSelectDeleteBABO1 and shows the exception text.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.IO;
using System.Xml;
using SAPbouiCOM;
using CALLAZA.Base;
using SAPbobsCOM;
using DataTable = System.Data.DataTable;

namespace CALLAZA.BANKA
{
    public partial class CALLAZA_Bussiness : Base.Bussiness.CALLAZA_Bussiness
    {
        /// <summary>
        /// Writes each payment in ASCII as a block of lines between ### and $$$, each line being a
        /// two-digit tag, a colon and a value. Returns true only after the file is written and
        /// marked read-only. Returns false on an ERR result, when no file name is obtained, or
        /// after an exception, which is reported in a message box. callaza_a_sOutputFile gets the
        /// full path once the writer is opened, and the catch sets it to the same path.
        /// </summary>
        private bool CALLAZA_m_CreateFile_Derby_Z(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool Result = false;
            callaza_a_sOutputFile = "";

            StreamWriter sw = null;
            string SQL;
            // Single quotes are doubled because the series text is pasted into SQL templates here
            // and in the catch, so A'1 becomes A''1; a null series becomes an empty string.
            string sSeriesSql = (callaza_a_sSeries ?? "").Replace("'", "''");

            try
            {
                int n = 0;

                DataTable dt1 = new DataTable();
                string sTmp;
                string sVal;
                DataTable table = new DataTable();

                //NAcitame data

                if (callaza_a_bGroupPayments)
                {
                    // The template carries two placeholders; the two branches differ only in the
                    // grouping digit, 1 or 0.
                    SQL = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", sSeriesSql);
                    SQL = SQL.Replace("callaza_parameter(Grouped)", "1");
                    table = CALLAZA_m_GetDataTable(SQL);
                }
                else
                {
                    SQL = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", sSeriesSql);
                    SQL = SQL.Replace("callaza_parameter(Grouped)", "0");
                    table = CALLAZA_m_GetDataTable(SQL);
                }


                //BANKA - hlavna banka prikaznika

                //Kontrola navratovej spravy 
                if (table != null)
                {
                    // An error result is exactly one row and one column named ERR holding a code.
                    // The code is looked up under CALLAZA_SP, %par1% becomes a line break, and the
                    // method returns false before any file exists. Any other one-cell result is
                    // treated as payment data.
                    if (table.Rows.Count == 1 && table.Columns.Count == 1)
                    {
                        if (table.Columns[0].ColumnName == "ERR")
                        {
                            string errCode = table.Rows[0][0].ToString();
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", errCode);
                            //->Ak mame parameter
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                            return Result;
                        }
                    }
                }

                //POCITAM MAX KOD=PRIKAZCA

                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                { return Result; }
                // CALLAZA_m_GetNextFileNameDB replaces callaza_a_sFileName through its out
                // parameter, and a false result ends the method with no file. sVal takes the last
                // callaza_a_iLength characters of that name, e.g. a name ending in 0042 with
                // length 4 gives 0042. Substring throws if the name is shorter, which lands in the
                // catch.
                sVal = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                // Passing false overwrites an existing file of the same name. Encoding.ASCII
                // writes each non-ASCII character as a question mark, so accented letters in names
                // are not kept.
                sw = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.ASCII);
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

                Hashtable DmRow;
                Hashtable DMExtRow;
                Hashtable DMBPInfo;

                // The ordering bank data for the payment method is read once for all rows; its
                // account is split into prefix and number for tags 04 and 05.
                DmRow = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                foreach (DataRow rw in table.Rows)
                {
                    // n counts written payments from 1 and feeds the four-digit sequence in tag
                    // 03.
                    n++;

                    // Partner master data is looked up by CardCode, while partner bank data is
                    // taken from the payment row itself.
                    DMBPInfo = CALLAZA_m_GetBPInfo(rw["CardCode"].ToString());
                    DMExtRow = CALLAZA_m_GetBPBankInfo(rw);

                    //LINE1
                    sTmp = "###";
                    sw.WriteLine(sTmp);

                    //LINE2
                    sTmp = "01:" + "356";
                    sw.WriteLine(sTmp);

                    //LINE3
                    sTmp = "02:" + "www";
                    sw.WriteLine(sTmp);

                    //LINE4
                    sTmp = "03:" + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2) + n.ToString().PadLeft(4, '0');
                    // The date string from CALLAZA_m_GetCurrentDateForSQL loses its first two
                    // characters, then the counter is left-padded to four digits. The seventh
                    // payment ends in 0007; from the ten-thousandth payment on, the suffix grows
                    // past four digits.
                    sw.WriteLine(sTmp);

                    //LINE8
                    sTmp = "04:" + CALLAZA_m_GetPrefixOnlyFromAccount(DmRow["account"].ToString()).PadLeft(6, '0').Substring(0, 6);
                    // PadLeft followed by Substring(0, 6) always yields six characters: prefix 19
                    // becomes 000019, and a longer prefix keeps only its first six.
                    sw.WriteLine(sTmp);

                    //LINE9
                    sTmp = "05:" + CALLAZA_m_GetAccountOnlyFromAccount(DmRow["account"].ToString()).PadLeft(10, '0').Substring(0, 10);
                    // The account number uses the same fixed-width rule at ten characters, so
                    // 123456789 becomes 0123456789.
                    sw.WriteLine(sTmp);

                    //LINE10
                    sTmp = "06:" + CALLAZA_m_ParseInt(CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(rw["Amount"].ToString()) * (decimal)100, 0)).ToString();
                    // The amount is written in hundredths as an integer: 12.34 times 100 is 1234,
                    // rendered with no decimals and parsed to int, so the line reads 06:1234.
                    sw.WriteLine(sTmp);

                    //LINE11 Currency
                    sTmp = "07:" + rw["DocCur"].ToString();
                    sw.WriteLine(sTmp);


                    //LINE12
                    sTmp = "08:" + rw["Charges"].ToString();
                    sw.WriteLine(sTmp);

                    //------------------------------------

                    //LINE13
                    sTmp = "09:" + "";
                    sw.WriteLine(sTmp);


                    //LINE13
                    sTmp = "10:" + "1";
                    sw.WriteLine(sTmp);


                    //LINE14 Pripsci banke
                    sTmp = "11:" + DMExtRow["name"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    // PadRight(35).Substring(0, 35).Trim() cuts a value to at most 35 characters
                    // and drops padding and surrounding blanks. An empty value gives an empty
                    // field, and a 40-character name keeps its first 35.
                    sw.WriteLine(sTmp);


                    //LINE15 Swift banke ch.
                    sTmp = "12:" + DMExtRow["swift"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);


                    //LINE16 ISO krajina banke
                    sTmp = "13:" + DMExtRow["countrycode"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);


                    //LINE17 Mesto banke
                    sTmp = "14:" + DMExtRow["city"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);


                    //LINE18
                    sTmp = "15:" + DMExtRow["countrycode"].ToString().PadRight(2, ' ').Substring(0, 2);
                    // Unlike tag 13, the country code here is fixed at two characters and not
                    // trimmed, so an empty code is written as two spaces.
                    sw.WriteLine(sTmp);

                    //LINE19
                    sTmp = "16:";
                    sw.WriteLine(sTmp);


                    //LINE20 Meno prijimatela
                    if (DMBPInfo["BNBU"].ToString().ToUpper() == "Y")
                    {
                        // BNBU equal to Y, in either case, selects the bank account holder name as
                        // payee; any other value uses the row's CardName.
                        sTmp = "17:" + DMExtRow["acctname"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    }
                    else
                    {
                        sTmp = "17:" + rw["CardName"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    }
                    sw.WriteLine(sTmp);


                    //LINE21 Ulica
                    sTmp = "18:" + DMBPInfo["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);

                    //LINE22 Mesto prijimatela ch.
                    sTmp = "19:" + DMBPInfo["city"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);

                    //LINE23 ISO krajina prijimatela ch.
                    sTmp = "20:" + DMBPInfo["countrycode"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);

                    //LINE24 IBAN 
                    sTmp = "21:" + rw["IBAN"].ToString().Replace(" ", "").PadRight(34, ' ').Substring(0, 34).Trim();
                    // Spaces are removed from the IBAN before it is cut to 34 characters, the
                    // longest IBAN length.
                    sw.WriteLine(sTmp);

                    //LINE25 Konstantny symbol
                    if (rw["ConsSym"].ToString() != "")
                    {
                        // A non-empty constant symbol is left-padded to four characters and
                        // characters 2 to 4 are kept. For example, 308 gives 0308 and then 308,
                        // and 8 gives 008. A five-character value such as 12345 is not padded and
                        // gives 234.
                        sTmp = "22:" + rw["ConsSym"].ToString().PadLeft(4, '0').Substring(1, 3);
                    }
                    else
                    {
                        sTmp = "22:" + "120";   //Pri DERBY povinny udaj   
                    }
                    sw.WriteLine(sTmp);

                    //LINE26 Telefon
                    CALLAZA_m_GetAdminInfo("PhoneNumber1", ref sVal);
                    // The company phone is read into sVal, replacing the file-name tail taken
                    // earlier, and is cut to 30 characters.
                    sTmp = "23:" + sVal.PadRight(30, ' ').Substring(0, 30).Trim();
                    sw.WriteLine(sTmp);

                    //LINE27
                    sTmp = "24:";
                    sw.WriteLine(sTmp);


                    //LINE28 Reference par1
                    sTmp = "25:" + ("ID/" + DMBPInfo["id"].ToString()).PadRight(35, ' ').Substring(0, 35).Trim();
                    // The prefix counts toward the 35-character limit, so ID/ leaves 32 characters
                    // for the partner id; tags 26 and 27 follow the same rule with VS/ and SS/.
                    sw.WriteLine(sTmp);


                    //LINE29 Reference par2
                    if (rw["Avizo"].ToString() != "")
                    {
                        // A non-empty Avizo value is written in place of the variable symbol after
                        // the VS/ prefix.
                        sTmp = "26:" + ("VS/" + rw["Avizo"].ToString()).PadRight(35, ' ').Substring(0, 35).Trim();
                    }
                    else
                    {
                        sTmp = "26:" + ("VS/" + rw["VarSym"].ToString()).PadRight(35, ' ').Substring(0, 35).Trim();
                    }
                    sw.WriteLine(sTmp);

                    //LINE30 Reference par3
                    sTmp = "27:" + ("SS/" + rw["SpecSym"].ToString()).PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);

                    //LINE31 Reference par4
                    sTmp = "28:" + rw["Pozn"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);

                    //LINE33 Due Date of the document
                    sTmp = "29:" + CALLAZA_m_Date1To2(rw["DueDate"].ToString(), ".", false);
                    // The due date is converted by CALLAZA_m_Date1To2 with a dot separator, and
                    // the shape of the result is decided there.
                    sw.WriteLine(sTmp);

                    //LINE34
                    sTmp = "30:" + "0";
                    sw.WriteLine(sTmp);


                    //LINE35
                    sTmp = "31:" + "0";
                    sw.WriteLine(sTmp);

                    //LINE36
                    sTmp = "32:";
                    sw.WriteLine(sTmp);


                    //LINE37
                    sTmp = "33:" + "0";
                    sw.WriteLine(sTmp);

                    //LINE38
                    sTmp = "34:";
                    sw.WriteLine(sTmp);


                    //LINE39
                    sTmp = "35:";
                    sw.WriteLine(sTmp);


                    //LINE40
                    sTmp = "36:";
                    sw.WriteLine(sTmp);

                    //LINE41
                    sTmp = "37:";
                    sw.WriteLine(sTmp);

                    //LINE42
                    sTmp = "38:" + "0";
                    sw.WriteLine(sTmp);

                    //LINE43
                    sTmp = "39:" + "4";
                    sw.WriteLine(sTmp);


                    //LINE44
                    sTmp = "40:" + "0";
                    sw.WriteLine(sTmp);


                    //LINE45 
                    sTmp = "41:" + rw["CardName"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    // Tags 41 to 44 repeat the partner name and address; tag 41 always uses
                    // CardName, whatever BNBU holds.
                    sw.WriteLine(sTmp);


                    //LINE46
                    sTmp = "42:" + DMBPInfo["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);

                    //LINE47
                    sTmp = "43:" + DMBPInfo["city"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);


                    //LINE48
                    sTmp = "44:" + DMBPInfo["countrycode"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sw.WriteLine(sTmp);

                    //LINE48
                    sTmp = "45:" + "1";
                    sw.WriteLine(sTmp);

                    //LINE48
                    sTmp = "46:" + "0";
                    sw.WriteLine(sTmp);

                    //LINE48
                    sTmp = "47:" + "0";
                    sw.WriteLine(sTmp);

                    //End Sign
                    sTmp = "$$$";
                    sw.WriteLine(sTmp);

                }

                // The writer is closed before the attributes change. From then on, opening the
                // file for writing fails while ReadOnly stays set.
                sw.Flush();
                sw.Close();

                System.IO.File.SetAttributes(callaza_a_sOutputFile, System.IO.FileAttributes.ReadOnly | System.IO.FileAttributes.Archive);

                Result = true;
            }

            catch (Exception ex)
            {
                // sw is non-null only once the file was opened, so exceptions before that skip
                // deletion. The assignment inside File.Delete rebuilds the full path, so
                // callaza_a_sOutputFile names the deleted file when false is returned. Errors
                // while closing or deleting are swallowed so that the batch cleanup below still
                // runs.
                if (sw != null)
                {

                    try
                    {
                        sw.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                    catch { }
                }

                try
                {
                    // Removes the payment batch rows of this series, so a failed run leaves
                    // neither a file nor its batch. This template uses the bare placeholder
                    // "callaza_parameter".
                    if (callaza_a_sSeries != "")
                    {
                        SQL = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", sSeriesSql);
                        CALLAZA_m_ExecSQLCommand(SQL);
                    }
                }
                catch { }

                // The exception text is shown and the method falls through to return false.
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");  //Nepochytana systemova chyba...  
            }

            return Result;
        }
        /// <summary>
        /// Writes one comma-separated line per payment in ASCII. Most fields are wrapped in double
        /// quotes, while the constant symbol, bank country, charges code, the fixed 1 and the due
        /// date are written bare. Fields made of several parts, such as name with address and the
        /// description, join their parts with the ESC control character. The query, ERR check, file
        /// naming, return value and cleanup behave as in CALLAZA_m_CreateFile_Derby_Z.
        /// </summary>
        private bool CALLAZA_m_CreateFile_CDF_Z(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool Result = false;
            callaza_a_sOutputFile = "";

            StreamWriter sw = null;
            string SQL;
            string sSeriesSql = (callaza_a_sSeries ?? "").Replace("'", "''");

            try
            {
                int n = 0;

                // sQ, sC and sN are the quote, the field separator and the ESC part separator used
                // to assemble each line in sTmp.
                string sQ = "\"";
                string sC = ",";
                string sN = "\x1b";

                DataTable dt1 = new DataTable();
                string sTmp;
                string sVal;
                DataTable table = new DataTable();

                //NAcitame data

                if (callaza_a_bGroupPayments)
                {
                    SQL = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", sSeriesSql);
                    SQL = SQL.Replace("callaza_parameter(Grouped)", "1");
                    table = CALLAZA_m_GetDataTable(SQL);
                }
                else
                {
                    SQL = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", sSeriesSql);
                    SQL = SQL.Replace("callaza_parameter(Grouped)", "0");
                    table = CALLAZA_m_GetDataTable(SQL);
                }


                //BANKA - hlavna banka prikaznika

                //Kontrola navratovej spravy 
                if (table != null)
                {
                    if (table.Rows.Count == 1 && table.Columns.Count == 1)
                    {
                        if (table.Columns[0].ColumnName == "ERR")
                        {
                            string errCode = table.Rows[0][0].ToString();
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", errCode);
                            //->Ak mame parameter
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                            return Result;
                        }
                    }
                }

                //POCITAM MAX KOD=PRIKAZCA

                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                { return Result; }
                // sVal gets the file-name tail here, but each row reassigns it in its first field
                // before any use.
                sVal = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                sw = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.ASCII);
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;


                Hashtable DmRow;
                Hashtable DMExtRow;
                Hashtable DMBPInfo;

                DmRow = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                foreach (DataRow rw in table.Rows)
                {
                    n++;

                    DMBPInfo = CALLAZA_m_GetBPInfo(rw["CardCode"].ToString());
                    DMExtRow = CALLAZA_m_GetBPBankInfo(rw);

                    sTmp = "";

                    //VystPlatitel
                    sVal = rw["CardName"].ToString().PadRight(20, ' ').Substring(0, 20).Trim();
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    //PrijPlatitel
                    if (DMBPInfo["BNBU"].ToString().ToUpper() == "Y")
                    {
                        // BNBU equal to Y, in either case, selects the bank account holder name;
                        // otherwise the name from partner master data is used, not the row's
                        // CardName as in the first field.
                        sVal = DMExtRow["acctname"].ToString().PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    }
                    else
                    {
                        sVal = DMBPInfo["name"].ToString().PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    }
                    sVal = sVal + DMBPInfo["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    sVal = sVal + DMBPInfo["city"].ToString().PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    sVal = sVal + DMBPInfo["countrycode"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    // The four parts (name, street, city, country code) are each cut to 35
                    // characters and joined by ESC with none after the last. For example, Firm,
                    // Main 1, Town and AB become Firm ESC Main 1 ESC Town ESC AB inside one quoted
                    // field.
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    //C_UCTTOVATRIEDA
                    sVal = rw["IBAN"].ToString().Replace(" ", "").PadRight(34, ' ').Substring(0, 34).Trim();
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    //PrijPrijem
                    sVal = DMExtRow["name"].ToString().PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    sVal = sVal + DMExtRow["street"].ToString().PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    sVal = sVal + DMExtRow["city"].ToString().PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    sVal = sVal + DMExtRow["countrycode"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    //BICUctZaostavajucehoCis
                    sVal = DMExtRow["swift"].ToString().PadRight(11, ' ').Substring(0, 11).Trim();
                    // The BIC is cut to 11 characters, its maximum length.
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    //NazovMeny
                    sVal = rw["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3);
                    // The currency is kept at exactly three characters and not trimmed, so a
                    // shorter code is padded with spaces inside the quotes.
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    //CenaPol
                    sVal = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(rw["Amount"].ToString()), 2).Replace(".", ",");
                    // The amount has two decimals and a comma as decimal mark, so a value rendered
                    // as 1234.50 becomes 1234,50, written inside quotes.
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    // The constant symbol follows the same three-character rule as tag 22 of the
                    // Derby file, with 120 when empty, and is written without quotes.
                    if (rw["ConsSym"].ToString() != "")
                    {
                        sVal = rw["ConsSym"].ToString().PadLeft(4, '0').Substring(1, 3);
                    }
                    else
                    {
                        sVal = "120";   //Pri DERBY povinny udaj   
                    }
                    sTmp = sTmp + sVal + sC;

                    sVal = DMExtRow["countrycode"].ToString().PadRight(35, ' ').Substring(0, 35).Trim();
                    sTmp = sTmp + sVal + sC;

                    // The charge bearer is mapped to a digit: OUR to 1, BEN to 2, SHA to 3. Any
                    // other value, including empty, leaves the field empty, but its comma is still
                    // written so later columns keep their positions.
                    switch (rw["Charges"].ToString())
                    {
                        case "OUR":
                            sVal = "1";
                            break;
                        case "BEN":
                            sVal = "2";
                            break;
                        case "SHA":
                            sVal = "3";
                            break;
                        default:
                            sVal = "";
                            break;
                    }

                    sTmp = sTmp + sVal + sC;

                    sVal = "1";
                    sTmp = sTmp + sVal + sC;

                    // The ordering account is written as stored, without the prefix and number
                    // split used in the Derby file.
                    sVal = DmRow["account"].ToString();
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    //Popis
                    sVal = ("ID: " + DMBPInfo["id"].ToString()).PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    if (rw["Avizo"].ToString() != "")
                    {
                        sVal = sVal + ("VS: " + rw["Avizo"].ToString()).PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    }
                    else
                    {
                        sVal = sVal + ("VS: " + rw["VarSym"].ToString()).PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    }
                    sVal = sVal + ("SS: " + rw["SpecSym"].ToString()).PadRight(35, ' ').Substring(0, 35).Trim() + sN;
                    sVal = sVal ?? "";
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    sVal = CALLAZA_m_Date1To2(rw["DueDate"].ToString(), ".", false);
                    sTmp = sTmp + sVal + sC;

                    // Four empty quoted fields keep the column count fixed before the Pozn note,
                    // which is written without cutting.
                    sVal = "";
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    sVal = "";
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    sVal = "";
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    sVal = "";
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    sVal = rw["Pozn"].ToString();
                    sTmp = sTmp + sQ + sVal + sQ + sC;

                    sVal = "";
                    // The last field has no trailing comma; WriteLine ends the record.
                    sTmp = sTmp + sQ + sVal + sQ;

                    sw.WriteLine(sTmp);
                }


                // As in the Derby writer, the file is closed before it becomes read-only.
                sw.Flush();
                sw.Close();

                System.IO.File.SetAttributes(callaza_a_sOutputFile, System.IO.FileAttributes.ReadOnly | System.IO.FileAttributes.Archive);

                Result = true;
            }

            catch (Exception ex)
            {
                // Cleanup matches the Derby writer: delete the opened file, then remove the series
                // batch rows, ignoring errors in both steps.
                if (sw != null)
                {

                    try
                    {
                        sw.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                    catch { }
                }

                try
                {
                    if (callaza_a_sSeries != "")
                    {
                        SQL = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", sSeriesSql);
                        CALLAZA_m_ExecSQLCommand(SQL);
                    }
                }
                catch { }

                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");  //Nepochytana systemova chyba...  
            }

            return Result;
        }

        /// <summary>
        /// Builds a pain.001.001.03 customer credit transfer as string markup, parses it into an
        /// XmlDocument and saves it as indented UTF-8. A group header carries the message id,
        /// creation time, transaction count and control sum. Then one PmtInf block is written per
        /// due-date row, holding the debtor data and one CdtTrfTxInf per payment with that due
        /// date. Returns true after the file is saved and marked read-only; the ERR check, file
        /// naming and exception cleanup match the flat-file writers, and the finally block passes
        /// both data tables to CALLAZA_m_ReleaseDataTable.
        /// </summary>
        public bool CALLAZA_m_CreateFile_SEPA01(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength,
            string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool Result = false;
            callaza_a_sOutputFile = "";

            XmlTextWriter xw = null;
            string SQL;
            string sSeriesSql = (callaza_a_sSeries ?? "").Replace("'", "''");

            DataTable dtDueDates = null;
            DataTable dtPayments = null;

            int n = 0;
            string scin;

            decimal nCtrlSum;

            try
            {
                // Three queries are run for the same series: dtPayments holds the payments, dtDueDates the
                // due-date groups, and the third returns the control sum. Only dtPayments is checked
                // for an ERR result.
                SQL = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", sSeriesSql);
                SQL = SQL.Replace("callaza_parameter(Grouped)", callaza_a_bGroupPayments ? "1" : "0");
                dtPayments = CALLAZA_m_GetDataTable(SQL);

                SQL = callaza_i_sSelectSepa_01.Replace("callaza_parameter(Series)", sSeriesSql);
                // Each row of this result becomes one PmtInf; its DueDate and InstP columns are
                // read in the loop below.
                dtDueDates = CALLAZA_m_GetDataTable(SQL);

                SQL = callaza_i_sSelectSepa_02.Replace("callaza_parameter(Series)", sSeriesSql);
                // The control sum is the first value of the third query, not a sum taken here over
                // the rows, so that query must agree with the Amount values written per
                // transaction.
                nCtrlSum = CALLAZA_m_ParseDecimal(CALLAZA_m_GetFirstValueFromRecord(SQL));

                //BANKA - hlavna banka prikaznika
                if (dtPayments != null)
                {
                    if (dtPayments.Rows.Count == 1 && dtPayments.Columns.Count == 1)
                    {
                        if (dtPayments.Columns[0].ColumnName == "ERR")
                        {
                            string errCode = dtPayments.Rows[0][0].ToString();
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", errCode);
                            //->Ak mame parameter
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                            return Result;
                        }
                    }
                }

                //POCITAM MAX KOD=PRIKAZCA
                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                { return Result; }

                // sSeqType is the last callaza_a_iLength characters of the file name and ends the
                // message id. Files created within the same second therefore get different ids
                // when their names differ in that tail.
                string sSeqType = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

                Hashtable DmRow = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                string sC = "\"";
                // l and l2 are the 35- and 70-character limits used for address lines and names.
                int l = 35;
                int l2 = 70;

                string sTmp = "";
                string sSchName;        // tag Platca/Mensic
                string sStreetName;
                string sBuildingNumber;
                string sAddress;
                string sCountry;
                string sCreation;
                string sMessageID;

                string sVal;
                XmlDocument xmlDoc;
                XmlElement rootNode;
                XmlDocumentFragment xfrag;
                XmlDocumentFragment xfrag1;
                XmlDocumentFragment xfrag2;

                string sInnerText;
                int iId;
                string sPmtIdTag;

                //*****************
                //  Vystup SEPA
                //*****************

                //Meno firmy
                CALLAZA_m_GetAdminInfo("CompanyName", ref sTmp);
                // The company name is cleaned for XML, passed through CALLAZA_m_PrekodujRetazec
                // and capped at 70 characters.
                sSchName = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(sTmp), "", false);
                sSchName = sSchName.PadRight(l2, ' ').Substring(0, l2).Trim();

                //Ulica
                CALLAZA_m_GetCompanyAddresses(out sStreetName, out sBuildingNumber, out sAddress, true);
                // Street and building number are cleaned, cut to 35 characters and passed through
                // CALLAZA_m_PrekodujRetazec. sAddress is kept as returned and only decides below
                // whether a postal address block is written.
                sStreetName = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(sStreetName).PadRight(l, ' ').Substring(0, l).Trim(), "", false);
                sBuildingNumber = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(sBuildingNumber).PadRight(l, ' ').Substring(0, l).Trim(), "", false);

                //Krajina
                CALLAZA_m_GetAdminInfo("Country", ref sTmp);
                // The country is written unchanged into Ctry. Next, local time gives the creation
                // stamp yyyy-MM-ddTHH:mm:ss and, as yyyyMMdd-HHmmss plus sSeqType, the message id
                // that is reused in MsgId, PmtInfId and InstrId.
                sCountry = sTmp;

                //Cas
                sCreation = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                //mesg ID
                sMessageID = DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + sSeqType;

                //*****************
                //  document
                //*****************
                xmlDoc = new XmlDocument();

                string sCRLF = "<?xml version='1.0' encoding='UTF-8'?>";

                sCRLF = sCRLF + "<Document xmlns='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:schemaLocation='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03 pain.001.001.03.xsd'>";
                sCRLF = sCRLF + "</Document>";

                // The empty Document element with the pain.001.001.03 default namespace is loaded
                // first; all content is inserted into it at the end.
                xmlDoc.LoadXml(sCRLF);
                rootNode = xmlDoc.DocumentElement;
                // xfrag receives the whole CstmrCdtTrfInitn, xfrag1 the group header and xfrag2
                // all PmtInf blocks. Assigning InnerXml parses the string, so malformed markup
                // throws there and ends in the catch.
                xfrag = xmlDoc.CreateDocumentFragment();

                xfrag1 = xmlDoc.CreateDocumentFragment();

                //*****************
                //  GroupHeader
                //*****************
                sCRLF = "<GrpHdr>";

                sVal = "MS-" + sMessageID;
                // MsgId is MS-, the message id, a dash, _sAddonVersionNum and a closing N.
                sCRLF = sCRLF + "<MsgId>" + sVal + "-" + _sAddonVersionNum + "N</MsgId>";
                sCRLF = sCRLF + "<CreDtTm>" + sCreation + "</CreDtTm>";

                // NbOfTxs counts all payment rows, whether or not a due-date group below matches
                // them.
                sVal = dtPayments.Rows.Count.ToString();
                sCRLF = sCRLF + "<NbOfTxs>" + sVal + "</NbOfTxs>";

                sVal = CALLAZA_m_TransformNumberToString(nCtrlSum, 2);
                sCRLF = sCRLF + "<CtrlSum>" + sVal + "</CtrlSum>";

                sCRLF = sCRLF + "<InitgPty>";
                sCRLF = sCRLF + "<Nm>" + sSchName + "</Nm>";

                // The postal address appears only when street, building number or sAddress is
                // non-empty. Ctry is then always written, and each non-empty street or building
                // number adds one AdrLine.
                if ((sStreetName + sBuildingNumber + sAddress) != "")
                {
                    sCRLF = sCRLF + "<PstlAdr>";

                    sVal = sCountry;
                    sCRLF = sCRLF + "<Ctry>" + sVal + "</Ctry>";

                    if (sStreetName != "")
                    {
                        sVal = sStreetName;
                        sCRLF = sCRLF + "<AdrLine>" + sVal + "</AdrLine>";
                    }
                    if (sBuildingNumber != "")
                    {
                        sVal = sBuildingNumber;
                        sCRLF = sCRLF + "<AdrLine>" + sVal + "</AdrLine>";
                    }

                    sCRLF = sCRLF + "</PstlAdr>";
                }

                sCRLF = sCRLF + "<Id>";
                sCRLF = sCRLF + "<OrgId>";
                sCRLF = sCRLF + "<Othr>";
                CALLAZA_m_GetAdminInfo("AdditionalIdNumber", ref sTmp);
                // The additional id loses its spaces and is fixed at ten characters: 123 456
                // becomes 0000123456, and a longer value keeps its first ten.
                sVal = sTmp.Replace(" ", "").PadLeft(10, '0').Substring(0, 10);
                sCRLF = sCRLF + "<Id>" + sVal + "</Id>";
                sCRLF = sCRLF + "</Othr>";
                sCRLF = sCRLF + "</OrgId>";
                sCRLF = sCRLF + "</Id>";

                sCRLF = sCRLF + "</InitgPty>";
                sCRLF = sCRLF + "</GrpHdr>";
                xfrag1.InnerXml = sCRLF;

                //*****************
                //  PmtInf
                //*****************
                xfrag2 = xmlDoc.CreateDocumentFragment();
                sTmp = "";

                // priebeh
                foreach (DataRow dmrdr0 in dtDueDates.Rows)
                {
                    // n counts due-date groups from 1 and appears in PmtInfId and InstrId; iId
                    // counts payments within a group and restarts at 0 for each group.
                    n++;

                    //*******************
                    //  CdtTrfTxInf
                    //*******************
                    sInnerText = "";

                    //*******************
                    //  Pmt lokalna
                    //*******************

                    scin = dmrdr0["DueDate"].ToString();
                    iId = 0;
                    // DataTable.Select matches DueDate against the group row's DueDate as quoted
                    // text; a group with no match yields a PmtInf without transactions.
                    foreach (DataRow dmrdr in dtPayments.Select("DueDate='" + scin + "'"))
                    {
                        iId++;

                        Hashtable DMBPInfo = CALLAZA_m_GetBPInfo(dmrdr["CardCode"].ToString());
                        Hashtable DMExtRow = CALLAZA_m_GetBPBankInfo(dmrdr);

                        // Platobny zaznam

                        sCRLF = "<CdtTrfTxInf>";

                        //<PmtId>
                        sCRLF = sCRLF + "<PmtId>";
                        // InstrId is IN-, the message id, the group number and the payment number,
                        // so the third payment of the second group gets IN-<message id>-2-3.
                        sVal = "IN-" + sMessageID + "-" + n.ToString() + "-" + iId.ToString();
                        sCRLF = sCRLF + "<InstrId>" + sVal + "</InstrId>";

                        // EndToEndId joins VS, SS and KS parts. With no Avizo, VarSym 12345, empty
                        // SpecSym and ConsSym 308, it reads /VS0000012345/SS/KS0308. An empty SS
                        // or KS keeps its bare prefix, and KS keeps four characters here, unlike
                        // the three in the flat files.
                        sPmtIdTag = "";
                        if (dmrdr["Avizo"].ToString() != "")
                        {
                            sPmtIdTag = sPmtIdTag + "/VS" + dmrdr["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            sPmtIdTag = sPmtIdTag + "/VS" + dmrdr["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        if (dmrdr["SpecSym"].ToString().Trim() != "")
                        {
                            sPmtIdTag = sPmtIdTag + "/SS" + dmrdr["SpecSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            sPmtIdTag = sPmtIdTag + "/SS";
                        }
                        if (dmrdr["ConsSym"].ToString().Trim() != "")
                        {
                            sPmtIdTag = sPmtIdTag + "/KS" + dmrdr["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
                        }
                        else
                        {
                            sPmtIdTag = sPmtIdTag + "/KS";
                        }
                        sCRLF = sCRLF + "<EndToEndId>" + sPmtIdTag + "</EndToEndId>";

                        sCRLF = sCRLF + "</PmtId>";

                        //*******************
                        //  Suma
                        //*******************

                        sCRLF = sCRLF + "<Amt>";
                        // DocCur goes into the Ccy attribute in double quotes; the amount is
                        // written with two decimals from CALLAZA_m_TransformNumberToString.
                        sVal = dmrdr["DocCur"].ToString();
                        sCRLF = sCRLF + "<InstdAmt Ccy=" + sC + sVal + sC + ">";
                        sVal = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(dmrdr["Amount"].ToString()), 2);
                        sCRLF = sCRLF + sVal + "</InstdAmt>";
                        sCRLF = sCRLF + "</Amt>";

                        //*******************
                        //  Poplatky
                        //*******************
                        sVal = dmrdr["Charges"].ToString();
                        // Charges is written as stored in the row, unlike the CDF file, which maps
                        // it to a digit.
                        sCRLF = sCRLF + "<ChrgBr>" + sVal + "</ChrgBr>";

                        //*******************
                        //  AgentBanky
                        //*******************
                        sCRLF = sCRLF + "<CdtrAgt>";

                        //Tag poradovaca
                        sCRLF = sCRLF + "<FinInstnId>";
                        // The BIC is taken from partner bank data as stored.
                        sVal = DMExtRow["swift"].ToString();
                        sCRLF = sCRLF + "<BIC>" + sVal + "</BIC>";


                        sCRLF = sCRLF + "</FinInstnId>";
                        sCRLF = sCRLF + "</CdtrAgt>";

                        //*******************
                        //  Poradovac
                        //*******************
                        sCRLF = sCRLF + "<Cdtr>";
                        //Meno
                        if (DMBPInfo["BNBU"].ToString().ToUpper() == "Y")
                        {
                            // Names are capped at 70 characters before cleanup and
                            // CALLAZA_m_PrekodujRetazec.
                            sVal = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(DMExtRow["acctname"].ToString().PadRight(l2, ' ').Substring(0, l2).Trim()), "", false);
                        }
                        else
                        {
                            sVal = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(dmrdr["CardName"].ToString().PadRight(l2, ' ').Substring(0, l2).Trim()), "", false);
                        }
                        sCRLF = sCRLF + "<Nm>" + sVal + "</Nm>";

                        sCRLF = sCRLF + "</Cdtr>";

                        //*******************
                        //  Uctobost
                        //*******************
                        sCRLF = sCRLF + "<CdtrAcct>";

                        sCRLF = sCRLF + "<Id>";
                        // The IBAN has its spaces removed and is not cut to any length.
                        sVal = dmrdr["IBAN"].ToString().Replace(" ", "");
                        sCRLF = sCRLF + "<IBAN>" + sVal + "</IBAN>";
                        sCRLF = sCRLF + "</Id>";
                        sCRLF = sCRLF + "</CdtrAcct>";

                        //*******************
                        //  AvizacnyTag
                        //*******************
                        sVal = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(dmrdr["Pozn"].ToString()), "", false);
                        // Pozn becomes unstructured remittance information only when it is
                        // non-empty after cleanup; an empty note omits RmtInf entirely.
                        if (sVal != "")
                        {
                            sCRLF = sCRLF + "<RmtInf>";
                            sCRLF = sCRLF + "<Ustrd>" + sVal + "</Ustrd>";
                            sCRLF = sCRLF + "</RmtInf>";
                        }
                        sCRLF = sCRLF + "</CdtTrfTxInf>";

                        // Each transaction is appended to sInnerText, which is placed after the
                        // debtor agent once the group's header part is built.
                        sInnerText = sInnerText + sCRLF;
                    }

                    sCRLF = "<PmtInf>";

                    sVal = "PM-" + sMessageID + "-" + n.ToString();
                    sCRLF = sCRLF + "<PmtInfId>" + sVal + "</PmtInfId>";

                    sCRLF = sCRLF + "<PmtMtd>TRF</PmtMtd>";

                    // BtchBookg false, priority NORM and service level SEPA are the same for every
                    // group.
                    sCRLF = sCRLF + "<BtchBookg>false</BtchBookg>";

                    //<PmtTpInf>
                    sCRLF = sCRLF + "<PmtTpInf>";

                    sCRLF = sCRLF + "<InstrPrty>NORM</InstrPrty>";

                    sCRLF = sCRLF + "<SvcLvl>";

                    sCRLF = sCRLF + "<Cd>SEPA</Cd>";

                    sCRLF = sCRLF + "</SvcLvl>";

                    // InstP of 1 on the due-date row adds the local instrument INST for the whole
                    // group.
                    if (dmrdr0["InstP"].ToString() == "1")
                    {
                        sCRLF = sCRLF + "<LclInstrm>";

                        sCRLF = sCRLF + "<Cd>INST</Cd>";

                        sCRLF = sCRLF + "</LclInstrm>";
                    }

                    sCRLF = sCRLF + "</PmtTpInf>";

                    // datum splatnosti
                    sVal = CALLAZA_m_DateToSep(scin, "-");
                    // The group's DueDate text, converted by CALLAZA_m_DateToSep with dash
                    // separators, becomes the requested execution date.
                    sCRLF = sCRLF + "<ReqdExctnDt>" + sVal + "</ReqdExctnDt>";

                    sCRLF = sCRLF + "<Dbtr>";
                    // The debtor name and postal address repeat the initiating party data computed
                    // once above, with the same address rule.
                    sCRLF = sCRLF + "<Nm>" + sSchName + "</Nm>";

                    if ((sStreetName + sBuildingNumber + sAddress) != "")
                    {
                        sCRLF = sCRLF + "<PstlAdr>";
                        sVal = sCountry;
                        sCRLF = sCRLF + "<Ctry>" + sVal + "</Ctry>";
                        if (sStreetName != "")
                        {
                            sVal = sStreetName;
                            sCRLF = sCRLF + "<AdrLine>" + sVal + "</AdrLine>";
                        }
                        if (sBuildingNumber != "")
                        {
                            sVal = sBuildingNumber;
                            sCRLF = sCRLF + "<AdrLine>" + sVal + "</AdrLine>";
                        }
                        sCRLF = sCRLF + "</PstlAdr>";
                    }
                    sCRLF = sCRLF + "</Dbtr>";

                    sCRLF = sCRLF + "<DbtrAcct>";
                    sCRLF = sCRLF + "<Id>";
                    // The debtor IBAN and BIC come from the ordering bank row read by payment
                    // method; the bank name is cleaned, cut to 70 characters and passed through
                    // CALLAZA_m_PrekodujRetazec.
                    sVal = DmRow["iban"].ToString().Replace(" ", "");
                    sCRLF = sCRLF + "<IBAN>" + sVal + "</IBAN>";
                    sCRLF = sCRLF + "</Id>";
                    sCRLF = sCRLF + "</DbtrAcct>";

                    sCRLF = sCRLF + "<DbtrAgt>";
                    sCRLF = sCRLF + "<FinInstnId>";
                    sVal = DmRow["swift"].ToString();
                    sCRLF = sCRLF + "<BIC>" + sVal + "</BIC>";
                    sVal = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(DmRow["bankname"].ToString()).PadRight(l2, ' ').Substring(0, l2).Trim(), "", false);
                    sCRLF = sCRLF + "<Nm>" + sVal + "</Nm>";
                    sCRLF = sCRLF + "</FinInstnId>";
                    sCRLF = sCRLF + "</DbtrAgt>";

                    sCRLF = sCRLF + sInnerText;

                    sCRLF = sCRLF + "</PmtInf>";

                    // Completed PmtInf blocks accumulate in sTmp, which was cleared before the
                    // loop after holding admin values.
                    sTmp = sTmp + sCRLF;
                }

                xfrag2.InnerXml = sTmp;

                sCRLF = "<CstmrCdtTrfInitn>";

                // The group header fragment is placed before the PmtInf blocks, since GrpHdr comes
                // first in CstmrCdtTrfInitn.
                sCRLF = sCRLF + xfrag1.InnerXml;

                sCRLF = sCRLF + xfrag2.InnerXml;

                sCRLF = sCRLF + "</CstmrCdtTrfInitn>";

                xfrag.InnerXml = sCRLF;

                // The whole content is parsed again into the Document element loaded at the start.
                rootNode.InnerXml = xfrag.InnerXml;

                //*******************
                // Save Resoult
                //*******************
                xw = new XmlTextWriter(callaza_a_sOutputFile, Encoding.UTF8);
                // An XmlTextWriter with Encoding.UTF8 writes a byte order mark. WriteContentTo
                // then emits the declaration loaded with the skeleton, followed by the indented
                // document.
                xw.Formatting = System.Xml.Formatting.Indented;
                xmlDoc.WriteContentTo(xw);

                xw.Flush();
                xw.Close();

                System.IO.File.SetAttributes(callaza_a_sOutputFile, System.IO.FileAttributes.ReadOnly | System.IO.FileAttributes.Archive);

                Result = true;
            }

            catch (Exception ex)
            {
                // xw is set only just before saving, so deletion happens only for exceptions while
                // writing; earlier failures still remove the series batch rows.
                if (xw != null)
                {
                    try
                    {
                        xw.Close();
                        File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                    }
                    catch { }
                }

                try
                {
                    if (callaza_a_sSeries != "")
                    {
                        SQL = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", sSeriesSql);
                        CALLAZA_m_ExecSQLCommand(SQL);
                    }
                }
                catch { }

                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");  //Nepochytana systemova chyba...  
            }
            finally
            {
                // The finally block runs on every exit, including the early returns after an ERR
                // result or a failed file name.
                CALLAZA_m_ReleaseDataTable(dtPayments);
                CALLAZA_m_ReleaseDataTable(dtDueDates);
            }
            return Result;
        }
    }
}
