/*
 * Holds a test model with its parameters, expected results, result rules, generator options and
 * stored tables, and drives generation of its test case table. GenerateTestCases backs up the
 * current table, runs the chosen generator, then builds and post-processes a new table. If any
 * step throws, it restores the backup, and Undo also returns to that backup. Models loaded from
 * XML are kept per session id in a static dictionary. CheckModel reports rows whose state is false
 * and result columns that are never true.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Xml.Serialization;

using SerializationHelperLib;

namespace TestCaseModel
{
    public enum ModelCheckType { ResultNeverUsed, ResultWithEmptyValue };
    [Serializable()]

    public class TestModel : XmlPersistenceBase<TestModel>
    {
        /// <summary>
        /// Key and values of the role tag that TestCaseDataTable puts in each column's
        /// ExtendedProperties.
        /// </summary>
        public const string COLTYPE = "ColumnType";
        public const string COLTYPE_PARAMETER = "Parameter";
        public const string COLTYPE_RESULT = "ExpectedResult";
        public const string COLTYPE_ID = "IdColumn";
        public const string COLTYPE_RESULTSTATE = "ResultState";

        /// <summary>
        /// One model per session id; GetInstance throws KeyNotFoundException for an unknown id, and
        /// GetNewInstance throws ArgumentException for an id already present.
        /// </summary>
        private static Dictionary<string, TestModel> instances = new Dictionary<string, TestModel>();

        public static TestModel GetInstance(string sessionId)
        {
            return instances[sessionId];
        }

        public static TestModel GetNewInstance(string sessionId, string fileName)
        {
            TestModel newInstance = TestModel.CreateFromXml(fileName);
            instances.Add(sessionId, newInstance);
            return newInstance;
        }

        private ITcGenerator generator = null;
        /// <summary>
        /// Copy of the table taken before the last generation; it is used for restoring after a
        /// failure, for merging edited results and by Undo.
        /// </summary>
        private TestCaseDataTable testCasesTemp = null;
        private TestCaseDataTable testCases = null; 	

        public TestCaseDataTable TestCases
        {
        	get { return testCases;}
        	set { testCases = value;}
        }

        private Parameters testParameters = new Parameters();

        public Parameters TestParameters
        {
        	get { return testParameters;}
        	set { testParameters = value;}
        }

        private string testDescription = "";

        public string TestDescription
        {
            get { return testDescription; }
            set { testDescription = value; }
        }

        private ExpectedResults testResults = new ExpectedResults();
        public ExpectedResults TestResults
        {
            get { return testResults; }
            set { testResults = value; }
        }

        /// <summary>
        /// Filled by CheckModel and returned again by GetCheckResults; it is null until the first
        /// check.
        /// </summary>
        private ModelCheckResultList checkResult = null;
        private List<string> lastErrors = null;
        public List<string> LastErrors
        {
            get { return lastErrors; }
            set { lastErrors = value; }
        }

        private List<String> messages = null;
        public List<String> Messages
        {
            get { return messages; }
            set { messages = value; }
        }

        private ResultRules resultRules = new ResultRules();
        public ResultRules ResultRules
        {
            get { return resultRules; }
            set { resultRules = value; }
        }

        private TestCaseTableStorage testCaseStorage = new TestCaseTableStorage();
        public TestCaseTableStorage TestCaseStorage
        {
            get { return testCaseStorage; }
            set { testCaseStorage = value; }
        }

        private GeneratorOptions generatorOptions = new GeneratorOptions();
        public GeneratorOptions GeneratorOptions
        {
            get
            {
                return generatorOptions;
            }
            set
            {
                generatorOptions = value;
            }
        }

        


        //-------------------------------------
        // Logic
        //-------------------------------------

        public TestModel()
        {
        	
        }

        public bool GenerateTestCases()
        {
            lastErrors = new List<string>();
            messages = new List<String>();
            bool result = false;
            // The backup is refreshed only when a table exists; otherwise the earlier backup
            // stays.
            if (testCases != null) testCasesTemp = testCases.Copy();
            try
            {
                generator = GeneratorFactory.GetGenerator(generatorOptions.GeneratorType);
                // Parameters go in before the depth, and Calculate must run before
                // ParameterCombinations is read.
                generator.ModelParameters = testParameters;
                generator.OrderOfCombination = this.GeneratorOptions.CombinationDepth;
                generator.Calculate();
                testCases = new TestCaseDataTable();
                // Param and Results are set before building because BuildTestCaseTable and
                // ResyncResultColumns read them.
                testCases.Param = testParameters;
                testCases.Results = testResults;
                testCases.BuildTestCaseTable(generator.ParameterCombinations);
                if (generatorOptions.ApplyNullConditions)
                {
                    testCases.ProcessNullConditions(testParameters);
                }
                // Result columns must exist before merging and rules can write into them.
                testCases.ResyncResultColumns();
                // Merging runs before the rules, so a rule that matches a row overwrites the value
                // merged into it.
                if (generatorOptions.TryToMergeWithEditedResults && (testCasesTemp != null))
                {
                    ReassignResults();
                }
                if (generatorOptions.ApplyRules)
                {
                    ApplyResultRules();
                }
                result = true;
            }
            catch(Exception ex)
            {
                // The restored table is a fresh copy, so the backup itself stays usable for Undo.
                if (testCasesTemp != null) testCases = testCasesTemp.Copy();
                lastErrors.Add("Fehler beim Generieren der Testfälle:");
                lastErrors.Add(ex.Message);
                if (ex.InnerException != null) lastErrors.Add(ex.InnerException.Message);
                result = false;
            }
            messages.Add("Generation of test cases with a combinatorial depth of " + generatorOptions.CombinationDepth.ToString() + " completed.");
            if (!generatorOptions.TryToMergeWithEditedResults) messages.Add("Option: 'CleanBuild'. All results discarded!");
            // Example data replaces class ids last, because the merge keys and rule expressions
            // work on class ids. A failed run leaves the table as it was.
            if (result && generatorOptions.GenerateWithExampleData)
            {
                testCases.ReplaceWithExampleData();
            }
            return result;
        }

        /// <summary>
        /// Points the table's Param and Results at this model's objects, which ResyncResultColumns
        /// and ReplaceWithExampleData read.
        /// </summary>
        public void AfterLoad()
        {
            if (this.testCases != null)
            {
                this.testCases.Results = this.testResults;
                this.testCases.Param = this.testParameters;
            }
        }

        /// <summary>
        /// Rows match when the parameter values, each followed by "\0", are equal, either as class
        /// ids or, for an old table generated with example data, as example data. The first match
        /// in the old table wins. Rows with no match keep empty results, and results no longer in
        /// the model are dropped.
        /// </summary>
        public void ReassignResults()             // alle manuell editierten Ergebnisse des alten Testfall-Datensatzes
        {
            if (this.testCasesTemp != null)       // in den neuen Tesfall-Datensatz kopieren
            {
                List<string> paramCols = testCases.GetParamColumns();
                foreach (DataRow dr in this.testCases.Rows)
                {
                    string key = "";
                    string exampleKey = "";
                    foreach (string s in paramCols)
                    {
                        key = key + dr[s] + "\0";
                        // Each class id is mapped to its example text, with the parameter looked
                        // up by column name and "---" kept as is. For example, ids A1 and B2 with
                        // examples "18" and "red" give "18\0red\0".
                        exampleKey = exampleKey + ((string)dr[s] == "---" ? "---" : testParameters[s].Classes.GetExampleData((string)dr[s])) + "\0";
                    }
                    // Class ids are tried first, and example data only when they find no match.
                    DataRow drOld = this.testCasesTemp.LocateRowByKey(key);
                    if (drOld == null) drOld = this.testCasesTemp.LocateRowByKey(exampleKey);
                    if (drOld != null)
                    {
                        // Only result columns present in both tables are copied, DBNull values
                        // included.
                        List<string> resultCols = testCasesTemp.GetResultColumns();
                        foreach (string s in resultCols)
                        {
                            if (testCases.Columns.Contains(s)) dr[s] = drOld[s];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a fresh list on each call, so GetCheckResults returns the findings of the latest
        /// check.
        /// </summary>
        public ModelCheckResultList CheckModel()
        {
            this.checkResult = new ModelCheckResultList();
            this.CheckForMissingResults();
            this.CheckForUnassignedResults();
            return this.checkResult;
        }

        /// <summary>
        /// Runs only when a table with result columns exists. Without a state column, one
        /// NeedsRegeneration entry is added; otherwise each row whose state is false is reported by
        /// its id.
        /// </summary>
        private void CheckForMissingResults()
        {
            List<string> resultCols = (this.testCases != null) ? this.testCases.GetResultColumns() : new List<string>();
            if ((this.testCases != null) && (resultCols.Count > 0))
            {
                if (this.testCases.Columns.Contains(TestCaseDataTable.COL_RESULTSTATE))
                {
                    foreach (DataRow dr in this.testCases.Rows)
                    {
                        if (!(bool)dr[TestCaseDataTable.COL_RESULTSTATE])
                        {
                            ModelCheckResult r = new ModelCheckResult();
                            r.Result = ModelCheckResult.ResultType.ResultIsMissing;
                            r.ObjectDesc = dr[TestCaseDataTable.COL_TESTCASEID].ToString();
                            this.checkResult.Add(r);
                        }
                    }
                }
                else
                {
                    ModelCheckResult r = new ModelCheckResult();
                    r.Result = ModelCheckResult.ResultType.NeedsRegeneration;
                    this.checkResult.Add(r);
                }
            }
        }

        /// <summary>
        /// A result column counts as used once any row holds true; a column holding only false or
        /// DBNull is reported by name. DBNull is tested first because casting it to bool throws.
        /// </summary>
        private void CheckForUnassignedResults()
        {
            if (this.testCases == null) return;
            List<string> resultCols = this.testCases.GetResultColumns();
            foreach (string s in resultCols)
            {
                bool resultUsed = false;
                foreach (DataRow dr in this.testCases.Rows)
                {
                    if (dr[s].GetType() != typeof(DBNull))
                    {
                        if ((bool)dr[s] == true)
                        {
                            resultUsed = true;
                            break;
                        }
                    }
                }
                if (!resultUsed)
                {
                    ModelCheckResult r = new ModelCheckResult();
                    r.ObjectDesc = s;
                    r.Result = ModelCheckResult.ResultType.ResultIsNeverUsedInModel;
                    this.checkResult.Add(r);

                }
            }
        }

        /// <summary>
        /// Restores a copy of the backup and keeps the backup, so repeated Undo calls return to the
        /// same table.
        /// </summary>
        public bool Undo()
        {
            if (testCasesTemp != null)
            {
                this.testCases = testCasesTemp.Copy();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Needs at least two parameters, and every parameter must have a class; only the first
        /// parameter without classes is reported. One parameter with no classes yields both
        /// messages.
        /// </summary>
        public bool GenerationPossible()
        {
            bool result = false;
            this.lastErrors = new List<string>();
            if (this.testParameters.Count > 1) result = true;
            else
            {
                this.lastErrors.Add("At least two parameters required!");
            }
            foreach (Parameter p in this.testParameters.Values)
            {
                if (p.Classes.Count == 0)
                {
                    this.lastErrors.Add("Parameter '" + p.Name + "' has no equivalence classes!");
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Needs a current table; a bad rule expression throws out of here.
        /// </summary>
        public void ApplyResultRules()
        {
            this.testCases.ProcessRules(this.resultRules);
        }

        public ModelCheckResultList GetCheckResults()
        {
            return this.checkResult;
        }

        /// <summary>
        /// Stores a copy, so later edits to the current table leave the stored one unchanged.
        /// </summary>
        public void SaveCurrentTestCasesToStorage(string nameInStorage)
        {
            this.testCaseStorage.Add(nameInStorage,this.testCases.Copy());
        }

        public void RecallFromTestCaseStorage(string nameInStorage)
        {
            // Loads a copy, so edits do not change the stored table; an unknown name throws from
            // the storage's indexer.
            this.testCases = this.testCaseStorage[nameInStorage].Copy();
        }
    }
}
