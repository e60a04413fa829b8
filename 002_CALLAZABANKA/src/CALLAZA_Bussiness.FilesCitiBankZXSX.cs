/*
 * Builds ISO 20022 pain.001.001.03 credit-transfer XML files for one payment series, in a ZX
 * variant and an SX variant. Each method reads the series' payment rows, its due-date rows and its
 * control sum through SQL templates with the series filled in. It then reserves the next file name
 * through CALLAZA_m_GetNextFileNameDB and builds a group header and one PmtInf block per due-date
 * row as concatenated markup strings. That markup is parsed into an XmlDocument, written as
 * indented UTF-8 and marked read-only. On an exception the open file is deleted, the series' flags
 * are removed through callaza_i_sSelectDeleteBABO1 and the message is shown; the data tables are
 * released in every case. SX differs by fixed EUR currency, per-block counts and sums, the SEPA
 * service level, a creditor postal address and IBAN account elements.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Security.Principal;

namespace CALLAZA.BANKA
{
  /// <summary>
  /// Since B1 2005 is there only one implementation of DI API. 
  /// So the AddOn uses this class to do not duplicate code.
  /// It contains bussiness of AddOn.
  /// </summary>
  public partial class CALLAZA_Bussiness : Base.Bussiness.CALLAZA_Bussiness
  {
    /// <summary>
    /// Writes the ZX file for one series. Returns true only after the file is written, closed and
    /// set read-only. It returns false for an ERR result, a failed name reservation or any
    /// exception. callaza_a_sOutputFile stays empty until a name is reserved and then holds path +
    /// name + extension. The parts are concatenated as given, so callaza_a_sPathOut has to end with
    /// a separator.
    /// </summary>
    public bool CALLAZA_m_CreateFile_CitiBank_ZX(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
    {
      // Stays false on every exit path except the last statement of the try block.
      bool callaza_l_bRet = false;
      callaza_a_sOutputFile = "";
      // Declared outside the try so the catch can tell whether a file was opened and close it.
      System.Xml.XmlTextWriter callaza_l_XmlTextWriter = null;
      string callaza_l_sSelect;
      // Both tables start as null because finally hands them to CALLAZA_m_ReleaseDataTable even
      // when the try exits before they are filled.
      DataTable callaza_l_dtSepa_01 = null;
      DataTable callaza_l_dtSepa_02 = null;
      string callaza_l_sInitId;
      decimal callaza_l_dCtrlSum;
      // Decided once per file and then applied to every payment, while the Find flag below is
      // reset for each payment.
      bool callaza_l_bCitiZlozenkaPriCitiAko4;
      bool callaza_l_bCitiZlozenkaPriCitiAko4Find = false;
      ArrayList callaza_l_alZlozenky = new ArrayList();
      Hashtable callaza_l_htMyBankInfo;
      Hashtable callaza_l_htBPInfo;
      Hashtable callaza_l_htBPBankInfo;

      // A double quote, used to wrap the Ccy attribute value of InstdAmt.
      string callaza_l_sE = "\"";

      //Max. pocet znakov pre osobu. Pouziva sa pocet 70 lebo zatial netusime o udaj BPBankAccounts.AcctName
      int callaza_l_iMaxLenAddress = 35;
      // Names are cut by PadRight, Substring and Trim. A shorter name keeps its text, a longer one
      // loses everything after character 70, and trailing spaces are removed either way.
      int callaza_l_iMaxLenName = 70; 

      string callaza_l_sCompanyAddress;
      string callaza_l_sCompanyAddress2;
      string callaza_l_sCompanyLand;
      string callaza_l_sPomTemp;
      string callaza_l_sMemo;
      string callaza_l_sMessageIDmisc;
      string callaza_l_sCreateDate;

      XmlDocument callaza_l_XmlDocument;
      XmlElement callaza_l_Root;
      XmlDocumentFragment callaza_l_tempFrag;
      XmlDocumentFragment callaza_l_docFrag_head;
      XmlDocumentFragment callaza_l_docFrag_body;
      // PmtInfBody collects every finished PmtInf block. PmtInfBodyPart holds only the CdtTrfTxInf
      // elements of the current due date and is cleared for each group.
      string callaza_l_PmtInfBody;
      string callaza_l_PmtInfBodyPart;
      string callaza_l_DueDate;
      int callaza_l_iCount;
      DataRow[] callaza_l_arrPLPR01_set;

      try
      {
        callaza_l_iCount = 0;
        callaza_l_sPomTemp = "";
        // callaza_l_dtSepa_02 holds the payment rows. Grouping is passed to the query as 1 or 0.
        callaza_l_sSelect = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter(Grouped)", (callaza_a_bGroupPayments ? "1" : "0"));
        callaza_l_dtSepa_02 = CALLAZA_m_GetDataTable(callaza_l_sSelect);

        // Each callaza_l_dtSepa_01 row drives one PmtInf block, and payments are matched to it by
        // DueDate.
        callaza_l_sSelect = callaza_i_sSelectSepa_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
        callaza_l_dtSepa_01 = CALLAZA_m_GetDataTable(callaza_l_sSelect);
        // The Sepa_02 template returns a single value. Its first field is parsed as the decimal
        // CtrlSum of the group header.
        callaza_l_sSelect = callaza_i_sSelectSepa_02.Replace("callaza_parameter(Series)", callaza_a_sSeries);
        callaza_l_dCtrlSum = CALLAZA_m_ParseDecimal(CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect));

        // Catch only Citi Bank errors, because grouping can deactivate this errors.
        if ((callaza_l_dtSepa_02 != null) && (callaza_l_dtSepa_02.Rows.Count == 1) && (callaza_l_dtSepa_02.Columns.Count == 1) && (callaza_l_dtSepa_02.Columns[0].ColumnName == "ERR"))
        {
          string callaza_l_sMsgID;
          // The single ERR cell holds a message ID. It is resolved to localized text in the
          // CALLAZA_SP group, and every %par1% marker becomes a line break.
          callaza_l_sMsgID = callaza_l_dtSepa_02.Rows[0][0].ToString();
          callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", callaza_l_sMsgID);
          callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
          CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");

          // This return comes before a file name is reserved, so no file exists and the flag
          // cleanup in the catch does not run.
          return callaza_l_bRet;
        }

        // On false no file is written and no flags are removed. The out parameter replaces
        // callaza_a_sFileName with the reserved name used below.
        if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
          return callaza_l_bRet;

        // InitId is the last callaza_a_iLength characters of the reserved name. For example,
        // "PAY000123" with length 6 gives "000123". A length above the name length makes Substring
        // throw into the catch path.
        callaza_l_sInitId = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
        // Set before any XML is built, so the catch can delete this exact path if writing fails.
        callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

        // Zlozenka lines are considered only for ungrouped payments and only when exactly four of
        // the listed CALLAZA_BZPP user columns are found on JDT1.
        callaza_l_bCitiZlozenkaPriCitiAko4 = ((!callaza_a_bGroupPayments) && (m_ExistsUserColumns("JDT1", "'CALLAZA_BZPP1','CALLAZA_BZPP2','CALLAZA_BZPP3','CALLAZA_BZPP4'") == 4));
        callaza_l_bCitiZlozenkaPriCitiAko4Find = false;
        // Own bank data for the payment method. Its iban and swift fill DbtrAcct and DbtrAgt in
        // every PmtInf block.
        callaza_l_htMyBankInfo = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

        // Create Admininfo
        CALLAZA_m_GetAdminInfo("CompanyName", ref callaza_l_sPomTemp);
        // The company name is cleaned and recoded before it is cut, so the 70-character limit
        // applies to the recoded text.
        string callaza_l_sName = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(callaza_l_sPomTemp), "", false);
        callaza_l_sName = callaza_l_sName.PadRight(callaza_l_iMaxLenName, ' ').Substring(0, callaza_l_iMaxLenName).Trim(); //Len TRIM header

        CALLAZA_m_GetCompanyAddresses(out callaza_l_sCompanyAddress, out callaza_l_sCompanyAddress2, out callaza_l_sCompanyLand, true);
        // Address lines are cut to 35 characters before recoding, the reverse of the name order,
        // so the limit applies to the text before recoding.
        callaza_l_sCompanyAddress = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(callaza_l_sCompanyAddress).PadRight(callaza_l_iMaxLenAddress, ' ').Substring(0, callaza_l_iMaxLenAddress).Trim(), "", false);
        callaza_l_sCompanyAddress2 = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(callaza_l_sCompanyAddress2).PadRight(callaza_l_iMaxLenAddress, ' ').Substring(0, callaza_l_iMaxLenAddress).Trim(), "", false);
        // Ctry always comes from the company Country setting. callaza_l_sCompanyLand only decides
        // whether PstlAdr is written at all.
        CALLAZA_m_GetAdminInfo("Country", ref callaza_l_sPomTemp);
        // Copied out because callaza_l_sPomTemp is reused as scratch text for every element below.
        string callaza_l_sCtry = callaza_l_sPomTemp;

        // Local time at second resolution, with no time-zone offset.
        callaza_l_sCreateDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        // Shared stem for all IDs in the file: timestamp, dash, InitId. The prefixes MS-, PM- and
        // IN- set it apart for the header, block and transaction IDs.
        callaza_l_sMessageIDmisc = DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + callaza_l_sInitId;


        // Create Header
        callaza_l_XmlDocument = new System.Xml.XmlDocument();
        // The Document root with the pain.001.001.03 default namespace is loaded first. The
        // finished CstmrCdtTrfInitn markup is placed inside it at the end.
        callaza_l_sMemo = "<?xml version='1.0' encoding='UTF-8'?>";
        callaza_l_sMemo += "<Document xmlns='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03' xmlns:xsi='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03'>";
        callaza_l_sMemo += "</Document>";

        callaza_l_XmlDocument.LoadXml(callaza_l_sMemo);
        callaza_l_Root = callaza_l_XmlDocument.DocumentElement;
        // These fragments only parse markup strings, and their InnerXml is read back as text
        // later. Malformed markup throws when it is assigned and takes the catch path.
        callaza_l_tempFrag = callaza_l_XmlDocument.CreateDocumentFragment();
        callaza_l_docFrag_head = callaza_l_XmlDocument.CreateDocumentFragment();

        callaza_l_sMemo = "<GrpHdr>";

        callaza_l_sPomTemp = "MS-" + callaza_l_sMessageIDmisc;
        // MsgId is MS-, the stem, a dash, the add-on version number and a trailing N.
        callaza_l_sMemo = callaza_l_sMemo + "<MsgId>" + callaza_l_sPomTemp + "-" + _sAddonVersionNum + "N</MsgId>";
        callaza_l_sMemo = callaza_l_sMemo + "<CreDtTm>" + callaza_l_sCreateDate + "</CreDtTm>";
        // NbOfTxs counts every row of the payment table. CtrlSum is the separately queried total,
        // written with two decimals.
        callaza_l_sMemo = callaza_l_sMemo + "<NbOfTxs>" + callaza_l_dtSepa_02.Rows.Count.ToString() + "</NbOfTxs>";
        callaza_l_sMemo = callaza_l_sMemo + "<CtrlSum>" + CALLAZA_m_TransformNumberToString(callaza_l_dCtrlSum, 2) + "</CtrlSum>";
        callaza_l_sMemo += "<InitgPty>";
        callaza_l_sMemo = callaza_l_sMemo + "<Nm>" + callaza_l_sName + "</Nm>";
        callaza_l_sMemo += "</InitgPty>";

        callaza_l_sMemo += "</GrpHdr>";
        // Parsing happens here, so a character the cleaners leave in the name that XML rejects
        // would throw into the catch path.
        callaza_l_docFrag_head.InnerXml = callaza_l_sMemo;

        callaza_l_docFrag_body = callaza_l_XmlDocument.CreateDocumentFragment();
        callaza_l_PmtInfBody = "";

        //for each date create record
        foreach (DataRow callaza_l_drSepa01 in callaza_l_dtSepa_01.Rows)
        {
          // Incremented before use, so the first due-date block is numbered 1 in PmtInfId and
          // InstrId.
          callaza_l_iCount++;
          callaza_l_PmtInfBodyPart = "";
          // The text form of the group's DueDate is used both in the Select filter and,
          // reformatted, in ReqdExctnDt.
          callaza_l_DueDate = callaza_l_drSepa01["DueDate"].ToString();
          int callaza_l_iPlPr01ID = 0;

          //for each record only by duedate
          callaza_l_arrPLPR01_set = callaza_l_dtSepa_02.Select("DueDate='" + callaza_l_DueDate + "'");

          foreach (DataRow callaza_l_drPLPR01 in callaza_l_arrPLPR01_set)
          {
            // Numbering restarts at 1 for each due date. callaza_l_iCount numbers the due-date
            // groups from 1 across the file.
            callaza_l_iPlPr01ID++;
            // The BP data supplies the BNBU switch. The BP bank data supplies swift and acctname
            // for this payment row.
            callaza_l_htBPInfo = CALLAZA_m_GetBPInfo(callaza_l_drPLPR01["CardCode"].ToString());
            callaza_l_htBPBankInfo = CALLAZA_m_GetBPBankInfo(callaza_l_drPLPR01);
            // Vzdy musi byt urcene BPBankInfo pre cislo uctu, ale ak je v BPInfo "Veriable" hodnota BNBU='Y'
            // v vtedy sa meno osoby berie namiesto z Business Partners na zalozke Addreses z BPBankACcounts

            callaza_l_sMemo = "<CdtTrfTxInf>";
            callaza_l_sMemo += "<PmtId>";
            // For example, the second payment of the third due date gets IN-<stem>-3-2.
            callaza_l_sPomTemp = "IN-" + callaza_l_sMessageIDmisc + "-" + callaza_l_iCount.ToString() + "-" + callaza_l_iPlPr01ID.ToString();
            callaza_l_sMemo = callaza_l_sMemo + "<InstrId>" + callaza_l_sPomTemp + "</InstrId>";

            // EndToEndId is built as /VS + 10 characters, then /SS + 10 characters or nothing,
            // then /KS + 4 characters or nothing.
            callaza_l_sPomTemp = "";
            // A non-empty Avizo replaces VarSym as the VS value. PadLeft and then Substring keep
            // exactly 10 characters: 12345 becomes 0000012345, and a 12-character value loses its
            // last two. Avizo is not trimmed here, unlike SpecSym and ConsSym.
            if (callaza_l_drPLPR01["Avizo"].ToString() != "")
            {
              //VS
              callaza_l_sPomTemp = callaza_l_sPomTemp + "/VS" + (callaza_l_drPLPR01["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10));
            }
            else
            {
              //VS
              callaza_l_sPomTemp = callaza_l_sPomTemp + "/VS" + (callaza_l_drPLPR01["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10));
            }

            // A blank SpecSym still writes the bare /SS marker, so the three-part layout stays the
            // same.
            if (callaza_l_drPLPR01["SpecSym"].ToString().Trim() != "")
            {
              //SS
              callaza_l_sPomTemp = callaza_l_sPomTemp + "/SS" + (callaza_l_drPLPR01["SpecSym"].ToString().PadLeft(10, '0').Substring(0, 10));
            }
            else
            {
              callaza_l_sPomTemp += "/SS";
            }

            // ConsSym is kept to 4 characters. For example, 308 gives /KS0308.
            if (callaza_l_drPLPR01["ConsSym"].ToString().Trim() != "")
            {
              //KS
              callaza_l_sPomTemp = callaza_l_sPomTemp + "/KS" + (callaza_l_drPLPR01["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4));
            }
            else
            {
              callaza_l_sPomTemp += "/KS";
            }

            callaza_l_sMemo = callaza_l_sMemo + "<EndToEndId>" + callaza_l_sPomTemp + "</EndToEndId>";
            callaza_l_sMemo += "</PmtId>";

            callaza_l_sMemo += "<Amt>";
            // Each payment's own DocCur sets the currency here, while the SX method fixes EUR.
            callaza_l_sPomTemp = callaza_l_drPLPR01["DocCur"].ToString();
            callaza_l_sMemo = callaza_l_sMemo + "<InstdAmt Ccy=" + callaza_l_sE + callaza_l_sPomTemp + callaza_l_sE + ">";
            // The Amount text is parsed to decimal and written back with two decimals.
            callaza_l_sPomTemp = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(callaza_l_drPLPR01["Amount"].ToString()), 2);
            callaza_l_sMemo = callaza_l_sMemo + callaza_l_sPomTemp + "</InstdAmt>";
            callaza_l_sMemo += "</Amt>";

            // ChrgBr is written per transaction in this variant, taken from the Charges column as
            // it is.
            callaza_l_sPomTemp = callaza_l_drPLPR01["Charges"].ToString();
            callaza_l_sMemo = callaza_l_sMemo + "<ChrgBr>" + callaza_l_sPomTemp + "</ChrgBr>";

            callaza_l_sMemo += "<CdtrAgt>";
            callaza_l_sMemo += "<FinInstnId>";
            // The BIC is written as stored; an empty swift gives an empty BIC element.
            callaza_l_sPomTemp = callaza_l_htBPBankInfo["swift"].ToString();
            callaza_l_sMemo = callaza_l_sMemo + "<BIC>" + callaza_l_sPomTemp + "</BIC>";
            callaza_l_sMemo += "</FinInstnId>";
            callaza_l_sMemo += "</CdtrAgt>";

            callaza_l_sMemo += "<Cdtr>";
            // ToUpper accepts y or Y. Either source name is cut to 70 characters before the second
            // XML cleaner and recoding run.
            if (callaza_l_htBPInfo["BNBU"].ToString().ToUpper() == "Y")
            {
              callaza_l_sPomTemp = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(callaza_l_htBPBankInfo["acctname"].ToString().PadRight(callaza_l_iMaxLenName, ' ').Substring(0, callaza_l_iMaxLenName).Trim()), "", false);
            }
            else
            {
              callaza_l_sPomTemp = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(callaza_l_drPLPR01["CardName"].ToString().PadRight(callaza_l_iMaxLenName, ' ').Substring(0, callaza_l_iMaxLenName).Trim()), "", false);
            }
            callaza_l_sMemo = callaza_l_sMemo + "<Nm>" + callaza_l_sPomTemp + "</Nm>";
            callaza_l_sMemo += "</Cdtr>";

            //Citibank nepotrebuje ziadnu adresu osoby
            callaza_l_sMemo += "<CdtrAcct>";
            callaza_l_sMemo += "<Id>";
            callaza_l_sMemo += "<Othr>";
            // Written into Othr/Id as stored, spaces included. The debtor IBAN below has its
            // spaces removed.
            callaza_l_sPomTemp = callaza_l_drPLPR01["IBAN"].ToString();
            callaza_l_sMemo = callaza_l_sMemo + "<Id>" + callaza_l_sPomTemp + "</Id>";
            callaza_l_sMemo += "</Othr>";
            callaza_l_sMemo += "</Id>";
            callaza_l_sMemo += "</CdtrAcct>";

            // Reset for every payment so one payment's result does not carry over to the next.
            callaza_l_bCitiZlozenkaPriCitiAko4Find = false;
            if (callaza_l_bCitiZlozenkaPriCitiAko4)
            {
              // The returned list is indexed from 0 to 3, so it needs at least four entries. Only
              // entries 1 to 3 decide whether it is used; a value in entry 0 alone does not.
              callaza_l_alZlozenky = m_GetZlozenka(callaza_l_drPLPR01);
              for (int callaza_l_iPolozka = 1; callaza_l_iPolozka < 4; callaza_l_iPolozka++)
              {
                if (callaza_l_alZlozenky[callaza_l_iPolozka].ToString() != "")
                {
                  callaza_l_bCitiZlozenkaPriCitiAko4Find = true;
                  break;
                }
              }
            }

            // When used, each non-empty entry from 0 to 3 becomes a cleaned, recoded Ustrd line,
            // and no /EMCV/ or /EMCS/ lines are added.
            if (callaza_l_bCitiZlozenkaPriCitiAko4Find)
            {
              callaza_l_sMemo += "<RmtInf>";
              for (int callaza_l_iPolozka = 0; callaza_l_iPolozka < 4; callaza_l_iPolozka++)
              {
                if (callaza_l_alZlozenky[callaza_l_iPolozka].ToString() != "")
                {
                  callaza_l_sPomTemp = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(callaza_l_alZlozenky[callaza_l_iPolozka].ToString()), "", false);
                  callaza_l_sMemo = callaza_l_sMemo + "<Ustrd>" + callaza_l_sPomTemp + "</Ustrd>";
                }
              }
              callaza_l_sMemo += "</RmtInf>";
            }
            else
            {
              callaza_l_sMemo += "<RmtInf>";
              // Otherwise Pozn comes first as Ustrd if it is still non-empty after cleaning. Then
              // /EMCV/ and /EMCS/ lines follow, built like VS and SS above. The KS value is not
              // repeated here.
              callaza_l_sPomTemp = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(callaza_l_drPLPR01["Pozn"].ToString()), "", false);
              if (callaza_l_sPomTemp != "")
                callaza_l_sMemo = callaza_l_sMemo + "<Ustrd>" + callaza_l_sPomTemp + "</Ustrd>";

              if (callaza_l_drPLPR01["Avizo"].ToString() != "")
              {
                //VS
                callaza_l_sPomTemp = "/EMCV/" + (callaza_l_drPLPR01["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10));
              }
              else
              {
                //VS
                callaza_l_sPomTemp = "/EMCV/" + (callaza_l_drPLPR01["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10));
              }
              callaza_l_sMemo = callaza_l_sMemo + "<Ustrd>" + callaza_l_sPomTemp + "</Ustrd>";

              if (callaza_l_drPLPR01["SpecSym"].ToString().Trim() != "")
              {
                //SS
                callaza_l_sPomTemp = "/EMCS/" + (callaza_l_drPLPR01["SpecSym"].ToString().PadLeft(10, '0').Substring(0, 10));
              }
              else
              {
                callaza_l_sPomTemp = "/EMCS/";
              }
              callaza_l_sMemo = callaza_l_sMemo + "<Ustrd>" + callaza_l_sPomTemp + "</Ustrd>";
              callaza_l_sMemo += "</RmtInf>";
            }

            callaza_l_sMemo += "</CdtTrfTxInf>";
            callaza_l_PmtInfBodyPart += callaza_l_sMemo;
          }

          // Create Payment informations
          callaza_l_sMemo = "<PmtInf>";
          // PmtInfId is PM-<stem>-<group number>, for example PM-<stem>-1 for the first due-date
          // row.
          callaza_l_sPomTemp = "PM-" + callaza_l_sMessageIDmisc + "-" + callaza_l_iCount.ToString();
          callaza_l_sMemo = callaza_l_sMemo + "<PmtInfId>" + callaza_l_sPomTemp + "</PmtInfId>";
          // ZX blocks carry a proprietary local instrument and have no NbOfTxs, CtrlSum, SvcLvl or
          // block-level ChrgBr, unlike the SX blocks.
          callaza_l_sMemo += "<PmtMtd>TRF</PmtMtd>";
          callaza_l_sMemo += "<PmtTpInf>";
          callaza_l_sMemo += "<LclInstrm>";
          callaza_l_sMemo += "<Prtry>CITI574</Prtry>";
          callaza_l_sMemo += "</LclInstrm>";
          callaza_l_sMemo += "</PmtTpInf>";
          // The due date is reformatted with - separators for ReqdExctnDt.
          callaza_l_sPomTemp = CALLAZA_m_DateToSep(callaza_l_DueDate, "-");
          callaza_l_sMemo = callaza_l_sMemo + "<ReqdExctnDt>" + callaza_l_sPomTemp + "</ReqdExctnDt>";
          callaza_l_sMemo += "<Dbtr>";
          callaza_l_sMemo = callaza_l_sMemo + "<Nm>" + callaza_l_sName + "</Nm>";
          // PstlAdr is left out only when both address lines and callaza_l_sCompanyLand are all
          // empty. Inside it, each address line appears only if it is non-empty.
          if (callaza_l_sCompanyAddress + callaza_l_sCompanyAddress2 + callaza_l_sCompanyLand != "")
          {
            callaza_l_sMemo += "<PstlAdr>";
            callaza_l_sMemo = callaza_l_sMemo + "<Ctry>" + callaza_l_sCtry + "</Ctry>";

            if (callaza_l_sCompanyAddress != "")
              callaza_l_sMemo = callaza_l_sMemo + "<AdrLine>" + callaza_l_sCompanyAddress + "</AdrLine>";
            if (callaza_l_sCompanyAddress2 != "")
              callaza_l_sMemo = callaza_l_sMemo + "<AdrLine>" + callaza_l_sCompanyAddress2 + "</AdrLine>";

            callaza_l_sMemo += "</PstlAdr>";
          }
          callaza_l_sMemo += "</Dbtr>";


          callaza_l_sMemo += "<DbtrAcct>";
          callaza_l_sMemo += "<Id>";
          callaza_l_sMemo += "<Othr>";
          // Spaces are removed from the own IBAN before it is written into Othr/Id.
          callaza_l_sPomTemp = callaza_l_htMyBankInfo["iban"].ToString().Replace(" ", "");
          callaza_l_sMemo = callaza_l_sMemo + "<Id>" + callaza_l_sPomTemp + "</Id>";
          callaza_l_sMemo += "</Othr>";
          callaza_l_sMemo += "</Id>";
          callaza_l_sMemo += "</DbtrAcct>";

          callaza_l_sMemo += "<DbtrAgt>";
          callaza_l_sMemo += "<FinInstnId>";
          callaza_l_sPomTemp = callaza_l_htMyBankInfo["swift"].ToString();
          callaza_l_sMemo = callaza_l_sMemo + "<BIC>" + callaza_l_sPomTemp + "</BIC>";
          callaza_l_sMemo += "</FinInstnId>";
          callaza_l_sMemo += "</DbtrAgt>";

          // Transactions go after the debtor elements because the block header is only assembled
          // once the inner loop has finished.
          callaza_l_sMemo += callaza_l_PmtInfBodyPart;
          callaza_l_sMemo += "</PmtInf>";
          callaza_l_PmtInfBody += callaza_l_sMemo;
        }

        // The whole body is parsed in one step, so a bad character in any transaction fails the
        // whole file.
        callaza_l_docFrag_body.InnerXml = callaza_l_PmtInfBody;

        // Create XML File 
        callaza_l_sMemo = "<CstmrCdtTrfInitn>";
        // The header and body are read back as text and joined in schema order, GrpHdr first and
        // PmtInf after it, and then parsed under the root.
        callaza_l_sMemo += callaza_l_docFrag_head.InnerXml;
        callaza_l_sMemo += callaza_l_docFrag_body.InnerXml;
        callaza_l_sMemo += "</CstmrCdtTrfInitn>";
        callaza_l_tempFrag.InnerXml = callaza_l_sMemo;
        callaza_l_Root.InnerXml = callaza_l_tempFrag.InnerXml;

        // The file is opened only after all markup has parsed, so earlier failures leave no file
        // to delete.
        callaza_l_XmlTextWriter = new System.Xml.XmlTextWriter(callaza_a_sOutputFile, System.Text.Encoding.UTF8);
        callaza_l_XmlTextWriter.Formatting = System.Xml.Formatting.Indented;
        callaza_l_XmlDocument.WriteContentTo(callaza_l_XmlTextWriter);
        callaza_l_XmlTextWriter.Flush();
        callaza_l_XmlTextWriter.Close();

        // The read-only and archive attributes are set only after the writer has closed.
        System.IO.File.SetAttributes(callaza_a_sOutputFile, System.IO.FileAttributes.ReadOnly | System.IO.FileAttributes.Archive);
        callaza_l_bRet = true;
      }
      catch (Exception callaza_a_Exception)
      {
        // The writer is non-null only once the file was opened. Close and delete errors are
        // swallowed so that the flag cleanup and the message below still run.
        if (callaza_l_XmlTextWriter != null)
        {
          // The path is rebuilt from the reserved name, giving the same value that was assigned
          // earlier.
          try { callaza_l_XmlTextWriter.Close(); System.IO.File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt); }
          catch { }
        }

        // Delete all flags after failed creating File
        try
        {
          // This also runs for failures before any file was opened, such as a query that throws,
          // as long as the series is not empty.
          if (callaza_a_sSeries != "")
          {
            // This template replaces the plain callaza_parameter token, not the (Series) form used
            // by the queries.
            callaza_l_sSelect = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);
            CALLAZA_m_ExecSQLCommand(callaza_l_sSelect);
          }
        }
        catch { }

        // Shows the raw exception text; the method then returns false.
        CALLAZA_p_SboApplication.MessageBox(callaza_a_Exception.Message, 1, "", "", "");
      }
      finally
      {
        // Runs for the early returns above as well as for success and failure.
        CALLAZA_m_ReleaseDataTable(callaza_l_dtSepa_02);
        CALLAZA_m_ReleaseDataTable(callaza_l_dtSepa_01);
      }

      return callaza_l_bRet;
    }

    /// <summary>
    /// Writes the SX file for one series with the same return, output-path and failure rules as the
    /// ZX method. Currency is fixed to EUR, ChrgBr is set at block level from the first payment,
    /// and blocks carry their own NbOfTxs and CtrlSum. It adds the SEPA service level with optional
    /// INST, creditor postal addresses and IBAN elements.
    /// </summary>
    public bool CALLAZA_m_CreateFile_CitiBank_SX(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
    {
      bool callaza_l_bRet = false;
      callaza_a_sOutputFile = "";
      System.Xml.XmlTextWriter callaza_l_XmlTextWriter = null;
      string callaza_l_sSelect;
      DataTable callaza_l_dtSepa_01 = null;
      DataTable callaza_l_dtSepa_02 = null;
      string callaza_l_sInitId;
      decimal callaza_l_dCtrlSum;
      bool callaza_l_bCitiZlozenkaPriCitiAko4;
      bool callaza_l_bCitiZlozenkaPriCitiAko4Find = false;
      ArrayList callaza_l_alZlozenky = new ArrayList();
      Hashtable callaza_l_htMyBankInfo;
      Hashtable callaza_l_htBPInfo;
      Hashtable callaza_l_htBPBankInfo;

      string callaza_l_sE = "\"";

      //Max. pocet znakov pre osobu. Pouziva sa pocet 70 lebo zatial netusime o udaj BPBankAccounts.AcctName
      int callaza_l_iMaxLenAddress = 35;
      int callaza_l_iMaxLenName = 70;

      string callaza_l_sCompanyAddress;
      string callaza_l_sCompanyAddress2;
      string callaza_l_sCompanyLand;
      string callaza_l_sPomTemp;
      string callaza_l_sMemo;
      string callaza_l_sMessageIDmisc;
      string callaza_l_sCreateDate;
      // Set true before the loop, so only the first payment of the whole file, not of each block,
      // sets the charge code.
      bool callaza_l_bFirstPayment;
      string callaza_l_sCurrency;
      string callaza_l_sChargeCode;

      //Head
      XmlDocument callaza_l_XmlDocument;
      XmlElement callaza_l_Root;
      XmlDocumentFragment callaza_l_tempFrag;
      XmlDocumentFragment callaza_l_docFrag_head;
      XmlDocumentFragment callaza_l_docFrag_body;
      string callaza_l_PmtInfBody;
      string callaza_l_PmtInfBodyPart;
      string callaza_l_DueDate;
      decimal callaza_l_CNTRAmount;
      int callaza_l_iCount;
      DataRow[] callaza_l_arrPLPR01_set;

      try
      {
        callaza_l_iCount = 0;
        callaza_l_sPomTemp = "";

        callaza_l_sSelect = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter(Grouped)", (callaza_a_bGroupPayments ? "1" : "0"));
        callaza_l_dtSepa_02 = CALLAZA_m_GetDataTable(callaza_l_sSelect);

        callaza_l_sSelect = callaza_i_sSelectSepa_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
        callaza_l_dtSepa_01 = CALLAZA_m_GetDataTable(callaza_l_sSelect);
        callaza_l_sSelect = callaza_i_sSelectSepa_02.Replace("callaza_parameter(Series)", callaza_a_sSeries);
        callaza_l_dCtrlSum = CALLAZA_m_ParseDecimal(CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect));

        // Catch only Citi Bank errors, because grouping can deactivate this errors.
        if ((callaza_l_dtSepa_02 != null) && (callaza_l_dtSepa_02.Rows.Count == 1) && (callaza_l_dtSepa_02.Columns.Count == 1) && (callaza_l_dtSepa_02.Columns[0].ColumnName == "ERR"))
        {
          string callaza_l_sMsgID;
          callaza_l_sMsgID = callaza_l_dtSepa_02.Rows[0][0].ToString();
          callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", callaza_l_sMsgID);
          callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
          CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");

          return callaza_l_bRet;
        }

        if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
          return callaza_l_bRet;

        // Same rule as in ZX: the last callaza_a_iLength characters of the reserved name become
        // InitId.
        callaza_l_sInitId = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
        callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

        // Zlozenka lines need ungrouped payments and exactly four of the listed CALLAZA_BZPP
        // columns on JDT1.
        callaza_l_bCitiZlozenkaPriCitiAko4 = ((!callaza_a_bGroupPayments) && (m_ExistsUserColumns("JDT1", "'CALLAZA_BZPP1','CALLAZA_BZPP2','CALLAZA_BZPP3','CALLAZA_BZPP4'") == 4));
        callaza_l_bCitiZlozenkaPriCitiAko4Find = false;
        callaza_l_htMyBankInfo = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);


        // Create Admininfo
        CALLAZA_m_GetAdminInfo("CompanyName", ref callaza_l_sPomTemp);
        string callaza_l_sName = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(callaza_l_sPomTemp), "", false);
        callaza_l_sName = callaza_l_sName.PadRight(callaza_l_iMaxLenName, ' ').Substring(0, callaza_l_iMaxLenName).Trim(); //Len TRIM header

        CALLAZA_m_GetCompanyAddresses(out callaza_l_sCompanyAddress, out callaza_l_sCompanyAddress2, out callaza_l_sCompanyLand, true);
        callaza_l_sCompanyAddress = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(callaza_l_sCompanyAddress).PadRight(callaza_l_iMaxLenAddress, ' ').Substring(0, callaza_l_iMaxLenAddress).Trim(), "", false);
        callaza_l_sCompanyAddress2 = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(callaza_l_sCompanyAddress2).PadRight(callaza_l_iMaxLenAddress, ' ').Substring(0, callaza_l_iMaxLenAddress).Trim(), "", false);
        CALLAZA_m_GetAdminInfo("Country", ref callaza_l_sPomTemp);
        string callaza_l_sCtry = callaza_l_sPomTemp;

        callaza_l_bFirstPayment = true;
        // EUR is used for every InstdAmt and for the debtor account Ccy; DocCur is not read.
        callaza_l_sCurrency = "EUR";
        // SHAR is kept only if there are no payments at all. Otherwise the first payment's Charges
        // replaces it: with payments charged SLEV and then SHAR, every block gets SLEV.
        callaza_l_sChargeCode = "SHAR";
        callaza_l_sCreateDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        callaza_l_sMessageIDmisc = DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + callaza_l_sInitId;


        // Create Header
        callaza_l_XmlDocument = new System.Xml.XmlDocument();
        callaza_l_sMemo = "<?xml version='1.0' encoding='UTF-8'?>";
        // Here xmlns:xsi is the XML Schema instance namespace.
        callaza_l_sMemo += "<Document xmlns='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'>";
        callaza_l_sMemo += "</Document>";

        callaza_l_XmlDocument.LoadXml(callaza_l_sMemo);
        callaza_l_Root = callaza_l_XmlDocument.DocumentElement;
        callaza_l_tempFrag = callaza_l_XmlDocument.CreateDocumentFragment();
        callaza_l_docFrag_head = callaza_l_XmlDocument.CreateDocumentFragment();

        callaza_l_sMemo = "<GrpHdr>";

        callaza_l_sPomTemp = "MS-" + callaza_l_sMessageIDmisc;
        callaza_l_sMemo = callaza_l_sMemo + "<MsgId>" + callaza_l_sPomTemp + "-" + _sAddonVersionNum + "N</MsgId>";
        callaza_l_sMemo = callaza_l_sMemo + "<CreDtTm>" + callaza_l_sCreateDate + "</CreDtTm>";
        // The header counts every payment row, and each block below also states its own count.
        callaza_l_sMemo = callaza_l_sMemo + "<NbOfTxs>" + callaza_l_dtSepa_02.Rows.Count.ToString() + "</NbOfTxs>";
        callaza_l_sMemo = callaza_l_sMemo + "<CtrlSum>" + CALLAZA_m_TransformNumberToString(callaza_l_dCtrlSum, 2) + "</CtrlSum>";
        callaza_l_sMemo += "<InitgPty>";
        callaza_l_sMemo = callaza_l_sMemo + "<Nm>" + callaza_l_sName + "</Nm>";
        callaza_l_sMemo += "</InitgPty>";

        callaza_l_sMemo += "</GrpHdr>";
        callaza_l_docFrag_head.InnerXml = callaza_l_sMemo;

        callaza_l_docFrag_body = callaza_l_XmlDocument.CreateDocumentFragment();
        callaza_l_PmtInfBody = "";

        //for each date create record
        foreach (DataRow callaza_l_drSepa01 in callaza_l_dtSepa_01.Rows)
        {
          // Incremented before use, so the first block and the IDs of its transactions carry group
          // number 1.
          callaza_l_iCount++;
          callaza_l_PmtInfBodyPart = "";
          callaza_l_DueDate = callaza_l_drSepa01["DueDate"].ToString();
          // The block CtrlSum comes from the group row's Amount column as queried, not from adding
          // up the transactions written.
          callaza_l_CNTRAmount = CALLAZA_m_ParseDecimal(callaza_l_drSepa01["Amount"].ToString());
          int callaza_l_iPlPr01ID = 0;

          //for each record only by duedate
          callaza_l_arrPLPR01_set = callaza_l_dtSepa_02.Select("DueDate='" + callaza_l_DueDate + "'");

          foreach (DataRow callaza_l_drPLPR01 in callaza_l_arrPLPR01_set)
          {
            callaza_l_iPlPr01ID++;
            callaza_l_htBPInfo = CALLAZA_m_GetBPInfo(callaza_l_drPLPR01["CardCode"].ToString());
            callaza_l_htBPBankInfo = CALLAZA_m_GetBPBankInfo(callaza_l_drPLPR01);
            // Vzdy musi byt urcene BPBankInfo pre cislo uctu, ale ak je v BPInfo "Veriable" hodnota BNBU='Y'
            // v vtedy sa meno osoby berie namiesto z Business Partners na zalozke Addreses z BPBankACcounts

            callaza_l_sMemo = "<CdtTrfTxInf>";
            callaza_l_sMemo += "<PmtId>";
            // For example, the first payment of the second due date gets IN-<stem>-2-1.
            callaza_l_sPomTemp = "IN-" + callaza_l_sMessageIDmisc + "-" + callaza_l_iCount.ToString() + "-" + callaza_l_iPlPr01ID.ToString();
            callaza_l_sMemo = callaza_l_sMemo + "<InstrId>" + callaza_l_sPomTemp + "</InstrId>";

            callaza_l_sPomTemp = "";
            // Same EndToEndId layout as in ZX: VS from Avizo or VarSym with 10 characters, SS with
            // 10 characters, KS with 4 characters.
            if (callaza_l_drPLPR01["Avizo"].ToString() != "")
            {
              //VS
              callaza_l_sPomTemp = callaza_l_sPomTemp + "/VS" + (callaza_l_drPLPR01["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10));
            }
            else
            {
              //VS
              callaza_l_sPomTemp = callaza_l_sPomTemp + "/VS" + (callaza_l_drPLPR01["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10));
            }

            if (callaza_l_drPLPR01["SpecSym"].ToString().Trim() != "")
            {
              //SS
              callaza_l_sPomTemp = callaza_l_sPomTemp + "/SS" + (callaza_l_drPLPR01["SpecSym"].ToString().PadLeft(10, '0').Substring(0, 10));
            }
            else
            {
              callaza_l_sPomTemp += "/SS";
            }

            if (callaza_l_drPLPR01["ConsSym"].ToString().Trim() != "")
            {
              //KS
              callaza_l_sPomTemp = callaza_l_sPomTemp + "/KS" + (callaza_l_drPLPR01["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4));
            }
            else
            {
              callaza_l_sPomTemp += "/KS";
            }

            callaza_l_sMemo = callaza_l_sMemo + "<EndToEndId>" + callaza_l_sPomTemp + "</EndToEndId>";
            callaza_l_sMemo += "</PmtId>";


            callaza_l_sMemo += "<Amt>";
            // Only the first payment in the file sets the charge code; the Charges values of later
            // payments are ignored.
            if (callaza_l_bFirstPayment)
            {
              callaza_l_sChargeCode = callaza_l_drPLPR01["Charges"].ToString();
              callaza_l_bFirstPayment = false;
            }
            callaza_l_sMemo = callaza_l_sMemo + "<InstdAmt Ccy=" + callaza_l_sE + callaza_l_sCurrency + callaza_l_sE + ">";
            callaza_l_sPomTemp = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(callaza_l_drPLPR01["Amount"].ToString()), 2);
            callaza_l_sMemo = callaza_l_sMemo + callaza_l_sPomTemp + "</InstdAmt>";
            callaza_l_sMemo += "</Amt>";


            callaza_l_sMemo += "<CdtrAgt>";
            callaza_l_sMemo += "<FinInstnId>";
            callaza_l_sPomTemp = callaza_l_htBPBankInfo["swift"].ToString();
            callaza_l_sMemo = callaza_l_sMemo + "<BIC>" + callaza_l_sPomTemp + "</BIC>";
            callaza_l_sMemo += "</FinInstnId>";
            callaza_l_sMemo += "</CdtrAgt>";

            callaza_l_sMemo += "<Cdtr>";
            // A y or Y in BNBU takes acctname from the bank data, otherwise CardName is used;
            // either is cut to 70 characters before cleaning.
            if (callaza_l_htBPInfo["BNBU"].ToString().ToUpper() == "Y")
            {
              callaza_l_sPomTemp = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(callaza_l_htBPBankInfo["acctname"].ToString().PadRight(callaza_l_iMaxLenName, ' ').Substring(0, callaza_l_iMaxLenName).Trim()), "", false);
            }
            else
            {
              callaza_l_sPomTemp = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(callaza_l_drPLPR01["CardName"].ToString().PadRight(callaza_l_iMaxLenName, ' ').Substring(0, callaza_l_iMaxLenName).Trim()), "", false);
            }
            callaza_l_sMemo = callaza_l_sMemo + "<Nm>" + callaza_l_sPomTemp + "</Nm>";

            // The creditor PstlAdr is always written, with Ctry from countrycode even when that is
            // empty. Street and city each become an AdrLine only if non-empty, and neither is
            // cleaned or cut.
            callaza_l_sMemo += "<PstlAdr>";
            callaza_l_sPomTemp = callaza_l_htBPInfo["countrycode"].ToString();
            callaza_l_sMemo = callaza_l_sMemo + "<Ctry>" + callaza_l_sPomTemp + "</Ctry>";
            callaza_l_sPomTemp = callaza_l_htBPInfo["street"].ToString();
            if (callaza_l_sPomTemp != "")
              callaza_l_sMemo = callaza_l_sMemo + "<AdrLine>" + callaza_l_sPomTemp + "</AdrLine>";
            callaza_l_sPomTemp = callaza_l_htBPInfo["city"].ToString();
            if (callaza_l_sPomTemp != "")
              callaza_l_sMemo = callaza_l_sMemo + "<AdrLine>" + callaza_l_sPomTemp + "</AdrLine>";
            callaza_l_sMemo += "</PstlAdr>";
            callaza_l_sMemo += "</Cdtr>";

            callaza_l_sMemo += "<CdtrAcct>";
            callaza_l_sMemo += "<Id>";
            // Spaces are removed from the creditor IBAN, which uses the IBAN element instead of
            // Othr/Id.
            callaza_l_sPomTemp = callaza_l_drPLPR01["IBAN"].ToString().Replace(" ", "");
            callaza_l_sMemo = callaza_l_sMemo + "<IBAN>" + callaza_l_sPomTemp + "</IBAN>";
            callaza_l_sMemo += "</Id>";
            callaza_l_sMemo += "</CdtrAcct>";

            callaza_l_bCitiZlozenkaPriCitiAko4Find = false;
            if (callaza_l_bCitiZlozenkaPriCitiAko4)
            {
              // Entries 1 to 3 decide whether the Zlozenka lines replace the Pozn and /EMCV/
              // /EMCS/ lines.
              callaza_l_alZlozenky = m_GetZlozenka(callaza_l_drPLPR01);
              for (int callaza_l_iPolozka = 1; callaza_l_iPolozka < 4; callaza_l_iPolozka++)
              {
                if (callaza_l_alZlozenky[callaza_l_iPolozka].ToString() != "")
                {
                  callaza_l_bCitiZlozenkaPriCitiAko4Find = true;
                  break;
                }
              }
            }

            if (callaza_l_bCitiZlozenkaPriCitiAko4Find)
            {
              callaza_l_sMemo += "<RmtInf>";
              for (int callaza_l_iPolozka = 0; callaza_l_iPolozka < 4; callaza_l_iPolozka++)
              {
                if (callaza_l_alZlozenky[callaza_l_iPolozka].ToString() != "")
                {
                  callaza_l_sPomTemp = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(callaza_l_alZlozenky[callaza_l_iPolozka].ToString()), "", false);
                  callaza_l_sMemo = callaza_l_sMemo + "<Ustrd>" + callaza_l_sPomTemp + "</Ustrd>";
                }
              }
              callaza_l_sMemo += "</RmtInf>";
            }
            else
            {
              callaza_l_sMemo += "<RmtInf>";
              // Fallback remittance: Pozn if non-empty after cleaning, then the /EMCV/ and /EMCS/
              // lines.
              callaza_l_sPomTemp = base.CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(callaza_l_drPLPR01["Pozn"].ToString()), "", false);
              if (callaza_l_sPomTemp != "")
                callaza_l_sMemo = callaza_l_sMemo + "<Ustrd>" + callaza_l_sPomTemp + "</Ustrd>";

              if (callaza_l_drPLPR01["Avizo"].ToString() != "")
              {
                //VS
                callaza_l_sPomTemp = "/EMCV/" + (callaza_l_drPLPR01["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10));
              }
              else
              {
                //VS
                callaza_l_sPomTemp = "/EMCV/" + (callaza_l_drPLPR01["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10));
              }
              callaza_l_sMemo = callaza_l_sMemo + "<Ustrd>" + callaza_l_sPomTemp + "</Ustrd>";

              if (callaza_l_drPLPR01["SpecSym"].ToString().Trim() != "")
              {
                //SS
                callaza_l_sPomTemp = "/EMCS/" + (callaza_l_drPLPR01["SpecSym"].ToString().PadLeft(10, '0').Substring(0, 10));
              }
              else
              {
                callaza_l_sPomTemp = "/EMCS/";
              }
              callaza_l_sMemo = callaza_l_sMemo + "<Ustrd>" + callaza_l_sPomTemp + "</Ustrd>";
              callaza_l_sMemo += "</RmtInf>";
            }

            callaza_l_sMemo += "</CdtTrfTxInf>";
            callaza_l_PmtInfBodyPart += callaza_l_sMemo;
          }

          // Create Payment informations
          callaza_l_sMemo = "<PmtInf>";
          // PmtInfId is PM-<stem>-<group number>.
          callaza_l_sPomTemp = "PM-" + callaza_l_sMessageIDmisc + "-" + callaza_l_iCount.ToString();
          callaza_l_sMemo = callaza_l_sMemo + "<PmtInfId>" + callaza_l_sPomTemp + "</PmtInfId>";
          callaza_l_sMemo += "<PmtMtd>TRF</PmtMtd>";
          // The count of rows matched for this due date, so it can be 0.
          callaza_l_sMemo = callaza_l_sMemo + "<NbOfTxs>" + callaza_l_arrPLPR01_set.Length.ToString() + "</NbOfTxs>";
          callaza_l_sMemo = callaza_l_sMemo + "<CtrlSum>" + CALLAZA_m_TransformNumberToString(callaza_l_CNTRAmount, 2) + "</CtrlSum>";

          callaza_l_sMemo += "<PmtTpInf>";
          callaza_l_sMemo += "<SvcLvl>";
          callaza_l_sMemo += "<Cd>SEPA</Cd>";
          callaza_l_sMemo += "</SvcLvl>";

          // Only the exact text 1 in InstP adds the INST local instrument; any other value leaves
          // just SvcLvl SEPA.
          if (callaza_l_drSepa01["InstP"].ToString() == "1")
          {
            callaza_l_sMemo += "<LclInstrm>";
            callaza_l_sMemo += "<Cd>INST</Cd>";
            callaza_l_sMemo += "</LclInstrm>";
          }

          callaza_l_sMemo += "</PmtTpInf>";

          callaza_l_sPomTemp = CALLAZA_m_DateToSep(callaza_l_DueDate, "-");
          callaza_l_sMemo = callaza_l_sMemo + "<ReqdExctnDt>" + callaza_l_sPomTemp + "</ReqdExctnDt>";

          callaza_l_sMemo += "<Dbtr>";
          callaza_l_sMemo = callaza_l_sMemo + "<Nm>" + callaza_l_sName + "</Nm>";
          // PstlAdr is left out only when both address lines and the land value are empty; Ctry
          // always comes from the company Country setting.
          if (callaza_l_sCompanyAddress + callaza_l_sCompanyAddress2 + callaza_l_sCompanyLand != "")
          {

            callaza_l_sMemo += "<PstlAdr>";
            callaza_l_sMemo = callaza_l_sMemo + "<Ctry>" + callaza_l_sCtry + "</Ctry>";

            if (callaza_l_sCompanyAddress != "")
              callaza_l_sMemo = callaza_l_sMemo + "<AdrLine>" + callaza_l_sCompanyAddress + "</AdrLine>";
            if (callaza_l_sCompanyAddress2 != "")
              callaza_l_sMemo = callaza_l_sMemo + "<AdrLine>" + callaza_l_sCompanyAddress2 + "</AdrLine>";

            callaza_l_sMemo += "</PstlAdr>";

          }
          callaza_l_sMemo += "</Dbtr>";


          callaza_l_sMemo += "<DbtrAcct>";
          callaza_l_sMemo += "<Id>";
          // Spaces are removed from the own IBAN, and the account also states Ccy EUR.
          callaza_l_sPomTemp = callaza_l_htMyBankInfo["iban"].ToString().Replace(" ", "");
          callaza_l_sMemo = callaza_l_sMemo + "<IBAN>" + callaza_l_sPomTemp + "</IBAN>";
          callaza_l_sMemo += "</Id>";
          callaza_l_sMemo = callaza_l_sMemo + "<Ccy>" + callaza_l_sCurrency + "</Ccy>";
          callaza_l_sMemo += "</DbtrAcct>";


          callaza_l_sMemo += "<DbtrAgt>";
          callaza_l_sMemo += "<FinInstnId>";
          callaza_l_sPomTemp = callaza_l_htMyBankInfo["swift"].ToString();
          callaza_l_sMemo = callaza_l_sMemo + "<BIC>" + callaza_l_sPomTemp + "</BIC>";
          callaza_l_sMemo += "</FinInstnId>";
          callaza_l_sMemo += "</DbtrAgt>";

          // ChrgBr sits at block level after DbtrAgt and is the same value for every block in the
          // file.
          callaza_l_sMemo = callaza_l_sMemo + "<ChrgBr>" + callaza_l_sChargeCode + "</ChrgBr>";
          callaza_l_sMemo += callaza_l_PmtInfBodyPart;
          callaza_l_sMemo += "</PmtInf>";
          callaza_l_PmtInfBody += callaza_l_sMemo;
        }

        // The body is parsed in one step; any malformed transaction fails the whole file.
        callaza_l_docFrag_body.InnerXml = callaza_l_PmtInfBody;

        // Create XML File 
        callaza_l_sMemo = "<CstmrCdtTrfInitn>";
        callaza_l_sMemo += callaza_l_docFrag_head.InnerXml;
        callaza_l_sMemo += callaza_l_docFrag_body.InnerXml;
        callaza_l_sMemo += "</CstmrCdtTrfInitn>";
        callaza_l_tempFrag.InnerXml = callaza_l_sMemo;
        callaza_l_Root.InnerXml = callaza_l_tempFrag.InnerXml;

        // The file is opened only after all markup has parsed; it is marked read-only only after
        // it has closed.
        callaza_l_XmlTextWriter = new System.Xml.XmlTextWriter(callaza_a_sOutputFile, System.Text.Encoding.UTF8);
        callaza_l_XmlTextWriter.Formatting = System.Xml.Formatting.Indented;
        callaza_l_XmlDocument.WriteContentTo(callaza_l_XmlTextWriter);
        callaza_l_XmlTextWriter.Flush();
        callaza_l_XmlTextWriter.Close();

        System.IO.File.SetAttributes(callaza_a_sOutputFile, System.IO.FileAttributes.ReadOnly | System.IO.FileAttributes.Archive);
        callaza_l_bRet = true;
      }
      catch (Exception callaza_a_Exception)
      {
        // Closes and deletes the partial file when it was opened. Cleanup errors are swallowed so
        // the flag removal and the message still run.
        if (callaza_l_XmlTextWriter != null)
        {
          try { callaza_l_XmlTextWriter.Close(); System.IO.File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt); }
          catch { }
        }

        // Delete all flags after failed creating File
        try
        {
          // Flags for a non-empty series are removed even when the failure came before any file
          // was opened.
          if (callaza_a_sSeries != "")
          {
            callaza_l_sSelect = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);
            CALLAZA_m_ExecSQLCommand(callaza_l_sSelect);
          }
        }
        catch { }

        CALLAZA_p_SboApplication.MessageBox(callaza_a_Exception.Message, 1, "", "", "");
      }
      finally
      {
        // Released on success, on failure and on the early returns alike.
        CALLAZA_m_ReleaseDataTable(callaza_l_dtSepa_02);
        CALLAZA_m_ReleaseDataTable(callaza_l_dtSepa_01);
      }

      return callaza_l_bRet;
    }
  }
}
