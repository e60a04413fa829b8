using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using CALLAZA.BANKA;
using Xunit;

namespace CALLAZA.Tests
{
    /// <summary>Jobs of the bank segment outside the payment orders: settings (B1), bank-account lists (B10),
    /// bulk internal reconciliation (B11).</summary>
    public class BankSegmentTests
    {
        /// <summary>
        /// Takes the first class registered under segment KB in the main add-on; the cast throws if
        /// that entry is not the bank add-on.
        /// </summary>
        private static CALLAZA_AddOn Bank(CALLAZA_Client callaza_a_client)
        {
            return (CALLAZA_AddOn)callaza_a_client.MainAddOn.CALLAZA_p_Segments["KB"][0].CALLAZA_p_Class;
        }

        [Fact]
        public void B1_BankSettingsAreSavedAndPasswordsThatDifferAreRefused()
        {
            CALLAZA_Client l_client = new CALLAZA_Client();
            // Module HOTP is switched on in the module chooser before the settings form is used.
            l_client.SetModule("HOTP", true);
            l_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS", "set CALLAZA_EOUT /tmp/kb", "click CALLAZA_CKS", "set CALLAZA_CKS NumAtCard", "press CALLAZA_FHOTP",
                "set CALLAZA_ESQLU sa", "set CALLAZA_ESQLP abc");
            // Do returns what the client printed, so the mismatch message is caught from this
            // single command while the first password is abc.
            Assert.Contains("MSG: The repeated password differs from the password.", l_client.Do("set CALLAZA_ESQLP1 abd"));
            l_client.Do("set CALLAZA_ESQLP1 abc", "set CALLAZA_ESAPU manager", "set CALLAZA_ESAPP x1", "set CALLAZA_ESAPP1 x1", "press 1");
            // Out folder, key and SQL password are read as one row; the password column is
            // compared with a stored encoded form, not with the typed abc.
            Assert.Equal("/tmp/kb|NumAtCard|YWJj", l_client.Value("SELECT U_WELRILIO_OUT || '|' || U_WELRILIO_KS || '|' || U_WELRILIO_SQLP FROM \"@WELRILIO_BNAS\""));
            // After a restart on the same company file the form must show the saved values again,
            // the password as typed.
            l_client.Restart();
            string l_sShow = l_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS", "show");
            Assert.Contains("CALLAZA_EOUT = /tmp/kb", l_sShow);
            Assert.Contains("CALLAZA_CKS = NumAtCard", l_sShow);
            Assert.Contains("CALLAZA_ESQLP = abc", l_sShow);
        }

