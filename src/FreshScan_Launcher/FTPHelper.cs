using System;
using System.Net;
using System.IO;
using System.Windows.Forms;

namespace FreshScan_Launcher
{
    /// <summary>
    /// Wraps FtpWebRequest calls; every method prefixes the given path with SERVER_URI.
    /// </summary>
    class FTPHelper
    {
        private const string USERNAME = "FTP_USERNAME_PLACEHOLDER";
        private const string PASSWORD = "FTP_PASSWORD_PLACEHOLDER";
        private const string SERVER_URI = "ftp://files.example/";

        public event ChunkDownloadedEventHandler ChunkDownloaded;

        //Given a filename, returns the size of the file in bytes.
        public long GetFileSize(string uri)
        {
            long fileSize = 0;

            //make request for file size
            FtpWebRequest req;
            // Unlike the other methods, failures here reach the caller as exceptions.
            req = (FtpWebRequest)WebRequest.Create(new Uri(SERVER_URI + uri));
            req.Credentials = new NetworkCredential();
            req.Method = WebRequestMethods.Ftp.GetFileSize;
            req.UsePassive = true;
            req.UseBinary = true;
            req.KeepAlive = true;

            FtpWebResponse resp = req.GetResponse() as FtpWebResponse;

            fileSize = resp.ContentLength;

            resp.Close();

            return fileSize;
        }

        //Given a filename, returns the DateTime of the last modification
        public DateTime GetFileDate(string uri)
        {
            //set up default date
            DateTime fileDate = DateTime.Now;

            //request date stamp
            try
            {
                FtpWebRequest req;
                req = (FtpWebRequest)WebRequest.Create(new Uri(SERVER_URI + uri));
                req.Credentials = new NetworkCredential();
                req.Method = WebRequestMethods.Ftp.GetDateTimestamp;
                req.Timeout = 30000;

                FtpWebResponse resp = req.GetResponse() as FtpWebResponse;
                fileDate = resp.LastModified;
                resp.Close();
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and swallowed, so the method still returns
                // normally.
                MessageBox.Show(ex.Message);
            }

            // On failure this is the current local time set at the start, not a server date.
            return fileDate;
        }

        //Returns an array of filenames currently in the server directory
        public string[] GetFtpFileList(string uri)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();

            try
            {
                FtpWebRequest req;
                req = (FtpWebRequest)WebRequest.Create(new Uri(SERVER_URI + uri));
                req.UseBinary = true;
                req.Credentials = new NetworkCredential();
                req.Method = WebRequestMethods.Ftp.ListDirectory;
                req.Timeout = 30000;

                WebResponse resp = req.GetResponse();
                StreamReader sr = new StreamReader(resp.GetResponseStream());

                string line = sr.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    result.Append("\n");
                    line = sr.ReadLine();
                }
                if (result.Length > 0)
                {
                    // Drops the trailing newline so Split gives no empty last entry; "a\nb\n"
                    // becomes ["a", "b"].
                    result.Remove(result.ToString().LastIndexOf('\n'), 1);
                }
                sr.Close();
                resp.Close();

                // An empty listing yields an empty array rather than one empty string.
                return result.Length == 0 ? new string[0] : result.ToString().Split('\n');
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // A failed request returns null, not an empty array, so callers must handle both.
                return null;
            }
        }

        //Downloads a file with provided filename from ftp server, and then 
        //writes the file in the destination folder with the same filename
        public FileInfo DownloadFile(string uri, string targetFileName)
        {
            uri = SERVER_URI + uri;
            FileInfo targetFile = null;
            byte[] data = new byte[0];

            try
            {
                //create request
                FtpWebRequest request = WebRequest.Create(uri) as FtpWebRequest;
                request.Credentials = new NetworkCredential();
                request.Method = WebRequestMethods.Ftp.DownloadFile;
                request.Timeout = 20000;
                request.UsePassive = true;
                request.UseBinary = true;
                
                //get response
                FtpWebResponse response = request.GetResponse() as FtpWebResponse;

                //get response stream
                Stream responseStream = response.GetResponseStream();

                //prepare data for incoming binary file
                MemoryStream ms = new MemoryStream();

                // Reads 1 KB at a time; each read raises ChunkDownloaded with its count, so
                // subscribers sum them for progress.
                byte[] buffer = new byte[1024];

                //read in the file bytes - when BytesRead = 0 download is complete
                while (true)
                {
                    int numberOfBytesRead = responseStream.Read(buffer, 0, buffer.Length);

                    if (numberOfBytesRead == 0)
                    {
                        break;
                    }

                    // The whole file is buffered in memory until the stream ends.
                    OnChunkDownloaded(new ChunkDownloadedEventArgs(numberOfBytesRead));
                    ms.Write(buffer, 0, numberOfBytesRead);
                }

                //convert to byte array
                data = ms.ToArray();

                //close response stream
                responseStream.Close();
                ms.Close();
                // Nothing up to here touches the target file, so a failed transfer leaves any
                // existing file in place.
                response.Close();

                //Delete file if it currently exists, now that the download is complete.
                File.Delete(targetFileName);

                // write the bytes to the specified file
                BinaryWriter writer = new BinaryWriter(new FileStream(targetFileName, FileMode.Create, FileAccess.ReadWrite));
                writer.Write(data);
                writer.Close();

                targetFile = new FileInfo(targetFileName);
            }
            catch (IOException ex)
            {
                MessageBox.Show(ex.Message);
                // Both failure paths show a message and return null instead of throwing.
                targetFile = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failure to download: " + uri + "\n\n" + ex.Message);
                targetFile = null;
            }

            return targetFile;
        }

        public virtual void OnChunkDownloaded(ChunkDownloadedEventArgs e)
        {
            // The null check avoids a NullReferenceException when nothing has subscribed.
            if (ChunkDownloaded != null)
            {
                ChunkDownloaded(this, e);
            }
        }
    }
}
