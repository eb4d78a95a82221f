/*
 * Runs the conversion form's logic. It checks the chosen input files and output target, picks a
 * worker method from the numeric exportFormat, and runs it on exportThread so the UI thread stays
 * free. The worker reports back through SetMainProgress, UpdateItemStatus and UpdateStatusMessage,
 * and each of these re-invokes itself on the UI thread when called from another thread. The
 * cancelRequested flag is the only link from the Cancel prompts to the worker, and ResetForm
 * clears it along with the controls. ChooseOutputPath has to run before a start, because it sets
 * both the output path and the outputTargetKind value that ToggleExport uses to choose the export
 * route.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Aspose.Email;

using Bootstrap;

namespace QuadeRio
{
  public partial class frmMainControl : System.Windows.Forms.Form
  {
    /// <summary>
    /// Message Progress Bar
    /// </summary>
    /// <param name="value"></param>
    private void SetMainProgress(int value)
    {
      // Off the UI thread, the update is routed through Invoke with the same value; on the UI
      // thread, the controls are changed directly.
      if (!this.descriptionLabel.InvokeRequired)
      {
        this.mainProgressBar.Visible = true;

        // Both branches produce the same text: 0 gives "Messages : 0" and 42 gives "Messages :
        // 42".
        if (value != 0)
          this.descriptionLabel.Text = "Messages : " + value.ToString();
        else
          this.descriptionLabel.Text = "Messages : " + "0";

        // Only positive values move the bar, and they must not exceed mainProgressBar.Maximum,
        // because ProgressBar.Value throws ArgumentOutOfRangeException outside its range.
        if (value > 0)
          this.mainProgressBar.Value = value;
      }
      else
      {
        ProgressDelegate del = new ProgressDelegate(SetMainProgress);
        Invoke(del, new object[] { value });
      }
    }

    //Get file Progress Bar value
    private void UpdateItemStatus(int value)
    {
      // There are two separate try blocks, one for the file count and bar and one for the
      // dateLabel message, and an exception in either is dropped without being reported to the
      // calling thread.
      try
      {
        if (!this.progressLabel.InvokeRequired)
        {
          this.progressLabel.Text = "File : " + value.ToString();
          this.overallProgressBar.Visible = true;
          this.dateLabel.Visible = true;

          // Zero and negative values are status codes here, so they leave the bar where it is.
          if (value > 0)
            this.overallProgressBar.Value = value;
        }
        else
        {
          // Invoke blocks the calling thread until the UI thread has run this method with the same
          // value.
          ProgressTotalDelegate Del = new ProgressTotalDelegate(UpdateItemStatus);
          Invoke(Del, new object[] { value });
        }
      }
      catch { }

      //Show or hide label

      try
      {
        if (!this.dateLabel.InvokeRequired)
        {
          // Values -1, 0 and 1 show fixed messages, -2 leaves dateLabel unchanged, and any other
          // value is shown as a folder path: with currentDirectoryPath C:\Out, a value of 7 gives
          // C:\Out\File\7\.
          if (value == -1)
          {
            this.dateLabel.Visible = true;
            this.dateLabel.Text = "Not Attach Any File.";
          }
          else if (value == 0)
          {
            this.dateLabel.Visible = true;
            this.dateLabel.Text = "File Not Found.";
          }
          else if (value == 1)
          {
            this.dateLabel.Visible = true;
            this.dateLabel.Text = "Skip File.";
          }
          else if (value != -2)
          {
            this.dateLabel.Visible = true;
            string str = string.Empty;
            str = str + this.currentDirectoryPath + "\\" + "File\\" + value.ToString() + "\\";
            this.dateLabel.Text = str;
          }
        }
        else
        {
          ProgressTotalDelegate GetDel = new ProgressTotalDelegate(UpdateItemStatus);
          this.Invoke(GetDel, new object[] { value });
        }
      }
      catch { }

    }


    //Show the status of the current item in the progress label and the detail label
    private void UpdateStatusMessage(int value)
    {
      // The texts come from StringLookup by numeric id, so the wording is kept there rather than
      // in this form.
      try
      {
        if (!this.progressLabel.InvokeRequired)
        {
          // Values -1 and -2 hide the item bar and show a looked-up message; any other value is
          // shown after a prefix in progressLabel.
          if (value == -1)
          {
            this.dateLabel.Visible = true;
            this.dateLabel.Text = StringLookup.GetString(4612);
            this.overallProgressBar.Visible = false;
          }
          else if (value == -2)
          {
            this.dateLabel.Visible = true;
            this.dateLabel.Text = StringLookup.GetString(4691);
            this.overallProgressBar.Visible = false;
          }
          else
          {
            this.progressLabel.Text = StringLookup.GetString(4766) + value.ToString();
            this.overallProgressBar.Visible = true;
            this.dateLabel.Visible = true;
            // The bar value has to stay within overallProgressBar.Maximum, which ToggleExport sets
            // to the number of selected files.
            if (value > 0)
              this.overallProgressBar.Value = value;
          }
        }
        else
        {
          DetailDelegate Del = new DetailDelegate(UpdateStatusMessage);
          Invoke(Del, new object[] { value });
        }
      }
      catch { }

      // Value 0 gets a fixed text, 1 joins two looked-up strings, and values above 1 put the
      // number between two looked-up strings.
      try
      {
        if (!this.dateLabel.InvokeRequired)
        {
          if (value == -1)
          {
            this.dateLabel.Visible = true;
            this.dateLabel.Text = StringLookup.GetString(4612);
            this.overallProgressBar.Visible = false;
          }
          else if (value == -2)
          {
            this.dateLabel.Visible = true;
            this.dateLabel.Text = StringLookup.GetString(4691);
            this.overallProgressBar.Visible = false;
          }
          else if (value == 0)
          {
            this.dateLabel.Visible = true;
            this.dateLabel.Text = "File Not Found.";
          }
          else if (value == 1)
          {
            this.dateLabel.Visible = true;
            string str = string.Empty;
            str = str + StringLookup.GetString(4821) + StringLookup.GetString(4868);
            this.dateLabel.Text = str;
          }
          else if (value > 1)
          {
            this.dateLabel.Visible = true;
            string str = string.Empty;
            str = str + StringLookup.GetString(4883) + value.ToString() + StringLookup.GetString(4932);
            this.dateLabel.Text = str;
          }
        }
        else
        {
          DetailDelegate GetDel = new DetailDelegate(UpdateStatusMessage);
          this.Invoke(GetDel, new object[] { value });
        }
      }
      catch { }
    }


    //Apply the mail library license
    private void ApplyLicense()
    {
      // SetLicense reads from a stream, so the looked-up text is converted to UTF-8 bytes and
      // wrapped in a MemoryStream.
      string licenseText = StringLookup.GetString(4945);
      byte[] licenseBytes = Encoding.UTF8.GetBytes(licenseText);
      MemoryStream licenseStream = new MemoryStream(licenseBytes);
      new Aspose.Email.License().SetLicense(licenseStream);
    }



    //Hide all ProgressBar
    private void ResetForm()
    {
      // Returns the form to its idle state: it empties the file list, paths and labels, hides the
      // progress controls, sets the button caption back to Start, and clears cancelRequested so
      // the next run does not begin already cancelled.
      try
      {
        if (!this.inputPathBox.InvokeRequired)
        {
          this.browseButton.Enabled = true;

          mboxFileList.Clear();

          this.inputLabel.Focus();
          this.inputPathBox.Text = string.Empty;
          this.outputPathTextBox.Text = string.Empty;
          this.mainProgressBar.Value = 0;
          this.mainProgressBar.Visible = false;
          this.countLabel.Visible = false;
          this.overallProgressBar.Visible = false;
          this.dateLabel.Visible = false;
          this.descriptionLabel.Text = string.Empty;
          this.inputLabel.Text = string.Empty;
          this.progressLabel.Text = string.Empty;
          this.browseButton.Text = "Start";
          this.cancelRequested = false;
          this.folderComboBox.Enabled = true;
          // Formats 0, 5 and 12 keep the export type box disabled; every other format enables it.
          if (exportFormat == 0 || exportFormat == 5 || exportFormat == 12)
            this.exportTypeComboBox.Enabled = false;
          else
            this.exportTypeComboBox.Enabled = true;
          // Format 11 swaps the output path controls for the Exchange user and password fields,
          // sets Client to null and sets outputTargetKind to the folder-route value.
          if (exportFormat == 11)
          {
            Client = null;
            outputTargetKind = StringLookup.GetString(7029);
            this.exportTypeComboBox.Enabled = false;
            this.exportLabel.Visible = false;
            this.outputPathTextBox.Visible = false;
            this.browseButton2.Visible = false;

            this.exchangeLabel.Visible = true;
            this.exchangeUserTextBox.Visible = true;
            this.passwordLabel.Visible = true;
            this.exchangePasswordTextBox.Visible = true;
            this.exchangeUserTextBox.Enabled = true;
            this.exchangePasswordTextBox.Enabled = true;
          }
          // This runs for every format, so the output path controls end up enabled even when
          // format 11 has hidden them.
          this.outputPathTextBox.Enabled = true;
          this.browseButton2.Enabled = true;
        }
        else
        {
          // The empty argument array matches the parameterless ResetForm.
          CompletionDelegate Del = new CompletionDelegate(ResetForm);
          this.Invoke(Del, new object[] { });
        }
      }
      catch { }
    }



    //Get File Name
    private string GetFileName(string emlFileName)
    {
      // Only the last backslash counts: C:\Mail\a.eml gives a.eml, and a name with no backslash is
      // returned unchanged.
      int index = emlFileName.LastIndexOf("\\");
      if (index != -1)
      {
        return emlFileName.Substring(index + 1, emlFileName.Length - index - 1);
      }
      return emlFileName;
    }
        // The part of a source file's path below the source root, without the backslash between
        // them; a root such as C:\ already ends in that backslash.
        private string GetPathBelowRoot(string strFilePath, int nRootLength)
        {
            return strFilePath.Substring(strSourceDirectory.EndsWith("\\") ? nRootLength : nRootLength + 1);
        }
        private string GetDirectoryName(string emlFileName)
        {
            // C:\Mail\a.eml gives C:\Mail; with no backslash, the whole input comes back rather
            // than an empty string.
            int index = emlFileName.LastIndexOf("\\");
            if (index != -1)
            {
                return emlFileName.Substring(0, index);
            }
            return emlFileName;
        }


    /// <summary>
    /// To Capitalize the text ,Make the first letter of every word capital.
    /// </summary>
    /// <param name="txt"></param>
    /// <returns></returns>
    private string ToTitleCaseText(string txt)
    {
      // Lower-casing first matters because ToTitleCase leaves all-capital words as they are;
      // "HELLO world" becomes "Hello World".
      return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase((txt.ToLower()));
    }


    // Asks the user to confirm before the form closes.
    private void ConfirmClose(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      // As a FormClosing handler, a Yes answer lets the close go ahead, and any other answer sets
      // Cancel so the form stays open.
      string msg = "Are you sure you want to exit?";
      DialogResult result;
      MessageBoxButtons buttons = MessageBoxButtons.YesNo;
      result = MessageBox.Show(msg, strMessageBoxCaption, buttons, System.Windows.Forms.MessageBoxIcon.Question);
      if (result == System.Windows.Forms.DialogResult.Yes)
        e.Cancel = false;
      else
        e.Cancel = true;
      return;
    }


    private void HandleMainClosing(System.Object sender, System.ComponentModel.CancelEventArgs e)
    {

    }


    #region Control Event Handlers


    private void ChooseOutputPath(object sender, System.EventArgs e)
    {
      // Formats other than 0 and 11 write into a new folder, format 0 writes to a single file
      // chosen in a save dialog, and format 11 opens no dialog here.
      if (exportFormat != 0 && exportFormat != 11)
      {
        this.outputPathTextBox.Text = string.Empty;
        /// Show folder browser dialog box
        this.folderBrowserDialog.SelectedPath = string.Empty;
        if (this.folderBrowserDialog.ShowDialog() != DialogResult.OK)
          return;

        /// Append timestamp to the selected path
        DateTime dtTmp1 = DateTime.Now;
        // The minute-level timestamp means two picks in the same minute give the same folder name,
        // and CreateDirectory then returns the existing folder instead of failing.
        string ts = dtTmp1.ToString("yyyy_MM_dd_HH_mm");
        string path = this.folderBrowserDialog.SelectedPath;
        path = path + "\\SyveTra_3l_" + ts;
        System.IO.Directory.CreateDirectory(path);

        this.outputPathTextBox.Text = path;
        // This lookup value sends ToggleExport down the folder-based route.
        outputTargetKind = StringLookup.GetString(7029);
      }
      else if (exportFormat == 0)
      {
        /// Show a save file dialog
        this.outputPathTextBox.Text = string.Empty;
        DateTime dtTmp1 = DateTime.Now;
        string ts = dtTmp1.ToString("yyyy_MM_dd_HH_mm");
        string defaultPSTFileName = "Backup_" + ts;
        this.saveFileDialog.FileName = defaultPSTFileName;
        if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
        {
          this.outputPathTextBox.Text = this.saveFileDialog.FileName;
          // This other lookup value routes ToggleExport to ImportToPstFile; if the dialog is
          // cancelled, the text box stays empty and a start is refused.
          outputTargetKind = StringLookup.GetString(436);
        }
      }

    }


    private void ToggleExport(object sender, EventArgs e)
    {
      try
      {
        // The button caption doubles as the running-state flag: "Cancel" means a worker has been
        // started.
        if (this.browseButton.Text == "Cancel")
        {
          /// Logic to cancel the current operation
          /// Pause the thread
          if (exportThread != null)
            exportThread.Suspend();
          // The worker is suspended while the question is open and resumed whatever the answer, so
          // cancelRequested alone carries the user's choice to it.
          string msg = "Are you sure you want to cancel the export?";
          DialogResult result;
          MessageBoxButtons buttons = MessageBoxButtons.YesNo;
          result = MessageBox.Show(msg, strMessageBoxCaption, buttons, System.Windows.Forms.MessageBoxIcon.Question);
          if (result == System.Windows.Forms.DialogResult.Yes)
            cancelRequested = true;
          else
            cancelRequested = false;
          if (exportThread != null)
            /// Resume it.
            exportThread.Resume();
        }
        else
        {
          // Start the conversion

          #region Start The Conversion

          ///Configure progress bar values
          this.overallProgressBar.Maximum = srcMboxFiles.Count;
          skippedFiles.Clear();
          // Two checks must pass before any thread is made: at least one source file and a
          // non-blank output path.
          if (srcMboxFiles.Count == 0)
          {
            string msg = "Please select at least one MBOX file.";
            DialogResult result;
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            result = MessageBox.Show(msg, strMessageBoxCaption, buttons, System.Windows.Forms.MessageBoxIcon.Warning);
            return;
          }
          if (this.outputPathTextBox.Text.Trim() == string.Empty)
          {
            string msg = "Please select an output path to save the conversion process.";
            DialogResult result;
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            result = MessageBox.Show(msg, strMessageBoxCaption, buttons, System.Windows.Forms.MessageBoxIcon.Warning);
            return;
          }
          // Each exportFormat value maps to one worker method; 2 and 3 share one, as do 6 and 7.
          // A format with no worker starts nothing, and a finished thread from an earlier run is
          // not started again.
          if (outputTargetKind == StringLookup.GetString(7029))
          {
            exportThread = null;
            if (exportFormat == 2 || exportFormat == 3)
              exportThread = new Thread(new ThreadStart(ExportMboxFilesToEml));
            else if (exportFormat == 1)
              exportThread = new Thread(new ThreadStart(ExportMboxFilesToMsg));
            else if (exportFormat == 4)
              exportThread = new Thread(new ThreadStart(ExportMboxFilesToPdf));
            else if (exportFormat == 5)
              exportThread = new Thread(new ThreadStart(ExportMessagesToFolders));
            else if (exportFormat == 6 || exportFormat == 7)
              exportThread = new Thread(new ThreadStart(ExportMessagesToDirectories));
            else if (exportFormat == 8)
              exportThread = new Thread(new ThreadStart(ExportMboxFilesToTxt));
            else if (exportFormat == 9)
              exportThread = new Thread(new ThreadStart(ExportMboxFilesToDoc));
            else if (exportFormat == 10)
              exportThread = new Thread(new ThreadStart(ExportMessagesViaWord));
            if (exportThread != null)
            {
              // While a run is going, the output path, browse button and both combo boxes are
              // locked, so the chosen target and format cannot be changed mid-run.
              this.browseButton.Text = "Cancel";
              outputPathTextBox.Enabled = false;
              browseButton2.Enabled = false;
              exportTypeComboBox.Enabled = false;
              folderComboBox.Enabled = false;
              exportThread.Start();
            }
          }
          else if (outputTargetKind == StringLookup.GetString(436))
          {
            exportThread = new Thread(new ThreadStart(ImportToPstFile));

            if (exportThread != null)
            {
              this.browseButton.Text = "Cancel";
              outputPathTextBox.Enabled = false;
              browseButton2.Enabled = false;
              exportTypeComboBox.Enabled = false;
              folderComboBox.Enabled = false;
            }
            exportThread.Start();
          }
          #endregion
        }
      }
      catch (Exception ex)
      {
        // Any failure while starting is shown in full in a message box instead of escaping the
        // click handler.
        MessageBox.Show(ex.ToString());
      }
    }


    private void ConfirmPause(object sender, EventArgs e)
    {
      // Does the same suspend, ask and resume sequence as the Cancel branch of ToggleExport, and
      // does nothing when the caption is not "&Cancel", the caption OnStartButtonClick sets.
      if (this.browseButton.Text == "&Cancel")
      {
        if (exportThread != null)
          exportThread.Suspend();
        string msg = "Are you sure you want to cancel the export?";
        DialogResult result;
        MessageBoxButtons buttons = MessageBoxButtons.YesNo;
        result = MessageBox.Show(msg, strMessageBoxCaption, buttons, System.Windows.Forms.MessageBoxIcon.Question);
        if (result == System.Windows.Forms.DialogResult.Yes)
          cancelRequested = true;
        else
          cancelRequested = false;
        if (exportThread != null)
          exportThread.Resume();
      }
    }

    private void FormatIndexChanged(object sender, EventArgs e)
    {
      // exportMode keeps the selected subtype index; it is separate from exportFormat, which is
      // what ToggleExport uses to pick the worker.
      exportMode = exportTypeComboBox.SelectedIndex;
    }

    public byte[] GetBytes(byte[] szData, int iValue)
    {
      // Each byte is XORed with iValue into a new array of the same length, so applying the same
      // value twice gives back the input (0x41 with 0x20 gives 0x61, then 0x41 again).
      // Convert.ToByte throws OverflowException if iValue is negative or pushes the result above
      // 255.
      byte[] bTemp = new byte[szData.Length];

      for (int i = 0; i < szData.Length; i++)
        bTemp[i] = Convert.ToByte(szData[i] ^ iValue);

      return bTemp;
    }


    #endregion
  }
}
