/*
 * Tests the framework's data layer by calling the business objects of the main add-on and the bank
 * segment directly, on a fresh copy of the upgraded company per test. Main and Bank are read from
 * the client on each use; Bank takes the first class of segment KB. The tests cover statements
 * read from a form's SQL file, failing commands, stored procedures with their error columns, the
 * main settings seen from the segment, the version tables and module permissions.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using CALLAZA.Base.StoredProcs;
using Xunit;

namespace CALLAZA.Tests
{
    /// <summary>The framework's data layer through the business objects the program made: the main add-on's and the
    /// bank segment's, on an upgraded company.</summary>
    public class FrameworkDataTests
    {
        private readonly CALLAZA_Client callaza_i_client = new CALLAZA_Client();
        private CALLAZA.Base.Bussiness.CALLAZA_Bussiness Main { get { return callaza_i_client.MainAddOn.CALLAZA_p_Bussiness; } }
        private CALLAZA.BANKA.CALLAZA_Bussiness Bank
        {
            get { return ((CALLAZA.BANKA.CALLAZA_AddOn)callaza_i_client.MainAddOn.CALLAZA_p_Segments["KB"][0].CALLAZA_p_Class).CALLAZA_p_Bussiness; }
        }

        [Fact]
        public void FormSqlFile_GivesAStatementByNumber_AndItsColumnsWithoutRows()
        {
            // The path is built by plain concatenation, so the source directory path must end with
            // a separator.
            string l_sFile = callaza_i_client.MainAddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_FDNASX" + callaza_i_client.MainAddOn.CALLAZA_p_SqlSourceExtension;
            string l_sSelect = Main.CALLAZA_m_GetSelectFromXml(l_sFile, 1);
            // Statement 1 of the file is the settings select; a number with no statement gives "".
            Assert.StartsWith("SELECT TOP 1 T0.\"Code\"", l_sSelect);
            Assert.Equal("", Main.CALLAZA_m_GetSelectFromXml(l_sFile, 2));
            // With the table emptied, the select still yields its columns but no rows, and the
            // first-value reader returns "".
            Main.CALLAZA_m_ExecSQLCommand("DELETE FROM \"@CALLAZA_ABNAS\"");
            DataTable l_dt = Main.CALLAZA_m_GetDataTable(l_sSelect);
            Assert.Equal(0, l_dt.Rows.Count);
            Assert.True(l_dt.Columns.Contains("U_CALLAZA_SUPE") && l_dt.Columns.Contains("VUOD"));
            Assert.Equal("", Main.CALLAZA_m_GetFirstValueFromRecord(l_sSelect));
        }

        [Fact]
        public void FailingCommand_ThrowsOrReturnsFalseWithTheDatabaseError()
        {
            const string l_sSql = "UPDATE \"@CALLAZA_NOSUCH\" SET \"Name\" = N'x'";
            // The plain overload throws on a database error; the overload with an out parameter
            // returns false and passes the error text, which names the missing table.
            Assert.ThrowsAny<Exception>(() => Main.CALLAZA_m_ExecSQLCommand(l_sSql));
            string l_sErr;
            Assert.False(Main.CALLAZA_m_ExecSQLCommand(l_sSql, out l_sErr));
            Assert.Contains("CALLAZA_NOSUCH", l_sErr);
        }

        [Fact]
        public void StoredProcedure_GivesItsRows_AndFailsOnItsErrorCode()
        {
            // The first argument carries a quote, so quoting of parameters is part of the check.
            ArrayList l_alParams = new ArrayList { "F'1", "N", "" };
            CALLAZA_ResultSP l_clsFirst = Bank.CALLAZA_m_RunStoredProcedure("sp_WELRILIO_KB_GetNextFile", l_alParams);
            // The same call twice: VAL goes from 1 to 2, so each call takes the next number;
            // CALLAZA_LogErrCode 0 marks success.
            CALLAZA_ResultSP l_clsSecond = Bank.CALLAZA_m_RunStoredProcedure("sp_WELRILIO_KB_GetNextFile", l_alParams);
            Assert.False(l_clsFirst.CALLAZA_p_IsError, l_clsFirst.CALLAZA_p_ErrorDescription);
            Assert.Equal("0", l_clsFirst.CALLAZA_p_ResultTable.Rows[0]["CALLAZA_LogErrCode"].ToString());
            Assert.Equal("1", l_clsFirst.CALLAZA_p_ResultTable.Rows[0]["VAL"].ToString());
            Assert.Equal("2", l_clsSecond.CALLAZA_p_ResultTable.Rows[0]["VAL"].ToString());

            string l_sErr;
            // The procedure text is handed in and its CALLAZA_ErrCode 5 makes the check return
            // false with CALLAZA_ErrMsg; the procedure then exists, and running it gives the same
            // refusal.
            Assert.False(Bank.m_CheckBeforeActions("CREATE PROCEDURE sp_WELRILIO_KB_SelectBeforeActions AS SELECT 5 AS \"CALLAZA_ErrCode\", N'Close the period first' AS \"CALLAZA_ErrMsg\"", out l_sErr));
            Assert.Equal("Close the period first", l_sErr);
            CALLAZA_ResultSP l_clsRefused = Bank.CALLAZA_m_RunStoredProcedure("sp_WELRILIO_KB_SelectBeforeActions", new ArrayList());
            Assert.True(l_clsRefused.CALLAZA_p_IsError);
            Assert.Equal("Close the period first", l_clsRefused.CALLAZA_p_ErrorDescription);
            // A procedure that does not exist also ends as an error result, not an exception.
            Assert.True(Bank.CALLAZA_m_RunStoredProcedure("sp_WELRILIO_KB_NoSuch", new ArrayList()).CALLAZA_p_IsError);
        }

        [Fact]
        public void SegmentReadsTheMainSettings_InTwoStages()
        {
            Main.CALLAZA_m_ExecSQLCommand("DELETE FROM \"@CALLAZA_ABNAS\"");
            // With no settings row the segment gets ""; after a row is inserted through the
            // segment's own command the value is read, and an unknown column gives "" again.
            Assert.Equal("", Bank.CALLAZA_m_GetNastaveniaMain("U_CALLAZA_SUPE"));
            string l_sErr;
            Assert.True(Bank.CALLAZA_m_ExecSQLCommand("INSERT INTO \"@CALLAZA_ABNAS\" (\"Code\", \"Name\", \"U_CALLAZA_SUPE\") VALUES (N'00000001', N'00000001', N'desk@x.example')", out l_sErr), l_sErr);
            Assert.Equal("desk@x.example", Bank.CALLAZA_m_GetNastaveniaMain("U_CALLAZA_SUPE"));
            Assert.Equal("", Bank.CALLAZA_m_GetNastaveniaMain("U_CALLAZA_NOSUCH"));
        }

        [Fact]
        public void VersionTableCheck_ReadsTheStoredVersions_AndFindsNoTableThatIsMissing()
        {
            CALLAZA.QUAMEZO.CALLAZA_MainAddOn l_main = callaza_i_client.MainAddOn;
            Hashtable l_htInfo = new Hashtable();
            // One hashtable is reused: QM fills ad with the add-on version, KB's segment row gives
            // akt Y, and a missing table returns false and overwrites ad with "".
            Assert.True(Main.CALLAZA_m_CheckVersionTable88(l_main.CALLAZA_p_TableVERXX, "QM", true, ref l_htInfo));
            Assert.Equal(l_main.CALLAZA_p_AddOnVersion, l_htInfo["ad"].ToString());
            Assert.True(Bank.CALLAZA_m_CheckVersionTable88(l_main.CALLAZA_p_TableSEGMXX, "KB", false, ref l_htInfo));
            Assert.Equal("Y", l_htInfo["akt"].ToString());
            Assert.False(Main.CALLAZA_m_CheckVersionTable88("CALLAZA_NOSUCH", "QM", true, ref l_htInfo));
            Assert.Equal("", l_htInfo["ad"]);
        }

        [Fact]
        public void Module_IsPermittedOnlyInTheTrial_AndOnlyWhereActivated()
        {
            // The same module is permitted with the trial flag and refused without it; with a
            // second code under the same flags, S01 passes and X99 does not.
            Assert.True(Bank.CALLAZA_m_IsPermittedModul("PLPR", true));
            Assert.False(Bank.CALLAZA_m_IsPermittedModul("PLPR", false));
            Assert.True(Bank.CALLAZA_m_IsPermittedModul("PLPR", "S01", true, false));
            Assert.False(Bank.CALLAZA_m_IsPermittedModul("PLPR", "X99", true, false));
            TextWriter l_twOut = Console.Out;
            StringWriter l_swOut = new StringWriter();
            // The refusal for ZAP is printed as a STATUS line, caught by redirecting the console,
            // which is restored in finally.
            Console.SetOut(l_swOut);
            try { Assert.False(Bank.CALLAZA_m_IsPermittedModul("ZAP", true, true)); }   // ZAP is not activated by default
            finally { Console.SetOut(l_twOut); }
            Assert.Contains("STATUS: The module ZAP is not activated for this company.", l_swOut.ToString());
        }
    }
}
