/*
 * Writes a DataTable of test cases to the target chosen by TypeOfExport: a tab-separated text
 * file, an XML file, or a table in a SQL Server or SQL Server Compact database. Callers set
 * TypeOfExport and then FileName, or ConnectionString and DestTableName, before calling
 * ExportData. ExportData stores the table in a field that the private export methods then read.
 * For SQL targets the destination table is created, or dropped and recreated, with only the ID and
 * parameter columns, and is then filled through a data adapter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using DbProviderLib;
using PICTWrapper;

namespace TestCaseModel
{
    public class TestCaseExporter
    {
        private DataTable exportData = null;

        private ExportType typeOfExport;
        public ExportType TypeOfExport
        {
            get { return typeOfExport; }
            set { typeOfExport = value; }
        }

        private string fileName = "";
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        private string connectionString = "";

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        private string destTableName = "";

        public string DestTableName
        {
            get { return destTableName; }
            set { destTableName = value; }
        }

        /// <summary>
        /// Hands database file creation to the provider library and returns its result unchanged.
        /// </summary>
        public bool CreateSqlCeDb(string fileName)
        {
            return SqlCeProvider.CreateSqlCeDatabase(fileName);
        }

        public void ExportData(DataTable dt)
        {
            this.exportData = dt;
            // CSV has no case here, so it and any unlisted value reach the default and throw.
            switch (typeOfExport)
            {
                case ExportType.SQLCE: ExportSql(); break;
                case ExportType.MSSQL: ExportSql(); break;
                case ExportType.EXCEL: ExportExcel(); break;
                case ExportType.XML: ExportXml(false); break;
                case ExportType.XMLWithHeader: ExportXml(true); break;
                default: throw new Exception("Not yet implemented!");

            }
        }

        /// <summary>
        /// Each cell, headers included, is wrapped in double quotes and joined by tabs. For columns
        /// A and B and a row 1,x the file holds "A"&lt;tab&gt;"B" and then "1"&lt;tab&gt;"x".
        /// </summary>
        private void ExportExcel()
        {
            List<string> lines = new List<string>();


            string line = "";
            foreach (DataColumn col in exportData.Columns)
            {
                line += "\"" + col.ColumnName + "\"\t";

            }
            // Drops the trailing tab left by the loop.
            line = line.Substring(0, line.Length - 1);
            lines.Add(line);

            int colCount = exportData.Columns.Count;
            foreach (DataRow row in exportData.Rows)
            {
                line = "";
                for (int i = 0; i < colCount; i++)
                {
                    line += "\"" + row[i].ToString() + "\"\t";
                }
                line = line.Substring(0, line.Length - 1);
                lines.Add(line);
            }
            File.WriteAllLines(FileName, lines.ToArray());
        }

        private void ExportSql()
        {
            IDbProvider provider = null;
            switch (typeOfExport)
            {
                case ExportType.SQLCE:
                    provider = DbProviderFactory.GetProvider(DbProviderFactory.DbType.SQLCE, connectionString);
                    break;
                case ExportType.MSSQL:
                    provider = DbProviderFactory.GetProvider(DbProviderFactory.DbType.MSSQL, connectionString);
                    break;
            }
            IDbCommand cmd = provider.GetCommand(GetCreateTableStatement());
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                // An existing table is recognised only by the word "already" in the error message;
                // the table is then dropped and the same create command is rerun, while any other
                // error is rethrown.
                if (err.Message.Contains("already"))
                {
                    IDbCommand cmd1 = provider.GetCommand("drop table " + QuoteIdentifier(this.destTableName));
                    cmd1.ExecuteNonQuery();
                    cmd.ExecuteNonQuery();
                }
                else
                    throw err;
            }
            // Selecting from the new, empty table gives a DataTable holding only the schema, whose
            // columns are the ID and parameter columns chosen in GetCreateTableStatement.
            IDbDataAdapter adapter = provider.GetAdapter("select * from " + QuoteIdentifier(this.destTableName));
            DataSet tmpDs = new DataSet();
            adapter.Fill(tmpDs);
            DataTable tmpTable = tmpDs.Tables[0];
            foreach (DataRow row in exportData.Rows)
            {
                DataRow tmpRow = tmpTable.NewRow();
                // Iterates the destination columns, not the source ones, so extra source columns
                // are left out; each destination name must also exist in exportData or the indexer
                // throws.
                foreach (DataColumn col in tmpTable.Columns)
                {
                    string colName = col.ColumnName;
                    tmpRow[colName] = row[colName];
                }
                tmpTable.Rows.Add(tmpRow);
            }
            // The rows were added as new, so Update sends them as inserts.
            adapter.Update(tmpDs);
        }

        private string GetCreateTableStatement()
        {
            List<string> validColumns = new List<string>();
            foreach (DataColumn col in exportData.Columns)
            {
                // Keeps only columns tagged as parameter or ID in their extended properties; a
                // column with no tag compares as null and is skipped.
                if ((string)col.ExtendedProperties[TestModel.COLTYPE] == TestModel.COLTYPE_PARAMETER || (string)col.ExtendedProperties[TestModel.COLTYPE] == TestModel.COLTYPE_ID)
                {
                    validColumns.Add(col.ColumnName);
                }
            }
            string sqlInsert = "create table " + QuoteIdentifier(destTableName) + " (";
            foreach (string col in validColumns)
            {
                sqlInsert += QuoteIdentifier(col) + " nvarchar(255),";
            }
            // Removes the final comma. With table T and columns ID and P1 the result is create
            // table [T] ([ID] nvarchar(255),[P1] nvarchar(255)).
            sqlInsert = sqlInsert.Substring(0, sqlInsert.Length - 1);
            sqlInsert += ")";
            return sqlInsert;
        }

        /// <summary>
        /// Brackets a name for SQL Server and doubles any closing bracket, so a]b becomes [a]]b];
        /// null gives [].
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }


        private void ExportXml(bool withHeader)
        {
            // Writes the table's rows as XML to fileName.
            exportData.WriteXml(this.fileName);
        }

        /// <summary>
        /// Numbering starts at 1, so a new exporter's typeOfExport is 0, matches no member, and
        /// makes ExportData throw until a type is set.
        /// </summary>
        public enum ExportType { MSSQL = 1, SQLCE, EXCEL, CSV, XML, XMLWithHeader }
    }
}
