using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CALLAZA.QUAMEZO;

namespace CALLAZA.Tests
{
    /// <summary>
    /// The program as the client starts it (Main without the message loop), on a company file of its own;
    /// the user's actions go through the stand-in client's console commands.
    /// </summary>
    public class CALLAZA_Client
    {
        private static readonly object callaza_i_oLock = new object();
        private static string callaza_i_sUpgraded;

        public string File { get; private set; }
        public CALLAZA_MainAddOn MainAddOn { get; private set; }
        public SAPbouiCOM.ApplicationClass App { get; private set; }

        /// <summary>Starts on a fresh company (upgraded = false) or on a copy of one the generator has upgraded.</summary>
        public CALLAZA_Client(bool callaza_a_bUpgraded = true)
        {
            File = Path.Combine(Path.GetTempPath(), "callaza_" + Guid.NewGuid().ToString("N") + ".db");
            if (callaza_a_bUpgraded) System.IO.File.Copy(Upgraded(), File);
            Start();
        }

        public void Start()
        {
            MainAddOn = new CALLAZA_MainAddOn(File);
            MainAddOn.CALLAZA_m_Start();
            App = (SAPbouiCOM.ApplicationClass)MainAddOn.CALLAZA_p_SboApplication;
        }

        /// <summary>Runs the console commands, returns what the client printed.</summary>
        public string Do(params string[] callaza_a_asCommands)
        {
            StringBuilder l_sb = new StringBuilder();
            foreach (string l_sCommand in callaza_a_asCommands) l_sb.Append(App.Execute(l_sCommand));
            return l_sb.ToString();
        }

        /// <summary>First column of the first row of a query on the company database, "" when there is none.</summary>
        public string Value(string callaza_a_sSql)
        {
            SAPbobsCOM.Recordset l_rs = (SAPbobsCOM.Recordset)MainAddOn.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oRecordset);
            l_rs.DoQuery(callaza_a_sSql);
            return l_rs.RecordCount == 0 ? "" : Convert.ToString(l_rs.Fields.Item(0).Value);
        }

        /// <summary>Waits for a condition a worker thread of the program brings about.</summary>
        public static bool WaitFor(Func<bool> callaza_a_fCondition, int callaza_a_iSeconds = 60)
        {
            DateTime l_dtEnd = DateTime.Now.AddSeconds(callaza_a_iSeconds);
            while (DateTime.Now < l_dtEnd)
            {
                if (callaza_a_fCondition()) return true;
                Thread.Sleep(200);
            }
            return callaza_a_fCondition();
        }

        /// <summary>A company file upgraded once by the generator (job Q2) with the bank segment activated (job Q3),
        /// copied for each test that needs it.</summary>
        public static string Upgraded()
        {
            lock (callaza_i_oLock)
            {
                if (callaza_i_sUpgraded == null)
                {
                    CALLAZA_Client l_client = new CALLAZA_Client(false);
                    l_client.Upgrade();
                    l_client.Restart();
                    l_client.SetSegment(true);
                    l_client.Stop();
                    callaza_i_sUpgraded = l_client.File + ".upgraded";
                    System.IO.File.Copy(l_client.File, callaza_i_sUpgraded);
                }
                return callaza_i_sUpgraded;
            }
        }

        /// <summary>Ticks the bank segment in the generator opened at start, presses its start button and waits until the
        /// run has written and closed an upgrade log of its own (the end of its work); returns that log.</summary>
        public string Upgrade()
        {
            Func<Dictionary<string, DateTime>> l_fLogs = () => Directory.GetFiles(MainAddOn.CALLAZA_p_ReportsDirectoryPath, "DBGENERX_*.log").ToDictionary(f => f, System.IO.File.GetLastWriteTimeUtc);
            Dictionary<string, DateTime> l_dicBefore = l_fLogs();
            string l_sOut = Do("press CALLAZA_OS1A", "answer 1", "press 1"), l_sLog = null;
            if (!WaitFor(() => (l_sLog = l_fLogs().Where(l => !l_dicBefore.Contains(l) && Closed(l.Key)).Select(l => l.Key).FirstOrDefault()) != null, 120))
                throw new Exception("upgrade did not finish: " + l_sOut + Do("show"));
            return l_sLog;
        }

        private static bool Closed(string callaza_a_sFile)
        {
            try { using (new FileStream(callaza_a_sFile, FileMode.Open, FileAccess.Read, FileShare.None)) return true; }
            catch (IOException) { return false; }
        }

        /// <summary>Switches the bank segment on or off through the menu Segments (generator in mode A).</summary>
        public string SetSegment(bool callaza_a_bActive)
        {
            string l_sFlag = callaza_a_bActive ? "Y" : "N";
            string l_sOut = Do("menu CALLAZA_QM_CALLAZA_SAPMENUX_A", "press CALLAZA_OS1A", "answer 1", "press 1");
            if (!WaitFor(() => Value("SELECT U_CALLAZA_SGACT FROM \"@CALLAZA_ASEGMXX\" ORDER BY Code DESC") == l_sFlag))
                throw new Exception("segment not switched: " + l_sOut);
            return l_sOut + Do("close");
        }

        /// <summary>Switches a module of the bank segment on or off in the module chooser (generator in mode M).</summary>
        public string SetModule(string callaza_a_sModul, bool callaza_a_bActive)
        {
            string l_sShow = Do("menu CALLAZA_QM_CALLAZA_SAPMENUX_M", "press CALLAZA_BS1A", "show"), l_sRow = null;
            foreach (string l_sLine in l_sShow.Split('\n'))
                if (l_sLine.Contains("CALLAZA_CMOD=" + callaza_a_sModul + " ")) l_sRow = l_sLine.Trim().Split(':')[0];
            if (l_sRow == null) throw new Exception("no module " + callaza_a_sModul + " in " + l_sShow);
            string l_sFlag = callaza_a_bActive ? "Y" : "N";
            string l_sOut = Do("cell CALLAZA_MMOD CALLAZA_CACT " + l_sRow + " " + l_sFlag, "press 1", "answer 1", "press 1");
            if (!WaitFor(() => Value("SELECT U_WELRILIO_ACT FROM \"@WELRILIO_BMODUL\" WHERE Code = '" + callaza_a_sModul + "'") == l_sFlag))
                throw new Exception("module not switched: " + l_sOut);
            return l_sShow + l_sOut + Do("close");
        }

        /// <summary>The client shuts down and starts the add-on again on the same company file.</summary>
        public void Restart()
        {
            Stop();
            Start();
        }

        public void Stop()
        {
            Do("quit");
            ((SAPbobsCOM.CompanyClass)MainAddOn.CALLAZA_p_SboCompany).Disconnect();
        }
    }
}
