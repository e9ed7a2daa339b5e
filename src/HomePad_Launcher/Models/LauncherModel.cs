/*
 * Decides whether an update is needed by comparing the version strings of a locally stored JSON
 * manifest and a remote one downloaded over HTTP into a temp folder. It then updates by
 * downloading every file the remote manifest lists into the program folder. IsUpdateNeeded loads
 * both manifests and caches its answer. PerformUpdate reuses the loaded remote manifest or fetches
 * it, and reports progress through ProgressPercentage and its change event. Finally it copies the
 * temp manifest over the local one, so the next check sees the installed version. CurrentFile
 * names the file being downloaded and is empty outside a download.
 */
using System;
using System.IO;
using HomePad_Launcher.Domain;
using HomePad_Launcher.Lib;
using Newtonsoft.Json;
using Semver;

namespace HomePad_Launcher.Models
{
    public class LauncherModel
    {
        public event EventHandler ProgressPercentageChanged;

        private const string MANIFEST_NAME = "manifest.json";

        /// <summary>
        /// Both folder constants are appended to the roaming application data path, so each starts
        /// with a backslash.
        /// </summary>
        private const string LOCAL_MANIFEST_LOC = @"\Fensaren Digital\HomePad\";

        private const string TEMP_LOC = @"\Fensaren Digital\HomePad\temp\";

        /// <summary>
        /// Serves as the base for both the manifest URL and each listed file's download URL.
        /// </summary>
        private const string REMOTE_MANIFEST_LOC = "http://updates.example/";

        private Manifest localManifest;
        private Manifest remoteManifest;

        private HttpDownloader httpDownloader;
        private TextFileReader textFileReader;
        private FileFacade fileFacade;

        
        /// <summary>
        /// Whole percent, 0 to 100, of listed files processed; only PerformUpdate writes it.
        /// </summary>
        private int progressPercentage;
        

        private bool isUpdateNeeded;
        private bool isUpdateCheckComplete;

        public LauncherModel(HttpDownloader httpDownloader, TextFileReader textFileReader, FileFacade fileFacade)
        {
            this.httpDownloader = httpDownloader;
            this.textFileReader = textFileReader;
            this.fileFacade = fileFacade;

            // Starts empty, so readers never see null before the first download.
            this.CurrentFile = "";
        }

        public int ProgressPercentage
        {
            get
            {
                return progressPercentage;
            }
        }

        protected virtual void OnProgressPercentageChanged(EventArgs e)
        {
            if (ProgressPercentageChanged != null)
            {
                ProgressPercentageChanged(this, e);
            }
        }

        /// <summary>
        /// The load and compare steps run once per instance. Later calls return the cached result
        /// even if the server's manifest has changed.
        /// </summary>
        public bool IsUpdateNeeded()
        {
            if (!isUpdateCheckComplete)
            {
                LoadLocalCopyOfManifest();
                LoadRemoteCopyOfManifest();
                CompareLocalAndRemoteManifests();
                isUpdateCheckComplete = true;
            }

            return isUpdateNeeded;
        }

