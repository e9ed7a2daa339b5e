using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using HomePad_Launcher;
using HomePad_Launcher.Controllers;

namespace FreshScan_Launcher.Forms
{
    /// <summary>
    /// The launcher's window: shows the controller's status, progress and button state.
    /// </summary>
    partial class LauncherForm : Form
    {
        private LauncherController controller;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controller">Controller the window shows.</param>
        public LauncherForm(LauncherController controller)
        {
            InitializeComponent();
            this.controller = controller;
            this.versionLabel.Text = controller.ProgramVersion;
            this.controller.StatusChanged += new EventHandler(controller_Changed);
            this.controller.ProgressPercentageChanged += new EventHandler(controller_Changed);
            ShowControllerState();
        }

        /// <summary>
        /// The controller raises its events from the update's thread, so they are handed to the
        /// window's thread before the controller is read.
        /// </summary>
        private void controller_Changed(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(ShowControllerState));
        }

        private void ShowControllerState()
        {
            this.statusLabel.Text = this.controller.Status;
            this.progressBar.Value = this.controller.ProgressPercentage;
            this.progressBar.Visible = this.controller.IsProgressBarVisible;
            this.launchButton.Enabled = this.controller.IsLaunchButtonEnabled;
            this.forceUpdateButton.Enabled = this.controller.IsForceUpdateButtonEnabled;
        }

        private void LauncherForm_Load(object sender, EventArgs e)
        {
            new LaunchProgram();
        }

        /// <summary>
        /// The update blocks while it downloads, so it runs off the window's thread.
        /// </summary>
        private void LauncherForm_Shown(object sender, EventArgs e)
        {
            Task.Run(new Action(this.controller.Update));
        }

        private void launchButton_Click(object sender, EventArgs e)
        {
            Process.Start(this.controller.GetHomePadPath());
            this.Close();
        }

        private void forceUpdateButton_Click(object sender, EventArgs e)
        {
            Task.Run(new Action(this.controller.ForceUpdate));
        }
    }
}
