using System;
using System.Reflection;
using HomePad_Launcher.Models;
using FreshScan_Launcher;


namespace HomePad_Launcher.Controllers
{
    /// <summary>
    /// Controller for the launcher.
    /// </summary>
    public class LauncherController
    {
        /// <summary>
        /// Static, so every controller instance shares this one lock. State is written under it and
        /// events are raised after it is released.
        /// </summary>
        private static Object lockObject = new Object();

        /// <summary>
        /// Event that is raised when the status is changed.
        /// </summary>
        public event EventHandler StatusChanged;

        /// <summary>
        /// Event that is raised when the progress percentage has changed.
        /// </summary>
        public event EventHandler ProgressPercentageChanged;

        private LauncherModel model;
        private String status;
        private int progressPercentage;
        private bool isProgressBarVisible;
        private bool isConnectionAvailable;
        private bool isLaunchButtonEnabled;
        private bool isForceUpdateButtonEnabled;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">Model the controller is controlling.</param>
        public LauncherController(LauncherModel model)
        {
            this.model = model;
            this.progressPercentage = 0;
            this.isProgressBarVisible = false;
            this.isLaunchButtonEnabled = true;
            this.isForceUpdateButtonEnabled = false;
            
            this.isConnectionAvailable = Utilities.IsConnectionAvailable();

            model.ProgressPercentageChanged += new EventHandler(model_ProgressPercentageChanged);
        }

        /// <summary>
        /// Progress is raised first. Status changes only when a file name is known, so an empty
        /// CurrentFile keeps the previous status.
        /// </summary>
        private void model_ProgressPercentageChanged(object sender, EventArgs e)
        {
            lock (lockObject)
            {
                this.progressPercentage = model.ProgressPercentage;
            }
            OnProgressPercentageChanged(EventArgs.Empty);

            // update status to show the current file being downloaded
            if (model.CurrentFile.Length > 0)
            {
                lock (lockObject)
                {
                    this.status = "Downloading " + model.CurrentFile;
                }
                OnStatusChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Method to raise the status changed event.
        /// </summary>
        /// <param name="e">Args</param>
        protected virtual void OnStatusChanged(EventArgs e)
        {
            // No-op when nothing is subscribed.
            if (StatusChanged != null)
                StatusChanged(this, e);
        }

        /// <summary>
        /// Method to raise the progress percentage changed event.
        /// </summary>
        /// <param name="e">Args</param>
        protected virtual void OnProgressPercentageChanged(EventArgs e)
        {
            if (ProgressPercentageChanged != null)
                ProgressPercentageChanged(this, e);
        }

        /// <summary>
        /// Property to get a boolean value indicating if progress bar is visible.
        /// </summary>
        public bool IsProgressBarVisible
        {
            get { return isProgressBarVisible; }
        }

        /// <summary>
        /// Method to check if the installation needs to be updated.
        /// </summary>
        private void CheckForUpdate()
        {
            lock (lockObject)
            {
                this.status = "Checking for HomePad updates...";
            }
            OnStatusChanged(EventArgs.Empty);

            // Only the up-to-date branch touches button state. When an update is available,
            // PerformUpdate sets it.
            if (model.IsUpdateNeeded())
            {
                lock (lockObject)
                {
                    this.status = "An update for HomePad is available.";
                }
                OnStatusChanged(EventArgs.Empty);
            }
            else
            {
                lock (lockObject)
                {
                    this.isForceUpdateButtonEnabled = true;
                    this.isLaunchButtonEnabled = true;
                    this.isProgressBarVisible = false;
                    this.status = "HomePad is up to date.";
                }
                OnStatusChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Method to perform the update.
        /// </summary>
        public void Update()
        {
            // CheckForUpdate only reports status. The model is asked again here to decide whether
            // to download.
            CheckForUpdate();
            if (model.IsUpdateNeeded())
            {
                PerformUpdate();
            }
            else
            {
                status = "HomePad is up to date.";
                OnStatusChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Method to update the model.
        /// </summary>
        private void PerformUpdate()
        {
            // Launch and force-update are turned off and the progress bar shown before any
            // download, so the window reflects the busy state first.
            lock (lockObject)
            {
                this.isProgressBarVisible = true;
                this.isLaunchButtonEnabled = false;
                this.isForceUpdateButtonEnabled = false;
                this.status = "Updating HomePad...";
            }
            OnStatusChanged(EventArgs.Empty);

            // model.PerformUpdate runs while this lock is held. Monitor locks are reentrant, so
            // progress callbacks raised on this same thread can still take it.
            lock (lockObject)
            {
                try
                {
                    model.PerformUpdate();
                    this.status = "Update Complete! An automatic data sync will be performed when HomePad is launched.";
                }
                catch (Exception ex)
                {
                    // A failed download gives the buttons back, so the installed program can still be launched.
                    this.status = "Update failed: " + ex.Message;
                }
                this.isForceUpdateButtonEnabled = true;
                this.isLaunchButtonEnabled = true;
                // The bar stays visible after completion, still showing the last percentage.
                this.isProgressBarVisible = true;
            }
            OnStatusChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Property to get the status.
        /// </summary>
        public string Status
        {
            get { return status; }
        }

        /// <summary>
        /// Property to get the progress percentage.
        /// </summary>
        public int ProgressPercentage
        {
            get { return this.progressPercentage; }
        }

        public bool IsLaunchButtonEnabled
        {
            get { return this.isLaunchButtonEnabled; }
        }

        public bool IsForceUpdateButtonEnabled
        {
            get { return this.isForceUpdateButtonEnabled; }
        }
        /// <summary>
        /// Property to get the current version of the program.
        /// </summary>
        public string ProgramVersion
        {
            get
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                return "Version " + assembly.GetName().Version;
            }
        }

        /// <summary>
        /// Method to get the path to the HomePad
        /// </summary>
        /// <returns></returns>
        public string GetHomePadPath()
        {
            // The x86 folder is tried first. The fallback is returned without checking that it
            // exists.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\FensaRen Digital\HomePad";
            if (!System.IO.Directory.Exists(path))
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\fensaren digital\HomePad";
            }
            return path + @"\FreshScan.exe";
        }

        /// <summary>
        /// Skips the version check and always runs the full update.
        /// </summary>
        public void ForceUpdate()
        {
            PerformUpdate();
        }
    }
}
