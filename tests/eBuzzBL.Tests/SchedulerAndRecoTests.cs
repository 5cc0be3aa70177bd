/*
 * Tests drive Master's scheduler, schedule-name, trade-platform mapping, reco id, reco tracker,
 * lookup list, report, square-off and push-topic calls against the shared database. Each test
 * first clears and seeds its own tables through TestDb.Run, then calls Master and checks the
 * returned GenericResponse, DataTable or value, mostly through TestDb.Column, which turns one
 * column into strings in row order. Later steps inside a test depend on rows written by earlier
 * ones, such as the scheduler id created by the first ADD.
 */
using System;
using System.Data;
using LORVETRO.GenericBL;
using Xunit;

namespace eBuzzBL.Tests
{
    public class SchedulerAndRecoTests
    {
        /// <summary>
        /// Fixes every scheduler argument except the add/edit mode, id, name and channel string, so
        /// each test call differs only in those four.
        /// </summary>
        private static GenericResponse SaveScheduler(string strAddEdit, int nSchedulerId, string strName, string strChannels)
        {
            return Master.InsertUpdateMessageSchedulerDetails(TestDb.Admin, strAddEdit, nSchedulerId, strName, 1, 2, new DateTime(2026, 12, 14, 9, 0, 0),
                new DateTime(2026, 12, 31, 18, 0, 0), strChannels, "ACME", 1, 1, "Market open", "Markets open at 9:15", "09:00", "5", "", "U1,U2", "admin", 1);
        }

        [Fact]
        public void SchedulersAreAddedFoundEditedAndDeleted()
        {
            // Seeds users U1 to U3, so the user lookup for "U1,U2" can resolve names.
            TestDb.Run("TRUNCATE tbl_MessageScheduler; TRUNCATE tbl_MessageSchedulerMapping; DELETE FROM tbl_Users; DELETE FROM tbl_ScheduleFrequency;"
                + "INSERT INTO tbl_Users (sUserId, sUserName) VALUES ('U1', 'Asha'), ('U2', 'Ravi'), ('U3', 'Meera'); INSERT INTO tbl_ScheduleFrequency VALUES (2, 'Daily')");
            Assert.Equal("Daily", Master.GetSchedulerFrequency(TestDb.Admin).ResponseDataset.Tables[0].Rows[0]["sFrequency"]);
            Assert.True(SaveScheduler("ADD", 0, "Morning", "1,2").ResponseStatus);
            // The last argument "2,3" shares 2 with the saved channels "1,2", while the empty
            // search below passes "3", which shares none, and expects no rows.
            Assert.Single(Master.GetMessageSchedulerMaster(TestDb.Admin, "Morn", 1, 1, 2, "2,3").ResponseDataset.Tables[0].Rows);
            Assert.Empty(Master.GetMessageSchedulerMaster(TestDb.Admin, "", 0, 0, 0, "3").ResponseDataset.Tables[0].Rows);

            // Editing id 1 relies on the ADD after the TRUNCATE having received id 1.
            Assert.True(SaveScheduler("EDIT", 1, "Opening bell", "3").ResponseStatus);
            DataSet dsDetails = Master.GetMessageSchedulerDetails(TestDb.Admin, 1).ResponseDataset;
            Assert.Equal("Opening bell", dsDetails.Tables[0].Rows[0]["sSchedulerName"]);
            // The expected rows follow the arguments in order: the new channel string "3", the "5"
            // argument and the split user list "U1,U2". No "1" or "2" row remains, so the edit
            // replaced the old channels.
            Assert.Equal(new[] { "3", "5", "U1", "U2" }, TestDb.Column(dsDetails.Tables[1], "sValue"));
            Assert.Equal(new[] { "Asha", "Ravi" }, TestDb.Column(Master.GetUsers("U1,U2").ResponseDataset.Tables[0], "sUserName"));

            Assert.True(Master.DeleteMessageSchedulerDetails(TestDb.Admin, 1).ResponseStatus);
            // A second delete of the same id is expected to report failure rather than succeed
            // again.
            Assert.False(Master.DeleteMessageSchedulerDetails(TestDb.Admin, 1).ResponseStatus);
        }

