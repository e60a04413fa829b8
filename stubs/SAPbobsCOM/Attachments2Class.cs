// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: attachments, one entry with its files (ATC1).
using System;
using System.Collections.Generic;
using System.IO;

namespace SAPbobsCOM
{
    public class Attachments2Class : Attachments2
    {
        private readonly CompanyClass callaza_i_company;
        private LinesClass callaza_i_lines = new LinesClass();

        internal Attachments2Class(CompanyClass company) { callaza_i_company = company; }

        public Attachments2_Lines Lines { get { return callaza_i_lines; } }

        public int Add()
        {
            return callaza_i_company.Guard(() =>
            {
                int l_iEntry = Convert.ToInt32(callaza_i_company.Scalar("SELECT IFNULL(MAX(AbsEntry), 0) + 1 FROM ATC1"));
                int l_iRet = Save(l_iEntry);
                if (l_iRet == 0) callaza_i_company.NewObjectKey = l_iEntry.ToString();
                return l_iRet;
            });
        }

        private int Save(int entry)
        {
            List<Dictionary<string, object>> l_lines = new List<Dictionary<string, object>>(callaza_i_lines.Filled);
            if (l_lines.Count == 0) return callaza_i_company.Error(-5002, "No attachment lines");
            foreach (Dictionary<string, object> l_l in l_lines)
            {
                string l_sFile = Path.Combine(Convert.ToString(Get(l_l, "srcPath")), Get(l_l, "FileName") + (Get(l_l, "FileExt") == "" ? "" : "." + Get(l_l, "FileExt")));
                if (!File.Exists(l_sFile)) return callaza_i_company.Error(-1, "Source file does not exist: " + l_sFile);
            }
            // Stores the source folder as the target path and copies no file. SAP Business One
            // copies each file into the company's attachments folder.
            for (int i = 0; i < l_lines.Count; i++)
                callaza_i_company.Query("INSERT INTO ATC1 (AbsEntry, Line, srcPath, trgtPath, FileName, FileExt, Date, UsrID, Override) VALUES (@a, @l, @s, @s, @f, @e, @d, @u, @o)",
                    entry, i + 1, Get(l_lines[i], "srcPath"), Get(l_lines[i], "FileName"), Get(l_lines[i], "FileExt"), DateTime.Today.ToString("yyyyMMdd"), callaza_i_company.UserSignature, Get(l_lines[i], "Override") == "" ? "N" : Get(l_lines[i], "Override"));
            return callaza_i_company.Ok();
        }

        private static string Get(Dictionary<string, object> line, string column)
        {
            object l_v;
            return line.TryGetValue(column, out l_v) ? Convert.ToString(l_v) : "";
        }
    }
}
