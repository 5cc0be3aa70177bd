/*
 * Covers the message-log, user-template-channel, gateway, channel-template, vendor and
 * market-timing calls of Master against the test database. Each test clears its tables first and
 * seeds rows with direct SQL where needed; after a truncate, auto-increment ids restart at 1, so
 * the literal ids 1 and 2 in later calls refer to the rows just added. Results are checked by
 * column values through TestDb.Column, so row order is part of what each test asserts.
 */
using System;
using Xunit;

namespace eBuzzBL.Tests
{
    public class MappingAndGatewayTests
    {
        /// <summary>
        /// Appends a LAST_INSERT_ID query to the insert so the same batch gives back the new row's
        /// auto-increment id.
        /// </summary>
        private static int Insert(string strSql, params object[] values)
        {
            return Convert.ToInt32(TestDb.Run(strSql + "; SELECT LAST_INSERT_ID()", values));
        }

        [Fact]
        public void MessageLogsAreFilteredPagedAndExported()
        {
            // Four logs are seeded and copied to the archive, where each row's log time is set to
            // the day of the month equal to its nLogId, so a date range picks rows by id.
            TestDb.Run("TRUNCATE tbl_MessageLog; TRUNCATE tbl_ArchivedMessageLog;"
                + "INSERT INTO tbl_MessageLog (sGroupId, sClientId, nMsgCatId, nChannelId, nStatusId, nMessageTypeId, sSender, sSMSGateway, sMessage, sDeliveryAdd) VALUES"
                + " ('G1', 'C1', 1, 1, 2, 1, 'admin', 'GW', 'Bought INFY', '98'), ('G1', 'C1', 1, 1, 2, 1, 'admin', 'GW', 'Bought TCS', '98'),"
                + " ('G1', 'C1', 1, 1, 2, 1, 'admin', 'GW', 'Sold TCS', '98'), ('G2', 'C2', 2, 2, 1, 3, 'ops', 'GW2', 'Bought TCS', '99');"
                + "INSERT INTO tbl_ArchivedMessageLog SELECT * FROM tbl_MessageLog; UPDATE tbl_ArchivedMessageLog SET dtLogTime = CONCAT('2026-11-0', nLogId, ' 10:00')");
            // Three G1/C1 rows match every field, and the text Bought narrows them to two; the
            // last two values select the second of those, while nTotalRecords still counts both,
            // as a long.
            var dtPage = Master.GetMessageLogs(TestDb.Admin, "G1", "C1", 1, 1, 2, 1, "admin", "GW", "Bought", "98", 2, 1).Tables[0];
            Assert.Equal(new[] { "Bought TCS" }, TestDb.Column(dtPage, "sMessage"));
            Assert.Equal(2L, dtPage.Rows[0]["nTotalRecords"]);
            // Empty strings and zeros leave a filter out, so the text TCS alone matches three rows
            // across both groups.
            Assert.Equal(3, Master.ExportMessageLogs(TestDb.Admin, "", "", 0, 0, 0, 0, "", "", "TCS", "").Tables[0].Rows.Count);

            // The range covers days 2 and 3, which are the rows with nLogId 2 and 3.
            var dtArchived = Master.GetArchivedMessageLogs(TestDb.Admin, "", "", 0, 0, 0, 0, "2026-11-02", "2026-11-03", "", "", "", "", 1, 10).Tables[0];
            Assert.Equal(new[] { "Bought TCS", "Sold TCS" }, TestDb.Column(dtArchived, "sMessage"));
            // Group G2, message type 3 and sender ops leave only the single G2 row.
            var dtExport = Master.ExportArchivedMessageLogs(TestDb.Admin, "G2", "", 0, 0, 0, 3, "2026-11-01", "2026-11-30", "ops", "", "", "").Tables[0];
            Assert.Equal(new[] { "C2" }, TestDb.Column(dtExport, "sClientId"));
        }