        [Fact]
        public void B10_BankAccountListsMarkTheSuppliersAccountsAndAddTheOudAccount()
        {
            CALLAZA_Client l_client = new CALLAZA_Client();
            string l_sDir = Path.Combine(Path.GetTempPath(), "callaza_lists_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(l_sDir);
            l_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS", "set CALLAZA_EOBUS file://" + l_sDir + "/", "press 1", "close");
            // Today's downloaded lists are removed, so the load has to fetch from the folder,
            // which is still empty.
            Fresh(l_client);
            TextWriter l_twOut = System.Console.Out;
            StringWriter l_sw = new StringWriter();
            // The load prints from a worker thread, so console output goes to a synchronized
            // writer; the finally restores the old writer even when the wait fails.
            System.Console.SetOut(TextWriter.Synchronized(l_sw));
            try
            {
                // The answer is given before the menu that asks; with no lists in the folder the
                // load must print a missing-file error within 20 seconds.
                l_client.Do("answer 1", "menu WELRILIO_KB_CALLAZA_m_LoadBankAccounts");
                Assert.True(CALLAZA_Client.WaitFor(() => l_sw.ToString().Contains("Could not find file"), 20), "[" + l_sw.ToString() + "]");
            }
            finally
            {
                System.Console.SetOut(l_twOut);
            }

            // Two lists for the same day: the IBAN list with two items and the OUD list with one.
            List(l_sDir, "ds_dph_iban", "ZoznamPlatitDPHIBAN", "<ITEM><IC_DPH>SK2021000001</IC_DPH><IBAN>SK6809000000000012345678</IBAN></ITEM><ITEM><IC_DPH>SK2021000002</IC_DPH><IBAN>SK1111000000001111111111</IBAN></ITEM>");
            List(l_sDir, "ds_dph_oud", "ZoznamPlatitDPHsOUD", "<ITEM><IC_DPH>SK2021000003</IC_DPH><IBAN>SK8581800000007000123456</IBAN></ITEM>");
            l_client.Do("answer 1", "answer 1", "menu WELRILIO_KB_CALLAZA_m_LoadBankAccounts");
            // D0003 must get an account with bank code 8180, the digits after SK85 in the OUD
            // list's IBAN; on timeout the message lists every account with its flag.
            Assert.True(CALLAZA_Client.WaitFor(() => l_client.Value("SELECT COUNT(*) FROM OCRB WHERE CardCode = 'D0003' AND BankCode = '8180'") == "1"), l_client.Value("SELECT GROUP_CONCAT(CardCode || ':' || BankCode || ':' || IFNULL(U_CALLAZA_OVER, '')) FROM OCRB"));
            // After the load D0001's account is flagged Y and D0002's N.
            Assert.Equal("Y", l_client.Value("SELECT U_CALLAZA_OVER FROM OCRB WHERE CardCode = 'D0001'"));
            Assert.Equal("N", l_client.Value("SELECT U_CALLAZA_OVER FROM OCRB WHERE CardCode = 'D0002'"));
            // The load also leaves a HOBU_*.txt report in the reports folder.
            Assert.True(CALLAZA_Client.WaitFor(() => Directory.GetFiles(Bank(l_client).CALLAZA_p_ReportsDirectoryPath, "HOBU_*.txt").Length > 0));

            // new lists the same day, without the first supplier
            Fresh(l_client);
            // Only the IBAN list is rewritten, now without the first item; the earlier OUD zip
            // stays in the folder.
            List(l_sDir, "ds_dph_iban", "ZoznamPlatitDPHIBAN", "<ITEM><IC_DPH>SK2021000002</IC_DPH><IBAN>SK1111000000001111111111</IBAN></ITEM>");
            l_client.Do("answer 1", "answer 1", "menu WELRILIO_KB_CALLAZA_m_LoadBankAccounts");
            // Missing from the new list, D0001's flag must turn from Y to N on the second load.
            Assert.True(CALLAZA_Client.WaitFor(() => l_client.Value("SELECT U_CALLAZA_OVER FROM OCRB WHERE CardCode = 'D0001'") == "N"));
        }

        /// <summary>Removes the lists downloaded today, so the next load reads them anew.</summary>
        private static void Fresh(CALLAZA_Client callaza_a_client)
        {
            // The date part uses the local clock in yyyyMMdd form, so only files stamped with the
            // current day match the pattern.
            foreach (string l_sFile in Directory.GetFiles(Bank(callaza_a_client).CALLAZA_p_ReportsDirectoryPath, "ds_dph_*" + System.DateTime.Now.ToString("yyyyMMdd") + ".zip")) File.Delete(l_sFile);
        }

        /// <summary>
        /// Writes name.zip into the source folder with the entries name.xml and name.xsd; the
        /// schema allows any number of ITEM elements, each with IC_DPH and IBAN and optional ICO
        /// and subject name.
        /// </summary>
        private static void List(string callaza_a_sDir, string callaza_a_sName, string callaza_a_sRoot, string callaza_a_sItems)
        {
            string l_sXsd = "<?xml version=\"1.0\"?><xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"" + callaza_a_sRoot + "\"><xs:complexType><xs:sequence>"
                + "<xs:element name=\"ITEM\" minOccurs=\"0\" maxOccurs=\"unbounded\"><xs:complexType><xs:sequence><xs:element name=\"IC_DPH\" type=\"xs:string\"/>"
                + "<xs:element name=\"ICO\" type=\"xs:string\" minOccurs=\"0\"/><xs:element name=\"NAZOV_SUBJEKTU\" type=\"xs:string\" minOccurs=\"0\"/><xs:element name=\"IBAN\" type=\"xs:string\"/></xs:sequence></xs:complexType></xs:element></xs:sequence>"
                + "<xs:attribute name=\"DatumAktualizacieZoznamu\" type=\"xs:string\"/></xs:complexType></xs:element></xs:schema>";
            // The root carries today's date as ddMMyyyy in DatumAktualizacieZoznamu; the items are
            // inserted as given.
            string l_sXml = "<?xml version=\"1.0\"?><" + callaza_a_sRoot + " DatumAktualizacieZoznamu=\"" + System.DateTime.Now.ToString("ddMMyyyy") + "\">" + callaza_a_sItems + "</" + callaza_a_sRoot + ">";
            // ZipFile.Open in Create mode throws when the file already exists, so the old zip is
            // deleted first; deleting a missing file does nothing.
            File.Delete(Path.Combine(callaza_a_sDir, callaza_a_sName + ".zip"));
            using (ZipArchive l_zip = ZipFile.Open(Path.Combine(callaza_a_sDir, callaza_a_sName + ".zip"), ZipArchiveMode.Create))
            {
                // In Create mode only one entry can be open for writing, so each writer is closed
                // before the next entry is created.
                using (StreamWriter l_sw = new StreamWriter(l_zip.CreateEntry(callaza_a_sName + ".xml").Open())) l_sw.Write(l_sXml);
                using (StreamWriter l_sw = new StreamWriter(l_zip.CreateEntry(callaza_a_sName + ".xsd").Open())) l_sw.Write(l_sXsd);
            }
        }

        [Fact]
        public void B11_BulkReconciliationLocksTheDocumentAndHandsEachItemToTheClient()
        {
            CALLAZA_Client l_client = new CALLAZA_Client();
            // A one-item form FAKT_1 is built from batch XML and passed in as the form the
            // reconciliations start from.
            string l_sXml = "<Application><forms><action type=\"add\"><form FormType=\"CALLAZA_FDFAKT\" uid=\"FAKT_1\" title=\"Factoring\" visible=\"1\" width=\"300\" height=\"200\">"
                + "<items><action type=\"add\"><item uid=\"CALLAZA_EBLK\" type=\"16\" left=\"5\" top=\"5\" width=\"50\" height=\"15\" visible=\"1\" enabled=\"1\"><specific/></item></action></items></form></action></forms></Application>";
            l_client.App.LoadBatchActions(ref l_sXml);
            List<string> l_lsHanded = new List<string>();
            // Before the client handles menu 9459, the handler records the active form's
            // CALLAZA_EPB text and the lock flag of row 77, so each entry shows the progress and
            // whether the lock held.
            l_client.App.MenuEvent += (ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent) =>
            {
                // The out parameter must be assigned; true lets the menu go on.
                BubbleEvent = true;
                if (pVal.MenuUID == "9459" && pVal.BeforeAction)
                    l_lsHanded.Add(((SAPbouiCOM.EditText)l_client.App.Forms.ActiveForm.Items.Item("CALLAZA_EPB").Specific).Value + " "
                        + l_client.Value("SELECT U_WELRILIO_BLK FROM \"@WELRILIO_BBLK\" WHERE Code = '77'"));
            };
            Dictionary<string, CALLAZA_s_FHIV> l_dctItems = new Dictionary<string, CALLAZA_s_FHIV>();
            // Three items for one card code, keyed 1 to 3, each with its index as BaseRef,
            // BaseEntr and TransId and a total of 100 EUR.
            for (int l_i = 1; l_i <= 3; l_i++)
                l_dctItems.Add(l_i.ToString(), new CALLAZA_s_FHIV { OdberCC = "O0001", BaseType = "13", Typ = "F", BaseRef = l_i.ToString(), BaseEntr = l_i.ToString(), Celkom = 100, Mena = "EUR", TransId = l_i.ToString(), Date = "20261218" });
            // The answer is given ahead of the question the bulk run asks.
            l_client.App.Execute("answer 1");
            Bank(l_client).CALLAZA_p_Bussiness.CALLAZA_m_BulkInternalReconciliations("77", "F-77", l_dctItems, l_client.App.Forms.Item("FAKT_1"));
            // Expected three hand-overs, each showing n/3 while row 77 is locked with Y.
            Assert.Equal("1/3 Y|2/3 Y|3/3 Y", string.Join("|", l_lsHanded));
            // Once the run ends the lock is back to N.
            Assert.Equal("N", l_client.Value("SELECT U_WELRILIO_BLK FROM \"@WELRILIO_BBLK\" WHERE Code = '77'"));
        }
    }
}
