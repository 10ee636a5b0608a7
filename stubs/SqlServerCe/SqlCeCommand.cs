// Stand-in for System.Data.SqlServerCe: commands, adapter and command builder that hand on to
// the matching Mono.Data.Sqlite classes.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand inner;
        private SqlCeConnection connection;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            inner = new SqliteCommand(commandText, connection.Inner);
            this.connection = connection;
        }

        public override string CommandText { get { return inner.CommandText; } set { inner.CommandText = value; } }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get { return inner.DesignTimeVisible; } set { inner.DesignTimeVisible = value; } }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = (SqliteTransaction)value; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SqlCeConnection)value; inner.Connection = connection.Inner; }
        }

        public override void Cancel() { inner.Cancel(); }
        public override int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return inner.ExecuteScalar(); }
        public override void Prepare() { inner.Prepare(); }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return new SqlCeDataReader(inner.ExecuteReader(behavior)); }

        public new SqlCeDataReader ExecuteReader()
        {
            return (SqlCeDataReader)base.ExecuteReader();
        }
    }

    public class SqlCeDataAdapter : DbDataAdapter
    {
        internal readonly SqliteDataAdapter Inner;

        /// <summary>
        /// SqlServerCe's constructor sets SelectCommand to a command with this text; this stub
        /// leaves the inherited SelectCommand null and keeps the select only in the Sqlite adapter
        /// that Fill and Update use.
        /// </summary>
        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection connection)
        {
            Inner = new SqliteDataAdapter(selectCommandText, connection.Inner);
        }

        public override int Fill(DataSet dataSet) { return Inner.Fill(dataSet); }
        public override int Update(DataSet dataSet) { return Inner.Update(dataSet); }
    }

    /// <summary>
    /// This stub derives from nothing and has no members past the constructor, unlike SqlServerCe's
    /// builder, which is a DbCommandBuilder.
    /// </summary>
    public class SqlCeCommandBuilder
    {
        private readonly SqliteCommandBuilder inner;

        /// <summary>
        /// Attaches to the adapter, which then generates its insert, update and delete commands
        /// from its select text when it updates.
        /// </summary>
        public SqlCeCommandBuilder(SqlCeDataAdapter adapter)
        {
            inner = new SqliteCommandBuilder(adapter.Inner);
        }
    }
}
