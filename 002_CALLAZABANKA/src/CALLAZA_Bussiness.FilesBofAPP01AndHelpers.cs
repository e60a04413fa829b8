/*
 * Builds bank payment files for one payment series, and holds the string, date and file-name
 * helpers they use. Both file writers read the payments through callaza_i_sSelectPLPR_01 and stop
 * with a message when it returns its single ERR column. They then take a free name from the
 * database counter through CALLAZA_m_GetNextFileNameDB. One writes an ISO 20022 pain.001.001.03
 * XML with one PmtInf per due date; the other writes a ;-separated text line per payment. On an
 * exception, each deletes a file its writer had opened, runs callaza_i_sSelectDeleteBABO1 for the
 * series and shows the error. A finished file gets the read-only and archive attributes.
 * CALLAZA_m_ReSetCFL_Item separately binds a choose-from-list condition to a form item.
 */
namespace CALLAZA.BANKA
{
	// Type: CALLAZA.BANKA.CALLAZA_Bussiness
	using CALLAZA.Base.StoredProcs;
	using SAPbouiCOM;
	using System;
	using System.Collections;
	using System.Data;
	using System.IO;
	using System.Text;
	using System.Xml;
	using DataTable = System.Data.DataTable;

	public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
	{
		/// <summary>
		/// Returns true only when the XML file was written. It returns false after an ERR result,
		/// when no file name could be allocated, or after an exception already shown in a message
		/// box. callaza_a_sOutputFile holds the path from the moment a name is allocated.
		/// </summary>
		public bool CALLAZA_m_CreateFile_BofA_01(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
		{
			bool bResult = false;
			callaza_a_sOutputFile = "";
			XmlTextWriter xmlWriter = null;
			string sSql = null;
			DataTable dtDueDates = null;
			DataTable dtPayments = null;
			int iGroupIndex = 0;
			string sFileNumber = null;
			string sValue;
			decimal dTotalAmount;
			Hashtable htMyBank = null;
			Hashtable htBPBank = null;
			Hashtable htBP = null;
			string sQuote = null;
			int iAddrLen;
			int iNameLen;
			string sCompanyName = null;
			string sAddress1 = null;
			string sAddress2 = null;
			string sAddress3 = null;
			string sCountry = null;
			Hashtable htCompanyAddr = null;
			string sCompanyCity = null;
			string sXml = null;
			string sCreationTime = null;
			string sMessageStamp = null;
			XmlDocument xmlDoc = null;
			XmlElement xmlRoot = null;
			XmlDocumentFragment fragDocument = null;
			XmlDocumentFragment fragHeader = null;
			XmlDocumentFragment fragPayments = null;
			string sPaymentsXml = null;
			string sTransactionsXml = null;
			string sDueDate = null;
			int iTxIndex = 0;
			string sErrCode = null;
			try
			{
				sValue = "";
				// Single quotes in the series are doubled before it goes into the SQL text, so A'1
				// becomes A''1.
				sSql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", this.CALLAZA_m_OcistiRetazecPreSQL(callaza_a_sSeries));
				sSql = sSql.Replace("callaza_parameter(Grouped)", callaza_a_bGroupPayments ? "1" : "0");
				dtPayments = base.CALLAZA_m_GetDataTable(sSql);
				sSql = callaza_i_sSelectSepa_01.Replace("callaza_parameter(Series)", this.CALLAZA_m_OcistiRetazecPreSQL(callaza_a_sSeries));
				// dtDueDates drives the PmtInf groups. The total from callaza_i_sSelectSepa_02
				// becomes CtrlSum rather than a sum of the rows read here.
				dtDueDates = base.CALLAZA_m_GetDataTable(sSql);
				sSql = callaza_i_sSelectSepa_02.Replace("callaza_parameter(Series)", this.CALLAZA_m_OcistiRetazecPreSQL(callaza_a_sSeries));
				dTotalAmount = base.CALLAZA_m_ParseDecimal(base.CALLAZA_m_GetFirstValueFromRecord(sSql));
				// The statement reports a business error as a one-row, one-column table named ERR,
				// whose value is the message key.
				if (dtPayments != null && dtPayments.Rows.Count == 1 && dtPayments.Columns.Count == 1 && dtPayments.Columns[0].ColumnName == "ERR")
				{
					sErrCode = dtPayments.Rows[0][0].ToString();
					callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", sErrCode);
					// %par1% in the message text becomes a line break.
					callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
					base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
					return bResult;
				}
				// The allocated name replaces callaza_a_sFileName for the rest of the method.
				if (!this.CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
				{
					return bResult;
				}
				// The last callaza_a_iLength characters are the counter part: name PAY000123 with
				// length 6 gives 000123, which goes into every id stamp.
				sFileNumber = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
				callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
				htMyBank = this.CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);
				sQuote = "\"";
				// Address lines and city are limited to 35 characters, names to 70.
				iAddrLen = 35;
				iNameLen = 70;
				CALLAZA_m_GetAdminInfo("CompanyName", ref sValue);
				// XML markup characters become spaces, then the text is recoded, then padded, cut
				// to 70 and trimmed. Padding first keeps Substring from throwing on short names.
				sCompanyName = base.CALLAZA_m_PrekodujRetazec(this.CALLAZA_m_OcistiRetazecPreXML(sValue), "", false);
				sCompanyName = sCompanyName.PadRight(iNameLen, ' ').Substring(0, iNameLen).Trim();
				// Only the first two address lines go into the XML. sAddress3 takes part only in
				// the emptiness test of the initiating party address.
				this.CALLAZA_m_GetCompanyAddresses(out sAddress1, out sAddress2, out sAddress3, true);
				sAddress1 = base.CALLAZA_m_PrekodujRetazec(this.CALLAZA_m_OcistiRetazecPreXML(sAddress1).PadRight(iAddrLen, ' ').Substring(0, iAddrLen).Trim(), "", false);
				sAddress2 = base.CALLAZA_m_PrekodujRetazec(this.CALLAZA_m_OcistiRetazecPreXML(sAddress2).PadRight(iAddrLen, ' ').Substring(0, iAddrLen).Trim(), "", false);
				CALLAZA_m_GetAdminInfo("Country", ref sValue);
				sCountry = sValue;
				htCompanyAddr = CALLAZA_m_CompanyAddresseADM1();
				sCompanyCity = base.CALLAZA_m_PrekodujRetazec(this.CALLAZA_m_OcistiRetazecPreXML(htCompanyAddr["city"].ToString()).PadRight(iAddrLen, ' ').Substring(0, iAddrLen).Trim(), "", false);
				sCreationTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
				// Built as yyyyMMdd-HHmmss plus the file counter. It prefixes MsgId, PmtInfId and
				// InstrId, so every id in the file carries the counter. It comes from a separate
				// DateTime.Now call from CreDtTm.
				sMessageStamp = DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + sFileNumber;
				xmlDoc = new XmlDocument();
				// The document starts as an empty Document root in the pain.001.001.03 namespace.
				// Its content is set in one step at the end.
				sXml = "<?xml version='1.0' encoding='UTF-8'?>";
				sXml += "<Document xmlns='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:schemaLocation='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03 pain.001.001.03.xsd'>";
				sXml += "</Document>";
				xmlDoc.LoadXml(sXml);
				xmlRoot = xmlDoc.DocumentElement;
				fragDocument = xmlDoc.CreateDocumentFragment();
				fragHeader = xmlDoc.CreateDocumentFragment();
				sXml = "<GrpHdr>";
				sValue = "MS-" + sMessageStamp;
				sXml = sXml + "<MsgId>" + sValue + "-" + this._sAddonVersionNum + "N</MsgId>";
				sXml = sXml + "<CreDtTm>" + sCreationTime + "</CreDtTm>";
				// NbOfTxs counts all rows of dtPayments. It matches the transactions written only
				// when every row's DueDate appears in dtDueDates.
				int iTxCount = dtPayments.Rows.Count;
				sValue = iTxCount.ToString();
				sXml = sXml + "<NbOfTxs>" + sValue + "</NbOfTxs>";
				sValue = base.CALLAZA_m_TransformNumberToString(dTotalAmount, 2);
				sXml = sXml + "<CtrlSum>" + sValue + "</CtrlSum>";
				sXml += "<InitgPty>";
				sXml = sXml + "<Nm>" + sCompanyName + "</Nm>";
				// PstlAdr is written only when some address line is non-empty. Ctry is the company
				// country from the admin data.
				if (sAddress1 + sAddress2 + sAddress3 != "")
				{
					sXml += "<PstlAdr>";
					sXml = sXml + "<Ctry>" + sCountry + "</Ctry>";
					if (sAddress1 != "")
					{
						sXml = sXml + "<AdrLine>" + sAddress1 + "</AdrLine>";
					}
					if (sAddress2 != "")
					{
						sXml = sXml + "<AdrLine>" + sAddress2 + "</AdrLine>";
					}
					sXml += "</PstlAdr>";
				}
				sXml += "<Id>";
				sXml += "<OrgId>";
				sXml += "<Othr>";
				// The initiating party id is a fixed text.
				sValue = "ZEBRAEFDXML";
				sXml = sXml + "<Id>" + sValue + "</Id>";
				sXml += "</Othr>";
				sXml += "</OrgId>";
				sXml += "</Id>";
				sXml += "</InitgPty>";
				sXml += "</GrpHdr>";
				// Assigning InnerXml parses the header text, so malformed content throws here and
				// lands in the catch.
				fragHeader.InnerXml = sXml;
				fragPayments = xmlDoc.CreateDocumentFragment();
				sPaymentsXml = "";
				// One PmtInf per due-date row, numbered from 1 by iGroupIndex.
				foreach (DataRow drDueDate in dtDueDates.Rows)
				{
					iGroupIndex++;
					sTransactionsXml = "";
					sDueDate = drDueDate["DueDate"].ToString();
					iTxIndex = 0;
					// Payments are matched to the group by the DueDate text exactly as the
					// due-date query returned it.
					foreach (DataRow drPayment in dtPayments.Select("DueDate='" + sDueDate + "'"))
					{
						iTxIndex++;
						htBP = this.CALLAZA_m_GetBPInfo(drPayment["CardCode"].ToString());
						htBPBank = this.CALLAZA_m_GetBPBankInfo(drPayment);
						sXml = "<CdtTrfTxInf>";
						sXml += "<PmtId>";
						// Third payment of the second due date: IN-<stamp>-2-3, unique within the
						// file.
						sValue = "IN-" + sMessageStamp + "-" + iGroupIndex.ToString() + "-" + iTxIndex.ToString();
						sXml = sXml + "<InstrId>" + sValue + "</InstrId>";
						sValue = "";
						// Avizo, else VarSym, is zero-padded and cut to 10 characters: 12345 gives
						// /VS0000012345, and a longer value keeps its first 10 characters.
						if (drPayment["Avizo"].ToString() != "")
						{
							sValue = sValue + "/VS" + drPayment["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10);
						}
						else
						{
							sValue = sValue + "/VS" + drPayment["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
						}
						// ConsSym is padded and cut to 4, so 308 gives /KS0308. An empty one
						// leaves just /KS.
						if (drPayment["ConsSym"].ToString().Trim() != "")
						{
							sValue = sValue + "/KS" + drPayment["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
						}
						else
						{
							sValue += "/KS";
						}
						sXml = sXml + "<EndToEndId>" + sValue + "</EndToEndId>";
						sXml += "</PmtId>";
						sXml += "<Amt>";
						sValue = drPayment["DocCur"].ToString();
						sXml = sXml + "<InstdAmt Ccy=" + sQuote + sValue + sQuote + ">";
						sValue = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(drPayment["Amount"].ToString()), 2);
						sXml = sXml + sValue + "</InstdAmt>";
						sXml += "</Amt>";
						sValue = drPayment["Charges"].ToString();
						sXml = sXml + "<ChrgBr>" + sValue + "</ChrgBr>";
						sXml += "<CdtrAgt>";
						sXml += "<FinInstnId>";
						sValue = htBPBank["swift"].ToString();
						// A USD payment to a US bank puts the swift field as a clearing-system
						// member id, with the bank name and country. Every other payment puts it
						// into BIC.
						if (drPayment["DocCur"].ToString() == "USD" && htBPBank["countrycode"].ToString() == "US")
						{
							sXml += "<ClrSysMmbId>";
							sXml = sXml + "<MmbId>" + sValue + "</MmbId>";
							sXml += "</ClrSysMmbId>";
							sValue = this.CALLAZA_m_OcistiRetazecPreXML(htBPBank["name"].ToString());
							sXml = sXml + "<Nm>" + sValue + "</Nm>";
							sXml += "<PstlAdr>";
							sValue = htBPBank["countrycode"].ToString();
							sXml = sXml + "<Ctry>" + sValue + "</Ctry>";
							sXml += "</PstlAdr>";
						}
						else
						{
							sXml = sXml + "<BIC>" + sValue + "</BIC>";
						}
						sXml += "</FinInstnId>";
						sXml += "</CdtrAgt>";
						sXml += "<Cdtr>";
						// With BNBU Y, the account holder name from the bank details becomes the
						// creditor name; otherwise the card name is used. Both pass through the
						// cleaner that can escape characters the settings allow.
						if (htBP["BNBU"].ToString().ToUpper() == "Y")
						{
							sValue = base.CALLAZA_m_PrekodujRetazec(this.CALLAZA_m_OcistiRetazecPreXML2(htBPBank["acctname"].ToString().PadRight(iNameLen, ' ').Substring(0, iNameLen).Trim()), "", false);
						}
						else
						{
							sValue = base.CALLAZA_m_PrekodujRetazec(this.CALLAZA_m_OcistiRetazecPreXML2(drPayment["CardName"].ToString().PadRight(iNameLen, ' ').Substring(0, iNameLen).Trim()), "", false);
						}
						sXml = sXml + "<Nm>" + sValue + "</Nm>";
						sXml += "<PstlAdr>";
						sValue = htBP["zipcode"].ToString();
						sXml = sXml + "<PstCd>" + sValue + "</PstCd>";
						sValue = base.CALLAZA_m_PrekodujRetazec(this.CALLAZA_m_OcistiRetazecPreXML(htBP["city"].ToString()).PadRight(iAddrLen, ' ').Substring(0, iAddrLen).Trim(), "", false);
						sXml = sXml + "<TwnNm>" + sValue + "</TwnNm>";
						sValue = htBP["countrycode"].ToString();
						sXml = sXml + "<Ctry>" + sValue + "</Ctry>";
						sValue = base.CALLAZA_m_PrekodujRetazec(this.CALLAZA_m_OcistiRetazecPreXML(htBP["street"].ToString()).PadRight(iAddrLen, ' ').Substring(0, iAddrLen).Trim(), "", false);
						sXml = sXml + "<AdrLine>" + sValue + "</AdrLine>";
						sXml += "</PstlAdr>";
						sXml += "</Cdtr>";
						sXml += "<CdtrAcct>";
						sXml += "<Id>";
						sValue = drPayment["IBAN"].ToString().Replace(" ", "");
						// Treated as an IBAN when it has at least 15 characters and two leading
						// letters, such as a 24-character value starting SK31. Anything else goes
						// into Othr/Id.
						if (sValue.Length >= 15 && char.IsLetter(sValue, 0) && char.IsLetter(sValue, 1))
						{
							sXml = sXml + "<IBAN>" + sValue + "</IBAN>";
						}
						else
						{
							sXml += "<Othr>";
							sXml = sXml + "<Id>" + sValue + "</Id>";
							sXml += "</Othr>";
						}
						sXml += "</Id>";
						sXml += "</CdtrAcct>";
						// Remittance information is written only when Pozn is still non-empty
						// after cleaning.
						sValue = base.CALLAZA_m_PrekodujRetazec(this.CALLAZA_m_OcistiRetazecPreXML(drPayment["Pozn"].ToString()), "", false);
						if (sValue != "")
						{
							sXml += "<RmtInf>";
							sXml = sXml + "<Ustrd>" + sValue + "</Ustrd>";
							sXml += "</RmtInf>";
						}
						sXml += "</CdtTrfTxInf>";
						sTransactionsXml += sXml;
					}
					sXml = "<PmtInf>";
					sValue = "PM-" + sMessageStamp + "-" + iGroupIndex.ToString();
					sXml = sXml + "<PmtInfId>" + sValue + "</PmtInfId>";
					// Each group is a transfer without batch booking, with service level URGP.
					sXml += "<PmtMtd>TRF</PmtMtd>";
					sXml += "<BtchBookg>false</BtchBookg>";
					sXml += "<PmtTpInf>";
					sXml += "<SvcLvl>";
					sXml += "<Cd>URGP</Cd>";
					sXml += "</SvcLvl>";
					sXml += "</PmtTpInf>";
					// The YYYYMMDD due date becomes YYYY-MM-DD.
					sValue = this.CALLAZA_m_DateToSep(sDueDate, "-");
					sXml = sXml + "<ReqdExctnDt>" + sValue + "</ReqdExctnDt>";
					sXml += "<Dbtr>";
					sXml = sXml + "<Nm>" + sCompanyName + "</Nm>";
					// The debtor postal address depends on sAddress1 only, and takes the zip code
					// and city from the ADM1 address.
					if (sAddress1 != "")
					{
						sXml += "<PstlAdr>";
						sXml = sXml + "<PstCd>" + htCompanyAddr["zipcode"].ToString() + "</PstCd>";
						sXml = sXml + "<TwnNm>" + sCompanyCity + "</TwnNm>";
						sXml = sXml + "<Ctry>" + sCountry + "</Ctry>";
						sXml = sXml + "<AdrLine>" + sAddress1 + "</AdrLine>";
						sXml += "</PstlAdr>";
					}
					sXml += "</Dbtr>";
					sXml += "<DbtrAcct>";
					sXml += "<Id>";
					// Spaces are removed from the debtor IBAN and the account currency.
					sValue = htMyBank["iban"].ToString().Replace(" ", "");
					sXml = sXml + "<IBAN>" + sValue + "</IBAN>";
					sXml += "</Id>";
					sValue = htMyBank["bankcurrcod"].ToString().Replace(" ", "");
					sXml = sXml + "<Ccy>" + sValue + "</Ccy>";
					sXml += "</DbtrAcct>";
					sXml += "<DbtrAgt>";
					sXml += "<FinInstnId>";
					sValue = htMyBank["swift"].ToString();
					sXml = sXml + "<BIC>" + sValue + "</BIC>";
					sValue = base.CALLAZA_m_PrekodujRetazec(this.CALLAZA_m_OcistiRetazecPreXML(htMyBank["bankname"].ToString()).PadRight(iNameLen, ' ').Substring(0, iNameLen).Trim(), "", false);
					sXml = sXml + "<Nm>" + sValue + "</Nm>";
					sXml += "</FinInstnId>";
					sXml += "</DbtrAgt>";
					// The group's transactions follow its debtor blocks inside the same PmtInf.
					sXml += sTransactionsXml;
					sXml += "</PmtInf>";
					sPaymentsXml += sXml;
				}
				fragPayments.InnerXml = sPaymentsXml;
				// The header and all groups are joined under CstmrCdtTrfInitn and set as the
				// root's content.
				sXml = "<CstmrCdtTrfInitn>";
				sXml += fragHeader.InnerXml;
				sXml += fragPayments.InnerXml;
				sXml += "</CstmrCdtTrfInitn>";
				fragDocument.InnerXml = sXml;
				xmlRoot.InnerXml = fragDocument.InnerXml;
				xmlWriter = new XmlTextWriter(callaza_a_sOutputFile, Encoding.UTF8);
				xmlWriter.Formatting = Formatting.Indented;
				// WriteContentTo writes the declaration and the root, indented, in UTF-8.
				xmlDoc.WriteContentTo(xmlWriter);
				xmlWriter.Flush();
				xmlWriter.Close();
				File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
				bResult = true;
			}
			catch (Exception ex)
			{
				// The writer is created only after all the XML is built, so an error while
				// building leaves no file to delete.
				if (xmlWriter != null)
				{
					try
					{
						xmlWriter.Close();
						File.Delete(callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
					}
					catch
					{
					}
				}
				try
				{
					// The series delete runs only for a non-empty series. Its failure is
					// swallowed, so the message shows the original error.
					if (callaza_a_sSeries != "")
					{
						sSql = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", this.CALLAZA_m_OcistiRetazecPreSQL(callaza_a_sSeries));
						base.CALLAZA_m_ExecSQLCommand(sSql);
					}
				}
				catch
				{
				}
				base.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
			}
			finally
			{
				// Runs on every path, including the early returns, so both tables are always
				// released.
				base.CALLAZA_m_ReleaseDataTable(dtPayments);
				base.CALLAZA_m_ReleaseDataTable(dtDueDates);
			}
			return bResult;
		}

		/// <summary>
		/// Writes one ;-separated line per payment. It returns false with a_bErrSoft true only when
		/// a payment amount exceeds 15000. Every other failure leaves a_bErrSoft false.
		/// </summary>
		private bool CALLAZA_m_CreateFile_PP01_T(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile, out bool a_bErrSoft)
		{
			bool bResult = false;
			callaza_a_sOutputFile = "";
			a_bErrSoft = false;
			StreamWriter writer = null;
			string sSql = null;
			try
			{
				string sLine;
				string sField;
				string sSep = ";";
				DataTable dtPayments = new DataTable();
				// Both branches build the same query and differ only in the Grouped value.
				if (callaza_a_bGroupPayments)
				{
					sSql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", this.CALLAZA_m_OcistiRetazecPreSQL(callaza_a_sSeries));
					sSql = sSql.Replace("callaza_parameter(Grouped)", "1");
					dtPayments = base.CALLAZA_m_GetDataTable(sSql);
				}
				else
				{
					sSql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", this.CALLAZA_m_OcistiRetazecPreSQL(callaza_a_sSeries));
					sSql = sSql.Replace("callaza_parameter(Grouped)", "0");
					dtPayments = base.CALLAZA_m_GetDataTable(sSql);
				}
				Hashtable htBP;
				Hashtable htBPBank;
				if (dtPayments != null && dtPayments.Rows.Count == 1 && dtPayments.Columns.Count == 1 && dtPayments.Columns[0].ColumnName == "ERR")
				{
					string sErrCode = dtPayments.Rows[0][0].ToString();
					callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", sErrCode);
					callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
					base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
					return bResult;
				}
				if (!this.CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
				{
					return bResult;
				}
				callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);
				// All rows are checked before the file is opened, so a refused amount leaves no
				// file.
				foreach (DataRow drCheck in dtPayments.Rows)
				{
					if (base.CALLAZA_m_ParseDecimal(drCheck["Amount"].ToString()) > 15000m)
					{
						callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_CreateFile_PP01_T_01");
						base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
						a_bErrSoft = true;
						return bResult;
					}
				}
				writer = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.Default);
				callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
				foreach (DataRow drPayment in dtPayments.Rows)
				{
					htBP = this.CALLAZA_m_GetBPInfo(drPayment["CardCode"].ToString());
					htBPBank = this.CALLAZA_m_GetBPBankInfo(drPayment);
					sLine = "";
					sField = base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(drPayment["Amount"].ToString()), 2);
					// The decimal point of the two-decimal amount becomes a comma: a formatted
					// 1234.50 becomes 1234,50.
					sLine = sLine + sField.Replace(".", ",") + sSep;
					sField = drPayment["IBAN"].ToString().Replace(" ", "").ToUpper();
					sLine = sLine + sField + sSep;
					// Symbols lose their leading zeros, so 0308 becomes 308.
					sField = drPayment["ConsSym"].ToString().TrimStart('0');
					sLine = sLine + sField + sSep;
					if (drPayment["Avizo"].ToString() != "")
					{
						sField = drPayment["Avizo"].ToString().TrimStart('0');
					}
					else
					{
						sField = drPayment["VarSym"].ToString().TrimStart('0');
					}
					sLine = sLine + sField + sSep;
					sField = drPayment["SpecSym"].ToString().TrimStart('0');
					sLine = sLine + sField + sSep;
					// Semicolons inside a name become spaces, so the fields do not shift.
					if (htBP["BNBU"].ToString().ToUpper() == "Y")
					{
						sField = htBPBank["acctname"].ToString().Replace(sSep, " ").Trim();
					}
					else
					{
						sField = drPayment["CardName"].ToString().Replace(sSep, " ").Trim();
					}
					// The name is split over two 17-character fields. A 20-character name gives 17
					// characters in the first field and 3 in the second, and anything past 34
					// characters is dropped.
					if (sField.Length <= 17)
					{
						sLine = sLine + sField + sSep;
					}
					else
					{
						sLine = sLine + sField.Substring(0, 17) + sSep;
					}
					if (sField.Length > 17)
					{
						sField = sField.PadRight(34, ' ').Substring(17, 17).TrimEnd();
					}
					else
					{
						sField = "";
					}
					sLine = sLine + sField + sSep;
					// The street is cut to 34 characters and followed by an empty field.
					sField = htBP["street"].ToString().Replace(sSep, " ").PadRight(34, ' ').Substring(0, 34).Trim();
					sLine = sLine + sField + sSep;
					sField = "";
					sLine = sLine + sField + sSep;
					// The zip code is left-padded with zeros to 5, so 8101 becomes 08101. Longer
					// values are not cut.
					sField = htBP["zipcode"].ToString().PadLeft(5, '0');
					sLine = sLine + sField + sSep;
					sField = htBP["city"].ToString().Replace(sSep, " ").PadRight(17, ' ').Substring(0, 17).Trim();
					sLine = sLine + sField + sSep;
					sField = drPayment["Pozn"].ToString().Replace(sSep, " ").PadRight(24, ' ').Substring(0, 24).Trim();
					// The last field is a single space when Pozn is empty, and the line ends
					// without a separator.
					sLine += ((sField.Length != 0) ? sField : " ");
					writer.WriteLine(sLine);
				}
				writer.Flush();
				writer.Close();
				File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
				bResult = true;
			}
			catch (Exception ex)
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
						sSql = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", this.CALLAZA_m_OcistiRetazecPreSQL(callaza_a_sSeries));
						base.CALLAZA_m_ExecSQLCommand(sSql);
					}
				}
				catch
				{
				}
				base.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
			}
			return bResult;
		}

