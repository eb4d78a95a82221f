/*
 * Runs the four export paths of the main form: the files listed in srcMboxFiles go either into a
 * folder tree under the output path that is then packed into a tar.gz archive, into a new Notes
 * database built from a template, into a new folder of an Exchange mailbox, or into a new Unicode
 * PST file. Each method walks srcMboxFiles in order and works out where the file sits relative to
 * a source root. It counts how many consecutive files share a folder, then hands each file to
 * ReadFolderStructure with that count, a per-target number and the target location. The methods
 * share form state: strSourceDirectory and pos are rewritten as files are processed,
 * currentDirectoryPath holds a shortened folder path for display, and cancelRequested is polled
 * once per file. After the loop each method builds a Completed or Aborted summary, calls
 * ResetForm, shows the summary and, in demo mode, a second message; the file-based targets then
 * open the output location.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using TopMostMessageBox = QuadeRio.Wizard.TopMostMessageBox;

namespace QuadeRio 
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        #region Private Methods

        /// <summary>
        /// Export the mail files into a directory tree packed as a tar.gz archive
        /// </summary>
        private void ExportToDirectories()
        {
            // Any exception that escapes the per-file and cleanup blocks lands in the outer catch,
            // which only shows its message; no summary is shown and no folder is opened in that
            // case.
            try
            {
                // The date pass after the loop pairs these two lists by index, so they are emptied
                // together here and again after that pass.
                originalFilePaths.Clear();
                messageDates.Clear();
                // pos marks where the part of each file path below the source root starts; it is
                // recomputed per file below when exchangeDomain is empty.
                int pos = strSourceDirectory.Length;
                // objPrevPath and iRecCnt track the folder of the previous file and how many files
                // in a row came from it.
                string objPrevPath = string.Empty;
                int iRecCnt = 0;


                //Create Directory structure and Notes based documents in it
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // An exception anywhere in one file's handling is caught by the matching catch,
                    // which adds the file to skippedFiles for the summary, and the loop moves on.
                    try
                    {
                        //abort operation when user requests a STOP, breaks out of big loop
                        if (cancelRequested) //cancelled
                        {
                            // The stop flag is read only here, once per file, so a file already in
                            // progress finishes. After the break the date pass, the archive step
                            // and the summary still run, with the summary saying Aborted.
                            break;
                        }

                        try
                        {
                            // The source root is reset from the current file only when
                            // exchangeDomain is empty. It becomes the text before the first ':\'
                            // found from index 3 on, or else the first three characters. For
                            // example, C:\Mail\a.msg has no ':\' at or after index 3, so the root
                            // becomes C:\ and pos becomes 3. A path shorter than three characters
                            // throws, and the empty catch keeps the previous root.
                            if (exchangeDomain.Length == 0)
                            {
                                int iPos = srcMboxFiles[i].ToString().IndexOf(@":\", 3);
                                if (iPos != -1)
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, iPos);

                                    pos = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);

                                    pos = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        string strFileNm = string.Empty;
                        // Splits the path at its last backslash into the file name, minus its
                        // extension, and the folder part used for the display path.
                        int iIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (iIndex != -1)
                        {
                            strFileNm = srcMboxFiles[i].ToString().Substring(iIndex + 1);
                            currentDirectoryPath = srcMboxFiles[i].ToString().Substring(0, iIndex);
                            // currentDirectoryPath keeps at most the last 40 characters of the
                            // file's folder, behind six dots; a 55-character folder path becomes
                            // the six dots plus its final 40 characters, 46 in all.
                            if (currentDirectoryPath.Length > 40)
                            {
                                currentDirectoryPath = currentDirectoryPath.Remove(0, currentDirectoryPath.Length - 40);
                                currentDirectoryPath = "......" + currentDirectoryPath;
                            }
                            iIndex = strFileNm.LastIndexOf('.');
                            if (iIndex != -1)
                                strFileNm = strFileNm.Substring(0, iIndex);
                        }

                        //Setting the target directory
                        string strTarDirPath = string.Empty;
                        string strFolder = string.Empty;

                        // The top target folder is the output path plus the last segment of the
                        // source root. With a root of C:\ that segment is empty, so the target is
                        // the output path with a trailing backslash.
                        iIndex = strSourceDirectory.LastIndexOf('\\');
                        if (iIndex != -1)
                        {
                            strFolder = strSourceDirectory.Substring(iIndex + 1);
                            strTarDirPath = strFolder;

                            // A failure to create the top folder is ignored here, and the method
                            // carries on with that path.
                            try
                            {
                                strTarDirPath = outputPathTextBox.Text + @"\" + strTarDirPath;

                                if (!Directory.Exists(strTarDirPath))
                                {
                                    Directory.CreateDirectory(strTarDirPath);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            // Without a backslash in the root, files go straight under the output
                            // path.
                            strTarDirPath = outputPathTextBox.Text;
                        }

                        // strPath is the file path with the root and the backslash after it
                        // removed; a root such as C:\ already ends in that backslash. The loop
                        // below consumes it one folder segment at a time.
                        string strPath = GetPathBelowRoot(srcMboxFiles[i].ToString(), pos);

                        iIndex = strSourceDirectory.LastIndexOf('\\');
                        if (iIndex != -1)
                        {
                            // iIndex only seeds the loop here. Each pass takes the text before the
                            // next backslash as a folder name, appends it to strTarDirPath,
                            // creates that folder if missing and drops it from strPath. The file
                            // name has no backslash after it, so the loop stops there:
                            // Inbox\2020\a.msg creates Inbox and then Inbox\2020 under the target
                            // and leaves a.msg.
                            while (iIndex != -1)
                            {
                                iIndex = strPath.IndexOf('\\');

                                if (iIndex == -1)
                                    break;

                                string strTempPath = strPath.Substring(0, iIndex);

                                // Both branches extend strTarDirPath the same way; only the
                                // creation of a missing folder differs.
                                if (!Directory.Exists(strTarDirPath + @"\" + strTempPath))
                                {
                                    strTarDirPath = strTarDirPath + @"\" + strTempPath;

                                    Directory.CreateDirectory(strTarDirPath);
                                }
                                else
                                {
                                    strTarDirPath = strTarDirPath + @"\" + strTempPath;
                                }

                                strPath = strPath.Remove(0, iIndex + 1);
                            }
                        }

                        //Logic to save the Notes based document
                        string strPresPath = string.Empty;
                        // iRecCnt counts consecutive files from the same folder. It starts at 1,
                        // grows while the folder repeats and falls back to 1 on a change, so files
                        // in folders a, a, b get 1, 2, 1. A path with no backslash uses its
                        // zero-based list index instead.
                        int iSetIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (iSetIndex != -1)
                        {
                            strPresPath = srcMboxFiles[i].ToString().Substring(0, iSetIndex);
                            if (strPresPath == objPrevPath || objPrevPath.Length == 0)
                                iRecCnt++;
                            else
                                iRecCnt = 1;

                            objPrevPath = strPresPath;
                        }
                        else
                            iRecCnt = i;

                        // Each file is handed over with its position count, the LOTUS_NOTES saving type, no PST
                        // folder and the target folder built above; the other export methods pass
                        // LOTUS_NOTES_ONLY, EXCHANGE_SERVER and PST.
                        ReadFolderStructure(iRecCnt, (int)SaveType.LOTUS_NOTES, null, strTarDirPath, srcMboxFiles[i].ToString(), "");
                    }
                    catch { skippedFiles.Add(srcMboxFiles[i]); }
                }

                //Compensating for the original file's last modified date
                try
                {
                    // A status update with -1 comes before the date pass, followed by a ten-second
                    // pause before any write times are set.
                    UpdateStatusMessage(-1);
                    Thread.Sleep(10000);
                    // Each collected path gets its paired date as its last write time. The try
                    // covers the whole loop, so the first failure skips the remaining entries and
                    // also leaves both lists uncleared.
                    for (int i = 0; i < originalFilePaths.Count; i++)
                        System.IO.File.SetLastWriteTime(originalFilePaths[i], messageDates[i]);

                    originalFilePaths.Clear();
                    messageDates.Clear();
                }
                catch
                {

                }


                //Create and write the Tar and GZip Tar files
                string strDirPath;
                bool blArchived = false;
                try
                {
                    strDirPath = outputPathTextBox.Text;

                    UpdateStatusMessage(-1);

                    // Archive step: once the component unlocks, the whole output folder is added
                    // recursively in ustar format and written to mailboxName as gzip-compressed
                    // tar. Each step runs only if the one before returned true, and any false
                    // result or exception leaves the output folder in place.
                    Chilkat.Tar tar = new Chilkat.Tar();

                    bool success = tar.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE");
                    if (success == true)
                    {
                        tar.WriteFormat = "ustar";

                        //Add the top level directory and its contents recursively
                        success = tar.AddDirRoot(strDirPath);
                        if (success == true)
                        {
                            //Write the archive to a disk file.
                            success = tar.WriteTarGz(mailboxName);
                            if (success == true)
                            {
                                // Status -2 is posted and the output folder deleted with all its
                                // contents only after the archive is written; a mailboxName inside
                                // that folder would be deleted along with it.
                                UpdateStatusMessage(-2);
                                blArchived = true;
                                //Delete the directory and its contents
                                Directory.Delete(strDirPath, true);
                            }
                        }
                    }


                }
                catch
                {

                }

                string strStatMsg;

                // On a cancelled run the summary says Aborted, although the files already handled
                // were written and archived.
                if (cancelRequested)
                    strStatMsg = "Aborted"; //cancelled
                else
                    strStatMsg = "Completed";

                // The summary ends with a carriage return, followed by the archive path behind a
                // bar.
                strStatMsg = strStatMsg + " file export! The output file has been saved into the directory\r";

                strStatMsg = strStatMsg + @"| " + mailboxName + getSkippedInfo();
                // A failed archive step is said, and the converted files stay in the output folder.
                if (!blArchived)
                    strStatMsg = strStatMsg + Environment.NewLine + "The archive could not be written; the files stay in " + outputPathTextBox.Text;


                string strDelUnZipDirPath = string.Empty;

                // strDelUnZipDirPath is mailboxName cut just after its last backslash, the folder
                // that holds the archive. It stays empty when mailboxName has none, and the Exists
                // check then skips Explorer.
                int iIndex1 = mailboxName.LastIndexOf('\\');
                if (iIndex1 != -1)
                {
                    strDelUnZipDirPath = mailboxName.Substring(0);
                    strDelUnZipDirPath = strDelUnZipDirPath.Remove(iIndex1 + 1);
                }

                //Termination
                ResetForm();

                // The summary is shown after ResetForm; in demo mode a second box follows with
                // getDemoInfo's text.
                DialogResult dr = TopMostMessageBox.Show(strStatMsg, strMessageBoxCaption);

                if (blDemo)
                {
                    strStatMsg = getDemoInfo();
                    dr = TopMostMessageBox.Show(strStatMsg, strMessageBoxCaption);
                }

                // Up to two windows may open: Explorer on the computed folder when it exists, then
                // the directory name of the output path.
                if (Directory.Exists(strDelUnZipDirPath))
                {
                    Process.Start("explorer.exe", strDelUnZipDirPath);
                }

                //Added for Opening the Target Directory
                try
                {
                    // Any failure to open the output folder is ignored, so the run still ends
                    // without an error box.
                    Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));
                }
                catch
                {

                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Import the mail files into a new Notes database
        /// </summary>
        private void ImportToNotesDatabase()
        {
            try
            {
                string strMessage = string.Empty;
                string strClientVersion = string.Empty;
                string strTargetMailFile = string.Empty;

                try
                {
                    // Status -1 is posted before the Notes session starts.
                    UpdateItemStatus(-1);

                    notesSession = new Domino.NotesSessionClass();
                    notesSession.Initialize("");
                    strClientVersion = notesSession.NotesVersion;
                    // The client version is cut to a short code for the template folder. With a
                    // NotesVersion of Release 8.5.3, removing Release leaves 8.5.3, the first
                    // three characters are 8.5, and dropping dots and slashes gives 85. A string
                    // under three characters after the removal makes Substring throw, which lands
                    // in the catch below.
                    strClientVersion = strClientVersion.Replace("Release ", "");
                    strClientVersion = strClientVersion.Substring(0, 3);

                    if (strClientVersion.Length > 0)
                    {
                        strClientVersion = strClientVersion.Replace("/", "");
                        strClientVersion = strClientVersion.Replace(".", "");
                    }
                }
                catch
                {
                    // Any failure to start Notes or read its version ends the run here with a
                    // message and a reset, before any file is touched.
                    strMessage = "There was an error loading Notes classes!\r";

                    TopMostMessageBox.Show(strMessage, strMessageBoxCaption, MessageBoxButtons.OK);
                    ResetForm();
                    return;
                }

                // obNotesDat holds the template database. archiveDatabase holds the new one, which
                // stays set through the file loop and is cleared at termination.
                Domino.NotesDatabase obNotesDat = null;
                try
                {
                    lookupDatabase = null;
                    archiveDatabase = null;
                    string strTargetNSF = outputPathTextBox.Text;
                    // The template is opened, with an empty server name, from a relative path
                    // built from the version code, such as v85\IsNsfTemplate.ntf. The new database
                    // at the output path is created from it with inheritance on, and the
                    // empty-named ACL entry gets reader access.
                    string strNsfTemplatePath = @"v" + strClientVersion + @"\IsNsfTemplate.ntf";
                    obNotesDat = notesSession.GetDatabase("", strNsfTemplatePath, true);
                    archiveDatabase = obNotesDat.CreateFromTemplate("", strTargetNSF, true, 0);
                    archiveDatabase.GrantAccess("", Domino.ACLLEVEL.ACLLEVEL_READER);
                }
                catch
                {
                    // If the template cannot be opened or the database cannot be created, the run
                    // stops here with a message and a reset.
                    strMessage = "There was an error creating the new NSF file!\r";

                    TopMostMessageBox.Show(strMessage, strMessageBoxCaption, MessageBoxButtons.OK);
                    ResetForm();
                    return;
                }

                // blNsfURL is set once the database exists and is not cleared in this method.
                blNsfURL = true;

                //Create Directory structure and Notes based documents in it
                int pos = strSourceDirectory.Length;
                // strLastFolder and iCounter keep the same consecutive-folder count as in the
                // directory export.
                string strLastFolder = string.Empty;
                int iCounter = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        //abort operation when user requests a STOP, breaks out of big loop
                        if (cancelRequested) //cancelled
                        {
                            // The flag is checked once per file, and the cleanup and summary below
                            // still run after the break.
                            break;
                        }

                        string strFileNm = string.Empty;
                        int iIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (iIndex != -1)
                        {
                            strFileNm = srcMboxFiles[i].ToString().Substring(iIndex + 1);
                            currentDirectoryPath = srcMboxFiles[i].ToString().Substring(0, iIndex);
                            // Same 40-character display trimming as in the directory export.
                            if (currentDirectoryPath.Length > 40)
                            {
                                currentDirectoryPath = currentDirectoryPath.Remove(0, currentDirectoryPath.Length - 40);
                                currentDirectoryPath = "......" + currentDirectoryPath;
                            }
                            iIndex = strFileNm.LastIndexOf('.');
                            if (iIndex != -1)
                                strFileNm = strFileNm.Substring(0, iIndex);
                        }

                        try
                        {
                            // Unlike the other targets, the root is not recomputed per file here:
                            // pos is the last backslash of strSourceDirectory, so strPath keeps
                            // the root's last segment. With root C:\Mail\Export and file
                            // C:\Mail\Export\Inbox\a.msg, pos is 7, strPath becomes
                            // Export\Inbox\a.msg and then Export\Inbox. A file with no folder
                            // below that point gets an empty string.
                            pos = strSourceDirectory.LastIndexOf('\\');
                            string strPath = srcMboxFiles[i].ToString().Substring(pos + 1);

                            iIndex = strPath.LastIndexOf('\\');
                            if (iIndex != -1)
                                strPath = strPath.Substring(0, iIndex);
                            else
                                strPath = "";

                            //Logic to create Directory structure and 
                            //Logic to save the Notes based document
                            string strPresPath = string.Empty;
                            int iSetIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (iSetIndex != -1)
                            {
                                strPresPath = srcMboxFiles[i].ToString().Substring(0, iSetIndex);
                                if (strPresPath == strLastFolder || strLastFolder.Length == 0)
                                    iCounter++;
                                else
                                    iCounter = 1;

                                strLastFolder = strPresPath;
                            }
                            else
                                iCounter = i;

                            // The file goes over with the LOTUS_NOTES_ONLY saving type, an empty target
                            // directory and the relative folder path as the last argument.
                            ReadFolderStructure(iCounter, (int)SaveType.LOTUS_NOTES_ONLY, null, "", srcMboxFiles[i].ToString(), strPath);
                        }
                        catch { skippedFiles.Add(srcMboxFiles[i]); }
                    }
                    catch { skippedFiles.Add(srcMboxFiles[i]); continue; }
                }

                //Termination
                try
                {
                    // Dropping the references ends this run's use of the session and databases;
                    // lookupDatabase and archiveDatabase are cleared as at the start.
                    lookupDatabase = null;
                    archiveDatabase = null;
                    obNotesDat = null;
                    notesSession = null;
                }
                catch
                {

                }

                string strStatMsg;

                if (cancelRequested)
                    strStatMsg = "Aborted"; //cancelled
                else
                    strStatMsg = "Completed";

                strStatMsg = strStatMsg + " file export! The output file has been saved into the directory\r";

                // The summary names the trimmed output path, which is the new database file.
                strTargetMailFile = outputPathTextBox.Text.Trim();
                strStatMsg = strStatMsg + @"| " + strTargetMailFile + getSkippedInfo();


                string strUnZipDir = string.Empty;

                // strUnZipDir is the output path up to and including its last backslash:
                // D:\Out\mail.nsf gives D:\Out\. Without a backslash it stays empty, and Explorer
                // is not opened.
                int iIndex1 = outputPathTextBox.Text.LastIndexOf('\\');
                if (iIndex1 != -1)
                {
                    strUnZipDir = outputPathTextBox.Text.Substring(0);
                    strUnZipDir = strUnZipDir.Remove(iIndex1 + 1);
                }

                //Termination
                ResetForm();

                TopMostMessageBox.Show(strStatMsg, strMessageBoxCaption);

                if (blDemo)
                {
                    strStatMsg = getDemoInfo();
                    TopMostMessageBox.Show(strStatMsg, strMessageBoxCaption);
                }

                if (Directory.Exists(strUnZipDir))
                {
                    Process.Start("explorer.exe", strUnZipDir);
                }

                //Added for Opening the Target Directory
                try
                {
                    Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));
                }
                catch
                {

                }
            }
            catch (System.Exception ex)
            {
                // Errors outside the guarded steps show their message and reset the form, skipping
                // the summary.
                MessageBox.Show(ex.Message);

                ResetForm();
            }
        }

        /// <summary>
        /// Upload the mail files into a folder of the Exchange mailbox
        /// </summary>
        private void ImportToExchangeFolder()
        {
            try
            {
                // The new mailbox folder is named from the output path text and the last segment
                // of the source root: an output of Archive and a root of C:\Mail\Export give
                // Archive\Export.
                string strDirName = outputPathTextBox.Text.ToString(),
                   strSourceNm = string.Empty;

                int iSlash = strSourceDirectory.LastIndexOf('\\');
                if (iSlash != -1)
                {
                    strSourceNm = strSourceDirectory.Substring(iSlash + 1);
                }

                exchangeFolderName = strDirName + @"\" + strSourceNm;

                // The folder is created once, before the loop, under the mailbox root and kept in
                // exchangeFolder. If creation throws, the outer catch shows the message and
                // nothing is uploaded.
                exchangeFolder = Client.CreateFolder(exchangeMailbox.RootUri, exchangeFolderName);

                int pos = strSourceDirectory.Length;
                string strLastFolder = string.Empty;
                int iCounter = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        //abort operation when user requests a STOP, breaks out of big loop
                        if (cancelRequested) //cancelled
                        {
                            break;
                        }

                        try
                        {
                            // Same per-file root reset as in the directory export, again only when
                            // exchangeDomain is empty.
                            if (exchangeDomain.Length == 0)
                            {
                                int iPos = srcMboxFiles[i].ToString().IndexOf(@":\", 3);
                                if (iPos != -1)
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, iPos);

                                    pos = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);

                                    pos = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        strSourceNm = string.Empty;
                        int iIndex = strSourceDirectory.LastIndexOf('\\');

                        if (iIndex != -1)
                            strSourceNm = strSourceDirectory.Substring(iIndex + 1);

                        // currentFolderName is cleared for each file and then set to the part of
                        // the relative path before its last backslash. A file with no folder below
                        // the root leaves it empty and keeps the previous display path.
                        currentFolderName = string.Empty;

                        // strRelativePath is the file path with the root and the backslash after
                        // it dropped, as in the directory export.
                        string strRelativePath = GetPathBelowRoot(srcMboxFiles[i].ToString(), pos);
                        int n = strRelativePath.LastIndexOf(@"\");
                        if (n != -1)
                        {
                            strRelativePath = strRelativePath.Substring(0, n);
                            currentFolderName = strRelativePath;

                            int m = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            currentDirectoryPath = srcMboxFiles[i].ToString().Substring(0, m);
                            if (currentDirectoryPath.Length > 40)
                            {
                                currentDirectoryPath = currentDirectoryPath.Remove(0, currentDirectoryPath.Length - 40);
                                currentDirectoryPath = "......" + currentDirectoryPath;
                            }
                        }

                        
                        //Logic to Upload Mails in the Mailbox
                        string strPresPath = string.Empty;
                        int iSetIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (iSetIndex != -1)
                        {
                            strPresPath = srcMboxFiles[i].ToString().Substring(0, iSetIndex);
                            if (strPresPath == strLastFolder || strLastFolder.Length == 0)
                                iCounter++;
                            else
                                iCounter = 1;

                            strLastFolder = strPresPath;
                        }
                        else
                            iCounter = i;

                        // Uploads pass the EXCHANGE_SERVER saving type, with empty folder and target
                        // arguments; currentFolderName and exchangeFolder are the form fields set
                        // above for this file and this run.
                        ReadFolderStructure(iCounter, (int)SaveType.EXCHANGE_SERVER, null, "", srcMboxFiles[i].ToString(), "");
                    }
                    catch { skippedFiles.Add(srcMboxFiles[i]); }
                }

                string strStatMsg;
                if (cancelRequested)
                    strStatMsg = "Aborted"; //cancelled
                else
                    strStatMsg = "Completed";

                // This summary reports uploaded mail and names the output path text; no folder is
                // opened for an Exchange target.
                strStatMsg = strStatMsg + " mail uploaded! The output file has been saved into the directory\r";

                strStatMsg = strStatMsg + @"| " + strDirName.Trim() + getSkippedInfo();

                //Termination
                ResetForm();

                DialogResult dr = TopMostMessageBox.Show(strStatMsg, strMessageBoxCaption);

                if (blDemo)
                {
                    strStatMsg = getDemoInfo();
                    dr = TopMostMessageBox.Show(strStatMsg, strMessageBoxCaption);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);

                ResetForm();
            }
        }

        /// <summary>
        /// Import the mail files into a new PST file
        /// </summary>
        private void ImportToPstFile()
        {
            try
            {
                //Create a new PST file
                Aspose.Email.Storage.Pst.PersonalStorage personalStorage;
                // The PST is created in Unicode format at the trimmed output path, and its store
                // display name is set to the full file name from the save dialog.
                personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(outputPathTextBox.Text.Trim(), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                personalStorage.Store.ChangeDisplayName(saveFileDialog.FileName);

                int pos = strSourceDirectory.Length;
                string strLastFolder = string.Empty;
                int iCounter = 0;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        //abort operation when user requests a STOP, breaks out of big loop
                        if (cancelRequested) //cancelled
                        {
                            break;
                        }

                        try
                        {
                            // Same per-file root reset as in the other targets.
                            if (exchangeDomain.Length == 0)
                            {
                                int iPos = srcMboxFiles[i].ToString().IndexOf(@":\", 3);
                                if (iPos != -1)
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, iPos);

                                    pos = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, 3);

                                    pos = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }

                        //Creating the directory structure
                        Aspose.Email.Storage.Pst.FolderInfo storeFolder = null;
                        string strFolder = string.Empty;
                        // For each file, a folder named after the last segment of the source root
                        // is requested as a predefined Inbox-type (mail) folder. If creating it
                        // throws, the store's predefined Inbox folder is used instead. With no
                        // backslash in the root, a folder named Notes Directory is created, and an
                        // exception there skips the file.
                        int iIndex = strSourceDirectory.LastIndexOf('\\');
                        if (iIndex != -1)
                        {
                            strFolder = strSourceDirectory.Substring(iIndex + 1);
                            try
                            {
                                storeFolder = personalStorage.CreatePredefinedFolder(strFolder, Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                            }
                            catch
                            {
                                storeFolder = personalStorage.GetPredefinedFolder(Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                            }
                        }
                        else
                            storeFolder = personalStorage.CreatePredefinedFolder("Notes Directory", Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);

                        // strPath is again the file path minus the root and the backslash after it.
                        string strPath = GetPathBelowRoot(srcMboxFiles[i].ToString(), pos);

                        iIndex = strSourceDirectory.LastIndexOf('\\');
                        if (iIndex != -1)
                        {
                            // The display path is updated only when the root has a backslash.
                            int iDirIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (iDirIndex != -1)
                            {
                                currentDirectoryPath = srcMboxFiles[i].ToString().Substring(0, iDirIndex);
                                if (currentDirectoryPath.Length > 40)
                                {
                                    currentDirectoryPath = currentDirectoryPath.Remove(0, currentDirectoryPath.Length - 40);
                                    currentDirectoryPath = "......" + currentDirectoryPath;
                                }
                            }

                            //Creating the additional directories if needed
                            while (iIndex != -1)
                            {
                                // Each folder segment before the file name is looked up under
                                // storeFolder and added if GetSubFolder returns null, and
                                // storeFolder then moves down to it. Inbox\2020\a.msg ends with
                                // storeFolder at Inbox\2020 below the root folder.
                                iIndex = strPath.IndexOf('\\');

                                if (iIndex == -1)
                                    break;

                                string strSubFolder = strPath.Substring(0, iIndex);
                                Aspose.Email.Storage.Pst.FolderInfo subFolder = storeFolder.GetSubFolder(strSubFolder);
                                if (subFolder == null)
                                {
                                    storeFolder = storeFolder.AddSubFolder(strSubFolder);
                                }
                                else
                                {
                                    storeFolder = subFolder;
                                }

                                strPath = strPath.Remove(0, iIndex + 1);
                            }
                        }

                        //Logic to Upload Mails in the Mailbox
                        string strPresPath = string.Empty;
                        int iSetIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (iSetIndex != -1)
                        {
                            strPresPath = srcMboxFiles[i].ToString().Substring(0, iSetIndex);
                            if (strPresPath == strLastFolder || strLastFolder.Length == 0)
                                iCounter++;
                            else
                                iCounter = 1;

                            strLastFolder = strPresPath;
                        }
                        else
                            iCounter = i;

                        // storeFolder, the deepest folder reached, is passed with the PST saving
                        // type.
                        ReadFolderStructure(iCounter, (int)SaveType.PST, storeFolder, "", srcMboxFiles[i].ToString(), "");
                    }
                    catch { skippedFiles.Add(srcMboxFiles[i]); }
                }

                // The storage is disposed after the loop, whether it ended normally or by cancel,
                // and before the summary and Explorer steps.
                personalStorage.Dispose();

                string strStatMsg;

                if (cancelRequested)
                    strStatMsg = "Aborted"; //cancelled
                else
                    strStatMsg = "Completed";

                strStatMsg = strStatMsg + " file export! The output file has been saved into the directory\r";

                strStatMsg = strStatMsg + @"| " + outputPathTextBox.Text.Trim() + getSkippedInfo();

                string strUnZipDir = string.Empty;

                // Same directory-part extraction from the output path as in the Notes export.
                int iIndex1 = outputPathTextBox.Text.LastIndexOf('\\');
                if (iIndex1 != -1)
                {
                    strUnZipDir = outputPathTextBox.Text.Substring(0);
                    strUnZipDir = strUnZipDir.Remove(iIndex1 + 1);
                }

                //Termination
                ResetForm();

                DialogResult dr = TopMostMessageBox.Show(strStatMsg, strMessageBoxCaption);

                if (blDemo)
                {
                    strStatMsg = getDemoInfo();
                    dr = TopMostMessageBox.Show(strStatMsg, strMessageBoxCaption);
                }

                if (Directory.Exists(strUnZipDir))
                {
                    Process.Start("explorer.exe", strUnZipDir);
                }

                //Added for Opening the Target Directory
                try
                {
                    Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));
                }
                catch
                {

                }
            }
            catch (System.Exception ex)
            {
                // Errors outside the per-file handling show their message and reset the form; the
                // summary is skipped.
                MessageBox.Show(ex.Message);

                ResetForm();
            }
        }

        #endregion
    }
}