        [Fact]
        public void ScheduleNameCheckAnswersTakenOrFree()
        {
            TestDb.Run("TRUNCATE tbl_MessageScheduler; INSERT INTO tbl_MessageScheduler (sSchedulerName) VALUES ('Morning')");
            GenericResponse oTaken = Master.CheckScheduleNameAvailability("Morning");
            Assert.False(oTaken.ResponseStatus);
            // The taken case carries exactly one message, the text stored under that code. The
            // free case carries one fixed sentence.
            Assert.Equal(MsgManager.GetMsgCodeValue("WAEB75"), Assert.Single(oTaken.Messages));
            GenericResponse oFree = Master.CheckScheduleNameAvailability("Evening");
            Assert.True(oFree.ResponseStatus);
            Assert.Equal("The schedule name is available.", Assert.Single(oFree.Messages));
        }

        [Fact]
        public void TradePlatformCodesAreStoredAndFilteredBySegmentsVendorAndMapping()
        {
            TestDb.Run("DELETE FROM tbl_TPACodeMapping");
            Master.UpdateTPAMappings("NSE CM", 1, "INFY", 1594, "ACME", "INF01", 1);
            Master.UpdateTPAMappings("NSE FO", 2, "INFYFUT", 35001, "ACME", "", 1);
            Master.UpdateTPAMappings("BSE CM", 3, "INFY", 500209, "ACME", "INF03", 1);
            // The repeat of the NSE FO call with vendor code "INF02" must update the earlier row
            // with the empty code. The result below has one INF02 row and no blank one.
            Master.UpdateTPAMappings("NSE FO", 2, "INFYFUT", 35001, "ACME", "INF02", 1);
            // Lower-case "acme" still matches rows stored as "ACME". The row saved with 3 as its
            // second argument (INF03) is left out.
            Assert.Equal(new[] { "INF01", "INF02" }, TestDb.Column(Master.GetTPACodeMappings(1, 2, "acme", 1, 1, "INF"), "sVendorCode"));
            Assert.Empty(Master.GetTPACodeMappings(0, 0, "ACME", 2, 0, "").Rows);
        }

        [Fact]
        public void RecoIdsAreNewWithoutAMasterIdAndNumberedUnderOne()
        {
            // An empty master id and a null one each yield a fresh id.
            string strMasterId = Master.CreateRecoId(TestDb.Admin, "");
            Assert.NotEqual(strMasterId, Master.CreateRecoId(TestDb.Admin, null));
            // Under an existing master id, the ids are numbered upward from -1 in call order.
            Assert.Equal(strMasterId + "-1", Master.CreateRecoId(TestDb.Admin, strMasterId));
            Assert.Equal(strMasterId + "-2", Master.CreateRecoId(TestDb.Admin, strMasterId));
        }

        [Fact]
        public void RecoTrackerFiltersAndBlocksPremiumRecos_ExportsSummariseByMaster()
        {
            TestDb.Run("DELETE FROM tbl_Recommendation; INSERT INTO tbl_Recommendation (sRecoId, sMasterId, nMsgCatId, nMktSegId, nToken, sSource, sMappingId, sStatus, sRecoTag, bPremium, dtRecoDate) VALUES"
                + " ('7-1', '7', 4, 1, 1594, 'DESK', 'M1', 'OPEN', 'BUY', 0, '2026-12-10 10:00'), ('7-2', '7', 4, 1, 1594, 'DESK', 'M1', 'OPEN', 'BUY', 1, '2026-12-10 11:00'),"
                + " ('7-3', '7', 4, 1, 1594, 'DESK', 'M1', 'CLOSED', 'BUY', 0, '2026-12-11 10:00'), ('8-1', '8', 4, 1, 2885, 'DESK', 'M1', 'OPEN', 'BUY', 0, '2026-12-09 10:00')");
            // Row 7-2 differs from 7-1 only in bPremium = 1, so this filter must exclude premium
            // recos.
            Assert.Equal(new[] { "7-1" }, TestDb.Column(Master.GetRecoTrackerData(TestDb.Admin, 4, 1, 1594, "1", "2026-12-10", "2026-12-10", "DESK", "M1", "OPEN", "BUY"), "sRecoId"));
            // With no filters, 7-2 is still absent. The rest come back ordered by dtRecoDate: 8-1,
            // then 7-1, then 7-3.
            Assert.Equal(new[] { "8-1", "7-1", "7-3" }, TestDb.Column(Master.GetRecoTrackerData(TestDb.Admin, 0, 0, 0, "", "", "", "", "", "", ""), "sRecoId"));

            DataTable dtSummary = Master.GetRecoSummaryForExport("7,8", "OPEN");
            // Master 7 counts 2 because both OPEN rows, premium 7-2 included, are summed. Master 8
            // counts its single OPEN row.
            Assert.Equal(new[] { "2", "1" }, TestDb.Column(dtSummary, "nRecoCount"));
            // The detail export lists every row of the master, premium and closed ones too.
            Assert.Equal(new[] { "7-1", "7-2", "7-3" }, TestDb.Column(Master.GetRecoDetailsForExport("7"), "sRecoId"));
        }

