using System;
using System.Windows.Forms;
using CaltaNor.Library;
using CaltaNor.Properties;

namespace CaltaNor
{
    internal static class Program
    {
        #region - Methods -

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        /// <param name="args">The command line arguments; the installer passes /RunOnce on the
        /// first run.</param>
        [STAThread]
        private static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (string.Equals(arg, "/RunOnce", StringComparison.OrdinalIgnoreCase))
                {
                    GlobalVariables.IsCmdRunOnce = true;
                    Settings.Default.RunOnce = true;
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Application.Run(new FormMain());
            }
            catch (ObjectDisposedException) when (GlobalVariables.IsCmdRunOnce)
            {
                // The first run from the command line closes the main form while it loads, which
                // Mono's Application.Run does not expect; the program ends here all the same.
            }
        }

        #endregion
    }
}
