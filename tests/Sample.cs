/*
 * Builds the fixtures the tests share. It loads the sample model from the test output folder with
 * the simple generator and the chosen rule options, optionally generating its cases. It also turns
 * a case table into comparable key strings or ids, and gives unique temp file names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using TestCaseModel;
using Xunit;

// The tests share the model sessions, the configuration and the windows of one process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Opens the sample model that ships with the program, as the program does.
    /// </summary>
    internal static class Sample
    {
        public static readonly string ModelFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleModel.xml");

        public static TestModel Load(bool applyRules, bool applyNullConditions)
        {
            TestModel model = TestModel.GetNewInstance(Guid.NewGuid().ToString(), ModelFile);
            model.AfterLoad();
            model.GeneratorOptions.GeneratorType = GlobalSettings.TcGenerator.SIMPLE;
            model.GeneratorOptions.ApplyRules = applyRules;
            model.GeneratorOptions.ApplyNullConditions = applyNullConditions;
            return model;
        }

        public static TestModel Generated(bool applyRules, bool applyNullConditions)
        {
            TestModel model = Load(applyRules, applyNullConditions);
            // A failed generation throws with all of LastErrors, one per line, so a test stops
            // here instead of checking an empty table.
            if (!model.GenerateTestCases()) throw new Exception(string.Join("\n", model.LastErrors));
            return model;
        }

        /// <summary>
        /// The parameter values of each row, joined with '|'.
        /// </summary>
        public static List<string> Keys(DataTable table)
        {
            List<string> keys = new List<string>();
            foreach (DataRow row in table.Rows)
                keys.Add(row["Age"] + "|" + row["Member"] + "|" + row["Card"] + "|" + row["Payment"]);
            return keys;
        }

        public static List<int> Ids(DataTable table)
        {
            List<int> ids = new List<int>();
            foreach (DataRow row in table.Rows) ids.Add(Convert.ToInt32(row[TestCaseDataTable.COL_TESTCASEID]));
            return ids;
        }

        public static DataRow Row(DataTable table, string key)
        {
            // Returns the first row with the given key; a missing key makes IndexOf give -1, and
            // Rows[-1] throws.
            return table.Rows[Keys(table).IndexOf(key)];
        }

        public static string TempFile(string extension)
        {
            // Each call gives a new name of 32 hex digits without dashes; the file itself is not
            // created.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }
    }
}
