/*
 * Maps a DbType to a concrete IDbProvider whose constructor receives the connection string and
 * opens the connection.
 */
using System;
using System.Data;

namespace DbProviderLib
{
    public class DbProviderFactory
    {
        public enum DbType
        {
            MSSQL = 1,
            SQLCE = 2,
            ORACLE = 3
        }

        public static IDbProvider GetProvider(DbType t, string connStr)
        {

            IDbProvider provider = null;
            // Only MSSQL and SQLCE yield a provider; any other value throws, so null never reaches
            // the return.
            switch (t)
            {
                case DbType.MSSQL:
                    provider = new MssqlProvider(connStr);
                    break;
                case DbType.SQLCE:
                    provider = new SqlCeProvider(connStr);
                    break;
                case DbType.ORACLE:
                    throw new Exception("Not yet implemented.");
                default:
                    throw new Exception("Not implemented.");
            }

            return provider;
        }
    }
}
