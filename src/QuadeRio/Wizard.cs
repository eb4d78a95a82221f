/*
 * This form lets the user browse folders for .mbox files, preview their messages and hand checked
 * folders to a conversion dialog. At load the license state is read from the registry, which sets
 * the edition flags and the window title, and a worker thread then runs ListDrives to build the
 * folder tree. That tree holds the Desktop and every logical drive, or only the folder picked with
 * Open, and is attached to treeView1 through Invoke. Selecting a tree node starts readThread,
 * which loads each top-level *.mbox file of that folder into listView1 and records its path in
 * ListCurrentFiles. The handlers for a selected row reload the file from that list by the row's
 * number column to fill the preview, the header and the attachment list. Checking tree nodes marks
 * folders whose .mbox files GetSelectedPath collects for frmMainControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;
using Aspose.Email;
using Aspose.Email.Mapi;
using FolderSelect;
using Bootstrap;

namespace QuadeRio
{
    public class Wizard : Form
    {
        /// <summary>
        /// Set by ValidateProductLicense and handed to frmMainControl only by
        /// ToolMessages_Convert_Click.
        /// </summary>
        bool blEnterpriseEd = false;
        /// <summary>
        /// Set by the Stop prompt, polled by ReadFromMbox before each file, and cleared again by
        /// ResetStopButton once a read ends.
        /// </summary>
        bool sessionCancelled = false;
        /// <summary>
        /// False until the user picks a folder with Open; after that it is never set back, so every
        /// later ListDrives run builds only that folder's node.
        /// </summary>
        bool blFileSystem = false;
        /// <summary>
        /// Path returned by the folder dialog; used as the single tree root and as the converter's
        /// source directory while blFileSystem is true.
        /// </summary>
        string strFolderDir;
        /// <summary>
        /// True unless ValidateProductLicense finds a non-empty LK2 value; in demo mode
        /// GetSelectedPath takes at most 25 files per folder.
        /// </summary>
        bool blDemo = false;
        bool blProfessionalEd = false;
        /// <summary>
        /// Runs ListDrives so building the tree, which walks every Desktop subfolder, does not
        /// block the UI thread.
        /// </summary>
        Thread workThread;
        /// <summary>
        /// The thread running ReadFromMbox for the selected folder; the select, convert and stop
        /// handlers check IsAlive and suspend it while they show a prompt.
        /// </summary>
        Thread readThread;
        /// <summary>
        /// Written by the read thread for each file it loads, so after a read it holds the last
        /// file that loaded without error.
        /// </summary>
        MailMessage eMessage;
        MapiMessage messageMsg;
        /// <summary>
        /// Tag of the node last selected; the read thread's delegate reads this field when it runs,
        /// rather than taking the path as an argument.
        /// </summary>
        string selectedFolderPath;
        /// <summary>
        /// Incremented on the UI thread once for each row ReadFromMbox adds.
        /// </summary>
        int addedItemCount = 0;
        /// <summary>
        /// The machine-name root; ListDrives fills its children on the worker thread before
        /// AddRootNode2TreeView attaches it, and the Open handler clears and reuses the same node.
        /// </summary>
        TreeNode rootNode;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.IO.FileSystemWatcher fileSystemWatcher1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnConvert;
        private System.Windows.Forms.ToolStripButton btnStop;
        private System.Windows.Forms.ToolStripButton btnBuyNow;
        private System.Windows.Forms.ToolStripButton btnRegister;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ContextMenuStrip contextMenuMessages;
        private System.Windows.Forms.ToolStripMenuItem messagesMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem messagesMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem messagesMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem messagesMenuItem4;
        private System.Windows.Forms.ContextMenuStrip contextMenuAttachments;
        private System.Windows.Forms.ToolStripMenuItem saveAttachmentMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileAttachment;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuNotify;
        private System.Windows.Forms.ToolStripMenuItem exitNotifyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem convertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panelAddresses;
        private System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.Label lblBCC;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.Label lblCC;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private ExtendedListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPagePreview;
        private System.Windows.Forms.WebBrowser wb_Preview;
        private System.Windows.Forms.TabPage tabPageAttachments;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblDetails;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label dateLastModified;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel msgCnt;
        private System.Windows.Forms.ToolStripStatusLabel statusLastModified;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ListView listView2;
        private System.Windows.Forms.ImageList imageListAttachments;
        private System.Windows.Forms.ImageList imageListMessages;
        private System.Windows.Forms.ImageList imageListTree;
        private System.Windows.Forms.ToolStripButton btnOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.Panel panelSaveAttachments;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripMenuItem websiteToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btnSearch;
        private System.Windows.Forms.ToolStripMenuItem helpContentsToolStripMenuItem;

        /// <summary>
        /// Paths of the loaded files in load order; entry i belongs to the row whose number column
        /// shows i + 1, which is how the selection and save handlers find a row's file even after
        /// sorting.
        /// </summary>
        List<string> ListCurrentFiles = new List<string>();
        /// <summary>
        /// Kept parallel to listView2: row i of the attachment list is ListOfAttachments[i].
        /// </summary>
        List<MapiAttachment> ListOfAttachments = new List<MapiAttachment>();
        string applicationTitle = string.Empty;
        string RegCode = string.Empty;
        string strMessageBoxCaption = string.Empty;

        /// <summary>
        /// Used by ResetStopButton to marshal itself onto the UI thread.
        /// </summary>
        private delegate void RefreshDelegate();

        public Wizard()
        {
            InitializeComponent();
            // The form starts maximized, so these positions repeat the maximized branch of
            // Wizard_Resize, which has not yet run.
            this.label8.Location = new System.Drawing.Point(350, 16);
            this.tabControl1.Location = new System.Drawing.Point(0, 110);
            this.tabControl1.Height = 535;

            this.linkLabel1.Location = new System.Drawing.Point(1200, 24);

            this.panelAddresses.Size = new System.Drawing.Size(450, 120);
            // Image index 0 for the root; Tag stays null, which the draw, expand and select
            // handlers meet as a caught exception.
            rootNode = new TreeNode(Environment.MachineName, 0, 0);
        }

        // ABOUT ===============================================================
        private void MenuItem_About_Click(object sender, EventArgs e)
        {
            // Modal, so the main window waits until the dialog closes.
            new About().ShowDialog();
        }

        // GET MY DESKTOP ======================================================
        private void GetMyDesktop()
        {
            // The Desktop node uses image 7 and carries the Desktop path as Tag, so the child
            // paths built by PopulateTreeView start from it.
            TreeNode myComputer = new TreeNode("Desktop", 7, 7);
            DirectoryInfo dirInfo = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            myComputer.Tag = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            
            // Unlike the drives, the whole Desktop tree is built at once here, with no
            // placeholders, so treeView1_AfterExpand finds real children under it and leaves them
            // in place.
            foreach (var dir in dirInfo.EnumerateDirectories())
            {
                PopulateTreeView(dir, myComputer);
            }
            // Inserting at index 0 places Desktop before the drives, which makes it the node
            // AddRootNode2TreeView expands.
            rootNode.Nodes.Insert(0, myComputer);
        }

        // Populate TreeView with Desktop ====================================================
        private void PopulateTreeView(DirectoryInfo dir, TreeNode parent)
        {
            // Subfolders are read before the node is created; an exception such as a denied access
            // is not caught here and propagates to the caller.
            DirectoryInfo[] array = dir.GetDirectories();
            TreeNode child = new TreeNode(dir.Name, 2, 2);
            // Tags are built by joining the parent Tag and the folder name with a backslash; a
            // parent tagged "...\Desktop" with child "Docs" gives "...\Desktop\Docs".
            child.Tag = parent.Tag + @"\" + dir.Name;

            parent.Nodes.Add(child);

            // A leaf folder ends the recursion after its node is added.
            if (array.Length == 0)
            {
                return;
            }
            foreach (DirectoryInfo parent1 in array)
            {
                this.PopulateTreeView(parent1, child);
            }
        }

        // <<<<<< Uncheck all SUB_NODES >>>>>>>
        private void ToolMessages_UncheckAll_Click(object sender, EventArgs e)
        {
            // Both branches below clear the check, so every row ends unchecked whatever its image.
            ListViewItem item;

            // The enumerator is walked by hand and disposed in finally, in the same way a foreach
            // loop would.
            System.Collections.IEnumerator NodeCollections = this.listView1.Items.GetEnumerator();
            try
            {
                while (NodeCollections.MoveNext())
                {
                    item = (ListViewItem)NodeCollections.Current;

                    if ((item.ImageIndex == 1) || (item.ImageIndex == 3))
                    {
                        item.Checked = false;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }
            }
            finally
            {
                IDisposable d = NodeCollections as IDisposable;

                if (d != null)
                {
                    d.Dispose();
                }
            }

        }

        // LIST DRIVES =========================================================
        private void ListDrives()
        {
            // Runs on workThread; the old file list is emptied because the tree it belonged to is
            // being rebuilt.
            ListCurrentFiles.Clear();
            if (blFileSystem)
            {
                // Folder mode builds one node tagged with the chosen path, image 2.
                TreeNode msgNode = new TreeNode(strFolderDir, 2, 2);
                msgNode.Tag = strFolderDir;
                TreeNode texNode = msgNode;
                texNode.Text = strFolderDir;
                // The empty child is a placeholder that shows an expand arrow;
                // treeView1_AfterExpand replaces it with real subfolders on first expand.
                texNode.Nodes.Add("");

                rootNode.Nodes.Add(texNode);
            }
            else
            {
                GetMyDesktop();
                int ImageIndex;
                // Each entry has the form "C:\", and that three-character Tag is what
                // WizardTreeView_DrawNode uses to hide a drive's check box.
                foreach (string drive in Environment.GetLogicalDrives())
                {
                    DriveInfo Drive = new DriveInfo(drive);

                    // Every branch of this switch assigns image 4, so all drive types look the
                    // same.
                    switch (Drive.DriveType)
                    {
                        case DriveType.Unknown:
                            ImageIndex = 4;
                            break;

                        case DriveType.NoRootDirectory:
                            ImageIndex = 4;
                            break;

                        default:
                            ImageIndex = 4;
                            break;

                        case DriveType.Network:
                            ImageIndex = 4;
                            break;

                        case DriveType.CDRom:
                            ImageIndex = 4;
                            break;
                    }
                    TreeNode driveNode = new TreeNode(Drive.Name, ImageIndex, ImageIndex);
                    driveNode.Tag = drive;

                    // Only a ready drive gets its volume label and a placeholder child; a drive
                    // that is not ready, such as an empty optical drive, is listed with no expand
                    // arrow.
                    if (Drive.IsReady)
                    {
                        driveNode.Text = Drive.Name + Drive.VolumeLabel;

                        driveNode.Nodes.Add("");
                    }

                    rootNode.Nodes.Add(driveNode);
                }
            }
            // Tree controls may only be touched on the UI thread, so the finished root is attached
            // through Invoke, which blocks this worker until that is done.
            this.Invoke(new MethodInvoker(AddRootNode2TreeView));
        }

        // HANDLES STATUS BAR AND CREATES THE TREEVIEW STRUCTURE ===============
        private void Wizard_Load(object sender, EventArgs e)
        {
            //Get the result of the license check.
            bool licenseValidated = this.ValidateProductLicense();
            // The mail library license is applied before any message is loaded.
            SetAsposeLicense();

            workThread = new Thread(new ThreadStart(ListDrives));
            // Tree building moves off the UI thread so the window can appear while the Desktop
            // folders are walked.
            workThread.Start();
        }

        // APPLY THE MAIL LIBRARY LICENSE =======================================
        private void SetAsposeLicense()
        {
            // The license text comes from the string table and is fed to the library as a UTF-8
            // memory stream.
            string licenseText = StringLookup.Get(4945);
            byte[] licenseBytes = Encoding.UTF8.GetBytes(licenseText);
            MemoryStream licenseStream = new MemoryStream(licenseBytes);
            new Aspose.Email.License().SetLicense(licenseStream);
        }

        // RESIZE AND CENTER APPLICATION ON SCREEN ==========================
        private void Wizard_Resize(object sender, EventArgs e)
        {
            // Maximized and minimized share one set of positions; only the normal state re-centers
            // the window and uses the narrower layout.
            if (WindowState != FormWindowState.Normal)
            {
                this.tabControl1.Size = new System.Drawing.Size(269, 520);
                this.label8.Location = new System.Drawing.Point(350, 16);
                this.linkLabel1.Location = new System.Drawing.Point(1200, 24);

                this.panelAddresses.Size = new System.Drawing.Size(450, 120);
                this.label5.Location = new System.Drawing.Point(166, 8);
            }
            else
            {
                CenterToScreen();
                this.tabControl1.Size = new System.Drawing.Size(269, 280);
                this.label8.Location = new System.Drawing.Point(180, 16);
                this.tabControl1.Location = new System.Drawing.Point(0, 110);
                this.linkLabel1.Location = new System.Drawing.Point(650, 24);

                this.panelAddresses.Size = new System.Drawing.Size(450, 120);
                this.label5.Location = new System.Drawing.Point(75, 8);
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the components container, which owns the image lists, context menus and
            // notify icon created in InitializeComponent.
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        //======================================
        //('Make sure all other instances of 
        //' the application is shut down before
        //2 occur...
        //======================================
        private void ToolMessages_Exit_Click(object sender, EventArgs e)
        {
            // This prompt matches the one in Wizard_FormClosing.
            string result = "Do you wish to terminate all process for this application, can conflict with operations of the software running under the copy ?";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;

            DialogResult btnResult;

            // Displays the MessageBox.
            btnResult = MessageBox.Show(result, strMessageBoxCaption, buttons, MessageBoxIcon.Question);

            if (btnResult == DialogResult.Yes)
            {
                // On Yes, every running process whose lower-cased name contains "replace" is
                // killed.
                Process[] p = Process.GetProcesses();
                foreach (Process myProcess in p)
                {
                    string LName = myProcess.ProcessName.ToLower();
                    if (LName.Contains("replace"))
                    {
                        myProcess.Kill();
                    }

                }
                // The closing handler is detached first so that Close does not show the same
                // prompt a second time.
                this.FormClosing -= new System.Windows.Forms.FormClosingEventHandler(this.Wizard_FormClosing);
                Close();
            }
        }

        /// <summary>
        /// Same checks as ToolMessages_Convert_Click, but it does not set the enterprise flag on
        /// the dialog and passes paths unchanged.
        /// </summary>
        private void ToolMessages_Execute_Click(object sender, EventArgs e)
        {
            try
            {
                string result;
                MessageBoxButtons buttons;

                // The tree is empty only before AddRootNode2TreeView has run or just after Open
                // has cleared it.
                if (treeView1.Nodes.Count == 0)
                {
                    result = "Only Devices which contain Files can be selected. Please use a root drive as source, not a folder.";
                    buttons = MessageBoxButtons.OK;

                    MessageBox.Show(result, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                    return;
                }

                // The read thread is suspended while the notice is up so the list does not change
                // underneath it, then resumed, and the click is refused.
                if ((readThread != null) && readThread.IsAlive)
                {
                    readThread.Suspend();
                    result = "Please wait for processing all the file in the current directory";
                    buttons = MessageBoxButtons.OK;
                    MessageBox.Show(result, strMessageBoxCaption, buttons, MessageBoxIcon.Hand);

                    readThread.Resume();

                    return;
                }

                // Gathers the .mbox paths under every checked node; the demo cap of 25 per folder
                // applies here.
                List<string> ListSelectedPath = GetSelectedPath(treeView1.Nodes);

                if (ListSelectedPath.Count == 0)
                {
                    result = "Kindly select atleast one top level file in any folder/directory to proceed with Conversions";
                    buttons = MessageBoxButtons.OK;

                    MessageBox.Show(result, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                    return;
                }

                frmMainControl frm = new frmMainControl();

                if (blFileSystem == true)
                    frm.strSourceDirectory = strFolderDir;
                else
                    frm.strSourceDirectory = "";


                frm.ListSelectedPath = ListSelectedPath;
                frm.blProfessionalEd = blProfessionalEd;
                frm.blDemo = blDemo;
                frm.strApplicationTitle = applicationTitle;
                frm.strMessageBoxCaption = strMessageBoxCaption;

                // Each selected path is added again to the dialog's file list as well as being
                // passed as ListSelectedPath.
                for (int i = 0; i < ListSelectedPath.Count; i++)
                {
                    frm.srcMboxFiles.Add(ListSelectedPath[i]);
                }

                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                // Any exception ends the click silently.
                return;
            }
        }

        // CUSTOM DRAW TREEVIEW DRIVES ==============================================
        private void WizardTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // The level-0 node is the machine root, which never gets a check box.
            if (e.Node.Level == 0)
            {
                e.Node.HideCheckBox();
            }

            try
            {
                // A three-character Tag such as "C:\" marks a drive root, which also loses its
                // check box; a placeholder child has a null Tag, so ToString throws and the catch
                // skips it.
                if (e.Node.Tag.ToString().Length == 3)
                {
                    e.Node.HideCheckBox();
                }
            }
            catch (Exception eee)
            {
            }
            // With OwnerDrawText set on the tree, this lets the system draw the text after the
            // check-box changes.
            e.DrawDefault = true;
        }

        /// <summary>
        /// Builds and lays out every control and wires the handlers: tree check, expand, select and
        /// custom draw; list selection, column click and double click; the attachment save actions;
        /// and the menu and toolbar commands. Names, captions and resource keys all come from
        /// StringLookup, and the form starts maximized with a minimum size of 825 by 500.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Wizard));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.websiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnConvert = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnBuyNow = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRegister = new System.Windows.Forms.ToolStripButton();
            this.saveFileAttachment = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuMessages = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.messagesMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.messagesMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.messagesMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.messagesMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuAttachments = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveAttachmentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuNotify = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitNotifyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.msgCnt = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLastModified = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.listView1 = new ExtendedListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.imageListMessages = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPagePreview = new System.Windows.Forms.TabPage();
            this.panelAddresses = new System.Windows.Forms.Panel();
            this.lblFrom = new System.Windows.Forms.Label();
            this.lblBCC = new System.Windows.Forms.Label();
            this.lblTo = new System.Windows.Forms.Label();
            this.lblCC = new System.Windows.Forms.Label();
            this.wb_Preview = new System.Windows.Forms.WebBrowser();
            this.tabPageAttachments = new System.Windows.Forms.TabPage();
            this.panelSaveAttachments = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.listView2 = new System.Windows.Forms.ListView();
            this.imageListAttachments = new System.Windows.Forms.ImageList(this.components);
            this.panelHeader = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.lblDetails = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.dateLastModified = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.contextMenuMessages.SuspendLayout();
            this.contextMenuAttachments.SuspendLayout();
            this.contextMenuNotify.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPagePreview.SuspendLayout();
            this.panelAddresses.SuspendLayout();
            this.tabPageAttachments.SuspendLayout();
            this.panelSaveAttachments.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = StringLookup.Get(9415);
            this.menuStrip1.Size = new System.Drawing.Size(875, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = StringLookup.Get(9442);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.convertToolStripMenuItem,
            this.searchToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = StringLookup.Get(9463);
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = StringLookup.Get(9482);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(9491))));
            this.openToolStripMenuItem.Name = StringLookup.Get(9530);
            this.openToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            this.openToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.openToolStripMenuItem.Text = StringLookup.Get(9557);
            this.openToolStripMenuItem.Click += new System.EventHandler(this.RootFolder_TreeViewSelectDirectory_Click);
            // 
            // convertToolStripMenuItem
            // 
            this.convertToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(9594))));
            this.convertToolStripMenuItem.Name = StringLookup.Get(9629);
            this.convertToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E;
            this.convertToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.convertToolStripMenuItem.Text = StringLookup.Get(3673);
            this.convertToolStripMenuItem.Click += new System.EventHandler(this.ToolMessages_Convert_Click);
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(9652))));
            this.searchToolStripMenuItem.Name = StringLookup.Get(9687);
            this.searchToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            this.searchToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.searchToolStripMenuItem.Text = StringLookup.Get(9710);
            this.searchToolStripMenuItem.Click += new System.EventHandler(this.SearchMails_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(9729))));
            this.exitToolStripMenuItem.Name = StringLookup.Get(9762);
            this.exitToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4;
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.exitToolStripMenuItem.Text = StringLookup.Get(9783);
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ToolMessages_Exit_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.helpContentsToolStripMenuItem,
            this.websiteToolStripMenuItem});
            this.helpToolStripMenuItem.Name = StringLookup.Get(9792);
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = StringLookup.Get(9811);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(9820))));
            this.aboutToolStripMenuItem.Name = StringLookup.Get(9857);
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.aboutToolStripMenuItem.Text = StringLookup.Get(9882);
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.MenuItem_About_Click);
            // 
            // helpContentsToolStripMenuItem
            // 
            this.helpContentsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(9905))));
            this.helpContentsToolStripMenuItem.Name = StringLookup.Get(9940);
            this.helpContentsToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.helpContentsToolStripMenuItem.Text = StringLookup.Get(9963);
            this.helpContentsToolStripMenuItem.Click += new System.EventHandler(this.HelpContents_Click);
            // 
            // websiteToolStripMenuItem
            // 
            this.websiteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(9990))));
            this.websiteToolStripMenuItem.Name = StringLookup.Get(10027);
            this.websiteToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.websiteToolStripMenuItem.Text = StringLookup.Get(10052);
            this.websiteToolStripMenuItem.Click += new System.EventHandler(this.Website_Click);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringLookup.Get(10083))));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            // The images come from the resources; without them there are no keys to name.
            if (this.imageList2.Images.Count >= 2)
            {
            this.imageList2.Images.SetKeyName(0, StringLookup.Get(10138));
            this.imageList2.Images.SetKeyName(1, StringLookup.Get(10138));
            }
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.SynchronizingObject = this;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.Info;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnOpen,
            this.toolStripSeparator1,
            this.btnConvert,
            this.toolStripSeparator2,
            this.btnSearch,
            this.btnStop,
            this.toolStripSeparator3,
            this.btnBuyNow,
            this.toolStripSeparator4,
            this.btnRegister});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = StringLookup.Get(10167);
            this.toolStrip1.Size = new System.Drawing.Size(875, 39);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = StringLookup.Get(10184);
            // 
            // btnOpen
            // 
            this.btnOpen.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(10195))));
            this.btnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOpen.Name = StringLookup.Get(10228);
            this.btnOpen.Size = new System.Drawing.Size(124, 36);
            this.btnOpen.Text = StringLookup.Get(9557);
            this.btnOpen.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOpen.Click += new System.EventHandler(this.RootFolder_TreeViewSelectDirectory_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = StringLookup.Get(10249);
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // btnConvert
            // 
            this.btnConvert.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(10278))));
            this.btnConvert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnConvert.Name = StringLookup.Get(10323);
            this.btnConvert.Size = new System.Drawing.Size(81, 36);
            this.btnConvert.Text = StringLookup.Get(3673);
            this.btnConvert.Click += new System.EventHandler(this.ToolMessages_Convert_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = StringLookup.Get(10356);
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
            // 
            // btnSearch
            // 
            this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(10385))));
            this.btnSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSearch.Name = StringLookup.Get(10418);
            this.btnSearch.Size = new System.Drawing.Size(83, 36);
            this.btnSearch.Text = StringLookup.Get(9710);
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(10439))));
            this.btnStop.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStop.Name = StringLookup.Get(10468);
            this.btnStop.Size = new System.Drawing.Size(64, 36);
            this.btnStop.Text = StringLookup.Get(10485);
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = StringLookup.Get(10500);
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
            // 
            // btnBuyNow
            // 
            this.btnBuyNow.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(10529))));
            this.btnBuyNow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnBuyNow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnBuyNow.Name = StringLookup.Get(10576);
            this.btnBuyNow.Size = new System.Drawing.Size(91, 36);
            this.btnBuyNow.Text = StringLookup.Get(10611);
            this.btnBuyNow.Click += new System.EventHandler(this.BuyNow_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = StringLookup.Get(10626);
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 39);
            // 
            // btnRegister
            // 
            this.btnRegister.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(10655))));
            this.btnRegister.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnRegister.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRegister.Name = StringLookup.Get(10704);
            this.btnRegister.Size = new System.Drawing.Size(86, 36);
            this.btnRegister.Text = StringLookup.Get(10741);
            this.btnRegister.Click += new System.EventHandler(this.exit_reg_code_Click);
            // 
            // contextMenuMessages
            // 
            this.contextMenuMessages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.messagesMenuItem1,
            this.messagesMenuItem2,
            this.messagesMenuItem3,
            this.messagesMenuItem4});
            this.contextMenuMessages.Name = StringLookup.Get(10758);
            this.contextMenuMessages.Size = new System.Drawing.Size(68, 92);
            // 
            // messagesMenuItem1
            // 
            this.messagesMenuItem1.Name = StringLookup.Get(10793);
            this.messagesMenuItem1.Size = new System.Drawing.Size(67, 22);
            this.messagesMenuItem1.Click += new System.EventHandler(this.CheckAll);
            // 
            // messagesMenuItem2
            // 
            this.messagesMenuItem2.Name = StringLookup.Get(10818);
            this.messagesMenuItem2.Size = new System.Drawing.Size(67, 22);
            this.messagesMenuItem2.Click += new System.EventHandler(this.ToolMessages_UncheckAll_Click);
            // 
            // messagesMenuItem3
            // 
            this.messagesMenuItem3.Name = StringLookup.Get(10843);
            this.messagesMenuItem3.Size = new System.Drawing.Size(67, 22);
            this.messagesMenuItem3.Click += new System.EventHandler(this.ToolMessages_UncheckAllAttachments_Click);
            // 
            // messagesMenuItem4
            // 
            this.messagesMenuItem4.Name = StringLookup.Get(10870);
            this.messagesMenuItem4.Size = new System.Drawing.Size(67, 22);
            this.messagesMenuItem4.Click += new System.EventHandler(this.SearchMails_ContextClick);
            // 
            // contextMenuAttachments
            // 
            this.contextMenuAttachments.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAttachmentMenuItem});
            this.contextMenuAttachments.Name = StringLookup.Get(10899);
            this.contextMenuAttachments.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenuAttachments.Size = new System.Drawing.Size(115, 26);
            this.contextMenuAttachments.Text = StringLookup.Get(10944);
            // 
            // saveAttachmentMenuItem
            // 
            this.saveAttachmentMenuItem.Image = ImageResources.Save;
            this.saveAttachmentMenuItem.Name = StringLookup.Get(10961);
            this.saveAttachmentMenuItem.Size = new System.Drawing.Size(114, 22);
            this.saveAttachmentMenuItem.Text = StringLookup.Get(10998);
            this.saveAttachmentMenuItem.Click += new System.EventHandler(this.SaveAttachment_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuNotify;
            this.notifyIcon1.Text = StringLookup.Get(11013);
            this.notifyIcon1.Visible = true;
            // 
            // contextMenuNotify
            // 
            this.contextMenuNotify.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitNotifyMenuItem});
            this.contextMenuNotify.Name = StringLookup.Get(11066);
            this.contextMenuNotify.Size = new System.Drawing.Size(93, 26);
            // 
            // exitNotifyMenuItem
            // 
            this.exitNotifyMenuItem.Image = ImageResources.exit;
            this.exitNotifyMenuItem.Name = StringLookup.Get(11111);
            this.exitNotifyMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitNotifyMenuItem.Text = StringLookup.Get(9783);
            this.exitNotifyMenuItem.Click += new System.EventHandler(this.ToolMessages_Exit_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.SystemColors.Info;
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.Top;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msgCnt,
            this.statusLastModified});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip1.Location = new System.Drawing.Point(0, 63);
            this.statusStrip1.Name = StringLookup.Get(11130);
            this.statusStrip1.Size = new System.Drawing.Size(875, 22);
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = StringLookup.Get(11161);
            // 
            // msgCnt
            // 
            this.msgCnt.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.msgCnt.Margin = new System.Windows.Forms.Padding(10, 3, 0, 2);
            this.msgCnt.Name = StringLookup.Get(11186);
            this.msgCnt.Size = new System.Drawing.Size(107, 17);
            this.msgCnt.Text = StringLookup.Get(11209);
            // 
            // statusLastModified
            // 
            this.statusLastModified.ForeColor = System.Drawing.Color.White;
            this.statusLastModified.Margin = new System.Windows.Forms.Padding(800, 3, 0, 2);
            this.statusLastModified.Name = StringLookup.Get(11246);
            this.statusLastModified.Size = new System.Drawing.Size(223, 17);
            this.statusLastModified.Text = StringLookup.Get(11283);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 85);
            this.splitContainer1.Name = StringLookup.Get(11354);
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(875, 376);
            this.splitContainer1.SplitterDistance = 169;
            this.splitContainer1.TabIndex = 9;
            // 
            // treeView1
            // 
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView1.CheckBoxes = true;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.treeView1.Font = new System.Drawing.Font(StringLookup.Get(3883), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.treeView1.FullRowSelect = true;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageListTree;
            this.treeView1.ImeMode = System.Windows.Forms.ImeMode.On;
            this.treeView1.Indent = 15;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = StringLookup.Get(11385);
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(169, 376);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
            this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
            this.treeView1.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.WizardTreeView_DrawNode);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // imageListTree
            // 
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringLookup.Get(11410))));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            // The images come from the resources; without them there are no keys to name.
            if (this.imageListTree.Images.Count >= 23)
            {
            this.imageListTree.Images.SetKeyName(0, StringLookup.Get(11461));
            this.imageListTree.Images.SetKeyName(1, StringLookup.Get(10138));
            this.imageListTree.Images.SetKeyName(2, StringLookup.Get(11486));
            this.imageListTree.Images.SetKeyName(3, StringLookup.Get(11511));
            this.imageListTree.Images.SetKeyName(4, StringLookup.Get(11534));
            this.imageListTree.Images.SetKeyName(5, StringLookup.Get(11567));
            this.imageListTree.Images.SetKeyName(6, StringLookup.Get(11588));
            this.imageListTree.Images.SetKeyName(7, StringLookup.Get(11609));
            this.imageListTree.Images.SetKeyName(8, StringLookup.Get(11630));
            this.imageListTree.Images.SetKeyName(9, StringLookup.Get(11649));
            this.imageListTree.Images.SetKeyName(10, StringLookup.Get(11672));
            this.imageListTree.Images.SetKeyName(11, StringLookup.Get(11689));
            this.imageListTree.Images.SetKeyName(12, StringLookup.Get(11706));
            this.imageListTree.Images.SetKeyName(13, StringLookup.Get(11733));
            this.imageListTree.Images.SetKeyName(14, StringLookup.Get(11752));
            this.imageListTree.Images.SetKeyName(15, StringLookup.Get(11773));
            this.imageListTree.Images.SetKeyName(16, StringLookup.Get(11796));
            this.imageListTree.Images.SetKeyName(17, StringLookup.Get(11817));
            this.imageListTree.Images.SetKeyName(18, StringLookup.Get(11846));
            this.imageListTree.Images.SetKeyName(19, StringLookup.Get(11865));
            this.imageListTree.Images.SetKeyName(20, StringLookup.Get(11886));
            this.imageListTree.Images.SetKeyName(21, "");
            this.imageListTree.Images.SetKeyName(22, "");
            }
            // 
            // splitContainer2
            // 
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = StringLookup.Get(11907);
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.listView1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer2.Panel2.Controls.Add(this.panelHeader);
            this.splitContainer2.Size = new System.Drawing.Size(702, 376);
            this.splitContainer2.SplitterDistance = 404;
            this.splitContainer2.TabIndex = 0;
            // 
            // listView1
            // 
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.listView1.ContextMenuStrip = this.contextMenuMessages;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Font = new System.Drawing.Font(StringLookup.Get(11938), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.LargeImageList = this.imageListMessages;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = StringLookup.Get(11951);
            this.listView1.Size = new System.Drawing.Size(402, 374);
            this.listView1.SmallImageList = this.imageListMessages;
            this.listView1.Sorting = System.Windows.Forms.SortOrder.Descending;
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvMessages_ColumnClick);
            this.listView1.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.listView1_ColumnWidthChanging);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.SelectedMessage_Click);
            this.listView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvMessages_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = StringLookup.Get(433);
            this.columnHeader1.Width = 40;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = StringLookup.Get(11976);
            this.columnHeader2.Width = 50;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = StringLookup.Get(11983);
            this.columnHeader3.Width = 150;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = StringLookup.Get(2350);
            this.columnHeader4.Width = 120;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = StringLookup.Get(12002);
            this.columnHeader5.Width = 120;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = StringLookup.Get(2286);
            this.columnHeader6.Width = 400;
            // 
            // imageListMessages
            // 
            this.imageListMessages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringLookup.Get(12007))));
            this.imageListMessages.TransparentColor = System.Drawing.Color.Transparent;
            // The images come from the resources; without them there are no keys to name.
            if (this.imageListMessages.Images.Count >= 2)
            {
            this.imageListMessages.Images.SetKeyName(0, StringLookup.Get(10138));
            this.imageListMessages.Images.SetKeyName(1, StringLookup.Get(12058));
            }
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPagePreview);
            this.tabControl1.Controls.Add(this.tabPageAttachments);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Font = new System.Drawing.Font(StringLookup.Get(2743), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.tabControl1.HotTrack = true;
            this.tabControl1.Location = new System.Drawing.Point(0, 110);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = StringLookup.Get(12085);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowToolTips = true;
            this.tabControl1.Size = new System.Drawing.Size(292, 264);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tabControl1.TabIndex = 15;
            // 
            // tabPagePreview
            // 
            this.tabPagePreview.Controls.Add(this.panelAddresses);
            this.tabPagePreview.Controls.Add(this.wb_Preview);
            this.tabPagePreview.Font = new System.Drawing.Font(StringLookup.Get(3883), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tabPagePreview.Location = new System.Drawing.Point(4, 25);
            this.tabPagePreview.Name = StringLookup.Get(12112);
            this.tabPagePreview.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePreview.Size = new System.Drawing.Size(284, 235);
            this.tabPagePreview.TabIndex = 0;
            this.tabPagePreview.Text = StringLookup.Get(12121);
            this.tabPagePreview.UseVisualStyleBackColor = true;
            // 
            // panelAddresses
            // 
            this.panelAddresses.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelAddresses.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelAddresses.Controls.Add(this.lblFrom);
            this.panelAddresses.Controls.Add(this.lblBCC);
            this.panelAddresses.Controls.Add(this.lblTo);
            this.panelAddresses.Controls.Add(this.lblCC);
            this.panelAddresses.Font = new System.Drawing.Font(StringLookup.Get(3883), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.panelAddresses.Location = new System.Drawing.Point(0, 0);
            this.panelAddresses.Name = StringLookup.Get(3924);
            this.panelAddresses.Size = new System.Drawing.Size(266, 119);
            this.panelAddresses.TabIndex = 17;
            this.panelAddresses.Visible = false;
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Font = new System.Drawing.Font(StringLookup.Get(2743), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblFrom.Location = new System.Drawing.Point(12, 9);
            this.lblFrom.Name = StringLookup.Get(12136);
            this.lblFrom.Size = new System.Drawing.Size(55, 14);
            this.lblFrom.TabIndex = 1;
            this.lblFrom.Text = StringLookup.Get(12155);
            // 
            // lblBCC
            // 
            this.lblBCC.AutoSize = true;
            this.lblBCC.Font = new System.Drawing.Font(StringLookup.Get(2743), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblBCC.Location = new System.Drawing.Point(13, 93);
            this.lblBCC.Name = StringLookup.Get(12172);
            this.lblBCC.Size = new System.Drawing.Size(40, 14);
            this.lblBCC.TabIndex = 1;
            this.lblBCC.Text = StringLookup.Get(12189);
            this.lblBCC.Visible = false;
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Font = new System.Drawing.Font(StringLookup.Get(2743), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblTo.Location = new System.Drawing.Point(12, 37);
            this.lblTo.Name = StringLookup.Get(12202);
            this.lblTo.Size = new System.Drawing.Size(34, 14);
            this.lblTo.TabIndex = 1;
            this.lblTo.Text = StringLookup.Get(12217);
            // 
            // lblCC
            // 
            this.lblCC.AutoSize = true;
            this.lblCC.Font = new System.Drawing.Font(StringLookup.Get(2743), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblCC.Location = new System.Drawing.Point(13, 65);
            this.lblCC.Name = StringLookup.Get(12228);
            this.lblCC.Size = new System.Drawing.Size(35, 14);
            this.lblCC.TabIndex = 1;
            this.lblCC.Text = StringLookup.Get(12243);
            // 
            // wb_Preview
            // 
            this.wb_Preview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wb_Preview.Location = new System.Drawing.Point(3, 3);
            this.wb_Preview.MinimumSize = new System.Drawing.Size(20, 20);
            this.wb_Preview.Name = StringLookup.Get(12254);
            this.wb_Preview.Size = new System.Drawing.Size(278, 229);
            this.wb_Preview.TabIndex = 0;
            // 
            // tabPageAttachments
            // 
            this.tabPageAttachments.Controls.Add(this.panelSaveAttachments);
            this.tabPageAttachments.Controls.Add(this.listView2);
            this.tabPageAttachments.ImageIndex = 1;
            this.tabPageAttachments.Location = new System.Drawing.Point(4, 25);
            this.tabPageAttachments.Name = StringLookup.Get(12275);
            this.tabPageAttachments.Size = new System.Drawing.Size(284, 247);
            this.tabPageAttachments.TabIndex = 6;
            this.tabPageAttachments.Text = StringLookup.Get(12275);
            this.tabPageAttachments.UseVisualStyleBackColor = true;
            // 
            // panelSaveAttachments
            // 
            this.panelSaveAttachments.BackColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.panelSaveAttachments.Controls.Add(this.label5);
            this.panelSaveAttachments.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelSaveAttachments.Font = new System.Drawing.Font(StringLookup.Get(2743), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.panelSaveAttachments.Location = new System.Drawing.Point(0, 215);
            this.panelSaveAttachments.Name = StringLookup.Get(12298);
            this.panelSaveAttachments.Size = new System.Drawing.Size(284, 32);
            this.panelSaveAttachments.TabIndex = 18;
            this.panelSaveAttachments.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SaveMessageFile_MouseClick);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font(StringLookup.Get(2743), 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(166, 8);
            this.label5.Margin = new System.Windows.Forms.Padding(200, 0, 3, 0);
            this.label5.Name = StringLookup.Get(12339);
            this.label5.Size = new System.Drawing.Size(171, 18);
            this.label5.TabIndex = 0;
            this.label5.Text = StringLookup.Get(12376);
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label5.Click += new System.EventHandler(this.SaveMessageFile_Click);
            // 
            // listView2
            // 
            this.listView2.ContextMenuStrip = this.contextMenuAttachments;
            this.listView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView2.LargeImageList = this.imageListAttachments;
            this.listView2.Location = new System.Drawing.Point(0, 0);
            this.listView2.Name = StringLookup.Get(12419);
            this.listView2.Size = new System.Drawing.Size(284, 247);
            this.listView2.SmallImageList = this.imageListAttachments;
            this.listView2.TabIndex = 5;
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvAttachments_MouseDoubleClick);
            // 
            // imageListAttachments
            // 
            this.imageListAttachments.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListAttachments.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListAttachments.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelHeader.Controls.Add(this.label8);
            this.panelHeader.Controls.Add(this.lblDetails);
            this.panelHeader.Controls.Add(this.lblMessage);
            this.panelHeader.Controls.Add(this.dateLastModified);
            this.panelHeader.Controls.Add(this.pictureBox1);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Font = new System.Drawing.Font(StringLookup.Get(2743), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = StringLookup.Get(12458);
            this.panelHeader.Size = new System.Drawing.Size(292, 110);
            this.panelHeader.TabIndex = 14;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font(StringLookup.Get(2743), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label8.ForeColor = System.Drawing.Color.Blue;
            this.label8.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(12481))));
            this.label8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label8.Location = new System.Drawing.Point(200, 14);
            this.label8.Name = StringLookup.Get(12526);
            this.label8.Size = new System.Drawing.Size(110, 14);
            this.label8.TabIndex = 3;
            this.label8.Text = StringLookup.Get(12559);
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label8.Click += new System.EventHandler(this.label8_Click);
            // 
            // lblDetails
            // 
            this.lblDetails.AutoSize = true;
            this.lblDetails.Font = new System.Drawing.Font(StringLookup.Get(2743), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblDetails.ForeColor = System.Drawing.Color.Blue;
            this.lblDetails.Image = ImageResources.down;
            this.lblDetails.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDetails.Location = new System.Drawing.Point(102, 71);
            this.lblDetails.Name = StringLookup.Get(3803);
            this.lblDetails.Size = new System.Drawing.Size(86, 14);
            this.lblDetails.TabIndex = 2;
            this.lblDetails.Text = StringLookup.Get(12594);
            this.lblDetails.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblDetails.Click += new System.EventHandler(this.lblDetails_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Font = new System.Drawing.Font(StringLookup.Get(2743), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblMessage.Location = new System.Drawing.Point(102, 46);
            this.lblMessage.Name = StringLookup.Get(12627);
            this.lblMessage.Size = new System.Drawing.Size(67, 14);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = StringLookup.Get(12652);
            // 
            // dateLastModified
            // 
            this.dateLastModified.AutoSize = true;
            this.dateLastModified.Font = new System.Drawing.Font(StringLookup.Get(2743), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.dateLastModified.Location = new System.Drawing.Point(102, 16);
            this.dateLastModified.Name = StringLookup.Get(12673);
            this.dateLastModified.Size = new System.Drawing.Size(70, 14);
            this.dateLastModified.TabIndex = 1;
            this.dateLastModified.Text = StringLookup.Get(12692);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(12711))));
            this.pictureBox1.Location = new System.Drawing.Point(12, 14);
            this.pictureBox1.Name = StringLookup.Get(3780);
            this.pictureBox1.Size = new System.Drawing.Size(66, 71);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.ActiveLinkColor = System.Drawing.Color.Transparent;
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.BackColor = System.Drawing.SystemColors.Info;
            this.linkLabel1.Font = new System.Drawing.Font(StringLookup.Get(2743), 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.linkLabel1.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.Get(12746))));
            this.linkLabel1.LinkColor = System.Drawing.SystemColors.Info;
            this.linkLabel1.Location = new System.Drawing.Point(724, 27);
            this.linkLabel1.Name = StringLookup.Get(12791);
            this.linkLabel1.Size = new System.Drawing.Size(85, 32);
            this.linkLabel1.TabIndex = 11;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = StringLookup.Get(12824);
            this.linkLabel1.Visible = false;
            this.linkLabel1.VisitedLinkColor = System.Drawing.Color.Transparent;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // Wizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(875, 461);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringLookup.Get(12835))));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(825, 500);
            this.Name = StringLookup.Get(12856);
            this.Text = StringLookup.Get(12869);
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Wizard_FormClosing);
            this.Load += new System.EventHandler(this.Wizard_Load);
            this.Resize += new System.EventHandler(this.Wizard_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuMessages.ResumeLayout(false);
            this.contextMenuAttachments.ResumeLayout(false);
            this.contextMenuNotify.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPagePreview.ResumeLayout(false);
            this.panelAddresses.ResumeLayout(false);
            this.panelAddresses.PerformLayout();
            this.tabPageAttachments.ResumeLayout(false);
            this.panelSaveAttachments.ResumeLayout(false);
            this.panelSaveAttachments.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Every flag starts true, which is the demo state. A registry key whose name is decoded
        /// from the string table clears all three when its LK2 value is non-empty, and LK0 then
        /// picks the edition. Any exception is swallowed, leaving whatever flags were reached. The
        /// title and caption follow from the flags, and a licensed edition disables Register and
        /// Buy Now; this method only ever disables those buttons and never enables them. It is
        /// called again after the registration program exits and always returns true.
        /// </summary>
        private bool ValidateProductLicense()
        {
            blDemo = true;
            blProfessionalEd = true;
            blEnterpriseEd = true;

            string encodedSubKey = StringLookup.Get(12932);
            byte[] subKeyBytes = System.Text.Encoding.UTF8.GetBytes(encodedSubKey);
            // Each byte of the looked-up string is XORed with 10 to form the sub-key name, which
            // is kept in RegCode and also passed to the registration program.
            byte[] decodedBytes = GetBytes(subKeyBytes, 10);
            RegCode = System.Text.Encoding.UTF8.GetString(decodedBytes);

            try
            {
                // OpenSubKey returns null when the key is missing, which leaves the demo state in
                // place.
                RegistryKey rkSubKey_Ret = Registry.ClassesRoot.OpenSubKey(RegCode);

                if (rkSubKey_Ret != null)
                {
                    object keyValue;

                    keyValue = rkSubKey_Ret.GetValue("LK2");

                    // These nested ifs have no braces: the inner test is the whole body of the
                    // outer one, so only a present, non-empty LK2 reaches the block.
                    if (keyValue != null)

                        if (keyValue.ToString() != "")
                        {
                            blDemo = false;
                            blProfessionalEd = false;
                            blEnterpriseEd = false;

                            keyValue = rkSubKey_Ret.GetValue("LK0");

                            if (keyValue != null)

                                if (keyValue.ToString() != "")
                                {
                                    string s = String.Empty;

                                    s = keyValue.ToString();
                                    // "0" keeps all flags false, "1" sets professional, and "2"
                                    // sets professional and enterprise; any other LK0 value also
                                    // leaves all three false.
                                    if (s == "0")
                                    {
                                        blProfessionalEd = false;
                                    }
                                    else if (s == "1")
                                    {
                                        blProfessionalEd = true;
                                    }
                                    else if (s == "2")
                                    {
                                        blProfessionalEd = true;
                                        blEnterpriseEd = true;
                                    }
                                }
                        }
                }
            }
            catch (Exception ex)
            {
            }
            // Demo mode keeps its own title even though the professional and enterprise flags stay
            // true from the defaults above.
            if (blDemo == true)
            {
                strMessageBoxCaption = StringLookup.Get(12869);
                applicationTitle = StringLookup.Get(13008);
            } else
            {
                strMessageBoxCaption = StringLookup.Get(12869);

                // Professional plus enterprise, professional alone, and neither each get a
                // different looked-up title.
                if (blProfessionalEd && blEnterpriseEd)
                    applicationTitle = StringLookup.Get(13097);
                else if (blProfessionalEd)
                    applicationTitle = StringLookup.Get(13206);
                else
                    applicationTitle = StringLookup.Get(13307);

                btnRegister.Enabled = false;
                btnBuyNow.Enabled = false;
            }

            this.Text = applicationTitle;
            
            return (true);


        }// End of ValidateProductLicense Method.

        // RE-TRANSLATE VALUE ==================================================
        public byte[] GetBytes(byte[] szData, int iValue)
        {

            // Returns a new array where each byte is XORed with iValue, and an empty input gives
            // an empty array. Because XOR undoes itself, applying the same value twice restores
            // the input; for example 0x41 ^ 0x0A = 0x4B, and 0x4B ^ 0x0A = 0x41. Convert.ToByte
            // throws OverflowException when a result exceeds 255, which cannot happen while iValue
            // stays between 0 and 255.
            byte[] byData = new byte[szData.Length];

            for (int i = 0; i < szData.Length; i++)

                byData[i] = Convert.ToByte(szData[i] ^ iValue);

            return byData;

        }// End of GetBytes method .

        // SWITCH BETWEEN PREVIEW AND ATTACHMENTS TAB ===========================
        private void label8_Click(object sender, EventArgs e)
        {
            // Flips between the attachments tab (index 1) and the preview tab (index 0).
            if (tabControl1.SelectedTab == tabControl1.TabPages[1])
            {
                tabControl1.SelectedTab = tabControl1.TabPages[0];
                return;
            }
            tabControl1.SelectedTab = tabControl1.TabPages[1];
        }

        // SHOW / HIDE MESSAGE DETAILS ==========================================
        private void lblDetails_Click(object sender, EventArgs e)
        {
            // The preview tab is selected first because the address panel sits on it and would
            // otherwise be shown on a hidden page.
            tabControl1.SelectTab(0);
            if (panelAddresses.Visible)
            {
                panelAddresses.Visible = false;
                return;
            }
            panelAddresses.Visible = true;
        }

        /// <summary>
        /// Handles clicks on the label inside the red save bar, while clicks elsewhere on the bar
        /// go to SaveMessageFile_MouseClick, which does the same work.
        /// </summary>
        private void SaveMessageFile_Click(object sender, EventArgs e)
        {
            try
            {
                // With no selected row, SelectedItems[0] throws and the outer catch ends the click
                // silently.
                int Selindex = listView1.Items.IndexOf(listView1.SelectedItems[0]);
                ListViewItem ListV = listView1.Items[Selindex];
                string strMessageNumber = ListV.SubItems[1].Text;

                // The number column is 1-based, so a row showing "3" maps to ListCurrentFiles[2].
                int messageNumber = Convert.ToInt32(strMessageNumber);

                if ((messageNumber - 1) >= 0)
                {
                    messageNumber--;

                    // The message is loaded again from disk rather than taken from the list, so
                    // any change to the file since listing is picked up.
                    MailMessage email = MailMessage.Load(ListCurrentFiles[messageNumber]);
                    MapiMessage mapiMessage = MapiMessage.FromMailMessage(email);

                    // The folder dialog opens before the attachment count is tested, so a message
                    // without attachments still shows the dialog but saves nothing.
                    if(folderBrowserDialog1.ShowDialog() == DialogResult.OK && mapiMessage.Attachments.Count > 0)
                    {
                        // A time stamp in the yyyy_MM_dd_HH_mm_ss format gives each save its own
                        // emailAttachments_ subfolder under the chosen folder.
                        string villDate = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
                        string folderPath = folderBrowserDialog1.SelectedPath;
                        folderPath = folderPath + "\\emailAttachments_" + villDate + "\\";
                        if (!Directory.Exists(folderPath))
                        {
                            Directory.CreateDirectory(folderPath);
                        }
                        foreach (MapiAttachment attachment in mapiMessage.Attachments)
                        {
                            try
                            {
                                // GetFileName drops any directory part of the stored name so every
                                // file lands inside the new folder; a failed save skips that
                                // attachment only.
                                attachment.Save(folderPath + "\\" + System.IO.Path.GetFileName(attachment.LongFileName));
                            }
                            catch
                            {
                            }
                        }
                        string info = "Attachments are saved in folder-";
                        info = info + "\n" + "You can find it at - " + folderPath;

                        TopMostMessageBox.Show(info, strMessageBoxCaption);

                        // Explorer is opened on the new folder once the notice box is dismissed.
                        if (Directory.Exists(folderPath))
                        {
                            Process.Start("Explorer.exe", folderPath);
                        }
                    }
                }
            }
            catch (Exception ewr)
            {
                return;
            }
        }

        /// <summary>
        /// Same steps as SaveMessageFile_Click, run when the red save bar itself is clicked.
        /// </summary>
        private void SaveMessageFile_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                int Selindex = listView1.Items.IndexOf(listView1.SelectedItems[0]);
                ListViewItem ListV = listView1.Items[Selindex];
                string strMessageNumber = ListV.SubItems[1].Text;

                int messageNumber = Convert.ToInt32(strMessageNumber);

                if ((messageNumber - 1) >= 0)
                {
                    messageNumber--;

                    // Row number minus one indexes ListCurrentFiles, exactly as in
                    // SaveMessageFile_Click.
                    MailMessage email = MailMessage.Load(ListCurrentFiles[messageNumber]);
                    MapiMessage mapiMessage = MapiMessage.FromMailMessage(email);

                    // As in SaveMessageFile_Click, the folder dialog opens before the attachment
                    // count is tested.
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK && mapiMessage.Attachments.Count > 0)
                    {
                        string currTime = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
                        string folderPath = folderBrowserDialog1.SelectedPath;
                        folderPath = folderPath + "\\emailAttachments_" + currTime + "\\";
                        if (!Directory.Exists(folderPath))
                        {
                            Directory.CreateDirectory(folderPath);
                        }
                        foreach (MapiAttachment attachment in mapiMessage.Attachments)
                        {
                            try
                            {
                                attachment.Save(folderPath + "\\" + System.IO.Path.GetFileName(attachment.LongFileName));
                            }
                            catch
                            {
                            }
                        }
                        string info = "Attachments are saved in folder-";
                        info = info + "\n" + "You can find it at - " + folderPath;

                        TopMostMessageBox.Show(info, strMessageBoxCaption);

                        if (Directory.Exists(folderPath))
                        {
                            Process.Start("Explorer.exe", folderPath);
                        }
                    }
                }
            }
            catch (Exception ewr)
            {
                return;
            }
        }

        /// <summary>
        /// Builds "subject__day_month_year" with no zero padding. Characters Windows forbids in
        /// file names, plus tab and newline, become underscores, so "Re: a/b" turns into "Re_ a_b".
        /// An empty or null subject leaves the subject part empty, so the name starts with "__". A
        /// failure reading the date leaves the date parts empty.
        /// </summary>
        private string GetMessageFileName(MailMessage email)
        {
            string strMessageFileName = string.Empty;
            string strSubject = string.Empty;

            string strDay = string.Empty;
            string strMonth = string.Empty;
            string strYear = string.Empty;
            string strHour = string.Empty;
            string strMinutes = string.Empty;
            string strSeconds = string.Empty;

            // GET THE SUBJECT =================================================
            try
            {
                if (email.Subject.Length > 0)
                {
                    strSubject = email.Subject;
                    strSubject.Trim();
                    strSubject = strSubject.Replace(':', '_');
                    strSubject = strSubject.Replace('*', '_');
                    strSubject = strSubject.Replace('?', '_');
                    strSubject = strSubject.Replace('>', '_');
                    strSubject = strSubject.Replace('<', '_');
                    strSubject = strSubject.Replace('|', '_');
                    strSubject = strSubject.Replace('\"', '_');
                    strSubject = strSubject.Replace('\\', '_');
                    strSubject = strSubject.Replace('/', '_');
                    strSubject = strSubject.Replace('\t', '_');
                    strSubject = strSubject.Replace('\n', '_');
                }
            }
            catch
            {
            }

            // GET THE DATE ====================================================
            try
            {
                strDay = email.Date.Day.ToString();

                strMonth = email.Date.Month.ToString();

                strYear = email.Date.Year.ToString();

                strHour = email.Date.Hour.ToString();

                strMinutes = email.Date.Minute.ToString();

                strSeconds = email.Date.Second.ToString();
            }
            catch
            {
            }

            strMessageFileName = strSubject + "__" + strDay + "_" + strMonth + "_" + strYear;

            return (strMessageFileName);

        }//(GetMessageFileName)

        /// <summary>
        /// Opens the looked-up target through the shell.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(StringLookup.Get(13581));
        }

        // RESET THE STOP BUTTON AFTER READING ===============================
        private void ResetStopButton()
        {
            // Called from the read thread when a read ends; off the UI thread it re-invokes itself
            // there through listView1's handle.
            try
            {
                if (!listView1.InvokeRequired)
                {
                    // Clearing the flag here lets the next folder read start uncancelled after a
                    // stop.
                    btnStop.Enabled = false;
                    sessionCancelled = false;
                }
                else
                {
                    RefreshDelegate refresh = new RefreshDelegate(ResetStopButton);
                    this.Invoke(refresh, new object[0]);
                }
            }
            catch
            {
            }
        }

        // READ MESSAGES IN MBOX AND SHOW ON LVMESSAGES ========================
        private void ReadFromMbox(string strPickedEntPath)
        {
            // Runs on readThread. Each *.mbox file in the folder, not its subfolders, is loaded as
            // one message and becomes one row. Rows are numbered from 1 by count of successful
            // loads, so a file that fails to load is skipped and uses no number. ListCurrentFiles
            // is not cleared here; treeView1_AfterSelect clears it before starting the thread.
            try
            {
                int messageCnt = 0;

                // Invoke blocks until the UI thread has emptied the list, so no old row remains
                // when the new rows arrive.
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.listView1.Items.Clear();
                }));

                string[] files = System.IO.Directory.GetFiles(strPickedEntPath, "*.mbox", SearchOption.TopDirectoryOnly);

                for (int i = 0; i < files.Length; i++)
                {
                    try
                    {
                        ListViewItem listViewItemObj;

                        // The stop request is seen only between files, so the file being loaded
                        // when Stop is confirmed still finishes.
                        if (sessionCancelled)
                        {
                            break;
                        }

                        eMessage = MailMessage.Load(files[i]);
                        messageMsg = MapiMessage.FromMailMessage(eMessage);

                        listViewItemObj = new ListViewItem();

                        // Image 0 marks a message with attachments and image 1 one without; the
                        // check-by-image menu handlers rely on these two values.
                        if (messageMsg.Attachments.Count >= 1)
                            listViewItemObj.ImageIndex = 0;
                        else
                            listViewItemObj.ImageIndex = 1;

                        messageCnt++;

                        // The item itself has no text, so the first column stays blank; the number
                        // lands in the second column, where the handlers read it back.
                        listViewItemObj.SubItems.Add(messageCnt.ToString());
                        listViewItemObj.SubItems.Add(messageMsg.DeliveryTime.ToLongDateString() + StringLookup.Get(433) + messageMsg.DeliveryTime.ToLongTimeString());
                        listViewItemObj.SubItems.Add(messageMsg.SenderEmailAddress);
                        listViewItemObj.SubItems.Add(messageMsg.DisplayTo);
                        listViewItemObj.SubItems.Add(messageMsg.Subject);

                        // Rows are added on the UI thread; Invoke waits, so the row is on screen
                        // before the path is recorded below.
                        this.Invoke(new MethodInvoker(delegate()
                        {
                            this.listView1.Items.Add(listViewItemObj);
                            addedItemCount = addedItemCount + 1;
                        }));

                        // The path is appended in the same order the number was assigned, which
                        // keeps ListCurrentFiles[n - 1] matched to row number n.
                        ListCurrentFiles.Add(files[i]);
                    }//(Try)
                    catch
                    {

                    }

                    // Update Status
                    msgCnt.Text = "Message Cnt: " + listView1.Items.Count;

                }//(for loop)

                // Runs whether the loop finished or broke on a stop, so the Stop button is
                // disabled and the flag cleared in both cases.
                ResetStopButton();
            }
            catch (Exception ex)
            {
            }
        }

        // LIST ATTACHMENTS
        private void lvAttachments_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The row index doubles as the index into ListOfAttachments because
            // listMessageAttachments fills both in the same order.
            MapiAttachment attachment = ListOfAttachments[listView2.Items.IndexOf(listView2.SelectedItems[0])];
            // The filter has the form ".pdf|*.pdf", taken from the attachment's own extension.
            saveFileAttachment.Filter = System.IO.Path.GetExtension(attachment.FileName) + "|*" + System.IO.Path.GetExtension(attachment.FileName);
            saveFileAttachment.FileName = System.IO.Path.GetFileName(attachment.FileName);
            if (saveFileAttachment.ShowDialog() == DialogResult.OK)
                attachment.Save(saveFileAttachment.FileName);
        }

        private void lvMessages_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double click with no selected row shows a looked-up notice; with a row selected it
            // does nothing more.
            if (listView1.SelectedItems.Count <= 0)
            {
                MessageBox.Show(StringLookup.Get(13661));
            }
        }

        // LIST MAILS ==========================================================
        private void SelectedMessage_Click(object sender, EventArgs e)
        {
            // Also fires when the selection is cleared; then only the preview tab is selected.
            try
            {
                tabControl1.SelectedTab = tabControl1.TabPages[0];

                if (listView1.SelectedItems.Count > 0)
                {

                    int Selindex = listView1.Items.IndexOf(listView1.SelectedItems[0]);
                    ListViewItem ListV = listView1.Items[Selindex];
                    string strMessageNumber = ListV.SubItems[1].Text;

                    // As in the save handlers, the 1-based number column minus one indexes
                    // ListCurrentFiles.
                    int messageNumber = Convert.ToInt32(strMessageNumber);

                    if ((messageNumber - 1) >= 0)
                    {
                        messageNumber--;

                        MailMessage email = MailMessage.Load(ListCurrentFiles[messageNumber]);
                        MapiMessage selectedMsg = MapiMessage.FromMailMessage(email);

                        dateLastModified.Text = selectedMsg.DeliveryTime.ToLongDateString() + StringLookup.Get(433) + selectedMsg.DeliveryTime.ToLongTimeString();

                        lblFrom.Text = "From : " + selectedMsg.SenderName;
                        lblTo.Text = "To : " + selectedMsg.DisplayTo;
                        lblCC.Text = "Cc : " + selectedMsg.DisplayCc;
                        lblBCC.Text = "Bcc : " + selectedMsg.DisplayBcc;
                        lblMessage.Text = "Subject : " + selectedMsg.Subject;

                        // Script errors in the message HTML are suppressed so they raise no dialog
                        // boxes during preview.
                        wb_Preview.ScriptErrorsSuppressed = true;
                        wb_Preview.DocumentText = selectedMsg.BodyHtml;
                        // Refills the attachment list and ListOfAttachments for this message.
                        listMessageAttachments(selectedMsg);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        // <<<<<< Check the message SUB_NODES >>>>>>>
        private void ToolMessages_CheckAllMessages_Click(object sender, EventArgs e)
        {
            ListViewItem item;

            System.Collections.IEnumerator NodeCollections = this.listView1.Items.GetEnumerator();
            try
            {
                while (NodeCollections.MoveNext())
                {
                    item = (ListViewItem)NodeCollections.Current;

                    // ReadFromMbox only assigns images 0 and 1, so every row it adds gets checked.
                    if ((item.ImageIndex == 0) || (item.ImageIndex == 1))
                    {
                        item.Checked = true;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }//(while loop)
            }//(try)

            finally
            {
                IDisposable d = NodeCollections as IDisposable;

                if (d != null)
                {
                    d.Dispose();
                }
            }
        }// End of unchecked method. 

        // SEARCH THE LISTED MAILS =============================================
        private void SearchMails_Click(object sender, EventArgs e)
        {
            // The search dialog gets ListCurrentFiles, the paths of the folder last read.
            if (treeView1.Nodes.Count <= 0)
            {
                MessageBox.Show("Please select atleast one file in folder to browse.");
                return;
            }

            new SearchMails(ListCurrentFiles).ShowDialog();
        }

        // <<<<<< Check all SUB_NODES >>>>>>>
        private void CheckAll(object sender, EventArgs e)
        {
            ListViewItem item;


            System.Collections.IEnumerator nodeCollections = this.listView1.Items.GetEnumerator();
            try
            {
                while (nodeCollections.MoveNext())
                {
                    item = (ListViewItem)nodeCollections.Current;
                    // Checks every row regardless of its image.
                    item.Checked = true;
                }//(while loop)
            }//(try)
            finally
            {
                IDisposable d = nodeCollections as IDisposable;

                if (d != null)
                {
                    d.Dispose();
                }
            }
        }

        // <<<<<< Check all SUB_NODES >>>>>>>
        private void ToolMessages_CheckWithoutAttachments_Click(object sender, EventArgs e)
        {
            ListViewItem item;

            System.Collections.IEnumerator NodeCollections = this.listView1.Items.GetEnumerator();
            try
            {
                while (NodeCollections.MoveNext())
                {
                    item = (ListViewItem)NodeCollections.Current;

                    // Images 1 and 3 are checked and all others cleared; since ReadFromMbox gives
                    // image 1 to messages without attachments, those end up checked.
                    if ((item.ImageIndex == 1) || (item.ImageIndex == 3))
                    {
                        item.Checked = true;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }//(while loop)
            }//(try)

            finally
            {
                IDisposable d = NodeCollections as IDisposable;

                if (d != null)
                {
                    d.Dispose();
                }
            }
        }

        // <<<<<< Check all SUB_NODES >>>>>>>
        private void ToolMessages_UncheckAllAttachments_Click(object sender, EventArgs e)
        {
            ListViewItem item;

            System.Collections.IEnumerator NodeCollections = this.listView1.Items.GetEnumerator();
            try
            {
                while (NodeCollections.MoveNext())
                {
                    item = (ListViewItem)NodeCollections.Current;

                    // Same rule as ToolMessages_CheckWithoutAttachments_Click: rows with image 1
                    // or 3 are checked, so rows with attachments (image 0) end up unchecked.
                    if ((item.ImageIndex == 1) || (item.ImageIndex == 3))
                    {
                        item.Checked = true;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }//(while loop)
            }//(try)

            finally
            {
                IDisposable d = NodeCollections as IDisposable;

                if (d != null)
                {
                    d.Dispose();
                }
            }
        }

        //========================= Private Utility Method ====================================
        private void listMessageAttachments(MapiMessage msgMessage)
        {
            // Both lists are cleared together so their indices stay aligned for the save handlers.
            listView2.Items.Clear();
            ListOfAttachments.Clear();
            try
            {
                if (msgMessage.Attachments.Count > 0)
                {
                    foreach (MapiAttachment mapiattachment in msgMessage.Attachments)
                    {
                        // Each attachment is stored before its row is added, so row i always maps
                        // to ListOfAttachments[i].
                        ListOfAttachments.Add(mapiattachment);

                        ListViewItem Attachments = new ListViewItem();

                        string FileExtension = System.IO.Path.GetExtension(mapiattachment.LongFileName);
                        // The row shows the long file name; the save handlers work from FileName
                        // instead.
                        Attachments.Text = mapiattachment.LongFileName;

                        listView2.Items.Add(Attachments);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens the looked-up help target through the shell.
        /// </summary>
        private void HelpContents_Click(object sender, EventArgs e)
        {
            Process.Start(StringLookup.Get(13892));
        }

        private void Website_Click(object sender, EventArgs e)
        {
            // Opens the looked-up target through the shell.
            Process.Start(StringLookup.Get(13979));
        }

        private void RootFolder_TreeViewSelectDirectory_Click(object sender, EventArgs e)
        {
            // ShowDialog returns true only when a folder was chosen; a cancel leaves the tree as
            // it was.
            FolderSelectDialog fsd = new FolderSelectDialog();

            if (fsd.ShowDialog(Handle))
            {
                // Both the reused root's children and the tree are cleared before the rebuild, so
                // AddRootNode2TreeView adds the root once with only the new folder under it.
                rootNode.Nodes.Clear();
                treeView1.Nodes.Clear();
  
                blFileSystem = true;

                strFolderDir = fsd.FileName;

                // A new worker builds the tree in folder mode, as at load.
                workThread = new Thread(new ThreadStart(ListDrives));
                workThread.Start();
            }
        }

        private void BuyNow_Click(object sender, EventArgs e)
        {
            // Starts the same looked-up target as HelpContents_Click.
            Process buyProcess = Process.Start(StringLookup.Get(13892));
        }

        // RUN THE REGISTRATION PROGRAM AND RE-CHECK THE LICENSE ===============
        private void exit_reg_code_Click(object sender, EventArgs e)
        {
            if (File.Exists(StringLookup.Get(14030)))
            {
                // The registration program gets the decoded sub-key name as its argument, and
                // WaitForExit blocks the UI thread until it ends.
                Process myProc = Process.Start(StringLookup.Get(14030), RegCode);
                myProc.WaitForExit();

                // Re-reading the registry lets the flags, title and buttons reflect a registration
                // done by that program.
                bool retVal = ValidateProductLicense();
            }
        }


        /// <summary>
        /// Walks the tree depth-first. Each checked node whose Tag is a directory adds its
        /// top-level .mbox files, and in demo mode at most 25 per folder, for example the first 25
        /// of 30 in GetFiles order. Children are searched whether or not their parent is checked,
        /// so a folder counts only if it is checked itself. A missing path or a null Tag throws
        /// here and is caught by the calling click handler.
        /// </summary>
        private List<string> GetSelectedPath(TreeNodeCollection coll)
        {
            List<string> retVal = new List<string>();

            if (coll != null)
            {
                foreach (TreeNode trNode in coll)
                {
                    // Only selected..
                    if (trNode.Checked == true)
                    {
                        string Name = trNode.Tag.ToString();
                        FileAttributes attr = File.GetAttributes(Name);

                        if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                        {
                            int picked_Count = 0;
                            string[] files = System.IO.Directory.GetFiles(Name, "*.mbox", SearchOption.TopDirectoryOnly);

                            foreach (string m_name in files)
                            {
                                // The suffix is checked again without regard to case on top of the
                                // search pattern.
                                if (m_name.ToLower().EndsWith(".mbox"))
                                {
                                    retVal.Add(m_name);
                                    picked_Count++;

                                    if (blDemo == true)
                                    {
                                        if (picked_Count >= 25)
                                        {
                                            break;
                                        }
                                    }
                                }//(ifMbox)
                            }//(Inner for loop)
                        }//if
                    }//if                    
                    // Recursion follows every child, checked or not, and appends its results after
                    // this node's own files.
                    retVal.AddRange(GetSelectedPath(trNode.Nodes));
                }//(outer for..each)
            }//if
            return (retVal);
        }

        /// <summary>
        /// Same guards as ToolMessages_Execute_Click; this version also passes the enterprise flag
        /// and sends paths with backslash separators.
        /// </summary>
        private void ToolMessages_Convert_Click(object sender, EventArgs e)
        {
            try
            {
                string result;
                MessageBoxButtons buttons;

                if (treeView1.Nodes.Count == 0)
                {
                    result = "Only Devices which contain Files can be selected. Please use a root drive as source, not a folder.";
                    buttons = MessageBoxButtons.OK;
                    MessageBox.Show(result, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                    return;
                }

                // A read still in progress blocks the conversion; the thread is paused only while
                // the notice is shown.
                if ((readThread != null) && readThread.IsAlive)
                {
                    readThread.Suspend();
                    result = "Please wait for processing all the file in the current directory";
                    buttons = MessageBoxButtons.OK;
                    MessageBox.Show(result, strMessageBoxCaption, buttons, MessageBoxIcon.Hand);
                    readThread.Resume();
                    return;
                }

                // An empty result means no checked folder held an .mbox file, even if nodes are
                // checked.
                List<string> selectedFiles = GetSelectedPath(treeView1.Nodes);

                if (selectedFiles.Count == 0)
                {
                    result = "Kindly select atleast one top level file in any folder/directory to proceed with Conversions";
                    buttons = MessageBoxButtons.OK;
                    MessageBox.Show(result, strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
                    return;
                }

                frmMainControl converter = new frmMainControl();

                // The conversion code finds folders and names by backslashes; other platforms'
                // separators are handed over as backslashes (MONO_IOMAP maps them back).
                if (blFileSystem)
                    converter.strSourceDirectory = strFolderDir.Replace(Path.DirectorySeparatorChar, '\\');
                else
                    converter.strSourceDirectory = "";

                converter.ListSelectedPath = selectedFiles;
                converter.blProfessionalEd = blProfessionalEd;
                converter.blEnterpriseEd = blEnterpriseEd;
                converter.blDemo = blDemo;
                converter.strApplicationTitle = applicationTitle;
                converter.strMessageBoxCaption = strMessageBoxCaption;

                int index = 0;
                // Each selected file is added to the dialog's source list with its separators
                // turned into backslashes, as with the source directory above.
                while (index < selectedFiles.Count)
                {
                    converter.srcMboxFiles.Add(selectedFiles[index].Replace(Path.DirectorySeparatorChar, '\\'));
                    index++;
                }

                converter.ShowDialog();
            }
            catch (Exception ex)
            {
            }
        }

        private void SearchMails_ContextClick(object sender, EventArgs e)
        {
            if (treeView1.Nodes.Count <= 0)
            {
                MessageBox.Show("Please select atleast one file in folder to browse.");
                return;
            }

            // Same as SearchMails_Click, reached from the message list's context menu.
            new SearchMails(ListCurrentFiles).ShowDialog();
        }

        // SAVE THE SELECTED ATTACHMENT ========================================
        private void SaveAttachment_Click(object sender, EventArgs e)
        {
            // Unlike the double-click handler, this one refuses with a notice when no attachment
            // row is selected.
            if (listView2.SelectedItems.Count <= 0)
            {
                MessageBox.Show(StringLookup.Get(13661));
                return;
            }

            MapiAttachment attachment = ListOfAttachments[listView2.Items.IndexOf(listView2.SelectedItems[0])];
            // The filter's label uses the FileName extension and its pattern uses the DisplayName
            // extension.
            saveFileAttachment.Filter = System.IO.Path.GetExtension(attachment.FileName) + "|*" + System.IO.Path.GetExtension(attachment.DisplayName);
            saveFileAttachment.FileName = System.IO.Path.GetFileName(attachment.FileName);
            if (saveFileAttachment.ShowDialog() == DialogResult.OK)
                attachment.Save(saveFileAttachment.FileName);
        }

        // EXPAND FOLDER NODES ON DEMAND =======================================
        private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Any exception here, including the null Tag of the machine root, is swallowed, so
            // expanding the root only opens the nodes it already has.
            try
            {
                // A node whose text is "Desktop" takes its date from the user's Desktop folder;
                // every other node uses its Tag path.
                DirectoryInfo nodeDir = e.Node.Text != "Desktop"
                    ? new DirectoryInfo(e.Node.Tag.ToString())
                    : new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));

                statusLastModified.Text = StringLookup.Get(11283) + nodeDir.LastWriteTimeUtc.ToString();

                if (e.Node.Nodes.Count > 0)
                {
                    // Only a lone placeholder, with empty text and no Tag, triggers loading; the
                    // Desktop tree and nodes loaded before already have real children and are left
                    // alone.
                    if (e.Node.Nodes[0].Text == "" && e.Node.Nodes[0].Tag == null)
                    {
                        e.Node.Nodes.Clear();

                        string[] subDirectories = Directory.GetDirectories(e.Node.Tag.ToString());
                        foreach (string subDirectory in subDirectories)
                        {
                            DirectoryInfo subDirInfo = new DirectoryInfo(subDirectory);
                            TreeNode subNode = new TreeNode(subDirInfo.Name, 2, 2);
                            try
                            {
                                subNode.Tag = subDirectory;
                                // A subfolder with its own subfolders gets a placeholder child so
                                // it can be expanded later; a childless one gets none and shows no
                                // arrow.
                                if (subDirInfo.GetDirectories().Count() > 0)
                                {
                                    subNode.Nodes.Add((string)null, "", 2, 2);
                                }
                            }
                            catch (UnauthorizedAccessException)
                            {
                                subNode.ImageIndex = 2;
                                subNode.SelectedImageIndex = 1;
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                // Placed in finally so every subfolder is added whatever the
                                // outcome of the probe above.
                                e.Node.Nodes.Add(subNode);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        // FIND FILES AND ADD TO LIST  -->>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Any exception, such as the null Tag of the machine root, ends the selection without
            // starting a read.
            try
            {
                if (e != null)
                {
                    if (readThread != null)

                        if (readThread.IsAlive)
                        {
                            // The current read is paused while the user decides whether to abandon
                            // it.
                            readThread.Suspend();

                            string result = "New selection in the list - will discard the current process.\n Do you wish to continue to move to new selection and discard previous process ?";

                            MessageBoxButtons buttons = MessageBoxButtons.YesNo;

                            DialogResult btnResult = MessageBox.Show(result, strMessageBoxCaption, buttons, MessageBoxIcon.Question);

                            if (btnResult == DialogResult.Yes)
	                        {
                                // The thread is resumed before Abort, since a suspended thread
                                // cannot be aborted and Abort would throw.
                                readThread.Resume();
                                readThread.Abort();

                            }
                           else
                            {
                                // On No the old read carries on, and the list keeps showing the
                                // previous folder even though a new node is now selected.
                                readThread.Resume();
                                return;
                            }    
                       }

                        // The path list is emptied before the new read starts so its numbering
                        // begins again at index 0.
                        ListCurrentFiles.Clear();
                        selectedFolderPath = e.Node.Tag.ToString();

                        btnStop.Enabled = true;

                        // The delegate reads selectedFolderPath when the thread runs, not when it
                        // is created.
                        readThread = new Thread(new ThreadStart(delegate()
                        {
                            ReadFromMbox(selectedFolderPath);
                        }));
                        readThread.Start();                   
                }
            }//(try)
            catch (Exception erx)
            {
                return;
            }           
        }

        // <<<<<< Check all Draft- SUB_NODES >>>>>>>
        private void ToolMessages_CheckAllDrafts_Click(object sender, EventArgs e)
        {
            ListViewItem item;

            System.Collections.IEnumerator NodeCollections = this.listView1.Items.GetEnumerator();
            try
            {
                while (NodeCollections.MoveNext())
                {
                    item = (ListViewItem)NodeCollections.Current;

                    // Images 2 and 3 are checked; ReadFromMbox never assigns either, so every row
                    // it adds ends up unchecked.
                    if ((item.ImageIndex == 2) || (item.ImageIndex == 3))
                    {
                        item.Checked = true;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }//(while loop)
            }//(try)

            finally
            {
                IDisposable d = NodeCollections as IDisposable;

                if (d != null)
                {
                    d.Dispose();
                }
            }
        }

        // Select all and set the check boxes...
        // Trigger for Drive Selection / Root Folder Selection
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Expanding every descendant first makes treeView1_AfterExpand replace placeholders
            // with real folders, so the check below reaches nodes that were not yet loaded; on a
            // drive this walks its whole folder tree.
            e.Node.ExpandAll();

            if  (e.Node.Nodes.Count != 0)
            {
                if (e.Node.Checked)
                {
                    // Setting a child's Checked raises AfterCheck for that child, which re-enters
                    // this handler, so the state spreads through all descendants by event rather
                    // than by direct recursion.
                    CheckAllChildNodes(e.Node);
                }
                else
                {
                    UnCheckAllChildNodes(e.Node);
                }
            }
        }

        // Recursively call child nodes to be CHECKED!
        private void CheckAllChildNodes(TreeNode treeNode)
        {
            // Copies the parent's state onto each direct child; the deeper levels follow through
            // the AfterCheck events this raises.
            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = treeNode.Checked;
            }
        }

        // Recursively call child nodes to be UnCHECKED!
        private void UnCheckAllChildNodes(TreeNode treeNode)
        {
            // Same body as CheckAllChildNodes: each child takes the parent's state, here
            // unchecked.
            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = treeNode.Checked;
            }
        }

        // Sorting lists on mouse sort column -->>
        private void lvMessages_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The comparer is stored on the list view and reused, so its column and order persist
            // between clicks.
            ItemComparer iSort = this.listView1.ListViewItemSorter as ItemComparer;
            if (iSort == null)
            {
                iSort = new ItemComparer(e.Column);
                // A new comparer is set to ascending before the column test below runs on it.
                iSort.Order = SortOrder.Ascending;
                this.listView1.ListViewItemSorter = iSort;
            }
            // Clicking the sorted column again flips its order; clicking another column switches
            // to it in ascending order.
            if (e.Column == iSort.Column)
            {
                if (iSort.Order == SortOrder.Ascending)
                {
                    iSort.Order = SortOrder.Descending;
                }
                else
                {
                    iSort.Order = SortOrder.Ascending;
                }
            }
            else
            {
                iSort.Column = e.Column;
                iSort.Order = SortOrder.Ascending;
            }
            // Rows move, but each keeps its number column, so the lookup into ListCurrentFiles
            // still works after sorting.
            this.listView1.Sort();

        }// End of ColumnClick

        // ASK TO STOP READING THE CURRENT FOLDER ==============================
        private void btnStop_Click(object sender, EventArgs e)
        {
            // The read is paused while the prompt is open so no more rows are added in the
            // meantime.
            if (readThread != null)
                readThread.Suspend();

            string result = StringLookup.Get(7169);
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult btnResult = MessageBox.Show(result, strMessageBoxCaption, buttons, MessageBoxIcon.Question);

            // Yes makes ReadFromMbox stop before its next file; No leaves the read running.
            if (btnResult == DialogResult.Yes)
                sessionCancelled = true;
            else
                sessionCancelled = false;

            if (readThread != null)
                readThread.Resume();
        }

        /// <summary>
        /// Every close goes through this prompt, except ToolMessages_Exit_Click, which detaches it
        /// first.
        /// </summary>
        private void Wizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            string result = "Do you wish to terminate all process for this application, can conflict with operations of the software running under the copy ?";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult btnResult = MessageBox.Show(result, strMessageBoxCaption, buttons, MessageBoxIcon.Question);

            if (btnResult == DialogResult.Yes)
            {
                // On Yes, every process whose lower-cased name contains "replace" is killed before
                // the form is allowed to close.
                foreach (Process myProcess in Process.GetProcesses())
                {
                    string LName = myProcess.ProcessName.ToLower();
                    if (LName.Contains("replace"))
                    {
                        myProcess.Kill();
                    }
                }
                return;
            }

            // Answering No cancels the close and keeps the window open.
            e.Cancel = true;
        }

        private void listView1_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
        }

        /// <summary>
        /// Same as SearchMails_Click, wired to the toolbar button.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (treeView1.Nodes.Count <= 0)
            {
                MessageBox.Show("Please select atleast one file in folder to browse.");
                return;
            }

            new SearchMails(ListCurrentFiles).ShowDialog();
        }

        // ADD PATH/FOLDER NODES ================================================
        private void AddRootNode2TreeView()
        {
            // Runs on the UI thread through Invoke from ListDrives.
            treeView1.Nodes.Add(rootNode);
            treeView1.Nodes[0].Expand();
            // The first child is the Desktop node in drive mode or the chosen folder in folder
            // mode; both modes always add one, so this index exists, and expanding the folder node
            // loads its subfolders.
            treeView1.Nodes[0].Nodes[0].Expand();
        }

        /*
         This is a "special" MessageBox designed to show up in front of all other windows.
        */
        public static class TopMostMessageBox
        {
            /// <summary>
            /// Convenience overloads: an empty title and a single OK button by default.
            /// </summary>
            public static DialogResult Show(string message)
            {
                return Show(message, string.Empty, MessageBoxButtons.OK);
            }
            public static DialogResult Show(string message, string title)
            {
                return Show(message, title, MessageBoxButtons.OK);
            }

            /// <summary>
            /// Shows a Message Box as a top most window.
            /// </summary>
            /// <param name="message"></param>
            /// <param name="title"></param>
            /// <param name="buttons"></param>
            /// <returns></returns>
            public static DialogResult Show(string message, string title, MessageBoxButtons buttons)
            {
                Form topmostForm = new Form();
                // Create a tiny, invisible, topmost form as the Windows Forms hook requires it.
                topmostForm.Size = new Size(1, 1);
                topmostForm.StartPosition = FormStartPosition.Manual;
                Rectangle rect = SystemInformation.VirtualScreen;
                // The 1×1 owner is moved by a manual offset from the virtual screen's bottom and
                // right values.
                topmostForm.Location = new Point(rect.Bottom + 10, rect.Right + 10);
                topmostForm.Show();
                // Make sure it is topmost and focused or the dialog might show up behind its owner in some cases.
                topmostForm.Focus();
                topmostForm.BringToFront();
                topmostForm.TopMost = true;

                // Show our MessageBox as owned by the topmost form. 
                // It will also be topmost because its owner is.
                DialogResult result = MessageBox.Show(topmostForm, message, title, buttons);

                // The owner is disposed only after the modal MessageBox.Show has returned with the
                // user's answer.
                topmostForm.Dispose(); // clean it up all the way
                return result;
            }

        }// (TopMostMessageBox)
    }
}
