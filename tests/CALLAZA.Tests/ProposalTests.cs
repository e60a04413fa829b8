/*
 * Runs the criteria form, the proposal, drafts and the draft list through scripted client
 * commands. It checks the text of show and counts in the batch table. Criteria gives PRIKAZ a
 * structure and opens the criteria form with a date three days ahead. SaveDraft reruns the
 * proposal, ticks rows and saves a draft. Docs pulls the document column out of show output and
 * sorts it, so assertions do not depend on row order. Each test builds its own client, either
 * through Criteria or directly.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CALLAZA.Tests
{
    /// <summary>Jobs of the payment orders on the sample company: criteria (B2), proposal (B4), drafts (B6) and the
    /// draft list (B3).</summary>
    public class ProposalTests
    {
        // the required payment date: a few days ahead, so the criteria accept it on any day the tests run
        private static readonly string Date = DateTime.Today.AddDays(3).ToString("yyyyMMdd");
        /// <summary>
        /// B6 expects 2 such lines after a draft of rows 1 and 5, and 0 after that draft is
        /// cancelled.
        /// </summary>
        private const string Drafts = "SELECT COUNT(*) FROM \"@WELRILIO_BABO1\" WHERE U_WELRILIO_Finished = 8";

        /// <summary>The criteria form with the method PRIKAZ (given its bank-file structure first, as the user does
        /// with the query tool) and the required date.</summary>
        private static CALLAZA_Client Criteria()
        {
            CALLAZA_Client l_client = new CALLAZA_Client();
            // The structure is set before the method is chosen, because B2 shows that a method
            // without one is refused when it is chosen.
            l_client.Do("sql UPDATE OPYM SET U_WELRILIO_STR = 'S01' WHERE PayMethCod = 'PRIKAZ'", "menu WELRILIO_KB_CALLAZA_FVPLN",
                "set CALLAZA_CMet PRIKAZ", "set CALLAZA_EDSpl " + Date);
            return l_client;
        }

        /// <summary>The documents (column Document) of the proposal shown, sorted.</summary>
        private static string Docs(string callaza_a_sShow)
        {
            // Takes the text between "| Col6=" and the next space. Ordinal sort keeps FA-260003|1
            // before FA-260003|2 and FA before PC and ZP whatever the culture.
            return string.Join(" ", Regex.Matches(callaza_a_sShow, @"\| Col6=(\S+) ").Cast<Match>().Select(m => m.Groups[1].Value).OrderBy(s => s, StringComparer.Ordinal));
        }

        /// <summary>Proposal, rows ticked and saved as a draft.</summary>
        private static string SaveDraft(CALLAZA_Client callaza_a_client, params int[] callaza_a_aiRows)
        {
            // Each draft starts from a fresh proposal run with the same date.
            callaza_a_client.Do("set CALLAZA_EDSpl " + Date, "press 3");
            // Row numbers are positions in the proposal, and Col12 is the tick column.
            foreach (int l_iRow in callaza_a_aiRows) callaza_a_client.Do("cell CALLAZA_MFakt Col12 " + l_iRow + " Y");
            // The answer is queued before the save press.
            return callaza_a_client.Do("answer 1", "press CALLAZA_BPDS");
        }

        [Fact]
        public void B2_CriteriaRefuseAMissingMethodAMethodWithoutBankFileAndAPastDate()
        {
            CALLAZA_Client l_client = new CALLAZA_Client();
            // The checks run in order: no method, then a method with no structure. Both leave the
            // criteria form CALLAZA_FVPLN open.
            Assert.Contains("MSG: Choose the payment method.", l_client.Do("menu WELRILIO_KB_CALLAZA_FVPLN", "press 3"));
            Assert.Contains("MSG: The payment method has no permitted bank file structure.", l_client.Do("set CALLAZA_CMet PRIKAZ"));
            Assert.Contains("type=CALLAZA_FVPLN", l_client.Do("set CALLAZA_EDSpl " + Date, "press 3", "show"));

            l_client.Do("sql UPDATE OPYM SET U_WELRILIO_STR = 'S01' WHERE PayMethCod = 'PRIKAZ'", "set CALLAZA_CMet PRIKAZ");
            // A past date is refused even once the structure is set.
            Assert.Contains("MSG: The required payment date is in the past.", l_client.Do("set CALLAZA_EDSpl 20200101", "press 3"));
            // Only a future date lets the proposal form CALLAZA_FDPLN open.
            Assert.Contains("type=CALLAZA_FDPLN", l_client.Do("set CALLAZA_EDSpl " + Date, "press 3", "show"));
        }

        [Fact]
        public void B4_ProposalListsTheMethodsOpenPayablesAndTheTotalFollowsTheSelection()
        {
            CALLAZA_Client l_client = Criteria();
            // 260004 (CZK), 260005 (method PRIKAZ_Z) and the customers' documents stay out
            Assert.Equal("FA-260001|1 FA-260002|1 FA-260003|1 FA-260003|2 PC-260101 ZP-260201", Docs(l_client.Do("press 3", "show")));
            // Ticking rows 1 and 5 gives 1800, and unticking row 1 leaves 600, so row 1 is 1200
            // and row 5 is 600.
            Assert.Contains("CALLAZA_ESumar = 1800.", l_client.Do("cell CALLAZA_MFakt Col12 1 Y", "cell CALLAZA_MFakt Col12 5 Y", "show"));
            Assert.Contains("CALLAZA_ESumar = 600.", l_client.Do("cell CALLAZA_MFakt Col12 1 N", "show"));
        }

        [Fact]
        public void B4_SupplierRangeAndPartnerGroupNarrowTheProposal()
        {
            CALLAZA_Client l_client = Criteria();
            // The range D0002–D0003 drops FA-260001 and PC-260101.
            Assert.Equal("FA-260002|1 FA-260003|1 FA-260003|2 ZP-260201",
                Docs(l_client.Do("set CALLAZA_EDodOd D0002", "set CALLAZA_EDodDo D0003", "press 3", "show")));

            // a supplier of the method PRIKAZ in the group of the foreign suppliers
            l_client.Do("close", "set CALLAZA_EDodOd", "set CALLAZA_EDodDo", "sql UPDATE OCRD SET GroupCode = 103 WHERE CardCode = 'D0003'");
            Assert.Contains("2: #=2 | Col0=N | Kod=103 ", l_client.Do("press CALLAZA_BSkup", "show"));
            Assert.Contains("CALLAZA_ESkup = 103 ", l_client.Do("cell CALLAZA_MZCB Col0 2 Y", "press 1", "show"));
            // Only D0003's two installments are left.
            Assert.Equal("FA-260003|1 FA-260003|2", Docs(l_client.Do("set CALLAZA_EDSpl " + Date, "press 3", "show")));
        }

        [Fact]
        public void B4_SortingSavedAsDefaultOrdersTheNextProposal()
        {
            CALLAZA_Client l_client = Criteria();
            // 260002 due 10 days ago, the rest not yet due
            l_client.Do("sql UPDATE PCH6 SET DueDate = CASE DocEntry WHEN 2 THEN '" + DateTime.Today.AddDays(-10).ToString("yyyyMMdd") + "' ELSE '" + Date + "' END",
                "sql UPDATE ORPC SET DocDueDate = '" + Date + "'", "sql UPDATE ODPO SET DocDueDate = '" + Date + "'");
            // Defines a sort on Col9, then Col10, with 2 in Col2 both times, and saves it as the
            // default. The next proposal must pick it up without being told.
            l_client.Do("press 3", "set CALLAZA_CSrt Define New", "cell CALLAZA_M996 Col1 1 Col9", "cell CALLAZA_M996 Col2 1 2", "cell CALLAZA_M996 Col1 2 Col10",
                "cell CALLAZA_M996 Col2 2 2", "press CALLAZA_BSave", "set CALLAZA_EName Most overdue, largest first", "set CALLAZA_HDflt Y", "press 1", "close");
            string l_sShow = l_client.Do("set CALLAZA_EDSpl " + Date, "press 3", "show");
            Assert.Contains("CALLAZA_CSrt = Most overdue, largest first", l_sShow);
            // 260002, 10 days overdue, comes first, and the rest follow by amount from 1200 down
            // to 120.
            Assert.Equal("10 0 0 0 0 0", string.Join(" ", Regex.Matches(l_sShow, @"\| Col9=(\d+) ").Cast<Match>().Select(m => m.Groups[1].Value)));
            // The regex drops leading zeros and the decimal part before the amounts are compared.
            Assert.Equal("360 1200 1200 600 500 120", string.Join(" ", Regex.Matches(l_sShow, @"\| Col10=0*(\d+)\.").Cast<Match>().Select(m => m.Groups[1].Value)));
        }

        [Fact]
        public void B6_DraftComesBackWithItsCriteriaAndACancelledDraftIsGone()
        {
            CALLAZA_Client l_client = Criteria();
            Assert.Contains("MSG: The payment order draft of series 1 was saved.", SaveDraft(l_client, 1, 5));
            Assert.Equal("2", l_client.Value(Drafts));

            // The method is changed and the date cleared before draft 1 is loaded. This shows that
            // loading restores PRIKAZ (locked), the date and the draft number.
            string l_sCriteria = l_client.Do("set CALLAZA_CMet PRIKAZ_Z", "set CALLAZA_EDSpl", "press CALLAZA_BPD", "cell CALLAZA_MPP Col10 1 Y", "press 1", "show");
            Assert.Contains("CALLAZA_CMet = PRIKAZ (disabled)", l_sCriteria);
            Assert.Contains("CALLAZA_EDSpl = " + Date, l_sCriteria);
            Assert.Contains("CALLAZA_EPD = 1 ", l_sCriteria);
            // Rows 1 and 5 come back as FA-260001|1 and FA-260003|1.
            Assert.Equal("FA-260001|1 FA-260003|1", Docs(l_client.Do("press 3", "show")));

            // With the answer queued, CALLAZA_BPDC cancels the draft, clears CALLAZA_EPD and
            // removes its lines.
            Assert.Contains("CALLAZA_EPD =  ", l_client.Do("answer 1", "press CALLAZA_BPDC", "show"));
            Assert.Equal("0", l_client.Value(Drafts));
        }

        [Fact]
        public void B3_DraftListLoadsOnlyCompatibleDraftsWarnsOfASharedDocumentAndShowsABatchsLines()
        {
            CALLAZA_Client l_client = Criteria();
            // These make series 1 with row 1, series 2 with rows 1 and 5, and series 3 with row 6
            // under instant payment.
            SaveDraft(l_client, 1);
            SaveDraft(l_client, 1, 5);
            l_client.Do("set CALLAZA_HOkaP Y");
            SaveDraft(l_client, 6);

            l_client.Do("press CALLAZA_BPD", "cell CALLAZA_MPP Col10 1 Y", "cell CALLAZA_MPP Col10 3 Y");
            // Drafts 1 and 3 differ in instant payment and are refused together.
            Assert.Contains("MSG: Only drafts of the same currency, payment method, grouping and instant payment", l_client.Do("press 1"));
            // Drafts 1 and 2 share row 1's document. Queued answer 2 declines the warning, so
            // nothing loads yet.
            l_client.Do("cell CALLAZA_MPP Col10 3 N", "cell CALLAZA_MPP Col10 2 Y", "answer 2");
            Assert.Contains("MSG: Some documents are in more than one of the ticked drafts.", l_client.Do("press 1"));

            string l_sLines = l_client.Do("dblclick CALLAZA_MPP Col1 2", "show");
            Assert.Contains("title=Payment order lines, series 2", l_sLines);
            // Draft 2 holds one FA line each for 260001 and 260003.
            Assert.Equal(2, Regex.Matches(l_sLines, @"Col1=FA \| Col2=26000[13] ").Count);
            // This time answer 1 accepts the shared-document warning, so both drafts load.
            Assert.Contains("CALLAZA_EPD = 1,2 ", l_client.Do("close", "answer 1", "press 1", "show"));
        }
    }
}
