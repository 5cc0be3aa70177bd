// Stand-in for Enterprise Library's DatabaseFactory (Data Access Application Block): the
// members that eBuzzBL calls, over MySqlConnector.
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        /// <summary>
        /// A Database for the connection string of that name in the caller's config; an unknown
        /// name throws.
        /// </summary>
        public static Database CreateDatabase(string name)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
            if (settings == null)
            {
                throw new ConfigurationErrorsException("No connection string named '" + name + "' in the configuration.");
            }
            return new Database(settings.ConnectionString);
        }
    }
}
