/*
 * Exercises the channel side of Master against the test database: adding and editing channels,
 * reading them back through the allowed-channel filter, storing dealer statuses, and building the
 * quoted channel list for an IN clause. Each test first sets the allowed channels and a shared
 * ON/OFF value through TestDb.SetSwitches, and some then overwrite single switches on
 * AdminConfigManager, whose setters change static state that later calls read.
 */
using FT.GenericBL;
using Xunit;

namespace eBuzzBL.Tests
{
    public class ChannelTests
    {
        [Fact]
        public void ChannelsAreAddedEditedAndReadBackThroughTheAllowedChannelFilter()
        {
            TestDb.Run("DELETE FROM tbl_MasterChannel");
            TestDb.SetSwitches("SMS,EMAIL", "ON");
            Assert.Equal(0, Master.UpdateChannelMaster(TestDb.Admin, 0, "SMS", "Text messages", false, true, "admin", 4));
            Assert.Equal(0, Master.UpdateChannelMaster(TestDb.Admin, 0, "EMAIL", "Mails", false, true, "admin", 2));
            // The second row is EMAIL because the rows come back in the order they were added,
            // which the column check below also expects.
            int nEmailId = (int)Master.GetChannelMaster(TestDb.Admin, 0, 1).Rows[1]["nChannelId"];
            Assert.Equal(0, Master.UpdateChannelMaster(TestDb.Admin, nEmailId, "EMAIL", "Electronic mails", true, true, "editor", 3));

            var dtChannels = Master.GetChannelMaster(TestDb.Admin, 0, 1);
            Assert.Equal(new[] { "SMS", "EMAIL" }, TestDb.Column(dtChannels, "sChannelName"));
            Assert.Equal("Electronic mails", dtChannels.Rows[1]["sChannelDesc"]);
            Assert.Equal(3, dtChannels.Rows[1]["nNoOfThreads"]);

            // Narrowing the allowed list to EMAIL hides SMS even though its row is still stored.
            AdminConfigManager.EBUZZ_ALLOWED_CHANNEL = "EMAIL";
            Assert.Equal(new[] { "EMAIL" }, TestDb.Column(Master.GetChannelMaster(TestDb.Admin, 0, 0), "sChannelName"));
        }

        [Fact]
        public void DealerConfigStoresTheStatusOfTheGivenDealers()
        {
            TestDb.Run("DELETE FROM tbl_OrderRealDealerConfig");
            Master.GetUpadteDealerConfig(TestDb.Admin, "ON", "D1,D2");
            // The second call changes only D2's status, and D1 keeps ON.
            var dtConfig = Master.GetUpadteDealerConfig(TestDb.Admin, "OFF", "D2");
            Assert.Equal(new[] { "D1", "D2" }, TestDb.Column(dtConfig, "sDealerId"));
            Assert.Equal(new[] { "ON", "OFF" }, TestDb.Column(dtConfig, "sDealerStatus"));
        }

        [Fact]
        public void ChannelStringForAnInQueryHoldsTheAllowedChannelsAndTheSwitchedOnRealtimeChannels()
        {
            TestDb.SetSwitches("SMS,O'NE", "OFF");
            AdminConfigManager.EBUZZ_ORDERTRADE_REALTIME_STATUS = "ON";
            // The apostrophe in O'NE is doubled for the SQL literal, and with the order/trade
            // realtime switch ON its two DB channels follow the named ones.
            Assert.Equal("'SMS','O''NE','DBORDREAL','DBTRAREAL'", eBuzzCommonMethod.GetChannelStringinInQueryFormat());
            TestDb.SetSwitches(" ", "ON");
            // A blank allowed list adds no named channel, and with the switches ON all four DB
            // channels are listed.
            Assert.Equal("'DBORDREAL','DBTRAREAL','DBTRAEOD','DBMTMREAL'", eBuzzCommonMethod.GetChannelStringinInQueryFormat());
        }
    }
}
