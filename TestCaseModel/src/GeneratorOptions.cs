/*
 * Serializable settings for test case generation: the generator to use, the combination depth and
 * four flags. Each setter stores the value and then raises PropertyChanged with no arguments, even
 * when the value is unchanged. Listeners therefore re-read whatever they need. The defaults are
 * the SIMPLE generator, depth 0, rules and null conditions applied, no merging with edited results
 * and no example data.
 */
using System;

namespace TestCaseModel
{
    [Serializable()]
    public class GeneratorOptions
    {
        //event handler for propertychanged
        public delegate void PropertyChangedEventHandler();
        /// <summary>
        /// Null until a handler subscribes, which is why every setter checks it before raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Defaults to SIMPLE, while the static GlobalSettings.GeneratorToUse starts as MSPICT. The
        /// two are separate values.
        /// </summary>
        private GlobalSettings.TcGenerator generatorType = GlobalSettings.TcGenerator.SIMPLE;
        private int combinationDepth = 0;
        private bool applyRules = true;
        private bool applyNullConditions = true;
        private bool tryToMergeWithEditedResults = false;
        private bool generateWithExampleData = false;

        public GlobalSettings.TcGenerator GeneratorType
        {
            get { return generatorType; }
            set { generatorType = value; if (PropertyChanged != null) PropertyChanged(); }
        }

        public int CombinationDepth
        {
            get { return combinationDepth; }
            set { combinationDepth = value; if (PropertyChanged != null) PropertyChanged(); }
        }

        public bool ApplyRules
        {
            get { return applyRules; }
            set { applyRules = value; if (PropertyChanged != null) PropertyChanged(); }
        }
        
        public bool ApplyNullConditions
        {
            get { return applyNullConditions; }
            set { applyNullConditions = value; if (PropertyChanged != null) PropertyChanged(); }
        }

        public bool TryToMergeWithEditedResults
        {
            get { return tryToMergeWithEditedResults; }
            set { tryToMergeWithEditedResults = value; if (PropertyChanged != null) PropertyChanged(); }
        }

        public bool GenerateWithExampleData
        {
            get
            {
                return generateWithExampleData;
            }
            set
            {
                generateWithExampleData = value;
                if (PropertyChanged != null) PropertyChanged();
            }
        }
    }
}
