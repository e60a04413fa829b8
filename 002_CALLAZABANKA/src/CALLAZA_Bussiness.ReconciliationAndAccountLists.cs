/*
 * Parses and formats amount-and-currency text, runs bulk internal reconciliations one worker
 * thread at a time behind a progress form, keeps a per-document lock flag, and imports supplier
 * bank account lists. The bulk loop and its worker share callaza_i_htFHIVParams, progressForm and
 * the item counters, so a worker may start only after the previous one has stopped. The account
 * import is a chain: CALLAZA_m_LoadBankAccounts asks the user and starts
 * CALLAZA_m_LoadBankAccountsFilesThread, which downloads and unpacks two archives and then calls
 * CALLAZA_m_LoadBankAccountsThread. That method refreshes the stored lists, verifies accounts
 * through a stored procedure, adds accounts with m_DoplnOUD and writes a report named by
 * CALLAZA_m_SetPath. Most methods leave their last error text in the shared callaza_i_sErrMsg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.IO;
using System.IO.Compression;
using System.Threading;

namespace CALLAZA.BANKA
{
    #region CALLAZA_Bussiness
    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        #region CALLAZA_m_SplitValues2
        /// <summary>
        /// Splits text such as "EUR100" into a number and a currency. Returns true with 0 and ""
        /// for empty input or a zero amount, true with both outputs set for a valid pair, and false
        /// with a message when the number does not parse, the currency is unknown or an exception
        /// occurs.
        /// </summary>
        public bool CALLAZA_m_SplitValues2(string callaza_a_sValues2, out Decimal callaza_a_dNumber, out string callaza_a_sCurrency, out string callaza_a_sErrMsg)
        {
            #region Variables
            // The outputs are set before the try block, so every return path, the exception path
            // included, leaves defined values.
            bool callaza_bReturn;
            callaza_bReturn = false;
            callaza_a_dNumber = 0;
            callaza_a_sCurrency = "";
            callaza_a_sErrMsg = "";
            string callaza_sValues2;
            #endregion

            try
            {
                #region callaza_sValues2
                // Whitespace-only input trims to empty and counts as empty. A null argument throws
                // here, and the catch turns that into false with the exception text.
                callaza_sValues2 = callaza_a_sValues2.Trim().ToUpper();
                if (string.IsNullOrEmpty(callaza_sValues2))
                    return true;
                #endregion

                #region Variables
                // Allowed characters are the ten digits plus the add-on's decimal and thousand
                // separators. Each input character is compared as a one-character string.
                ArrayList callaza_alAllowCharacters = new ArrayList();
                for (int i = 0; i < 10; i++)
                {
                    callaza_alAllowCharacters.Add(i.ToString());
                }
                callaza_alAllowCharacters.Add(CALLAZA_p_AddOn.CALLAZA_p_DecimalSeparator);
                callaza_alAllowCharacters.Add(CALLAZA_p_AddOn.CALLAZA_p_ThousandSeparator);

                // iPozPos is the 1-based position of the current character. iStartNumber stays -1
                // until the number starts. iCurrentPos holds the position of the last character
                // added to the number.
                int callaza_iPozPos = 0;
                int callaza_iStartNumber = -1;
                int callaza_iCurrentPos = -1;
                string callaza_sNumber = "";
                string callaza_sCurrency = "";
                bool callaza_bDelimiter = false;
                #endregion

                #region Rozdelenie znakov
                // Only the first unbroken run of allowed characters becomes the number, and every
                // other character goes to the currency. Example: "100EUR5" gives number "100" and
                // currency "EUR5", because the 5 comes after the run was broken.
                foreach (char callaza_cChar in callaza_sValues2.ToCharArray())
                {
                    callaza_iPozPos += 1;
                    callaza_bDelimiter = callaza_alAllowCharacters.Contains(callaza_cChar.ToString());

                    if (callaza_bDelimiter & callaza_iStartNumber < 0)
                    {
                        callaza_iStartNumber = callaza_iPozPos;
                        callaza_iCurrentPos = callaza_iPozPos;
                        callaza_sNumber += callaza_cChar.ToString();
                    }
                    else if (callaza_bDelimiter & callaza_iCurrentPos == callaza_iPozPos - 1)
                    {
                        callaza_iCurrentPos = callaza_iPozPos;
                        callaza_sNumber += callaza_cChar.ToString();
                    }
                    else if (callaza_bDelimiter)
                    {
                        callaza_sCurrency += callaza_cChar.ToString();
                    }
                    else
                    {
                        callaza_sCurrency += callaza_cChar.ToString();
                    }
                }
                #endregion

                #region Spracovanie vstupnych udajov
                // The number text goes through the base class conversion before Decimal.TryParse.
                // TryParse reads it with the current culture.
                callaza_sNumber = base.CALLAZA_m_ConvertNumberSapToSql(callaza_sNumber.Trim());
                callaza_sCurrency = callaza_sCurrency.Trim();

                Decimal callaza_dNumber = 0;
                bool callaza_bIsNumber = Decimal.TryParse(callaza_sNumber, out callaza_dNumber);
                // The currency is looked up with single quotes doubled. It is accepted only when
                // the query's first value is the text "1". The lookup also runs for an empty
                // currency, and the check below then replaces its result.
                bool callaza_bCurrencyExist = base.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectExistOCRN.Replace("callaza_parameter", callaza_sCurrency.Replace("'", "''"))) == "1";

                // A missing currency falls back to the local currency, which is accepted without a
                // lookup. Example: "250" yields 250 and the local currency.
                if (callaza_sCurrency == "")
                {
                    callaza_sCurrency = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                    callaza_bCurrencyExist = true;
                }

                // A zero amount returns true but leaves the outputs at 0 and "", the same result
                // as empty input. This matches CALLAZA_m_JoinValues2, which writes nothing for
                // zero.
                if (callaza_bIsNumber & callaza_bCurrencyExist & callaza_dNumber == 0)
                    return true;

                if (callaza_bIsNumber & callaza_bCurrencyExist)
                {
                    callaza_a_dNumber = callaza_dNumber;
                    callaza_a_sCurrency = callaza_sCurrency;
                    callaza_bReturn = true;
                }
                else
                {
                    // Failure message _01 covers both an unparsable number and an unknown
                    // currency, and the two cases cannot be told apart.
                    callaza_a_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_SplitValues2_01");
                }
                #endregion
            }
            catch (Exception e)
            {
                callaza_bReturn = false;
                callaza_a_sErrMsg = e.Message;
            }

            return callaza_bReturn;
        }
        #endregion

        #region CALLAZA_m_JoinValues2
        /// <summary>
        /// Builds the display text that CALLAZA_m_SplitValues2 reads back. A zero amount gives an
        /// empty string. Otherwise the formatted number and the currency are joined by one space,
        /// and the flag decides which side the currency is on. Example: 100, "EUR", right side
        /// gives the formatted 100 followed by " EUR".
        /// </summary>
        public string CALLAZA_m_JoinValues2(Decimal callaza_a_dNumber, string callaza_a_sCurrency, int callaza_a_iAccuracy, bool callaza_a_bDisplayCurrencyontheRight)
        {
            #region Variables
            string callaza_sReturn = "";
            #endregion

            try
            {
                if (callaza_a_dNumber == 0)
                    callaza_sReturn = "";
                else if (callaza_a_bDisplayCurrencyontheRight)
                    callaza_sReturn = base.CALLAZA_m_TransformNumberToString(callaza_a_dNumber, callaza_a_iAccuracy, true) + " " + callaza_a_sCurrency;
                else
                    callaza_sReturn = callaza_a_sCurrency + " " + base.CALLAZA_m_TransformNumberToString(callaza_a_dNumber, callaza_a_iAccuracy, true);
            }
            catch (Exception e)
            {
                throw e;
            }

            return callaza_sReturn;
        }
        #endregion

        #region CALLAZA_m_BulkInternalReconciliations
        /// <summary>
        /// Confirms with the user, locks the document, closes its form and opens a progress form.
        /// It then hands each dictionary item to a worker thread, starting the next worker only
        /// after the previous one ends. When the loop ends it closes the progress form, unlocks the
        /// document and reports whether the run was completed or cancelled.
        /// </summary>
        public void CALLAZA_m_BulkInternalReconciliations(string callaza_a_sDocEntry, string callaza_a_sDocNum, Dictionary<string, CALLAZA_s_FHIV> callaza_a_dctHIV, SAPbouiCOM.Form callaza_a_sboForm)
        {
            #region Initial Value
            // These fields are read by the worker thread and by the progress form, so they are
            // reset before anything else runs.
            this.callaza_i_iFHIVCount = 0;
            this.progressForm = null;
            this.callaza_i_bFHIVCanceled = false;
            #endregion

            #region Try, Catch, Finally
            try
            {
                #region Potvrdenie operacie
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_BulkInternalReconciliations_01");
                // Only the first button continues. Any other answer shows message _03 and returns
                // before the lock is set, although the finally block still writes N for this key.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, CALLAZA_p_MessageYes, CALLAZA_p_MessageNo) != 1)
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_BulkInternalReconciliations_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    return;
                }
                #endregion

                #region Varovanie
                // A second informational message is shown before any work starts.
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_BulkInternalReconciliations_02");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                #endregion

                #region Nastavenie vlastnosti
                // The lock is written while the form still exists, so its CALLAZA_EBLK field shows
                // Y. After the form is closed and set to null, the later unlock calls only run the
                // SQL.
                this.CALLAZA_m_BlokujFaktor(callaza_a_sboForm, callaza_a_sDocEntry, true);
                callaza_a_sboForm.Close();
                callaza_a_sboForm = null;
                // The total item count is the denominator in the "n/count" text that the worker
                // shows.
                this.callaza_i_iFHIVCount = callaza_a_dctHIV.Count;
                // The form is created with this object passed along. This method never assigns
                // progressForm itself, so the loop polls every 10 ms until it is set by other code
                // and has no upper limit.
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDBGND", this, true);
                while (this.progressForm == null)
                {
                    Thread.Sleep(10);
                }

                this.progressForm.CALLAZA_p_Items["CALLAZA_EDN"].CALLAZA_p_ValueConverted = callaza_a_sDocNum;
                // CALLAZA_m_Keyboard is called once per item, and a true result is treated as a
                // request to cancel.
                CALLAZA_Computer callaza_clsComputer = new CALLAZA_Computer();
                #endregion

                #region Cyklus
                // The counter is raised before each worker starts, so it reads 1 for the first
                // item. The worker shows it together with the total.
                this.callaza_i_iFHIVCounter = 0;
                foreach (var callaza_clsItem in callaza_a_dctHIV)
                {
                    #region Kontrola stavu threadu
                    // Items run one at a time. The next thread starts, and the shared
                    // callaza_i_htFHIVParams is refilled, only after the previous thread has
                    // stopped.
                    if (this.callaza_i_tFHIVThread != null)
                    {
                        while (this.callaza_i_tFHIVThread.IsAlive)
                        {
                            Thread.Sleep(100);
                        }

                        this.callaza_i_tFHIVThread = null;
                    }
                    #endregion

                    #region Zobrazit spravu
                    // The flag is reassigned on each item. Answering No continues the loop, and
                    // the next check can clear the flag. If No is chosen on the last item, the
                    // flag stays true and the closing message is the cancel text _05.
                    this.callaza_i_bFHIVCanceled = callaza_clsComputer.CALLAZA_m_Keyboard();
                    if (this.callaza_i_bFHIVCanceled)
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_BulkInternalReconciliations_06");
                        if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_MessageYes, CALLAZA_p_MessageNo) == 1)
                        {
                            // Breaking leaves the remaining items untouched. Any worker that is
                            // already running is still waited for below.
                            break;
                        }
                    }

                    #endregion

                    #region Zobrazit formular
                    // The progress form is brought to the front before each item is handed over.
                    this.progressForm.CALLAZA_p_SboForm.Select();
                    #endregion

                    #region Zmena hodnot
                    this.callaza_i_iFHIVCounter += 1;
                    CALLAZA_s_FHIV callaza_sHIV = callaza_clsItem.Value;

                    // The shared table is cleared before it is refilled. Without the Clear, the
                    // second item's Add calls would throw for duplicate keys. ReconNum always
                    // starts empty, and DocEntry and LineId (the dictionary key) identify the
                    // document line.
                    this.callaza_i_htFHIVParams.Clear();
                    this.callaza_i_htFHIVParams.Add("OdberCC",  callaza_sHIV.OdberCC);
                    this.callaza_i_htFHIVParams.Add("BaseType", callaza_sHIV.BaseType);
                    this.callaza_i_htFHIVParams.Add("Typ",      callaza_sHIV.Typ);
                    this.callaza_i_htFHIVParams.Add("BaseRef",  callaza_sHIV.BaseRef);
                    this.callaza_i_htFHIVParams.Add("BaseEntr", callaza_sHIV.BaseEntr);
                    this.callaza_i_htFHIVParams.Add("Celkom",   callaza_sHIV.Celkom);
                    this.callaza_i_htFHIVParams.Add("Mena",     callaza_sHIV.Mena);
                    this.callaza_i_htFHIVParams.Add("TransId",  callaza_sHIV.TransId);
                    this.callaza_i_htFHIVParams.Add("Date",     callaza_sHIV.Date);
                    this.callaza_i_htFHIVParams.Add("ReconNum", "");

                    this.callaza_i_htFHIVParams.Add("DocEntry", callaza_a_sDocEntry);
                    this.callaza_i_htFHIVParams.Add("LineId", callaza_clsItem.Key);

                    // A new thread is created for each item. The field keeps a reference to it so
                    // the next iteration and the finally block can wait for it or stop it.
                    this.callaza_i_tFHIVThread = new Thread(new ThreadStart(this.CALLAZA_m_Thread_BulkInternalReconciliations));
                    this.callaza_i_tFHIVThread.Start();
                    #endregion
                }
                #endregion

                #region Zatvorit formular a odblokovat
                // The last item's thread is waited for like the others, so every item is handed
                // over while the document is locked and the progress form is open.
                while (this.callaza_i_tFHIVThread != null && this.callaza_i_tFHIVThread.IsAlive)
                {
                    Thread.Sleep(100);
                }
                // The progress form is closed before the unlock. The unlock receives the null form
                // reference, so only the SQL update runs.
                this.progressForm.CALLAZA_p_SboForm.Close();
                this.CALLAZA_m_BlokujFaktor(callaza_a_sboForm, callaza_a_sDocEntry, false);
                #endregion

                #region Informovat
                // Message _05 is used when the last cancel check was answered, _04 otherwise.
                // %par1% becomes a line break and the document number is appended to the end.
                if (this.callaza_i_bFHIVCanceled)
                {
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_BulkInternalReconciliations_05");
                }
                else
                {
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_BulkInternalReconciliations_04");
                }

                this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n") + callaza_a_sDocNum;
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                #endregion
            }
            catch (Exception e)
            {
                // Any exception is shown in a message box and is not passed on. The finally block
                // still runs.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message);
            }
            finally
            {
                // Resetting the shared state lets a later run start with no form, a zero count and
                // no cancel flag.
                this.callaza_i_iFHIVCount = 0;
                this.progressForm = null;
                this.callaza_i_bFHIVCanceled = false;

                #region Ukoncenie threadu
                // A worker that is still alive at this point is aborted, so no worker outlives
                // this method.
                if (this.callaza_i_tFHIVThread != null)
                {
                    if (this.callaza_i_tFHIVThread.IsAlive)
                        this.callaza_i_tFHIVThread.Abort();

                    this.callaza_i_tFHIVThread = null;
                }
                #endregion

                #region Odblokovat faktor
                // The unlock also runs here, so the lock goes back to N after exceptions and on
                // the early return. On the normal path this writes N a second time.
                this.CALLAZA_m_BlokujFaktor(callaza_a_sboForm, callaza_a_sDocEntry, false);
                #endregion

                #region Garbage Collector
                // A collection is forced once the run has ended.
                GC.Collect();
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Runs on a worker thread. It makes the progress form its own caller, shows the position
        /// and triggers menu 9459. An exception is shown here, as the loop in
        /// BulkInternalReconciliations runs on another thread and cannot catch it.
        /// </summary>
        private void CALLAZA_m_Thread_BulkInternalReconciliations()
        {
            try
            {
                // The four flags and the caller are set before the menu is triggered. The progress
                // form then acts as its own caller.
                this.progressForm.CALLAZA_p_F120060803Activated = true;
                this.progressForm.CALLAZA_p_F120060803Selected = false;
                this.progressForm.CALLAZA_p_F120060805Activated = false;
                this.progressForm.CALLAZA_p_F120060805Selected = false;
                this.progressForm.CALLAZA_p_CallerForm = this.progressForm;
                // Shows the position read from the shared fields. For example, the third of ten
                // items shows "3/10", because the loop raises the counter before it starts this
                // thread.
                this.progressForm.CALLAZA_p_Items["CALLAZA_EPB"].CALLAZA_p_ValueConverted = this.callaza_i_iFHIVCounter.ToString() + "/" + this.callaza_i_iFHIVCount.ToString();
                CALLAZA_p_SboApplication.ActivateMenuItem("9459");
            }
            catch (Exception e)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message);
            }
        }
        #endregion

        #region CALLAZA_m_BlokujFaktor
        /// <summary>
        /// Writes the lock state Y or N for the given key. The form's CALLAZA_EBLK field is updated
        /// only when the SQL succeeded and a form is given. A failed update is not reported to the
        /// caller; its text is left in callaza_i_sErrMsg.
        /// </summary>
        public void CALLAZA_m_BlokujFaktor(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sKey, bool callaza_a_sBlokuj)
        {
            try
            {
                // The key fills callaza_parameter1 and the state fills callaza_parameter2. The key
                // is inserted as given.
                string callaza_sSQL = this.callaza_i_sSelectUpdateBLK.Replace("callaza_parameter1", callaza_a_sKey);
                callaza_sSQL = callaza_sSQL.Replace("callaza_parameter2", callaza_a_sBlokuj ? "Y" : "N");

                // The SQL runs whether or not a form is given, and the form is checked only
                // afterwards. With a null form only the stored flag changes.
                if (base.CALLAZA_m_ExecSQLCommand(callaza_sSQL, out callaza_i_sErrMsg) & callaza_a_sboForm != null)
                {
                    base.CALLAZA_m_SetItemValue(callaza_a_sboForm, "CALLAZA_EBLK", callaza_a_sBlokuj ? "Y" : "N");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region CALLAZA_m_BlokovanyFaktor
        /// <summary>
        /// Returns true and shows message _01 only when the value is exactly "Y". The check is
        /// case-sensitive. Any other value, null included, returns false with no message.
        /// </summary>
        public bool CALLAZA_m_BlokovanyFaktor(string callaza_a_sValue)
        {
            bool callaza_bRetValue = true;

            if (callaza_a_sValue != "Y")
            {
                callaza_bRetValue = false;
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_BlokovanyFaktoring_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }

            return callaza_bRetValue;
        }
        #endregion

        #region CALLAZA_m_IsBlokovanyFaktor
        public bool CALLAZA_m_IsBlokovanyFaktor()
        {
            bool callaza_bRetValue = false;

            try
            {
                // Any first value other than the text "0" counts as locked.
                callaza_bRetValue = base.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectBLK) != "0";
            }
            catch (Exception e)
            {
                throw e;
            }

            return callaza_bRetValue;
        }
        #endregion

        #region CALLAZA_m_LoadBankAccounts
        public void CALLAZA_m_LoadBankAccounts()
        {
            try
            {
                // "Nacitat bankove ucty dodavatelov?"
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_LoadBankAccounts_01");
                // Only the first button continues. The status bar text is shown and a worker
                // thread is started, and this method returns at once. The download, the import and
                // their messages follow on that thread.
                if (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, this.CALLAZA_p_MessageYes, this.CALLAZA_p_MessageNo) == 1)
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_LoadBankAccounts_06"); //Prosím počkať aktualizácia daňovej evidencie. 
                    base.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                    Thread callaza_tThread = new Thread(new ThreadStart(this.CALLAZA_m_LoadBankAccountsFilesThread));
                    callaza_tThread.Start();
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sFormName + ".CALLAZA_m_LoadBankAccounts :: " + e.Message);
            }
        }

        /// <summary>
        /// Reads the IBAN and OUD lists unpacked by CALLAZA_m_LoadBankAccountsFilesThread and
        /// refreshes the stored rows for known suppliers. It then verifies supplier accounts with a
        /// stored procedure, adds verified OUD accounts to partners and offers a text report. Any
        /// exception ends the run with one message box.
        /// </summary>
        public void CALLAZA_m_LoadBankAccountsThread()
        {
            System.IO.StreamWriter callaza_swLogWriter = null;

            try
            {
                #region Nastavenie parametrov
                // The XML and XSD files are expected directly in the reports directory under the
                // fixed names below, as unpacked by CALLAZA_m_LoadBankAccountsFilesThread.
                string callaza_sDirectory = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
                string callaza_sFileIBAN = "ds_dph_iban";   //"Zoznam platiteľov DPH identifikovaných pomocou IBANu"
                string callaza_sFileOUD = "ds_dph_oud";     //"Zoznam platiteľov DPH s overenými účtami v zmysle § 58 ods. 5 zákona č. 222/2004 Z.z. o dani z pridanej hodnoty"
                DataSet callaza_dsXML = null;

                // The date placeholder is filled in these local copies, so the fields keep
                // @CALLAZA_DTA for the next run.
                string callaza_sInsertIBAN = this.callaza_i_sInsertIBAN;
                string callaza_sInsertOUD = this.callaza_i_sInsertOUD;
                string callaza_sInsert = "";
                string callaza_sCardCode = "";
                string callaza_sICDPH = "";
                string callaza_sIBAN = "";
                string callaza_sNazov = "";
                string callaza_sDTA = "";

                DataTable callaza_dtDodav = null;
                // The supplier table is loaded once and used to filter the rows of both lists by
                // LicTradNum.
                callaza_dtDodav = base.CALLAZA_m_GetDataTable(this.callaza_i_sSelectDodavatelia);

                int callaza_iRowsCount = 0;
                int callaza_iWrrCount = 0;
                int callaza_iInserts = 0;
                #endregion

                ArrayList callaza_alVer = new ArrayList();
                ArrayList callaza_alWrr = new ArrayList();

                // The report name is chosen before the user is asked whether to write it. An
                // example result is the reports directory followed by HOBU_000.txt.
                string callaza_sFileHOBU = this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + "HOBU_";
                callaza_sFileHOBU = this.CALLAZA_m_SetPath(callaza_sFileHOBU, "txt");

                #region IBAN
                callaza_dsXML = new DataSet();
                // The schema is read first and constraint checks are switched off, so rows load by
                // the schema's structure even when they break its constraints.
                callaza_dsXML.ReadXmlSchema(callaza_sDirectory + callaza_sFileIBAN + ".xsd");
                callaza_dsXML.EnforceConstraints = false;
                callaza_dsXML.ReadXml(callaza_sDirectory + callaza_sFileIBAN + ".xml");

                // The refresh runs only when the header table, the ITEM table and the supplier
                // table all have rows. Otherwise the delete is skipped and the stored rows are
                // kept.
                if (callaza_dsXML.Tables["ZoznamPlatitDPHIBAN"].Rows.Count > 0 && callaza_dsXML.Tables["ITEM"].Rows.Count > 0 && callaza_dtDodav.Rows.Count > 0)
                {
                    callaza_sDTA = callaza_dsXML.Tables["ZoznamPlatitDPHIBAN"].Rows[0]["DatumAktualizacieZoznamu"].ToString();
                    // The first eight characters are reordered from ddmmyyyy to yyyymmdd. Text
                    // shorter than eight characters throws, and the outer catch ends the whole run
                    // with one message.
                    callaza_sDTA = callaza_sDTA.Substring(4, 4) + callaza_sDTA.Substring(2, 2) + callaza_sDTA.Substring(0, 2);
                    callaza_sInsertIBAN = callaza_sInsertIBAN.Replace("@CALLAZA_DTA", callaza_sDTA);

                    // The delete runs only after the header is read, so the stored IBAN rows are
                    // replaced as a whole by this list.
                    base.CALLAZA_m_GetDataSupply(callaza_i_sDeleteIBAN);

                    foreach (DataRow callaza_drItem in callaza_dsXML.Tables["ITEM"].Rows)
                    {
                        callaza_sICDPH = callaza_drItem["IC_DPH"].ToString();
                        // Rows with an empty IC_DPH, and rows whose IC_DPH is not a supplier's
                        // LicTradNum, are skipped. Only known suppliers are stored.
                        if (callaza_sICDPH != "" && callaza_dtDodav.Select("LicTradNum='" + callaza_sICDPH + "'").GetLength(0) > 0)
                        {
                            // Each placeholder is filled from a fresh copy of the dated template,
                            // and single quotes in the values are doubled.
                            callaza_sInsert = callaza_sInsertIBAN.Replace("@CALLAZA_ICDPH", callaza_sICDPH.Replace("'", "''"));
                            callaza_sInsert = callaza_sInsert.Replace("@CALLAZA_ICO", callaza_drItem["ICO"].ToString().Replace("'", "''"));
                            callaza_sInsert = callaza_sInsert.Replace("@CALLAZA_IBAN", callaza_drItem["IBAN"].ToString().Replace("'", "''"));
                            callaza_sInsert = callaza_sInsert.Replace("@CALLAZA_NAZS", callaza_drItem["NAZOV_SUBJEKTU"].ToString().Replace("'", "''"));
                            base.CALLAZA_m_GetDataSupply(callaza_sInsert);
                        }
                    }
                }
                #endregion

                callaza_dsXML = null;
                #region OUD
                callaza_dsXML = new DataSet();
                callaza_dsXML.ReadXmlSchema(callaza_sDirectory + callaza_sFileOUD + ".xsd");
                callaza_dsXML.EnforceConstraints = false;
                callaza_dsXML.ReadXml(callaza_sDirectory + callaza_sFileOUD + ".xml");

                // The same steps as for the IBAN list, with the OUD header table, delete statement
                // and insert template.
                if (callaza_dsXML.Tables["ZoznamPlatitDPHsOUD"].Rows.Count > 0 && callaza_dsXML.Tables["ITEM"].Rows.Count > 0 && callaza_dtDodav.Rows.Count > 0)
                {
                    callaza_sDTA = callaza_dsXML.Tables["ZoznamPlatitDPHsOUD"].Rows[0]["DatumAktualizacieZoznamu"].ToString();
                    callaza_sDTA = callaza_sDTA.Substring(4, 4) + callaza_sDTA.Substring(2, 2) + callaza_sDTA.Substring(0, 2);
                    callaza_sInsertOUD = callaza_sInsertOUD.Replace("@CALLAZA_DTA", callaza_sDTA);

                    base.CALLAZA_m_GetDataSupply(callaza_i_sDeleteOUD);

                    foreach (DataRow callaza_drItem in callaza_dsXML.Tables["ITEM"].Rows)
                    {
                        callaza_sICDPH = callaza_drItem["IC_DPH"].ToString();
                        if (callaza_sICDPH != "" && callaza_dtDodav.Select("LicTradNum='" + callaza_sICDPH + "'").GetLength(0) > 0)
                        {
                            callaza_sInsert = callaza_sInsertOUD.Replace("@CALLAZA_ICDPH", callaza_sICDPH.Replace("'", "''"));
                            callaza_sInsert = callaza_sInsert.Replace("@CALLAZA_ICO", callaza_drItem["ICO"].ToString().Replace("'", "''"));
                            callaza_sInsert = callaza_sInsert.Replace("@CALLAZA_IBAN", callaza_drItem["IBAN"].ToString().Replace("'", "''"));
                            callaza_sInsert = callaza_sInsert.Replace("@CALLAZA_NAZS", callaza_drItem["NAZOV_SUBJEKTU"].ToString().Replace("'", "''"));
                            base.CALLAZA_m_GetDataSupply(callaza_sInsert);
                        }
                    }
                }
                #endregion
                callaza_dsXML.Dispose();
                callaza_dsXML = null;

                #region Verifikacia IBAN_OUD
                ArrayList callaza_alParams = new ArrayList();
                // The procedure takes no parameters. Its result rows carry CardCode, LicTradNum,
                // IBAN, CardName, CALLAZA_OVER and OUD, which the loop below reads.
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_sResultSP = base.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_AB_BulkVerifyBankAccounts", callaza_alParams, false);
                if (!callaza_sResultSP.CALLAZA_p_IsError)
                {
                    if (callaza_sResultSP.CALLAZA_p_ResultTable.Rows.Count > 0)
                    {
                        foreach (DataRow item in callaza_sResultSP.CALLAZA_p_ResultTable.Rows)
                        {
                            callaza_sCardCode = item["CardCode"].ToString();
                            callaza_sICDPH = item["LicTradNum"].ToString();
                            callaza_sIBAN = item["IBAN"].ToString();
                            callaza_sNazov = item["CardName"].ToString();

                            // A row with CALLAZA_OVER "Y" is counted as verified and gives one
                            // report line. Any other row gives two lines in the second list: one
                            // ending with the OUD, and one with the OUD padded and followed by the
                            // name. Columns are padded to 15, 32 and 34 characters and separated
                            // by tabs.
                            if (item["CALLAZA_OVER"].ToString() == "Y")
                            {
                                callaza_iRowsCount += 1;
                                callaza_alVer.Add(callaza_sCardCode.PadRight(15, ' ') + "\t"
                                    + callaza_sICDPH.PadRight(32, ' ') + "\t"
                                    + callaza_sIBAN.PadRight(34, ' ') + "\t" + callaza_sNazov);
                            }
                            else
                            {
                                callaza_iWrrCount += 1;
                                callaza_alWrr.Add(callaza_sCardCode.PadRight(15, ' ') + "\t"
                                    + callaza_sICDPH.PadRight(32, ' ') + "\t"
                                    + callaza_sIBAN.PadRight(34, ' ') + "\t"
                                    + item["OUD"].ToString());
                                callaza_alWrr.Add(callaza_sCardCode.PadRight(15, ' ') + "\t"
                                    + callaza_sICDPH.PadRight(32, ' ') + "\t"
                                    + callaza_sIBAN.PadRight(34, ' ') + "\t"
                                    + item["OUD"].ToString().PadRight(34, ' ') + "\t" + callaza_sNazov);
                            }
                        }
                        // Rows with a non-empty OUD lead to new accounts, but only after
                        // m_VerifyBankSK8180 returns true. Otherwise its message is shown and
                        // nothing is added.
                        DataRow[] callaza_dr = callaza_sResultSP.CALLAZA_p_ResultTable.Select("OUD<>''");
                        if (callaza_dr.Length > 0)
                        {
                            if (this.m_VerifyBankSK8180(out callaza_i_sErrMsg))
                            {
                                // Cards are taken once each. The card's first row in the whole
                                // result table supplies the OUD, so at most one account per card
                                // is handled in a run.
                                foreach (object item in callaza_dr.AsEnumerable().Select(row => row["CardCode"]).Distinct().ToList())
                                {
                                    callaza_dr = callaza_sResultSP.CALLAZA_p_ResultTable.Select("CardCode='" + item.ToString() + "'");
                                    // Each call overwrites callaza_i_sErrMsg, and the summary
                                    // below overwrites it again, so only the insert count reaches
                                    // the user.
                                    this.m_DoplnOUD(callaza_dr[0]["CardCode"].ToString(), callaza_dr[0]["OUD"].ToString(), ref callaza_iInserts, out callaza_i_sErrMsg);
                                }
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_sResultSP.CALLAZA_p_ErrorDescription);
                }
                #endregion

                // Placeholders %par1% to %par5% in _02 take the result row count, the verified
                // count, the other count, a line break and the insert count. _02's %par4% is
                // replaced before _03 is appended, so only _03's %par4% receives the report path.
                string callaza_sMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_LoadBankAccounts_02");
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_LoadBankAccounts_03");
                callaza_sMsg = callaza_sMsg.Replace("%par1%", callaza_sResultSP.CALLAZA_p_ResultTable.Rows.Count.ToString());
                callaza_sMsg = callaza_sMsg.Replace("%par2%", callaza_iRowsCount.ToString());
                callaza_sMsg = callaza_sMsg.Replace("%par3%", callaza_iWrrCount.ToString());
                callaza_sMsg = callaza_sMsg.Replace("%par4%", "\r\n");
                callaza_sMsg = callaza_sMsg.Replace("%par5%", callaza_iInserts.ToString());
                callaza_sMsg = callaza_sMsg + "\r\n";
                callaza_i_sErrMsg = callaza_sMsg + callaza_i_sErrMsg;
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par4%", callaza_sFileHOBU);

                // Only the first button writes the report: the summary, text _07, then the
                // verified block and the other block, each with its heading and only when it has
                // lines. A blank line separates the two blocks when both are present.
                if (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, this.CALLAZA_p_MessageYes, this.CALLAZA_p_MessageNo) == 1)
                {
                    callaza_swLogWriter = new StreamWriter(callaza_sFileHOBU);
                    callaza_swLogWriter.WriteLine(callaza_sMsg);
                    callaza_swLogWriter.WriteLine(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_LoadBankAccounts_07"));
                    callaza_swLogWriter.WriteLine();
                    if (callaza_alVer.Count > 0)
                    {
                        callaza_swLogWriter.WriteLine(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_LoadBankAccounts_04"));
                    }
                    for (int i = 0; i < callaza_alVer.Count; i++)
                    {
                        callaza_swLogWriter.WriteLine(callaza_alVer[i].ToString());
                    }

                    if (callaza_alWrr.Count > 0)
                    {
                        if (callaza_alVer.Count > 0)
                        {
                            callaza_swLogWriter.WriteLine();
                        }
                        callaza_swLogWriter.WriteLine(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_LoadBankAccounts_05"));
                    }
                    for (int i = 0; i < callaza_alWrr.Count; i++)
                    {
                        callaza_swLogWriter.WriteLine(callaza_alWrr[i].ToString());
                    }

                    try
                    {
                        // The report opens in Notepad. A failure to start it is ignored, and the
                        // file stays written.
                        System.Diagnostics.Process.Start("notepad.exe", "\"" + callaza_sFileHOBU + "\"");
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sFormName + ".CALLAZA_m_LoadBankAccounts :: " + e.Message);
            }
            finally
            {
                // The writer is closed in finally, so the report file is released even when
                // writing fails.
                if (callaza_swLogWriter != null)
                {
                    callaza_swLogWriter.Close();
                    callaza_swLogWriter.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the first free name built from the base, a three-digit number from 000 to 100, a
        /// dot and the extension. Example: if 000 to 049 exist, 050 is returned, and 091 to 100 are
        /// deleted first so the numbers can wrap around later.
        /// </summary>
        private string CALLAZA_m_SetPath(string callaza_a_sFile, string callaza_a_sFTOutput)
        {
            #region Variables
            string callaza_sExeFileName;
            string callaza_sTmpPath;
            int i;
            #endregion

            try
            {
                callaza_sExeFileName = "." + callaza_a_sFTOutput.ToString();
                callaza_sTmpPath = "";

                #region Set file name
                // Numbers are padded to three digits: 7 gives "007", 42 gives "042" and 100 gives
                // "100".
                for (i = 0; i <= 100; i++)
                {
                    if (i < 100)
                    {
                        if (i < 10)
                        {
                            callaza_sTmpPath = callaza_a_sFile + "00" + i.ToString() + callaza_sExeFileName;
                        }
                        else
                        {
                            callaza_sTmpPath = callaza_a_sFile + "0" + i.ToString() + callaza_sExeFileName;
                        }
                    }
                    else
                    {
                        callaza_sTmpPath = callaza_a_sFile + i.ToString() + callaza_sExeFileName;
                    }

                    if (!File.Exists(callaza_sTmpPath))
                    {
                        // Taking number 50 clears the top range 091 to 100 ahead of time, so a
                        // later wrap finds that range free.
                        if (i == 50)
                        {
                            string callaza_sNewFile = "";
                            for (int j = 91; j <= 100; j++)
                            {
                                if (j < 100)
                                {
                                    callaza_sNewFile = callaza_a_sFile + "0" + j.ToString() + callaza_sExeFileName;
                                }
                                else
                                {
                                    callaza_sNewFile = callaza_a_sFile + j.ToString() + callaza_sExeFileName;
                                }

                                if (File.Exists(callaza_sNewFile))
                                {
                                    File.Delete(callaza_sNewFile);
                                }
                            }
                        }
                        break;
                    }
                }
                #endregion

                // This is reached when 000 to 099 all exist and 100 is free. 000 to 090 are
                // deleted and 000 is returned. When 100 also exists, the loop ends with i at 101
                // and the last built name, number 100, is returned.
                if (i == 100)
                {
                    #region Delete all file
                    for (i = 0; i <= 90; i++)
                    {
                        if (i < 10)
                        {
                            callaza_sTmpPath = callaza_a_sFile + "00" + i.ToString() + callaza_sExeFileName;
                        }
                        else
                        {
                            callaza_sTmpPath = callaza_a_sFile + "0" + i.ToString() + callaza_sExeFileName;
                        }

                        if (File.Exists(callaza_sTmpPath))
                        {
                            File.Delete(callaza_sTmpPath);
                        }
                    }
                    #endregion
                    
                    callaza_sTmpPath = callaza_a_sFile + "000" + callaza_sExeFileName;
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return callaza_sTmpPath;
        }

        /// <summary>
        /// Adds the IBAN to the partner as a bank account when no such account exists. Otherwise it
        /// marks the existing account as verified with type OUD through an update template. Returns
        /// true on success. For a card code that GetByKey cannot find, it returns false with an
        /// empty message.
        /// </summary>
        public bool m_DoplnOUD(string a_sCardCode, string a_sIBAN, ref int a_iInsert, out string a_sErrMsg)
        {
            bool callaza_bReturn = false;
            a_sErrMsg = "";

            try
            {
                // The existence check matches card, country SK, bank code 8180 and the IBAN. Only
                // a count of exactly "0" leads to an insert.
                string callaza_sSQL = "SELECT COUNT(1) FROM OCRB WHERE \"CardCode\"=N'callaza_parameter(CardCode)' AND \"Country\"='SK' AND \"BankCode\"='8180' AND IBAN='callaza_parameter(IBAN)'";
                callaza_sSQL = callaza_sSQL.Replace("callaza_parameter(CardCode)", a_sCardCode.Replace("'", "''")).Replace("callaza_parameter(IBAN)", a_sIBAN.Replace("'", "''"));

                if (base.CALLAZA_m_GetFirstValueFromRecord(callaza_sSQL) == "0")
                {
                    #region Pridanie bankoveho uctu
                    SAPbobsCOM.BusinessPartners callaza_sboBP = (SAPbobsCOM.BusinessPartners)base.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners);
                    if (callaza_sboBP.GetByKey(a_sCardCode))
                    {
                        // Add appends a new bank account line, and the assignments that follow
                        // fill that line. The IBAN is also used as the account number.
                        callaza_sboBP.BPBankAccounts.Add();
                        callaza_sboBP.BPBankAccounts.BankCode = "8180";
                        callaza_sboBP.BPBankAccounts.Country = "SK";
                        callaza_sboBP.BPBankAccounts.BICSwiftCode = "SPSRSKBAXXX";
                        callaza_sboBP.BPBankAccounts.AccountNo = a_sIBAN;
                        callaza_sboBP.BPBankAccounts.IBAN = a_sIBAN;
                        // The date comes from the local clock at the time of the call.
                        callaza_sboBP.BPBankAccounts.UserFields.Fields.Item("U_CALLAZA_DOV").Value = DateTime.Now;
                        callaza_sboBP.BPBankAccounts.UserFields.Fields.Item("U_CALLAZA_OVER").Value = "Y";
                        callaza_sboBP.BPBankAccounts.UserFields.Fields.Item("U_CALLAZA_TYPU").Value = "OUD";

                        // Update saves the whole partner, new bank line included. A zero result
                        // raises the caller's insert counter by one.
                        int callaza_iResult = callaza_sboBP.Update();
                        if (callaza_iResult == 0)
                        {
                            a_iInsert = a_iInsert + 1;
                            callaza_bReturn = true;
                        }
                        else
                        {
                            // The SDK error text is placed after message m_DoplnOUD_01, separated
                            // by a line break.
                            base.CALLAZA_p_SboCompany.GetLastError(out callaza_iResult, out callaza_i_sErrMsg);
                            a_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "m_DoplnOUD_01") + "\r\n" + callaza_i_sErrMsg;
                        }
                    }
                    #endregion
                }
                else
                {
                    #region Aktualizacia overenia
                    callaza_sSQL = callaza_i_sUpdateOVBU.Replace("callaza_parameter(CardCode)", a_sCardCode.Replace("'", "''"));
                    // Unlike CardCode, the IBAN is inserted together with its quotes, so the
                    // template must hold callaza_parameter(IBAN) without quotes around it.
                    callaza_sSQL = callaza_sSQL.Replace("callaza_parameter(IBAN)", "'" + a_sIBAN.Replace("'", "''") + "'");
                    // The update template's OVER and TYPU placeholders are set to the same values
                    // that a new account receives.
                    callaza_sSQL = callaza_sSQL.Replace("callaza_parameter(OVER)", "Y");
                    callaza_sSQL = callaza_sSQL.Replace("callaza_parameter(TYPU)", "OUD");

                    if (base.CALLAZA_m_ExecSQLCommand(callaza_sSQL, out callaza_i_sErrMsg))
                    {
                        callaza_bReturn = true;
                    }
                    else
                    {
                        a_sErrMsg = callaza_i_sErrMsg;
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                // An exception is returned as text and false, and is not thrown to the caller.
                a_sErrMsg = e.Message;
            }

            return callaza_bReturn;
        }

        public void CALLAZA_m_LoadBankAccountsFilesThread()
        {
            try
            {
                #region Nastavenie parametrov
                string callaza_sDirectory = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
                string callaza_sUrl = "https://report.financnasprava.sk/";
                // The setting U_WELRILIO_OBUS, when filled, replaces the address (an http(s):// or file:// address ending in "/").
                this.m_GetAddOnSettings();
                if (_drNastavenia != null && _drNastavenia["U_WELRILIO_OBUS"].ToString().Trim() != "") callaza_sUrl = _drNastavenia["U_WELRILIO_OBUS"].ToString().Trim();
                string callaza_sFileIBAN = "ds_dph_iban";
                string callaza_sFileOUD = "ds_dph_oud";
                // The yyyyMMdd stamp in the archive names means each list is downloaded at most
                // once per calendar day. A later run that day reuses the saved archive.
                string callaza_sDate = DateTime.Now.ToString("yyyyMMdd");
                #endregion

                #region Stiahnutie suborov
                ServicePointManager.Expect100Continue = true;
                // This protocol and the Expect100Continue setting apply to the whole process, not
                // only to this client.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                WebClient callaza_wcClient = new WebClient();

                // The remote name has no stamp. Only the local copy carries the day's stamp.
                if (!File.Exists(callaza_sDirectory + callaza_sFileIBAN + callaza_sDate + ".zip"))
                {
                    callaza_wcClient.DownloadFile(callaza_sUrl + callaza_sFileIBAN + ".zip", callaza_sDirectory + callaza_sFileIBAN + callaza_sDate + ".zip");
                }

                if (!File.Exists(callaza_sDirectory + callaza_sFileOUD + callaza_sDate + ".zip"))
                {
                    callaza_wcClient.DownloadFile(callaza_sUrl + callaza_sFileOUD + ".zip", callaza_sDirectory + callaza_sFileOUD + callaza_sDate + ".zip");
                }

                callaza_wcClient.Dispose();
                #endregion

                #region Vymazanie starych suborov
                // Old XML and XSD files are removed first, because ZipFile.ExtractToDirectory
                // throws when a target file already exists.
                if (File.Exists(callaza_sDirectory + callaza_sFileIBAN + ".xml"))
                {
                    File.Delete(callaza_sDirectory + callaza_sFileIBAN + ".xml");
                }

                if (File.Exists(callaza_sDirectory + callaza_sFileIBAN + ".xsd"))
                {
                    File.Delete(callaza_sDirectory + callaza_sFileIBAN + ".xsd");
                }

                if (File.Exists(callaza_sDirectory + callaza_sFileOUD + ".xml"))
                {
                    File.Delete(callaza_sDirectory + callaza_sFileOUD + ".xml");
                }

                if (File.Exists(callaza_sDirectory + callaza_sFileOUD + ".xsd"))
                {
                    File.Delete(callaza_sDirectory + callaza_sFileOUD + ".xsd");
                }
                #endregion

                #region Rozbalenie suborov
                // Both archives unpack into the reports directory. The loader then reads the fixed
                // names ds_dph_iban and ds_dph_oud with .xml and .xsd extensions.
                ZipFile.ExtractToDirectory(callaza_sDirectory + callaza_sFileIBAN + callaza_sDate + ".zip", callaza_sDirectory);
                ZipFile.ExtractToDirectory(callaza_sDirectory + callaza_sFileOUD + callaza_sDate + ".zip", callaza_sDirectory);
                #endregion

                // The import runs on this same worker thread, so the whole chain stays off the
                // thread that started it.
                this.CALLAZA_m_LoadBankAccountsThread();
            }
            catch (Exception e)
            {
                // Any failure in downloading or unpacking ends the chain before the import and is
                // shown once with this method's name.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sFormName + ".CALLAZA_m_LoadBankAccountsFilesThread :: " + e.Message);
            }
        }
        #endregion
    }
    #endregion
}
