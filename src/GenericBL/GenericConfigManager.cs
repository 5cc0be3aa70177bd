using System.Configuration;

namespace LORVETRO.GenericBL
{
    /// <summary>
    /// Settings read from the caller's appSettings; a missing key reads as an empty string.
    /// </summary>
    public static class GenericConfigManager
    {
        /// <summary>Name of the admin connection string, handed to DatabaseFactory.CreateDatabase.</summary>
        public static string WEBADMIN_CONN_STRING { get; } = ConfigurationManager.AppSettings["WEBADMIN_CONN_STRING"] ?? string.Empty;

        /// <summary>Name of the ODIN connection string.</summary>
        public static string ODIN_CONN_STRING { get; } = ConfigurationManager.AppSettings["ODIN_CONN_STRING"] ?? string.Empty;

        /// <summary>"ON" writes the stack trace of a logged exception.</summary>
        public static string EXCEPTION_STACKTRACE_STATUS { get; } = ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"] ?? string.Empty;
    }
}
