/*
 * Picks the test case generator for a setting. The overload without arguments uses
 * GlobalSettings.GeneratorToUse, and the other takes the choice directly. MSPICT gives a
 * PictGenerator, SIMPLE gives a SimpleGenerator, and any other value throws.
 */
using System;

namespace TestCaseModel
{
    class GeneratorFactory
    {
        public static ITcGenerator GetGenerator()
        {
            return GetGenerator(GlobalSettings.GeneratorToUse);
        }

        public static ITcGenerator GetGenerator(GlobalSettings.TcGenerator generatorType)
        {
            switch (generatorType)
            {
                case GlobalSettings.TcGenerator.MSPICT:
                    return new PictGenerator();

                case GlobalSettings.TcGenerator.SIMPLE:
                    return new SimpleGenerator();

                default:
                    throw new Exception("Unknow generator type");
            }
        }
    }
}
