/*
 * Drives the bank segment through one client that runs scripted commands (sql, menu, set, cell,
 * press, answer, show) and reads single values back. The tests then check bank files on disk, the
 * batch table and the installment amounts. Method points a payment method at a fresh temporary
 * folder and gives it a structure, a prefix and an extension. Presets seeds preset payments and
 * opens their list, and Proposal runs the payment-order proposal through to the bank file. Every
 * test calls Method first so its files land in a folder of their own, then uses Presets, Proposal
 * or its own form steps. The output text that Do returns serves as the assertion message, so a
 * failure shows what the forms reported.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CALLAZA.Tests
{
    /// <summary>Bank files and batches of the bank segment: bank-file formats (B5), preset payments (B7), batch list (B8),
    /// trial limit (B9). The sample data a user would enter comes through the client's query tool (<c>sql</c>).</summary>
    public class PaymentTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets a client of its
        /// own.
        /// </summary>
        private readonly CALLAZA_Client callaza_i_client = new CALLAZA_Client();

        /// <summary>The method PRIKAZ (or the one given) writes bank files of the structure into a new folder of its own,
        /// named PF….dat where the format takes the method's prefix and extension.</summary>
        private string Method(string callaza_a_sStructure, string callaza_a_sMethod = "PRIKAZ")
        {
            // The GUID in "N" form makes the folder name unique, so a test can count the folder's
            // files without seeing files from earlier runs.
            string l_sDir = Path.Combine(Path.GetTempPath(), "callaza_bank_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(l_sDir);
            // Writes the structure, the folder, extension 'dat' and prefix 'PF' onto the method's
            // row. The file names the B5 theory expects all start with PF, but their extension
            // changes with the structure (.xml, .SKI, .CFA, .txt).
            callaza_i_client.Do("sql UPDATE OPYM SET U_WELRILIO_STR = '" + callaza_a_sStructure + "', U_WELRILIO_OUTF = '" + l_sDir + "', U_WELRILIO_EXT = 'dat', U_WELRILIO_PREF = 'PF' WHERE PayMethCod = '" + callaza_a_sMethod + "'");
            return l_sDir;
        }

        /// <summary>Sample preset payments: D0001 rent with the method PRIKAZ, D0002 invoice 260002 without a method,
        /// D0003 instant; then the list of FDPPL (rows by due date: 260002, Rent 12/2026, Rent 01/2027).</summary>
        private string Presets()
        {
            // Header 1 has two rent lines, header 2 has one line tied to document 260002 and an
            // empty method, and header 3 has one line with U_WELRILIO_InstP = '1'.
            callaza_i_client.Do("sql INSERT INTO \"@WELRILIO_BPPL\" (Code, Name, U_WELRILIO_CardCode, U_WELRILIO_CardName, U_WELRILIO_PayMethCod, U_WELRILIO_DocCur, "
                + "U_WELRILIO_BankCode, U_WELRILIO_Account, U_WELRILIO_IBAN, U_WELRILIO_Charges, U_WELRILIO_InstP) VALUES "
                + "('1', '1', 'D0001', 'Alfa stavby s.r.o.', 'PRIKAZ', 'EUR', '0900|SK', '0012345678', 'SK6809000000000012345678', 'SLEV', '0'), "
                + "('2', '2', 'D0002', 'Beta servis a.s.', '', 'EUR', '1100|SK', '2629876543', 'SK4711000000002629876543', 'SLEV', '0'), "
                + "('3', '3', 'D0003', 'Gama obchod s.r.o.', 'PRIKAZ', 'EUR', '0900|SK', '0098765432', 'SK2409000000000098765432', 'SLEV', '1')",
                "sql INSERT INTO \"@WELRILIO_BPPL1\" (Code, LineId, U_WELRILIO_DueDate, U_WELRILIO_Amount, U_WELRILIO_DocNum, U_WELRILIO_VarSym, U_WELRILIO_ConsSym, U_WELRILIO_Pozn) VALUES "
                + "('1', 1, '20261228', 450, '', '122026', '0308', 'Rent 12/2026'), ('1', 2, '20270110', 450, '', '12027', '0308', 'Rent 01/2027'), "
                + "('2', 1, '20261220', 360, '260002', '260002', '0308', ''), ('3', 1, '20261230', 99.5, '', '3', '0308', 'Instant')");
            // The range 20261201–20270131 covers all four lines. B7 still expects three rows,
            // because the instant line of header 3 is listed only after CALLAZA_HOkaP is pressed.
            return callaza_i_client.Do("menu WELRILIO_KB_CALLAZA_FVPPL", "set CALLAZA_CMET PRIKAZ", "set CALLAZA_EDSOD 20261201", "set CALLAZA_EDSDO 20270131", "press 3", "show");
        }

        /// <summary>The payment-order proposal for PRIKAZ (required date today), every row marked, the invalid ones left out,
        /// a foreign format's question on the domestic currency and the bank file confirmed. The numbers of 260002 and its down payment are typed as digits first (the sample
        /// has letters in them, which no variable symbol may have).</summary>
        private string Proposal()
        {
            // NumAtCard becomes the variable symbol: '2026077' shows up padded in the file as
            // VS0002026077, ZD:0002026077 or "0002026077", depending on the format.
            callaza_i_client.Do("sql UPDATE OPCH SET NumAtCard = '2026077' WHERE DocNum = 260002", "sql UPDATE ODPO SET NumAtCard = '2026003' WHERE DocNum = 260201",
                "menu WELRILIO_KB_CALLAZA_FVPLN", "set CALLAZA_CMet PRIKAZ", "set CALLAZA_EDatDo 20270131", "set CALLAZA_EDSpl " + DateTime.Today.ToString("yyyyMMdd"));
            // The order is needed: press 3 lists the rows and press 5 marks them. The three
            // answers are queued ahead of the final press 3, which raises the questions and writes
            // the file.
            return callaza_i_client.Do("press 3", "press 5", "answer 1", "answer 1", "answer 1", "press 3");
        }

        /// <summary>
        /// Each case gives a structure, the expected file name and fragments expected in the file.
        /// The {0:…} placeholders get today's date, so one amount of 360 EUR is checked as 360.00,
        /// as 36000 with no decimal point, and as 360,00.
        /// </summary>
        [Theory]
        [InlineData("S01", "PF{0:yyyyMMdd}PAIN001002.xml", "<Nm>Beta servis a.s.</Nm>", "<IBAN>SK4711000000002629876543</IBAN>", "<InstdAmt Ccy=\"EUR\">360.00</InstdAmt>", "/VS0002026077/", "<ReqdExctnDt>{0:yyyy-MM-dd}</ReqdExctnDt>")]
        [InlineData("K01", "PF{0:yyMMdd}002.dat", "2629876543 36000 0002026077", "AV:Beta servis a.s.", "86000 {0:ddMMyy}")]
        [InlineData("M03", "PF{0:yyMMdd}02.SKI", "KI:BETA SERVIS A.S.", "UK: 2629876543", "KC:36000 ", "ZD:0002026077", "HD:11 {0:yyMMdd}", "BRATISLAVA        \nUK:")]
        [InlineData("M05", "PF{0:yyMMdd}02.CFA", ":32A:{0:yyMMdd}EUR360,00", ":59:/SK4711000000002629876543")]
        [InlineData("C04", "PFLCY-2620012345-{0:yyyyMMdd}-02.txt", "\"{0:ddMMyyyy}\",360.00,\"000000\",\"2629876543\",\"1100\",\"0308\",\"0002026077\"")]
        public void B5_BankFileOfEachFormatFamilyCarriesTheInvoicesUnderTheNextNumber(string callaza_a_sStructure, string callaza_a_sFile, params string[] callaza_a_asContent)
        {
            string l_sDir = Method(callaza_a_sStructure);
            // Seeds the counter row named after the structure plus 'O' with value 1 for today
            // (CONVERT style 112 gives yyyyMMdd). The export must therefore take the next number,
            // which the names show as 002 or 02.
            callaza_i_client.Do("sql INSERT INTO \"@WELRILIO_BCNT\" (Code, Name, U_WELRILIO_Val, U_WELRILIO_Day) SELECT '" + callaza_a_sStructure + "O', '" + callaza_a_sStructure + "O', 1, CONVERT(VARCHAR(8), GETDATE(), 112)");
            string l_sOut = Proposal();
            string l_sFile = string.Format(callaza_a_sFile, DateTime.Today);
            // A missing file fails with the proposal output as the message.
            Assert.True(File.Exists(Path.Combine(l_sDir, l_sFile)), l_sOut);
            string l_sContent = File.ReadAllText(Path.Combine(l_sDir, l_sFile));
            foreach (string l_sPart in callaza_a_asContent) Assert.Contains(string.Format(l_sPart, DateTime.Today), l_sContent);
            // Joining the two columns with '|' lets one Value call check that the line of 260002
            // is finished (1) and names exactly the file written.
            Assert.Equal("1|" + l_sFile, callaza_i_client.Value("SELECT U_WELRILIO_Finished || '|' || U_WELRILIO_OutFile FROM \"@WELRILIO_BABO1\" WHERE U_WELRILIO_DocNum = '260002'"));
            // The installment of DocEntry 2 must carry the 360 sent to the bank. The
            // refused-method test expects 0 here.
            Assert.Equal("360", callaza_i_client.Value("SELECT U_WELRILIO_BAmP FROM PCH6 WHERE DocEntry = 2"));
        }

        [Fact]
        public void B5_RowsRefusedAtTheFirstQuestionStayRefusedWhenTheSecondIsConfirmed()
        {
            // The reference '2026077/1' has a character that is not a digit, so the proposal asks
            // about the row. Answer 2 refuses it at the first question and answer 1 confirms the
            // second. Neither a file nor a batch line may result.
            string l_sDir = Method("S01");
            string l_sOut = callaza_i_client.Do("sql UPDATE OPCH SET NumAtCard = '2026077/1' WHERE DocNum = 260002",
                "menu WELRILIO_KB_CALLAZA_FVPLN", "set CALLAZA_CMet PRIKAZ", "set CALLAZA_EDatDo 20270131", "set CALLAZA_EDSpl " + DateTime.Today.ToString("yyyyMMdd"),
                "press 3", "press 5", "answer 2", "answer 1", "press 3");
            Assert.Contains("Continue with the other rows?", l_sOut);
            Assert.DoesNotContain("was shortened", l_sOut);
            Assert.Empty(Directory.GetFiles(l_sDir));
            Assert.Equal("0", callaza_i_client.Value("SELECT COUNT(*) FROM \"@WELRILIO_BABO1\""));
        }

        [Fact]
        public void B5_ForeignCurrencyDownPaymentMarkedAloneIsConvertedAtTheDaysRate()
        {
            // A CZK down payment under PRIKAZ_Z with structure M05. Its DocRate of 0.04 on
            // DocTotalFC 10000 gives 400, and only row 2 is ticked (Col12).
            string l_sDir = Method("M05", "PRIKAZ_Z");
            string l_sOut = callaza_i_client.Do("sql INSERT INTO ODPO (DocEntry, DocNum, ObjType, CANCELED, DocStatus, DocDueDate, CardCode, CardName, NumAtCard, DocCur, DocRate, DocTotal, DocTotalFC, PaidToDate, PaidFC, PeyMethod) "
                + "VALUES (2, 260202, '204', 'N', 'O', '20261231', 'D0004', 'Delta CZ s.r.o.', '2026101', 'CZK', 0.04, 400, 10000, 0, 0, 'PRIKAZ_Z')",
                "menu WELRILIO_KB_CALLAZA_FVPLN", "set CALLAZA_CMet PRIKAZ_Z", "set CALLAZA_CMen CZK", "set CALLAZA_EDatDo 20270131", "set CALLAZA_EDSpl " + DateTime.Today.ToString("yyyyMMdd"),
                "press 3", "cell CALLAZA_MFakt Col12 2 Y", "answer 1", "press 3");
            Assert.True(Directory.GetFiles(l_sDir).Length == 1, l_sOut);
            // 'ZP' matches the ZP- prefix that the proposal tests show for down payments, and
            // AmountS must hold the converted 400, not the 10000 CZK.
            Assert.Equal("400", callaza_i_client.Value("SELECT U_WELRILIO_AmountS FROM \"@WELRILIO_BABO1\" WHERE U_WELRILIO_InvType = 'ZP'"));
        }

        [Theory]
        [InlineData("S03")]
        [InlineData("C06")]
        public void B5_XmlFileGivesAPayeeAbroadTheCountryOfItsAddress(string callaza_a_sStructure)
        {
            string l_sDir = Method(callaza_a_sStructure, "PRIKAZ_Z");
            // 260005 gets a reference of digits only and D0005 gets a default account before the
            // proposal runs. Both runs use PRIKAZ_Z.
            string l_sOut = callaza_i_client.Do("sql UPDATE OPCH SET NumAtCard = '55012' WHERE DocNum = 260005", "sql UPDATE OCRD SET DflAccount = '0000000019' WHERE CardCode = 'D0005'",
                "menu WELRILIO_KB_CALLAZA_FVPLN", "set CALLAZA_CMet PRIKAZ_Z", "set CALLAZA_EDatDo 20270131", "set CALLAZA_EDSpl " + DateTime.Today.ToString("yyyyMMdd"),
                "press 3", "press 5", "answer 1", "answer 1", "answer 1", "press 3");
            string[] l_asFiles = Directory.GetFiles(l_sDir);
            Assert.True(l_asFiles.Length == 1, l_sOut);
            // \s* lets indented or compact XML match, but Ctry must come right after the name's
            // PstlAdr.
            Assert.Matches("<Nm>Epsilon GmbH</Nm>\\s*<PstlAdr>\\s*<Ctry>DE</Ctry>", File.ReadAllText(l_asFiles[0]));
        }

        [Fact]
        public void B5_AdvicesAreExportedPerPartnerAndMailedWithTheirAttachment()
        {
            Method("S01");
            // The class of the first "KB" segment is cast to reach its reports folder. Old
            // PlatAvizo_ files are deleted so that the later Single sees only this run's advice.
            CALLAZA.BANKA.CALLAZA_AddOn l_clsBank = (CALLAZA.BANKA.CALLAZA_AddOn)callaza_i_client.MainAddOn.CALLAZA_p_Segments["KB"][0].CALLAZA_p_Class;
            foreach (string l_sOld in Directory.GetFiles(l_clsBank.CALLAZA_p_ReportsDirectoryPath, "PlatAvizo_*")) File.Delete(l_sOld);
            callaza_i_client.Do("menu WELRILIO_KB_CALLAZA_FDNAS", "press CALLAZA_HTAS", "press 1", "close");
            // CALLAZA_HGrp and CALLAZA_HPA are pressed on the criteria form before the proposal
            // runs. The script that follows queues two answers, where Proposal queues three.
            callaza_i_client.Do("sql UPDATE OPCH SET NumAtCard = '2026077' WHERE DocNum = 260002", "sql UPDATE ODPO SET NumAtCard = '2026003' WHERE DocNum = 260201",
                "menu WELRILIO_KB_CALLAZA_FVPLN", "set CALLAZA_CMet PRIKAZ", "set CALLAZA_EDatDo 20270131", "set CALLAZA_EDSpl " + DateTime.Today.ToString("yyyyMMdd"),
                "press CALLAZA_HGrp", "press CALLAZA_HPA");
            string l_sOut = callaza_i_client.Do("press 3", "press 5", "answer 1", "answer 1", "press 3");
            string l_sAdvice = "SELECT T2.FileName FROM MSG_OUTBOX T0 INNER JOIN MSG_RECIPIENTS T1 ON T1.Code = T0.Code INNER JOIN ATC1 T2 ON T2.AbsEntry = T0.Attachment "
                + "WHERE T1.UserCode = 'D0002' AND T1.SendEmail = 'Y' AND T1.EmailAddress = 'eva@beta.sk'";
            // The outbox is polled with WaitFor rather than read once. The query joins outbox,
            // recipient and attachment for partner D0002 with e-mail sending on.
            Assert.True(CALLAZA_Client.WaitFor(() => callaza_i_client.Value(l_sAdvice) != ""), l_sOut);
            // The attachment name from the outbox plus ".pdf" must match exactly one file in the
            // reports folder.
            Assert.Single(Directory.GetFiles(l_clsBank.CALLAZA_p_ReportsDirectoryPath, callaza_i_client.Value(l_sAdvice) + ".pdf"));
        }

        [Fact]
        public void B5_MethodWithoutAnOutputFolderIsRefusedAndNothingIsMarked()
        {
            Method("S01");
            // Clears only the folder that Method set, so the method still has a structure but
            // nowhere to write.
            callaza_i_client.Do("sql UPDATE OPYM SET U_WELRILIO_OUTF = '' WHERE PayMethCod = 'PRIKAZ'");
            Assert.Contains("MSG: The payment method has no output folder or file extension for bank files.", Proposal());
            // A refused export must leave no batch line and the installment amount at 0.
            Assert.Equal("0", callaza_i_client.Value("SELECT COUNT(*) FROM \"@WELRILIO_BABO1\""));
            Assert.Equal("0", callaza_i_client.Value("SELECT U_WELRILIO_BAmP FROM PCH6 WHERE DocEntry = 2"));
        }

        [Fact]
        public void B7_PresetPaymentsChosenBecomeABankFileOfTheMethodAndDropOutOfTheList()
        {
            string l_sDir = Method("S01");
            // Running the list before any method is chosen is refused.
            Assert.Contains("MSG: Choose a payment method.", callaza_i_client.Do("menu WELRILIO_KB_CALLAZA_FVPPL", "press 3", "close"));
            string l_sList = Presets();
            Assert.Contains("rows=3", l_sList);
            Assert.Contains("Col1=260002 | Col2=D0002", l_sList);
            Assert.Contains("Col13=Rent 12/2026", l_sList);
            Assert.Contains("Col13=Rent 01/2027", l_sList);
            // The list is ordered by due date: 260002 (20261220), then Rent 12/2026 (20261228),
            // then Rent 01/2027. Ticking rows 1 and 2 (Col14) puts header 2's IBAN and the
            // December rent into the file and leaves January out.
            Assert.Contains("was created", callaza_i_client.Do("cell CALLAZA_MFAKT Col14 1 Y", "cell CALLAZA_MFAKT Col14 2 Y", "answer 1", "press 3"));
            string l_sContent = File.ReadAllText(Directory.GetFiles(l_sDir).Single());
            Assert.Contains("<IBAN>SK4711000000002629876543</IBAN>", l_sContent);
            Assert.Contains("<Ustrd>Rent 12/2026</Ustrd>", l_sContent);
            Assert.DoesNotContain("Rent 01/2027", l_sContent);
            // Each ticked line becomes a finished batch line of type 'YY'.
            Assert.Equal("2", callaza_i_client.Value("SELECT COUNT(*) FROM \"@WELRILIO_BABO1\" WHERE U_WELRILIO_Finished = 1 AND U_WELRILIO_InvType = 'YY'"));
            // Running the list again shows only the unticked line.
            l_sList = callaza_i_client.Do("press 3", "show", "close");
            Assert.Contains("rows=1", l_sList);
            Assert.Contains("Col13=Rent 01/2027", l_sList);
            // CALLAZA_HOkaP switches the list to instant payments, which leaves header 3's line
            // alone.
            l_sList = callaza_i_client.Do("press CALLAZA_HOkaP", "press 3", "show");
            Assert.Contains("rows=1", l_sList);
            Assert.Contains("Col13=Instant", l_sList);
        }

        [Fact]
        public void B8_BatchListFiltersPrintsAndCancelsTheBatchIntoANewDraft()
        {
            Method("S01");
            // A finished batch of series 90 makes the export take 91. A third line on header 1,
            // due 20261221, also points at 260002, so ticking rows 1 and 2 puts both lines for
            // that invoice into the batch.
            callaza_i_client.Do("sql INSERT INTO \"@WELRILIO_BABO1\" (Code, Name, U_WELRILIO_Series, U_WELRILIO_Finished, U_WELRILIO_PayMethCod, U_WELRILIO_DocCur, U_WELRILIO_Amount) "
                + "VALUES ('90', '90', 90, 1, 'PRIKAZ', 'EUR', 10)",
                "sql INSERT INTO \"@WELRILIO_BPPL1\" (Code, LineId, U_WELRILIO_DueDate, U_WELRILIO_Amount, U_WELRILIO_DocNum, U_WELRILIO_VarSym, U_WELRILIO_ConsSym) VALUES ('1', 3, '20261221', 100, '260002', '260002', '0308')");
            Presets();
            callaza_i_client.Do("cell CALLAZA_MFAKT Col14 1 Y", "cell CALLAZA_MFAKT Col14 2 Y", "answer 1", "press 3", "close");
            // Once 260002 is in a batch, OPCH carries 360 and the proposal no longer lists
            // FA-260002.
            Assert.Equal("360", callaza_i_client.Value("SELECT U_WELRILIO_BAmP FROM OPCH WHERE DocNum = 260002"));
            Assert.DoesNotContain("FA-260002", callaza_i_client.Do("menu WELRILIO_KB_CALLAZA_FVPLN", "set CALLAZA_CMet PRIKAZ", "set CALLAZA_EDatDo 20270131",
                "set CALLAZA_EDSpl " + DateTime.Today.ToString("yyyyMMdd"), "press 3", "show", "close", "close"));
            // The batch list holds the seeded series 90 and the exported series 91.
            string l_sList = callaza_i_client.Do("menu WELRILIO_KB_CALLAZA_FVPPLN", "press 3", "show");
            Assert.Contains("rows=2", l_sList);
            // Cancelling without a clicked row is refused.
            Assert.Contains("MSG: Select a batch first (click its row).", callaza_i_client.Do("press CALLAZA_BS"));
            l_sList = callaza_i_client.Do("close", "set CALLAZA_ESER 91", "press 3", "show");
            Assert.Contains("rows=1", l_sList);
            Assert.Contains("Col3=91 |", l_sList);
            // Console output is captured because the print is seen only as a "PRINT:" line written
            // there.
            TextWriter l_twOut = Console.Out;
            StringWriter l_sw = new StringWriter();
            // TextWriter.Synchronized serializes writes to the capture while WaitFor polls it.
            Console.SetOut(TextWriter.Synchronized(l_sw));
            try
            {
                callaza_i_client.Do("click CALLAZA_MPLN Col0 1", "press CALLAZA_BT");
                // Waits, with 20 passed as WaitFor's second argument, for the print of PrikazZ.rpt
                // for series 91.
                Assert.True(CALLAZA_Client.WaitFor(() => l_sw.ToString().Contains("PRINT: PrikazZ.rpt Series=91"), 20), l_sw.ToString());
            }
            finally
            {
                // Restores the console writer even when the wait fails, so later tests are not
                // writing into this capture.
                Console.SetOut(l_twOut);
            }
            // Both answers are queued before press CALLAZA_BS: one confirms the cancellation and
            // one asks for a new preliminary batch.
            string l_sOut = callaza_i_client.Do("answer 1", "answer 1", "press CALLAZA_BS");
            Assert.Contains("MSG: Do you really want to cancel the batch?", l_sOut);
            Assert.Contains("Create a new preliminary batch with the same payments?", l_sOut);
            // After the cancel, the two lines of series 91 carry 9 and the invoice amount returns
            // to 0. The same two lines reappear as series 92 with 8, the value the proposal tests
            // count as drafts.
            Assert.Equal("9:260002,260002", callaza_i_client.Value("SELECT GROUP_CONCAT(DISTINCT U_WELRILIO_Finished) || ':' || GROUP_CONCAT(U_WELRILIO_DocNum) FROM (SELECT * FROM \"@WELRILIO_BABO1\" WHERE U_WELRILIO_Series = 91 ORDER BY U_WELRILIO_DocNum)"));
            Assert.Equal("0", callaza_i_client.Value("SELECT U_WELRILIO_BAmP FROM OPCH WHERE DocNum = 260002"));
            Assert.Equal("8:260002,260002", callaza_i_client.Value("SELECT GROUP_CONCAT(DISTINCT U_WELRILIO_Finished) || ':' || GROUP_CONCAT(U_WELRILIO_DocNum) FROM (SELECT * FROM \"@WELRILIO_BABO1\" WHERE U_WELRILIO_Series = 92 ORDER BY U_WELRILIO_DocNum)"));
        }

        [Fact]
        public void B9_TrialAllowsTheTwentiethExportedSeriesAndRefusesTheNext()
        {
            string l_sDir = Method("S01");
            // Range(101, 19) inserts finished series 101 to 119, so the first export is the 20th.
            callaza_i_client.Do("sql INSERT INTO \"@WELRILIO_BABO1\" (Code, Name, U_WELRILIO_Series, U_WELRILIO_Finished) VALUES "
                + string.Join(", ", Enumerable.Range(101, 19).Select(i => "('" + i + "', '" + i + "', " + i + ", 1)")));
            Assert.Contains("was created", Proposal());
            // A second run would be the 21st series and is refused, so the distinct count stays at
            // 20.
            string l_sOut = callaza_i_client.Do("press 3", "press 5", "answer 1", "press 3");
            Assert.Contains("MSG: Trial version: at most 20 payment order series may be exported.", l_sOut);
            Assert.Equal("20", callaza_i_client.Value("SELECT COUNT(DISTINCT U_WELRILIO_Series) FROM \"@WELRILIO_BABO1\""));
            Presets();
            // The preset route hits the same limit.
            Assert.Contains("MSG: Trial version: at most 20 payment order series may be exported.", callaza_i_client.Do("cell CALLAZA_MFAKT Col14 1 Y", "press 3"));
            // Only the file of the 20th series exists.
            Assert.Single(Directory.GetFiles(l_sDir));
            Assert.Equal("20", callaza_i_client.Value("SELECT COUNT(DISTINCT U_WELRILIO_Series) FROM \"@WELRILIO_BABO1\""));
        }
    }
}
