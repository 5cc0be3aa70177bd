/*
 * Drives the message-category, category-template, format-template, schedule and lookup-list calls
 * of Master against the test database and reads each change back. The constructor clears the
 * category and template tables and turns the switches ON, so each test starts with no categories;
 * tests needing other tables clear or seed them with direct SQL through TestDb.Run. Category reads
 * pass through the switch filter, which several tests turn OFF midway. The last test checks the
 * error path: a failed write returns 1, a failed read returns null, and both leave a line in the
 * log.
 */
using System;
using System.IO;
using Xunit;

namespace eBuzzBL.Tests
{
    public class ConfigurationMasterTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one.
        /// </summary>
        public ConfigurationMasterTests()
        {
            TestDb.Run("DELETE FROM tbl_MasterMsgCat; DELETE FROM tbl_MsgCatTemplate; DELETE FROM tbl_MsgCatTemplateMapping; DELETE FROM tbl_MasterMsgCatTemplate");
            TestDb.SetSwitches("", "ON");
        }

        /// <summary>
        /// Adds a category with id 0 and expects status 0, then looks up the new id by code, since
        /// the call returns only a status; the 5 is the value the reco-category read is matched
        /// against below.
        /// </summary>
        private static int AddCategory(string strCode, bool bSystem, string strDealerIds = "", string strSqOffTypes = "", string strOrderTypes = "")
        {
            Assert.Equal(0, Master.UpdateMessageCategoryMaster(TestDb.Admin, 0, strCode, strCode + " alerts", bSystem, true, true, "admin", 1, strDealerIds, 5, 0, strSqOffTypes, strOrderTypes));
            return Convert.ToInt32(TestDb.Run("SELECT nMsgCatId FROM tbl_MasterMsgCat WHERE sMsgCatCode = @p0", strCode));
        }

        [Fact]
        public void MessageCategoriesAreAddedEditedReadThroughTheFiltersAndDeleted()
        {
            int nOrderRealId = AddCategory("ORDERREAL", true);
            int nLedgerId = AddCategory("LEDGER", false);
            // Edits LEDGER in place with a new description, 6 instead of 5, and the optional
            // order-type list left out.
            Assert.Equal(0, Master.UpdateMessageCategoryMaster(TestDb.Admin, nLedgerId, "LEDGER", "Ledger balance", false, false, true, "editor", 2, "", 6, 0, ""));

            var dtCategories = Master.GetMessageCategoryMaster(TestDb.Admin, 0, 1);
            Assert.Equal(new[] { "ORDERREAL", "LEDGER" }, TestDb.Column(dtCategories, "sMsgCatCode"));
            Assert.Equal("Ledger balance", dtCategories.Rows[1]["sMsgCatDesc"]);
            // Both categories were added with 5, but LEDGER now has 6, so only ORDERREAL matches
            // the 5 passed here.
            Assert.Equal(new[] { "ORDERREAL" }, TestDb.Column(Master.GetRecoMessageCategory(TestDb.Admin, 0, 1, 5), "sMsgCatCode"));
            // Only ORDERREAL was added with the system flag set.
            Assert.Equal(new[] { "ORDERREAL" }, TestDb.Column(Master.GetSystemMessageCategories(TestDb.Admin, 0, 1), "sMsgCatCode"));

            TestDb.SetSwitches("", "OFF");
            // With the switches OFF the ORDERREAL category is filtered out, while LEDGER, tied to
            // no switch, remains.
            Assert.Equal(new[] { "LEDGER" }, TestDb.Column(Master.GetMessageCategoryMaster(TestDb.Admin, 0, 0), "sMsgCatCode"));
            Assert.Equal(0, Master.DeleteMessageCategoryMaster(TestDb.Admin, nLedgerId));
            TestDb.SetSwitches("", "ON");
            // A non-zero id reads just that category, and with the switches back ON, ORDERREAL
            // passes the filter.
            Assert.Equal(new[] { "ORDERREAL" }, TestDb.Column(Master.GetMessageCategoryMaster(TestDb.Admin, nOrderRealId, 0), "sMsgCatCode"));
        }

