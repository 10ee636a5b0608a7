/*
 * xUnit tests of TestModel on the Sample model, which has the parameters Age, Member, Card and
 * Payment and the results Discount, FullPrice and Rejected. They check the XML round trip, how
 * many cases generation yields and how they are numbered, null conditions, result rules, merging
 * with edited results, example data, the model check, undo, stored sets, the order ids of
 * parameters and classes, and renaming results. Rows are found through Sample.Keys and Sample.Row
 * by their key cells joined with "|".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TestCaseModel;
using Xunit;

namespace Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Round trip through XML. After AfterLoad, the loaded model keeps the row keys, the order
        /// of parameter and result columns, the stored set "first run" with its three result
        /// columns, the three rules and the Card null condition, and it can generate again.
        /// </summary>
        [Fact]
        public void SavedModelComesBackWithTablesStoredSetsAndColumnTypes()
        {
            TestModel model = Sample.Generated(true, true);
            model.SaveCurrentTestCasesToStorage("first run");
            string file = Sample.TempFile(".xml");
            model.SaveAsXml(file);

            string sessionId = Guid.NewGuid().ToString();
            TestModel loaded = TestModel.GetNewInstance(sessionId, file);
            loaded.AfterLoad();

            // GetInstance returns the very object that GetNewInstance made for this session id.
            Assert.Same(loaded, TestModel.GetInstance(sessionId));
            Assert.Equal(Sample.Keys(model.TestCases), Sample.Keys(loaded.TestCases));
            Assert.Equal(new[] { "Age", "Member", "Card", "Payment" }, loaded.TestCases.GetParamColumns());
            Assert.Equal(new[] { "Discount", "FullPrice", "Rejected" }, loaded.TestCases.GetResultColumns());
            // Compared with a boxed true, so this fails if Discount is read back as the text
            // "True".
            Assert.Equal(true, Sample.Row(loaded.TestCases, "Senior|Club|Silver|Cash")["Discount"]);
            Assert.Equal(Sample.Keys(model.TestCases), Sample.Keys(loaded.TestCaseStorage["first run"]));
            Assert.Equal(3, loaded.TestCaseStorage["first run"].GetResultColumns().Count);
            Assert.Equal(3, loaded.ResultRules.Count);
            Assert.Equal("[Member] = 'Guest'", loaded.TestParameters["Card"].NullConditionExpr.RuleExpression);
            Assert.True(loaded.GenerateTestCases());
        }

        /// <summary>
        /// The plain model yields every combination exactly once. That gives 3 ages × 2 memberships
        /// × 2 cards × 2 payments = 24 keys, all distinct, with ids 1 to 24 in row order.
        /// </summary>
        [Fact]
        public void AllCombinationsAreGeneratedOnceWithIdsFromOne()
        {
            TestModel model = Sample.Load(false, false);
            Assert.True(model.GenerationPossible());
            Assert.True(model.GenerateTestCases());

            List<string> keys = Sample.Keys(model.TestCases);
            Assert.Equal(3 * 2 * 2 * 2, keys.Count);
            Assert.Equal(keys.Count, keys.Distinct().Count());
            Assert.Equal(Enumerable.Range(1, keys.Count), Sample.Ids(model.TestCases));
            Assert.Contains("Generation of test cases with a combinatorial depth of 2 completed.", model.Messages);
        }

        /// <summary>
        /// LastErrors holds only the latest reason. With Age alone, there are too few parameters.
        /// Once Empty is added there are two parameters, so only its missing classes are reported.
        /// </summary>
        [Fact]
        public void GenerationNeedsTwoParametersEachWithClasses()
        {
            TestModel model = Sample.Load(false, false);
            model.TestParameters.Remove("Member");
            model.TestParameters.Remove("Card");
            model.TestParameters.Remove("Payment");
            Assert.False(model.GenerationPossible());
            Assert.Equal(new[] { "At least two parameters required!" }, model.LastErrors);

            Parameter empty = new Parameter();
            empty.Name = "Empty";
            model.TestParameters.Add(empty.Name, empty);
            Assert.False(model.GenerationPossible());
            Assert.Equal(new[] { "Parameter 'Empty' has no equivalence classes!" }, model.LastErrors);
        }

        /// <summary>
        /// The Card null condition fires on Guest rows, whose Card cell becomes "---". Guest|Silver
        /// and Guest|Gold therefore collapse into one case: 12 Club cases plus 6 Guest cases give
        /// 18, renumbered 1 to 18.
        /// </summary>
        [Fact]
        public void NullConditionsMarkCellsDropDuplicatesAndRenumber()
        {
            TestModel model = Sample.Generated(false, true);

            List<string> keys = Sample.Keys(model.TestCases);
            Assert.Equal(18, keys.Count);
            Assert.Equal(keys.Count, keys.Distinct().Count());
            Assert.Contains("Adult|Guest|---|Cash", keys);
            Assert.DoesNotContain(keys, k => k.Contains("Guest|Gold") || k.Contains("Guest|Silver"));
            Assert.Equal(Enumerable.Range(1, keys.Count), Sample.Ids(model.TestCases));

            // "AdultC" + "lub" and "Adult" + "Club" join to the same text but are other cases.
            model = Sample.Load(false, true);
            // With Guest renamed, the null condition matches no row. The count therefore stays at
            // the full 24, which shows that no case was taken for a duplicate.
            model.TestParameters["Age"].Classes.GetById("Child").Id = "AdultC";
            model.TestParameters["Member"].Classes.GetById("Guest").Id = "lub";
            Assert.True(model.GenerateTestCases());
            Assert.Equal(24, model.TestCases.Rows.Count);
        }

        /// <summary>
        /// A null condition naming a column that does not exist fails the run. The message naming
        /// Card is the second entry of LastErrors.
        /// </summary>
        [Fact]
        public void ABrokenNullConditionNamesItsParameter()
        {
            TestModel model = Sample.Load(false, true);
            model.TestParameters["Card"].NullConditionExpr.RuleExpression = "[Nowhere] = 1";
            Assert.False(model.GenerateTestCases());
            Assert.StartsWith("Error processing null-condition for Parameter 'Card'", model.LastErrors[1]);
        }

        /// <summary>
        /// The obsolete rule for Child with Credit removes three of the 18 cases (Club|Silver,
        /// Club|Gold and Guest|---), leaving 15. Matching rules set their result column to true,
        /// and columns no rule sets stay DBNull. Adult|Club|Silver|Cash, which gets no result, has
        /// ResultState false.
        /// </summary>
        [Fact]
        public void RulesSetResultsAndObsoleteRulesDropCases()
        {
            TestModel model = Sample.Generated(true, true);
            DataTable cases = model.TestCases;

            Assert.Equal(15, cases.Rows.Count);
            Assert.DoesNotContain(Sample.Keys(cases), k => k.StartsWith("Child|") && k.EndsWith("|Credit"));
            Assert.Equal(true, Sample.Row(cases, "Senior|Club|Silver|Cash")["Discount"]);
            Assert.Equal(true, Sample.Row(cases, "Child|Club|Gold|Cash")["Discount"]);
            Assert.Equal(true, Sample.Row(cases, "Adult|Guest|---|Credit")["FullPrice"]);
            Assert.Equal(DBNull.Value, Sample.Row(cases, "Adult|Guest|---|Credit")["Discount"]);
            Assert.Equal(false, Sample.Row(cases, "Adult|Club|Silver|Cash")[TestCaseDataTable.COL_RESULTSTATE]);
            Assert.Equal(true, Sample.Row(cases, "Adult|Guest|---|Cash")[TestCaseDataTable.COL_RESULTSTATE]);
        }

        /// <summary>
        /// A rule naming a column that does not exist makes GenerateTestCases return false, with
        /// the heading as the first error. TestCases keeps the rows of the previous run.
        /// </summary>
        [Fact]
        public void AnInvalidRuleReportsErrorsAndKeepsTheOldTable()
        {
            TestModel model = Sample.Generated(true, true);
            List<string> before = Sample.Keys(model.TestCases);
            model.ResultRules.Add(new ResultRule("[Nowhere] = 'x'", "Discount", true));

            Assert.False(model.GenerateTestCases());
            Assert.Equal("Fehler beim Generieren der Testfälle:", model.LastErrors[0]);
            Assert.Equal(before, Sample.Keys(model.TestCases));
        }

        /// <summary>
        /// With TryToMergeWithEditedResults on, a result edited by hand survives regeneration,
        /// matched to its row by key, while other rows stay DBNull. With the option off, all
        /// results are dropped and a CleanBuild message says so.
        /// </summary>
        [Fact]
        public void EditedResultsAreKeptOnlyWhenAsked()
        {
            TestModel model = Sample.Generated(true, true);
            Sample.Row(model.TestCases, "Adult|Club|Silver|Cash")["Rejected"] = true;

            model.GeneratorOptions.TryToMergeWithEditedResults = true;
            Assert.True(model.GenerateTestCases());
            Assert.Equal(true, Sample.Row(model.TestCases, "Adult|Club|Silver|Cash")["Rejected"]);
            Assert.Equal(DBNull.Value, Sample.Row(model.TestCases, "Adult|Club|Gold|Cash")["Rejected"]);

            model.GeneratorOptions.TryToMergeWithEditedResults = false;
            Assert.True(model.GenerateTestCases());
            Assert.Equal(DBNull.Value, Sample.Row(model.TestCases, "Adult|Club|Silver|Cash")["Rejected"]);
            Assert.Contains("Option: 'CleanBuild'. All results discarded!", model.Messages);

            // Results and parameters removed from the model since the last run.
            model.GeneratorOptions.TryToMergeWithEditedResults = true;
            // The merge must still succeed when the old table has a Rejected or Payment column
            // that the model no longer defines.
            model.TestResults.Remove(model.TestResults.GetById("Rejected"));
            Assert.True(model.GenerateTestCases(), string.Join("\n", model.LastErrors));
            model.GeneratorOptions.ApplyRules = false;
            model.TestParameters.Remove("Payment");
            Assert.True(model.GenerateTestCases(), string.Join("\n", model.LastErrors));
        }

        /// <summary>
        /// With GenerateWithExampleData on, key cells show each class's example data instead of its
        /// id, while the null mark "---" stays. Merging edited results also matches rows on these
        /// example-data keys.
        /// </summary>
        [Fact]
        public void ExampleDataReplacesClassIdsButNotNullMarks()
        {
            TestModel model = Sample.Load(true, true);
            model.GeneratorOptions.GenerateWithExampleData = true;
            Assert.True(model.GenerateTestCases());

            List<string> keys = Sample.Keys(model.TestCases);
            Assert.Contains("70|yes|4711|visa", keys);
            Assert.Contains("35|no|---|cash", keys);
            Assert.DoesNotContain(keys, k => k.Contains("Senior"));

            Sample.Row(model.TestCases, "35|yes|0815|cash")["Rejected"] = true;
            model.GeneratorOptions.TryToMergeWithEditedResults = true;
            Assert.True(model.GenerateTestCases());
            Assert.Equal(true, Sample.Row(model.TestCases, "35|yes|0815|cash")["Rejected"]);
        }

        /// <summary>
        /// CheckModel finds nothing before generation. Afterwards it reports each case without a
        /// result by its COL_TESTCASEID, in a text with two spaces before "No.". It also reports
        /// each result that is never used, but not Discount, which is used.
        /// </summary>
        [Fact]
        public void CheckReportsUnusedResultsAndCasesWithoutResult()
        {
            TestModel model = Sample.Load(true, true);
            Assert.Empty(model.CheckModel());

            Assert.True(model.GenerateTestCases());
            object id = Sample.Row(model.TestCases, "Adult|Club|Silver|Cash")[TestCaseDataTable.COL_TESTCASEID];
            List<string> texts = model.CheckModel().GetAsText();

            Assert.Contains("No results assigned to test case  No." + id + "!", texts);
            Assert.Contains("Result 'Rejected' is never used in the model!", texts);
            Assert.DoesNotContain("Result 'Discount' is never used in the model!", texts);
            // GetCheckResults hands back the same object on each call.
            Assert.Same(model.GetCheckResults(), model.GetCheckResults());

            // Without the result-state column, the check asks for the test cases to be generated
            // again.
            model.TestCases.Columns.Remove(TestCaseDataTable.COL_RESULTSTATE);
            Assert.Contains("Result state is missing: Model needs regeneration of test cases!", model.CheckModel().GetAsText());
        }

        /// <summary>
        /// Undo returns false when nothing was generated yet. After a 24-row run and then an 18-row
        /// run with null conditions, Undo brings back the 24-row table.
        /// </summary>
        [Fact]
        public void UndoBringsBackTheTableBeforeTheLastGeneration()
        {
            TestModel model = Sample.Load(false, false);
            Assert.False(model.Undo());

            Assert.True(model.GenerateTestCases());
            model.GeneratorOptions.ApplyNullConditions = true;
            Assert.True(model.GenerateTestCases());
            Assert.Equal(18, model.TestCases.Rows.Count);

            Assert.True(model.Undo());
            Assert.Equal(24, model.TestCases.Rows.Count);
        }

        /// <summary>
        /// Storage holds copies. Removing a row after saving leaves the stored set whole, and the
        /// recall brings back 24 rows. Removing a row after the recall still leaves 24 stored, so
        /// the recall hands out a copy too.
        /// </summary>
        [Fact]
        public void StoredSetsAreCopiesThatCanBeRecalled()
        {
            TestModel model = Sample.Generated(false, false);
            model.SaveCurrentTestCasesToStorage("all");
            model.TestCases.Rows.RemoveAt(0);

            model.RecallFromTestCaseStorage("all");
            Assert.Equal(24, model.TestCases.Rows.Count);
            model.TestCases.Rows.RemoveAt(0);
            Assert.Equal(24, model.TestCaseStorage["all"].Rows.Count);
        }

        /// <summary>
        /// MoveUp and MoveDown swap only with the item whose OrderId is exactly one away. Moving
        /// Age down gives Member, Age, Card, Payment, and moving Payment up gives Member, Age,
        /// Payment, Card. With Card at 6, Payment at 3 finds no 4 and Card finds no 5, so neither
        /// moves. GetNewOrderId gives the highest id plus one, which is 7.
        /// </summary>
        [Fact]
        public void ParametersAndClassesMoveOnlyToTheNextOrderId()
        {
            Parameters parameters = Sample.Load(false, false).TestParameters;
            parameters.MoveDown(parameters["Age"]);
            parameters.MoveUp(parameters["Payment"]);
            Assert.Equal(new[] { "Member", "Age", "Payment", "Card" }, parameters.SortedParameters.Select(p => p.Name));

            parameters["Card"].OrderId = 6;
            parameters.MoveDown(parameters["Payment"]);
            parameters.MoveUp(parameters["Card"]);
            Assert.Equal(3, parameters["Payment"].OrderId);
            Assert.Equal(6, parameters["Card"].OrderId);
            Assert.Equal(7, parameters.GetNewOrderId());

            // Classes follow the same rule. Senior moves up past Adult, while Child, already
            // first, stays where it is. With Adult at 5, Senior at 2 finds no 3 and cannot move
            // down, and the next new id is 6.
            EquivClasses classes = parameters["Age"].Classes;
            classes.MoveUp(classes.GetById("Senior"));
            classes.MoveUp(classes.GetById("Child"));
            Assert.Equal(new[] { "Child", "Senior", "Adult" }, classes.SortedClasses.Select(c => c.Id));
            classes.GetById("Adult").OrderId = 5;
            classes.MoveDown(classes.GetById("Senior"));
            Assert.Equal(2, classes.GetById("Senior").OrderId);
            Assert.Equal(6, classes.GetNewOrderId());
            Assert.True(classes.RemoveById("Adult"));
            Assert.False(classes.HasId("Adult"));
            // Asking for the example data of a removed class id throws.
            Assert.Throws<Exception>(() => classes.GetExampleData("Adult"));
        }

        /// <summary>
        /// ChangeId renames a result and keeps its type text. Remove returns true and raises
        /// ItemRemoved once, with the removed result. Rule names must match exactly: a name
        /// differing only in case is not found, and an unknown name gives null. ClearTextResult has
        /// the form result-&gt;state.
        /// </summary>
        [Fact]
        public void ResultsAreRenamedAndRulesFoundByName()
        {
            TestModel model = Sample.Load(true, false);
            List<ExpectedResult> removed = new List<ExpectedResult>();
            model.TestResults.ItemRemoved += removed.Add;

            model.TestResults.ChangeId("Rejected", "Refused");
            Assert.True(model.TestResults.Exists("Refused"));
            Assert.Equal("Fehlermeldung", model.TestResults.GetById("Refused").ResTypeText);
            Assert.True(model.TestResults.Remove(model.TestResults.GetById("Refused")));
            Assert.Equal("Refused", removed.Single().Id);

            Assert.Equal("Discount->True", model.ResultRules.GetRuleByName("Seniors and gold cards").ClearTextResult);
            Assert.False(model.ResultRules.HasResultRule("seniors and gold cards"));
            Assert.Null(model.ResultRules.GetRuleByName("None"));
        }
    }
}
