using System.Configuration;

namespace FT.GenericBL
{
    /// <summary>
    /// The fund transfer and withdrawal switches ("ON"/"OFF"), read from the caller's appSettings;
    /// a missing key reads as an empty string.
    /// </summary>
    public static class ConfigManager
    {
        public static string EBUZZ_FUNDTRANSFER { get; set; } = ConfigurationManager.AppSettings["EBUZZ_FUNDTRANSFER"] ?? string.Empty;
        public static string EBUZZ_FUNDWITHDRAWAL { get; set; } = ConfigurationManager.AppSettings["EBUZZ_FUNDWITHDRAWAL"] ?? string.Empty;
    }
}
