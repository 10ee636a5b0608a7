/*
 * Checks test-case generation through the external PICT generator on the sample model. Each run
 * happens inside a separate application domain whose base folder ends with a separator. Code
 * running in that domain reads its inputs with GetData and leaves its results with SetData, and
 * the caller reads them back before unloading the domain. The tests check pairwise coverage, that
 * a depth equal to the parameter count yields every combination, and that a refused run keeps the
 * previous table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TestCaseModel;
using Xunit;

namespace Tests
{
    public class PictTests
    {
        /// <summary>
        /// PictWrapper starts BaseDirectory + "pict.exe". A started program's base folder ends with
        /// a separator, the test runner's domain's does not, so the model is generated in a domain
        /// set up as a program's; the rows come back as Sample.Keys.
        /// </summary>
        private static AppDomain ProgramDomain()
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
            return AppDomain.CreateDomain("program", null, setup);
        }

        /// <summary>
        /// Runs Generate in a fresh program-style domain at the given combination depth and returns
        /// the case keys, failing the test if the model reported any errors.
        /// </summary>
        private static List<string> GenerateWithPict(int depth)
        {
            AppDomain domain = ProgramDomain();
            try
            {
                // The depth travels as domain data because the static callback takes no arguments.
                domain.SetData("depth", depth);
                domain.DoCallBack(Generate);
                Assert.Equal(new List<string>(), domain.GetData("errors"));
                return (List<string>)domain.GetData("keys");
            }
            finally
            {
                // Unloading in finally releases the domain even when the error assertion fails.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Runs inside the created domain; only what it stores with SetData, the error list and the
        /// key list, reaches the caller.
        /// </summary>
        private static void Generate()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            TestModel model = Sample.Load(false, false);
            model.GeneratorOptions.GeneratorType = GlobalSettings.TcGenerator.MSPICT;
            model.GeneratorOptions.CombinationDepth = (int)domain.GetData("depth");
            model.GenerateTestCases();
            domain.SetData("errors", model.LastErrors);
            domain.SetData("keys", Sample.Keys(model.TestCases));
        }

        [Fact]
        public void PairwiseCoversEveryPairWithFewerCasesThanAllCombinations()
        {
            // Each key is split on '|' so that field i can be compared with the class Id of
            // parameter i; the coverage check relies on the fields following the parameter order.
            List<string[]> cases = GenerateWithPict(2).Select(k => k.Split('|')).ToList();
            List<Parameter> parameters = Sample.Load(false, false).TestParameters.Values.ToList();

            // The upper bound is one below the 24 cases that depth 4 yields in the last test, so
            // pairwise output must be smaller than all combinations.
            Assert.InRange(cases.Count, 6, 23);
            // For every pair of parameters i < j and every pair of their classes, some case must
            // hold both classes at those two positions.
            for (int i = 0; i < parameters.Count; i++)
                for (int j = i + 1; j < parameters.Count; j++)
                    foreach (EquivClass a in parameters[i].Classes)
                        foreach (EquivClass b in parameters[j].Classes)
                            Assert.Contains(cases, c => c[i] == a.Id && c[j] == b.Id);
        }

        /// <summary>
        /// PICT refuses a depth above the number of parameters; example data is asked for.
        /// </summary>
        private static void GenerateTooDeep()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            TestModel model = Sample.Load(false, false);
            model.GeneratorOptions.GeneratorType = GlobalSettings.TcGenerator.MSPICT;
            model.GeneratorOptions.GenerateWithExampleData = true;
            model.GeneratorOptions.CombinationDepth = 5;
            // Depth 5 exceeds the four parameters, so this first run is expected to fail before
            // any table exists.
            bool first = model.GenerateTestCases();

            model.GeneratorOptions.CombinationDepth = 4;
            model.GenerateTestCases();
            domain.SetData("keys", Sample.Keys(model.TestCases));
            // After a good depth-4 table of 24 rows, the too-deep run is repeated so the test can
            // check that a failure leaves those rows untouched.
            model.GeneratorOptions.CombinationDepth = 5;
            domain.SetData("results", new[] { first, model.GenerateTestCases() });
            domain.SetData("kept", Sample.Keys(model.TestCases));
        }

        [Fact]
        public void AFailingRunOfPictIsReportedAndKeepsTheTable()
        {
            AppDomain domain = ProgramDomain();
            try
            {
                domain.DoCallBack(GenerateTooDeep);
                Assert.Equal(new[] { false, false }, domain.GetData("results"));
                Assert.Equal(24, ((List<string>)domain.GetData("keys")).Count);
                Assert.Equal(domain.GetData("keys"), domain.GetData("kept"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void DepthOfAllParametersGivesAllCombinations()
        {
            // Depth 4 equals the parameter count, so all 24 combinations must appear: the distinct
            // count rules out duplicates and the total rules out extras.
            List<string> keys = GenerateWithPict(4);
            Assert.Equal(24, keys.Distinct().Count());
            Assert.Equal(24, keys.Count);
        }
    }
}
