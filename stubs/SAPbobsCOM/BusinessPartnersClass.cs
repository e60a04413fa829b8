// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: a business partner (OCRD) with its bank accounts (OCRB).
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    public class BusinessPartnersClass : BusinessPartners
    {
        private readonly CompanyClass callaza_i_company;
        private LinesClass callaza_i_card = new LinesClass();
        private LinesClass callaza_i_banks = new LinesClass();

        internal BusinessPartnersClass(CompanyClass company) { callaza_i_company = company; }

        public string CardCode { get { return Convert.ToString(callaza_i_card.Get("CardCode")); } }
        public string CardName { get { return Convert.ToString(callaza_i_card.Get("CardName")); } }
        public BPBankAccounts BPBankAccounts { get { return callaza_i_banks; } }
        public UserFields UserFields { get { return callaza_i_card; } }

        private List<KeyValuePair<string, string>> UserColumns(string table)
        {
            return callaza_i_company.Columns(table).Where(c => c.Key.StartsWith("U_")).ToList();
        }

        public bool GetByKey(string CardCode)
        {
            Dictionary<string, object> l_row = callaza_i_company.Row("SELECT * FROM OCRD WHERE CardCode = @c", CardCode);
            if (l_row == null) return false;
            callaza_i_card = new LinesClass(UserColumns("OCRD"));
            callaza_i_card.Lines.Add(l_row);
            callaza_i_card.SetCurrentLine(0);
            callaza_i_banks = new LinesClass(UserColumns("OCRB"));
            TSqlResult l_res = callaza_i_company.Query("SELECT * FROM OCRB WHERE CardCode = @c ORDER BY AbsEntry", CardCode);
            foreach (object[] l_r in l_res.Rows)
            {
                callaza_i_banks.Add();
                for (int i = 0; i < l_res.Names.Length; i++) callaza_i_banks.Lines[callaza_i_banks.Count - 1][l_res.Names[i]] = l_r[i] is DBNull ? null : l_r[i];
            }
            if (callaza_i_banks.Count > 0) callaza_i_banks.SetCurrentLine(0);
            return true;
        }

        /// <summary>
        /// Writes every known OCRD column of the loaded row, then inserts or updates each bank
        /// line, without the business checks SAP Business One runs before saving a partner.
        /// </summary>
        public int Update()
        {
            return callaza_i_company.Guard(() =>
            {
                if (CardCode == "") return callaza_i_company.Error(-2028, "No matching records found (OCRD)");
                callaza_i_company.Write("OCRD", callaza_i_card.Lines[0], "CardCode");
                foreach (Dictionary<string, object> l_line in callaza_i_banks.Filled)
                {
                    l_line["CardCode"] = CardCode;
                    if (l_line.ContainsKey("AbsEntry") && l_line["AbsEntry"] != null) callaza_i_company.Write("OCRB", l_line, "AbsEntry");
                    else
                    {
                        callaza_i_company.Write("OCRB", l_line);
                        l_line["AbsEntry"] = callaza_i_company.Scalar("SELECT last_insert_rowid()");
                    }
                }
                return callaza_i_company.Ok();
            });
        }
    }
}
