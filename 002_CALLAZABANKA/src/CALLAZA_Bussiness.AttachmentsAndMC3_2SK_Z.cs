using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using CALLAZA.Base;

namespace CALLAZA.BANKA
{
    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        #region m_AddAttachments
        /// <summary>
        /// Adds the file as a new attachment entry (data API Attachments2) and returns its entry for m_SendEMail.
        /// false when the file is missing; a refused Add throws, like m_SendEMail.
        /// </summary>
        public bool m_AddAttachments(string callaza_a_sDirectory, string callaza_a_sFileName, out int callaza_a_iEntry)
        {
            callaza_a_iEntry = 0;
            string callaza_l_sFile = Path.Combine(callaza_a_sDirectory, callaza_a_sFileName);
            if (!File.Exists(callaza_l_sFile))
            {
                return false;
            }

            try
            {
                SAPbobsCOM.Attachments2 callaza_l_sboAtt = (SAPbobsCOM.Attachments2)CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAttachments2);
                callaza_l_sboAtt.Lines.SourcePath = Path.GetDirectoryName(callaza_l_sFile);
                callaza_l_sboAtt.Lines.FileName = Path.GetFileNameWithoutExtension(callaza_l_sFile);
                callaza_l_sboAtt.Lines.FileExtension = Path.GetExtension(callaza_l_sFile).TrimStart('.');
                callaza_l_sboAtt.Lines.Override = SAPbobsCOM.BoYesNoEnum.tYES;
                if (callaza_l_sboAtt.Add() != 0)
                {
                    int callaza_l_iErr;
                    string callaza_l_sErr;
                    CALLAZA_p_SboCompany.GetLastError(out callaza_l_iErr, out callaza_l_sErr);
                    throw new Exception(callaza_l_sErr);
                }
                callaza_a_iEntry = CALLAZA_m_ParseInt(CALLAZA_p_SboCompany.GetNewObjectKey());
            }
            catch (Exception ex)
            {
                throw new Exception("m_AddAttachments: " + ex.Message);
            }
            return callaza_a_iEntry > 0;
        }
        #endregion

        #region m_VerifyBankSK8180
        /// <summary>
        /// The OUD accounts are added with bank 8180 (SK, state treasury): the bank must exist in the bank setup.
        /// </summary>
        public bool m_VerifyBankSK8180(out string a_sErrMsg)
        {
            a_sErrMsg = "";
            try
            {
                if (CALLAZA_m_GetFirstValueFromRecord("SELECT COUNT(*) FROM \"ODSC\" WHERE \"CountryCod\" = N'SK' AND \"BankCode\" = N'8180'") != "0")
                {
                    return true;
                }
                a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "m_VerifyBankSK8180_01");
            }
            catch (Exception ex)
            {
                a_sErrMsg = ex.Message;
            }
            return false;
        }
        #endregion

        #region CALLAZA_m_CreateFile_MC3_2SK_Z
        /// <summary>
        /// MultiCash foreign payments for a Slovak account (.CFA): the blocks of MC3_2CZ_Z, with the own account of the
        /// "239" statement (S11, no leading zeros), header total and count of S145 and the long (35) variable symbol:
        /// grouped payments list the references of their documents (S146) in :70:.
        /// </summary>
        private bool CALLAZA_m_CreateFile_MC3_2SK_Z(string callaza_a_sStrOut, string callaza_a_sPathOut, string callaza_a_sFileName, string callaza_a_sExt, int callaza_a_iLength, string callaza_a_sPayMethCod, bool callaza_a_bGroupPayments, string callaza_a_sSeries, out string callaza_a_sOutputFile)
        {
            bool bResult = false;
            callaza_a_sOutputFile = "";
            StreamWriter writer = null;
            callaza_a_sExt = ".CFA";
            try
            {
                string sSeries = callaza_a_sSeries.Replace("'", "''");
                string sSelect = this.callaza_i_sSelectPLPR_01.Replace("callaza_parameter(Series)", sSeries).Replace("callaza_parameter(Grouped)", callaza_a_bGroupPayments ? "1" : "0");
                DataTable dtPayments = base.CALLAZA_m_GetDataTable(sSelect);
                if ((dtPayments != null) && (dtPayments.Rows.Count == 1) && (dtPayments.Columns.Count == 1) && (dtPayments.Columns[0].ColumnName == "ERR"))
                {
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, "CALLAZA_SP", dtPayments.Rows[0][0].ToString()).Replace("%par1%", "\r\n");
                    base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "OK", "", "");
                    return bResult;
                }
                if (!this.CALLAZA_m_GetNextFileNameDB(callaza_a_sStrOut, callaza_a_sPathOut, callaza_a_sFileName, callaza_a_sExt, callaza_a_iLength, callaza_a_sSeries, out callaza_a_sFileName))
                {
                    return bResult;
                }
                writer = new StreamWriter(callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt, false, Encoding.GetEncoding(852));
                callaza_a_sOutputFile = callaza_a_sPathOut + callaza_a_sFileName + callaza_a_sExt;
                StreamWriter w = writer;
                Action<string> line = s => w.WriteLine(base.CALLAZA_m_PrekodujRetazec(s, "", false));
                Func<string, int, string> cut = (s, n) => s.ToUpper().PadRight(n, ' ').Substring(0, n).Trim();

                Hashtable htMyBank = this.CALLAZA_m_GetMyBankInfo(callaza_a_sPayMethCod, true);
                string sMyAccount = htMyBank["account"].ToString();
                string sCompany = "";
                this.CALLAZA_m_GetAdminInfo("CompanyName", ref sCompany);
                sCompany = cut(sCompany, 35);
                string[] address = new string[3];
                this.CALLAZA_m_GetCompanyAddresses(out address[0], out address[1], out address[2], false);

                DataTable dtTotal = base.CALLAZA_m_GetDataTable(this.callaza_i_sSelectMC3_2_05.Replace("callaza_parameter(Series)", sSeries));
                string sTotal = dtTotal.Rows.Count > 0 ? dtTotal.Rows[0]["Amount"].ToString() : "0";

                line("");
                line(":01:");
                line(":02:" + base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(sTotal), 2, false).Replace(".", ",").PadRight(17, ' '));
                line(":03:" + dtPayments.Rows.Count.ToString().PadLeft(5, '0'));
                string sValue = htMyBank["swift"].ToString().ToUpper();
                line(":04:" + sValue.PadRight(sValue.Length <= 8 ? 8 : 11, ' '));
                line(":05:" + sCompany);
                foreach (string a in address)
                {
                    if (cut(a, 35) != "") line(cut(a, 35));
                }
                line(":07:" + callaza_a_sFileName + callaza_a_sExt);

                int iRecord = 0;
                foreach (DataRow row in dtPayments.Rows)
                {
                    iRecord++;
                    Hashtable htBP = this.CALLAZA_m_GetBPInfo(row["CardCode"].ToString());
                    Hashtable htBPBank = this.CALLAZA_m_GetBPBankInfo(row);
                    sValue = htBPBank["swift"].ToString().ToUpper();
                    sValue = sValue.Length <= 8 ? sValue.PadRight(8, 'X') + "AXXX" : sValue.PadRight(11, 'X').Substring(0, 8) + "A" + sValue.PadRight(11, 'X').Substring(8, 3);
                    line((iRecord == 1 ? "" : "-}$") + "{1:F01" + htMyBank["bankcode"].ToString().PadLeft(4, '0').Substring(0, 4) + "XXXXAXXX0001000001}{2:I100" + sValue + "N1}{4:");
                    line(":20:" + row["Avizo"].ToString().PadRight(16, ' ').Substring(0, 16));
                    sValue = row["DueDate"].ToString();
                    line(":32A:" + sValue.Substring(2, 6) + row["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper()
                         + base.CALLAZA_m_TransformNumberToString(base.CALLAZA_m_ParseDecimal(row["Amount"].ToString()), 2, false).Replace(".", ","));
                    line(":50:" + sCompany);
                    foreach (string a in address)
                    {
                        if (cut(a, 35) != "") line(cut(a, 35));
                    }
                    // own account as the special statement gives it ("prefix-number" without leading zeros)
                    line(":52D:" + sMyAccount);
                    line(row["Charges"].ToString() == "BN2" ? "0000000000000000" : sMyAccount);
                    sValue = row["DocCur"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper();
                    line(sValue + " " + sValue);
                    line((row["ConsSym"].ToString() != "" ? row["ConsSym"].ToString().PadLeft(4, '0').Substring(1, 3) : "120") + " "
                         + htBP["countrycode"].ToString().PadRight(2, ' ').Substring(0, 2).ToUpper() + " "
                         + htBPBank["countrycode"].ToString().PadRight(2, ' ').Substring(0, 2).ToUpper());
                    sValue = htBPBank["swift"].ToString().ToUpper();
                    line(":57A:" + sValue.PadRight(sValue.Length <= 8 ? 8 : 11, ' '));
                    sValue = htBPBank["name"].ToString().ToUpper();
                    line(":57D:" + (sValue.Length > 35 ? sValue.Substring(0, 35) : sValue));
                    if (sValue.Length > 35) line(cut(sValue.Substring(35), 35));
                    if (cut(htBPBank["street"].ToString(), 35) != "") line(cut(htBPBank["street"].ToString(), 35));
                    if (cut(htBPBank["city"].ToString(), 35) != "") line(cut(htBPBank["city"].ToString(), 35));
                    line(":59:/" + row["IBAN"].ToString().Replace(" ", "").ToUpper());
                    sValue = (htBP["BNBU"].ToString().ToUpper() == "Y" ? htBPBank["acctname"] : htBP["name"]).ToString().ToUpper();
                    line(sValue.Length > 35 ? sValue.Substring(0, 35) : sValue);
                    if (sValue.Length > 35) line(cut(sValue.Substring(35), 35));
                    if (cut(htBP["street"].ToString(), 35) != "") line(cut(htBP["street"].ToString(), 35));
                    if (cut(htBP["city"].ToString(), 35) != "") line(cut(htBP["city"].ToString(), 35));

                    // :70: the long variable symbol (35); grouped: one reference a line, at most 4 lines
                    ArrayList alRef = new ArrayList();
                    if (callaza_a_bGroupPayments)
                    {
                        sSelect = this.callaza_i_sSelectMC3_2_06.Replace("callaza_parameter(Series)", sSeries);
                        foreach (string col in new string[] { "CardCode", "DueDate", "IBAN", "DocCur" })
                        {
                            sSelect = sSelect.Replace("callaza_parameter(" + col + ")", row[col].ToString().Replace("'", "''"));
                        }
                        foreach (DataRow drRef in base.CALLAZA_m_GetDataTable(sSelect).Rows)
                        {
                            sValue = (drRef["RefNum"].ToString().Trim() != "" ? drRef["RefNum"] : drRef["VarSym"]).ToString().Trim();
                            if (sValue != "" && alRef.Count < 4 && !alRef.Contains(sValue)) alRef.Add(sValue);
                        }
                    }
                    if (alRef.Count < 2)
                    {
                        alRef.Clear();
                        alRef.Add(row["VarSym"].ToString().Trim());
                    }
                    for (int i = 0; i < alRef.Count; i++)
                    {
                        sValue = alRef[i].ToString();
                        line((i == 0 ? ":70:" : "") + (sValue.Length > 35 ? sValue.Substring(0, 35) : sValue));
                    }
                    line(":71A:" + row["Charges"].ToString().PadRight(3, ' ').Substring(0, 3).ToUpper());
                    line(":72:01 00 00 00");
                    line("".PadRight(35, ' '));
                    line((row["Pozn"].ToString() != "" ? row["Pozn"].ToString() : row["VarSym"].ToString()).PadRight(35, ' '));
                    if (iRecord == dtPayments.Rows.Count)
                    {
                        line("-}");
                    }
                }
                writer.Flush();
                writer.Close();
                File.SetAttributes(callaza_a_sOutputFile, FileAttributes.ReadOnly | FileAttributes.Archive);
                bResult = true;
            }
            catch (Exception exception)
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
                        base.CALLAZA_m_ExecSQLCommand(this.callaza_i_sSelectDeleteBABO1.Replace("callaza_parameter", callaza_a_sSeries.Replace("'", "''")));
                    }
                }
                catch
                {
                }
                base.CALLAZA_p_SboApplication.MessageBox(exception.Message, 1, "", "", "");
            }
            return bResult;
        }
        #endregion
    }
}
