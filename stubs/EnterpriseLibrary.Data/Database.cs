// Stand-in for Enterprise Library's Database (Data Access Application Block): the members that
// eBuzzBL calls, over MySqlConnector. Stored-procedure values are bound by position to the
// parameters that the server reports for the procedure; each call opens and closes its own
// connection.
using System;
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class Database
    {
        private readonly string connectionString;

        public Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Binds the values by position; a parameter left without a value is sent as NULL, and
        /// more values than parameters throw.
        /// </summary>
        public DbCommand GetStoredProcCommand(string storedProcedureName, params object[] parameterValues)
        {
            MySqlCommand command = new MySqlCommand(storedProcedureName) { CommandType = CommandType.StoredProcedure };
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                command.Connection = connection;
                MySqlCommandBuilder.DeriveParameters(command);
                command.Connection = null;
            }
            if (parameterValues.Length > command.Parameters.Count)
            {
                throw new InvalidOperationException(storedProcedureName + " takes " + command.Parameters.Count + " values, not " + parameterValues.Length + ".");
            }
            for (int i = 0; i < command.Parameters.Count; i++)
            {
                command.Parameters[i].Value = i < parameterValues.Length && parameterValues[i] != null ? parameterValues[i] : DBNull.Value;
            }
            return command;
        }

        /// <summary>
        /// Every result set of the command, as Table, Table1 and so on.
        /// </summary>
        public DataSet ExecuteDataSet(DbCommand command)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                command.Connection = connection;
                DataSet dataSet = new DataSet();
                new MySqlDataAdapter((MySqlCommand)command).Fill(dataSet);
                return dataSet;
            }
        }

        public DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues)
        {
            return ExecuteDataSet(GetStoredProcCommand(storedProcedureName, parameterValues));
        }

        public object ExecuteScalar(string storedProcedureName, params object[] parameterValues)
        {
            return Execute(storedProcedureName, parameterValues, command => command.ExecuteScalar());
        }

        public int ExecuteNonQuery(string storedProcedureName, params object[] parameterValues)
        {
            return Execute(storedProcedureName, parameterValues, command => command.ExecuteNonQuery());
        }

        private T Execute<T>(string storedProcedureName, object[] parameterValues, Func<DbCommand, T> run)
        {
            DbCommand command = GetStoredProcCommand(storedProcedureName, parameterValues);
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                command.Connection = connection;
                return run(command);
            }
        }
    }
}
