using System;
using System.Windows.Forms;
using FreshScan_Launcher.Forms;

namespace FreshScan_Launcher
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(LauncherFormFactory.Create());
        }
    }
}
