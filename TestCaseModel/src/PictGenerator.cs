/*
 * Generates combinations of parameter equivalence classes through the PICT wrapper and keeps them
 * as a string table. Calculate builds a model of one line per parameter, with every name and class
 * Id Base64-encoded from UTF-16 bytes. The Base64 alphabet contains no ':' or ',', so no name or
 * Id can break the line format. Calculate then runs PICT at OrderOfCombination and decodes each
 * tab-separated cell into ParameterCombinations. ModelParameters must be set before Calculate, and
 * the table is read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using PICTWrapper;

namespace TestCaseModel
{
	internal class PictGenerator:ITcGenerator
    {
        private int orderOfCombination = 0;
        private Parameters modelParameters=null;
        private string[,] parameterCombinations;

        public int OrderOfCombination
        {
            get { return orderOfCombination; }
            set { orderOfCombination = value; }
        }

        public string[,] ParameterCombinations
        {
            get { return parameterCombinations; }
            set { parameterCombinations = value; }
        }

        public Parameters ModelParameters
        {
            get { return modelParameters; }
            set { modelParameters = value; }
        }

        public void Calculate()
        {
            List<string> model = BuildPictModelFile();

            string[] result = PictWrapper.DoPict(model, orderOfCombination);

            // The table has one column per parameter.
            parameterCombinations = new string[result.Length-1, modelParameters.Values.Count];
            int z = 0;
            // Blank lines are skipped and take no row; z counts only the rows written.
            foreach (string line in result)
            {
                if (line.Trim() != "")
                {
                    int j = 0;
                    foreach (string val in line.Split('\t'))
                    {
                        parameterCombinations[z,j]= Decode(val);
                        j++;
                    }
                    z++;
                }
            }
        }

        private List<string> BuildPictModelFile()
        {
            List<string> result = new List<string>();
            foreach (Parameter param in modelParameters.Values)
            {
                string line = Encode(param.Name)+ ":";
                
                foreach (EquivClass cl in param.Classes)
                {
                    line = line + Encode(cl.Id) + ",";
                }
                // Drops the trailing comma, so classes A and B give "name:A,B" with every part in
                // Base64. A parameter with no classes loses its ':' instead.
                line = line.Substring(0, line.Length - 1);

                result.Add(line);
            }

            return result;
        }

        /// <summary>
        /// UTF-16 bytes turned into Base64. Decode reverses this exactly, so any Id comes back
        /// unchanged.
        /// </summary>
        private string Encode(String p)
        {
            byte[] b = System.Text.Encoding.Unicode.GetBytes(p);
            return Convert.ToBase64String(b);
        }

        private string Decode(String p)
        {
            byte[] b = Convert.FromBase64String(p);
            return System.Text.Encoding.Unicode.GetString(b);
        }
    }
}