        [Fact]
        public void UserTemplateChannelMappingsAreAddedEditedAndFound()
        {
            TestDb.Run("TRUNCATE tbl_UserMCTChannelMapping");
            int nTemplateId = Insert("INSERT INTO tbl_MsgCatTemplate (sMsgCatTemplateName, bActive) VALUES ('Trades', 1)");
            // The first mapping gets id 1 after the truncate, and the second leaves out the
            // optional last argument.
            Assert.Equal(0, Master.UpdateUserMCTChannelMapping(TestDb.Admin, 0, "U1", "G1", nTemplateId, 2, "admin", "EOD", true, "APP"));
            Assert.Equal(0, Master.UpdateUserMCTChannelMapping(TestDb.Admin, 0, "U2", "G1", nTemplateId, 2, "admin", "EOD", true));
            // Id 1 edits U1's mapping to mode REAL, flag false and option WEB.
            Assert.Equal(0, Master.UpdateUserMCTChannelMapping(TestDb.Admin, 1, "U1", "G1", nTemplateId, 2, "admin", "REAL", false, "WEB"));

            var dtMapping = Master.GetUserMCTChannelMapping(TestDb.Admin, 0, "G1", "U1", "Trades", 2, 2, "admin");
            Assert.Equal(new[] { "REAL" }, TestDb.Column(dtMapping, "sMode"));
            Assert.Equal("WEB", dtMapping.Rows[0]["sOnlineOption"]);
            // U1's mapping now has its flag false, so only U2 comes back for the 1 passed here.
            Assert.Equal(new[] { "U2" }, TestDb.Column(Master.ExportUserMCTChannelMapping(TestDb.Admin, 0, "", "", "", 0, 1, "").Tables[0], "sUserId"));
        }

        [Fact]
        public void GatewaysKeepTheirParametersForTheValueExtractor()
        {
            TestDb.Run("TRUNCATE tbl_MasterGateway");
            Assert.Equal(0, Master.UpdateGatewayMaster(TestDb.Admin, 0, "ACME", "SMS gateway", "URL>http://localhost^USER>ebuzz", true, "admin"));
            // Replaces gateway 1's parameter string, so USER now reads alerts instead of the value
            // saved first.
            Assert.Equal(0, Master.UpdateSMSGatewayAPIDetails(TestDb.Admin, 1, "URL>http://localhost^USER>alerts^SENDER>BRK", "ops"));
            string strParams = Master.GetGatewayMaster(TestDb.Admin, 1, 1).Rows[0]["sGatewayParameters"].ToString();
            Assert.Equal("alerts", eBuzzCommonMethod.GetGatewayParamValue(strParams, "USER"));

            Assert.Equal(0, Master.UpdateGatewayMaster(TestDb.Admin, 1, "ACME", "Retired", strParams, false, "admin"));
            // Saved as inactive, the gateway drops out of the active-only list.
            Assert.Equal(0, Master.GetGatewayMaster(TestDb.Admin, 0, 1).Rows.Count);
        }

        [Fact]
        public void ChannelGatewayMappingsAreAddedSwitchedOffAndDeleted()
        {
            TestDb.Run("TRUNCATE tbl_ChannelGatewayMapping; TRUNCATE tbl_MasterGateway; INSERT INTO tbl_MasterGateway (sGatewayName) VALUES ('ACME')");
            int nChannelId = Insert("INSERT INTO tbl_MasterChannel (sChannelName) VALUES ('SMS')");
            // The action string picks the operation: ADD inserts, EDIT changes the flag and DELETE
            // removes the row.
            Assert.Equal(0, Master.UpdateChannelGatewayMappingList(TestDb.Admin, nChannelId, 1, true, "ADD", "admin"));
            Assert.Equal(new[] { "SMS" }, TestDb.Column(Master.GetChannelGatewayMappingList(TestDb.Admin, 0, 1), "sChannelName"));
            Assert.Equal(0, Master.UpdateChannelGatewayMappingList(TestDb.Admin, nChannelId, 1, false, "EDIT", "admin"));
            // The mapping switched off leaves the active list but stays stored until DELETE.
            Assert.Equal(0, Master.GetChannelGatewayMappingList(TestDb.Admin, 0, 1).Rows.Count);
            Assert.Equal(0, Master.UpdateChannelGatewayMappingList(TestDb.Admin, nChannelId, 1, false, "DELETE", "admin"));
            Assert.Equal(0, Master.GetChannelGatewayMappingList(TestDb.Admin, 0, 0).Rows.Count);
        }

        [Fact]
        public void ChannelFormatTemplatesKeepTheirFormatAndOneDefaultSenderEmail()
        {
            TestDb.Run("TRUNCATE tbl_MasterChannelTemplate");
            // The format bytes are compared byte for byte after the round trip through the
            // database.
            byte[] btFormat = { 60, 98, 62, 0, 255 };
            Assert.Equal(0, Master.UpdateChannelTemplateMaster(TestDb.Admin, 0, "Welcome", "First mail", 2, "welcome.html", btFormat, "desk@broker.test", true, true, "admin"));
            Assert.Equal(0, Master.UpdateChannelTemplateMaster(TestDb.Admin, 0, "Trades", "Trade mail", 2, "trades.html", btFormat, "trades@broker.test", true, true, "admin"));
            // Both templates were saved with the same flag set, and the later one's sender email
            // is the one given back.
            Assert.Equal("trades@broker.test", Master.GetAdminConfiguredSenderEmail());
            Assert.Equal(btFormat, Master.GetChannelFormatTemplateDetails(TestDb.Admin, 1, true).Rows[0]["bMessageFormat"]);
            Assert.Equal(new[] { "Welcome", "Trades" }, TestDb.Column(Master.GetFormatTemplatesForChannel("2", true), "sTemplateName"));

            Assert.True(Master.DeleteFormatTemplate(2));
            // Deleting the second template leaves no sender email, so the first template lost the
            // flag when the second was saved.
            Assert.Equal("", Master.GetAdminConfiguredSenderEmail());
            Assert.Equal(new[] { "Welcome" }, TestDb.Column(Master.GetFormatTemplatesForChannel("2", false), "sTemplateName"));
        }

