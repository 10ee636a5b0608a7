/*
 * Implements IDbProvider for a SQL Server Compact database file, sharing one SqlCeConnection
 * opened in the constructor among all commands, readers and adapters, and adds a static helper
 * that creates a new database file.
 */
using System.Data;
using System.Data.SqlServerCe;

namespace DbProviderLib
{
    //파일로부터의 DB를 제어, SqlCe전용
    public class SqlCeProvider : DbProviderBase, IDbProvider
    {
        public System.Data.IDbConnection Connection
        {
            get
            {
                return conn;
            }
            set
            {
                // Only a SqlCeConnection is accepted; other types throw InvalidCastException.
                conn = (SqlCeConnection)value;
            }
        }

        private SqlCeConnection conn = null;

        public SqlCeProvider(string connStr)
        {
            conn = new SqlCeConnection(connStr);
            conn.Open();
        }

        public IDbCommand GetCommand(string cmdText)
        {
            SqlCeCommand cmd = new SqlCeCommand(cmdText, conn);

            return cmd;
        }

        public IDbDataAdapter GetAdapter(string cmdText)
        {
            SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmdText, conn);
            // The builder attaches to the adapter so Update can generate insert, update and delete
            // commands from the select text.
            SqlCeCommandBuilder builder = new SqlCeCommandBuilder(adapter);

            return adapter;
        }

        public IDataReader GetReader(string cmdText)
        {
            SqlCeCommand cmd = new SqlCeCommand(cmdText, conn);
            SqlCeDataReader reader = cmd.ExecuteReader();

            return reader;
        }

        //SqlCe 전용입니다
        public static bool CreateSqlCeDatabase(string fileName)
        {
            bool ret = false;
            using (SqlCeEngine engine = new SqlCeEngine("Data Source='"+fileName+"'"))
            {
                engine.CreateDatabase();
            }
            // ret becomes true only after CreateDatabase completes; failures surface as
            // exceptions, never as false.
            ret = true;

            return ret;
        }
    }
}
