using System.Net;

namespace HomePad_Launcher.Domain
{
    /// <summary>
    /// Downloads a file from a URL to a local destination.
    /// </summary>
    public class HttpDownloader
    {
        private string tempLocation;

        /// <summary>
        /// Blocks until the whole file is written, replacing any file already at destination.
        /// Virtual so it can be overridden.
        /// </summary>
        public virtual void DownloadFile(string url, string destination)
        {
            using(WebClient webClient = new WebClient())
            {
                webClient.DownloadFile(url, destination);
            }
        }
    }
}
