/*
 * Makes sure the application runs with administrator rights. On construction it checks whether the
 * current Windows identity is in the Administrator role. If not, it starts the same executable
 * with the runas verb, which asks for elevation, and then asks the current instance to exit.
 */
using System.Diagnostics;
using System.Security.Principal;
using System.Windows.Forms;
using System.ComponentModel;

namespace HomePad_Launcher
{
    class LaunchProgram
    {
        public LaunchProgram()
        {
            bool isElevated;
            using (var identity = WindowsIdentity.GetCurrent())
            {
                var principal = new WindowsPrincipal(identity);
                isElevated = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }

            if (!isElevated)
            {
                //launch eleveated (run as administrator) then exit this non-eleveated version of this app
                RunElevated(Application.ExecutablePath);
                Application.Exit();
            }
        }

        /// <summary>
        /// Returns true once the elevated process has started and false when the start raises
        /// Win32Exception; other exceptions propagate to the caller.
        /// </summary>
        static bool RunElevated(string fileName)
        {
            var processInfo = new ProcessStartInfo();
            processInfo.Verb = "runas";
                processInfo.FileName = fileName;
            try
            {
                Process.Start(processInfo);
                return true;
            }
            catch (Win32Exception)
            {
                //Do nothing. Probably the user canceled the UAC window
            }
            return false;
        }
    }
}
