/*
 * Builds SEPA credit-transfer files as ISO 20022 pain.001.001.03 XML from a payment series, in two
 * variants that share the same steps. Each method runs three queries for the given series: one for
 * payment lines, one for head rows grouped by due date, and one for the control sum. It then
 * reserves a file name through the database, builds the group header and one PmtInf block per head
 * row as concatenated XML text, parses that text into an XmlDocument, and writes it out as an
 * indented UTF-8 file marked read-only. On any exception it deletes a partly written file, runs a
 * cleanup statement for the series and shows the error, and the data tables are released on every
 * exit path.
 */
#region Import
using System;

using SAPbobsCOM;
using SAPbouiCOM;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using CALLAZA.Base;
using CALLAZA.Base.DataTypes;
using CALLAZA.Base.Forms;
using CALLAZA.Base.Objects;
using System.Data;
using System.Xml;
using System.Text;
using System.IO;
using DataTable = System.Data.DataTable;
#endregion

namespace CALLAZA.BANKA
{
    public partial class CALLAZA_Bussiness : Base.Bussiness.CALLAZA_Bussiness

    #region bankove
    {
        /// <summary>
        /// Writes the SEPA04 variant: each transaction carries its own ChrgBr and a full creditor
        /// postal address, the initiating party carries a fixed OrgId, and the debtor agent
        /// includes the bank name. Returns true only after the file is written and marked
        /// read-only. On failure the out path may still hold the composed name, so callers should
        /// check the Boolean result rather than the path.
        /// </summary>
        public Boolean CALLAZA_m_CreateFile_SEPA04(
                                               string callaza_a_sStrOut,
                                               string callaza_a_sPathOut,
                                               string callaza_a_sFileName,
                                               string callaza_a_sExt,
                                               int callaza_a_iLength,
                                               string callaza_a_sPayMethCod,
                                               Boolean callaza_a_bGroupPayments,
                                               string callaza_a_sSeries,
                                               out string callaza_a_sOutputFile)
        {
            Boolean _result = false;
            // The out parameter must be assigned before any early return, so it starts empty and
            // is filled only once a file name has been reserved.
            callaza_a_sOutputFile = "";
            XmlTextWriter _sw = null;
            string _sql;
            DataTable _dt_head = null;
            DataTable _dt_line = null;
            int _n_line;
            string _l_file, _sval;
            decimal _d_ctrlsum;
            Hashtable _myinfo, _bpbank, _bpinfo;
            string _hor;
            const int _l_firma = 70;
            string _myname, _myadr1, _myadr2, _myadr3, _mycitytag;
            Hashtable _myaddr;
            string _msgid;
            XmlDocument _xmldoc;
            XmlElement _xmlele;
            XmlDocumentFragment _xmlfrag1, _xmlfrag2, _xmlfrag3;
            string _xmllin, _xmlpmtinf, _duedt;
            int _item;

            try
            {
                // _n_line numbers the PmtInf groups (one per head row) and feeds the PmtInfId and
                // InstrId suffixes.
                _n_line = 0;
                _sval = "";

                #region headers and lines
                // The lines query takes both the series and a 1/0 grouping flag by plain text
                // substitution of its placeholders; the head and control-sum queries take only the
                // series.
                _sql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                _sql = _sql.Replace("callaza_parameter(Grouped)", callaza_a_bGroupPayments ? "1" : "0");
                _dt_line = CALLAZA_m_GetDataTable(_sql);

                _sql = callaza_i_sSelectSepa_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                _dt_head = CALLAZA_m_GetDataTable(_sql);

                // The control sum comes from its own query and is written to GrpHdr as is; it is
                // not recomputed from the amounts emitted below.
                _sql = callaza_i_sSelectSepa_02.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                _d_ctrlsum = CALLAZA_m_ParseDecimal(CALLAZA_m_GetFirstValueFromRecord(_sql));

                // A result of exactly one row with a single column named ERR is treated as an
                // error code from the lines query rather than payment data. The code is turned
                // into a localized message, and the process stops before a file name is reserved,
                // so no number is consumed.
                if ((_dt_line != null) && (_dt_line.Rows.Count == 1) && (_dt_line.Columns.Count == 1) && (_dt_line.Columns[0].ColumnName == "ERR"))
                {
                    // _sql is reused here to hold the error code passed to the message lookup.
                    _sql = _dt_line.Rows[0][0].ToString();

                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", _sql);
                    // The %par1% token in the localized text marks where a line break goes.
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");

                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    // Returning from inside try still runs the finally block, so both data tables
                    // are released on this path too.
                    return _result;
                }

                // The helper reserves the next file name for the series and replaces
                // callaza_a_sFileName through its out parameter; when it fails, the method returns
                // false with an empty output path.
                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                {
                    return _result;
                }

                // Takes the last callaza_a_iLength characters of the reserved name as a suffix for
                // the message identifiers; for example, a name ending in 0042 with length 4 gives
                // 0042. A name shorter than the length makes Substring throw, which lands in the
                // catch block.
                _l_file = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

                // The own bank data for the payment method supplies the debtor IBAN, BIC and bank
                // name used in every PmtInf.
                _myinfo = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                #endregion

                #region prepare lines

                // _hor is a double quote, used to wrap the Ccy attribute value of InstdAmt.
                _hor = "\"";
                const int _l_adr = 35;
                const int _l_name = 70;

                // _sval is passed by ref, so it receives the company name here and is later
                // overwritten by the country.
                CALLAZA_m_GetAdminInfo("CompanyName", ref _sval);
                _myname = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_sval), "", false);
                // PadRight before Substring keeps Substring from throwing on short names, and Trim
                // strips the padding again. The net effect is a cut to at most 70 characters, so a
                // 90-character name keeps its first 70.
                _myname = _myname.PadRight(_l_firma, ' ').Substring(0, _l_firma).Trim();

                CALLAZA_m_GetCompanyAddresses(out _myadr1, out _myadr2, out _myadr3, true);
                // Addresses are cleaned first and then cut to 35 characters; _myadr3 is not
                // cleaned or cut and is only used in the emptiness checks below.
                _myadr1 = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_myadr1).PadRight(_l_adr, ' ').Substring(0, _l_adr).Trim(), "", false);
                _myadr2 = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_myadr2).PadRight(_l_adr, ' ').Substring(0, _l_adr).Trim(), "", false);
                CALLAZA_m_GetAdminInfo("Country", ref _sval);
                
                // The country is recoded here but not cleaned, and it is used as the Ctry value
                // for the initiating party and the debtor.
                string _roych = CALLAZA_m_PrekodujRetazec(_sval, "", false);
                // The ADM1 address table supplies the city and zip code for the debtor postal
                // address in each PmtInf.
                _myaddr = CALLAZA_m_CompanyAddresseADM1();
                string _mycity = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_myaddr["city"].ToString()).PadRight(_l_adr, ' ').Substring(0, _l_adr).Trim(), "", false);

                // Local time with no offset, used as CreDtTm.
                _msgid = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                // _sql is reused from here on as the run identifier, in the shape
                // yyyyMMdd-HHmmss-<suffix>, and is shared by MsgId, PmtInfId and InstrId.
                _sql = DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + _l_file;

                // The Document root with the pain.001.001.03 default namespace is parsed first;
                // all content built below is later placed inside this element.
                _xmldoc = new XmlDocument();
                _mycitytag = "<?xml version='1.0' encoding='UTF-8'?>";
                _mycitytag += "<Document xmlns='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:schemaLocation='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03 pain.001.001.03.xsd'>";
                _mycitytag += "</Document>";
                _xmldoc.LoadXml(_mycitytag);
                _xmlele = _xmldoc.DocumentElement;
                // The fragments serve as parse checkpoints: each InnerXml assignment parses the
                // concatenated text, so malformed markup throws there and takes the catch path.
                _xmlfrag1 = _xmldoc.CreateDocumentFragment();
                _xmlfrag2 = _xmldoc.CreateDocumentFragment();

                _mycitytag = "<GrpHdr>";

                _sval = "MS-" + _sql;
                // MsgId is MS-, the run identifier, the add-on version number and a literal
                // trailing N.
                _mycitytag += "<MsgId>" + _sval + "-" + this._sAddonVersionNum + "N</MsgId>";
                _mycitytag += "<CreDtTm>" + _msgid + "</CreDtTm>";

                // NbOfTxs in the group header counts every row returned by the lines query,
                // including rows whose due date matches no head row.
                _sval = _dt_line.Rows.Count.ToString();
                _mycitytag += "<NbOfTxs>" + _sval + "</NbOfTxs>";

                _sval = CALLAZA_m_TransformNumberToString(_d_ctrlsum, 2);
                _mycitytag += "<CtrlSum>" + _sval + "</CtrlSum>";

                _mycitytag += "<InitgPty>";
                _mycitytag += "<Nm>" + _myname + "</Nm>";
                // The PstlAdr block is emitted when any of the three address lines is non-empty.
                // If only _myadr3 has text, the block holds just Ctry, because _myadr3 is never
                // written as an AdrLine.
                if ((_myadr1 + _myadr2 + _myadr3) != "")
                {
                    _mycitytag += "<PstlAdr>";
                    _mycitytag += "<Ctry>" + _roych + "</Ctry>";
                    if (_myadr1 != "")
                    {
                        _mycitytag += "<AdrLine>" + _myadr1 + "</AdrLine>";
                    }
                    if (_myadr2 != "")
                    {
                        _mycitytag += "<AdrLine>" + _myadr2 + "</AdrLine>";
                    }
                    _mycitytag += "</PstlAdr>";
                }
                // The initiating party always gets this fixed identifier under OrgId/Othr; the
                // SEPACB variant omits the Id block entirely.
                _mycitytag += "<Id>";
                _mycitytag += "<OrgId>";
                _mycitytag += "<Othr>";
                _sval = "ZEBRAEFDXML";
                _mycitytag += "<Id>" + _sval + "</Id>";
                _mycitytag += "</Othr>";
                _mycitytag += "</OrgId>";
                _mycitytag += "</Id>";
                _mycitytag += "</InitgPty>";
                _mycitytag += "</GrpHdr>";
                
                // The group header is parsed before the loop, so a malformed header fails before
                // any payment text is built.
                _xmlfrag2.InnerXml = _mycitytag;
                _xmlfrag3 = _xmldoc.CreateDocumentFragment();
                _xmllin = "";

                // Each head row becomes one PmtInf block, with _xmlpmtinf collecting that block's
                // transactions and _item numbering them from 1.
                foreach (DataRow _dr in _dt_head.Rows)
                {
                    _n_line += 1;
                    _xmlpmtinf = "";
                    _duedt = _dr["DueDate"].ToString();
                    _item = 0;

                    // Lines are matched to the head row by the text form of its DueDate inside a
                    // DataTable filter expression. Line rows with no matching head row are not
                    // written, and a head row with no matches still produces a PmtInf with no
                    // transactions.
                    DataRow[] _rows = _dt_line.Select("DueDate='" + _duedt + "'");
                    foreach (DataRow _m_dt_line in _rows)
                    {
                        _item += 1;
                        // Business-partner data supplies the creditor address and the BNBU flag;
                        // bank data built from the line supplies the BIC and account name.
                        _bpinfo = CALLAZA_m_GetBPInfo(_m_dt_line["CardCode"].ToString());
                        _bpbank = CALLAZA_m_GetBPBankInfo(_m_dt_line);

                        _mycitytag = "<CdtTrfTxInf>";
                        _mycitytag += "<PmtId>";

                        // InstrId has the form IN-<run>-<group>-<item>; for example, the second
                        // line of the third head row gives IN-<run>-3-2.
                        _sval = "IN-" + _sql + "-" + _n_line.ToString() + "-" + _item.ToString();
                        _mycitytag += "<InstrId>" + _sval + "</InstrId>";

                        _sval = "";
                        // A non-empty Avizo takes precedence over VarSym. Either value is
                        // left-padded with zeros and then cut to its first 10 characters, so 12345
                        // becomes /VS0000012345, and a 12-character value keeps its first 10
                        // characters, not its last.
                        if (_m_dt_line["Avizo"].ToString() != "")
                        {
                            _sval = _sval + "/VS" + _m_dt_line["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            _sval = _sval + "/VS" + _m_dt_line["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }

                        // ConsSym is padded or cut to 4 characters, so 8 gives /KS0008. When
                        // ConsSym is blank, the bare /KS marker is still appended.
                        if (_m_dt_line["ConsSym"].ToString().Trim() != "")
                        {
                            _sval = _sval + "/KS" + _m_dt_line["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
                        }
                        else
                        {
                            _sval = _sval + "/KS";
                        }

                        _mycitytag += "<EndToEndId>" + _sval + "</EndToEndId>";

                        _mycitytag += "</PmtId>";
                        _mycitytag += "<Amt>";

                        // The currency comes from the line's document currency, while the debtor
                        // account currency below is fixed; the amount is formatted by the helper
                        // with a precision argument of 2.
                        _sval = _m_dt_line["DocCur"].ToString();
                        _mycitytag += "<InstdAmt Ccy=" + _hor + _sval + _hor + ">";
                        _sval = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(_m_dt_line["Amount"].ToString()), 2);
                        _mycitytag += _sval + "</InstdAmt>";

                        _mycitytag += "</Amt>";

                        // In this variant the charge bearer is taken per transaction from the
                        // Charges column.
                        _sval = _m_dt_line["Charges"].ToString();
                        _mycitytag += "<ChrgBr>" + _sval + "</ChrgBr>";

                        _mycitytag += "<CdtrAgt>";
                        _mycitytag += "<FinInstnId>";

                        _sval = _bpbank["swift"].ToString();
                        _mycitytag += "<BIC>" + _sval + "</BIC>";

                        _mycitytag += "</FinInstnId>";

                        _mycitytag += "</CdtrAgt>";

                        _mycitytag += "<Cdtr>";

                        // When BNBU is Y, in any letter case, the creditor name is the bank
                        // account name; otherwise it is the partner name. Here the 70-character
                        // cut is applied to the raw text before cleaning, which is the reverse of
                        // the address order.
                        if (_bpinfo["BNBU"].ToString().ToUpper() == "Y")
                        {
                            _sval = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(_bpbank["acctname"].ToString().PadRight(_l_name, ' ').Substring(0, _l_name).Trim()), "", false);
                        }
                        else
                        {
                            _sval = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(_m_dt_line["CardName"].ToString().PadRight(_l_name, ' ').Substring(0, _l_name).Trim()), "", false);
                        }

                        _mycitytag += "<Nm>" + _sval + "</Nm>";
                        // The creditor postal address is written whatever the partner data holds,
                        // so empty zip, city or street values still produce empty elements.
                        _mycitytag += "<PstlAdr>";

                        _sval = _bpinfo["zipcode"].ToString();
                        _mycitytag += "<PstCd>" + _sval + "</PstCd>";

                        _sval = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_bpinfo["city"].ToString()).PadRight(_l_adr, ' ').Substring(0, _l_adr).Trim(), "", false);
                        _mycitytag += "<TwnNm>" + _sval + "</TwnNm>";

                        _sval = _bpinfo["countrycode"].ToString();
                        _mycitytag += "<Ctry>" + _sval + "</Ctry>";

                        _sval = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_bpinfo["street"].ToString()).PadRight(_l_adr, ' ').Substring(0, _l_adr).Trim(), "", false);
                        _mycitytag += "<AdrLine>" + _sval + "</AdrLine>";

                        _mycitytag += "</PstlAdr>";
                        _mycitytag += "</Cdtr>";
                        _mycitytag += "<CdtrAcct>";
                        _mycitytag += "<Id>";

                        // Spaces are removed so IBANs entered in groups of four are written as one
                        // continuous string.
                        _sval = _m_dt_line["IBAN"].ToString().Replace(" ", "");
                        _mycitytag += "<IBAN>" + _sval + "</IBAN>";

                        _mycitytag += "</Id>";
                        _mycitytag += "</CdtrAcct>";

                        // Remittance information is added only when the note is still non-empty
                        // after cleaning and recoding.
                        _sval = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_m_dt_line["Pozn"].ToString()), "", false);
                        if (_sval != "")
                        {
                            _mycitytag += "<RmtInf>";
                            _mycitytag += "<Ustrd>" + _sval + "</Ustrd>";
                            _mycitytag += "</RmtInf>";
                        }

                        _mycitytag += "</CdtTrfTxInf>";

                        _xmlpmtinf += _mycitytag;
                    }

                    // The PmtInf header is built after its transactions so that the collected
                    // transaction text can be appended at the end of the block.
                    _mycitytag = "<PmtInf>";
                    
                    // PmtInfId has the form PM-<run>-<group>, which matches the group number used
                    // in that group's InstrIds.
                    _sval = "PM-" + _sql + "-" + _n_line.ToString();
                    _mycitytag += "<PmtInfId>" + _sval + "</PmtInfId>";
                    _mycitytag += "<PmtMtd>TRF</PmtMtd>";
                    _mycitytag += "<BtchBookg>false</BtchBookg>";
                    _mycitytag += "<PmtTpInf>";
                    _mycitytag += "<InstrPrty>NORM</InstrPrty>";
                    _mycitytag += "<SvcLvl>";
                    _mycitytag += "<Cd>SEPA</Cd>";
                    _mycitytag += "</SvcLvl>";
                    // A head row whose InstP reads exactly 1 adds the INST local instrument; any
                    // other value leaves it out.
                    if (_dr["InstP"].ToString() == "1")
                    {
                        _mycitytag += "<LclInstrm>";
                        _mycitytag += "<Cd>INST</Cd>";
                        _mycitytag += "</LclInstrm>";
                    }
                    _mycitytag += "</PmtTpInf>";

                    // The head row's due date is reformatted with - as the separator to serve as
                    // the requested execution date.
                    _sval = CALLAZA_m_DateToSep(_duedt, "-");
                    _mycitytag += "<ReqdExctnDt>" + _sval + "</ReqdExctnDt>";
                    _mycitytag += "<Dbtr>";
                    _mycitytag += "<Nm>" + _myname + "</Nm>";

                    // In this variant the debtor address depends on _myadr1 alone and mixes the
                    // ADM1 zip code and city with the first company address line.
                    if (_myadr1 != "")
                    {
                        _mycitytag += "<PstlAdr>";
                        _mycitytag += "<PstCd>" + _myaddr["zipcode"].ToString() + "</PstCd>";
                        _mycitytag += "<TwnNm>" + _mycity + "</TwnNm>";
                        _mycitytag += "<Ctry>" + _roych + "</Ctry>";
                        _mycitytag += "<AdrLine>" + _myadr1 + "</AdrLine>";
                        _mycitytag += "</PstlAdr>";
                    }

                    _mycitytag += "</Dbtr>";
                    _mycitytag += "<DbtrAcct>";
                    _mycitytag += "<Id>";

                    // The debtor IBAN and BIC are the same for every PmtInf, taken from the bank
                    // data loaded for the payment method.
                    _sval = _myinfo["iban"].ToString().Replace(" ", "");
                    _mycitytag += "<IBAN>" + _sval + "</IBAN>";

                    _mycitytag += "</Id>";
                    // The debtor account currency is fixed to EUR regardless of each line's
                    // DocCur.
                    _sval = "EUR";
                    _mycitytag += "<Ccy>" + _sval + "</Ccy>";
                    _mycitytag += "</DbtrAcct>";
                    _mycitytag += "<DbtrAgt>";
                    _mycitytag += "<FinInstnId>";

                    _sval = _myinfo["swift"].ToString();
                    _mycitytag += "<BIC>" + _sval + "</BIC>";

                    // The bank name is cleaned, cut to the same 70-character limit as the company
                    // name, and then recoded.
                    _sval = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_myinfo["bankname"].ToString()).PadRight(_l_firma, ' ').Substring(0, _l_firma).Trim(), "", false);
                    _mycitytag += "<Nm>" + _sval + "</Nm>";
                    _mycitytag += "</FinInstnId>";
                    _mycitytag += "</DbtrAgt>";
                    // The transactions follow DbtrAgt so that they close out the PmtInf block.
                    _mycitytag += _xmlpmtinf;
                    _mycitytag += "</PmtInf>";

                    _xmllin += _mycitytag;
                }

                // All PmtInf blocks are parsed together once the loop ends.
                _xmlfrag3.InnerXml = _xmllin;

                // The header and payment fragments are serialized back to text and wrapped in
                // CstmrCdtTrfInitn, in that order.
                _mycitytag = "<CstmrCdtTrfInitn>";
                _mycitytag += _xmlfrag2.InnerXml;
                _mycitytag += _xmlfrag3.InnerXml;
                _mycitytag += "</CstmrCdtTrfInitn>";

                _xmlfrag1.InnerXml = _mycitytag;
                // The combined text is parsed as the content of the Document element.
                _xmlele.InnerXml = _xmlfrag1.InnerXml;

                // The writer is created only after the whole document has parsed, so a non-null
                // _sw in the catch block means the failure happened during or after file creation.
                _sw = new XmlTextWriter(callaza_a_sOutputFile, System.Text.Encoding.UTF8);
                _sw.Formatting = Formatting.Indented;
                // WriteContentTo writes the document's child nodes, including the XML declaration
                // loaded with the root.
                _xmldoc.WriteContentTo(_sw);

                _sw.Flush();
                _sw.Close();
                // The finished file is marked read-only and archive, so anything that later writes
                // to the same path must clear the read-only attribute first.
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                _result = true;

                #endregion
            }
            catch (Exception CALLAZA_EX)
            {
                // The writer is closed before the delete so that its file handle does not block
                // the deletion. Errors here are swallowed so that the series cleanup and the
                // message below still run.
                if (_sw != null)
                {
                    try
                    {
                        _sw.Close();
                        // The path is recomposed from the reserved file name, and the out
                        // parameter is set to it as part of the same statement.
                        File.Delete((callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt));
                    }
                    catch
                    {
                        // ignored
                    }
                }
                // The cleanup statement runs for the series even when the failure happened before
                // any file existed. Its placeholder token is callaza_parameter without the
                // (Series) suffix used by the other queries.
                try
                {
                    if (callaza_a_sSeries != "")
                    {
                        _sql = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);

                        this.CALLAZA_m_ExecSQLCommand(_sql);
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                // Only the exception message reaches the user, through a single-button message
                // box; the method then returns false.
                this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_EX.Message, 1, "", "", "");
            }
            finally
            {
                // Both tables are released on every path, including the early returns and the
                // exception path, so they may still be null here.
                this.CALLAZA_m_ReleaseDataTable(_dt_line);
                this.CALLAZA_m_ReleaseDataTable(_dt_head);
            }

            return _result;
        }

        /// <summary>
        /// Writes the SEPACB variant: same queries, naming, error handling and cleanup as the
        /// SEPA04 method, but the end-to-end ID adds a /SS part, and each PmtInf carries its own
        /// NbOfTxs and CtrlSum plus a single fixed ChrgBr. Creditors get only a name with no postal
        /// address, the initiating party has no Id block, and the debtor address repeats the
        /// initiating-party address.
        /// </summary>
        public Boolean CALLAZA_m_CreateFile_SEPACB(
                                               string callaza_a_sStrOut,
                                               string callaza_a_sPathOut,
                                               string callaza_a_sFileName,
                                               string callaza_a_sExt,
                                               int callaza_a_iLength,
                                               string callaza_a_sPayMethCod,
                                               Boolean callaza_a_bGroupPayments,
                                               string callaza_a_sSeries,
                                               out string callaza_a_sOutputFile)
        {
            Boolean _result = false;
            callaza_a_sOutputFile = "";
            XmlTextWriter _sw = null;
            string _sql;
            DataTable _dt_head = null;
            DataTable _dt_line = null;
            int _n_line;
            string _l_file, _sval;
            decimal _d_ctrlsum;
            Hashtable _myinfo, _bpbank, _bpinfo;
            string _hor;
            const int _l_firma = 70;
            string _myname, _myadr1, _myadr2, _myadr3, _mycitytag;
            string _msgid;
            XmlDocument _xmldoc;
            XmlElement _xmlele;
            XmlDocumentFragment _xmlfrag1, _xmlfrag2, _xmlfrag3;
            string _xmllin, _xmlpmtinf, _duedt;
            decimal _ctrlsum;
            int _item;

            try
            {
                _n_line = 0;
                _sval = "";
                #region hlavicky a ciary
                // The same three queries and placeholders as the SEPA04 method; the ERR-row check
                // below again runs only after all three have executed.
                _sql = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                _sql = _sql.Replace("callaza_parameter(Grouped)", callaza_a_bGroupPayments ? "1" : "0");
                _dt_line = CALLAZA_m_GetDataTable(_sql);

                _sql = callaza_i_sSelectSepa_01.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                _dt_head = CALLAZA_m_GetDataTable(_sql);

                _sql = callaza_i_sSelectSepa_02.Replace("callaza_parameter(Series)", callaza_a_sSeries);
                _d_ctrlsum = CALLAZA_m_ParseDecimal(CALLAZA_m_GetFirstValueFromRecord(_sql));

                if ((_dt_line != null) && (_dt_line.Rows.Count == 1) && (_dt_line.Columns.Count == 1) && (_dt_line.Columns[0].ColumnName == "ERR"))
                {
                    _sql = _dt_line.Rows[0][0].ToString();

                    callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", _sql);
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");

                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                    return _result;
                }

                // As in the other variant, a failed name reservation returns false with an empty
                // output path, and no series cleanup is run.
                if (!CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                {
                    return _result;
                }

                // A reserved name shorter than callaza_a_iLength makes Substring throw, which
                // leads to the catch block.
                _l_file = callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength);

                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;

                _myinfo = CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, false);

                #endregion


                #region priprava riadku
                _hor = "\"";

                const int _l_adr = 35;
                const int _l_name = 70;

                CALLAZA_m_GetAdminInfo("CompanyName", ref _sval);
                _myname = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_sval), "", false);
                _myname = _myname.PadRight(_l_firma, ' ').Substring(0, _l_firma).Trim();

                CALLAZA_m_GetCompanyAddresses(out _myadr1, out _myadr2, out _myadr3, true);
                _myadr1 = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_myadr1).PadRight(_l_adr, ' ').Substring(0, _l_adr).Trim(), "", false);
                _myadr2 = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_myadr2).PadRight(_l_adr, ' ').Substring(0, _l_adr).Trim(), "", false);
                CALLAZA_m_GetAdminInfo("Country", ref _sval);
                // Unlike the SEPA04 variant, the country code is used exactly as the admin data
                // returns it, with no recoding.
                string _roych = _sval;

                _msgid = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                _sql = DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + _l_file;

                _xmldoc = new XmlDocument();
                _mycitytag = "<?xml version='1.0' encoding='UTF-8'?>";
                _mycitytag += "<Document xmlns='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:schemaLocation='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03 pain.001.001.03.xsd'>";
                _mycitytag += "</Document>";
                _xmldoc.LoadXml(_mycitytag);
                _xmlele = _xmldoc.DocumentElement;
                _xmlfrag1 = _xmldoc.CreateDocumentFragment();
                _xmlfrag2 = _xmldoc.CreateDocumentFragment();

                _mycitytag = "<GrpHdr>";

                _sval = "MS-" + _sql;
                _mycitytag += "<MsgId>" + _sval + "-" + this._sAddonVersionNum + "N</MsgId>";
                _mycitytag += "<CreDtTm>" + _msgid + "</CreDtTm>";

                // Counts all rows from the lines query, the same source as in the other variant.
                _sval = _dt_line.Rows.Count.ToString();
                _mycitytag += "<NbOfTxs>" + _sval + "</NbOfTxs>";

                _sval = CALLAZA_m_TransformNumberToString(_d_ctrlsum, 2);
                _mycitytag += "<CtrlSum>" + _sval + "</CtrlSum>";

                _mycitytag += "<InitgPty>";
                _mycitytag += "<Nm>" + _myname + "</Nm>";
                // Same rule as the debtor block below: any non-empty address line triggers
                // PstlAdr, but only _myadr1 and _myadr2 are written as AdrLine.
                if ((_myadr1 + _myadr2 + _myadr3) != "")
                {
                    _mycitytag += "<PstlAdr>";
                    _mycitytag += "<Ctry>" + _roych + "</Ctry>";
                    if (_myadr1 != "")
                    {
                        _mycitytag += "<AdrLine>" + _myadr1 + "</AdrLine>";
                    }
                    if (_myadr2 != "")
                    {
                        _mycitytag += "<AdrLine>" + _myadr2 + "</AdrLine>";
                    }
                    _mycitytag += "</PstlAdr>";
                }
                _mycitytag += "</InitgPty>";
                _mycitytag += "</GrpHdr>";
                
                _xmlfrag2.InnerXml = _mycitytag;
                _xmlfrag3 = _xmldoc.CreateDocumentFragment();
                _xmllin = "";

                foreach (DataRow _dr in _dt_head.Rows)
                {
                    _n_line += 1;
                    _xmlpmtinf = "";
                    _duedt = _dr["DueDate"].ToString();
                    // The per-group control sum comes from the head row's Amount column, not from
                    // adding up the amounts of the matched lines.
                    _ctrlsum = CALLAZA_m_ParseDecimal(_dr["Amount"].ToString());
                    _item = 0;

                    // Only lines whose due date matches this head row are written into this
                    // PmtInf.
                    DataRow[] _rows = _dt_line.Select("DueDate='" + _duedt + "'");
                    foreach (DataRow _m_dt_line in _rows)
                    {
                        _item += 1;
                        _bpinfo = CALLAZA_m_GetBPInfo(_m_dt_line["CardCode"].ToString());
                        _bpbank = CALLAZA_m_GetBPBankInfo(_m_dt_line);

                        _mycitytag = "<CdtTrfTxInf>";
                        _mycitytag += "<PmtId>";

                        // InstrId follows the same IN-<run>-<group>-<item> pattern; _item restarts
                        // at 1 for every head row.
                        _sval = "IN-" + _sql + "-" + _n_line.ToString() + "-" + _item.ToString();
                        _mycitytag += "<InstrId>" + _sval + "</InstrId>";

                        _sval = "";
                        if (_m_dt_line["Avizo"].ToString() != "")
                        {
                            _sval = _sval + "/VS" + _m_dt_line["Avizo"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            _sval = _sval + "/VS" + _m_dt_line["VarSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }

                        // The end-to-end ID gets the parts /VS, /SS and /KS in that order. SpecSym
                        // is padded or cut to 10 characters like VarSym, and empty markers are
                        // kept, so a line with only VarSym 55 gives /VS0000000055/SS/KS.
                        if (_m_dt_line["SpecSym"].ToString().Trim() != "")
                        {
                            _sval = _sval + "/SS" + _m_dt_line["SpecSym"].ToString().PadLeft(10, '0').Substring(0, 10);
                        }
                        else
                        {
                            _sval = _sval + "/SS";
                        }

                        if (_m_dt_line["ConsSym"].ToString().Trim() != "")
                        {
                            _sval = _sval + "/KS" + _m_dt_line["ConsSym"].ToString().PadLeft(4, '0').Substring(0, 4);
                        }
                        else
                        {
                            _sval = _sval + "/KS";
                        }

                        _mycitytag += "<EndToEndId>" + _sval + "</EndToEndId>";

                        _mycitytag += "</PmtId>";
                        _mycitytag += "<Amt>";

                        _sval = _m_dt_line["DocCur"].ToString();
                        _mycitytag += "<InstdAmt Ccy=" + _hor + _sval + _hor + ">";
                        _sval = CALLAZA_m_TransformNumberToString(CALLAZA_m_ParseDecimal(_m_dt_line["Amount"].ToString()), 2);
                        _mycitytag += _sval + "</InstdAmt>";

                        _mycitytag += "</Amt>";
                        _mycitytag += "<CdtrAgt>";
                        _mycitytag += "<FinInstnId>";

                        _sval = _bpbank["swift"].ToString();
                        _mycitytag += "<BIC>" + _sval + "</BIC>";

                        _mycitytag += "</FinInstnId>";

                        _mycitytag += "</CdtrAgt>";

                        _mycitytag += "<Cdtr>";

                        // The name source and the cut-before-clean order are the same as in
                        // SEPA04; no creditor postal address follows in this variant.
                        if (_bpinfo["BNBU"].ToString().ToUpper() == "Y")
                        {
                            _sval = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(_bpbank["acctname"].ToString().PadRight(_l_name, ' ').Substring(0, _l_name).Trim()), "", false);
                        }
                        else
                        {
                            _sval = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML2(_m_dt_line["CardName"].ToString().PadRight(_l_name, ' ').Substring(0, _l_name).Trim()), "", false);
                        }

                        _mycitytag += "<Nm>" + _sval + "</Nm>";

                        _mycitytag += "</Cdtr>";
                        _mycitytag += "<CdtrAcct>";
                        _mycitytag += "<Id>";

                        _sval = _m_dt_line["IBAN"].ToString().Replace(" ", "");
                        _mycitytag += "<IBAN>" + _sval + "</IBAN>";

                        _mycitytag += "</Id>";
                        _mycitytag += "</CdtrAcct>";

                        // Remittance text is added only when the cleaned and recoded note is
                        // non-empty.
                        _sval = CALLAZA_m_PrekodujRetazec(CALLAZA_m_OcistiRetazecPreXML(_m_dt_line["Pozn"].ToString()), "", false);
                        if (_sval != "")
                        {
                            _mycitytag += "<RmtInf>";
                            _mycitytag += "<Ustrd>" + _sval + "</Ustrd>";
                            _mycitytag += "</RmtInf>";
                        }

                        _mycitytag += "</CdtTrfTxInf>";

                        _xmlpmtinf += _mycitytag;
                    }

                    _mycitytag = "<PmtInf>";
                    
                    _sval = "PM-" + _sql + "-" + _n_line.ToString();
                    _mycitytag += "<PmtInfId>" + _sval + "</PmtInfId>";
                    _mycitytag += "<PmtMtd>TRF</PmtMtd>";
                    _mycitytag += "<BtchBookg>false</BtchBookg>";
                    // The group's NbOfTxs is the number of lines matched by the filter, so a head
                    // row with no lines reports 0 and contains no transactions.
                    _sval = _rows.Length.ToString();
                    _mycitytag += "<NbOfTxs>" + _sval + "</NbOfTxs>";
                    // The group CtrlSum is formatted with the same helper and precision as the
                    // transaction amounts.
                    _sval = CALLAZA_m_TransformNumberToString(_ctrlsum, 2);
                    _mycitytag += "<CtrlSum>" + _sval + "</CtrlSum>";
                    _mycitytag += "<PmtTpInf>";
                    _mycitytag += "<SvcLvl>";
                    _mycitytag += "<Cd>SEPA</Cd>";
                    _mycitytag += "</SvcLvl>";
                    // No InstrPrty is written in this variant; the INST local instrument still
                    // depends on InstP being exactly 1.
                    if (_dr["InstP"].ToString() == "1")
                    {
                        _mycitytag += "<LclInstrm>";
                        _mycitytag += "<Cd>INST</Cd>";
                        _mycitytag += "</LclInstrm>";
                    }
                    _mycitytag += "</PmtTpInf>";

                    _sval = CALLAZA_m_DateToSep(_duedt, "-");
                    _mycitytag += "<ReqdExctnDt>" + _sval + "</ReqdExctnDt>";
                    _mycitytag += "<Dbtr>";
                    _mycitytag += "<Nm>" + _myname + "</Nm>";

                    // The debtor address repeats the initiating-party address block rather than
                    // using the ADM1 zip code and city.
                    if ((_myadr1 + _myadr2 + _myadr3) != "")
                    {
                        _mycitytag += "<PstlAdr>";
                        _mycitytag += "<Ctry>" + _roych + "</Ctry>";
                        if (_myadr1 != "")
                        {
                            _mycitytag += "<AdrLine>" + _myadr1 + "</AdrLine>";
                        }
                        if (_myadr2 != "")
                        {
                            _mycitytag += "<AdrLine>" + _myadr2 + "</AdrLine>";
                        }
                        _mycitytag += "</PstlAdr>";
                    }

                    _mycitytag += "</Dbtr>";
                    _mycitytag += "<DbtrAcct>";
                    _mycitytag += "<Id>";

                    // The debtor IBAN and BIC are shared by all groups and come from the payment
                    // method's bank data.
                    _sval = _myinfo["iban"].ToString().Replace(" ", "");
                    _mycitytag += "<IBAN>" + _sval + "</IBAN>";

                    _mycitytag += "</Id>";
                    // The debtor account currency is fixed to EUR for every group.
                    _sval = "EUR";
                    _mycitytag += "<Ccy>" + _sval + "</Ccy>";
                    _mycitytag += "</DbtrAcct>";
                    _mycitytag += "<DbtrAgt>";
                    _mycitytag += "<FinInstnId>";

                    _sval = _myinfo["swift"].ToString();
                    _mycitytag += "<BIC>" + _sval + "</BIC>";

                    _mycitytag += "</FinInstnId>";
                    _mycitytag += "</DbtrAgt>";
                    // A single fixed charge-bearer code is placed at PmtInf level, after DbtrAgt
                    // and before the transactions, instead of a value per transaction.
                    _sval = "SLEV";
                    _mycitytag += "<ChrgBr>" + _sval + "</ChrgBr>";

                    _mycitytag += _xmlpmtinf;

                    _mycitytag += "</PmtInf>";

                    _xmllin += _mycitytag;
                }

                // Parsing the collected PmtInf text here is where malformed payment markup would
                // throw.
                _xmlfrag3.InnerXml = _xmllin;

                _mycitytag = "<CstmrCdtTrfInitn>";
                _mycitytag += _xmlfrag2.InnerXml;
                _mycitytag += _xmlfrag3.InnerXml;
                _mycitytag += "</CstmrCdtTrfInitn>";

                _xmlfrag1.InnerXml = _mycitytag;
                _xmlele.InnerXml = _xmlfrag1.InnerXml;

                // Same write sequence as the other variant: create the writer only after parsing
                // succeeds, write indented UTF-8, close, then mark the file read-only.
                _sw = new XmlTextWriter(callaza_a_sOutputFile, System.Text.Encoding.UTF8);
                _sw.Formatting = Formatting.Indented;
                _xmldoc.WriteContentTo(_sw);

                _sw.Flush();
                _sw.Close();
                // Read-only and archive attributes are applied only after the writer has been
                // closed.
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                _result = true;

                #endregion
            }
            catch (Exception CALLAZA_EX)
            {
                // Reached only when the failure happened after the writer was created; close and
                // delete errors are ignored so that cleanup and the message still follow.
                if (_sw != null)
                {
                    try
                    {
                        _sw.Close();
                        File.Delete((callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt));
                    }
                    catch
                    {
                        // ignored
                    }
                }
                try
                {
                    // An empty series skips the cleanup statement; any error the statement raises
                    // is ignored.
                    if (callaza_a_sSeries != "")
                    {
                        _sql = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries);

                        this.CALLAZA_m_ExecSQLCommand(_sql);
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                // The exception message is shown with a blank button caption, and the method
                // returns false.
                this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_EX.Message, 1, "", "", "");
            }
            finally
            {
                // Releases both tables on every exit path, including the early returns inside try.
                this.CALLAZA_m_ReleaseDataTable(_dt_line);
                this.CALLAZA_m_ReleaseDataTable(_dt_head);
            }

            return _result;
        }
        #endregion

    }
}
