/*
 * Starts the Windows Forms application. It sets two global flags from command-line switches and
 * runs MainForm. If an exception escapes the message loop, it reports the error in a message box.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Roboocyte2Plus
{

    static class Program
    {
        /// <summary>
        /// Both flags are set only from command-line arguments in Main.
        /// </summary>
        public static bool PowerUser = false;
        public static bool BRANELORDebugMode = false;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            PowerUser = false;
            // Matches are exact and case-sensitive: "-d" sets BRANELORDebugMode and "-p" sets
            // PowerUser. Other arguments are ignored.
            foreach (String arg in args)
            {
                if (arg == "-d")
                    BRANELORDebugMode = true;
                if (arg == "-p")
                    PowerUser = true;
            }
            // The specific file-loading exceptions are caught before the general Exception. They
            // also write the failing file name to the trace output.
            try
            {
                Application.Run(new MainForm());
            }
            catch (System.IO.FileLoadException fileLoadException)
            {
                Trace.WriteLine(fileLoadException.FileName);
                MessageBox.Show(string.Format("Could not load file {0}.\n{1}", fileLoadException.FileName, fileLoadException.Message), Application.ProductName, MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
            }
            catch (System.IO.FileNotFoundException fileNotFoundException)
            {
                Trace.WriteLine(fileNotFoundException.FileName);
                MessageBox.Show(string.Format("File {0} not found.\n{1}", fileNotFoundException.FileName, fileNotFoundException.Message), Application.ProductName, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            catch (Exception e)
            {
                // Any other exception that escapes Application.Run shows its message, and Main
                // then returns.
                MessageBox.Show(string.Format("Error running program.\n{0}", e.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}
