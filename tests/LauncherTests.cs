/*
 * Builds a LauncherController over the HTTP downloader, text reader and file facade after serving
 * a manifest of version 1.1.0 and setting up the local manifest for each case. Update or
 * ForceUpdate then runs synchronously on the test thread, and the tests check the install folder,
 * the data folder, the status text and the button flags. The window test instead runs the whole
 * launcher program in an AppDomain of its own on an STA thread. It polls the window's status
 * through cross-domain callbacks, clicks Launch and waits for the started program's log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using HomePad_Launcher.Controllers;
using HomePad_Launcher.Domain;
using HomePad_Launcher.Lib;
using HomePad_Launcher.Models;
using Newtonsoft.Json;
using Xunit;

namespace FreshScan_Launcher.Tests
{
    /// <summary>
    /// The update jobs, through the classes as LauncherFormFactory joins them, against the update
    /// server stand-in, which serves /srv/updates.example.
    /// </summary>
    public class LauncherTests
    {
        private const string ServedFolder = "/srv/updates.example/";
        private static readonly string InstallFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\FensaRen Digital\HomePad\";
        private static readonly string DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Fensaren Digital\HomePad\";

        /// <summary>
        /// Serves a manifest of version 1.1.0 with the given files, writes the local one (none when
        /// localVersion is null) and clears the served files from the install folder.
        /// </summary>
        private static LauncherController Prepare(string localVersion, params string[] fileList)
        {
            Directory.CreateDirectory(InstallFolder);
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(ServedFolder + "a.txt", "a");
            File.WriteAllText(ServedFolder + "x.txt", "x");
            File.Delete(InstallFolder + "a.txt");
            File.Delete(InstallFolder + @"..\x.txt");
            var serverManifest = new Manifest { Version = "1.1.0", FileList = new List<string>(fileList) };
            File.WriteAllText(ServedFolder + "manifest.json", JsonConvert.SerializeObject(serverManifest));
            // Deleted first so that a null localVersion really leaves no local manifest.
            File.Delete(DataFolder + "manifest.json");
            if (localVersion != null)
            {
                // The local manifest carries only a version and no file list.
                File.WriteAllText(DataFolder + "manifest.json", JsonConvert.SerializeObject(new Manifest { Version = localVersion }));
            }
            return new LauncherController(new LauncherModel(new HttpDownloader(), new TextFileReader(), new FileFacade()));
        }

        [Fact]
        public void UpdateWithNewerServerVersionInstallsTheListedFiles()
        {
            var controller = Prepare("1.0.0", "a.txt");
            File.WriteAllText(DataFolder + "JambScanData.sdf", "data");

            // Called directly, so the update has finished when it returns and no window is
            // involved.
            controller.Update();

            Assert.Equal("a", File.ReadAllText(InstallFolder + "a.txt"));
            // After the update, the local manifest matches the served one exactly.
            Assert.Equal(File.ReadAllText(ServedFolder + "manifest.json"), File.ReadAllText(DataFolder + "manifest.json"));
            Assert.False(File.Exists(DataFolder + "JambScanData.sdf"));
            Assert.Equal("Update Complete! An automatic data sync will be performed when HomePad is launched.", controller.Status);
            Assert.Equal(100, controller.ProgressPercentage);
        }

        [Fact]
        public void UpdateWithTheSameVersionDownloadsNothing()
        {
            var controller = Prepare("1.1.0", "a.txt");

            controller.Update();

            // Local and served versions are both 1.1.0, so nothing is installed.
            Assert.False(File.Exists(InstallFolder + "a.txt"));
            Assert.Equal("HomePad is up to date.", controller.Status);
            Assert.True(controller.IsLaunchButtonEnabled);
            Assert.True(controller.IsForceUpdateButtonEnabled);
        }

        [Fact]
        public void UpdateWithoutLocalManifestCountsAsOutOfDate()
        {
            var controller = Prepare(null, "a.txt");

            controller.Update();

            Assert.True(File.Exists(InstallFolder + "a.txt"));
            Assert.True(File.Exists(DataFolder + "manifest.json"));
        }

        [Fact]
        public void ForceUpdateDownloadsThoughUpToDate()
        {
            var controller = Prepare("1.1.0", "a.txt");

            controller.ForceUpdate();

            Assert.True(File.Exists(InstallFolder + "a.txt"));
        }

        [Fact]
        public void UpdateThatFailsToDownloadGivesTheButtonsBack()
        {
            // missing.txt is not served, so the download fails.
            var controller = Prepare(null, "missing.txt");

            controller.Update();

            Assert.StartsWith("Update failed", controller.Status);
            Assert.True(controller.IsLaunchButtonEnabled);
            Assert.True(controller.IsForceUpdateButtonEnabled);
        }

        [Fact]
        public void UpdateWritesNoFileOutsideTheInstallFolder()
        {
            // a.txt still being installed shows that the entry climbing out of the folder does not
            // stop the rest of the list.
            var controller = Prepare(null, @"..\x.txt", "a.txt");

            controller.Update();

            Assert.False(File.Exists(InstallFolder + @"..\x.txt"));
            Assert.True(File.Exists(InstallFolder + "a.txt"));
        }

        [Fact]
        public void WindowShowsTheUpdateAndLaunchStartsTheProgram()
        {
            Prepare(null, "FreshScan.exe");
            File.Delete(InstallFolder + "FreshScan.log");
            // In a domain of its own the launcher is the entry assembly, as when it is started.
            var domain = AppDomain.CreateDomain("Launcher", null, AppDomain.CurrentDomain.SetupInformation);
            // STA is required for Windows Forms, and a background thread keeps a window that never
            // closes from holding the test process open.
            var thread = new Thread(() => domain.ExecuteAssembly(typeof(Program).Assembly.Location)) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);

            thread.Start();
            WaitFor(() =>
            {
                // ReadStatus runs inside the launcher's domain, where Application.OpenForms holds
                // its window; the text comes back through domain data. Null, before the window
                // exists, counts as empty.
                domain.DoCallBack(ReadStatus);
                return ((string)domain.GetData("status") ?? "").StartsWith("Update Complete!");
            });
            domain.DoCallBack(ClickLaunch);

            // The log appears once the program started by Launch has run.
            WaitFor(() => File.Exists(InstallFolder + "FreshScan.log"));
            // Launch closes the window, which ends Application.Run and so the thread.
            Assert.True(thread.Join(10000));
        }

        private static void ReadStatus()
        {
            var forms = Application.OpenForms;
            var form = forms.Count > 0 && forms[0].IsHandleCreated ? forms[0] : null;
            // Invoke reads the label on the window's own thread.
            AppDomain.CurrentDomain.SetData("status", form == null ? null : form.Invoke(new Func<string>(() => form.Controls["statusLabel"].Text)));
        }

        private static void ClickLaunch()
        {
            var form = Application.OpenForms[0];
            // PerformClick through Invoke runs launchButton_Click on the window thread, just as a
            // real click would.
            form.Invoke(new Action(() => ((Button)form.Controls["launchButton"]).PerformClick()));
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls every 100 ms for up to 30 seconds, then fails with "Timed out."
            var deadline = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "Timed out.");
                Thread.Sleep(100);
            }
        }
    }
}
