/*
 * Writes files into the folder the FTP server serves, then checks FTPHelper against them: listing,
 * sizes, modification date, download contents, the bytes reported per chunk and the MD5 of a file
 * that is held open. The failure test runs its download on a thread of its own because the failure
 * opens a message box. The main thread polls that thread and closes the box so the download can
 * return.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FreshScan_Launcher.Tests
{
    /// <summary>
    /// FTPHelper and the MD5 helper against the FTP stand-in, which serves /srv/files.example.
    /// </summary>
    public class FtpHelperTests
    {
        private const string ServedFolder = "/srv/files.example/";

        [Fact]
        public void ListsSizesDatesAndDownloadsTheServedFiles()
        {
            var stamp = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            // 3000 bytes cycling through 0 to 250, so the size, the content and the chunk total
            // can all be checked against one known length.
            var content = Enumerable.Range(0, 3000).Select(i => (byte)(i % 251)).ToArray();
            File.WriteAllBytes(ServedFolder + "large.bin", content);
            File.SetLastWriteTimeUtc(ServedFolder + "large.bin", stamp);
            File.WriteAllText(ServedFolder + "small.txt", "small");
            var ftp = new FTPHelper();
            var target = Path.GetTempFileName();
            int bytesRaised = 0;
            ftp.ChunkDownloaded += (sender, e) => bytesRaised += e.BytesDownloaded;

            var names = ftp.GetFtpFileList("");
            var file = ftp.DownloadFile("large.bin", target);

            Assert.Contains("large.bin", names);
            Assert.Contains("small.txt", names);
            Assert.Equal(3000, ftp.GetFileSize("large.bin"));
            Assert.Equal(5, ftp.GetFileSize("small.txt"));
            // The stamp was written in UTC, so the returned date is converted to UTC before the
            // comparison.
            Assert.Equal(stamp, ftp.GetFileDate("large.bin").ToUniversalTime());
            Assert.Equal(content, File.ReadAllBytes(file.FullName));
            Assert.Equal(3000, bytesRaised);
            // Held open for reading, as a running program is, the file can still be read.
            using (File.OpenRead(target))
            {
                Assert.Equal("a216503cb86d01a23e71e047d4ccf001", new Utilities().GetMD5HashFromFile(target));
            }
        }

        [Fact]
        public void FailedDownloadKeepsTheExistingFile()
        {
            var target = Path.GetTempFileName();
            File.WriteAllText(target, "kept");
            FileInfo file = new FileInfo(target);
            // file starts as a non-null FileInfo, so Assert.Null below proves that DownloadFile
            // returned null rather than that the variable was never assigned.
            var thread = new Thread(() => file = new FTPHelper().DownloadFile("missing.bin", target));

            thread.Start();
            // The failure is shown in a message box, which is closed once it is open.
            bool closed = false;
            // Join(100) polls every 100 ms; the loop ends only when the download thread returns,
            // which happens after the box is closed.
            while (!thread.Join(100))
            {
                var forms = Application.OpenForms;
                // Invoke needs a window handle, and the closed flag keeps the close to a single
                // call.
                if (!closed && forms.Count > 0 && forms[0].IsHandleCreated)
                {
                    forms[0].Invoke(new Action(forms[0].Close));
                    closed = true;
                }
            }

            Assert.Null(file);
            Assert.Equal("kept", File.ReadAllText(target));
        }
    }
}
