/*
 * Adapts the Combination base class to ITcGenerator. Setting ModelParameters passes the class
 * count of each parameter to Init. Calculate runs the base calculation and then turns the index
 * rows in Result into a table of class ids with a header row of parameter names. ModelParameters
 * must be set before Calculate, and this class only stores OrderOfCombination.
 */
using System.Collections.Generic;

namespace TestCaseModel
{
    public class SimpleGenerator: Combination, ITcGenerator
    {
        private int orderOfCombination = 0;
        public int OrderOfCombination
        {
            get
            {
                return orderOfCombination;
            }
            set
            {
                orderOfCombination = value;
            }
        }

        private Parameters paramToCombine = null;

        private string[,] parameterCombinations = null;
        public string[,] ParameterCombinations
        {
            get { return parameterCombinations; }
        }

        public Parameters ModelParameters 
        {
            set 
            {
                paramToCombine = value;
                // One entry per parameter in Values order, e.g. parameters with 3, 2 and 4 classes
                // give Init {3, 2, 4}; MapResults relies on the same order.
                int[] p = new int[paramToCombine.Values.Count];
                int i = 0;
                foreach (Parameter par in value.Values)
                {
                    p[i] =  par.Classes.Count;
                    i++;
                }
                Init(p);
            }
        }
        public void Calculate()
        {
            base.Calculate();
            MapResults();
        }

        private void MapResults()
        {
            List<List<string>> params2dArray = new List<List<string>>();
            foreach (Parameter p in paramToCombine.Values)
            {
                List<string> tempList = new List<string>();
                foreach (EquivClass c in p.Classes)
                {
                    tempList.Add(c.Id);
                }
                params2dArray.Add(tempList);
            }
            // Row 0 holds parameter names and rows 1..NumberOfResults hold combinations, so there
            // is one extra row; BuildTestCaseTable skips row 0.
            parameterCombinations = new string[NumberOfResults + 1,NumberOfElements];
            for (int i = 0; i < NumberOfResults; i++)
            {
                for (int j = 0; j < NumberOfElements; j++)
                {
                    // Result[i, j] is the class index of parameter j in combination i, e.g. index
                    // 1 with classes A1, A2 picks "A2".
                    parameterCombinations[i+1,j] = params2dArray[j][Result[i, j]];
                }
            }
            int t = 0;
            // Header names are written in the same Values order as the index columns above.
            foreach (Parameter p in paramToCombine.Values)
            {
                parameterCombinations[0,t] = p.Name;
                t++;
            }
        }
    }
}
