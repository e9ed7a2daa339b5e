/*
 * Carries the byte count of one downloaded chunk to ChunkDownloaded handlers; the count is
 * read-only after construction.
 */
namespace FreshScan_Launcher
{
    public class ChunkDownloadedEventArgs : System.EventArgs
    {
        private int bytesDownloaded;

        public int BytesDownloaded
        {
            get { return bytesDownloaded; }
        }

        public ChunkDownloadedEventArgs(int bytesDownloaded)
        {
            this.bytesDownloaded = bytesDownloaded;
        }
    }
}
