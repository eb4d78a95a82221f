/*
 * Handles the main form's events for choosing an export format, picking an output location and
 * starting or cancelling a run. The format combo index is stored in exportFormat and decides which
 * controls are shown and what default path goes in outputPathTextBox. It also sets outputTargetKind
 * to "FILE" for a folder target or "EDOCC" for a single-file target, and OnStartButtonClick reads
 * both values to pick the worker method that runs on exportThread. Index 11 instead goes through
 * backgroundWorker, Office365Option and StartExportThread, which hops back to the UI thread before
 * starting its import thread.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace QuadeRio
{
    public partial class frmMainControl : Form
    {
        #region private event

        /// <summary>
        /// Reconfigures the form whenever the format combo changes. Indexes 0 and 12 target one
        /// file chosen through saveFileDialog, and index 11 hides the path controls and shows the
        /// account fields. Index 14 points at an Outlook signature subfolder, and every other index
        /// gets a timestamped output folder name on the desktop.
        /// </summary>
        private void OnModeSelectionChanged(object sender, EventArgs e)
        {
            // Cleared first so a path from the previous format cannot survive a branch that
            // returns early; index 14's two message-box exits leave it empty, and
            // OnStartButtonClick then asks for an output path.
            outputPathTextBox.Text = "";
            exportFormat = folderComboBox.SelectedIndex;

            if (exportFormat == 0)
            {
                exportLabel.Visible = true;
                outputPathTextBox.Visible = true;
                browseButton2.Visible = true;
                exchangeLabel.Visible = false;
                exchangeUserTextBox.Visible = false;
                passwordLabel.Visible = false;
                exchangePasswordTextBox.Visible = false;
                exportTypeComboBox.Enabled = false;
                outputPathTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveFileDialog.InitialDirectory = outputPathTextBox.Text;
                outputTargetKind = "EDOCC";
                // The pattern uses the 12-hour "hh" with no AM/PM part, so runs at 2:05:09 in the
                // morning and 2:05:09 in the afternoon of the same day produce the same name.
                string stTimestamp = DateTime.Now.ToString("MMddyyyyhhmmss");
                string sfileName = "MBOX_" + stTimestamp;
                saveFileDialog.FileName = sfileName;
                saveFileDialog.Filter = "PST files (*.pst)|*.pst|All files (*.*)|*.*";
                // The default becomes Desktop\MBOX_<timestamp>.pst; the save dialog itself only
                // opens when the browse button is clicked.
                outputPathTextBox.Text = outputPathTextBox.Text + "\\" + sfileName + ".pst";
                return;
            }

            // Index 11 writes to an online mailbox, so no local path is needed; the hidden text
            // box only holds a timestamp, which OnStartButtonClick sets again before the run.
            if (exportFormat == 11)
            {
                outputTargetKind = "FILE";
                exportTypeComboBox.Enabled = false;
                exportLabel.Visible = false;
                outputPathTextBox.Visible = false;
                browseButton2.Visible = false;
                exchangeLabel.Visible = true;
                exchangeUserTextBox.Visible = true;
                passwordLabel.Visible = true;
                exchangePasswordTextBox.Visible = true;
                var todaysDate = System.DateTime.Now;
                string gstFromDate = todaysDate.ToString("MMddyyyyhhmmss");

                outputPathTextBox.Text = gstFromDate;
                return;
            }
            // Same layout as index 0 but with a zip target, and the name carries only month and
            // day ("MMdd"), so two runs on the same day default to the same file name.
            if (exportFormat == 12)
            {
                exportLabel.Visible = true;
                outputPathTextBox.Visible = true;
                browseButton2.Visible = true;
                exchangeLabel.Visible = false;
                exchangeUserTextBox.Visible = false;
                passwordLabel.Visible = false;
                exchangePasswordTextBox.Visible = false;
                exportTypeComboBox.Enabled = false;
                outputPathTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveFileDialog.InitialDirectory = outputPathTextBox.Text;
                outputTargetKind = "EDOCC";
                var todaysDate = System.DateTime.Now;
                string sfileName = "MBOX_" + todaysDate.ToString("MMdd");
                saveFileDialog.FileName = sfileName;
                saveFileDialog.Filter = "Zip files (*.zip)|*.zip|All files (*.*)|*.*";
                outputPathTextBox.Text = outputPathTextBox.Text + "\\" + sfileName + ".zip";
                return;
            }

            // All remaining indexes start from a visible folder target with the type combo
            // enabled; the branches below then narrow that.
            exportTypeComboBox.Enabled = true;
            exportLabel.Visible = true;
            outputPathTextBox.Visible = true;
            browseButton2.Visible = true;
            exchangeLabel.Visible = false;
            exchangeUserTextBox.Visible = false;
            passwordLabel.Visible = false;
            exchangePasswordTextBox.Visible = false;
            // Index 14 writes into the Outlook signatures folder under the roaming AppData folder.
            // signatureFolderFound stays false on both message-box exits, and OnStartButtonClick
            // refuses to start index 14 while it is false.
            if (exportFormat == 14)
            {
                signatureFolderFound = false;
                // The target folder is fixed for this format, so there is nothing to browse for.
                browseButton2.Visible = false;
                exportTypeComboBox.Enabled = false;
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                folderPath += "\\Microsoft\\Signatures";
                if (Directory.Exists(folderPath) == false)
                {
                    string Dmssg = "MS Outlook email signature folder not exits";
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(Dmssg, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                    return;
                }
                outputTargetKind = "FILE";

                DirectoryInfo dInfo = new DirectoryInfo(folderPath);

                string sUsernameFolderPath = string.Empty;
                // Takes the first subfolder whose name ends in "_Files", in the order the file
                // system enumerates them; any later match is ignored.
                foreach (var subDir in dInfo.EnumerateDirectories())
                {
                    if (subDir.Name.EndsWith("_Files"))
                    {
                        sUsernameFolderPath = subDir.FullName;
                        break;
                    }

                }

                if (sUsernameFolderPath.Length > 0)
                {
                    signatureFolderFound = true;
                    // exportFileName keeps the trailing separator, and OnStartButtonClick builds
                    // the signature output path from it.
                    sUsernameFolderPath += "\\";
                    exportFileName = sUsernameFolderPath;
                    outputPathTextBox.Text = exportFileName;
                    return;
                }
                else
                {
                    string Dmssg = "user sub folder not found for ms outlook signature";
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(Dmssg, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            else if (exportFormat == 5 || exportFormat == 13)
            {
                // Indexes 5 and 13 export without a selectable sub-type.
                exportTypeComboBox.Enabled = false;
            }
            else
            {
                exportTypeComboBox.Enabled = true;
            }

            // The default is Desktop\output_<timestamp>. It is not created here;
            // OnStartButtonClick creates it if it is missing.
            var todaysDate1 = System.DateTime.Now;
            string stTimestamp1 = todaysDate1.ToString("MMddyyyyhhmmss");

            String sfileName1 = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            sfileName1 += "\\output_" + stTimestamp1;
            outputPathTextBox.Text = sfileName1;
            outputTargetKind = "FILE";
        }

        private void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Start and Cancel share browseButton, and its "&amp;Cancel" text marks a run in progress.
        /// Any exception raised while setting up a run is shown in full in a message box instead of
        /// escaping the handler.
        /// </summary>
        private void OnStartButtonClick(object sender, EventArgs e)
        {
            try
            {
                if (browseButton.Text == "&Cancel")
                {
#pragma warning disable 612, 618
                    // The export thread is paused while the question is open and resumed whatever
                    // the answer, so it does no work while the user decides.
                    if (exportThread != null) exportThread.Suspend();
                    string Dmssg = "Do you wish to cancel the Migration process?";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    DialogResult result = MessageBox.Show(Dmssg, strMessageBoxCaption, buttons, MessageBoxIcon.Question);
                    // Answering No writes false, which also withdraws any earlier cancel request.
                    if (result == DialogResult.Yes)
                        cancelRequested = true;
                    else
                        cancelRequested = false;
                    if (exportThread != null) exportThread.Resume();
#pragma warning restore 612, 618 
                    return;
                }
                else
                {
                    exchangeDomain = strSourceDirectory;
                    skippedFiles.Clear();
                    // The progress maximum is the number of source files. With zero files it is
                    // set to 0 and the run stops at the message below.
                    this.overallProgressBar.Maximum = srcMboxFiles.Count;
                    if (srcMboxFiles.Count == 0)
                    {
                        string Dmssg = "No Mail Box Present at selected folder";
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(Dmssg, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // Index 11 does not create exportThread here. backgroundWorker calls
                    // Office365Option off the UI thread, and that method checks the account before
                    // StartExportThread starts the import. The button and account fields stay
                    // disabled until then.
                    if (exportFormat == 11)
                    {
                        var todaysDate = System.DateTime.Now;
                        string stTimestamp = todaysDate.ToString("MMddyyyyhhmmss");
                        outputPathTextBox.Text = stTimestamp;
                        browseButton.Enabled = false;
                        exchangeUserTextBox.Enabled = false;
                        exchangePasswordTextBox.Enabled = false;
                        backgroundWorker.RunWorkerAsync();
                    }
                    else if (outputPathTextBox.Text.Trim() != string.Empty)
                    {
                        // "FILE" means outputPathTextBox holds a folder, not a file name.
                        if (outputTargetKind == "FILE")
                        {
                            // Index 14 is excluded because its path is the existing signatures
                            // folder.
                            if (!Directory.Exists(outputPathTextBox.Text) && exportFormat != 14)
                            {
                                Directory.CreateDirectory(outputPathTextBox.Text);
                            }
                            // Maps the format index to its worker method; 2 and 3 share one
                            // method, and so do 6 and 7.
                            if (exportFormat == 2 || exportFormat == 3)
                                exportThread = new Thread(() => ExportMboxFilesToEml());
                            else if (exportFormat == 1)
                                exportThread = new Thread(() => ExportMboxFilesToMsg());
                            else if (exportFormat == 4)
                                exportThread = new Thread(() => ExportMboxFilesToPdf());
                            else if (exportFormat == 5)
                                exportThread = new Thread(() => ExportMessagesToFolders());
                            else if (exportFormat == 6 || exportFormat == 7)
                                exportThread = new Thread(() => ExportMessagesToDirectories());
                            else if (exportFormat == 8)
                                exportThread = new Thread(() => ExportMboxFilesToTxt());
                            else if (exportFormat == 9)
                                exportThread = new Thread(() => ExportMboxFilesToDoc());
                            else if (exportFormat == 10)
                                exportThread = new Thread(() => ExportMessagesViaWord());
                            else if (exportFormat == 13)
                            {
                                // Index 13 puts a timestamped readme file directly in the chosen
                                // folder, then points the output at a new "_output" subfolder. For
                                // example, Desktop\output_X gives Desktop\output_X\<ts>_readme.txt
                                // and the output folder Desktop\output_X\_output.
                                string stTimestamp = DateTime.Now.ToString("MMddyyyyhhmmss");
                                mailboxName = outputPathTextBox.Text + "\\" + stTimestamp + "_readme" + ".txt";
                                outputPathTextBox.Text = outputPathTextBox.Text + "\\_output";
                                Directory.CreateDirectory(outputPathTextBox.Text);
                                exportThread = new Thread(() => ExportToDirectories());
                            }
                            else if (exportFormat == 14)
                            {
                                exportTypeComboBox.Enabled = false;
                                // False when OnModeSelectionChanged found no signature subfolder,
                                // so there is no target to write into.
                                if (!signatureFolderFound)
                                {
                                    string Dmssg = "MS Outlook email signature folder not exits";
                                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                                    MessageBox.Show(Dmssg, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                                    return;
                                }
                                String stTimestamp = DateTime.Now.ToString("MMdd");
                                // The middle part of the name comes from Bootstrap.StringLookup
                                // with a fixed index, followed by a month-and-day suffix. That
                                // path with a trailing separator is passed to CreateDirectory and
                                // becomes the worker's target.
                                mboxFilePath = exportFileName + "\\" + Bootstrap.StringLookup.GetString(7911) + stTimestamp;
                                mboxFilePath = exportFileName + "\\" + Bootstrap.StringLookup.GetString(7911) + stTimestamp + "\\";
                                Directory.CreateDirectory(mboxFilePath);
                                outputPathTextBox.Text = mboxFilePath;
                                exportThread = new Thread(() => ExportMessagesToMbox());
                            }

                            // Locks the format and output controls so they cannot change mid-run,
                            // and turns the start button into Cancel.
                            if (exportThread != null)
                            {
                                browseButton.Text = "&Cancel";
                                browseButton2.Enabled = false;
                                exportTypeComboBox.Enabled = false;
                                folderComboBox.Enabled = false;
                            }
                            exportThread.Start();
                        }
                        else if (outputTargetKind == "EDOCC")
                        {
                            // "EDOCC" means the output is one file: index 0 runs ImportToPstFile
                            // and index 12 runs ImportToNotesDatabase.
                            if (exportFormat == 0)
                                exportThread = new Thread(() => ImportToPstFile());
                            else if (exportFormat == 12)
                                exportThread = new Thread(() => ImportToNotesDatabase());
                            if (exportThread != null)
                            {
                                browseButton.Text = "&Cancel";
                                exportTypeComboBox.Enabled = false;
                                folderComboBox.Enabled = false;
                            }
                            exportThread.Start();
                        }

                    }
                    else
                    {
                        // Reached when the path is blank or whitespace, for example after index 14
                        // failed to find a signature subfolder.
                        string Dmssg = "Please select the required output path";
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(Dmssg, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
            }
            catch (Exception exInst)
            {
                MessageBox.Show(exInst.ToString());
            }

        }

        /// <summary>
        /// Opens the dialog that matches the target kind: a save dialog for the single-file formats
        /// 0 and 12, and a folder dialog for the rest. Cancelling either dialog leaves the current
        /// path unchanged.
        /// </summary>
        private void OnBrowseButtonClick(object sender, EventArgs e)
        {
            if (exportFormat == 0 || exportFormat == 12)
            {
                if (exportFormat == 0)
                {
                    // No filter is set here, so the dialog keeps the PST filter that
                    // OnModeSelectionChanged assigned for index 0.
                    var todaysDate = System.DateTime.Now;
                    string stTimestamp = todaysDate.ToString("MMddyyyyhhmmss");
                    string sfileName = "MBOX_" + stTimestamp;
                    saveFileDialog.FileName = sfileName;
                    if (saveFileDialog.ShowDialog() != DialogResult.OK)
                        return;
                    outputPathTextBox.Text = saveFileDialog.FileName;
                    outputTargetKind = "EDOCC";
                }
                else if (exportFormat == 12)
                {
                    var todaysDate = System.DateTime.Now;
                    string stTimestamp = todaysDate.ToString("MMdd");
                    string sfileName = "MBOX_" + stTimestamp;
                    saveFileDialog.FileName = sfileName;
                    saveFileDialog.Filter = "Zip files (*.zip)|*.zip|All files (*.*)|*.*";
                    if (saveFileDialog.ShowDialog() != DialogResult.OK)
                        return;
                    outputPathTextBox.Text = saveFileDialog.FileName;
                    outputTargetKind = "EDOCC";
                }
                return;
            }
            else
            {
                // A new timestamped subfolder is created as soon as a folder is picked, so each
                // browse makes a fresh folder even if no run follows.
                if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                    return;
                var todaysDate = System.DateTime.Now;
                string stTimestamp = todaysDate.ToString("MMddyyyyhhmmss");
                string sfileNew = folderBrowserDialog.SelectedPath;
                sfileNew += "\\output_" + stTimestamp;
                Directory.CreateDirectory(sfileNew);
                outputPathTextBox.Text = sfileNew;
                outputTargetKind = "FILE";
            }
        }

        private void OnTogglePanelClick(object sender, EventArgs e)
        {
            // Toggles mainPanel, hiding it when shown and showing it when hidden.
            if (mainPanel.Visible)
            {
                mainPanel.Visible = false;
                return;
            }
            mainPanel.Visible = true;
        }

        #endregion private event

        #region private function

        /// <summary>
        /// Runs on backgroundWorker's thread. It requires a non-blank user name and password,
        /// builds an EWS client for the Office 365 endpoint, and calls GetMailboxInfo as a
        /// connection test. In the inner block a failure stops the run when there is no client or
        /// no mailbox info, as with a wrong password; any other exception reaches the outer catch,
        /// which shows a generic message and resets the form.
        /// </summary>
        public void Office365Option()
        {

            try
            {
                // The account fields belong to the UI thread, so they are read there.
                string strUser = string.Empty, strPassword = string.Empty;
                Invoke(new MethodInvoker(() => { strUser = exchangeUserTextBox.Text; strPassword = exchangePasswordTextBox.Text; }));
                if (strUser.Trim() != string.Empty && strPassword.Trim() != string.Empty)
                {
                    try
                    {
                        UpdateItemStatus(-1);
                        exchangeMailbox = null;
                        NetworkCredential cred = new NetworkCredential(strUser, strPassword, "");
                        this.Client = Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(@"https://outlook.office365.com/EWS/Exchange.asmx", cred);
                        // Makes the client treat "/" as the separator in folder paths.
                        Client.UseSlashAsFolderSeparator = true;
                        exchangeMailbox = Client.GetMailboxInfo(strUser);//checks the connectiong.
                        if (Client == null)
                        {
                            string Dmssg = "Please specify proper  MsExchange Server connection.";
                            MessageBoxButtons buttons = MessageBoxButtons.OK;
                            MessageBox.Show(Dmssg, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                            ResetForm();
                            return;
                        }
                    }
                    catch
                    {

                        if (Client == null || exchangeMailbox == null)
                        {
                            string Dmssg = "Please specify proper  MsExchange Server connection.";
                            MessageBoxButtons buttons = MessageBoxButtons.OK;
                            MessageBox.Show(Dmssg, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                            ResetForm();
                            return;
                        }
                    }
                    StartExportThread();
                }
                else
                {
                    string Dmssg = "Please Select Proper Office 365 Account Details \r\n" + "Please check the Username and password";
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(Dmssg, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                    ResetForm();
                }
            }
            catch (Exception)
            {
                string Dmssg = "Exception Occured,Please check the Username and password";
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(Dmssg, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                ResetForm();
            }
        }

        /// <summary>
        /// Called from the background thread. If descriptionLabel reports a different thread, the
        /// method calls itself again through Invoke, so the control changes and the thread start
        /// always happen on the UI thread.
        /// </summary>
        private void StartExportThread()
        {
            try
            {
                if (!descriptionLabel.InvokeRequired)
                {
                    // OnStartButtonClick disabled this button for index 11, so it is enabled again
                    // here to serve as Cancel during the import.
                    browseButton.Enabled = true;
                    exportThread = new Thread(() => ImportToExchangeFolder());
                    if (exportThread != null)
                    {
                        browseButton.Text = "&Cancel";
                        browseButton2.Enabled = false;
                        exchangeUserTextBox.Enabled = false;
                        exchangePasswordTextBox.Enabled = false;
                    }
                    exportThread.Start();
                }
                else
                {

                    StartExportDelegate method = new StartExportDelegate(StartExportThread);
                    this.Invoke(method, new object[] { });
                }
            }
            catch
            {
                // Any failure while starting the thread returns the form to its idle state.
                ResetForm();
            }

        }


        private void OnBackgroundWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Exceptions are swallowed here because Office365Option already reports its own
                // failures to the user.
                Office365Option();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Delegate signatures for calling back onto the UI thread through Invoke;
        /// StartExportDelegate is the one StartExportThread uses.
        /// </summary>
        public delegate void CloseDelegate();
        private delegate void StartExportDelegate();
        private delegate void ProgressTotalDelegate(int Total);
        private delegate void ProgressDelegate(int Total);
        private delegate void CompletionDelegate();
        private delegate void DetailDelegate(int Total);

        #endregion private function


    }
}
