/*
 * Checks the rules of eBuzzCommonMethod on in-memory tables, with no database: pulling one value
 * out of a caret-separated gateway parameter string, and dropping channels and message categories
 * that are not allowed or whose switch is off. The switches are static settings, so each test sets
 * them just before calling a filter.
 */
using System.Data;
using FT.GenericBL;
using Xunit;

namespace eBuzzBL.Tests
{
    public class CommonMethodRuleTests
    {
        /// <summary>
        /// Builds a one-column table with one row per value, in the given order, as input for the
        /// filters.
        /// </summary>
        private static DataTable Table(string strColumn, params string[] values)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(strColumn);
            foreach (string strValue in values)
            {
                dt.Rows.Add(strValue);
            }
            return dt;
        }

        /// <summary>
        /// Pairs are written KEY&gt;value and joined by carets, and a key that is absent gives an
        /// empty string.
        /// </summary>
        [Theory]
        [InlineData("URL>http://sms^USER>ebuzz^PWD>secret", "USER", "ebuzz")]
        [InlineData("URL>http://sms^USER>ebuzz^PWD>secret", "PWD", "secret")]
        [InlineData("URL>http://sms^USER>ebuzz", "SENDER", "")]
        public void GatewayParamValueIsTheTextAfterTheKeyUpToTheNextCaret(string strParams, string strKey, string strExpected)
        {
            Assert.Equal(strExpected, eBuzzCommonMethod.GetGatewayParamValue(strParams, strKey));
        }

        [Fact]
        public void ChannelFilterDropsNamedChannelsOutsideTheAllowedListAndSwitchedOffRealtimeChannels()
        {
            DataTable dtChannels = Table("sChannelName", "SMS", "EMAIL", "ONLINE", "BROADCAST", "NOTIFICATION", "FAX", "DBORDREAL", "DBTRAREAL", "DBTRAEOD", "DBMTMREAL");
            // With only SMS and NOTIFICATION allowed and the switches OFF, the other named
            // channels and all four DB channels drop, while FAX, which no rule covers, stays.
            TestDb.SetSwitches("SMS,NOTIFICATION", "OFF");
            Assert.Equal(new[] { "SMS", "NOTIFICATION", "FAX" }, TestDb.Column(eBuzzCommonMethod.GetFilteredChannelMaster(dtChannels), "sChannelName"));

            TestDb.SetSwitches("EMAIL", "ON");
            AdminConfigManager.EBUZZ_CONSOLIDATED_TRADEEOD_STATUS = "OFF";
            // With EMAIL allowed and only the consolidated trade EOD switch OFF, DBTRAEOD is the
            // one DB channel dropped.
            Assert.Equal(new[] { "EMAIL", "FAX", "DBORDREAL", "DBTRAREAL", "DBMTMREAL" }, TestDb.Column(eBuzzCommonMethod.GetFilteredChannelMaster(dtChannels), "sChannelName"));
        }

        [Fact]
        public void ChannelFilterGivesNoRows_WhenNoChannelIsLeft()
        {
            TestDb.SetSwitches("", "OFF");
            // Filtering everything away still gives a table, just with no rows.
            Assert.Empty(eBuzzCommonMethod.GetFilteredChannelMaster(Table("sChannelName", "SMS", "DBTRAEOD")).Rows);
        }

        [Fact]
        public void CategoryFilterDropsTheCategoriesOfEachSwitchedOffFeature()
        {
            DataTable dtCategories = Table("sMsgCatCode", "ORDERREAL", "TRADEREAL", "TRADEEOD", "MTMREAL", "GENERAL", "FUNDTRANS", "FUNDWITHDR", "LEDGER");
            TestDb.SetSwitches("", "OFF");
            // After SetSwitches with OFF, LEDGER is the one code kept, so each of the other seven
            // codes hangs on some switch.
            Assert.Equal(new[] { "LEDGER" }, TestDb.Column(eBuzzCommonMethod.GetFilteredMessageCategoryMaster(dtCategories), "sMsgCatCode"));

            TestDb.SetSwitches("", "ON");
            ConfigManager.EBUZZ_FUNDWITHDRAWAL = "OFF";
            AdminConfigManager.EBUZZ_MTM_LOSS_REALTIME_STATUS = "off";
            // Eight codes minus FUNDWITHDR leaves seven, so the lowercase off on the MTM switch
            // does not drop MTMREAL.
            Assert.Equal(7, eBuzzCommonMethod.GetFilteredMessageCategoryMaster(dtCategories).Rows.Count);
        }

        [Fact]
        public void CategoryFilterGivesNoRows_WhenNoCategoryIsLeft()
        {
            TestDb.SetSwitches("", "OFF");
            Assert.Empty(eBuzzCommonMethod.GetFilteredMessageCategoryMaster(Table("sMsgCatCode", "GENERAL", "FUNDTRANS")).Rows);
        }
    }
}
