/*
 * Shows a fixed progress dialog while a search table is built into a database file, and closes
 * itself with OK or Abort when the build ends. The constructor wires the manager's progress and
 * finish events. The build starts in the Shown handler, so OverrideExisting and AlwaysRefill must
 * be set before the form is shown. Progress events feed SetProgress, which moves the bar and
 * updates a remaining-time estimate. Any close that does not come from a successful finish asks
 * the user to confirm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SearchTableWorks
{
    public class BuildSearchTableScreen : Form
    {
        private IContainer components = null;
        private ProgressBar progressBar1;
        private long m_StartTicks = -1;
        private long m_LastRemainingTicks = -1;
        private string m_LabelTimePrefix = string.Empty;
        private Label labelReminingTime;
        private readonly SearchTableProfile m_SearchTableProfile;
        private readonly SearchTableManager m_SearchTableManager;
        /// <summary>
        /// Also disposes the manager the form created, ignoring any exception it throws, before the
        /// base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (m_SearchTableManager != null)
            {
                try { m_SearchTableManager.Dispose(); }
                catch { }
            }
            base.Dispose(disposing);

        }
        private void InitializeComponent()
        {
            progressBar1 = new System.Windows.Forms.ProgressBar();
            labelReminingTime = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // progressBar1
            // 
            progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            progressBar1.Location = new System.Drawing.Point(9, 78);
            progressBar1.Margin = new System.Windows.Forms.Padding(0);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new System.Drawing.Size(237, 23);
            progressBar1.TabIndex = 0;
            // 
            // labelReminingTime
            // 
            labelReminingTime.AutoSize = true;
            labelReminingTime.Location = new System.Drawing.Point(6, 36);
            labelReminingTime.Name = "labelReminingTime";
            labelReminingTime.Size = new System.Drawing.Size(82, 13);
            labelReminingTime.TabIndex = 2;
            labelReminingTime.Text = "Remaining time:";
            // 
            // BuildSearchTableScreen
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(255, 110);
            Controls.Add(labelReminingTime);
            Controls.Add(progressBar1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "BuildSearchTableScreen";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Creating search table...";
            Load += new System.EventHandler(BuildSearchTableScreen_Load);
            FormClosing += new FormClosingEventHandler(ProgressScreen_FormClosing);
            ResumeLayout(false);
            PerformLayout();

        }
        public BuildSearchTableScreen(SearchTableProfile profile, string databaseFileName, string databasePassword)
        {
            AlwaysRefill = true;
            OverrideExisting = true;

            // Starts as Abort, so any close that does not come from a successful finish reports
            // Abort.
            DialogResult = DialogResult.Abort;
            // The existence check runs before any controls or the manager are created, so a
            // missing file throws without building the form.
            if (!File.Exists(databaseFileName))
                throw new FileNotFoundException();
            InitializeComponent();
            m_SearchTableProfile = profile;
            m_SearchTableManager = new SearchTableManager(databaseFileName, databasePassword);
            m_SearchTableManager.OnProgressChanged += m_SearchTableManager_OnProgressChanged;
            m_SearchTableManager.OnFinished += m_SearchTableManager_OnFinished;
            Shown += ProgressScreen_Shown;
        }
        public bool OverrideExisting { get; set; }
        public bool AlwaysRefill { get; set; }
        protected void m_SearchTableManager_OnFinished(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a run that was neither cancelled nor failed yields OK, and OK lets the closing
            // handler skip the confirmation prompt.
            DialogResult = (e.Cancelled || e.Error != null) ? DialogResult.Abort : DialogResult.OK;
            Close();
        }
        protected void ProgressScreen_Shown(object sender, EventArgs e)
        {
            m_SearchTableManager.BuildSearchTableInDb(m_SearchTableProfile.Languages, m_SearchTableProfile.Criteria, OverrideExisting, AlwaysRefill);
        }
        protected void SetProgress(int percent)
        {
            // The first call fixes the start time that all later estimates are measured from.
            if (m_StartTicks == -1)
                m_StartTicks = DateTime.Now.Ticks;
            progressBar1.Value = percent;
            // At 0 percent there is no basis for an estimate, and skipping it avoids a division by
            // zero.
            if (percent > 0)
            {
                var elapsedTicks = DateTime.Now.Ticks - m_StartTicks;
                // Remaining time is the elapsed time multiplied by (100 - p) / p. For example, 25
                // percent after 60 seconds gives a factor of 3, so 180 seconds and a label of
                // 00:03:00.
                var val1 = (100.0 - percent) / percent;
                var remaining = (long)(elapsedTicks * val1);
                // The label is only updated when the estimate drops, so the time shown never goes
                // up.
                if (remaining < m_LastRemainingTicks || m_LastRemainingTicks == -1)
                {
                    m_LastRemainingTicks = remaining;
                    if (labelReminingTime != null)
                    {
                        var val2 = new DateTime(m_LastRemainingTicks);
                        labelReminingTime.Text = string.Format("{0} {1}", m_LabelTimePrefix, val2.ToString("HH:mm:ss"));
                    }
                }
            }
        }
        protected void m_SearchTableManager_OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            SetProgress(e.ProgressPercentage);
        }
        void Show()
        {
            throw new InvalidOperationException();
        }
        void Show(IWin32Window owner)
        {
            throw new InvalidOperationException();
        }
        void ProgressScreen_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The prompt defaults to the second button, and any answer other than Yes cancels the
            // close.
            if ((DialogResult != DialogResult.OK) && (MessageBox.Show(AppRes.msgAbortText,
                AppRes.msgAbortTitle,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) != DialogResult.Yes))
            {
                e.Cancel = true;
            }
        }

        private void BuildSearchTableScreen_Load(object sender, EventArgs e)
        {
            Text = AppRes.formTitle;
            // The prefix is saved here because SetProgress reuses it each time it rewrites the
            // label.
            m_LabelTimePrefix = AppRes.labelReminingTime;
            labelReminingTime.Text = string.Format("{0} {1}", m_LabelTimePrefix, AppRes.textPleaseWait);
        }
    }
}
