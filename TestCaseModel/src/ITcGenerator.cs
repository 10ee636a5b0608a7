/*
 * Contract for a generator: set ModelParameters and OrderOfCombination, call Calculate, then read
 * ParameterCombinations.
 */
namespace TestCaseModel
{
    interface ITcGenerator
    {
        int OrderOfCombination { get; set; }
        string[,] ParameterCombinations { get; }
        
        Parameters ModelParameters { set; }
        void Calculate();
    }
}
