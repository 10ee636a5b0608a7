/*
 * Defines the provider contract: a swappable connection plus factories for commands, readers and
 * adapters bound to it.
 */
using System.Data;

namespace DbProviderLib
{
    public interface IDbProvider
    {
        IDbConnection Connection
        {
            get;
            set;
        }

        IDbCommand GetCommand(string cmdText);
        IDataReader GetReader(string cmdText); 
        IDbDataAdapter GetAdapter(string cmdText);
    }
}