		/// <summary>
		/// Turns YYYYMMDD into DD, MM and a four-digit year, or a two-digit year when a_bYear4 is
		/// false, joined by the separator. An input shorter than 8 characters throws.
		/// </summary>
		private string CALLAZA_m_Date1To2(string callaza_a_sYYYYMMDD, string callaza_a_sSeparator, bool a_bYear4)
		{
			string sResult = "";
			if (a_bYear4)
			{
				sResult = callaza_a_sYYYYMMDD.Substring(6, 2) + callaza_a_sSeparator + callaza_a_sYYYYMMDD.Substring(4, 2) + callaza_a_sSeparator + callaza_a_sYYYYMMDD.Substring(0, 4);
			}
			else
			{
				sResult = callaza_a_sYYYYMMDD.Substring(6, 2) + callaza_a_sSeparator + callaza_a_sYYYYMMDD.Substring(4, 2) + callaza_a_sSeparator + callaza_a_sYYYYMMDD.Substring(2, 2);
			}
			return sResult;
		}

		/// <summary>
		/// Turns YYYYMMDD into YYYY, MM and DD joined by the separator, as used for ReqdExctnDt.
		/// </summary>
		private string CALLAZA_m_DateToSep(string callaza_a_sYYYYMMDD, string callaza_a_sSeparator)
		{
			return callaza_a_sYYYYMMDD.Substring(0, 4) + callaza_a_sSeparator + callaza_a_sYYYYMMDD.Substring(4, 2) + callaza_a_sSeparator + callaza_a_sYYYYMMDD.Substring(6, 2);
		}

