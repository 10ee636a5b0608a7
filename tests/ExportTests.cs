/*
 * Checks the exporter end to end on the generated sample model. A database export run twice must
 * hold each case once, the provider factory must open connections at once and reject Oracle, and
 * the file formats must write every case. Database rows are compared as 'id:keys' strings, so
 * order and content must match row for row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DbProviderLib;
using TestCaseModel;
using Xunit;

namespace Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Reads the exported table back through the provider: each row as Sample.Keys, with its id.
        /// </summary>
        internal static List<string> ReadBack(DbProviderFactory.DbType type, string connectionString, string table)
        {
            List<string> rows = new List<string>();
            // The select has no order by, so the comparison needs the rows back in insert order.
            using (IDataReader reader = DbProviderFactory.GetProvider(type, connectionString).GetReader("select * from [" + table + "]"))
            {
                while (reader.Read())
                    rows.Add(reader["TestcaseId"] + ":" + reader["Age"] + "|" + reader["Member"] + "|" + reader["Card"] + "|" + reader["Payment"]);
            }
            return rows;
        }

        internal static List<string> Expected(DataTable cases)
        {
            List<string> keys = Sample.Keys(cases);
            // Pairs each row's id with the key at the same index: id 1 with Child, Club, Gold,
            // Cash gives "1:Child|Club|Gold|Cash", the same form ReadBack builds.
            return cases.Rows.Cast<DataRow>().Select((r, i) => r["TestcaseId"] + ":" + keys[i]).ToList();
        }

        /// <summary>
        /// Exports the generated cases twice into the same table, the second time through the
        /// exporter's drop-and-create path, and reads them back through the provider.
        /// </summary>
        internal static void ExportTwiceAndReadBack(TestCaseExporter exporter, DbProviderFactory.DbType type)
        {
            TestModel model = Sample.Generated(true, true);
            exporter.DestTableName = model.TestCases.TableName;
            exporter.ExportData(model.TestCases);
            // Had the first rows survived this second export, ReadBack would list each case twice.
            exporter.ExportData(model.TestCases);

            // The table is read as "TestCases" while the export goes to the model table's name, so
            // the two must agree.
            Assert.Equal(Expected(model.TestCases), ReadBack(type, exporter.ConnectionString, "TestCases"));
        }

        [Fact]
        public void SqlCeExportHoldsEveryCaseOnceAfterExportingTwice()
        {
            string file = Sample.TempFile(".sdf");
            TestCaseExporter exporter = new TestCaseExporter();
            // The file must exist first, since the provider opens its connection on creation and
            // fails on a missing file.
            Assert.True(exporter.CreateSqlCeDb(file));
            exporter.TypeOfExport = TestCaseExporter.ExportType.SQLCE;
            exporter.ConnectionString = "Data Source='" + file + "'";
            ExportTwiceAndReadBack(exporter, DbProviderFactory.DbType.SQLCE);
        }

        [Fact]
        public void ProvidersOpenAtOnceAndOracleIsNotImplemented()
        {
            // Oracle fails with this exact message; the SQLCE call fails because the fresh temp
            // name has no file behind it.
            Assert.Equal("Not yet implemented.", Assert.Throws<Exception>(() => DbProviderFactory.GetProvider(DbProviderFactory.DbType.ORACLE, "")).Message);
            Assert.ThrowsAny<Exception>(() => DbProviderFactory.GetProvider(DbProviderFactory.DbType.SQLCE, "Data Source='" + Sample.TempFile(".sdf") + "'"));

            string file = Sample.TempFile(".sdf");
            SqlCeProvider.CreateSqlCeDatabase(file);
            IDbProvider provider = DbProviderFactory.GetProvider(DbProviderFactory.DbType.SQLCE, "Data Source='" + file + "'");
            provider.GetCommand("create table [T] ([Name] nvarchar(255))").ExecuteNonQuery();
            IDbDataAdapter adapter = provider.GetAdapter("select * from [T]");
            DataSet data = new DataSet();
            adapter.Fill(data);
            // The apostrophe checks that the insert run by Update keeps the value intact.
            data.Tables[0].Rows.Add("it's");
            adapter.Update(data);
            Assert.Equal("it's", provider.GetCommand("select [Name] from [T]").ExecuteScalar());
        }

        [Fact]
        public void FileExportsWriteEveryCase()
        {
            TestModel model = Sample.Generated(true, true);
            TestCaseExporter exporter = new TestCaseExporter();
            exporter.FileName = Sample.TempFile(".txt");
            exporter.TypeOfExport = TestCaseExporter.ExportType.EXCEL;
            exporter.ExportData(model.TestCases);
            string[] lines = File.ReadAllLines(exporter.FileName);
            // The file is tab-separated, with every field quoted, a header row of column names,
            // and empty quotes for empty cells.
            Assert.Equal("\"TestcaseId\"\t\"Age\"\t\"Member\"\t\"Card\"\t\"Payment\"\t\"ResultStateCol\"\t\"Discount\"\t\"FullPrice\"\t\"Rejected\"", lines[0]);
            Assert.Equal("\"1\"\t\"Child\"\t\"Club\"\t\"Gold\"\t\"Cash\"\t\"True\"\t\"True\"\t\"\"\t\"\"", lines[1]);
            Assert.Equal(model.TestCases.Rows.Count + 1, lines.Length);

            // The XML goes to the same FileName, and reading it back needs a table named
            // TestCases.
            exporter.TypeOfExport = TestCaseExporter.ExportType.XMLWithHeader;
            exporter.ExportData(model.TestCases);
            DataSet xml = new DataSet();
            xml.ReadXml(exporter.FileName);
            Assert.Equal(Sample.Keys(model.TestCases), Sample.Keys(xml.Tables["TestCases"]));

            string html = Sample.TempFile(".html");
            model.TestCases.ExportAsHtml(html);
            string text = File.ReadAllText(html);
            Assert.Contains("<td>Adult</td>", text);
            // Splitting on n "<tr>" gives n+1 parts, so n must equal the rows plus one header row.
            Assert.Equal(model.TestCases.Rows.Count + 1, text.Split(new[] { "<tr>" }, StringSplitOptions.None).Length - 1);

            exporter.TypeOfExport = TestCaseExporter.ExportType.CSV;
            // CSV throws with this exact message.
            Assert.Equal("Not yet implemented!", Assert.Throws<Exception>(() => exporter.ExportData(model.TestCases)).Message);
        }
    }
}
