/*
 * Checks the stored IBAN validity date and partner IBANs, sends and reads SAP Business One
 * internal messages with e-mail, loads own-bank, partner-bank and partner data into hashtables,
 * handles output files, and records the outcome of a series in BABO1. Most lookups fill a SQL
 * template with values escaped by m_SqlText, run it, and copy only the first returned row into a
 * hashtable or out values that start out filled, so callers always get every key. m_GetDatumIBAN
 * sets the shared _sAKTD, which m_ObuValidation inserts into its query, so it should run before
 * any row is validated. For file output, CALLAZA_m_GetOutputDir supplies directory, extension and
 * prefix, CALLAZA_m_GetNextFileName and CALLAZA_m_OverWriteFile settle the file, and
 * CALLAZA_m_SaveFinished or CALLAZA_m_SaveDraft write the BABO1 state for the series. Most private
 * helpers report errors in a message box and return a default value instead of throwing.
 */
using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using CALLAZA.Base;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.UIFramework;
using CALLAZA.BANKA;

namespace CALLAZA.BANKA
{
    public partial class CALLAZA_Bussiness : Base.Bussiness.CALLAZA_Bussiness
    {
        //Získání a kontrola IBANu
        public string m_GetDatumIBAN()
        {
            // Stays null when the localisation check below is not met, so callers outside the SK
            // setting get null rather than a date string.
            string result = null;
            // Only the value "SK" of CALLAZA_p_CLCReq enables the check; for any other value the
            // method does nothing and returns null.
            if (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "SK")
            {
                // _sAKTD is a shared field that m_ObuValidation later pastes unescaped into its
                // validity query, so this setting has to be loaded before rows are validated.
                _sAKTD = CALLAZA_m_GetNastaveniaMain("U_CALLAZA_AKTD");

                // Today's date is turned into yyyyMMdd text and parsed back through the same
                // SQL-date helper used for the stored value, so both sides of the comparison below
                // go through one parser.
                DateTime dtAktDat1 = CALLAZA_m_ConvertDateSqlToDateTime(DateTime.Now.ToString("yyyyMMdd"));
                string sErr = "";
                // The first value returned by _sSelectDatumIBAN is the stored validity date as SQL
                // date text; an empty answer means no date is stored.
                result = CALLAZA_m_GetFirstValueFromRecord(_sSelectDatumIBAN);
                // With no stored date, message 01 is chosen and result stays "", so %par1% in that
                // message is replaced with an empty string.
                if (result == "")
                {
                    sErr = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode,
                                                            callaza_i_sFormName,
                                                            "m_GetDatumIBAN_01");
                }
                else
                {
                    DateTime dtAktDatIBAN = CALLAZA_m_ConvertDateSqlToDateTime(result);
                    // A stored date earlier than today chooses message 02; a date equal to today
                    // or later passes without any message.
                    if (dtAktDatIBAN < dtAktDat1)
                    {
                        sErr = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode,
                                                                callaza_i_sFormName,
                                                                "m_GetDatumIBAN_02");
                    }
                    // The returned value is reformatted as day.month.year with dots whether or not
                    // the date is past, so a caller always gets the display form when a date
                    // exists.
                    result = dtAktDatIBAN.ToString("dd.MM.yyyy");
                }

