namespace com.bridara.scapp.updater {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Windows.Forms;
    using com.bridara.common;

    /// <summary>
    /// Downloads the update file named on the command line from beside the update info URL,
    /// shows its progress and starts it when done.
    /// </summary>
    public class UpdaterForm : Form {
        private const string TAG = "UpdaterForm";
        // The main program; the update starts only after it has closed.
        private const string MAIN_PROGRAM_FILE = "ScienceSharp.exe";

        private readonly Uri mFileUri;
        private readonly string mFilePath;
        private readonly WebClient mClient = new WebClient();
        private readonly Label mLabel_Text = new Label();
        private readonly ProgressBar mProgressBar = new ProgressBar();
        private readonly Button mBtn_Cancel = new Button();

        // MainForm.checkLastVersion starts: Updater.exe "<update info URL>" "<file name>"
        public UpdaterForm() : this(Environment.GetCommandLineArgs()[1], Environment.GetCommandLineArgs()[2]) {
        }

        public UpdaterForm(string updateInfoUrl, string fileName) {
            mFileUri = new Uri(new Uri(updateInfoUrl), fileName);
            mFilePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(fileName));

            Text = StringRes.get(ResourceIds.String.download_title);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(400, 120);
            mLabel_Text.Text = StringRes.get(ResourceIds.String.download_text);
            mLabel_Text.SetBounds(12, 12, 376, 36);
            mProgressBar.SetBounds(12, 52, 376, 20);
            mBtn_Cancel.Text = StringRes.get(ResourceIds.String.download_button_cancel);
            mBtn_Cancel.SetBounds(313, 82, 75, 28);
            mBtn_Cancel.Click += (s, e) => mClient.CancelAsync();
            Controls.AddRange(new Control[] { mLabel_Text, mProgressBar, mBtn_Cancel });

            mClient.DownloadProgressChanged += (s, e) => mProgressBar.Value = e.ProgressPercentage;
            mClient.DownloadFileCompleted += onDownloadCompleted;
        }

        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            Log.i(TAG, "Download " + mFileUri + " to " + mFilePath);
            mClient.DownloadFileAsync(mFileUri, mFilePath);
        }

        private void onDownloadCompleted(object sender, AsyncCompletedEventArgs e) {
            if (e.Cancelled) {
                showMessage(ResourceIds.String.message_cancel_download_title, ResourceIds.String.message_cancel_download_text, MessageBoxButtons.OK);
            } else if (e.Error != null) {
                Log.e(TAG, "Download failed // " + e.Error);
                showMessage(ResourceIds.String.message_exception_download_title, ResourceIds.String.message_exception_download_text, MessageBoxButtons.OK);
            } else {
                // The update replaces the main program's files, so it waits until that program is closed.
                while (isMainProgramRunning()) {
                    if (DialogResult.OK != showMessage(ResourceIds.String.message_exception_launch_process_exist_title,
                            ResourceIds.String.message_exception_launch_process_exist_text, MessageBoxButtons.OKCancel)) {
                        Close();
                        return;
                    }
                }
                Log.i(TAG, "Start " + mFilePath);
                Process.Start(mFilePath);
            }
            Close();
        }

        // By the loaded program file: under Mono every program's process is named after mono.
        private static bool isMainProgramRunning() {
            int self = Process.GetCurrentProcess().Id;
            foreach (Process process in Process.GetProcesses()) {
                if (process.Id == self) continue;
                try {
                    foreach (ProcessModule module in process.Modules) {
                        if (string.Equals(module.ModuleName, MAIN_PROGRAM_FILE, StringComparison.OrdinalIgnoreCase)) return true;
                    }
                } catch (Exception) {
                    // A process that ended or may not be read is not the main program.
                }
            }
            return false;
        }

        private DialogResult showMessage(int titleId, int textId, MessageBoxButtons buttons) {
            return MessageBox.Show(this, StringRes.get(textId), StringRes.get(titleId), buttons);
        }
    }
}
