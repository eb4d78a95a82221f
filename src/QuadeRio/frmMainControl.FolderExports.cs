/*
 * Four exports walk the list of source mailbox files in srcMboxFiles. Each hands every file to
 * ReadFolderStructure with its own SaveType value and an output folder that mirrors where the file
 * sits under its source root. For each file, the loop resets the shared strSourceDirectory root
 * unless exchangeDomain is set, then rebuilds the folder chain below the output path and keeps a
 * per-directory file counter. If any step throws, the file is added to skippedFiles. The
 * cancelRequested flag is checked before each file, and afterwards each export shows a summary,
 * calls ResetForm, adds a demo notice when blDemo is set and opens the output directory. The Word
 * export brackets its loop with InitWord and CloseWord on officeConverter, and the mbox export
 * keeps one MboxrdStorageWriter in the mboxWriter field, switching it only when the target mbox
 * path changes.
 */
using System;
using TopMostMessageBox = QuadeRio.Wizard.TopMostMessageBox;

namespace QuadeRio
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// Exports every file with SaveType.DOCX through the shared officeConverter field. InitWord
        /// runs before the loop and CloseWord after it, and the whole body sits in one try, so an
        /// error outside the per-file handling ends the export with a plain message box.
        /// </summary>
        private void ExportMessagesViaWord()
        {
            try
            {              
                try
                {
                    // A new converter is created on each run and stored in the field, where
                    // ReadFolderStructure can reach it. A failure here is swallowed and the next
                    // block still runs.
                    officeConverter = new SautinSoft.UseOffice();
                    // The serial comes from SimpleDecoder at run time, and any exception from
                    // decoding or assigning it is ignored.
                    officeConverter.Serial = SimpleDecoder.DecodeString("<S><F>3C34257278603571747274283438</F><F>3C34257275304F24284029283622</F><F>3C34257256514372314E2F72343E</F><F>3C34256D3E30782A4F30214125</F></S>");
                }
                catch { }
                try
                {
                    // The export goes on unless InitWord returns 4; any other return value, or an
                    // exception from the call, lets the loop run.
                    int nRet = officeConverter.InitWord();
                    // On a return value of 4, the decoded message is shown top-most and the method
                    // returns before any file is processed, so no summary, ResetForm or explorer
                    // window follows.
                    if (nRet == 4)
                    { string strShow = SimpleDecoder.DecodeString("<S><F>3530313522275121402F782434</F><F>3530313520593D24264930213623</F><F>3F2B213E255B721F482B704C3F32</F></S>");
                    TopMostMessageBox.Show(strShow, strMessageBoxCaption);
                        return;
                    }
                }
                catch { }
                // Starts from the root length strSourceDirectory has on entry. Inside the loop it
                // is replaced for each file when exchangeDomain is empty; otherwise it keeps this
                // starting value for every file.
                int nSourceDirectoryLength = strSourceDirectory.Length;
                // strPreviousPath and MailboxFileCounter carry over between iterations so files
                // can be numbered within one directory.
                string strPreviousPath = string.Empty;
                int MailboxFileCounter = 0;
                // Files are taken in list order, and that order drives the counter below, since
                // the count restarts only when a file's directory differs from the previous
                // file's.
                for (int ctr = 0; ctr <= (srcMboxFiles.Count) - 1; ctr++)
                {
                    try
                    {
                        // Checked before each file, so a cancel takes effect between files; the
                        // file already in progress finishes first.
                        if (cancelRequested)
                            break;

                        try
                        {
                            // Only when exchangeDomain is empty is the root taken from the file
                            // path itself. The search starts at index 3 so the separator in a
                            // drive prefix such as "C:\" is passed over: for
                            // "C:\Mail\Inbox\a.mbox" the next backslash is at index 7, giving root
                            // "C:\Mail" with length 7.
                            if (exchangeDomain.Length == 0)
                            {
                                int iPos = srcMboxFiles[ctr].ToString().IndexOf('\\', 3);
                                if (iPos != -1)
                                {
                                    strSourceDirectory = srcMboxFiles[ctr].ToString().Substring(0, iPos);
                                    nSourceDirectoryLength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    // With no backslash after index 3, as in "C:\a.mbox", the root
                                    // is the first three characters, "C:\". A path too short for
                                    // these calls throws, and the enclosing catch ignores it.
                                    strSourceDirectory = srcMboxFiles[ctr].ToString().Substring(0, 3);
                                    nSourceDirectoryLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }
                        string strMailboxFileName = string.Empty;
                        // Splits the path at its last backslash. The part after it, minus its
                        // extension, goes into strMailboxFileName, and the part before it becomes
                        // the shared currentDirectoryPath.
                        int npos = srcMboxFiles[ctr].ToString().LastIndexOf('\\');
                        if (npos != -1)
                        {
                            strMailboxFileName = srcMboxFiles[ctr].ToString().Substring(npos + 1);
                            currentDirectoryPath = srcMboxFiles[ctr].ToString().Substring(0, npos);
                            string foldername = currentDirectoryPath;
                            // A directory path longer than 40 characters keeps only its last 40
                            // characters, prefixed with "....". A 55-character path loses its
                            // first 15 characters and ends up 44 characters long.
                            if (foldername.Length > 40)
                            {
                                foldername = foldername.Remove(0, foldername.Length - 40);
                                foldername = "...." + foldername;
                            }
                            currentDirectoryPath = foldername;
                            // Only the text after the last dot is cut, so "a.b.mbox" becomes
                            // "a.b"; a name with no dot is kept whole.
                            npos = strMailboxFileName.LastIndexOf('.');
                            if (npos != -1)
                                strMailboxFileName = strMailboxFileName.Substring(0, npos);
                        }
                        string strFolder = string.Empty;
                        string str1 = string.Empty;
                        // The output folder is named after the root's last segment: root "C:\Mail"
                        // with output "D:\Out" gives "D:\Out\Mail", created if missing. Errors
                        // while creating it are ignored and the path is still used, while a root
                        // with no backslash sends files straight into the output path.
                        npos = strSourceDirectory.LastIndexOf('\\');
                        if (npos != -1)
                        {
                            str1 = strSourceDirectory.Substring(npos + 1);
                            strFolder = str1;
                            try
                            {
                                strFolder = outputPathTextBox.Text + '\\' + strFolder;
                                if (!System.IO.Directory.Exists(strFolder))
                                    System.IO.Directory.CreateDirectory(strFolder);
                            }
                            catch { }
                        }
                        else
                            strFolder = outputPathTextBox.Text;
                        // GetPathBelowRoot gets the full path and the root length. Each piece of
                        // its result that ends in a backslash becomes one more level under
                        // strFolder, and text after the last backslash never becomes a folder. If
                        // it returns "Inbox\2020\a.mbox", strFolder grows by "\Inbox\2020".
                        string datFirstEntry = GetPathBelowRoot(srcMboxFiles[ctr].ToString(), nSourceDirectoryLength);
                        npos = strSourceDirectory.LastIndexOf('\\');
                        if (npos != -1)
                        {
                            // The loop runs only when the root contains a backslash. From then on,
                            // npos holds the position found in the remaining text, and the loop
                            // leaves through the break once no backslash is left.
                            while (npos != -1)
                            {
                                npos = datFirstEntry.IndexOf('\\');
                                if (npos == -1)
                                    break;

                                string str2 = datFirstEntry.Substring(0, npos);                                
                                // Both branches extend strFolder by the same segment; the
                                // directory is created only when it does not exist yet.
                                if (!System.IO.Directory.Exists(strFolder + '\\' + str2))
                                {
                                    strFolder = strFolder + '\\' + str2;
                                    System.IO.Directory.CreateDirectory(strFolder);
                                }
                                else
                                    strFolder = strFolder + '\\' + str2;
                                // Drops the handled segment and its backslash so the next pass
                                // sees the following level.
                                datFirstEntry = datFirstEntry.Remove(0, npos + 1);
                            }
                        }                       
                        string strpath = string.Empty;
                        // Counts files within one directory: consecutive files in the same
                        // directory get 1, 2, 3 and so on, and the count goes back to 1 when the
                        // directory changes. For "A\x", "A\y", "B\z" the values are 1, 2, 1. A
                        // path with no backslash uses its list index instead.
                        int npos1 = srcMboxFiles[ctr].ToString().LastIndexOf('\\');
                        if (npos1 != -1)
                        {
                            strpath = srcMboxFiles[ctr].ToString().Substring(0, npos1);
                            if (( strpath== strPreviousPath || strPreviousPath.Length == 0))
                                MailboxFileCounter = MailboxFileCounter + 1;
                            else
                                MailboxFileCounter = 1;
                            strPreviousPath = strpath;
                        }
                        else
                            MailboxFileCounter = ctr;
                        // Passes the counter, the mirrored output folder and the source path to
                        // ReadFolderStructure. An exception here or in any step above adds the
                        // file to skippedFiles, and the loop moves on to the next file.
                        ReadFolderStructure(MailboxFileCounter, (int)SaveType.DOCX, null, strFolder, srcMboxFiles[ctr].ToString(), "");
                    }
                    catch { skippedFiles.Add(srcMboxFiles[ctr]); }
                }
                try
                {                   
                    // Runs once after the loop, including when the loop stopped on cancel; errors
                    // from closing are ignored.
                    officeConverter.CloseWord();
                }
                catch { }
                string msg;
                if (cancelRequested)
                    msg = "Conversion Aborted";
                else
                    msg = "Conversion Completed";
                // The summary names the trimmed output path and appends whatever getSkippedInfo
                // returns.
                msg = msg + Environment.NewLine  +"Output directory is "+ outputPathTextBox.Text.Trim() + getSkippedInfo();
                // Read before ResetForm runs, and this saved value is the one explorer is opened
                // on below.
                string strDestinationDirectory = outputPathTextBox.Text;
                ResetForm();
                TopMostMessageBox.Show(msg, strMessageBoxCaption);
                // The demo notice appears as a second top-most box, after the summary has been
                // closed.
                if (blDemo)
                {
                    msg = "*****Demo Version...Only 10 MBOX files converted from 1 Mailbox";
                    TopMostMessageBox.Show(msg, strMessageBoxCaption);
                }
                // Explorer is started on the saved path only if that directory exists.
                if (System.IO.Directory.Exists(strDestinationDirectory))
                    System.Diagnostics.Process.Start("explorer.exe", strDestinationDirectory);
                try
                {
                    // A second start uses GetDirectoryName of the text box as it reads after
                    // ResetForm; any failure is ignored.
                    System.Diagnostics.Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (System.Exception exp)
            {
                // Only the exception message is shown, in a standard rather than top-most box, and
                // nothing after the failing step runs.
                System.Windows.Forms.MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Sends each file through ReadFolderStructure with SaveType.LIST while holding one writer
        /// in mboxWriter and its target in mboxFilePath. Every level of the source tree maps to an
        /// mbox file plus a sibling folder with the same name and "_Files" added.
        /// </summary>
        private void ExportMessagesToMbox()
        {
            try
            {
                // Root tracking follows the same rules as the Word export: reset per file unless
                // exchangeDomain is set.
                int nSourceDirectoryLength = strSourceDirectory.Length;
                string strPreviousPath = string.Empty;
                int MailboxFileCounter = 0;
                for (int ctr = 0; ctr <= (srcMboxFiles.Count) - 1; ctr++)
                {
                    try
                    {
                        // Breaking here still reaches the writer disposal after the loop, so the
                        // open mbox is closed on cancel too.
                        if (cancelRequested)
                            break;

                        try
                        {
                            if (exchangeDomain.Length == 0)
                            {
                                // The root is recomputed from each path, so files under different
                                // top folders map to different top-level mbox files.
                                int iPos = srcMboxFiles[ctr].ToString().IndexOf('\\', 3);
                                if (iPos != -1)
                                {
                                    strSourceDirectory = srcMboxFiles[ctr].ToString().Substring(0, iPos);
                                    nSourceDirectoryLength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[ctr].ToString().Substring(0, 3);
                                    nSourceDirectoryLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }
                        string strMailboxFileName = string.Empty;
                        // currentDirectoryPath is updated for each file with the same 40-character
                        // shortening used by the other exports.
                        int npos = srcMboxFiles[ctr].ToString().LastIndexOf('\\');
                        if (npos != -1)
                        {
                            strMailboxFileName = srcMboxFiles[ctr].ToString().Substring(npos + 1);
                            currentDirectoryPath = srcMboxFiles[ctr].ToString().Substring(0, npos);
                            string foldername = currentDirectoryPath;
                            if (foldername.Length > 40)
                            {
                                foldername = foldername.Remove(0, foldername.Length - 40);
                                foldername = "...." + foldername;
                            }
                            currentDirectoryPath = foldername;
                            npos = strMailboxFileName.LastIndexOf('.');
                            if (npos != -1)
                                strMailboxFileName = strMailboxFileName.Substring(0, npos);
                        }
                        string strFolder = string.Empty;
                        string str1 = string.Empty;
                        // With output "D:\Out" and root "C:\Mail", str1 is "Mail", the top mbox is
                        // "D:\Out\Mail" and strFolder becomes "D:\Out\Mail_Files".
                        npos = strSourceDirectory.LastIndexOf('\\');
                        if (npos != -1)
                        {
                            str1 = strSourceDirectory.Substring(npos + 1);
                            strFolder = str1;
                            try
                            {
                                strFolder = outputPathTextBox.Text + '\\' + strFolder + "_Files";
                                // The writer moves to each folder's mbox unless it is open on it
                                // already, and an mbox that exists, from earlier in this run or
                                // from an earlier run, is added to.
                                if (mboxWriter == null || mboxFilePath != outputPathTextBox.Text + '\\' + str1)
                                {
                                    // The "_Files" directory is only created when the writer is
                                    // switched; CreateDirectory does nothing if it already exists.
                                    System.IO.Directory.CreateDirectory(strFolder);
                                    mboxFilePath = outputPathTextBox.Text + '\\' + str1;

                                    // The previous writer is disposed before a new one opens, so
                                    // at most one mbox is held open at a time.
                                    if (mboxWriter != null)
                                    {
                                        mboxWriter.Dispose();
                                        mboxWriter = null;
                                    }
                                    // If opening throws after the old writer was disposed,
                                    // mboxWriter stays null, so the next check tries to open a
                                    // writer again.
                                    mboxWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(mboxFilePath, System.IO.File.Exists(mboxFilePath));
                                }
                            }
                            catch { }
                        }
                        else
                            strFolder = outputPathTextBox.Text;
                        // Same level splitting as the other exports, except that each level here
                        // yields both an mbox path and a "_Files" folder.
                        string datFirstEntry = GetPathBelowRoot(srcMboxFiles[ctr].ToString(), nSourceDirectoryLength);
                        npos = strSourceDirectory.LastIndexOf('\\');
                        if (npos != -1)
                        {
                            while (npos != -1)
                            {
                                npos = datFirstEntry.IndexOf('\\');
                                if (npos == -1)
                                    break;
                                string str2 = datFirstEntry.Substring(0, npos);
                                // Continuing the example, if GetPathBelowRoot returns
                                // "Inbox\a.mbox", the check compares against
                                // "D:\Out\Mail_Files\Inbox". The writer moves to that mbox, and
                                // strFolder becomes "D:\Out\Mail_Files\Inbox_Files".
                                if (mboxWriter == null || mboxFilePath != strFolder + '\\' + str2)
                                {
                                    string strpath = strFolder + '\\' + str2;
                                    strFolder = strFolder + '\\' + str2 + "_Files";
                                    System.IO.Directory.CreateDirectory(strFolder);
                                    mboxFilePath = strpath;
                                    if (mboxWriter != null)
                                    {
                                        mboxWriter.Dispose();
                                        mboxWriter = null;
                                    }
                                    // Each deeper level replaces the writer of the level above it,
                                    // so the writer ends up on the deepest mbox reached for this
                                    // file.
                                    mboxWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(mboxFilePath, System.IO.File.Exists(mboxFilePath));
                                }
                                else
                                    strFolder = strFolder + '\\' + str2 + "_Files";
                                // Removes the handled level so the next pass reaches the following
                                // one.
                                datFirstEntry = datFirstEntry.Remove(0, npos + 1);
                            }
                        }
                        string strpath1 = string.Empty;
                        int npos1 = srcMboxFiles[ctr].ToString().LastIndexOf('\\');
                        if (npos1 != -1)
                        {
                            strpath1 = srcMboxFiles[ctr].ToString().Substring(0, npos1);
                            // Same per-directory numbering: 1 for the first file of a directory,
                            // counting up while consecutive files share it.
                            if ((strpath1== strPreviousPath || strPreviousPath.Length == 0))
                                MailboxFileCounter = MailboxFileCounter + 1;
                            else
                                MailboxFileCounter = 1;
                            strPreviousPath = strpath1;
                        }
                        else
                            MailboxFileCounter = ctr;
                        // strFolder is now the "_Files" folder of the deepest level, while the
                        // open writer targets the mbox beside it. Any exception adds the file to
                        // skippedFiles.
                        ReadFolderStructure(MailboxFileCounter, (int)SaveType.LIST, null, strFolder, srcMboxFiles[ctr].ToString(), "");
                    }
                    catch { skippedFiles.Add(srcMboxFiles[ctr]); }
                }
                // Closes the last mbox, also after a cancel, and clears the field so a later
                // export starts with no writer.
                if (mboxWriter != null)
                {
                    mboxWriter.Dispose();
                    mboxWriter = null;
                }
                string msg;
                if (cancelRequested)
                    msg = "Conversion Aborted";
                else
                    msg = "Conversion Completed";
                // The trimmed path is used for the message, while the untrimmed text is saved
                // separately for explorer.
                string strDestinationDirectory = outputPathTextBox.Text.Trim();
                msg = msg + Environment.NewLine  +"Output directory is "+strDestinationDirectory + getSkippedInfo();
                // Read before ResetForm, and used below to decide whether explorer is opened.
                string strFilename = outputPathTextBox.Text;
                ResetForm();
                TopMostMessageBox.Show(msg, strMessageBoxCaption);
                if (blDemo)
                {
                    msg = "*****Demo Version...Only 10 MBOX files converted from 1 Mailbox";
                    TopMostMessageBox.Show(msg, strMessageBoxCaption);
                }
                // Explorer is started only if the saved output directory exists.
                if (System.IO.Directory.Exists(strFilename))
                    System.Diagnostics.Process.Start("explorer.exe", strFilename);
                try
                {
                    // Uses the text box as it reads after ResetForm, and any failure is ignored.
                    System.Diagnostics.Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (System.Exception exp)
            {
                // Errors outside the per-file handling end the export here; the writer is not
                // disposed on this path.
                System.Windows.Forms.MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Mirrors the source tree under the output path as the Word export does, but without a
        /// converter, sending each file to ReadFolderStructure with SaveType.MBOX.
        /// </summary>
        private void ExportMessagesToFolders()
        {
            try
            {
                // Root length to start with; replaced per file when exchangeDomain is empty.
                int nSourceDirectoryLength = strSourceDirectory.Length;
                string strPreviousPath = string.Empty;
                int MailboxFileCounter = 0;
                for (int ctr = 0; ctr <= (srcMboxFiles.Count) - 1; ctr++)
                {
                    try
                    {
                        // A cancel stops the loop before the next file.
                        if (cancelRequested)
                            break;

                        try
                        {
                            if (exchangeDomain.Length == 0)
                            {
                                // Root is the path up to the first backslash at or after index 3,
                                // or the first three characters when there is none.
                                int iPos = srcMboxFiles[ctr].ToString().IndexOf('\\', 3);
                                if (iPos != -1)
                                {
                                    strSourceDirectory = srcMboxFiles[ctr].ToString().Substring(0, iPos);
                                    nSourceDirectoryLength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[ctr].ToString().Substring(0, 3);
                                    nSourceDirectoryLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }
                        string strMailboxFileName = string.Empty;
                        int npos = srcMboxFiles[ctr].ToString().LastIndexOf('\\');
                        if (npos != -1)
                        {
                            strMailboxFileName = srcMboxFiles[ctr].ToString().Substring(npos + 1);
                            // currentDirectoryPath gets the file's directory, shortened to its
                            // last 40 characters with "...." in front when longer.
                            currentDirectoryPath = srcMboxFiles[ctr].ToString().Substring(0, npos);
                            string foldername = currentDirectoryPath;
                            if (foldername.Length > 40)
                            {
                                foldername = foldername.Remove(0, foldername.Length - 40);
                                foldername = "...." + foldername;
                            }
                            currentDirectoryPath = foldername;
                            npos = strMailboxFileName.LastIndexOf('.');
                            if (npos != -1)
                                strMailboxFileName = strMailboxFileName.Substring(0, npos);
                        }
                        string strFolder = string.Empty;
                        string str1 = string.Empty;
                        // The output folder is the output path plus the root's last segment, or
                        // the output path alone when the root has no backslash.
                        npos = strSourceDirectory.LastIndexOf('\\');
                        if (npos != -1)
                        {
                            str1 = strSourceDirectory.Substring(npos + 1);
                            strFolder = str1;
                            try
                            {
                                strFolder = outputPathTextBox.Text + '\\' + strFolder;
                                if (!System.IO.Directory.Exists(strFolder))
                                    System.IO.Directory.CreateDirectory(strFolder);
                            }
                            catch { }
                        }
                        else
                            strFolder = outputPathTextBox.Text;
                        // Every backslash-terminated piece of GetPathBelowRoot's result adds one
                        // folder level under strFolder.
                        string datFirstEntry = GetPathBelowRoot(srcMboxFiles[ctr].ToString(), nSourceDirectoryLength);
                        npos = strSourceDirectory.LastIndexOf('\\');
                        if (npos != -1)
                        {
                            while (npos != -1)
                            {
                                npos = datFirstEntry.IndexOf('\\');
                                if (npos == -1)
                                    break;

                                string str2 = datFirstEntry.Substring(0, npos);
                                // The folder is created only if it is missing, while strFolder is
                                // extended either way.
                                if (!System.IO.Directory.Exists(strFolder + '\\' + str2))
                                {
                                    strFolder = strFolder + '\\' + str2;
                                    System.IO.Directory.CreateDirectory(strFolder);
                                }
                                else
                                    strFolder = strFolder + '\\' + str2;
                                datFirstEntry = datFirstEntry.Remove(0, npos + 1);
                            }
                        }
                        string strpath = string.Empty;
                        int npos1 = srcMboxFiles[ctr].ToString().LastIndexOf('\\');
                        // 1 for the first file of a directory, counting up while consecutive files
                        // share it, and the list index for a path with no backslash.
                        if (npos1 != -1)
                        {
                            strpath = srcMboxFiles[ctr].ToString().Substring(0, npos1);
                            if ((strpath == strPreviousPath || strPreviousPath.Length == 0))
                                MailboxFileCounter = MailboxFileCounter + 1;
                            else
                                MailboxFileCounter = 1;
                            strPreviousPath = strpath;
                        }
                        else
                            MailboxFileCounter = ctr;
                        // A throw from this call or any step above adds the file to skippedFiles
                        // and the loop continues.
                        ReadFolderStructure(MailboxFileCounter, (int)SaveType.MBOX, null, strFolder, srcMboxFiles[ctr].ToString(), "");
                    }
                    catch { skippedFiles.Add(srcMboxFiles[ctr]); }
                }
                // This export opens no writer itself, but any writer left in the shared mboxWriter
                // field is disposed and cleared here.
                if (mboxWriter != null)
                {
                    mboxWriter.Dispose();
                    mboxWriter = null;
                }
                string msg;
                if (cancelRequested)
                    msg = "Conversion Aborted";
                else
                    msg = "Conversion Completed";
                // The summary shows the trimmed output path plus getSkippedInfo's text.
                msg = msg + Environment.NewLine + "Output directory is " + outputPathTextBox.Text.Trim() + getSkippedInfo();
                // Read before ResetForm, and used for the explorer check below.
                string strFilename = outputPathTextBox.Text;
                ResetForm();
                TopMostMessageBox.Show(msg, strMessageBoxCaption);
                if (blDemo)
                {
                    msg = "*****Demo Version...Only 10 MBOX files converted from 1 Mailbox";
                    TopMostMessageBox.Show(msg, strMessageBoxCaption);
                }
                // Explorer is started only if that saved directory exists.
                if (System.IO.Directory.Exists(strFilename))
                    System.Diagnostics.Process.Start("explorer.exe", strFilename);
                try
                {
                    // Reads the text box after ResetForm, and any failure is ignored.
                    System.Diagnostics.Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (System.Exception exp)
            {
                // Errors outside the per-file handling end the export with only the exception
                // message shown.
                System.Windows.Forms.MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Mirrors the source tree under the output path like the other exports and sends each file
        /// to ReadFolderStructure with SaveType.MHT. It uses no converter and does no writer
        /// cleanup afterwards.
        /// </summary>
        private void ExportMessagesToDirectories()
        {
            try
            {
                int nSourceDirectoryLength = strSourceDirectory.Length;
                string strPreviousPath = string.Empty;
                int MailboxFileCounter = 0;
                for (int ctr = 0; ctr <= (srcMboxFiles.Count) - 1; ctr++)
                {
                    try
                    {
                        // A cancel ends the loop before the next file starts.
                        if (cancelRequested)
                        {
                            break;
                        }

                        try
                        {
                            if (exchangeDomain.Length == 0)
                            {
                                // With an empty exchangeDomain, the root becomes the path up to
                                // the first backslash found from index 3 onward.
                                int iPos = srcMboxFiles[ctr].ToString().IndexOf('\\', 3);
                                if (iPos != -1)
                                {
                                    strSourceDirectory = srcMboxFiles[ctr].ToString().Substring(0, iPos);
                                    nSourceDirectoryLength = strSourceDirectory.Length;
                                }
                                else
                                {
                                    strSourceDirectory = srcMboxFiles[ctr].ToString().Substring(0, 3);
                                    nSourceDirectoryLength = strSourceDirectory.Length;
                                }
                            }
                        }
                        catch { }
                        string strMailboxFileName = string.Empty;
                        int npos = srcMboxFiles[ctr].ToString().LastIndexOf('\\');
                        if (npos != -1)
                        {
                            strMailboxFileName = srcMboxFiles[ctr].ToString().Substring(npos + 1);
                            currentDirectoryPath = srcMboxFiles[ctr].ToString().Substring(0, npos);
                            string foldername = currentDirectoryPath;
                            // Paths longer than 40 characters are cut to their last 40, prefixed
                            // with "....".
                            if (foldername.Length > 40)
                            {
                                foldername = foldername.Remove(0, foldername.Length - 40);
                                foldername = "...." + foldername;
                            }
                            currentDirectoryPath = foldername;
                            npos = strMailboxFileName.LastIndexOf('.');
                            if (npos != -1)
                                strMailboxFileName = strMailboxFileName.Substring(0, npos);
                        }
                        string strFolder = string.Empty;
                        string str1 = string.Empty;
                        // The top output folder takes the root's last segment, and errors while
                        // creating it are ignored.
                        npos = strSourceDirectory.LastIndexOf('\\');
                        if (npos != -1)
                        {
                            str1 = strSourceDirectory.Substring(npos + 1);
                            strFolder = str1;
                            try
                            {
                                strFolder = outputPathTextBox.Text + '\\' + strFolder;
                                if (!System.IO.Directory.Exists(strFolder))
                                {
                                    System.IO.Directory.CreateDirectory(strFolder);
                                }
                            }
                            catch { }
                        }
                        else
                            strFolder = outputPathTextBox.Text;
                        // Each backslash-terminated piece of GetPathBelowRoot's result becomes one
                        // more folder level under strFolder.
                        string datFirstEntry = GetPathBelowRoot(srcMboxFiles[ctr].ToString(), nSourceDirectoryLength);
                        npos = strSourceDirectory.LastIndexOf('\\');
                        if (npos != -1)
                        {
                            while (npos != -1)
                            {
                                npos = datFirstEntry.IndexOf('\\');
                                if (npos == -1)
                                {
                                    break;
                                }

                                string str2 = datFirstEntry.Substring(0, npos);
                                // The folder is created only if it does not exist yet; strFolder
                                // grows by the segment in both branches.
                                if (!System.IO.Directory.Exists(strFolder + '\\' + str2))
                                {
                                    strFolder = strFolder + '\\' + str2;
                                    System.IO.Directory.CreateDirectory(strFolder);
                                }
                                else
                                    strFolder = strFolder + '\\' + str2;
                                datFirstEntry = datFirstEntry.Remove(0, npos + 1);
                            }
                        }
                        string strpath1 = string.Empty;
                        int npos1 = srcMboxFiles[ctr].ToString().LastIndexOf('\\');
                        // The counter restarts at 1 whenever the directory differs from the
                        // previous file's.
                        if (npos1 != -1)
                        {
                            strpath1 = srcMboxFiles[ctr].ToString().Substring(0, npos1);
                            if ((strpath1 == strPreviousPath || strPreviousPath.Length == 0))
                                MailboxFileCounter = MailboxFileCounter + 1;
                            else
                                MailboxFileCounter = 1;
                            strPreviousPath = strpath1;
                        }
                        else
                            MailboxFileCounter = ctr;
                        // A throw from this call or the steps above adds the file to skippedFiles
                        // and the loop continues.
                        ReadFolderStructure(MailboxFileCounter, (int)SaveType.MHT, null, strFolder, srcMboxFiles[ctr].ToString(), "");
                    }
                    catch { skippedFiles.Add(srcMboxFiles[ctr]); }
                }
                string msg;
                if (cancelRequested)
                    msg = "Conversion Aborted";
                else
                    msg = "Conversion Completed";
                // The summary shows the trimmed output path plus getSkippedInfo's text.
                msg = msg + Environment.NewLine + "Output directory is " + outputPathTextBox.Text.Trim() + getSkippedInfo();
                // Saved before ResetForm and used for the explorer check.
                string filename = outputPathTextBox.Text;
                ResetForm();
                TopMostMessageBox.Show(msg,strMessageBoxCaption);
                if (blDemo)
                {
                    msg = "*****Demo Version...Only 10 MBOX files converted from 1 Mailbox";
                    TopMostMessageBox.Show(msg,strMessageBoxCaption);
                }
                // Explorer opens only on an existing directory.
                if (System.IO.Directory.Exists(filename))
                    System.Diagnostics.Process.Start("explorer.exe", filename);
                try
                {
                    // Uses the text box as it reads after ResetForm, and failures are ignored.
                    System.Diagnostics.Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (System.Exception exp)
            {
                // Errors outside the per-file handling end the export here with the exception
                // message.
                System.Windows.Forms.MessageBox.Show(exp.Message);
            }
        }
    }
}