        [Fact]
        public void ListsAreRead_IsinNewsGroupsAndOperationTypes()
        {
            TestDb.Run("DELETE FROM tbl_ScripMaster; DELETE FROM tbl_NewsGroup; DELETE FROM tbl_OperationTypeMaster;"
                + "INSERT INTO tbl_ScripMaster VALUES ('INFY', 'INE009A01021', 'Infosys', 1), ('TCS', 'INE467B01029', 'TCS', 1);"
                + "INSERT INTO tbl_NewsGroup VALUES (1, 'Markets'); INSERT INTO tbl_OperationTypeMaster VALUES (1, 'Call')");
            // Both seeded ISINs begin with "IN", yet only INFY's row is expected.
            Assert.Equal(new[] { "INE009A01021" }, TestDb.Column(Master.GetISINLookUpList("ScripMaster", "IN"), "sISIN"));
            Assert.Equal(new[] { "Markets" }, TestDb.Column(Master.GetNewsMsgGroupMaster(), "sGroupName"));
            Assert.Equal(new[] { "Call" }, TestDb.Column(Master.GetOperationTypeMaster(), "sOperationType"));
        }

        [Fact]
        public void ReportsAreSavedAndReadByStatus()
        {
            TestDb.Run("TRUNCATE tbl_ReportMaster");
            Assert.Equal(1, Master.SaveReportMaster(0, "Morning call", 1, 2, 1, "Calls of {Date}", 12, "admin"));
            // Passing id 1 updates the row added above. Each save returns 1.
            Assert.Equal(1, Master.SaveReportMaster(1, "Morning call", 1, 2, 0, "Calls of {Date}", 24, "editor"));
            // After the update set the fifth argument to 0, a read with second argument 1 finds
            // nothing.
            Assert.Empty(Master.GetReportMaster(0, 1).Rows);
            Assert.Equal(24, Master.GetReportMaster(1).Rows[0]["nDataForLastHrs"]);
        }

        [Fact]
        public void SquareOffConfigurationIsStored()
        {
            Assert.Equal(0, Master.UpdateSquareOffConfiguration("ON", "15", TestDb.Admin));
            // The second call overwrites the first, so the stored row holds OFF and 30.
            Assert.Equal(0, Master.UpdateSquareOffConfiguration("OFF", "30", TestDb.Admin));
            DataRow drConfig = Master.GetSquareOffConfiguration().Rows[0];
            Assert.Equal("OFF", drConfig["sSquareOffReal"]);
            Assert.Equal("30", drConfig["sSquareOffInterval"]);
        }

        [Fact]
        public void PushTopicsAreAddedSavedMergedAndDeleted()
        {
            TestDb.Run("DELETE FROM tbl_FCMTopics; DELETE FROM tbl_FCMTopicMaster");
            // The cast requires nTopicNo to come back as a boxed int; any other numeric type
            // throws InvalidCastException.
            int nTopicNo = (int)Master.AddFCMTopicMasterDetails("trades", "Trades", 1, 1, 0).ResponseDataset.Tables[0].Rows[0]["nTopicNo"];
            Master.SaveFCMTopicMasterDetails("Markets", "Equity", "<Topics><Topic>trades</Topic></Topics>");
            // The node path joins the group and the name with a slash.
            Assert.Equal(new[] { "Markets/Equity" }, TestDb.Column(Master.GetTopicMaster().ResponseDataset.Tables[0], "sNodePath"));
            DataTable dtTopics = Master.GetAllFCMTopics();
            // The saved node path sorts ahead of the added topic, so row 1 is "trades" and holds
            // its display name.
            Assert.Equal(new[] { "Markets/Equity", "trades" }, TestDb.Column(dtTopics, "sTopicName"));
            Assert.Equal("Trades", dtTopics.Rows[1]["sDispName"]);

            Assert.Equal(0, Master.DeleteFCMTopicMaster(TestDb.Admin, nTopicNo));
            // Only the node path row remains after the topic added above is deleted.
            Assert.Single(Master.GetAllFCMTopics().Rows);
        }
    }
}