        [Fact]
        public void ACategorysMappingsAndListsAreGivenBack()
        {
            // Each comma list becomes one mapping row per item, looked up later by category code.
            AddCategory("TRADEREAL", false, "D1,D2", "MTM", "LIMIT,MARKET");
            Assert.Equal(new[] { "D1", "D2" }, TestDb.Column(Master.GetMsgCatDealerMapping(TestDb.Admin, "TRADEREAL"), "sDealerId"));
            Assert.Equal(new[] { "MTM" }, TestDb.Column(Master.GetMsgCatSqOffMapping(TestDb.Admin, "TRADEREAL"), "sSqOffType"));
            Assert.Equal(new[] { "LIMIT", "MARKET" }, TestDb.Column(Master.GetMsgCatOrderTypeMapping(TestDb.Admin, "TRADEREAL"), "sOrderType"));

            // The lookup tables are seeded directly, each with a row for another category or
            // subtype so the filters below have something to leave out.
            TestDb.Run("DELETE FROM tbl_MsgCatSubType; DELETE FROM tbl_TagsMaster; DELETE FROM tbl_RecoSubTypes;"
                + "INSERT INTO tbl_MsgCatSubType VALUES ('TRADEREAL', 'BUY', 'Buy trades'), ('LEDGER', 'DEBIT', 'Debits');"
                + "INSERT INTO tbl_TagsMaster VALUES ('TRADEREAL', 'BUY', '{Qty}'), ('TRADEREAL', 'SELL', '{Price}');"
                + "INSERT INTO tbl_RecoSubTypes VALUES ('EQUITY', 'AUTO', 'INTRADAY'), ('EQUITY', 'MANUAL', 'DELIVERY')");
            Assert.Equal(new[] { "BUY" }, TestDb.Column(Master.GetMsgCatSubType(TestDb.Admin, "TRADEREAL"), "sSubType"));
            Assert.Equal(new[] { "{Qty}" }, TestDb.Column(Master.GetTagMaster(TestDb.Admin, "TRADEREAL", "BUY"), "sTagName"));
            // An empty subtype gives the category's tags for every subtype, ordered by tag name
            // rather than insertion order.
            Assert.Equal(new[] { "{Price}", "{Qty}" }, TestDb.Column(Master.GetTagMaster(TestDb.Admin, "TRADEREAL", ""), "sTagName"));
            Assert.Equal(new[] { "DELIVERY" }, TestDb.Column(Master.GetRecoSubTypes(TestDb.Admin, "EQUITY", "MANUAL"), "sSubType"));
        }

        [Fact]
        public void MessageCategoryTemplatesKeepTheirSelectedCategories()
        {
            int nTradeId = AddCategory("TRADEEOD", false);
            int nLedgerId = AddCategory("LEDGER", false);
            // The selected categories go in as a comma-separated list of ids.
            Assert.Equal(0, Master.UpdateMessageCategoryTemplateMaster(TestDb.Admin, 0, "Day end", "End of day", true, nTradeId + "," + nLedgerId, "admin"));
            int nTemplateId = (int)Master.GetMessageCategoryTemplateMaster(TestDb.Admin, 0, 1).Rows[0]["nMsgCatTemplateId"];
            Assert.Equal(new[] { "TRADEEOD", "LEDGER" }, TestDb.Column(Master.GetMessageCategoryTemplateMapping(TestDb.Admin, nTemplateId), "sMsgCatCode"));

            // Saving again with the active flag false and one id replaces the mapping and hides
            // the template from the active list.
            Assert.Equal(0, Master.UpdateMessageCategoryTemplateMaster(TestDb.Admin, nTemplateId, "Day end", "End of day", false, nLedgerId.ToString(), "admin"));
            Assert.Equal(0, Master.GetMessageCategoryTemplateMaster(TestDb.Admin, 0, 1).Rows.Count);
            Assert.Equal(new[] { "LEDGER" }, TestDb.Column(Master.GetMessageCategoryTemplateMapping(TestDb.Admin, nTemplateId), "sMsgCatCode"));
            Assert.Equal(0, Master.DeleteMsgCatTemplateMaster(TestDb.Admin, nTemplateId));
            // After deletion even a read by id finds no row.
            Assert.Equal(0, Master.GetMessageCategoryTemplateMaster(TestDb.Admin, nTemplateId, 0).Rows.Count);
        }

