/*
 * Defines the handler signature for events carrying ChunkDownloadedEventArgs from a sender.
 */
namespace FreshScan_Launcher
{
    public delegate void ChunkDownloadedEventHandler(object sender, ChunkDownloadedEventArgs cdea);
}
