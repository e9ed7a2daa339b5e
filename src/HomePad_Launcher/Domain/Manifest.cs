using System.Collections.Generic;

namespace HomePad_Launcher.Domain
{
    /// <summary>
    /// Server manifest to determine if the installation is out of date, and what needs to be downloaded to me up to date.
    /// </summary>
    public class Manifest
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Manifest()
        {
            // Defaults keep a new manifest free of nulls until a setter assigns something else.
            Version = "";
            FileList = new List<string>();
        } 

        /// <summary>
        /// Property to get or set the version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Property to get or set the file list.
        /// </summary>
        public List<string> FileList { get; set; }
    }
}
