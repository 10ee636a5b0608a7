using System;
using System.Windows.Forms;
using AppCore;

namespace TestCaseGenerator
{
    static class Program
    {
        /// <summary>
        /// The program's start: keeps the arguments (the model file to open), initializes the
        /// globals, runs the main window and finalizes the globals at the end.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            AppGlobal.Args = args;
            AppGlobal.Init();
            Application.EnableVisualStyles();
            Application.Run(new FrmMain());
            AppGlobal.Shutdown();
        }
    }
}
