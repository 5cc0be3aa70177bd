using System.Configuration;
using System.Data;
using FT.GenericBL;
using MySqlConnector;
using Xunit;

// The tests share one database and the static feature switches, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eBuzzBL.Tests
{
    internal static class TestDb
    {
        public const string Admin = "eBuzzAdmin";

        /// <summary>Runs SQL of the test's own, with the values as @p0, @p1 and so on; gives the first value back.</summary>
        public static object Run(string strSql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings[Admin].ConnectionString))
            {
                connection.Open();
                MySqlCommand command = new MySqlCommand(strSql, connection);
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                return command.ExecuteScalar();
            }
        }

        /// <summary>Sets the allowed channels and every feature switch to one value.</summary>
        public static void SetSwitches(string strAllowedChannels, string strStatus)
        {
            AdminConfigManager.EBUZZ_ALLOWED_CHANNEL = strAllowedChannels;
            AdminConfigManager.EBUZZ_ORDERTRADE_REALTIME_STATUS = strStatus;
            AdminConfigManager.EBUZZ_CONSOLIDATED_TRADEEOD_STATUS = strStatus;
            AdminConfigManager.EBUZZ_MTM_LOSS_REALTIME_STATUS = strStatus;
            AdminConfigManager.EBUZZ_CUSTOM_MESSAGES_STATUS = strStatus;
            ConfigManager.EBUZZ_FUNDTRANSFER = strStatus;
            ConfigManager.EBUZZ_FUNDWITHDRAWAL = strStatus;
        }

        /// <summary>The values of one column, in row order.</summary>
        public static string[] Column(DataTable dt, string strColumn)
        {
            string[] values = new string[dt.Rows.Count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = dt.Rows[i][strColumn].ToString();
            }
            return values;
        }
    }
}
