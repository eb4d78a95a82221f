/*
 * Exercises the Wizard main window against a temp folder holding two mbox files. Setup shows the
 * window and waits for its drive tree, and Select adds a node tagged with the folder and waits for
 * readThread to list the messages. Tests click toolbar buttons and menu items or call private
 * handlers by reflection. Dialogs records and answers message boxes and passes every other modal
 * window to the handler in Dialogs.Modal. Teardown resets both settings so that the closing
 * question is answered Yes and no handler left over from a test intercepts it.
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
    /// Windows Forms controls and modal dialogs need a single-threaded apartment.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class WizardTests
    {
        private Wizard wizard;
        private TreeView tree;
        private ListView list;
        private string folder;

        [SetUp]
        public void Open()
        {
            Dialogs.Start();
            folder = Mail.NewFolder();
            Mail.Mbox(folder, "one", "Budget plan", "Bob <bob@example.com>", "numbers inside", "notes.txt");
            Mail.Mbox(folder, "two", "Lunch", "Carol <carol@example.com>", "at noon");
            wizard = new Wizard();
            wizard.Show();
            // Both controls are private fields, fetched once after Show.
            tree = (TreeView)Dialogs.Field(wizard, "treeView1");
            list = (ListView)Dialogs.Field(wizard, "listView1");
            // Pumps until the tree has its first root, under which the tests add their folder
            // node.
            Assert.IsTrue(Dialogs.Until(() => tree.Nodes.Count > 0));
        }

        [TearDown]
        public void Close()
        {
            // Resets both settings so a leftover No or window handler cannot keep the window open
            // or swallow a dialog during Close.
            Dialogs.Answer = DialogResult.Yes;
            Dialogs.Modal = null;
            // The exit and closing tests may already have closed the window. Closing a modeless
            // form disposes it, so Close is not called twice.
            if (!wizard.IsDisposed)
                wizard.Close();
            wizard.Dispose();
        }

        private T Control<T>(string name)
        {
            return (T)Dialogs.Field(wizard, name);
        }

        /// <summary>Adds the folder to the tree, selects it and waits for the reading thread.</summary>
        private TreeNode Select()
        {
            // The node's Tag carries the folder path. Selecting the node starts the reading
            // thread.
            TreeNode node = new TreeNode("mail") { Tag = folder };
            tree.Nodes[0].Nodes.Add(node);
            tree.SelectedNode = node;
            Assert.IsTrue(Dialogs.Until(() => !Control<Thread>("readThread").IsAlive));
            return node;
        }

        private ListViewItem Row(string subject)
        {
            // Sub-item 5 is the subject column. Single throws unless exactly one row matches.
            return list.Items.Cast<ListViewItem>().Single(item => item.SubItems[5].Text == subject);
        }

        /// <summary>Selects the message with the attachment, which fills the preview and attachment list.</summary>
        private ListView SelectMessage()
        {
            Select();
            // Selecting a row fills the preview, and the wait ends when the single attachment is
            // listed.
            Row("Budget plan").Selected = true;
            ListView attachments = Control<ListView>("listView2");
            Assert.IsTrue(Dialogs.Until(() => attachments.Items.Count == 1));
            return attachments;
        }

        [Test]
        public void StartsInDemoModeWithTheDemoTitleAndTheDriveTree()
        {
            // The title must equal lookup entry 13008, the demo flag must be set, and the first
            // entry under the root must be "Desktop".
            Assert.AreEqual(Bootstrap.StringLookup.Get(13008), wizard.Text);
            Assert.IsTrue((bool)Dialogs.Field(wizard, "blDemo"));
            Assert.AreEqual("Desktop", tree.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void OpeningARootFolderShowsItWithItsSubfolders()
        {
            // The subfolder lets the test check that opening a folder also lists its children.
            Directory.CreateDirectory(Path.Combine(folder, "inbox"));
            // The folder browser opened by btnOpen is answered with the temp folder.
            Dialogs.Pick(folder);
            Control<ToolStripButton>("btnOpen").PerformClick();
            Assert.IsTrue(Dialogs.Until(() => tree.Nodes.Count > 0 && tree.Nodes[0].Nodes.Count > 0));
            TreeNode node = tree.Nodes[0].Nodes[0];
            // The new node's Tag holds the full path.
            Assert.AreEqual(folder, node.Tag);
            Assert.AreEqual("inbox", node.Nodes.Cast<TreeNode>().Single().Text);
        }

        [Test]
        public void SelectingAFolderListsItsMessages()
        {
            Select();
            Assert.AreEqual(2, list.Items.Count);
            ListViewItem row = Row("Budget plan");
            // Image 0 marks the message with an attachment, and image 1 marks the other.
            Assert.AreEqual(0, row.ImageIndex);
            // Column 3 shows the sender's address and column 4 the recipient's display name.
            Assert.AreEqual("alice@example.com", row.SubItems[3].Text);
            Assert.AreEqual("Bob", row.SubItems[4].Text);
            Assert.AreEqual(1, Row("Lunch").ImageIndex);
            // Column 1 numbers the rows from 1.
            CollectionAssert.AreEquivalent(new[] { "1", "2" }, list.Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text));
            Assert.AreEqual("Message Cnt: 2", Control<ToolStripStatusLabel>("msgCnt").Text);
        }

        [Test]
        public void StoppingTheReadingListsNothingAndDisablesStop()
        {
            // Stop is clicked before any reading and shows one message box, whose text is not
            // checked.
            Control<ToolStripButton>("btnStop").PerformClick();
            Assert.AreEqual(1, Dialogs.Shown.Count);
            Select();
            Assert.AreEqual(0, list.Items.Count);
            Assert.IsFalse(Control<ToolStripButton>("btnStop").Enabled);
            // After the stop, the next read lists nothing, Stop stays disabled and
            // sessionCancelled is back to false.
            Assert.IsFalse((bool)Dialogs.Field(wizard, "sessionCancelled"));
        }

        [Test]
        public void SelectingAMessageShowsItsHeadersAndAttachmentsOrWarnsWithNoneSelected()
        {
            // The handler runs with no row selected and null arguments, and warns with lookup
            // entry 13661.
            Dialogs.Call(wizard, "lvMessages_MouseDoubleClick", null, null);
            CollectionAssert.AreEqual(new[] { Bootstrap.StringLookup.Get(13661) }, Dialogs.Shown);
            ListView attachments = SelectMessage();
            Assert.AreEqual("notes.txt", attachments.Items[0].Text);
            // The header labels join a name and a value with " : ".
            Assert.AreEqual("To : Bob", Control<Label>("lblTo").Text);
            Assert.AreEqual("Subject : Budget plan", Control<Label>("lblMessage").Text);
        }

        [Test]
        public void SavesOneAttachmentAndAllAttachmentsIntoANewFolder()
        {
            ListView attachments = SelectMessage();
            string target = Path.Combine(Mail.NewFolder(), "notes.txt");
            // The attachments tab is selected before saving.
            Control<TabControl>("tabControl1").SelectedTab = Control<TabPage>("tabPageAttachments");
            attachments.Items[0].Selected = true;
            // A file path makes Pick put the whole path into the save dialog's file-name box in
            // place of the default name.
            Dialogs.Pick(target);
            Dialogs.Call(wizard, "SaveAttachment_Click", null, EventArgs.Empty);
            StringAssert.Contains("attached text", File.ReadAllText(target));

            string all = Mail.NewFolder();
            // A folder path answers the folder browser opened to save all attachments.
            Dialogs.Pick(all);
            Dialogs.Call(wizard, "SaveMessageFile_Click", null, EventArgs.Empty);
            string saved = Directory.GetFiles(all, "notes.txt", SearchOption.AllDirectories).Single();
            // The attachments land in a new subfolder whose name begins with "emailAttachments_".
            StringAssert.StartsWith("emailAttachments_", Path.GetFileName(Path.GetDirectoryName(saved)));
            StringAssert.Contains("attached text", File.ReadAllText(saved));
        }

        [Test]
        public void ChecksMessagesByKindChecksChildFoldersAndSortsByColumn()
        {
            TreeNode node = Select();
            ToolStripItemCollection menu = Control<ContextMenuStrip>("contextMenuMessages").Items;
            // Menu item 0 checks every message, item 1 clears all checks, and item 2 checks only
            // the message without an attachment.
            menu[0].PerformClick();
            Assert.IsTrue(list.Items.Cast<ListViewItem>().All(item => item.Checked));
            menu[1].PerformClick();
            Assert.IsFalse(list.Items.Cast<ListViewItem>().Any(item => item.Checked));
            menu[2].PerformClick();
            CollectionAssert.AreEqual(new[] { "Lunch" }, list.Items.Cast<ListViewItem>().Where(item => item.Checked).Select(item => item.SubItems[5].Text));

            // Checking or clearing a folder node sets its child nodes the same way.
            TreeNode child = node.Nodes.Add("child");
            node.Checked = true;
            Assert.IsTrue(child.Checked);
            node.Checked = false;
            Assert.IsFalse(child.Checked);

            // The first click on a column sorts it descending, the next ascending.
            Dialogs.Call(wizard, "lvMessages_ColumnClick", list, new ColumnClickEventArgs(5));
            // Descending by subject puts "Lunch" before "Budget plan".
            Assert.AreEqual("Lunch", list.Items[0].SubItems[5].Text);
            Dialogs.Call(wizard, "lvMessages_ColumnClick", list, new ColumnClickEventArgs(5));
            Assert.AreEqual("Budget plan", list.Items[0].SubItems[5].Text);
        }

        [Test]
        public void SearchOpensOverTheListedMessagesOrWarnsWithNoTree()
        {
            Select();
            // A value of -1 shows that the handler never ran.
            int searched = -1;
            Dialogs.Modal = form =>
            {
                // The search window receives both listed messages. The handler then cancels it so
                // the click returns.
                searched = ((System.Collections.Generic.List<string>)Dialogs.Field(form, "_Messages")).Count;
                form.DialogResult = DialogResult.Cancel;
            };
            Control<ToolStripButton>("btnSearch").PerformClick();
            Assert.AreEqual(2, searched);
            searched = -1;
            // Context menu item 3 opens the same search window.
            Control<ContextMenuStrip>("contextMenuMessages").Items[3].PerformClick();
            Assert.AreEqual(2, searched);

            // An empty tree makes the search button warn with the text below and open no window.
            tree.Nodes.Clear();
            Control<ToolStripButton>("btnSearch").PerformClick();
            CollectionAssert.AreEqual(new[] { "Please select atleast one file in folder to browse." }, Dialogs.Shown);
        }

        [Test]
        public void ConvertHandsAtMost25FilesOfACheckedFolderToTheConversionWindowOrWarns()
        {
            TreeNode node = Select();
            ToolStripButton convert = Control<ToolStripButton>("btnConvert");
            convert.PerformClick();
            // No folder is checked yet, so Convert only warns.
            StringAssert.StartsWith("Kindly select atleast one top level file", Dialogs.Shown.Single());

            // The folder now holds 32 files, yet the conversion window receives 25.
            for (int i = 0; i < 30; i++)
                Mail.Mbox(folder, "more" + i, "More", "Dan <dan@example.com>", "text");
            node.Checked = true;
            int handed = -1;
            Dialogs.Modal = form =>
            {
                // The modal window is cast to the conversion form to read its list of source
                // files.
                handed = ((frmMainControl)form).srcMboxFiles.Count;
                form.DialogResult = DialogResult.Cancel;
            };
            convert.PerformClick();
            Assert.AreEqual(25, handed);
        }

        [Test]
        public void TheNumberColumnSortsAsNumbers()
        {
            // Twelve messages are listed. A numeric descending sort puts 12 first, while a text
            // sort would put "9" first.
            for (int i = 0; i < 10; i++)
                Mail.Mbox(folder, "more" + i, "More", "Dan <dan@example.com>", "text");
            Select();
            Dialogs.Call(wizard, "lvMessages_ColumnClick", list, new ColumnClickEventArgs(1));
            CollectionAssert.AreEqual(Enumerable.Range(1, 12).Reverse().Select(n => n.ToString()), list.Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text));
        }

        [Test]
        public void ExitAnsweredYesClosesTheWindowAfterOneQuestion()
        {
            // The test is marked inconclusive when any process name contains "replace".
            Assume.That(System.Diagnostics.Process.GetProcesses().All(p => !p.ProcessName.ToLower().Contains("replace")));
            Control<ToolStripMenuItem>("exitToolStripMenuItem").PerformClick();
            // The one Yes answer hides the window.
            Assert.IsFalse(wizard.Visible);
            StringAssert.StartsWith("Do you wish to terminate", Dialogs.Shown.Single());
        }

        [Test]
        public void AboutOpensItsDialog()
        {
            string opened = null;
            Dialogs.Modal = form =>
            {
                // Records the type name of the modal window, then cancels it.
                opened = form.GetType().Name;
                form.DialogResult = DialogResult.Cancel;
            };
            Control<ToolStripMenuItem>("aboutToolStripMenuItem").PerformClick();
            Assert.AreEqual("About", opened);
        }

        [Test]
        public void ClosingAsksAndStaysOpenUnlessConfirmed()
        {
            // A No answer keeps the window open after the question, and Yes lets the next Close
            // hide it.
            Dialogs.Answer = DialogResult.No;
            wizard.Close();
            Assert.IsTrue(wizard.Visible);
            StringAssert.StartsWith("Do you wish to terminate", Dialogs.Shown.Single());
            Dialogs.Answer = DialogResult.Yes;
            wizard.Close();
            Assert.IsFalse(wizard.Visible);
        }
    }
}
