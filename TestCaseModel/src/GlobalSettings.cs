/*
 * Holds one static choice of test case generator, MSPICT by default, which every caller of
 * GeneratorToUse shares.
 */
namespace TestCaseModel
{
    public class GlobalSettings
    {
        public enum TcGenerator
        {
            MSPICT, //0
            SIMPLE  //1
        }

        private static TcGenerator generatorToUse = TcGenerator.MSPICT;


        public static TcGenerator GeneratorToUse
        {
            get { return generatorToUse; }
            set { generatorToUse = value; }
        }
        
    }
}
