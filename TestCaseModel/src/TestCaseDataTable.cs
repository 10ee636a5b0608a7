/*
 * A DataTable of test cases with an int id column, one string column per parameter, a bool
 * row-state column and bool columns for expected results. Each column is tagged in
 * ExtendedProperties with its role so it can be found later. BuildTestCaseTable fills the table
 * from a generator's array, and ProcessNullConditions blanks values with "---", drops duplicates
 * and renumbers the rows. ResyncResultColumns aligns result columns with Results, ProcessRules
 * writes result values and ReplaceWithExampleData swaps class ids for example text. Param must be
 * set before building, and Results must be set before resyncing.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.IO;

using System.Xml.Serialization;

namespace TestCaseModel
{
    [Serializable()]
    public class TestCaseDataTable : DataTable
    {
        public const string COL_TESTCASEID = "TestcaseId";
        public const string COL_RESULTSTATE = "ResultStateCol";

        

        /// <summary>
        /// Parameters drive column creation and row filling; the enumeration order of Values must
        /// match the order of the combination array's columns.
        /// </summary>
        private Parameters param = null;
        public Parameters Param
        {
        	get { return param;}
        	set { param = value;}
        }

        private ExpectedResults results = null;
        public ExpectedResults Results
        {
        	get { return results;}
        	set { results = value;}
        }

        public TestCaseDataTable()
            : base()
        {
            TableName = "TestCases";
        }

        /// <summary>
        /// Returns DataTable.Copy typed as TestCaseDataTable so callers can keep using the methods
        /// of this class.
        /// </summary>
        public TestCaseDataTable Copy()
        {
            return (TestCaseDataTable)base.Copy();
        }

        

        /// <summary>
        /// Every row's state is first reset to false, so afterwards the state marks only rows that
        /// some rule in this run matched; CheckModel reports the rows still false.
        /// </summary>
        public void ProcessRules(ResultRules resultRules)
        {
            foreach (DataRow dr in this.Rows)             // Alle Zeilen "noch nicht abgearbeitet"
            {
                dr[COL_RESULTSTATE] = false;
            }
            // Rules run in collection order, so when two rules match a row and write the same
            // result column, the later rule's value stays.
            foreach (ResultRule rule in resultRules)
            {
                // The expression is a DataTable filter such as "[Age] = 'A1'"; a malformed one
                // throws out of this method.
                DataRow[] rows = this.Select(rule.RuleExpression);
                foreach(DataRow dr in rows)
                {
                    dr[COL_RESULTSTATE] = true;               // Ergebnis für die Zeile gesetzt
                    if (!rule.ObsoleteTestCase)
                    {
                        dr[rule.ResultName] = rule.ResultState;
                    }
                    else
                    {
                        // The loop runs over the array from Select, so removing from Rows does not
                        // disturb it, and later rules no longer see the removed row.
                        Rows.Remove(dr);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the columns and then adds one row per combination, skipping the header row; a
        /// 4x2 array gives three test cases with ids 1 to 3. The table must not already have these
        /// columns, or adding them again fails.
        /// </summary>
        public void BuildTestCaseTable(string[,] combinations)
        {
            this.CreateStructure();
            int testCaseId = 1;
            for (int rows = 0; rows < combinations.GetLength(0) - 1; rows++)
            {
                int j = 0;
                DataRow dr = this.NewRow();
                dr[TestCaseDataTable.COL_TESTCASEID] = testCaseId;
                foreach (Parameter p in this.param.Values)
                {
                    // Column j of the array belongs to the j-th parameter in Values order.
                    dr[p.Name] = combinations[rows + 1, j];
                    j++;
                }

                this.Rows.Add(dr);
                testCaseId++;
            }
        }

        private void CreateStructure()
        {
            DataColumn c = new DataColumn(
                TestCaseDataTable.COL_TESTCASEID,
                typeof(int));
            // Unique ids let RemoveDuplicates find the rows to delete by id.
            c.Unique = true;
            c.ExtendedProperties.Add(TestModel.COLTYPE, TestModel.COLTYPE_ID);
            this.Columns.Add(c);
            foreach (Parameter p in this.param.Values)
            {
                DataColumn dc = new DataColumn(p.Name, typeof(string));
                dc.ExtendedProperties.Add(TestModel.COLTYPE, TestModel.COLTYPE_PARAMETER);
                this.Columns.Add(dc);
            }
       

            // Holds whether a rule has set a result for the row; ProcessRules resets and sets it,
            // and CheckModel reads it.
            DataColumn cc = new DataColumn(COL_RESULTSTATE, typeof(bool));
            cc.ExtendedProperties.Add(TestModel.COLTYPE, TestModel.COLTYPE_RESULTSTATE);
            this.Columns.Add(cc);
        }

        /// <summary>
        /// Adds a bool column for each result in Results that has none, and existing rows get
        /// DBNull in it. Then it removes result-tagged columns whose name is no longer in Results.
        /// </summary>
        public void ResyncResultColumns()
        {
            foreach(ExpectedResult result in this.results)
            {
                if (this.ResultColumnIsMissing(result.Id))
                {
                    DataColumn dc = new DataColumn(result.Id, typeof(bool));
                    dc.ExtendedProperties.Add(TestModel.COLTYPE, TestModel.COLTYPE_RESULT);
                    this.Columns.Add(dc);
                }
            }
            // Names are collected first and removed afterwards, because Columns cannot change
            // while it is being enumerated.
            List<string> colsTodelete = new List<string>();
            foreach (DataColumn dc in Columns)                                // hinzugefügte Ergebnisse und existierende abgleichen
            {
                if ((string)dc.ExtendedProperties[TestModel.COLTYPE] == TestModel.COLTYPE_RESULT)
                {
                    if (!results.Exists(dc.ColumnName)) colsTodelete.Add(dc.ColumnName);
                }
            }
            foreach (string s in colsTodelete) Columns.Remove(s);
        }

        /// <summary>
        /// A column counts only when both its name and its result tag match; a parameter column
        /// with the same name does not count.
        /// </summary>
        private bool ResultColumnIsMissing(string colName)
        {
            bool isMissing = true;
            foreach (DataColumn dc in Columns)
            {
                if ((dc.ColumnName == colName) && ((string)dc.ExtendedProperties[TestModel.COLTYPE] == TestModel.COLTYPE_RESULT))
                {
                    isMissing = false;
                    break;
                }
            }
            return isMissing;
        }

        /// <summary>
        /// Column names come back in the table's column order.
        /// </summary>
        public List<string> GetResultColumns()
        {
            List<String> resultCols = new List<string>();
            foreach(DataColumn dc in this.Columns)
            {
                if ((string)dc.ExtendedProperties[TestModel.COLTYPE] == TestModel.COLTYPE_RESULT) 
                {
                    resultCols.Add(dc.ColumnName);
                }
            }
            return resultCols;
        }

        /// <summary>
        /// Column names come back in column order, which is the order the row keys in
        /// LocateRowByKey, RemoveDuplicates and ReassignResults are built in.
        /// </summary>
        public List<string> GetParamColumns()
        {
            List<String> paramCols = new List<string>();
            foreach (DataColumn dc in this.Columns)
            {
                if ((string)dc.ExtendedProperties[TestModel.COLTYPE] == TestModel.COLTYPE_PARAMETER)
                {
                    paramCols.Add(dc.ColumnName);
                }
            }
            return paramCols;
        }

        /// <summary>
        /// A linear scan using the same key as ReassignResults: each value followed by "\0", which
        /// no value read from a model's XML can hold. Returns the first match, or null.
        /// </summary>
        public DataRow LocateRowByKey(string key)
        {
            List<string> paramCols = this.GetParamColumns();
            foreach (DataRow dr in this.Rows)
            {
                string keyCandidate = "";
                foreach (string s in paramCols)
                {
                    keyCandidate = keyCandidate + dr[s] + "\0";
                }
                if(key == keyCandidate)
                {
                    return dr;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes every column, the id and state included, as one HTML table whose first row holds
        /// the column names. Names and values are HTML-encoded, DBNull cells come out empty, and
        /// File.WriteAllLines overwrites an existing file.
        /// </summary>
        public void ExportAsHtml(string fn)
        {
            List<string> lines = new List<string>();
            lines.Add("<html>");
            lines.Add("<body>");
            lines.Add("<table border=\"1\">");

            lines.Add("<tr>");
            foreach (DataColumn dc in this.Columns)
            {
                lines.Add("<td>" + System.Net.WebUtility.HtmlEncode(dc.ColumnName) + "</td>");    
            }
            lines.Add("</tr>");
            foreach (DataRow dr in this.Rows)
            {
                lines.Add("<tr>");
                foreach (DataColumn dc in this.Columns)
                {
                    lines.Add("<td>" + System.Net.WebUtility.HtmlEncode(dr[dc.ColumnName].ToString()) + "</td>");
                }
                lines.Add("</tr>");
            }
            lines.Add("</table>");
            lines.Add("</body>");
            lines.Add("</html>");
            File.WriteAllLines(fn, lines.ToArray());
        }

        /// <summary>
        /// For each parameter with a null-condition rule, its value becomes "---" in every row that
        /// matches the rule's expression. A failing expression is rethrown as a new exception whose
        /// message names the parameter.
        /// </summary>
        public void ProcessNullConditions(Parameters pars)
        {
            foreach (Parameter p in pars.Values)
            {
                if (p.NullConditionExpr != null)
                {
                    try
                    {
                        DataRow[] rows = Select(p.NullConditionExpr.RuleExpression);
                        foreach (DataRow dr in rows)
                        {
                            dr[p.Name] = "---";
                        }
                    }
                    catch (Exception e)
                    {
                        string msg = "Error processing null-condition for Parameter '" + p.Name + "'\nDetails:" + e.Message + ".";
                        throw new Exception(msg);
                    }
                }
            }
            // Blanking can make rows equal, e.g. (A1, B1) and (A1, B2) both become (A1, ---) when
            // B is blanked for A1, so duplicates are dropped and the ids are closed up.
            RemoveDuplicates();
            Renumber();
        }

        /// <summary>
        /// Keeps the first row for each key and deletes later rows by their id. The "\0" after each
        /// value keeps "ab"+"c" and "a"+"bc" from forming the same key.
        /// </summary>
        private void RemoveDuplicates()
        {
            List<string> checkList = new List<string>();
            List<string> paramCols = this.GetParamColumns();
            List<int> rowsToDelete = new List<int>();
            foreach (DataRow dr in this.Rows)
            {
                string key = "";
                foreach (string s in paramCols)
                {
                    key = key + dr[s] + "\0";
                }
                if (!checkList.Contains(key))
                {
                    checkList.Add(key);
                }
                else
                {
                    rowsToDelete.Add((int)dr[COL_TESTCASEID]);
                }
            }
            foreach (int n in rowsToDelete)
            {
                // Deleting by id works because the id column is unique, so each id selects at most
                // one row.
                DataRow[] toDelete = Select("[" + COL_TESTCASEID + "]=" + n.ToString());
                foreach (DataRow dr in toDelete)
                {
                    this.Rows.Remove(dr);
                }
            }
        }

        /// <summary>
        /// After deletions the ids run 1..Count again in row order.
        /// </summary>
        private void Renumber()
        {
            int c = 1;
            foreach (DataRow dr in this.Rows)
            {
                dr[COL_TESTCASEID] = (c++);
            }
        }

        /// <summary>
        /// Values other than "---" are taken as class ids and replaced by that class's example
        /// data, after which keys and rule expressions built on class ids no longer match these
        /// rows.
        /// </summary>
        public void ReplaceWithExampleData()
        {
            foreach (Parameter p in this.param.Values)
            {
               foreach (DataRow dr in this.Rows)
                {
                    string tempData = dr[p.Name].ToString();
                    if (tempData != "---")
                    {
                        string exampleData = p.Classes.GetExampleData(tempData);
                        dr[p.Name] = exampleData;
                    }
                }
            }
        }
    }
}
