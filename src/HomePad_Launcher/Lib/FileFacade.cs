/*
 * Wraps an overwriting File.Copy in a virtual method used by LauncherModel.
 */
using System.IO;

namespace HomePad_Launcher.Lib
{
    public class FileFacade
    {
        public virtual void CopyWithOverwrite(string source, string dest)
        {
            File.Copy(source, dest, true);
        }
    }
}
