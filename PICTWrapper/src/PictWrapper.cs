/*
 * Runs the pict.exe program from the application's base directory on a model given as lines of
 * text, and returns that program's standard output split into lines. DoPict writes the model to a
 * temp file. CreateStartInfo builds a hidden launch for that file and combination order, with
 * standard output redirected. ExecutePict runs the launch and checks the exit code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;

namespace PICTWrapper
{
    public class PictWrapper
    {
        public static string[] DoPict(List<string> modelFile, int orderOfCombinations)
        {
            // The same path is used on every call, so each call overwrites the model file written
            // by the previous one.
            string tempSourceFileName = Path.GetTempPath() + "pictmodel" + ".txt";
            System.IO.File.WriteAllLines(tempSourceFileName, modelFile.ToArray());

            System.Diagnostics.ProcessStartInfo pi = CreateStartInfo(tempSourceFileName, orderOfCombinations);

            string std_Out = ExecutePict(pi);

            // Splitting on \n and then removing \r handles both \n and \r\n line endings; a
            // trailing newline leaves an empty last element.
            string[] results = std_Out.Split("\n".ToCharArray());
            for(int i = 0; i < results.Length; i++)
                results[i] = results[i].Replace("\r", "");

            return results;
        }

        private static string ExecutePict(System.Diagnostics.ProcessStartInfo pi)
        {
            using (System.Diagnostics.Process p = new Process())
            {
                p.StartInfo = pi;
                p.Start();

                StreamReader stdOutput = p.StandardOutput;

                // Standard output is read to the end before WaitForExit, so the child cannot stall
                // on a full output pipe while this method waits.
                string std_Out = stdOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception("pict.exe ended with exit code " + p.ExitCode + ".");
                return std_Out;
            }
        }

        private static System.Diagnostics.ProcessStartInfo CreateStartInfo(string tempSourceFn, int order)
        {
            string exePath = AppDomain.CurrentDomain.BaseDirectory + "pict.exe";
            string args = "\"" + tempSourceFn + "\" " + "/o:" + order;

            System.IO.File.AppendAllText("dbg.txt", exePath);
            System.IO.File.AppendAllText("dbg.txt", args);

            ProcessStartInfo pi = new ProcessStartInfo(exePath, args);
            pi.UseShellExecute = false;
            pi.WindowStyle = ProcessWindowStyle.Hidden;
            pi.CreateNoWindow = true;
            pi.RedirectStandardOutput = true;
            return pi;
        }

    }
}
