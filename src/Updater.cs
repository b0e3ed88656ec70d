using System.Diagnostics;
using System.IO;

namespace CaltaNor
{
    /// <summary>
    /// Starts the update program that is installed beside the program.
    /// </summary>
    internal class Updater
    {
        #region - Fields -

        private readonly string updaterPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "AutoUpdate.exe");

        #endregion

        #region - Methods -

        /// <summary>
        /// Check for updates now, showing the update program.
        /// </summary>
        internal void RunCheckNow()
        {
            this.Run("/checknow");
        }

        /// <summary>
        /// Show the automatic update configuration of the update program.
        /// </summary>
        internal void ShowConfiguration()
        {
            this.Run("/configure");
        }

        /// <summary>
        /// Check for updates and install them without asking.
        /// </summary>
        internal void RunSilent()
        {
            this.Run("/silent");
        }

        /// <summary>
        /// Start the update program in a mode.
        /// </summary>
        /// <param name="arguments">The mode argument.</param>
        private void Run(string arguments)
        {
            if (!File.Exists(this.updaterPath))
            {
                throw new FileNotFoundException("The update program is not installed.", this.updaterPath);
            }
            Process.Start(this.updaterPath, arguments);
        }

        #endregion
    }
}