		/// <summary>
		/// Returns the part before the first '|', so 1100|SK gives 1100. Text without '|' comes
		/// back whole, and a leading '|' gives an empty string.
		/// </summary>
		private string CALLAZA_m_GetPureBankCode(string a_sBankCodeCC)
		{
			string sResult = "";
			string sSeparator = "|";
			int iPos = a_sBankCodeCC.IndexOf(sSeparator);
			if (iPos <= -1)
			{
				sResult = a_sBankCodeCC;
			}
			else
			{
				if (iPos > 0)
				{
					sResult = a_sBankCodeCC.Substring(0, iPos);
				}
				else
				{
					sResult = "";
				}
			}
			return sResult;
		}

		/// <summary>
		/// Asks the add-on's _GetNextFile procedure for the next counter of callaza_a_sStrOut. It
		/// appends the counter, zero-padded to callaza_a_iLength, to the prefix of
		/// callaza_a_sFileName: template PAY0000 with length 4 and counter 17 gives PAY0017. A
		/// procedure error, a nonzero log code or a counter longer than the length shows a message
		/// and returns false.
		/// </summary>
		private bool CALLAZA_m_GetNextFileNameDB(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sSeries, out string a_sFileName)
		{
			bool bResult = false;
			a_sFileName = "";
			CALLAZA_ResultSP resultSP = null;
			try
			{
				string sNumber = "";
				string sCandidate;
				// The template's last callaza_a_iLength characters are the counter slot. A
				// template shorter than that throws.
				string sPrefix = callaza_a_sFileName.Substring(0, callaza_a_sFileName.Length - callaza_a_iLength);
				ArrayList alParams = new ArrayList();
				alParams.Add(callaza_a_sStrOut);
				alParams.Add("N");
				alParams.Add("");
				while (a_sFileName == "")
				{
					resultSP = base.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetNextFile", alParams);
					if (resultSP.CALLAZA_p_IsError)
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(resultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
						break;
					}
					if (resultSP.CALLAZA_p_ResultTable.Rows.Count > 0)
					{
						if (resultSP.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrCode"].ToString() == "0")
						{
							sNumber = resultSP.CALLAZA_p_ResultTable.Rows[0]["VAL"].ToString();
							if (sNumber.Length > callaza_a_iLength)
							{
								callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_GetNextFileNameDB_01");
								CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
								break;
							}
							sCandidate = sPrefix + sNumber.PadLeft(callaza_a_iLength, '0');
							// A name already on disk makes the loop ask the procedure for the next
							// number.
							if (CALLAZA_m_IsFileExisting(callaza_a_sPathOut + sCandidate, callaza_a_sExt))
							{
								continue;
							}
							a_sFileName = sCandidate;
							bResult = true;
							break;
						}
						else
						{
							callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_GetNextFileNameDB_02");
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				resultSP = null;
			}
			return bResult;
		}

		/// <summary>
		/// Finds the form's choose-from-list with callaza_a_sCFLUID, or adds one for the object
		/// type, and sets one condition on callaza_a_sAlias. An existing list reuses its first
		/// condition and keeps its object type. co_NOT_NULL takes no value. The edit text item is
		/// then bound to the list and alias.
		/// </summary>
		public ChooseFromList CALLAZA_m_ReSetCFL_Item(Form callaza_a_sboForm, string callaza_a_sItemUID, string callaza_a_sCFLUID, string callaza_a_sObjectType, string callaza_a_sAlias, BoConditionOperation callaza_a_sboOperation, string callaza_a_sCondVal)
		{
			ChooseFromList cfl = null;
			ChooseFromListCreationParams cflParams = (ChooseFromListCreationParams)base.CALLAZA_p_SboApplication.CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams);
			cflParams.MultiSelection = false;
			ChooseFromListCollection cflCollection = callaza_a_sboForm.ChooseFromLists;
			try
			{
				Conditions conditions;
				Condition condition;
				if (cflCollection.Count > 0)
				{
					foreach (ChooseFromList cflItem in cflCollection)
					{
						if (cflItem.UniqueID == callaza_a_sCFLUID)
						{
							cfl = cflItem;
						}
					}
				}
				if (cfl != null)
				{
					conditions = cfl.GetConditions();
					condition = conditions.Item(0);
				}
				else
				{
					cflParams.ObjectType = callaza_a_sObjectType;
					cflParams.UniqueID = callaza_a_sCFLUID;
					cfl = cflCollection.Add(cflParams);
					conditions = cfl.GetConditions();
					condition = conditions.Add();
				}
				condition.Alias = callaza_a_sAlias;
				if (callaza_a_sboOperation != BoConditionOperation.co_NOT_NULL)
				{
					condition.Operation = callaza_a_sboOperation;
					condition.CondVal = callaza_a_sCondVal;
				}
				else
				{
					condition.Operation = BoConditionOperation.co_NOT_NULL;
				}
				cfl.SetConditions(conditions);
				EditText editText = (EditText)callaza_a_sboForm.Items.Item(callaza_a_sItemUID).Specific;
				editText.ChooseFromListUID = callaza_a_sCFLUID;
				editText.ChooseFromListAlias = callaza_a_sAlias;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return cfl;
		}

		/// <summary>
		/// Returns false with a message when the name is longer than
		/// callaza_i_iCUFDKELAROutFileSize. %par1% in the message becomes that limit.
		/// </summary>
		private bool CALLAZA_m_CheckFile(string callaza_a_sFileName)
		{
			bool bResult = true;
			if (callaza_a_sFileName.Length > callaza_i_iCUFDKELAROutFileSize)
			{
				bResult = false;
				callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_CheckFile_01");
				callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_i_iCUFDKELAROutFileSize.ToString());
				base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
			}
			return bResult;
		}

		/// <summary>
		/// Replaces &amp; &lt; &gt; ' and " with spaces, so A&amp;B&lt;C&gt; becomes A B C with
		/// spaces in place of the marks.
		/// </summary>
		public string CALLAZA_m_OcistiRetazecPreXML(string a_sInput)
		{
			string sResult = a_sInput;
			try
			{
				sResult = sResult.Replace("&", " ");
				sResult = sResult.Replace("<", " ");
				sResult = sResult.Replace(">", " ");
				sResult = sResult.Replace("'", " ");
				sResult = sResult.Replace("\"", " ");
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return sResult;
		}

		/// <summary>
		/// Each of the five characters is escaped as an entity when the U_WELRILIO_NZXML setting
		/// contains it; otherwise it becomes a space. With the setting &amp;, A&amp;B&lt;C becomes
		/// A&amp;amp;B C. The &amp; step runs first, so entities added by the later steps are not
		/// escaped again.
		/// </summary>
		public string CALLAZA_m_OcistiRetazecPreXML2(string a_sInput)
		{
			string sResult = a_sInput;
			try
			{
				string sAllowed = this.p_Nastavenia["U_WELRILIO_NZXML"].ToString();
				sResult = sResult.Replace("&", sAllowed.Contains("&") ? "&amp;" : " ");
				sResult = sResult.Replace("<", sAllowed.Contains("<") ? "&lt;" : " ");
				sResult = sResult.Replace(">", sAllowed.Contains(">") ? "&gt;" : " ");
				sResult = sResult.Replace("'", sAllowed.Contains("'") ? "&apos;" : " ");
				sResult = sResult.Replace("\"", sAllowed.Contains("\"") ? "&quot;" : " ");
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return sResult;
		}

		/// <summary>
		/// Doubles single quotes for use inside SQL text literals, so A'B becomes A''B.
		/// </summary>
		public string CALLAZA_m_OcistiRetazecPreSQL(string a_sInput)
		{
			string sResult = a_sInput;
			try
			{
				sResult = sResult.Replace("'", "''");
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return sResult;
		}
	}
}
