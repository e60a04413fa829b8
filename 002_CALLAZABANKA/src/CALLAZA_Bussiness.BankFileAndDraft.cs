/*
 * Turns a selected payment series into a bank payment file and records the result, and also
 * supplies shared UI helpers for SAP Business One forms and matrices. The file routine reads the
 * output folder, extension and name prefix for a payment method and normalises them. It then picks
 * a file-name pattern and a format-specific writer from the output-structure code, and on success
 * records the finished file through CALLAZA_m_SaveFinished and shows one combined message. Drafts
 * go through CALLAZA_m_SaveDraft instead. The matrix helpers keep a form's DBDataSource, its
 * UserDataSources and the matrix rows in step, writing rows back with SetLineData and stamping a
 * 1-based row number into a chosen row-ID UserDataSource.
 */
namespace CALLAZA.BANKA
{

    // Class encompassing the add-ons business logic.
    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        // Create payment file method. If "callaza_a_bGroupPayments" is TRUE then payments will be grouped by business partner to one global payment.
        public bool CALLAZA_m_CreateFileToBank(string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string a_sTypPlatby, string callaza_a_sStrOut, string callaza_a_sSeries, string a_sSpecific, out bool a_bErrSoft)
        {
            // Stays false unless a writer produced a file and CALLAZA_m_SaveFinished accepted it,
            // so an unusable configuration, a failed file check, an unknown output code or an
            // exception raised before that point all return false.
            bool callaza_loc_bProcessResult = false;

            // default hodnota je FALSE, hodnota je nastavena na TRUE v pripade chyby, ktora je povazovana za mekku, t.j. pri ktorej sa nemusi prerusit dalsie spracovanie
            a_bErrSoft = false;

            // Any exception inside is shown to the user as a message box with its text and is not
            // rethrown, so callers only see the returned flag.
            try
            {
                // Name stem without directory or extension; each switch branch builds its own.
                string callaza_loc_sFileName;
                string callaza_loc_sFilePath;
                string callaza_loc_sFilePrefix;
                string callaza_loc_sFileSuffix;

                // Full path of the written file as reported by the writer; it stays empty when no
                // writer ran and is used only while callaza_loc_bOk is still true.
                string callaza_loc_sCompletedFileName = "";
                // Gate for every later step: it is cleared by an unusable configuration, a failed
                // file check, a writer returning false or an unknown output code, and once false
                // nothing further is written, recorded or announced.
                bool callaza_loc_bOk = true;

                // Directory, extension and name prefix configured for the payment method all come
                // back through out parameters.
                CALLAZA_m_GetOutputDir(callaza_a_sPayMethCod, out callaza_loc_sFilePath, out callaza_loc_sFileSuffix, out callaza_loc_sFilePrefix);

                // An empty directory, an empty extension or an extension that is only a dot cannot
                // form a file name, so the run stops here with a localized message. Passing this
                // check also guarantees that the Substring calls below never see an empty string.
                if ((callaza_loc_sFilePath == "") || (callaza_loc_sFileSuffix == "") || (callaza_loc_sFileSuffix.Equals(".")))
                {
                    callaza_loc_bOk = false;
                    // The localized text is also left in the shared callaza_i_sErrMsg field, not
                    // only shown.
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_CreateFileToBank_05");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                }

                if (callaza_loc_bOk)
                {
                    // Appends a trailing backslash when it is missing so that directory plus file
                    // name join correctly; C:\Out becomes C:\Out\ while C:\Out\ is left unchanged.
                    if (!callaza_loc_sFilePath.Substring(callaza_loc_sFilePath.Length - 1, 1).Equals("\\"))
                    {
                        callaza_loc_sFilePath = callaza_loc_sFilePath + "\\";
                    }

                    // Makes sure the extension starts with a dot: a configured txt becomes .txt,
                    // while .txt stays as it is.
                    if (!callaza_loc_sFileSuffix.Substring(0, 1).Equals("."))
                    {
                        callaza_loc_sFileSuffix = "." + callaza_loc_sFileSuffix;
                    }
                                        
                    // When the U_WELRILIO_ZPPD column of the loaded settings row equals Y, the
                    // shared select template is swapped for its X variant before the substitution
                    // below; the comparison is case-sensitive, so y does not switch.
                    if (_drNastavenia["U_WELRILIO_ZPPD"].ToString().Equals("Y"))
                    {
                        callaza_i_sSelectPLPR_01 = callaza_i_sSelectPLPR_01X;
                    }

                    // Fills the Ext01 placeholder with N. The instance field itself is
                    // overwritten, so the substituted text is what the writers and any later call
                    // on this object see.
                    callaza_i_sSelectPLPR_01 = callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Ext01)", "N");

                    // The output-structure code picks both the name pattern and the writer. Each
                    // branch builds a stem, asks CALLAZA_m_CheckFile about the stem plus the
                    // configured suffix, and leaves the switch with callaza_loc_bOk false when
                    // that check fails; otherwise it passes the stem, directory and an extension
                    // to its writer, whose return value becomes callaza_loc_bOk.
                    switch (callaza_a_sStrOut)
                    {

                        // Komercni banka
                        case "K01O":

                            // Stem is the prefix, then the current-date string with its first two
                            // characters dropped and the next six kept, then 001; with prefix PAY
                            // and date characters 123456 at positions 2 to 7 the stem is
                            // PAY123456001.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "001";

                            // A false result from the file check ends this branch without calling
                            // the writer, so no file is produced and no creation message appears.
                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            // The writer receives the normalised directory, the stem and the
                            // suffix separately and reports the full name it wrote through the out
                            // parameter; that name is later shown to the user and stored without
                            // its directory.
                            callaza_loc_bOk = CALLAZA_m_CreateFile_KM_T(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);                            

                            break;

                        // Generali banka
                        case "G01O":

                            // Same stem pattern as the K01O branch, prefix plus six date
                            // characters plus 001; only the writer differs.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_Gemini_T(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);                            

                            break;

                        // Generali banka, Slovensko, Hotovost
                        case "G02O":
                        // G02O, G03O and G04O share one branch and one writer; the output code is
                        // passed on, so the writer receives which of the three was selected.
                        case "G03O":
                        case "G04O":

                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_Gemini_Z(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // VB banka
                        case "V01O":

                            // Same stem pattern as above; this branch and the next differ only in
                            // the writer they call.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_VB_SDF_T(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // VB banka - Hotovost
                        case "V02O":

                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_VB_SDF_Z(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // MC3 banka
                        case "M01O":

                            // This family ends the stem with 01 instead of 001 and passes 2 rather
                            // than 3 as the numeric writer argument; with prefix PAY and date
                            // characters 123456 the stem is PAY12345601.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_MC3_2CZ_T(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // MC3 banka SK
                        case "M03O":

                            // Same two-digit stem as M01O; only the writer called differs.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_MC3_2SK_T(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // MC3 banka - Hotovost
                        case "M02O":

                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_MC3_2CZ_Z(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // MC3 banka SK - Hotovost
                        case "M04O":

                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_MC3_2SK_Z(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // ABO banka
                        case "A01O":

                            // Uses the 001 stem and argument 3, like the K01O branch.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_ABO_T(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // Citi banka
                        case "C01O":

                            // Uses the 01 stem and argument 2, like the M01O branch.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_CitiDirect_T(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // Citi banka - Hotovost
                        case "C02O":

                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_CitiDirect_Z(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // Derby banka
                        case "D01O":

                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_Derby_T(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // Derby banak - Hotovost
                        case "D02O":

                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_Derby_Z(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;
                        // Citi banka
                        case "C03O":

                            // Same 01 stem as the other two-digit branches, handled by its own
                            // writer.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_CDF_Z(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;
                        // SEPA banka
                        case "S01O":

                            // Unlike the earlier branches, the whole current-date string is kept
                            // rather than a six-character slice, and the fixed PAIN001001 marker
                            // follows it.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false) + "PAIN001001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            // The writer is handed .xml in place of the configured suffix, so the
                            // file it writes carries that extension whatever the payment method is
                            // set to.
                            callaza_loc_bOk = CALLAZA_m_CreateFile_SEPA01(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, ".xml", 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // SEPA banka
                        case "S02O":

                            // Same name pattern and fixed .xml extension as S01O, written by a
                            // different writer.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false) + "PAIN001001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_SEPACB(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, ".xml", 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // Citi banka
                        case "C04O":

                            // Stem is the prefix, the LCY- marker, the caller-supplied a_sSpecific
                            // text, a dash, the full date string and -01; with prefix P and
                            // a_sSpecific AB the stem starts PLCY-AB- and ends with the date and
                            // -01.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + "LCY-" + a_sSpecific + "-" + CALLAZA_m_GetCurrentDateForSQL(false) + "-01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            // This writer returns its soft-error flag straight into the method's
                            // own a_bErrSoft out parameter, so the caller can tell a soft failure
                            // from a hard one.
                            callaza_loc_bOk = CALLAZA_m_CreateFile_CitiBank_T(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName, out a_bErrSoft);

                            break;

                        // Citi banka - Hotovost
                        case "C05O":

                            // Mirrors C04O with the FCY- marker instead of LCY-.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + "FCY-" + a_sSpecific + "-" + CALLAZA_m_GetCurrentDateForSQL(false) + "-01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            // As in C04O, the writer's soft-error flag flows directly into
                            // a_bErrSoft.
                            callaza_loc_bOk = CALLAZA_m_CreateFile_CitiBank_Z(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName, out a_bErrSoft);

                            break;

                        // Citi banka standard
                        case "C06O":

                            // Full date string followed by CBDOM001; the writer again gets the
                            // fixed .xml extension.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false) + "CBDOM001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_CitiBank_TX(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, ".xml", 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // Citi banka korekce
                        case "C07O":

                            // Full date string followed by CBFOR001; this branch goes to its
                            // writer without calling CALLAZA_m_CheckFile first.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false) + "CBFOR001";

                            callaza_loc_bOk = CALLAZA_m_CreateFile_CitiBank_ZX(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, ".xml", 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // Citi banka s konverzi
                        case "S03O":

                            // Same PAIN001001 name pattern and fixed .xml extension as the S01O
                            // branch.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false) + "PAIN001001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_CitiBank_SX(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, ".xml", 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // ABO banka - Hotovost
                        case "A02O":

                            // Same 001 stem and argument 3 as A01O.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_ABO_Z(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // SEPA banka korekce
                        case "S04O":

                            // PAIN001001 pattern with the fixed .xml extension, like S01O and
                            // S02O.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false) + "PAIN001001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_SEPA04(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, ".xml", 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // BofA banka
                        case "B01O":

                            // Same PAIN001001 pattern and .xml extension as the SEPA branches,
                            // with its own writer.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false) + "PAIN001001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_BofA_01(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, ".xml", 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;
                        // CSOB banka
                        case "P01O":

                            // Six-character date slice plus 001 as in K01O, but the writer gets
                            // the fixed extension .csv and, like the C04O and C05O branches, sets
                            // a_bErrSoft.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "001";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_PP01_T(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, ".csv", 3, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName, out a_bErrSoft);

                            break;

                        case "M05O":

                            // Two-digit 01 stem and argument 2, matching the M01O family.
                            callaza_loc_sFileName = callaza_loc_sFilePrefix + CALLAZA_m_GetCurrentDateForSQL(false).Substring(2, 6) + "01";

                            if (!CALLAZA_m_CheckFile(callaza_loc_sFileName + callaza_loc_sFileSuffix))
                            {
                                callaza_loc_bOk = false;
                                break;
                            }

                            callaza_loc_bOk = CALLAZA_m_CreateFile_MC_CSOBCZ(callaza_a_sStrOut, callaza_loc_sFilePath, callaza_loc_sFileName, callaza_loc_sFileSuffix, 2, callaza_a_sPayMethCod, callaza_a_bGroupPayments, callaza_a_sSeries, out callaza_loc_sCompletedFileName);

                            break;

                        // An output code not listed above is rejected with a localized message; no
                        // file check or writer runs.
                        default:
                            callaza_loc_bOk = false;
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_CreateFileToBank_01");
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                            break;
                    }
                }

                // True here only when a branch ran its writer successfully; the messages and the
                // recording below happen only then.
                if (callaza_loc_bOk)
                {
                    // Localized success text whose %par1% placeholder receives the full file name
                    // and %par2% the series.
                    string callaza_loc_sCreateFileOk = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_CreateFileToBank_02");

                    // The newline is appended right after the file name is substituted, so the
                    // outcome text added later starts on a new line; %par2% is replaced afterwards
                    // and may sit anywhere in the template.
                    callaza_loc_sCreateFileOk = callaza_loc_sCreateFileOk.Replace("%par1%", callaza_loc_sCompletedFileName) + "\n";
                    callaza_loc_sCreateFileOk = callaza_loc_sCreateFileOk.Replace("%par2%", callaza_a_sSeries);

                    // Removes the directory so only the bare file name is recorded; with directory
                    // C:\Out\ and full name C:\Out\PAY123456001.txt the stored value is
                    // PAY123456001.txt. Replace removes every occurrence of the directory text,
                    // not only a leading one.
                    string callaza_loc_sEndFile = callaza_loc_sCompletedFileName.Replace(callaza_loc_sFilePath, "");

                    // Records the finished file for the payment type and series; only when this
                    // succeeds does the method return true.
                    if (CALLAZA_m_SaveFinished(a_sTypPlatby, callaza_a_sSeries, callaza_loc_sEndFile))
                    {
                        callaza_loc_bProcessResult= true;

                        // The follow-up text depends on the payment type: PLN and PPL each have
                        // their own localized message, and any other type adds nothing.
                        if (a_sTypPlatby == "PLN")
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_CreateFileToBank_03");

                        }
                        else if (a_sTypPlatby == "PPL")
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_CreateFileToBank_06"); 
                        }
                        else
                        {
                            callaza_i_sErrMsg = "";
                        }
                    }
                    else
                    {

                        // Recording failed: PLN and PPL get their own failure texts and other
                        // types none, while the file-created text is still part of the box shown
                        // below.
                        if (a_sTypPlatby == "PLN")
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_CreateFileToBank_04");

                        }
                        else if (a_sTypPlatby == "PPL")
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_CreateFileToBank_07");
                        }
                        else
                        {
                            callaza_i_sErrMsg = "";
                        }

                    }

                    // One box combines the creation text and the outcome text; callaza_i_sErrMsg
                    // keeps the outcome text afterwards because it is an instance field.
                    CALLAZA_p_SboApplication.MessageBox(callaza_loc_sCreateFileOk + callaza_i_sErrMsg, 1, "OK", "", "");

                }
            }

            catch (System.Exception ex)
            {
                // Only the exception text is shown. If the exception comes after
                // callaza_loc_bProcessResult was set to true, for example while loading or showing
                // the final message, the method still returns true.
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            return callaza_loc_bProcessResult;
        }

        // Create draft method
        public bool CALLAZA_m_CreateDraft(string callaza_a_sSeries)
        {
            bool callaza_loc_bProcessResult = false;

            try
            {
                // Saves the series as a draft; only on success is the localized confirmation shown
                // with the series in %par1% and true returned. A false result shows nothing here
                // and returns false, and an exception is shown as a message and also yields false.
                if (CALLAZA_m_SaveDraft(callaza_a_sSeries))
                {
                    callaza_loc_bProcessResult = true;
                    // The confirmation text stays in the shared callaza_i_sErrMsg field after the
                    // box is shown.
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_CreateDraft_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_a_sSeries);
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
                }
            }

            catch (System.Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }

            return callaza_loc_bProcessResult;
        }

        // Method to add form item
        public SAPbouiCOM.Item CALLAZA_m_FormItemAdd(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sName, SAPbouiCOM.BoFormItemTypes callaza_a_sboBoFormItemTypes, int callaza_a_iTop, int callaza_a_iLeft, int callaza_a_iWidth, int callaza_a_iHeight, string callaza_a_sLinkTo, bool callaza_a_bEnabled, bool callaza_a_bVisible, int callaza_a_iFromPane, int callaza_a_iToPane)
        {
            // Remains null only if Items.Add throws, and in that case the exception is rethrown,
            // so callers never receive null.
            SAPbouiCOM.Item callaza_loc_sboItem = null;

            try
            {
                // Items.Add needs a name not already used on the form; the new item is then given
                // position, size, state, link and panes in one place and returned so callers can
                // reach its Specific object.
                callaza_loc_sboItem = callaza_a_sboForm.Items.Add(callaza_a_sName, callaza_a_sboBoFormItemTypes);
                callaza_loc_sboItem.Top = callaza_a_iTop;
                callaza_loc_sboItem.Left = callaza_a_iLeft;
                callaza_loc_sboItem.Width = callaza_a_iWidth;
                callaza_loc_sboItem.Height = callaza_a_iHeight;
                callaza_loc_sboItem.Enabled = callaza_a_bEnabled;
                callaza_loc_sboItem.Visible = callaza_a_bVisible;
                // LinkTo takes the UID of the item this one is attached to.
                callaza_loc_sboItem.LinkTo = callaza_a_sLinkTo;
                // FromPane and ToPane bound the pane levels in which the item is shown; when the
                // form's PaneLevel lies outside this range the item is hidden.
                callaza_loc_sboItem.FromPane = callaza_a_iFromPane;
                callaza_loc_sboItem.ToPane = callaza_a_iToPane;
                // Changing this item's value does not move the form into update mode, so helper
                // fields added this way do not mark the form as modified.
                callaza_loc_sboItem.AffectsFormMode = false;
            }

            catch (System.Exception callaza_loc_exError)
            {
                throw callaza_loc_exError;
            }

            return callaza_loc_sboItem;
        }

        // Method to get an option value
        public string CALLAZA_m_GetOption(string callaza_a_sModul, string callaza_a_sVariable)
        {
            string callaza_loc_sResult = "";

            try
            {
                // Puts the module into the option query template; a null module becomes an empty
                // string and each single quote is doubled so the value stays inside its SQL string
                // literal, turning a'b into a''b.
                string callaza_loc_sSelect = callaza_i_sSelectOption.Replace("callaza_parameter1", (callaza_a_sModul ?? "").Replace("'", "''"));

                // The variable name is upper-cased before substitution, so the caller's casing
                // does not matter; a null variable name throws here and is rethrown.
                callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", callaza_a_sVariable.ToUpper().Replace("'", "''"));

                // Only the first value the query yields is returned.
                callaza_loc_sResult = CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect);
            }

            catch (System.Exception callaza_loc_exError)
            {
                throw callaza_loc_exError;
            }

            return callaza_loc_sResult;
        }

        // Adds a row to UserDataSource
        public void CALLAZA_m_SetMatrixUserDataSources(SAPbouiCOM.Form callaza_a_sboForm, SAPbouiCOM.Matrix callaza_a_sboMatrix, string callaza_a_sMtxRowID, System.Data.DataTable callaza_a_dtValuesUDS)
        {
            // Overlays per-row UserDataSource values onto rows already in the matrix without
            // touching its DBDataSource: each row is read with GetLineData, given its 1-based row
            // number and the values from the DataTable row with the matching 0-based index, then
            // written back with SetLineData.
            try
            {
                // Get row count
                int callaza_loc_iMxRwCnt = callaza_a_sboMatrix.RowCount;

                // An empty matrix is left untouched, and the row-ID UserDataSource is only looked
                // up when there is at least one row.
                if (callaza_loc_iMxRwCnt > 0)
                {
                    // Get UserDataSources
                    SAPbouiCOM.UserDataSources callaza_loc_sboUserDataSources = callaza_a_sboForm.DataSources.UserDataSources;
                    SAPbouiCOM.UserDataSource callaza_loc_sboUserDataSource = callaza_loc_sboUserDataSources.Item(callaza_a_sMtxRowID);

                    // Matrix rows are 1-based and DataTable rows 0-based, so matrix row 1 takes
                    // DataTable row 0; the DataTable needs at least as many rows as the matrix or
                    // Rows[i] throws.
                    for (int i = 0; i < callaza_loc_iMxRwCnt; i++)
                    {
                        // Loading the row into the bound data sources first means columns not set
                        // below keep their contents when SetLineData writes the row back.
                        callaza_a_sboMatrix.GetLineData(i + 1);
                        
                        // Row ID
                        callaza_loc_sboUserDataSource.ValueEx = (i + 1).ToString();

                        if (callaza_a_dtValuesUDS != null)
                        { 
                            // Each DataTable column must match a UserDataSource UID on the form;
                            // values are stored as text via ToString, so DBNull becomes an empty
                            // string.
                            foreach (System.Data.DataColumn callaza_loc_dcRemitZVU in callaza_a_dtValuesUDS.Columns)
                            {
                                callaza_loc_sboUserDataSources.Item(callaza_loc_dcRemitZVU.ColumnName).ValueEx = callaza_a_dtValuesUDS.Rows[i][callaza_loc_dcRemitZVU].ToString();
                            }
                        }

                        // Without SetLineData the changed data-source values would not reach the
                        // displayed row.
                        callaza_a_sboMatrix.SetLineData(i + 1);
                    }
                }
            }

            catch (System.Exception callaza_loc_exError)
            {
                throw callaza_loc_exError;
            }

        }

        // Method that fills UFD with DBDS and UserDataSource
        public void CALLAZA_m_SetMatrixFromDataSources(SAPbouiCOM.Form callaza_a_sboForm, SAPbouiCOM.Matrix callaza_a_sboMatrix, SAPbouiCOM.DBDataSource callaza_a_sboDBDataSource, string callaza_a_sConditionAlias, SAPbouiCOM.BoConditionOperation callaza_a_sboConditionOperation, string callaza_a_sConditionValue, string callaza_a_sMtxRowID, System.Data.DataTable callaza_a_dtValuesUDS)
        {
            // Reloads the matrix from its DBDataSource filtered by a single condition, then
            // overlays row IDs and UserDataSource values row by row in the same way as
            // CALLAZA_m_SetMatrixUserDataSources.
            try
            {
                // Clearing first means a query that returns no records leaves the matrix empty
                // instead of still showing the previous rows.
                callaza_a_sboMatrix.Clear();

                SAPbouiCOM.Conditions callaza_loc_sboConditions = new SAPbouiCOM.ConditionsClass();
                SAPbouiCOM.Condition callaza_loc_sboCondition = callaza_loc_sboConditions.Add();

                callaza_loc_sboCondition.Alias = callaza_a_sConditionAlias;

                callaza_loc_sboCondition.Operation = callaza_a_sboConditionOperation;

                // co_NOT_NULL takes no comparison value, so CondVal is set only for the other
                // operators.
                if (callaza_a_sboConditionOperation != SAPbouiCOM.BoConditionOperation.co_NOT_NULL)
                {
                    callaza_loc_sboCondition.CondVal = callaza_a_sConditionValue;
                }

                // Query replaces the DBDataSource contents with the records matching the one
                // condition.
                callaza_a_sboDBDataSource.Query(callaza_loc_sboConditions);

                // Zero matching records skip the load and the row loop entirely.
                if (callaza_a_sboDBDataSource.Size > 0)
                {
                    // After loading, the matrix holds one row per DBDataSource record, which is
                    // why RowCount is read only after this call.
                    callaza_a_sboMatrix.LoadFromDataSource();

                    // Get row count
                    int callaza_loc_iMxRwCnt = callaza_a_sboMatrix.RowCount;

                    // Get UserDataSources
                    SAPbouiCOM.UserDataSources callaza_loc_sboUserDataSources = callaza_a_sboForm.DataSources.UserDataSources;
                    SAPbouiCOM.UserDataSource callaza_loc_sboUserDataSource = callaza_loc_sboUserDataSources.Item(callaza_a_sMtxRowID);

                    // DataTable row i supplies matrix row i + 1, so a non-null DataTable must hold
                    // at least as many rows as the query returned.
                    for (int i = 0; i < callaza_loc_iMxRwCnt; i++)
                    {
                        callaza_a_sboMatrix.GetLineData(i + 1);

                        // Row ID
                        callaza_loc_sboUserDataSource.ValueEx = (i + 1).ToString();

                        if (callaza_a_dtValuesUDS != null)
                        {
                            foreach (System.Data.DataColumn callaza_loc_dcRemitZVU in callaza_a_dtValuesUDS.Columns)
                            {
                                callaza_loc_sboUserDataSources.Item(callaza_loc_dcRemitZVU.ColumnName).ValueEx = callaza_a_dtValuesUDS.Rows[i][callaza_loc_dcRemitZVU].ToString();
                            }
                        }

                        callaza_a_sboMatrix.SetLineData(i + 1);
                    }
                }
            }

            catch (System.Exception callaza_loc_exError)
            {
                throw callaza_loc_exError;
            }
        }

        // Method that fills single row of UFD with DBDS and UserDataSource
        public void CALLAZA_m_SetMatrixRowFromDataSources(SAPbouiCOM.Form callaza_a_sboForm, SAPbouiCOM.Matrix callaza_a_sboMatrix, SAPbouiCOM.DBDataSource callaza_a_sboDBDataSource, int callaza_a_iRow, string callaza_a_sMtxRowID, System.Collections.Hashtable callaza_a_htNamesAndValuesDBDS = null, System.Collections.Hashtable callaza_a_htNamesAndValuesUDS = null)
        {
            // Updates one matrix row: DBDataSource values are written by field name, the data
            // source is pointed at that record, the row-ID and UserDataSource values are set, and
            // SetLineData pushes everything into the row.
            try
            {
                if (callaza_a_htNamesAndValuesDBDS != null)
                {
                    foreach (System.Collections.DictionaryEntry callaza_loc_deValue in callaza_a_htNamesAndValuesDBDS)
                    {
                        // The matrix row is 1-based and DBDataSource records 0-based, so
                        // callaza_a_iRow 3 writes record 2.
                        callaza_a_sboDBDataSource.SetValue(callaza_loc_deValue.Key.ToString(), callaza_a_iRow - 1, callaza_loc_deValue.Value.ToString());
                    }
                }

                // Points the DBDataSource at the same record so that SetLineData below writes this
                // record's values into the row.
                callaza_a_sboDBDataSource.Offset = callaza_a_iRow - 1;

                // Get UserDataSources
                SAPbouiCOM.UserDataSources callaza_loc_sboUserDataSources = callaza_a_sboForm.DataSources.UserDataSources;

                // Row ID
                callaza_loc_sboUserDataSources.Item(callaza_a_sMtxRowID).ValueEx = callaza_a_iRow.ToString();

                // Both hashtables are optional; with neither given, only the row ID and the record
                // at the offset reach the row.
                if (callaza_a_htNamesAndValuesUDS != null)
                {
                    foreach (System.Collections.DictionaryEntry callaza_loc_deValue in callaza_a_htNamesAndValuesUDS)
                    {
                        // Keys must be UserDataSource UIDs; values are converted with ToString, so
                        // a null value throws and is rethrown.
                        callaza_loc_sboUserDataSources.Item(callaza_loc_deValue.Key.ToString()).ValueEx = callaza_loc_deValue.Value.ToString();
                    }
                }

                callaza_a_sboMatrix.SetLineData(callaza_a_iRow);
            }

            catch (System.Exception callaza_loc_exError)
            {
                throw callaza_loc_exError;
            }
        }

        /// <summary>
        /// Rebuilds both the DBDataSource and the matrix from a DataTable: each DataTable row
        /// becomes a new record and matrix row, every column is routed by name to a UserDataSource
        /// first, else to a DBDataSource field, else ignored, and SetLineData commits each row.
        /// </summary>
        public void CALLAZA_m_SetMatrixDataSources(SAPbouiCOM.Form callaza_a_sboForm, SAPbouiCOM.Matrix callaza_a_sboMatrix, SAPbouiCOM.DBDataSource callaza_a_sboDBDataSource, string callaza_a_sMtxRowID, System.Data.DataTable callaza_a_dtValues)
        {
            try
            {
                // Both are emptied first so that record index i and matrix row i + 1 correspond
                // throughout the loop.
                callaza_a_sboDBDataSource.Clear();

                callaza_a_sboMatrix.Clear();

                // Get row count
                int callaza_loc_iCount = callaza_a_dtValues.Rows.Count;

                if (callaza_loc_iCount > 0)
                {
                    // Names of all form UserDataSources except the row-ID one, so a DataTable
                    // column with that name cannot overwrite the row number through the
                    // UserDataSource branch.
                    System.Collections.ArrayList callaza_loc_alUDSNames = new System.Collections.ArrayList();

                    // Get UserDataSources
                    SAPbouiCOM.UserDataSources callaza_loc_sboUserDataSources = callaza_a_sboForm.DataSources.UserDataSources;

                    foreach (SAPbouiCOM.UserDataSource callaza_loc_sboUDSItem in callaza_loc_sboUserDataSources)
                    {
                        if (callaza_loc_sboUDSItem.UID != callaza_a_sMtxRowID)
                        {
                            callaza_loc_alUDSNames.Add(callaza_loc_sboUDSItem.UID);
                        }
                    }

                    // DBDataSource field names, used to route the columns that are not
                    // UserDataSources.
                    System.Collections.ArrayList callaza_loc_alDBDSNames = new System.Collections.ArrayList();

                    foreach (SAPbouiCOM.Field callaza_loc_sboDBDSItem in callaza_a_sboDBDataSource.Fields)
                    {
                        callaza_loc_alDBDSNames.Add(callaza_loc_sboDBDSItem.Name);
                    }

                    SAPbouiCOM.UserDataSource callaza_loc_sboUserDataSource = callaza_loc_sboUserDataSources.Item(callaza_a_sMtxRowID);
                    
                    string callaza_loc_sColName;
                    
                    System.Data.DataRow callaza_loc_drRow;

                    for (int i = 0; i < callaza_loc_iCount; i++)
                    {
                        // InsertRecord(i) adds a record at position i, which after the Clear above
                        // is the end of the source; Offset then selects it so SetLineData takes
                        // its values.
                        callaza_a_sboDBDataSource.InsertRecord(i);

                        callaza_a_sboDBDataSource.Offset = i;

                        // Adds the matrix row that belongs to the new record; its contents arrive
                        // through SetLineData at the end of the iteration.
                        callaza_a_sboMatrix.AddRow();

                        // Row ID
                        callaza_loc_sboUserDataSource.ValueEx = (i + 1).ToString();

                        callaza_loc_drRow = callaza_a_dtValues.Rows[i];

                        foreach (System.Data.DataColumn callaza_loc_dcRemitZVU in callaza_a_dtValues.Columns)
                        {
                            callaza_loc_sColName = callaza_loc_dcRemitZVU.ColumnName;

                            // A column present both as a UserDataSource and as a DBDataSource
                            // field goes only to the UserDataSource; a column matching neither is
                            // skipped without error.
                            if (callaza_loc_alUDSNames.Contains(callaza_loc_sColName))
                            {
                                callaza_loc_sboUserDataSources.Item(callaza_loc_sColName).ValueEx = callaza_loc_drRow[callaza_loc_sColName].ToString();
                            }
                            else if (callaza_loc_alDBDSNames.Contains(callaza_loc_sColName))
                            {
                                // Stored as text on record i, so DBNull becomes an empty string.
                                callaza_a_sboDBDataSource.SetValue(callaza_loc_sColName, i, callaza_loc_drRow[callaza_loc_sColName].ToString());
                            }

                        }

                        // Commits the record at the current offset and the UserDataSource values
                        // to matrix row i + 1.
                        callaza_a_sboMatrix.SetLineData(i + 1);

                    }
                }
            }

            catch (System.Exception callaza_loc_exError)
            {
                throw callaza_loc_exError;
            }
        }

        // Method that compares unique barcode codes
        public int CALLAZA_m_GetBarCodeDupl(string callaza_loc_sCode)
        {
            int callaza_loc_inResult = 0;

            try
            {
                string callaza_loc_sSelect = callaza_i_sSelectDuplOSCN.Replace("callaza_parameter", (callaza_loc_sCode ?? "").Replace("'", "''"));
                callaza_loc_inResult = CALLAZA_m_ParseInt(CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect));
            }

            catch (System.Exception callaza_loc_exError)
            {
                throw callaza_loc_exError;
            }

            return callaza_loc_inResult;
        }

        /// <summary>
        /// Marks matrix columns as mandatory in the add-on's form wrapper by giving each listed
        /// column an error prefix built from its on-screen title; a column titled Amount gets
        /// Amount:. Every listed ID must exist both in the matrix and in the wrapper's column
        /// collection, otherwise a lookup throws and is rethrown.
        /// </summary>
        public void CALLAZA_m_SetMandatoryColumns(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrix, System.Collections.ArrayList callaza_a_alColumns)
        {
            try
            {
                // The wrapper for the same form holds the per-matrix and per-column settings on
                // which the mandatory text is stored.
                CALLAZA.Base.Form.CALLAZA_Form callaza_loc_callazaForm = CALLAZA_m_ConvertSboFormCallazaForm(callaza_a_sboForm);

                SAPbouiCOM.Matrix callaza_loc_sboMatrix = (SAPbouiCOM.Matrix)callaza_a_sboForm.Items.Item(callaza_a_sMatrix).Specific;

                for (int i = 0; i < callaza_a_alColumns.Count; i++)
                {
                    // The caption is read from the live matrix column, so the stored text follows
                    // whatever title the column shows at the time of the call.
                    SAPbouiCOM.Column callaza_loc_sboColumn = callaza_loc_sboMatrix.Columns.Item(callaza_a_alColumns[i].ToString());

                    callaza_loc_callazaForm.CALLAZA_p_Matrixes[callaza_a_sMatrix].CALLAZA_p_ColumnsMtx[callaza_a_alColumns[i].ToString()].CALLAZA_p_MandatoryErrMsg = callaza_loc_sboColumn.TitleObject.Caption + ":";

                }
            }

            catch (System.Exception callaza_loc_exError)
            {
                throw callaza_loc_exError;
            }

        }

    }

}