        [Fact]
        public void FormatTemplatesKeepTheirRecoFormatsAndPassTheCategoryFilter()
        {
            int nGeneralId = AddCategory("GENERAL", false);
            // The last argument is XML with one RecoFormat element per subtype, whose text is the
            // format for that subtype.
            Assert.Equal(0, Master.UpdateMessageCategoryFormatTemplateMaster(TestDb.Admin, 0, "Reco", "Recommendations", "{Symbol}", nGeneralId, true, "admin", true,
                "<RecoFormats><RecoFormat SubType=\"INTRADAY\">Buy {Symbol}</RecoFormat><RecoFormat SubType=\"DELIVERY\">Hold {Symbol}</RecoFormat></RecoFormats>"));
            var dtTemplates = Master.GetMessageCategoryFormatTemplateMaster(TestDb.Admin, 0, 1);
            Assert.Equal(new[] { "GENERAL" }, TestDb.Column(dtTemplates, "sMsgCatCode"));
            Assert.True((bool)dtTemplates.Rows[0]["bIsMultiple"]);
            var dtFormats = Master.GetRecoFormatTemplatesForMessageCatTemplate((int)dtTemplates.Rows[0]["nMsgCatTemplateId"]);
            // Formats come back ordered by subtype, not in the order of the XML.
            Assert.Equal(new[] { "DELIVERY", "INTRADAY" }, TestDb.Column(dtFormats, "sSubType"));
            Assert.Equal(new[] { "Hold {Symbol}", "Buy {Symbol}" }, TestDb.Column(dtFormats, "sFormatText"));

            TestDb.SetSwitches("", "OFF");
            // Switching OFF filters out the GENERAL category, and its template goes with it.
            Assert.Empty(Master.GetMessageCategoryFormatTemplateMaster(TestDb.Admin, 0, 1).Rows);
            // A template row for LEDGER, which no switch filters, is inserted directly to show
            // that the filter works by category.
            TestDb.Run("INSERT INTO tbl_MasterMsgCatTemplate (nMsgCatId, bActive) VALUES (@p0, 1)", AddCategory("LEDGER", false));
            Assert.Equal(new[] { "LEDGER" }, TestDb.Column(Master.GetMessageCategoryFormatTemplateMaster(TestDb.Admin, 0, 1), "sMsgCatCode"));
        }

        [Fact]
        public void SchedulesAreAddedEditedAndReadBack()
        {
            TestDb.Run("DELETE FROM tbl_MasterSchedule");
            Assert.Equal(0, Master.UpdateScheduleMaster(TestDb.Admin, 0, new DateTime(2026, 12, 14, 9, 15, 0), 30, 7, true, "admin"));
            int nScheduleId = (int)Master.GetScheduleMaster(TestDb.Admin, 0, 1).Rows[0]["nScheduleId"];
            // Editing with the active flag false keeps the row but takes it out of the active-only
            // list read next.
            Assert.Equal(0, Master.UpdateScheduleMaster(TestDb.Admin, nScheduleId, new DateTime(2026, 12, 14, 15, 30, 0), 60, 7, false, "editor"));
            Assert.Equal(0, Master.GetScheduleMaster(TestDb.Admin, 0, 1).Rows.Count);
            var drSchedule = Master.GetScheduleMaster(TestDb.Admin, nScheduleId, 0).Rows[0];
            // The read by id gives the edited time and poll interval.
            Assert.Equal(new DateTime(2026, 12, 14, 15, 30, 0), drSchedule["dtScheduleTime"]);
            Assert.Equal(60, drSchedule["nPollInterval"]);
        }

        [Fact]
        public void StatusAndMessageTypeListsAreRead()
        {
            TestDb.Run("DELETE FROM tbl_MasterStatus; DELETE FROM tbl_MasterMessageType;"
                + "INSERT INTO tbl_MasterStatus VALUES (2, 'Sent'), (1, 'Pending'); INSERT INTO tbl_MasterMessageType VALUES (1, 'Alert')");
            // Rows come back ordered by id, not by insertion order.
            Assert.Equal(new[] { "Pending", "Sent" }, TestDb.Column(Master.GetStatusMaster(TestDb.Admin), "sStatusName"));
            Assert.Equal(new[] { "Alert" }, TestDb.Column(Master.GetMessageTypeMaster(TestDb.Admin), "sMessageTypeName"));
        }

        [Fact]
        public void AFailedWriteGivesOneAndAFailedReadNull_BothLogged()
        {
            File.Delete("eBuzzBL.Tests.log");
            // A null category code makes the write fail, and the failure comes back as 1 instead
            // of an exception.
            Assert.Equal(1, Master.UpdateMessageCategoryMaster(TestDb.Admin, 0, null, "No code", false, false, true, "admin", 1, "", 0, 0, ""));
            // An unknown connection name throws in DatabaseFactory.CreateDatabase; the read
            // returns null and that message reaches the log.
            Assert.Null(Master.GetMessageCategoryMaster("NoSuchConnection", 0, 0));
            string strLog = File.ReadAllText("eBuzzBL.Tests.log");
            Assert.Contains("UpdateMessageCategoryMaster", strLog);
            Assert.Contains("No connection string named 'NoSuchConnection'", strLog);
        }
    }
}
