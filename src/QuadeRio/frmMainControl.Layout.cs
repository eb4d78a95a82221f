/*
 * Builds the conversion dialog's controls, positions and event wiring, and supplies the demo
 * notice and the failed-file text for the summary.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuadeRio
{
    public partial class frmMainControl : Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainProgressBar = new ProgressBar();
            this.openFileDialog = new OpenFileDialog();
            this.outputPathTextBox = new TextBox();
            this.saveFileDialog = new SaveFileDialog();
            this.mboxOptionRadio = new RadioButton();
            this.inputPathBox = new TextBox();
            this.inputLabel = new Label();
            this.descriptionLabel = new Label();
            this.upgradeButton = new Button();
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.progressLabel = new Label();
            this.overallProgressBar = new ProgressBar();
            this.countLabel = new Label();
            this.dateLabel = new Label();
            this.messageGrid = new DataGridView();
            this.optionsGroup = new GroupBox();
            this.logoPictureBox = new PictureBox();
            this.headerPictureBox = new PictureBox();
            this.stopButton = new Button();
            this.folderComboBox = new ComboBox();
            this.formatLabel = new Label();
            this.browseButton = new Button();
            this.exportLabel = new Label();
            this.footerPictureBox = new PictureBox();
            this.subtitleLabel = new Label();
            this.eventLog = new System.Diagnostics.EventLog();
            this.mainPanel = new Panel();
            this.folderLabel = new Label();
            this.exportTypeComboBox = new ComboxExtended.ImagedComboBox();
            this.exchangeLabel = new Label();
            this.exchangeUserTextBox = new TextBox();
            this.passwordLabel = new Label();
            this.exchangePasswordTextBox = new TextBox();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.browseButton2 = new Button();

            this.headerPictureBox.Location = new Point(12, 8);
            this.headerPictureBox.Size = new Size(48, 48);
            this.subtitleLabel.Location = new Point(70, 20);
            this.subtitleLabel.Size = new Size(400, 20);
            this.subtitleLabel.Text = "Convert MBOX files";
            this.logoPictureBox.Location = new Point(560, 8);
            this.logoPictureBox.Size = new Size(48, 48);
            this.upgradeButton.Location = new Point(480, 20);
            this.upgradeButton.Size = new Size(70, 24);
            this.upgradeButton.Text = "Details";
            this.upgradeButton.Click += new System.EventHandler(this.OnTogglePanelClick);

            this.folderLabel.Location = new Point(12, 15);
            this.folderLabel.Size = new Size(110, 20);
            this.folderLabel.Text = "Save as:";
            this.folderComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.folderComboBox.Location = new Point(130, 12);
            this.folderComboBox.Size = new Size(300, 21);
            this.folderComboBox.Items.AddRange(new object[] {
            "PST file (*.pst)",
            "MSG file (*.msg)",
            "EML file (*.eml)",
            "EMLF file (*.emlf)",
            "PDF file (*.pdf)",
            "MBOX file per folder (*.mbox)",
            "HTML file (*.html)",
            "MHT file (*.mht)",
            "Text file (*.txt)",
            "DOC file (*.doc)",
            "DOCX file via Word (*.docx)",
            "Office 365 / Exchange mailbox",
            "Lotus Notes database (*.nsf)",
            "EML files in a tar.gz archive with readme",
            "Outlook signature folder (*.mbox)"});
            this.folderComboBox.SelectedIndexChanged += new System.EventHandler(this.OnModeSelectionChanged);
            this.formatLabel.Location = new Point(12, 45);
            this.formatLabel.Size = new Size(110, 20);
            this.formatLabel.Text = "File naming:";
            this.exportTypeComboBox.Location = new Point(130, 42);
            this.exportTypeComboBox.Size = new Size(300, 21);
            this.exportTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.FormatIndexChanged);
            this.exportLabel.Location = new Point(12, 75);
            this.exportLabel.Size = new Size(110, 20);
            this.exportLabel.Text = "Output path:";
            this.outputPathTextBox.Location = new Point(130, 72);
            this.outputPathTextBox.Size = new Size(300, 20);
            this.browseButton2.Location = new Point(440, 70);
            this.browseButton2.Size = new Size(80, 24);
            this.browseButton2.Text = "Browse";
            this.browseButton2.Click += new System.EventHandler(this.OnBrowseButtonClick);
            this.exchangeLabel.Location = new Point(12, 105);
            this.exchangeLabel.Size = new Size(110, 20);
            this.exchangeLabel.Text = "User name:";
            this.exchangeLabel.Visible = false;
            this.exchangeUserTextBox.Location = new Point(130, 102);
            this.exchangeUserTextBox.Size = new Size(300, 20);
            this.exchangeUserTextBox.Visible = false;
            this.passwordLabel.Location = new Point(12, 135);
            this.passwordLabel.Size = new Size(110, 20);
            this.passwordLabel.Text = "Password:";
            this.passwordLabel.Visible = false;
            this.exchangePasswordTextBox.Location = new Point(130, 132);
            this.exchangePasswordTextBox.Size = new Size(300, 20);
            this.exchangePasswordTextBox.UseSystemPasswordChar = true;
            this.exchangePasswordTextBox.Visible = false;
            this.optionsGroup.Controls.AddRange(new Control[] {
            this.folderLabel, this.folderComboBox, this.formatLabel, this.exportTypeComboBox,
            this.exportLabel, this.outputPathTextBox, this.browseButton2, this.exchangeLabel,
            this.exchangeUserTextBox, this.passwordLabel, this.exchangePasswordTextBox});
            this.optionsGroup.Location = new Point(12, 64);
            this.optionsGroup.Size = new Size(596, 165);
            this.optionsGroup.Text = "Options";

            this.inputLabel.Location = new Point(12, 10);
            this.inputLabel.Size = new Size(570, 20);
            this.inputPathBox.Location = new Point(12, 32);
            this.inputPathBox.Size = new Size(570, 20);
            this.inputPathBox.ReadOnly = true;
            this.mboxOptionRadio.Location = new Point(12, 56);
            this.mboxOptionRadio.Size = new Size(200, 20);
            this.mboxOptionRadio.Text = "MBOX files";
            this.mboxOptionRadio.Checked = true;
            this.messageGrid.Location = new Point(12, 80);
            this.messageGrid.Size = new Size(570, 60);
            this.messageGrid.CellClick += new DataGridViewCellEventHandler(this.OnGridCellClick);
            this.mainPanel.Controls.AddRange(new Control[] { this.inputLabel, this.inputPathBox, this.mboxOptionRadio, this.messageGrid });
            this.mainPanel.Location = new Point(12, 235);
            this.mainPanel.Size = new Size(596, 150);
            this.mainPanel.Visible = false;

            this.descriptionLabel.Location = new Point(12, 395);
            this.descriptionLabel.Size = new Size(280, 20);
            this.mainProgressBar.Location = new Point(300, 395);
            this.mainProgressBar.Size = new Size(308, 18);
            this.mainProgressBar.Visible = false;
            this.progressLabel.Location = new Point(12, 420);
            this.progressLabel.Size = new Size(280, 20);
            this.overallProgressBar.Location = new Point(300, 420);
            this.overallProgressBar.Size = new Size(308, 18);
            this.overallProgressBar.Visible = false;
            this.countLabel.Location = new Point(12, 445);
            this.countLabel.Size = new Size(280, 20);
            this.countLabel.Visible = false;
            this.dateLabel.Location = new Point(12, 470);
            this.dateLabel.Size = new Size(596, 20);
            this.dateLabel.Visible = false;

            this.browseButton.Location = new Point(422, 500);
            this.browseButton.Size = new Size(90, 28);
            this.browseButton.Text = "Start";
            this.browseButton.Click += new System.EventHandler(this.OnStartButtonClick);
            this.stopButton.Location = new Point(518, 500);
            this.stopButton.Size = new Size(90, 28);
            this.stopButton.Text = "Stop";
            this.stopButton.Click += new System.EventHandler(this.ConfirmPause);
            this.footerPictureBox.Location = new Point(12, 500);
            this.footerPictureBox.Size = new Size(48, 28);

            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnBackgroundWorkerDoWork);

            this.ClientSize = new Size(620, 540);
            this.Controls.AddRange(new Control[] {
            this.headerPictureBox, this.subtitleLabel, this.upgradeButton, this.logoPictureBox,
            this.optionsGroup, this.mainPanel, this.descriptionLabel, this.mainProgressBar,
            this.progressLabel, this.overallProgressBar, this.countLabel, this.dateLabel,
            this.browseButton, this.stopButton, this.footerPictureBox});
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Convert";
            this.Load += new System.EventHandler(this.OnFormLoad);
        }

        private string getDemoInfo()
        {
            return "*****Demo Version...Only 25 MBOX files converted from each checked folder";
        }

        /// <summary>The summary's note of the files whose conversion failed; empty when none did.</summary>
        private string getSkippedInfo()
        {
            if (skippedFiles.Count == 0)
                return string.Empty;
            // Three failures give a line break followed by "3 file(s) could not be converted".
            return System.Environment.NewLine + skippedFiles.Count + " file(s) could not be converted";
        }
    }
}