                // sErr is still "" when the date is current, so no message is shown and the
                // parameter table is not touched.
                if (sErr != "")
                {
                    //%par1% - Dátum IBANu
                    sErr = sErr.Replace("%par1%", result).Replace("%par2%", "\r\n");
                    // OBUPP/DatumIBAN in the parameter table remembers, as yyyyMMdd text, the day
                    // the warning was last shown.
                    string sBANKA = m_GetParamTable("OBUPP", "DatumIBAN");
                    // The warning appears when nothing is stored yet, or when an eight-character
                    // value differs from today. Once today's value is written, later calls that
                    // day skip it. A stored value of any other non-empty length fails both tests,
                    // so no warning is shown and it is never overwritten.
                    if ((sBANKA == "") || ((sBANKA.Length == 8) && (sBANKA != DateTime.Now.ToString("yyyyMMdd"))))
                    {
                        // The message box waits for the user; only after it closes is today's date
                        // stored, which limits the warning to once per day.
                        CALLAZA_p_SboApplication.MessageBox(sErr, 1, "", "", "");

                        //Změna datumu
                        m_SetParamTable("OBUPP", "DatumIBAN",
                                        dtAktDat1.ToString("yyyyMMdd"));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Obuvalidation.
        /// </summary>
        /// <param name="a_sKod">The card code.</param>
        /// <param name="a_sIBAN">The IBAN.</param>
        /// <param name="a_sDatumIBAN">The IBAN date.</param>
        /// <param name="a_bColor">Set to <c>true</c> when the row has to be highlighted.</param>
        /// <returns></returns>
        public string m_ObuValidation(string a_sKod, string a_sIBAN,
                                      string a_sDatumIBAN, ref bool a_bColor)
        {
            // An empty return means there is nothing to report; only result code 0 produces
            // message text.
            string sErr = "";
            // Stays -1 when no card code is given; -1 then falls into the default branch and
            // yields no message.
            int iTypErr = -1;
            try
            {
                //nie je zadany ziaden IBAN - neupozornit
                if (a_sIBAN != "")
                {
                    // An empty IBAN skips everything, returning "" with a_bColor untouched; an
                    // empty card code skips only the query.
                    if (a_sKod != "")
                    {
                        // Card code and IBAN are quote-escaped before substitution, while _sAKTD
                        // goes in as stored, so it must already hold the text the template expects
                        // at callaza_parameter(AKTD).
                        string sQuery = _sSelectValidIBAN.Replace("callaza_parameter(CardCode)", m_SqlText(a_sKod));
                        sQuery = sQuery.Replace("callaza_parameter(IBAN)", m_SqlText(a_sIBAN));
                        sQuery = sQuery.Replace("callaza_parameter(AKTD)", _sAKTD);
                        // The first value of the query is parsed into the result code that the
                        // switch below tests.
                        iTypErr = CALLAZA_m_ParseInt(CALLAZA_m_GetFirstValueFromRecord(sQuery));
                    }

                    //iTypErr = -1 - IBAN nie je zadan (nemalo by sa stat)
                    //iTypErr = 0 - v OCRD nie je zadany nazov banky ani pobocka
                    //iTypErr = 1 - v OCRD je zadany nazov banky a pobocka
                    switch (iTypErr)
                    {
                        // Code 0 builds message 01 with %par1% replaced by the a_sDatumIBAN text
                        // passed in. a_bColor is only ever set to true here and never reset, so
                        // the caller must start each row with false.
                        case 0:
                            sErr = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode,
                                                                    callaza_i_sFormName,
                                                                    "m_ObuValidation_01");
                            sErr = sErr.Replace("%par1%", a_sDatumIBAN);
                            a_bColor = true;
                            break;
                        case 1:
                            //Není nutno filtrovat nebo nastavit barvu
                            break;
                        // Covers -1 and any code other than 0 and 1.
                        default:
                            //Není nutno filtrovat nebo nastavit barvu
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is passed on to the caller rather than shown in a message box,
                // unlike the private helpers further down.
                throw ex;
            }
            return sErr;
        }

        /// <summary>
        /// Sends a separate message for each address in callaza_a_sEmailAddress, each with the same
        /// subject, text, attachment entry, display name, user code and recipient type. Returns
        /// true only after every SendMessage call returns. Any failure is rethrown as a new
        /// exception whose text starts with "m_SendEMail: ", and messages already sent for earlier
        /// addresses remain sent.
        /// </summary>
        public bool m_SendEMail(string callaza_a_sSubject, string callaza_a_sText, string callaza_a_sNameTo, string callaza_a_sEmailAddress, 
                                string callaza_a_sUserName, string callaza_a_sRcpTypes, int callaza_a_iAttachmentEntry)
        {
            bool bEMail = false;

            try
            {

                //Instantiate the Messages service
                SAPbobsCOM.MessagesService callaza_l_sboMsgSrv = (SAPbobsCOM.MessagesService)
                CALLAZA_p_SboCompany.GetCompanyService().GetBusinessService(SAPbobsCOM.ServiceTypes.MessagesService);

                //Get a list of addresses split by semicolon and place them in an array
                string[] callaza_l_iAddresses = callaza_a_sEmailAddress.TrimStart(';').TrimEnd(';').Split(';');
                // All leading and trailing semicolons are cut before the split, so ";A;B;" yields
                // two entries A and B, while "A;;B" yields three, the middle one empty, and that
                // empty entry still gets its own message.
                SAPbobsCOM.Message callaza_l_sboMessage;
                int i = 0;

                foreach (string callaza_l_iAddress in callaza_l_iAddresses)
                {
                    //Initialize a SAP Business One message data interface object
                    callaza_l_sboMessage = (SAPbobsCOM.Message)(callaza_l_sboMsgSrv.GetDataInterface(
                        SAPbobsCOM.MessagesServiceDataInterfaces.msdiMessage));

                    //Set the mail properties
                    callaza_l_sboMessage.Subject = callaza_a_sSubject;
                    callaza_l_sboMessage.Text = callaza_a_sText;
                    callaza_l_sboMessage.Attachment = callaza_a_iAttachmentEntry;
                    // i stays 0, so every recipient property below is written to the item at index
                    // 0 of this message's collection.
                    i = 0;
                    SAPbobsCOM.RecipientCollection callaza_l_sRecipientCollection = callaza_l_sboMessage.RecipientCollection;

                    //Add a user recipient
                    callaza_l_sRecipientCollection.Add();
                    //The NameTo property sets the Display Name property of the email.
                    //If left blank then the NameTo property is set to the EmailAddress property.
                    callaza_l_sRecipientCollection.Item(i).NameTo = callaza_a_sNameTo;
                    callaza_l_sRecipientCollection.Item(i).SendEmail = SAPbobsCOM.BoYesNoEnum.tYES;
                    // The recipient gets only the current address from the split list.
                    callaza_l_sRecipientCollection.Item(i).EmailAddress = callaza_l_iAddress;
                    //The UserCode property must match the Users "Code" property in the SAP Business One Administration module. 
                    callaza_l_sRecipientCollection.Item(i).UserCode = callaza_a_sUserName;
                    // Only the three listed strings set UserType; any other value leaves UserType
                    // as the data interface provides it.
                    switch (callaza_a_sRcpTypes)
                    {
                        case "RandomUser":
                            callaza_l_sRecipientCollection.Item(i).UserType = SAPbobsCOM.BoMsgRcpTypes.rt_RandomUser;
                            break;
                        case "InternalUser":
                            callaza_l_sRecipientCollection.Item(i).UserType = SAPbobsCOM.BoMsgRcpTypes.rt_InternalUser;
                            break;
                        case "ContactPerson":
                            callaza_l_sRecipientCollection.Item(i).UserType = SAPbobsCOM.BoMsgRcpTypes.rt_ContactPerson;
                            break;
                    }

                    //Send the mail
                    callaza_l_sboMsgSrv.SendMessage(callaza_l_sboMessage);
                }

                // Reached only after the loop. An empty address string still sends one message,
                // because splitting "" yields a single empty entry.
                bEMail = true;
            }
            catch (Exception ex)
            {
                // Only the message text of the caught exception is kept; its type and stack are
                // not carried into the new exception.
                throw new Exception("m_SendEMail: " + ex.Message);
            }

            return bEMail;
        }

        /// <summary>
        /// Gets the eMails.
        /// </summary>
        /// <remarks></remarks>
        public bool m_GetEMail()
        {
            // Returns true once the chosen message and its first recipient have been read; any
            // failure is rethrown with the prefix "m_GetEMail: ".
            bool bEMail = false;

            try
            {
                //několik různých typů služby pro poštu SAP
                SAPbobsCOM.MessagesService callaza_l_sboMsgSrv = (SAPbobsCOM.MessagesService)
                                                             CALLAZA_p_SboCompany.GetCompanyService().GetBusinessService(SAPbobsCOM.ServiceTypes.MessagesService);
                SAPbobsCOM.MessageHeaders callaza_l_sMsgHeaders = null;

                //typ služby
                int callaza_l_iMode = 0;

                // The mode is set to 0 just above, so the sent-messages list is read; 1 would pick
                // the outbox and 2 the inbox. A mode matching no case would leave the header list
                // null, and the Count read below would then fail inside the try.
                switch (callaza_l_iMode)
                {
                    case 0:
                        callaza_l_sMsgHeaders = callaza_l_sboMsgSrv.GetSentMessages();
                        break;
                    case 1:
                        callaza_l_sMsgHeaders = callaza_l_sboMsgSrv.GetOutbox();
                        break;
                    case 2:
                        callaza_l_sMsgHeaders = callaza_l_sboMsgSrv.GetInbox();
                        break;
                }

                //Inicializace hlavičky zprávy
                int callaza_l_iIndex = callaza_l_sMsgHeaders.Count - 1;
                // The header at Count - 1, the last one in the list, is opened; with an empty list
                // the index passed is -1.
                SAPbobsCOM.MessageHeader callaza_l_sMsgHeader = callaza_l_sMsgHeaders.Item(callaza_l_iIndex);

                //Inicializace emailové zprávy
                SAPbobsCOM.Message callaza_l_sboMsg = callaza_l_sboMsgSrv.GetMessage(callaza_l_sMsgHeader);

                //Get the message properties
                string callaza_l_iSubject = callaza_l_sboMsg.Subject;
                // Date and time are rendered in the short formats of the current culture.
                string callaza_l_iSentDate = callaza_l_sMsgHeader.SentDate.ToShortDateString();
                string callaza_l_iSentTime = callaza_l_sMsgHeader.SentTime.ToShortTimeString();
                int callaza_l_iAttachment = callaza_l_sboMsg.Attachment;
                // Only the recipient at index 0 is inspected; any further recipients are not read.
                SAPbobsCOM.Recipient callaza_l_sRecipient = callaza_l_sboMsg.RecipientCollection.Item(0);
                string callaza_l_iUserCode = callaza_l_sRecipient.UserCode;
                SAPbobsCOM.BoMsgRcpTypes callaza_l_iUserType = callaza_l_sRecipient.UserType;

                bEMail = true;
            }
            catch (Exception ex)
            {
                throw new Exception("m_GetEMail: " + ex.Message);
            }
            return bEMail;
        }

        /// <summary>
        /// Gets the prefix only from account.
        /// </summary>
        /// <param name="callaza_a_sPrefixAndAccount">The callaza_a_s prefix and account.</param>
        /// <returns>String.</returns>
        /// <remarks></remarks>
        private string CALLAZA_m_GetPrefixOnlyFromAccount(string callaza_a_sPrefixAndAccount)
        {
            string callaza_l_sAccount = "";

            try
            {
                callaza_a_sPrefixAndAccount = callaza_a_sPrefixAndAccount.Trim();
                // Trimmed input is split at its first dash: "19-123456" gives "19", and "1-2-3"
                // gives "1". With no dash, or a dash as the first character (index 0 fails the > 0
                // test), the result is "". A null argument throws in Trim, is shown in a message
                // box, and "" is returned.
                int callaza_l_iIndex = callaza_a_sPrefixAndAccount.IndexOf("-");
                if (callaza_l_iIndex > 0)
                {
                    callaza_l_sAccount = callaza_a_sPrefixAndAccount.Substring(0, callaza_l_iIndex);
                }
                else
                {
                    callaza_l_sAccount = "";
                }
                callaza_l_sAccount = callaza_l_sAccount.Trim();
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            return callaza_l_sAccount;
        }

        /// <summary>
        /// Gets the account only from account.
        /// </summary>
        /// <param name="callaza_a_sPrefixAndAccount">The callaza_a_s prefix and account.</param>
        /// <returns>String.</returns>
        /// <remarks></remarks>
        private string CALLAZA_m_GetAccountOnlyFromAccount(string callaza_a_sPrefixAndAccount)
        {
            string callaza_l_sAccount = "";

            try
            {
                callaza_a_sPrefixAndAccount = callaza_a_sPrefixAndAccount.Trim();
                int callaza_l_iIndex = callaza_a_sPrefixAndAccount.IndexOf("-");
                // Unlike the prefix helper, a dash at index 0 also splits here: "19-123456" gives
                // "123456", "-123" gives "123", and "1-2-3" gives "2-3". Text without a dash comes
                // back whole after trimming, and a null argument yields "" after a message box.
                if (callaza_l_iIndex > -1)
                {
                    callaza_l_sAccount = callaza_a_sPrefixAndAccount.Substring(callaza_l_iIndex + 1);
                }
                else
                {
                    callaza_l_sAccount = callaza_a_sPrefixAndAccount;
                }
                callaza_l_sAccount = callaza_l_sAccount.Trim();
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            return callaza_l_sAccount;
        }

        /// <summary>
        /// Gets the my bank info.
        /// </summary>
        /// <param name="callaza_a_sPayMethCod">The callaza_a_s pay meth cod.</param>
        /// <param name="a_bSpecial">If set to <c>true</c> [a_b special].</param>
        /// <returns>Hashtable.</returns>
        /// <remarks></remarks>
        private Hashtable CALLAZA_m_GetMyBankInfo(string callaza_a_sPayMethCod, bool a_bSpecial)
        {
            // All seven keys are added up front with "" so callers can index every key even when
            // the query returns no row or throws; Hashtable keys are case-sensitive, so callers
            // must use these lower-case names.
            System.Collections.Hashtable callaza_l_hTable = new System.Collections.Hashtable();
            callaza_l_hTable.Add("countrycode", "");
            callaza_l_hTable.Add("bankcode", "");
            callaza_l_hTable.Add("account", "");
            callaza_l_hTable.Add("swift", "");
            callaza_l_hTable.Add("iban", "");
            callaza_l_hTable.Add("bankname", "");
            callaza_l_hTable.Add("bankcurrcod", "");

            try
            {
                string callaza_l_sQuery;
                // a_bSpecial selects the alternative template callaza_i_sSelectMyBankInfo239; both
                // templates take the escaped payment-method code at their single callaza_parameter
                // placeholder.
                if (a_bSpecial == true)
                {
                    callaza_l_sQuery = callaza_i_sSelectMyBankInfo239.Replace("callaza_parameter", m_SqlText(callaza_a_sPayMethCod));
                }
                else
                {
                    callaza_l_sQuery = callaza_i_sSelectMyBankInfo.Replace("callaza_parameter", m_SqlText(callaza_a_sPayMethCod));
                }
                System.Data.DataTable callaza_l_iRecordset = CALLAZA_m_GetDataTable(callaza_l_sQuery);
                // Only the first row is used; any further rows are ignored.
                if (callaza_l_iRecordset.Rows.Count > 0)
                {
                    // Row values are stored as the raw column objects, so a database null arrives
                    // as DBNull rather than as "".
                    callaza_l_hTable["countrycode"] = callaza_l_iRecordset.Rows[0]["countrycode"];
                    callaza_l_hTable["bankcode"] = callaza_l_iRecordset.Rows[0]["bankcode"];
                    // When the row's mode column reads "2", the account is passed through
                    // m_OdstranVeduceNuly, so "000019-0001234" becomes "19-1234"; any other mode
                    // keeps the raw column value.
                    if (callaza_l_iRecordset.Rows[0]["mode"].ToString() == "2")
                    {
                        callaza_l_hTable["account"] = m_OdstranVeduceNuly(callaza_l_iRecordset.Rows[0]["account"].ToString());
                    }
                    else
                    {
                        callaza_l_hTable["account"] = callaza_l_iRecordset.Rows[0]["account"];
                    }
                    callaza_l_hTable["swift"] = callaza_l_iRecordset.Rows[0]["swift"];
                    callaza_l_hTable["iban"] = callaza_l_iRecordset.Rows[0]["iban"];
                    callaza_l_hTable["bankname"] = callaza_l_iRecordset.Rows[0]["bankname"];
                    callaza_l_hTable["bankcurrcod"] = callaza_l_iRecordset.Rows[0]["bankcurrcod"];
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return callaza_l_hTable;
        }

        /// <summary>
        /// Strips leading zeros separately from the prefix and the number of an account written as
        /// prefix-number, then joins them with a dash again, or returns only the number when the
        /// prefix ends up empty.
        /// </summary>
        private string m_OdstranVeduceNuly(string a_sAccount)
        {
            string vratit = "";
            try
            {
                a_sAccount = a_sAccount.Trim();
                string hdPref;
                string hdCislo;
                // The split happens only at a first dash after position 0: "000019-0001234" gives
                // prefix "000019" and number "0001234", while "-0012" is kept whole as the number,
                // which starts with '-' and so loses no zeros.
                int idx = a_sAccount.IndexOf("-");
                if (idx > 0)
                {
                    hdPref = a_sAccount.Substring(0, idx);
                    hdCislo = a_sAccount.Substring(idx + 1);
                }
                else
                {
                    hdPref = "";
                    hdCislo = a_sAccount;
                }
                idx = -1;
                if (hdPref != "")
                {
                    // idx ends on the last zero of the leading run, so Substring(idx + 1) drops
                    // exactly that run: "000019" gives idx 3 and "19", and an all-zero part such
                    // as "000" gives idx 2 and becomes "".
                    for (int cyk = 0; cyk < hdPref.Length; cyk++)
                    {
                        if (hdPref[cyk] == '0')
                        {
                            idx = cyk;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (idx > -1)
                    {
                        hdPref = hdPref.Substring(idx + 1);
                    }
                }

                idx = -1;
                if (hdCislo != "")
                {
                    // Same leading-zero scan as for the prefix, applied to the number part.
                    for (int cyk = 0; cyk < hdCislo.Length; cyk++)
                    {
                        if (hdCislo[cyk] == '0')
                        {
                            idx = cyk;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (idx > -1)
                    {
                        hdCislo = hdCislo.Substring(idx + 1);
                    }
                }

                // An emptied prefix also drops the dash: "0-000123" gives "123", and "000-000"
                // gives "".
                vratit = (hdPref == "" ? "" : (hdPref + "-")) + hdCislo;
            }
            catch
            {
                // Only an exception, such as a null argument failing in Trim, lands here; the
                // argument is then returned as held at that point, null included.
                vratit = a_sAccount;
            }
            return vratit;
        }

        /// <summary>
        /// Gets the BP bank info.
        /// </summary>
        /// <param name="a_drPlatby">The callaza_a_r platby.</param>
        /// <returns>Hashtable.</returns>
        /// <remarks></remarks>
        private Hashtable CALLAZA_m_GetBPBankInfo(System.Data.DataRow a_drPlatby)
        {
            // Nine keys are prefilled with "" so every key can be read even when no row is found
            // or the query fails.
            System.Collections.Hashtable callaza_l_hTable = new System.Collections.Hashtable();
            callaza_l_hTable.Add("name", "");
            callaza_l_hTable.Add("branch", "");
            callaza_l_hTable.Add("street", "");
            callaza_l_hTable.Add("city", "");
            callaza_l_hTable.Add("country", "");
            callaza_l_hTable.Add("countrycode", "");
            callaza_l_hTable.Add("swift", "");
            callaza_l_hTable.Add("zipcode", "");
            callaza_l_hTable.Add("acctname", "");

            System.Data.DataTable callaza_l_iRecordset = null;
            try
            {
                // The four placeholders take BankCode, CardCode, Account and IBAN from the payment
                // row, each escaped. A row lacking one of these columns throws here, and the
                // prefilled table is returned after the message box.
                string callaza_l_sQuery = callaza_i_sSelectBPBankInfo.Replace("callaza_parameter1", m_SqlText(a_drPlatby["BankCode"].ToString()));
                callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", m_SqlText(a_drPlatby["CardCode"].ToString()));
                callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", m_SqlText(a_drPlatby["Account"].ToString()));
                callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter4", m_SqlText(a_drPlatby["IBAN"].ToString()));
                callaza_l_iRecordset = CALLAZA_m_GetDataTable(callaza_l_sQuery);
                if (callaza_l_iRecordset.Rows.Count > 0)
                {
                    callaza_l_hTable["name"] = callaza_l_iRecordset.Rows[0]["name"];
                    callaza_l_hTable["branch"] = callaza_l_iRecordset.Rows[0]["branch"];
                    callaza_l_hTable["street"] = callaza_l_iRecordset.Rows[0]["street"];
                    callaza_l_hTable["city"] = callaza_l_iRecordset.Rows[0]["city"];
                    callaza_l_hTable["country"] = callaza_l_iRecordset.Rows[0]["country"];
                    callaza_l_hTable["countrycode"] = callaza_l_iRecordset.Rows[0]["countrycode"];
                    callaza_l_hTable["swift"] = callaza_l_iRecordset.Rows[0]["swift"];
                    callaza_l_hTable["zipcode"] = callaza_l_iRecordset.Rows[0]["zipcode"];
                    callaza_l_hTable["acctname"] = callaza_l_iRecordset.Rows[0]["acctname"];
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                // The data table is released in finally whether the lookup succeeded, found no row
                // or failed; the hashtable keeps the values read from the row, not the table
                // itself.
                CALLAZA_m_ReleaseDataTable(callaza_l_iRecordset);
            }
            return callaza_l_hTable;
        }

        /// <summary>
        /// Gets the BP info.
        /// </summary>
        /// <param name="callaza_a_sCardCode">The callaza_a_s card code.</param>
        /// <returns>Hashtable.</returns>
        /// <remarks></remarks>
        private Hashtable CALLAZA_m_GetBPInfo(string callaza_a_sCardCode)
        {
            // Keys are prefilled with "" so every key can be read after a failure; BNBU keeps its
            // upper-case spelling, matching the column read below.
            System.Collections.Hashtable callaza_l_hTable = new System.Collections.Hashtable();
            callaza_l_hTable.Add("name", "");
            callaza_l_hTable.Add("street", "");
            callaza_l_hTable.Add("city", "");
            callaza_l_hTable.Add("country", "");
            callaza_l_hTable.Add("countrycode", "");
            callaza_l_hTable.Add("person", "");
            callaza_l_hTable.Add("id", "");
            callaza_l_hTable.Add("zipcode", "");
            callaza_l_hTable.Add("BNBU", "");

            try
            {
                // Only the escaped card code is filled in; as elsewhere, only the first returned
                // row is copied.
                string callaza_l_sQuery = callaza_i_sSelectBPInfo.Replace("callaza_parameter1", m_SqlText(callaza_a_sCardCode));
                System.Data.DataTable callaza_l_iRecordset = CALLAZA_m_GetDataTable(callaza_l_sQuery);
                if (callaza_l_iRecordset.Rows.Count > 0)
                {
                    callaza_l_hTable["name"] = callaza_l_iRecordset.Rows[0]["name"];
                    callaza_l_hTable["street"] = callaza_l_iRecordset.Rows[0]["street"];
                    callaza_l_hTable["city"] = callaza_l_iRecordset.Rows[0]["city"];
                    callaza_l_hTable["country"] = callaza_l_iRecordset.Rows[0]["country"];
                    callaza_l_hTable["countrycode"] = callaza_l_iRecordset.Rows[0]["countrycode"];
                    callaza_l_hTable["person"] = callaza_l_iRecordset.Rows[0]["person"];
                    callaza_l_hTable["id"] = callaza_l_iRecordset.Rows[0]["id"];
                    callaza_l_hTable["zipcode"] = callaza_l_iRecordset.Rows[0]["zipcode"];
                    callaza_l_hTable["BNBU"] = callaza_l_iRecordset.Rows[0]["BNBU"];
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            return callaza_l_hTable;
        }

        /// <summary>
        /// Gets the output dir.
        /// </summary>
        /// <param name="callaza_a_sPayMethCod">The callaza_a_s pay meth cod.</param>
        /// <param name="callaza_a_sDir">The callaza_a_s dir.</param>
        /// <param name="callaza_a_sExt">The callaza_a_s ext.</param>
        /// <param name="callaza_a_sPref">The callaza_a_s pref.</param>
        /// <remarks></remarks>
        private void CALLAZA_m_GetOutputDir(string callaza_a_sPayMethCod, out string callaza_a_sDir, out string callaza_a_sExt, out string callaza_a_sPref)
        {
            // The out values start as "" so a missing row or a failed query still leaves the
            // caller three empty strings; a failure shows up only through the message box.
            callaza_a_sDir = "";
            callaza_a_sExt = "";
            callaza_a_sPref = "";

            try
            {
                string callaza_l_sQuery = callaza_i_sSelectOutputDir.Replace("callaza_parameter", m_SqlText(callaza_a_sPayMethCod));
                System.Data.DataTable callaza_l_iRecordset = CALLAZA_m_GetDataTable(callaza_l_sQuery);
                if (callaza_l_iRecordset.Rows.Count > 0)
                {
                    // ToString turns a database null into "".
                    callaza_a_sDir = callaza_l_iRecordset.Rows[0]["dir"].ToString();
                    callaza_a_sExt = callaza_l_iRecordset.Rows[0]["ext"].ToString();
                    callaza_a_sPref = callaza_l_iRecordset.Rows[0]["pref"].ToString();
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Is the file existing.
        /// </summary>
        /// <param name="callaza_a_sFullPath">The callaza_a_s full path.</param>
        /// <param name="callaza_a_sExt">The callaza_a_s ext.</param>
        /// <returns>Boolean.</returns>
        /// <remarks></remarks>
        private bool CALLAZA_m_IsFileExisting(string callaza_a_sFullPath, string callaza_a_sExt)
        {
            bool callaza_l_bIsFileExisting = false;
            try
            {
                // Path and extension are joined as plain text, so the extension must carry its own
                // dot. File.Exists returns false rather than throwing for invalid or inaccessible
                // paths, and the empty catch keeps false for anything else.
                callaza_l_bIsFileExisting = System.IO.File.Exists(callaza_a_sFullPath + callaza_a_sExt);
            }
            catch
            {
            }
            return callaza_l_bIsFileExisting;
        }

        /// <summary>
        /// Gets the next name of the file.
        /// </summary>
        /// <param name="callaza_a_sFileName">The callaza_a_s file name.</param>
        /// <param name="callaza_a_iLength">The callaza_a_i length.</param>
        /// <returns>String.</returns>
        /// <remarks></remarks>
        private string CALLAZA_m_GetNextFileName(string callaza_a_sFileName, int callaza_a_iLength)
        {
            string callaza_l_sResult = "";
            try
            {
                // The last callaza_a_iLength characters are read as a counter: "ABC0007" with
                // length 4 reads "0007", adds 1 and pads back to "ABC0008". Past the width the
                // number simply grows, so "ABC9999" becomes "ABC10000". A length greater than the
                // name makes Substring throw, and "" is returned.
                int callaza_l_iNextNum = CALLAZA_m_ParseInt(callaza_a_sFileName.Substring(callaza_a_sFileName.Length - callaza_a_iLength)) + 1;
                callaza_l_sResult = callaza_a_sFileName.Substring(0, callaza_a_sFileName.Length - callaza_a_iLength) + callaza_l_iNextNum.ToString().PadLeft(callaza_a_iLength, '0');
            }
            catch
            {
            }
            return callaza_l_sResult;
        }

        /// <summary>
        /// Overwrites the file.
        /// </summary>
        /// <param name="callaza_a_sPathOut">The callaza_a_s path out.</param>
        /// <param name="callaza_a_sFileName">The callaza_a_s file name.</param>
        /// <param name="callaza_a_sExt">The callaza_a_s ext.</param>
        /// <param name="callaza_a_sSeries">The callaza_a_s series.</param>
        /// <returns>Boolean.</returns>
        /// <remarks></remarks>
        private bool CALLAZA_m_OverWriteFile(string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, string callaza_a_sSeries)
        {
            bool callaza_l_bFileResult = false;

            try
            {
                // Path, name and extension are checked together; when no such file exists the
                // method returns true straight away.
                if (CALLAZA_m_IsFileExisting(callaza_a_sPathOut + callaza_a_sFileName, callaza_a_sExt))
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_OverWriteFile_01"); //Súbor %par1% už existuje. Chcete ho prepísať?
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_a_sFileName);
                    // MessageBox returns the 1-based number of the pressed button, so 2 is the
                    // second button, CALLAZA_p_MessageNo. Declining keeps the file and returns
                    // false; with a non-empty series, the callaza_i_sSelectDeleteBABO1 statement
                    // is run for it and callaza_i_sErrMsg is left holding a notice for the caller
                    // to show.
                    if (CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_MessageYes, CALLAZA_p_MessageNo, "") == 2)
                    {
                        if (callaza_a_sSeries != "")
                        {
                            string callaza_l_sQuery = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", m_SqlText(callaza_a_sSeries));
                            CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sFormName, "CALLAZA_m_OverWriteFile_02");//(Súbor bude prepísaný preto je potrebné zopakovať operáciu. Kliknite prosím na tlačítko 'Evidovat')
                        }
                    }
                    else
                    {
                        // Any other answer, normally the first button CALLAZA_p_MessageYes,
                        // deletes the existing file so it can be written afresh, and returns true.
                        System.IO.File.Delete(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt);
                        callaza_l_bFileResult = true;
                    }
                }
                else
                {
                    callaza_l_bFileResult = true;
                }
            }
            catch (Exception ex)
            {
                // A failed delete, for example on a file held open elsewhere, is shown here and
                // false is returned.
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            return callaza_l_bFileResult;
        }

        /// <summary>
        /// Saves the finished.
        /// </summary>
        /// <param name="a_sTypPlatby">The a_s typ platby.</param>
        /// <param name="callaza_a_sSeries">The callaza_a_s series.</param>
        /// <param name="callaza_a_sOutputFileWithoutPath">The output file name without path.</param>
        /// <returns>Boolean.</returns>
        /// <remarks></remarks>
        private bool CALLAZA_m_SaveFinished(string a_sTypPlatby, string callaza_a_sSeries, string callaza_a_sOutputFileWithoutPath)
        {
            // Becomes true only when every statement has run and the transaction has committed.
            bool callaza_l_bFileResult = false;

            try
            {
                // All updates below share one DI API transaction, so the document updates and the
                // BABO1 entry are committed together or not at all.
                CALLAZA_p_SboCompany.StartTransaction();
                // For "PLN" the escaped series is passed to a chain of update templates. Each gets
                // the table name at callaza_parameter0, the series at callaza_parameter1, a
                // two-letter code at callaza_parameter2 and 1 or -1 at callaza_parameter3. The
                // Doc6 templates also take the matching line table at callaza_parameter6, for
                // example OPCH with PCH6.
                if (a_sTypPlatby == "PLN") //Pre platobny prikaz (OPB)
                {
                    //Zápis informácie do FA dokladu
                    string callaza_l_sQuery = callaza_i_sSelectUpdateDoc6.Replace("callaza_parameter0", "OPCH");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter6", "PCH6");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "FA");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "1");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);

                    //Zápis informácie do PP dokladu
                    callaza_l_sQuery = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "ODPO");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "ZP");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "1");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);

                    //Zápis informácie do DP dokladu
                    callaza_l_sQuery = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "ORPC");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "PC");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "-1");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);

                    //Zápis informácie do prijatej splátky faktury 
                    callaza_l_sQuery = callaza_i_sSelectUpdateDoc6.Replace("callaza_parameter0", "OCPI");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter6", "CPI6");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "CU");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "1");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);

                    //Zápis informácie do zálohovej faktury
                    callaza_l_sQuery = callaza_i_sSelectUpdateDoc6.Replace("callaza_parameter0", "ODRF");
                    // ODRF is handled twice: here through the Doc6 template with DRF6 and code PF,
                    // and below through the plain template with code PZ.
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter6", "DRF6");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "PF");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "1");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);

                    //Zápis informácie do zálohovej PP
                    callaza_l_sQuery = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "ODRF");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "PZ");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "1");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);

                    //Zápis informácie pre účtovanie do JDT
                    callaza_l_sQuery = callaza_i_sSelectUpdateJDT1.Replace("callaza_parameter0", "JDT1");
                    // The JDT1 template has no callaza_parameter3; it runs twice, with codes JE
                    // and JX.
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "JE");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);
                    //Druhý zápis informácie pre účtovanie do JDT
                    callaza_l_sQuery = callaza_i_sSelectUpdateJDT1.Replace("callaza_parameter0", "JDT1");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "JX");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);

                    //Zápis informácie preplatok faktúrou
                    callaza_l_sQuery = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "OINV");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "OF");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "-1");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);

                    //Zápis informácie preplatok pohladávkou
                    callaza_l_sQuery = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "OCSI");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "CS");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "-1");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);

                    //Zapis ine
                    callaza_l_sQuery = callaza_i_sSelectUpdateDoc.Replace("callaza_parameter0", "ORIN");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "OD");
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "1");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);

                    //Zápis prijatej splátky 
                    callaza_l_sQuery = callaza_i_sSelectUpdatePayment.Replace("callaza_parameter0", "ORCT");
                    // The payment template also takes only table, series and code, here ORCT with
                    // DP.
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "DP");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);
                }
                else if (a_sTypPlatby == "PPL") //Pre predvoľbu platieb (PPL)
                {
                    // For "PPL" a single template is filled, with its table placeholder replaced
                    // last, by OPCH. Any other type value skips straight to the BABO1 update.
                    string callaza_l_sQuery = callaza_i_sSelectUpdatePPL.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "1");

                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter0", "OPCH");
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);
                }

                string callaza_l_sFile = callaza_a_sOutputFileWithoutPath;

                //Zápis informácie do BABO1
                string callaza_l_sQuery2 = callaza_i_sSelectUpdateBABO1.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                // The BABO1 entry receives the escaped series, the escaped file name without path,
                // and the value 1; CALLAZA_m_SaveDraft fills the same template with an empty name
                // and 8.
                callaza_l_sQuery2 = callaza_l_sQuery2.Replace("callaza_parameter2", m_SqlText(callaza_l_sFile));
                callaza_l_sQuery2 = callaza_l_sQuery2.Replace("callaza_parameter3", "1");
                CALLAZA_m_ExecSQLCommand(callaza_l_sQuery2);
                // The commit comes after every statement; an exception from any earlier step jumps
                // to the catch before it is reached.
                CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                callaza_l_bFileResult = true;
            }
            catch (Exception ex)
            {
                try
                {
                    // EndTransaction is called only while a transaction is open, so a failure
                    // before StartTransaction took effect or after the commit does not call it.
                    if (CALLAZA_p_SboCompany.InTransaction)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                    }
                    // After the rollback, the series is passed to the BABO1 delete template
                    // outside any transaction. Errors in this cleanup are swallowed so that the
                    // original error is still shown below.
                    string callaza_l_sQuery = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", m_SqlText(callaza_a_sSeries));
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);
                }
                catch
                {
                }
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return callaza_l_bFileResult;
        }

        /// <summary>
        /// Saves the draft.
        /// </summary>
        /// <param name="callaza_a_sSeries">The callaza_a_s series.</param>
        /// <returns>Boolean.</returns>
        /// <remarks></remarks>
        private bool CALLAZA_m_SaveDraft(string callaza_a_sSeries)
        {
            bool callaza_l_bFileResult = false;
            try
            {
                //Zápis informace o objekte do BABO1
                string callaza_l_sQuery = callaza_i_sSelectUpdateBABO1.Replace("callaza_parameter1", m_SqlText(callaza_a_sSeries));
                // An empty string goes where CALLAZA_m_SaveFinished puts the file name, and the
                // value 8 takes the place of its 1.
                callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", "");
                callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", "8");
                // This overload reports failure by returning false and writes the error text into
                // the shared callaza_i_sErrMsg, which is shown next.
                if (CALLAZA_m_ExecSQLCommand(callaza_l_sQuery, out callaza_i_sErrMsg) == true)
                {
                    callaza_l_bFileResult = true;
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    // On failure the series is passed to the BABO1 delete template; an exception
                    // anywhere in the method falls into the empty catch and returns false without
                    // any message.
                    callaza_l_sQuery = callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", m_SqlText(callaza_a_sSeries));
                    CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);
                }
            }
            catch
            {
            }
            return callaza_l_bFileResult;
        }

        /// <summary>
        /// Escapes a text value for use inside an SQL string literal.
        /// </summary>
        /// <param name="a_sValue">The value.</param>
        /// <returns>String.</returns>
        private static string m_SqlText(string a_sValue)
        {
            // Doubles each single quote, the escape for a quote inside a SQL string literal: it's
            // becomes it''s. Null stays null, and string.Replace with a null replacement removes
            // the placeholder from the template.
            return a_sValue == null ? null : a_sValue.Replace("'", "''");
        }
    }
}
