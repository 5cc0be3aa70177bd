using System.Configuration;

namespace FT.GenericBL
{
    /// <summary>
    /// The admin feature switches ("ON"/"OFF") and the comma-separated allowed channels, read from
    /// the caller's appSettings; a missing key reads as an empty string.
    /// </summary>
    public static class AdminConfigManager
    {
        public static string EBUZZ_ALLOWED_CHANNEL { get; set; } = ConfigurationManager.AppSettings["EBUZZ_ALLOWED_CHANNEL"] ?? string.Empty;
        public static string EBUZZ_ORDERTRADE_REALTIME_STATUS { get; set; } = ConfigurationManager.AppSettings["EBUZZ_ORDERTRADE_REALTIME_STATUS"] ?? string.Empty;
        public static string EBUZZ_CONSOLIDATED_TRADEEOD_STATUS { get; set; } = ConfigurationManager.AppSettings["EBUZZ_CONSOLIDATED_TRADEEOD_STATUS"] ?? string.Empty;
        public static string EBUZZ_MTM_LOSS_REALTIME_STATUS { get; set; } = ConfigurationManager.AppSettings["EBUZZ_MTM_LOSS_REALTIME_STATUS"] ?? string.Empty;
        public static string EBUZZ_CUSTOM_MESSAGES_STATUS { get; set; } = ConfigurationManager.AppSettings["EBUZZ_CUSTOM_MESSAGES_STATUS"] ?? string.Empty;
    }
}
