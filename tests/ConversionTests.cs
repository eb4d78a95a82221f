/*
 * End-to-end tests drive the conversion window (frmMainControl) and the main Wizard window through
 * their controls. Controls and private fields are reached by name through Dialogs.Field, and the
 * messages the program shows are read back from Dialogs.Shown. Each test starts from two mbox
 * files made by Mail.Mbox in a fresh folder and reads back the files each target writes. Some
 * tests point environment variables at temporary folders so that the desktop, mailbox and config
 * locations land there. A conversion is started by clicking browseButton, and the test waits on
 * the private exportThread until the worker has finished.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace QuadeRio.Tests
{
    /// <summary>
    /// WinForms forms and the common dialogs expect a single-threaded apartment thread, so the
    /// whole fixture runs in one.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class ConversionTests
    {
        /// <summary>
        /// The folder holding the source mbox files; tests add more files or a "sub" folder to it.
        /// </summary>
        private string source;
        /// <summary>
        /// "out" inside a second new folder, which is not created here; tests append suffixes such
        /// as "2", ".pst" or a target number, so each run gets its own sibling path.
        /// </summary>
        private string output;

        [SetUp]
        public void Files()
        {
            // Dialogs.Start runs before any form is built, so the first message a form shows is
            // already recorded in Dialogs.Shown.
            Dialogs.Start();
            source = Mail.NewFolder();
            output = Path.Combine(Mail.NewFolder(), "out");
            // The first message carries the attachment notes.txt, which the EML and TXT tests look
            // for.
            Mail.Mbox(source, "one", "Budget plan", "Bob <bob@example.com>", "numbers inside", "notes.txt");
            Mail.Mbox(source, "two", "Lunch", "Carol <carol@example.com>", "at noon");
        }

        /// <summary>Opens the conversion window over the two files and picks the target.</summary>
        private frmMainControl Open(int target, bool windowsPaths = false)
        {
            // The form is built directly, so the edition flags are set by hand here; both are set
            // to give the full target list.
            frmMainControl form = new frmMainControl();
            form.blProfessionalEd = true;
            form.blEnterpriseEd = true;
            // When windowsPaths is set, the parent and the name are joined with a backslash rather
            // than Path.Combine, so the form gets Windows-style paths; for example "/tmp/abc"
            // becomes "/tmp\abc", and each file becomes that plus "\name.mbox".
            string dir = windowsPaths ? Path.GetDirectoryName(source) + "\\" + Path.GetFileName(source) : source;
            form.strSourceDirectory = dir;
            // The files are added in sorted order so the messages are converted in a fixed order.
            foreach (string file in Directory.GetFiles(source, "*.mbox").OrderBy(f => f))
                form.srcMboxFiles.Add(windowsPaths ? dir + "\\" + Path.GetFileName(file) : file);
            form.Show();
            ComboBox box = (ComboBox)Dialogs.Field(form, "folderComboBox");
            // A different index is selected first, because WinForms raises no change event when
            // the index is set to the one already selected; for example, target 1 goes 2 then 1,
            // and target 5 goes 1 then 5.
            box.SelectedIndex = target == 1 ? 2 : 1;
            box.SelectedIndex = target;
            return form;
        }

        /// <summary>Clicks Start and waits for the worker and its closing messages.</summary>
        private static void Run(frmMainControl form, string path)
        {
            // A null path leaves the output box as the form filled it, which the desktop, Exchange
            // and signature tests rely on.
            if (path != null)
                ((TextBox)Dialogs.Field(form, "outputPathTextBox")).Text = path;
            ((Button)Dialogs.Field(form, "browseButton")).PerformClick();
            // Waits for exportThread to be set and then to stop. If the wait runs out, the failure
            // message lists every text the program showed.
            Assert.IsTrue(Dialogs.Until(() => { Thread t = (Thread)Dialogs.Field(form, "exportThread"); return t != null && !t.IsAlive; }, 60), string.Join(" | ", Dialogs.Shown));
            form.Close();
        }

        /// <summary>
        /// Opens the source folder in the main window, checks it and clicks the given Convert item;
        /// the conversion window that opens goes to the handler, which must close it.
        /// </summary>
        private void ThroughWizard(string item, Action<frmMainControl> handle)
        {
            // The Wizard opens the conversion window modally, so the test's work happens inside
            // the Dialogs.Modal callback that receives that window.
            Wizard wizard = new Wizard();
            wizard.Show();
            TreeView tree = (TreeView)Dialogs.Field(wizard, "treeView1");
            // Pick is set before Open is clicked, so the folder choice that the click asks for
            // receives the source folder.
            Dialogs.Pick(source);
            ((ToolStripButton)Dialogs.Field(wizard, "btnOpen")).PerformClick();
            // Waits until the tree has a root with at least one child, then checks that first
            // child as the folder to convert.
            Assert.IsTrue(Dialogs.Until(() => tree.Nodes.Count > 0 && tree.Nodes[0].Nodes.Count > 0));
            tree.Nodes[0].Nodes[0].Checked = true;
            Exception failure = null;
            // Exceptions are caught inside the callback and the form is closed, so the modal call
            // returns. The exception is rethrown only after the wizard is closed and disposed.
            Dialogs.Modal = form =>
            {
                try { handle((frmMainControl)form); }
                catch (Exception e) { failure = e; form.Close(); }
            };
            ((ToolStripItem)Dialogs.Field(wizard, item)).PerformClick();
            // Cleared so that later modal windows in the same test are not routed to this handler.
            Dialogs.Modal = null;
            wizard.Close();
            wizard.Dispose();
            if (failure != null)
                throw failure;
        }

        [Test]
        public void MainWindowPathsNameFilesBySourceAndRecreateSubfolders()
        {
            // Adds a third message one level down, in "sub", to check that the output recreates
            // the folder.
            Mail.Mbox(Directory.CreateDirectory(Path.Combine(source, "sub")).FullName, "three", "Deep", "Dan <dan@example.com>", "below");
            ThroughWizard("btnConvert", form =>
            {
                ((ComboBox)Dialogs.Field(form, "folderComboBox")).SelectedIndex = 1;
                Run(form, output);
            });
            // The output is nested under a folder named after the source folder, and "sub" is
            // recreated beneath it.
            string top = Path.Combine(output, Path.GetFileName(source));
            Assert.AreEqual("Budget plan", Aspose.Email.MailMessage.Load(Path.Combine(top, "one.msg")).Subject);
            Assert.AreEqual("Deep", Aspose.Email.MailMessage.Load(Path.Combine(top, "sub", "three.msg")).Subject);
        }

        [Test]
        public void ARootEndingInItsBackslashKeepsTheSubfolderNamesWhole()
        {
            Mail.Mbox(Directory.CreateDirectory(Path.Combine(source, "sub")).FullName, "three", "Deep", "Dan <dan@example.com>", "below");
            // Covers the PST, MSG, HTML and archive targets. Each writes to its own path: output +
            // target, with ".pst" added for target 0.
            foreach (int target in new[] { 0, 1, 6, 13 })
            {
                frmMainControl form = Open(target, true);
                // The root now ends in a backslash, and the extra file is named relative to it,
                // for example "/tmp\abc\" + "sub\three.mbox".
                form.strSourceDirectory += "\\";
                form.srcMboxFiles.Add(form.strSourceDirectory + "sub\\three.mbox");
                Run(form, output + target + (target == 0 ? ".pst" : ""));
            }
            StringAssert.Contains("name=\"sub\"", File.ReadAllText(output + "0.pst"));
            // The assertion requires exactly one subfolder named "sub". A name cut short by the
            // extra backslash, or any second folder, fails it. The archive target keeps its files
            // under "_output".
            foreach (string folder in new[] { output + "1", output + "6", Path.Combine(output + "13", "_output") })
                CollectionAssert.AreEqual(new[] { "sub" }, Directory.GetDirectories(folder).Select(Path.GetFileName));
        }

        [Test]
        public void FileMenuConvertOffersEveryTargetOfTheEdition()
        {
            int targets = -1;
            ThroughWizard("convertToolStripMenuItem", form =>
            {
                targets = ((ComboBox)Dialogs.Field(form, "folderComboBox")).Items.Count;
                form.Close();
            });
            // The number of entries the combo box offers when opened from the wizard's File menu.
            Assert.AreEqual(15, targets);
        }

        [Test]
        public void StartWithTheDefaultsWritesThePstOnTheDesktop()
        {
            string desktop = Mail.NewFolder();
            // The desktop location is redirected to a temporary folder, then cleared again after
            // the run.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            ThroughWizard("btnConvert", form => Run(form, null));
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
            // Single fails unless exactly one MBOX_*.pst was written to that desktop.
            StringAssert.Contains("Subject: Lunch", File.ReadAllText(Directory.GetFiles(desktop, "MBOX_*.pst").Single()));
        }

        [Test]
        public void DemoRunConvertsAtMost25FilesOfTheFolderAndTheNoticeSaysSo()
        {
            // 25 more files plus the two from SetUp make 27 in the folder, yet the store must hold
            // exactly 25 messages.
            for (int i = 0; i < 25; i++)
                Mail.Mbox(source, "more" + i, "More", "Dan <dan@example.com>", "text");
            ThroughWizard("btnConvert", form => Run(form, output + ".pst"));
            Assert.AreEqual(25, System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(output + ".pst"), "Subject: ").Count);
            // The demo notice is expected as the very next message after the summary.
            int summary = Dialogs.Shown.FindIndex(s => s.StartsWith("Completed file export"));
            Assert.AreEqual("*****Demo Version...Only 25 MBOX files converted from each checked folder", Dialogs.Shown[summary + 1]);
        }

        private string Written(string pattern, string dir = null)
        {
            // Joins the text of every file that matches, searched recursively and sorted by path,
            // so a test can search all the output at once; dir defaults to output.
            return string.Join("\n", Directory.GetFiles(dir ?? output, pattern, SearchOption.AllDirectories).OrderBy(f => f).Select(File.ReadAllText));
        }

        [Test]
        public void EmlTargetWritesEachMessageNamedByThePattern()
        {
            frmMainControl form = Open(2);
            ((ComboBox)Dialogs.Field(form, "exportTypeComboBox")).SelectedIndex = 1;
            Run(form, output);
            string eml = File.ReadAllText(Path.Combine(output, "Budget plan_2.3.2020.eml"));
            StringAssert.Contains("Subject: Budget plan", eml);
            StringAssert.Contains("notes.txt", eml);
            StringAssert.Contains("Subject: Lunch", File.ReadAllText(Path.Combine(output, "Lunch_2.3.2020.eml")));
        }

        [Test]
        public void MsgTargetWritesMessagesThatLoadBack()
        {
            Run(Open(1), output);
            string[] subjects = Directory.GetFiles(output, "*.msg").Select(f => Aspose.Email.MailMessage.Load(f).Subject).OrderBy(s => s).ToArray();
            CollectionAssert.AreEqual(new[] { "Budget plan", "Lunch" }, subjects);
        }

        [Test]
        public void FilesThatFailAreCountedInTheSummary()
        {
            frmMainControl form = Open(1);
            // A path that does not exist is added to the list, so exactly one file must fail.
            form.srcMboxFiles.Add(Path.Combine(source, "missing.mbox"));
            Run(form, output);
            Assert.IsTrue(Dialogs.Shown.Any(s => s.EndsWith("1 file(s) could not be converted")), string.Join(" | ", Dialogs.Shown));

            Dialogs.Shown.Clear();
            Mail.Mbox(Directory.CreateDirectory(Path.Combine(source, "sub")).FullName, "three", "Deep", "Dan <dan@example.com>", "below");
            // A plain file named "sub" is placed where the run would create the subfolder, so the
            // message from the source's "sub" cannot be written and counts as one failure.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(output + "2", Path.GetFileName(source))).FullName, "sub"), "");
            form = Open(10, true);
            // The path is built with backslashes to match the Windows-style root that Open(10,
            // true) gave the form.
            form.srcMboxFiles.Add(form.strSourceDirectory + "\\sub\\three.mbox");
            Run(form, output + "2");
            Assert.IsTrue(Dialogs.Shown.Any(s => s.StartsWith("Conversion Completed") && s.EndsWith("1 file(s) could not be converted")), string.Join(" | ", Dialogs.Shown));
        }

        [Test]
        public void PdfTargetWritesAPdfForEachMessage()
        {
            Run(Open(4), output);
            // Empty files are skipped. At least two PDFs must remain, each beginning with the %PDF
            // header.
            string[] pdfs = Directory.GetFiles(output, "*.pdf").Where(f => new FileInfo(f).Length > 0).ToArray();
            Assert.GreaterOrEqual(pdfs.Length, 2);
            Assert.IsTrue(pdfs.All(f => File.ReadAllText(f).StartsWith("%PDF")));
        }

        [Test]
        public void FoldersTargetWritesTheMessagesToAnMboxAndAddsToOneThatExists()
        {
            Run(Open(5), output);
            StringAssert.Contains("Subject: Budget plan", Written("*.mbox"));
            // A second run into the same output must add to the existing mbox, so the subject then
            // appears twice.
            Run(Open(5), output);
            Assert.AreEqual(2, System.Text.RegularExpressions.Regex.Matches(Written("*.mbox"), "Subject: Budget plan").Count);
        }

        [Test]
        public void MhtAndHtmlTargetsWriteTheMessageBodies()
        {
            Run(Open(6), output);
            StringAssert.Contains("numbers inside", Written("*.html"));
            // The MHT run uses output + "2", so its files are searched apart from the HTML run's
            // files.
            Run(Open(7), output + "2");
            StringAssert.Contains("Subject: Lunch", Written("*.mht", output + "2"));
        }

        [Test]
        public void TxtTargetWritesTheTextAndSavesAttachments()
        {
            string unnamed = Mail.Mbox(source, "three", "Unnamed", "Dan <dan@example.com>", "see file", "x.txt");
            // The name is stripped from the third message's attachment headers; Mbox returned its
            // path. The saved file must then be named "attachment".
            File.WriteAllText(unnamed, File.ReadAllText(unnamed).Replace("; name=x.txt", "").Replace("; filename=x.txt", ""));
            Run(Open(8), output);
            StringAssert.Contains("Subject: Budget plan", Written("*.txt"));
            StringAssert.Contains("Subject: Unnamed", Written("*.txt"));
            Assert.AreEqual("attached text", File.ReadAllText(Path.Combine(output, "Attachments", "notes.txt")));
            Assert.AreEqual("attached text", File.ReadAllText(Path.Combine(output, "Attachments", "attachment")));
        }

        [Test]
        public void DocAndWordTargetsWriteDocuments()
        {
            Run(Open(9), output);
            StringAssert.Contains("Budget plan", Written("*.doc"));
            Run(Open(10), output + "2");
            // Two .docx files must begin with "PK", the signature of a zip package.
            Assert.AreEqual(2, Directory.GetFiles(output + "2", "*.docx").Count(f => File.ReadAllText(f).StartsWith("PK")));
        }

        [Test]
        public void ExchangeTargetUploadsToTheMailboxAndRefusesABlankUserOrAFailedConnection()
        {
            string mailbox = Mail.NewFolder();
            // The mailbox location is redirected to a temporary folder; the uploads are then read
            // from the subfolder named for the user.
            Environment.SetEnvironmentVariable("EWS_MAILBOX_DIR", mailbox);
            frmMainControl form = Open(11);
            ((TextBox)Dialogs.Field(form, "exchangeUserTextBox")).Text = "ann";
            ((TextBox)Dialogs.Field(form, "exchangePasswordTextBox")).Text = "secret";
            Run(form, null);
            string uploaded = Written("*.eml", Path.Combine(mailbox, "ann"));
            StringAssert.Contains("Subject: Budget plan", uploaded);
            StringAssert.Contains("Subject: Lunch", uploaded);

            form = Open(11);
            ((Button)Dialogs.Field(form, "browseButton")).PerformClick();
            Assert.IsTrue(Dialogs.Until(() => Dialogs.Shown.Any(s => s.StartsWith("Please Select Proper Office 365 Account Details"))));
            form.Close();

            // A plain file named after the user "bo" is put in the mailbox folder, and that user's
            // connection must then fail.
            File.WriteAllText(Path.Combine(mailbox, "bo"), "");
            form = Open(11);
            ((TextBox)Dialogs.Field(form, "exchangeUserTextBox")).Text = "bo";
            ((TextBox)Dialogs.Field(form, "exchangePasswordTextBox")).Text = "secret";
            ((Button)Dialogs.Field(form, "browseButton")).PerformClick();
            Assert.IsTrue(Dialogs.Until(() => Dialogs.Shown.Contains("Please specify proper  MsExchange Server connection.")), string.Join(" | ", Dialogs.Shown));
            // After the failed connection, no worker may have been started.
            Assert.IsNull(Dialogs.Field(form, "exportThread"));
            form.Close();
        }

        [Test]
        public void NotesTargetKeepsTheMessagesInTheDatabase()
        {
            Run(Open(12), output + ".nsf");
            string database = File.ReadAllText(output + ".nsf");
            StringAssert.Contains("Budget plan", database);
            StringAssert.Contains("Lunch", database);
        }

        [Test]
        public void ArchiveTargetWritesTheOutputFolderButTheArchiveStaysLocked()
        {
            Run(Open(13), output);
            StringAssert.Contains("Subject: Lunch", Written("*.eml", Path.Combine(output, "_output")));
            // The _output folder must hold the messages, and no *_readme.txt may appear at the top
            // of output.
            Assert.IsEmpty(Directory.GetFiles(output, "*_readme.txt"));
        }

        [Test]
        public void SignatureTargetWritesIntoTheUserSubfolderOrWarns()
        {
            string config = Mail.NewFolder();
            // The config location is redirected to a temporary folder, so the signature folder is
            // first missing and is then created step by step.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            // Opening the form with target 14 is enough to show the warning, so no run is needed.
            Open(14).Close();
            Assert.Contains("MS Outlook email signature folder not exits", Dialogs.Shown);
            string signatures = Path.Combine(config, "Microsoft", "Signatures");
            Directory.CreateDirectory(signatures);
            Open(14).Close();
            Assert.Contains("user sub folder not found for ms outlook signature", Dialogs.Shown);
            Directory.CreateDirectory(Path.Combine(signatures, "ann_Files"));
            Run(Open(14, true), null);
            StringAssert.Contains("Subject: Budget plan", Written("*", Path.Combine(signatures, "ann_Files")));
            // A second run into the same user folder must add to what is there, so "Lunch" then
            // appears twice.
            Run(Open(14, true), null);
            Assert.AreEqual(2, System.Text.RegularExpressions.Regex.Matches(Written("*", Path.Combine(signatures, "ann_Files")), "Subject: Lunch").Count);
        }

        [Test]
        public void PstTargetKeepsEveryMessageInTheStore()
        {
            Run(Open(0), output + ".pst");
            string store = File.ReadAllText(output + ".pst");
            StringAssert.Contains("kind=\"Inbox\"", store);
            StringAssert.Contains("Subject: Budget plan", store);
            StringAssert.Contains("Subject: Lunch", store);
        }

        [Test]
        public void BrowsingPicksTheStoreFileOrMakesATimestampedOutputFolder()
        {
            frmMainControl form = Open(0);
            // Browsing with target 0 must take the picked .pst path as the output, and Run is
            // given null so that path is kept.
            Dialogs.Pick(output + ".pst");
            ((Button)Dialogs.Field(form, "browseButton2")).PerformClick();
            Run(form, null);
            StringAssert.Contains("Subject: Lunch", File.ReadAllText(output + ".pst"));

            Directory.CreateDirectory(output);
            form = Open(2);
            Dialogs.Pick(output);
            ((Button)Dialogs.Field(form, "browseButton2")).PerformClick();
            Run(form, null);
            // For target 2, picking an existing folder must create exactly one new subfolder
            // inside it, whose name starts with "output_".
            string folder = Directory.GetDirectories(output).Single();
            StringAssert.StartsWith("output_", Path.GetFileName(folder));
            StringAssert.Contains("Subject: Budget plan", Written("*.eml", folder));
        }

        [Test]
        public void CancellingARunStopsItBeforeTheRemainingFiles()
        {
            // With 42 files, the worker is still running when Cancel is clicked.
            for (int i = 0; i < 40; i++)
                Mail.Mbox(source, "more" + i, "More", "Dan <dan@example.com>", "text");
            frmMainControl form = Open(2);
            ((TextBox)Dialogs.Field(form, "outputPathTextBox")).Text = output;
            Button start = (Button)Dialogs.Field(form, "browseButton");
            start.PerformClick();
            // While a run is in progress, the Start button shows "&Cancel", and a second click
            // asks for confirmation.
            Assert.AreEqual("&Cancel", start.Text);
            start.PerformClick();
            Assert.Contains("Do you wish to cancel the Migration process?", Dialogs.Shown);
            Assert.IsTrue(Dialogs.Until(() => !((Thread)Dialogs.Field(form, "exportThread")).IsAlive, 60));
            form.Close();
            // At least one file must be left unconverted after the cancel.
            Assert.Less(Directory.GetFiles(output, "*.eml").Length, 42);
        }

        [Test]
        public void ClosingAsksOnceAndStaysOpenUnlessConfirmed()
        {
            bool stayed = false, closed = false;
            ThroughWizard("btnConvert", form =>
            {
                // Answering No must keep the window open; answering Yes on the second close must
                // hide it. Both closes ask the same question.
                Dialogs.Answer = DialogResult.No;
                form.Close();
                stayed = form.Visible;
                Dialogs.Answer = DialogResult.Yes;
                form.Close();
                closed = !form.Visible;
            });
            Assert.IsTrue(stayed);
            Assert.IsTrue(closed);
            Assert.AreEqual(2, Dialogs.Shown.Count(s => s == "Are you sure you want to exit?"));
        }

        [Test]
        public void EachEditionKeepsItsPartOfTheTargetList()
        {
            // Each triple gives the professional flag, the enterprise flag and the expected number
            // of targets: 4, 11 or 15.
            foreach (int[] edition in new[] { new[] { 0, 0, 4 }, new[] { 1, 0, 11 }, new[] { 1, 1, 15 } })
            {
                frmMainControl form = new frmMainControl { blProfessionalEd = edition[0] == 1, blEnterpriseEd = edition[1] == 1, blDemo = true };
                form.Show();
                Assert.AreEqual(edition[2], ((ComboBox)Dialogs.Field(form, "folderComboBox")).Items.Count);
                Assert.IsFalse(((Button)Dialogs.Field(form, "stopButton")).Visible);
                form.Close();
            }
        }

        [Test]
        public void DemoModeShowsTheTrialNoticeAfterTheSummary()
        {
            frmMainControl form = Open(5);
            // Demo mode is switched on after Open, and the notice must follow the "Conversion
            // Completed" summary.
            form.blDemo = true;
            Run(form, output);
            int summary = Dialogs.Shown.FindIndex(s => s.StartsWith("Conversion Completed"));
            Assert.AreEqual("*****Demo Version...Only 10 MBOX files converted from 1 Mailbox", Dialogs.Shown[summary + 1]);
        }

        [Test]
        public void StartWithNoFilesWarns()
        {
            // The form is built with no source files, so Start must warn that no mailbox is
            // present.
            frmMainControl form = new frmMainControl();
            form.Show();
            ((Button)Dialogs.Field(form, "browseButton")).PerformClick();
            Assert.IsTrue(Dialogs.Until(() => Dialogs.Shown.Contains("No Mail Box Present at selected folder"), 10));
            form.Close();
        }
    }
}
