/*
 * Implements IDbProvider for SQL Server around one SqlConnection opened in the constructor; each
 * command, reader and adapter returned shares it.
 */
using System.Data;
using System.Data.SqlClient;

namespace DbProviderLib
{
    //MSSQL전용 Provider
    public class MssqlProvider : DbProviderBase, IDbProvider
    {
        public IDbConnection Connection
        {
            get
            {
                return conn;
            }
            set
            {
                // Casting means only a SqlConnection is accepted; any other IDbConnection throws
                // InvalidCastException.
                conn = (SqlConnection)value;
            }
        }

        private SqlConnection conn = null;

        public MssqlProvider(string connStr)
        {
            conn = new SqlConnection(connStr);
            conn.Open();
        }

        public IDbCommand GetCommand(string cmdText)
        {
            SqlCommand cmd = new SqlCommand(cmdText, conn);

            return cmd;
        }

        public IDbDataAdapter GetAdapter(string cmdText)
        {
            SqlDataAdapter adapter = new SqlDataAdapter(cmdText, conn);
            // The builder attaches to the adapter and derives insert, update and delete commands
            // from the select text.
            SqlCommandBuilder builder = new SqlCommandBuilder(adapter);

            return adapter;
        }

        public IDataReader GetReader(string cmdText)
        {
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            SqlDataReader reader = cmd.ExecuteReader();

            return reader;
        }
    }
}
