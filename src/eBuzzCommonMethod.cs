/*
 * Reads single values out of a '^'-separated list of "key>value" pairs, and narrows channel and
 * message-category lists according to configuration switches. The two filter methods copy the code
 * column of the given table into a list and drop codes that the allowed-channel setting or an
 * "OFF" switch excludes. They then turn what remains into a quoted, comma-separated list used as a
 * DataView "in" filter. The third method builds the same kind of quoted list straight from the
 * settings, adding extra codes when their switch is exactly "ON". All methods are static and keep
 * no state; settings are read at call time.
 */
using FT.GenericBL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace eBuzzBL
{
    public class eBuzzCommonMethod
    {
        #region <Gateway Http Parameters Value Extractor>
        /// <summary>
        /// Returns the value for strKeyName, or an empty string when the key is absent. Example:
        /// for "A&gt;1^B&gt;2" and key "B", the search in "^A&gt;1^B&gt;2" finds "^B&gt;" at 4,
        /// which in the unpadded string is where "B" starts; cutting from 4 + 2 gives "2". Only the
        /// first match is used, and the value runs to the next '^' or to the end, so "A&gt;^B&gt;2"
        /// gives "" for "A". A null parameter string fails in Insert, and the exception reaches the
        /// caller.
        /// </summary>
        public static string GetGatewayParamValue(string strGatewayParam, string strKeyName)
        {
            string strResult = string.Empty;
            try
            {
                // The key must be followed by '>' in the string, so "ID" matches "ID>5^..." and
                // not "IDX>5". It must also start the string or follow a '^', so "ID>" is not
                // found inside "UID>7"; a '^' put before the string keeps the positions the same.
                strKeyName += ">";
                int iStartPos = strGatewayParam.Insert(0, "^").IndexOf("^" + strKeyName);
                if (iStartPos != -1)
                {
                    // iStartPos already counts the added '^', so it lands on the key in the
                    // unpadded string; adding the key length, '>' included, skips to the value.
                    strResult = strGatewayParam.Substring(iStartPos + strKeyName.Length);
                    int iEndPos = strResult.IndexOf("^");
                    if (iEndPos != -1)
                    {
                        strResult = strResult.Substring(0, iEndPos);
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return strResult;
        }
        #endregion

        /// <summary>
        /// Returns a new table holding only the rows whose sChannelName survives the filtering. The
        /// input table keeps its rows, but its DefaultView keeps the row filter set below.
        /// </summary>
        public static DataTable GetFilteredChannelMaster(DataTable dtChannelMaster)
        {
            List<String> chnllst = new List<String>();
            StringBuilder strbld = new StringBuilder();

            foreach (DataRow dr in dtChannelMaster.Rows)
            {
                chnllst.Add(dr["sChannelName"].ToString());
            }
            List<String> lstAllowedChannel = new List<string>();

            if (AdminConfigManager.EBUZZ_ALLOWED_CHANNEL.Trim().Length > 0)
            {
                foreach (string sChannel in AdminConfigManager.EBUZZ_ALLOWED_CHANNEL.Split(','))
                {
                    lstAllowedChannel.Add(sChannel.Trim());
                }
            }

            // Matching is exact and case-sensitive; each entry is trimmed, so "SMS, EMAIL" allows
            // "SMS" and "EMAIL".
            bool bSMS = lstAllowedChannel.Contains("SMS");
            bool bEmail = lstAllowedChannel.Contains("EMAIL");
            bool bOnline = lstAllowedChannel.Contains("ONLINE");
            bool bBroadCast = lstAllowedChannel.Contains("BROADCAST");
            bool bNotification = lstAllowedChannel.Contains("NOTIFICATION");

            // Only these five names depend on the allowed-channel setting; any other name in the
            // table, such as the DB codes, stays unless a switch below removes it.
            if (!bSMS && chnllst.Contains("SMS"))
            {
                chnllst.Remove("SMS");
            }

            if (!bEmail && chnllst.Contains("EMAIL"))
            {
                chnllst.Remove("EMAIL");
            }

            if (!bOnline && chnllst.Contains("ONLINE"))
            {
                chnllst.Remove("ONLINE");
            }

            if (!bBroadCast && chnllst.Contains("BROADCAST"))
            {
                chnllst.Remove("BROADCAST");
            }

            if (!bNotification && chnllst.Contains("NOTIFICATION"))
            {
                chnllst.Remove("NOTIFICATION");
            }

            // Switches are compared with "OFF" exactly, so any other value, including empty or
            // "off", keeps the codes.
            if (AdminConfigManager.EBUZZ_ORDERTRADE_REALTIME_STATUS == "OFF") // In this case don't show ORDERREAL and TRADEREAL
            {
                if (chnllst.Contains("DBORDREAL"))
                {
                    chnllst.Remove("DBORDREAL");
                }
                if (chnllst.Contains("DBTRAREAL"))
                {
                    chnllst.Remove("DBTRAREAL");
                }
            }

            if (AdminConfigManager.EBUZZ_CONSOLIDATED_TRADEEOD_STATUS == "OFF") // In this case don't show TRADEEOD
            {
                if (chnllst.Contains("DBTRAEOD"))
                {
                    chnllst.Remove("DBTRAEOD");
                }
            }

            if (AdminConfigManager.EBUZZ_MTM_LOSS_REALTIME_STATUS == "OFF") // In this case don't show MTMREAL
            {
                if (chnllst.Contains("DBMTMREAL"))
                {
                    chnllst.Remove("DBMTMREAL");
                }
            }

            // Each name is wrapped in single quotes with inner quotes doubled, so the RowFilter
            // expression reads it as a string literal; names SMS and DBTRAEOD give
            // "'SMS','DBTRAEOD'".
            foreach (string sChannelName in chnllst)
            {
                strbld.Append("'" + sChannelName.Replace("'", "''") + "'");
                strbld.Append(",");
            }

            // The trailing comma is cut so the list fits inside "in (...)".
            if (strbld.ToString().EndsWith(","))
            {
                strbld.Remove(strbld.Length - 1, 1);
            }

            string channelNames = strbld.ToString();

            // When no name survives the list is empty and an empty copy of the table comes back.
            if (channelNames.Trim().Length > 0)
            {
                DataView view = dtChannelMaster.DefaultView;
                // RowFilter is set on the DefaultView shared with the caller's table; ToTable then
                // copies only the visible rows into a new table.
                view.RowFilter = "sChannelName in (" + channelNames + ")";
                dtChannelMaster = view.ToTable();
            }
            else
            {
                // Clone copies the columns but no rows, so callers still get the schema.
                dtChannelMaster = dtChannelMaster.Clone();
            }
            return dtChannelMaster;
        }

        /// <summary>
        /// Works like the channel filter but on sMsgCatCode, with no allowed list. Every category
        /// stays unless one of the six switches below is exactly "OFF" and names that code. An
        /// empty result again yields an empty clone, and the input's DefaultView keeps the filter.
        /// </summary>
        public static DataTable GetFilteredMessageCategoryMaster(DataTable dtMessageCategoryMaster)
        {
            List<String> messageCategoryList = new List<String>();
            StringBuilder strbld = new StringBuilder();

            foreach (DataRow dr in dtMessageCategoryMaster.Rows)
            {
                messageCategoryList.Add(dr["sMsgCatCode"].ToString());
            }

            if (AdminConfigManager.EBUZZ_ORDERTRADE_REALTIME_STATUS == "OFF") // In this case don't show ORDERREAL and TRADEREAL
            {
                if (messageCategoryList.Contains("ORDERREAL"))
                {
                    messageCategoryList.Remove("ORDERREAL");
                }
                if (messageCategoryList.Contains("TRADEREAL"))
                {
                    messageCategoryList.Remove("TRADEREAL");
                }
            }

            if (AdminConfigManager.EBUZZ_CONSOLIDATED_TRADEEOD_STATUS == "OFF") // In this case don't show TRADEEOD
            {
                if (messageCategoryList.Contains("TRADEEOD"))
                {
                    messageCategoryList.Remove("TRADEEOD");
                }
            }

            if (AdminConfigManager.EBUZZ_MTM_LOSS_REALTIME_STATUS == "OFF") // In this case don't show MTMREAL
            {
                if (messageCategoryList.Contains("MTMREAL"))
                {
                    messageCategoryList.Remove("MTMREAL");
                }
            }            
            
            if (AdminConfigManager.EBUZZ_CUSTOM_MESSAGES_STATUS == "OFF") // In this case don't show GENERAL
            {
                if (messageCategoryList.Contains("GENERAL"))
                {
                    messageCategoryList.Remove("GENERAL");
                }
            }


            // These two switches are read from ConfigManager, not AdminConfigManager.
            if (ConfigManager.EBUZZ_FUNDTRANSFER == "OFF")
            {
                if (messageCategoryList.Contains("FUNDTRANS"))
                {
                    messageCategoryList.Remove("FUNDTRANS");
                }
            }

            if (ConfigManager.EBUZZ_FUNDWITHDRAWAL == "OFF")
            {
                if (messageCategoryList.Contains("FUNDWITHDR"))
                {
                    messageCategoryList.Remove("FUNDWITHDR");
                }
            }

            foreach (string msgCategory in messageCategoryList)
            {
                strbld.Append("'" + msgCategory.Replace("'", "''") + "'");
                strbld.Append(",");
            }

            if (strbld.ToString().EndsWith(","))
            {
                strbld.Remove(strbld.Length - 1, 1);
            }

            string categoryNames = strbld.ToString();

            if (categoryNames.Trim().Length > 0)
            {
                DataView view = dtMessageCategoryMaster.DefaultView;
                view.RowFilter = "sMsgCatCode in (" + categoryNames + ")";
                dtMessageCategoryMaster = view.ToTable();
            }
            else
            {
                dtMessageCategoryMaster = dtMessageCategoryMaster.Clone();
            }
            return dtMessageCategoryMaster;
        }

        /// <summary>
        /// Builds the quoted list of channel names from the settings alone, without a table. It
        /// takes the allowed channels in setting order, then adds DBORDREAL and DBTRAREAL, DBTRAEOD
        /// and DBMTMREAL when their switch is exactly "ON". Example: allowed "SMS, EMAIL" with only
        /// the MTM switch "ON" gives "'SMS','EMAIL','DBMTMREAL'". With nothing allowed and no
        /// switch on, it returns an empty string.
        /// </summary>
        public static string GetChannelStringinInQueryFormat()
        {

            List<String> lstStatusFilter = new List<string>();
            if (AdminConfigManager.EBUZZ_ALLOWED_CHANNEL.Trim().Length > 0)
            {
                // An empty entry, as in "SMS,", is kept as an empty name and comes out as ''.
                foreach (string sChannel in AdminConfigManager.EBUZZ_ALLOWED_CHANNEL.Split(','))
                {
                    lstStatusFilter.Add(sChannel.Trim());
                }
            }

            // Here a switch must equal "ON" to add its codes, while the filters above drop codes
            // only on "OFF". A value that is neither leaves the codes in the table filters but out
            // of this list.
            if (AdminConfigManager.EBUZZ_ORDERTRADE_REALTIME_STATUS == "ON")
            {
                lstStatusFilter.Add("DBORDREAL");
                lstStatusFilter.Add("DBTRAREAL");
            }

            if (AdminConfigManager.EBUZZ_CONSOLIDATED_TRADEEOD_STATUS == "ON")
            {
                lstStatusFilter.Add("DBTRAEOD");
            }

            if (AdminConfigManager.EBUZZ_MTM_LOSS_REALTIME_STATUS == "ON")
            {
                lstStatusFilter.Add("DBMTMREAL");
            }

            StringBuilder strbld = new StringBuilder();
            foreach (string sChannelName in lstStatusFilter)
            {
                strbld.Append("'" + sChannelName.Replace("'", "''") + "'");
                strbld.Append(",");
            }

            if (strbld.ToString().EndsWith(","))
            {
                strbld.Remove(strbld.Length - 1, 1);
            }
            return strbld.ToString();
        }
    }
}