        public void PerformUpdate()
        {
            var dbFilePath = GetAppDataPath() + @"\Fensaren Digital\HomePad\JambScanData.sdf";

            try
            {
                // The database file under application data is removed before any download. A
                // missing file, or any other delete failure, is ignored.
                File.Delete(dbFilePath);
            }
            catch (Exception)
            {
                // eat the exception because it's ok for the file to not exist
            }

            // Covers PerformUpdate being called without IsUpdateNeeded first. This also puts the
            // manifest at the temp path that the final copy reads.
            if (this.remoteManifest == null)
            {
                LoadRemoteCopyOfManifest();
            }

            var remoteFileList = remoteManifest.FileList;

            // With an empty list nothing is downloaded, no progress event fires and the local
            // manifest keeps its old version.
            if (remoteFileList.Count == 0)
            {
                return;
            }

            this.progressPercentage = 0;
            OnProgressPercentageChanged(EventArgs.Empty);

            for (var i = 0; i < remoteFileList.Count; i++)
            {
                var remoteFileName = remoteFileList[i];
                var remoteUrl = REMOTE_MANIFEST_LOC + remoteFileName;
                var destinationFolder = GetDestinationFolderPath();
                var localDestinationPath = destinationFolder + remoteFileName;

                CurrentFile = remoteFileName;
                // Skips any entry whose name resolves outside the program folder, such as one with
                // .. segments. Skipped files still count toward progress.
                if (IsInsideFolder(destinationFolder, localDestinationPath))
                {
                    httpDownloader.DownloadFile(remoteUrl, localDestinationPath);
                }
                // Uses integer division: with 3 files, progress goes 33, 66, 100, so the last file
                // reports exactly 100.
                this.progressPercentage = (i + 1) * 100 / remoteFileList.Count;
                OnProgressPercentageChanged(EventArgs.Empty);
            }

            var source = GetManifestTempPath();
            var dest = GetLocalManifestPath();

            // Runs only after the loop, so if a download throws, the local manifest keeps the old
            // version.
            this.fileFacade.CopyWithOverwrite(source, dest);

            CurrentFile = "";
        }

        private void LoadLocalCopyOfManifest()
        {
            var localManifestPath = GetLocalManifestPath();
            var localManifestText = textFileReader.Read(localManifestPath);
            this.localManifest = JsonConvert.DeserializeObject<Manifest>(localManifestText);
        }

        private static string GetLocalManifestPath()
        {
            return GetAppDataPath() + LOCAL_MANIFEST_LOC + MANIFEST_NAME;
        }

        private static string GetAppDataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        private void LoadRemoteCopyOfManifest()
        {
            var remoteManifestUrl = GetRemoteManifestUrl();
            var tempManifestPath = GetManifestTempPath();

            httpDownloader.DownloadFile(remoteManifestUrl, tempManifestPath);

            var remoteManifestText =  textFileReader.Read(tempManifestPath);
            this.remoteManifest = JsonConvert.DeserializeObject<Manifest>(remoteManifestText);
        }

        private static string GetRemoteManifestUrl()
        {
            return REMOTE_MANIFEST_LOC + MANIFEST_NAME;
        }

        private static string GetManifestTempPath()
        {
            var tempDirectory = GetAppDataPath() + TEMP_LOC;
            // Creates the temp folder on every call so the manifest download has a target
            // directory; this does nothing if the folder already exists.
            Directory.CreateDirectory(tempDirectory);
            return tempDirectory + MANIFEST_NAME;
        }

        private void CompareLocalAndRemoteManifests()
        {
            // A null local manifest counts as needing an update before any version string is
            // parsed.
            if (this.localManifest == null)
            {
                this.isUpdateNeeded = true;
                return;
            }

            // Example: local 1.2.0 and remote 1.10.0 compare numerically, 10 > 2, so an update is
            // needed. An equal or lower remote version gives false.
            Version localVersion = new Version(this.localManifest.Version);
            Version remoteVersion = new Version(this.remoteManifest.Version);

            SemVersion localSemVersion = SemVersion.FromVersion(localVersion);
            SemVersion remoteSemVersion = SemVersion.FromVersion(remoteVersion);
            if (remoteSemVersion.ComparePrecedenceTo(localSemVersion) > 0)
            {
                this.isUpdateNeeded = true;
            }
            else
            {
                this.isUpdateNeeded = false;
            }
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            // GetFullPath collapses .. segments. The added trailing separator stops a sibling such
            // as HomePad2 from matching HomePad. The prefix test ignores case.
            var fullFolder = Path.GetFullPath(folder);
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        private string GetDestinationFolderPath()
        {
           // Prefers the folder under the 32-bit Program Files path when it exists, otherwise uses
           // the one under Program Files. Both paths end with a backslash so file names can be
           // appended.
           var destFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\FensaRen Digital\HomePad\";
            if (!Directory.Exists(destFolderPath))
            {
                destFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\fensaren digital\\HomePad\\";
            }
            return destFolderPath;
        }

        public string CurrentFile { get; set; }
    }
}