        [Fact]
        public void CategoryTemplateMappingsAreSearchedAndPointedAtAnotherTemplate()
        {
            TestDb.Run("TRUNCATE tbl_MasterChannelTemplate; TRUNCATE tbl_ChannelTemplateFormatMapping;"
                + "INSERT INTO tbl_MasterChannelTemplate (sTemplateName, bActive) VALUES ('Plain', 1), ('Rich', 0);"
                + "INSERT INTO tbl_ChannelTemplateFormatMapping (sGroupId, nChannelId, nMsgCatId, nTemplateId) VALUES ('G1', 2, 7, 1), ('G2', 2, 7, 1)");
            // Only the active template is listed.
            Assert.Equal(new[] { "Plain" }, TestDb.Column(Master.GetChannelFormatTemplateMaster(TestDb.Admin, 0, 1), "sTemplateName"));
            // Afterwards the searches below find G1 still on the first template and G2 on template
            // 2.
            Master.UpdateTemplateMappings(2, 2, "ops");
            Assert.Equal(new[] { "Plain" }, TestDb.Column(Master.SearchCategoryTemplateMappings("G1", 2, 7, 0), "sTemplateName"));
            Assert.Equal(new[] { "G2" }, TestDb.Column(Master.SearchCategoryTemplateMappings("", 0, 0, 2), "sGroupId"));
        }

        [Fact]
        public void SmsVendorMappingIsStoredWithTheDefaultVendor_ANonNumericDefaultGivesOne()
        {
            TestDb.Run("DELETE FROM tbl_MasterMsgCat; DELETE FROM tbl_VendorMaster; DELETE FROM tbl_MsgCatSMSVendorMapping;"
                + "INSERT INTO tbl_MasterMsgCat (sMsgCatCode) VALUES ('TRADEREAL'), ('LEDGER'); INSERT INTO tbl_VendorMaster VALUES (1, 'ACME', 1), (2, 'BETA', 0)");
            // The count covers the two categories seeded above.
            Assert.Equal(2, Master.GetMessageCategoryCount(TestDb.Admin));
            string strXml = "<MsgCats><MsgCat Code=\"TRADEREAL\" Vendor=\"BETA\"/><MsgCat Code=\"LEDGER\" Vendor=\"ACME\"/></MsgCats>";
            // The XML maps categories to vendors by name, and the numeric string makes vendor 2
            // the default.
            Assert.Equal(0, Master.UpdateMsgCatSMSVendorMapping(TestDb.Admin, strXml, "2"));
            Assert.Equal(new[] { "TRADEREAL" }, TestDb.Column(Master.GetMessageCategorySMSVendorMapping(TestDb.Admin, "", "BETA"), "sMsgCatCode"));
            // Vendor 1 loses its default flag, giving False then True in id order.
            Assert.Equal(new[] { "False", "True" }, TestDb.Column(Master.GetVendorMaster(), "bDefault"));

            // A default that is not numeric makes the call fail and return 1.
            Assert.Equal(1, Master.UpdateMsgCatSMSVendorMapping(TestDb.Admin, strXml, "BETA"));
        }

        [Fact]
        public void MarketTimingIsStoredPerSegment()
        {
            // The second call for segment 13 overwrites the first instead of adding a row.
            Assert.Equal(0, Master.UpdateMarketTiming(TestDb.Admin, 13, "09:15", "10:00"));
            Assert.Equal(0, Master.UpdateMarketTiming(TestDb.Admin, 13, "09:00", "09:30"));
            var drTiming = Master.GetMarketTimingList(TestDb.Admin, 13).Rows[0];
            // Times are stored as date-times on a fixed base day, holding the second call's
            // values.
            Assert.Equal(new DateTime(1900, 1, 1, 9, 0, 0), drTiming["dtWeekdayTime"]);
            Assert.Equal(new DateTime(1900, 1, 1, 9, 30, 0), drTiming["dtSaturdayTime"]);
        }
    }
}
