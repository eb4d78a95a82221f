/*
 * Searches a list of saved message files on a worker thread and lists the matches in a details
 * view. The constructor stores the file paths. Choosing a mode in the combo box copies its index
 * into _option and shows the input that mode uses. A start click runs Search on a new thread;
 * Search clears the rows on the UI thread, then calls RunSearch, which loads each file with
 * Aspose.Email and tests one property picked by _option. Each match is marshalled through Invoke
 * into BuildList, and Search then reports the count. All handlers share _thread and abort it
 * before starting, reporting or resetting.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;
using System.Collections.Generic;

namespace QuadeRio {
    public class SearchMails : Form

    {
        /// <summary>
        /// Index copied from the combo box by _Option_SelectedIndexChanged and read by RunSearch on
        /// the worker thread. It starts at the default 0, and _Save_Click sets it back to 0.
        /// </summary>
        int _option;

        /// <summary>
        /// Worker thread that runs Search. Every click handler aborts it when it is set, and
        /// _Search_Click replaces it with a new thread, so each start discards the previous search.
        /// </summary>
        Thread _thread;

        /// <summary>
        /// The caller's list is stored by reference, not copied, so later changes the caller makes
        /// to it are seen by the next search.
        /// </summary>
        public  SearchMails  (List<string> messages)
        {
            InitializeComponent ();
            _Messages = messages;
        }

        private void _Close (object sender, EventArgs e)
        {
            if (_thread != null) _thread.Abort ();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Paths searched in list order; every mode reads each entry once per search.
        /// </summary>
        List<string>    _Messages = new List<string> ();
        /// <summary>
        /// Messages handed to BuildList, appended in the same order their rows are added. Search
        /// and RunSearch clear it together with the list rows.
        /// </summary>
        List<MapiMessage>   _MapiMessages = new  List<MapiMessage> ();

        /// <summary>
        /// Records the message in _MapiMessages and builds a row for it. The item's own Text stays
        /// empty, so the first column shows only the icon, and the four subitems fill columns two
        /// to five in the order they are added. Any exception stops the filling but the partly
        /// built row is still returned, so a message with an unreadable property gives a short row,
        /// not a failure. In this form it is called only inside Invoke from RunSearch, so it runs
        /// on the UI thread.
        /// </summary>
        public ListViewItem BuildList (MapiMessage mail)
        {
            _MapiMessages.Add (mail);
            ListViewItem    item = new ListViewItem ();
            try
            {
                // Image index 0 is keyed "attach.png" and 1 "unattach.png" in _Images; one or more
                // attachments picks 0.
                if (mail.Attachments.Count >= 1)
                    item.ImageIndex = 0;
                else
                    item.ImageIndex = 1;
                item.SubItems.Add (mail.SenderName);    // sender name
                item.SubItems.Add (mail.DisplayTo.ToString ());    // to
                // Long date, one space, then long time, both in the current culture's formats.
                item.SubItems.Add (mail.DeliveryTime.ToLongDateString () + " " + mail.DeliveryTime.ToLongTimeString ());
                item.SubItems.Add (mail.Subject);   // subject
            }
            catch (Exception ex)
            {
            }
            return item;
        }

        private void _Search_MouseEnter (object sender, EventArgs e)
        {
            _Search.BackColor = Color.FromArgb (67, 130, 197);
            _Search.ForeColor = Color.White;
        }

        private void _Search_MouseLeave (object sender, EventArgs e)
        {
            _Search.BackColor = Color.White;
            _Search.ForeColor = Color.FromArgb (67, 130, 197);
        }

        private void _Save_MouseEnter (object sender, EventArgs e)
        {
            _Save.BackColor = Color.FromArgb (67, 130, 197);
            _Save.ForeColor = Color.White;
        }

        private void _Save_MouseLeave (object sender, EventArgs e)
        {
            _Save.BackColor = Color.White;
            _Save.ForeColor = Color.FromArgb (67, 130, 197);
        }

        private void _Show_MouseEnter (object sender, EventArgs e)
        {
            _Show.BackColor = Color.FromArgb (67, 130, 197);
            _Show.ForeColor = Color.White;
        }

        private void _Show_MouseLeave (object sender, EventArgs e)
        {
            _Show.BackColor = Color.White;
            _Show.ForeColor = Color.FromArgb (67, 130, 197);
        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu and image list created with
        /// it. base.Dispose then disposes the controls held in Controls.
        /// </summary>
        protected override void  Dispose (bool disposing)
        {
            if (disposing && components != null)
                components.Dispose ();
            base.Dispose (disposing);
        }

        /// <summary>
        /// Container passed to the context menu and image list constructors so Dispose can release
        /// them together.
        /// </summary>
        System.ComponentModel.IContainer components;
        System.Windows.Forms.ImageList _Images;
        System.Windows.Forms.ContextMenuStrip _ListContext;
        System.Windows.Forms.SaveFileDialog _SaveDlg;
        System.Windows.Forms.ListView _ListView;
        System.Windows.Forms.ColumnHeader columnHeader1;
        System.Windows.Forms.ColumnHeader columnHeader2;
        System.Windows.Forms.ColumnHeader columnHeader3;
        System.Windows.Forms.ColumnHeader columnHeader4;
        System.Windows.Forms.PictureBox _Icon;
        System.Windows.Forms.Label _Title;
        System.Windows.Forms.Button _Save;
        System.Windows.Forms.Button _Show;
        System.Windows.Forms.Button _Search;
        System.Windows.Forms.ComboBox _Option;
        System.Windows.Forms.TextBox _KeyWords;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.DateTimePicker _Picker;
        System.Windows.Forms.ColumnHeader columnHeader5;

        /// <summary>
        /// Creates and places every control. Layout is suspended while properties are set and
        /// resumed at the end, so layout runs once instead of after each change.
        /// </summary>
        private void InitializeComponent ()
        {
            this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (SearchMails));
            this._ListContext = new System.Windows.Forms.ContextMenuStrip (this.components);
            this._Images = new System.Windows.Forms.ImageList (this.components);
            this._SaveDlg = new System.Windows.Forms.SaveFileDialog ();
            this._ListView = new System.Windows.Forms.ListView ();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader ();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader ();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader ();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader ();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader ();
            this._Icon = new System.Windows.Forms.PictureBox ();
            this._Title = new System.Windows.Forms.Label ();
            this._Save = new System.Windows.Forms.Button ();
            this._Show = new System.Windows.Forms.Button ();
            this._Search = new System.Windows.Forms.Button ();
            this._Option = new System.Windows.Forms.ComboBox ();
            this._KeyWords = new System.Windows.Forms.TextBox ();
            this.label1 = new System.Windows.Forms.Label ();
            this.label2 = new System.Windows.Forms.Label ();
            this._Picker = new System.Windows.Forms.DateTimePicker ();
            ((System.ComponentModel.ISupportInitialize)(this._Icon)).BeginInit ();
            this.SuspendLayout ();
            // 
            // _ListContext
            // 
            this._ListContext.Name = "_ListContext";
            this._ListContext.Size = new System.Drawing.Size (61, 4);
            // 
            // _Images
            // 
            this._Images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject ("_Images.ImageStream")));
            this._Images.TransparentColor = System.Drawing.Color.Transparent;
            // The images come from the resources; without them there are no keys to name.
            if (this._Images.Images.Count >= 2)
            {
            this._Images.Images.SetKeyName (0, "attach.png");
            this._Images.Images.SetKeyName (1, "unattach.png");
            }
            // 
            // _ListView
            // 
            this._ListView.AllowColumnReorder = true;
            this._ListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // Five columns. The first has no header text and holds the icon; the other four show
            // BuildList's subitems in the order they were added.
            this._ListView.Columns.AddRange (new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this._ListView.ContextMenuStrip = this._ListContext;
            this._ListView.Font = new System.Drawing.Font ("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._ListView.FullRowSelect = true;
            this._ListView.GridLines = true;
            this._ListView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._ListView.Location = new System.Drawing.Point (10, 200);
            // Only one row can be selected at a time.
            this._ListView.MultiSelect = false;
            this._ListView.Name = "_ListView";
            this._ListView.ShowItemToolTips = true;
            this._ListView.Size = new System.Drawing.Size (612, 298);
            this._ListView.SmallImageList = this._Images;
            this._ListView.TabIndex = 20;
            this._ListView.UseCompatibleStateImageBehavior = false;
            this._ListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 40;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Sender Name";
            this.columnHeader2.Width = 220;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "To";
            this.columnHeader3.Width = 100;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "DeliveryTime";
            this.columnHeader4.Width = 130;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Subject";
            this.columnHeader5.Width = 120;
            // 
            // _Icon
            // 
            this._Icon.Image = ((System.Drawing.Image)(resources.GetObject ("_Icon.Image")));
            this._Icon.Location = new System.Drawing.Point (13, 17);
            this._Icon.Name = "_Icon";
            this._Icon.Size = new System.Drawing.Size (40, 34);
            this._Icon.TabIndex = 22;
            this._Icon.TabStop = false;
            // 
            // _Title
            // 
            this._Title.AutoSize = true;
            this._Title.Font = new System.Drawing.Font ("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._Title.Location = new System.Drawing.Point (56, 17);
            this._Title.Name = "_Title";
            this._Title.Size = new System.Drawing.Size (195, 29);
            this._Title.TabIndex = 23;
            this._Title.Text = "Search OutLook";
            // 
            // _Save
            // 
            this._Save.BackColor = System.Drawing.Color.FromArgb (192, 0, 0);
            this._Save.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._Save.Font = new System.Drawing.Font ("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this._Save.ForeColor = System.Drawing.Color.FromArgb (255, 255, 192);
            this._Save.Location = new System.Drawing.Point (124, 138);
            this._Save.Name = "_Save";
            this._Save.Size = new System.Drawing.Size (105, 31);
            this._Save.TabIndex = 30;
            this._Save.Text = "Export";
            this._Save.UseVisualStyleBackColor = false;
            this._Save.MouseEnter += new System.EventHandler (this._Save_MouseEnter);
            this._Save.MouseLeave += new System.EventHandler (this._Save_MouseLeave);
            // Clicking the button captioned Export runs _Save_Click, which resets the form and
            // aborts any running search.
            this._Save.Click += new System.EventHandler (this._Save_Click);
            // 
            // _Show
            // 
            this._Show.BackColor = System.Drawing.Color.FromArgb (192, 0, 0);
            // Starts disabled. _Search_Click enables it, and both Search and _ShowFile_Click
            // disable it again after reporting.
            this._Show.Enabled = false;
            this._Show.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._Show.Font = new System.Drawing.Font ("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this._Show.ForeColor = System.Drawing.Color.FromArgb (255, 255, 192);
            this._Show.Location = new System.Drawing.Point (245, 138);
            this._Show.Name = "_Show";
            this._Show.Size = new System.Drawing.Size (105, 31);
            this._Show.TabIndex = 29;
            this._Show.Text = "Show File";
            this._Show.UseVisualStyleBackColor = false;
            this._Show.MouseEnter += new System.EventHandler (this._Show_MouseEnter);
            this._Show.MouseLeave += new System.EventHandler (this._Show_MouseLeave);
            this._Show.Click += new System.EventHandler (this._ShowFile_Click);
            // 
            // _Search
            // 
            this._Search.BackColor = System.Drawing.Color.FromArgb (192, 0, 0);
            this._Search.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._Search.Font = new System.Drawing.Font ("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this._Search.ForeColor = System.Drawing.Color.FromArgb (255, 255, 192);
            this._Search.Location = new System.Drawing.Point (367, 138);
            this._Search.Name = "_Search";
            this._Search.Size = new System.Drawing.Size (128, 31);
            this._Search.TabIndex = 28;
            this._Search.Text = "Search";
            this._Search.UseVisualStyleBackColor = false;
            this._Search.MouseEnter += new System.EventHandler (this._Search_MouseEnter);
            this._Search.MouseLeave += new System.EventHandler (this._Search_MouseLeave);
            // Clicking the button captioned Search runs _Search_Click, which starts a search.
            this._Search.Click += new System.EventHandler (this._Search_Click);
            // 
            // _Option
            // 
            this._Option.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._Option.Font = new System.Drawing.Font ("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._Option.FormattingEnabled = true;
            // The position of each item, 0 to 6, becomes _option. RunSearch branches on that index
            // alone, not on these captions.
            this._Option.Items.AddRange (new object[] {
            "Sender Name",
            "To",
            "Subject",
            "Have Attachment",
            "Received Before",
            "Received After",
            "Urgent"});
            this._Option.Location = new System.Drawing.Point (122, 66);
            this._Option.Name = "_Option";
            this._Option.Size = new System.Drawing.Size (373, 24);
            this._Option.TabIndex = 25;
            this._Option.SelectedIndexChanged += new System.EventHandler (this._Option_SelectedIndexChanged);
            // 
            // _KeyWords
            // 
            this._KeyWords.Font = new System.Drawing.Font ("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._KeyWords.Location = new System.Drawing.Point (123, 100);
            this._KeyWords.Name = "_KeyWords";
            this._KeyWords.Size = new System.Drawing.Size (372, 26);
            this._KeyWords.TabIndex = 26;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font ("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.Location = new System.Drawing.Point (10, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size (88, 16);
            this.label1.TabIndex = 31;
            this.label1.Text = "Search Words";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font ("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label2.Location = new System.Drawing.Point (10, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size (86, 16);
            this.label2.TabIndex = 27;
            this.label2.Text = "Search Mode";
            // 
            // _Picker
            // 
            this._Picker.Location = new System.Drawing.Point (124, 103);
            this._Picker.Name = "_Picker";
            this._Picker.Size = new System.Drawing.Size (200, 20);
            this._Picker.TabIndex = 32;
            this._Picker.Visible = false;
            // 
            // SearchMails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size (633, 553);
            this.Controls.Add (this._Picker);
            this.Controls.Add (this.label1);
            this.Controls.Add (this._Save);
            this.Controls.Add (this._Show);
            this.Controls.Add (this._Search);
            this.Controls.Add (this.label2);
            this.Controls.Add (this._KeyWords);
            this.Controls.Add (this._Option);
            this.Controls.Add (this._Title);
            this.Controls.Add (this._Icon);
            this.Controls.Add (this._ListView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject ("$this.Icon")));
            this.MaximizeBox = false;
            // Equal minimum and maximum sizes, with maximize turned off, keep the window at a
            // fixed size.
            this.MaximumSize = new System.Drawing.Size (649, 592);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size (649, 592);
            this.Name = "SearchMails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuadeRio";
            this.Load += new System.EventHandler (this.SearchMails_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler (this._Close);
            ((System.ComponentModel.ISupportInitialize)(this._Icon)).EndInit ();
            this.ResumeLayout (false);
            this.PerformLayout ();

        }

        /// <summary>
        /// Entry point of the worker thread. The first Invoke blocks until the UI thread has
        /// emptied the rows and _MapiMessages, so no old row survives into the new results.
        /// RunSearch then adds matches one Invoke at a time.
        /// </summary>
        public  void    Search ()
        {
            Invoke (new MethodInvoker (() => {
                _ListView.Items.Clear ();
                _MapiMessages.Clear ();

            }));
            RunSearch ();
            // Runs after RunSearch returns. The count is taken from the rows now in the list, and
            // the message box is shown from the worker thread, which waits there until it is
            // dismissed.
            if (_ListView.Items.Count > 0)
                MessageBox.Show ((_ListView.Items.Count).ToString () + " matching message(s) found");
            else
                MessageBox.Show ("No match ");
            // Show File is disabled only after the report is dismissed.
            Invoke (new MethodInvoker (() => { _Show.Enabled = false; }));
        }

        /// <summary>
        /// Branches on _option into one of seven loops. Each loop loads every path with
        /// MailMessage.Load, converts it with MapiMessage.FromMailMessage, tests one property, and
        /// on a match adds a row through Invoke so that BuildList and the list change run on the UI
        /// thread. An _option outside 0 to 6 adds nothing. The outer catch swallows any exception
        /// that escapes the loops.
        /// </summary>
        private  void    RunSearch ()
        {
            Invoke (new MethodInvoker (() => {
                _ListView.Items.Clear ();
                _MapiMessages.Clear ();
            }));
            try
            {
                if (_option == 0)
                {
                    foreach (var path in _Messages)
                    {
                        try
                        {
                            // A new invoker is made for each file. Its lambda captures this
                            // iteration's message, so every Invoke adds the message just tested.
                            MethodInvoker invoker = null;

                            MapiMessage old = MapiMessage.FromMailMessage (MailMessage.Load (path));
                            // Mode 0 is a case-insensitive substring test on SenderName. The
                            // keyword is read from the text box again for each file. An empty
                            // keyword matches every message, since any string contains the empty
                            // string.
                            if (old.SenderName.ToLower ().Contains (_KeyWords.Text.ToLower ()))
                            {
                                if (invoker == null)
                                    invoker = () => {
                                        ListViewItem item = _ListView.Items.Add (BuildList (old));
                                    };
                                // Invoke waits for the UI thread to add the row before the next
                                // file is loaded, so rows appear in _Messages order.
                                Invoke (invoker);
                            }
                        }
                        catch
                        {
                            // A file that fails to load, or whose tested property throws, is
                            // skipped, and the search goes on with the next path.
                            continue;
                        }
                    }
                    return;
                }

                if (_option == 1)
                {
                    foreach (var path in _Messages)
                    {
                        try
                        {
                            MethodInvoker invoker = null;
                            MapiMessage mail = MapiMessage.FromMailMessage (MailMessage.Load (path));

                            // Mode 1 applies the same case-insensitive substring test to
                            // DisplayTo, the recipients' display string.
                            if (mail.DisplayTo.ToLower ().Contains (_KeyWords.Text.ToLower ()))
                            {
                                if (invoker == null)
                                    invoker = () => {
                                        ListViewItem item = _ListView.Items.Add (BuildList (mail));
                                    };
                                Invoke (invoker);
                            }
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    return;
                }
                if (_option == 2)
                {
                    foreach (var path in _Messages)
                    {
                        try
                        {
                            MethodInvoker invoker = null;
                            MapiMessage mail = MapiMessage.FromMailMessage (MailMessage.Load (path));

                            // Mode 2 applies the same case-insensitive substring test to Subject.
                            if (mail.Subject.ToLower ().Contains (_KeyWords.Text.ToLower ()))
                            {
                                if (invoker == null)
                                    invoker = () => {
                                        ListViewItem item = _ListView.Items.Add (BuildList (mail));
                                    };
                                Invoke (invoker);
                            }
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    return;
                }
                if (_option == 3)
                {
                    foreach (var path in _Messages)
                    {
                        try
                        {
                            MethodInvoker invoker = null;

                            MapiMessage old = MapiMessage.FromMailMessage (MailMessage.Load (path));
                            // Mode 3 tests only the has-attachment bit of the message flags; all
                            // other flag bits are ignored. No keyword or date is read.
                            if (old.Flags.HasFlag (MapiMessageFlags.MSGFLAG_HASATTACH))
                            {
                                if (invoker == null)
                                    invoker = () => {
                                        ListViewItem item = _ListView.Items.Add (BuildList (old));
                                    };
                                Invoke (invoker);
                            }
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    return;
                }
                if (_option == 4)
                {
                    foreach (var path in _Messages)
                    {
                        try
                        {
                            MethodInvoker invoker = null;
                            MapiMessage old = MapiMessage.FromMailMessage (MailMessage.Load (path));
                            // Mode 4 keeps messages delivered strictly before the picker's value;
                            // equal times are left out.
                            if (old.DeliveryTime < _Picker.Value)
                            {
                                if (invoker == null)
                                    invoker = () => {
                                        ListViewItem item = _ListView.Items.Add (BuildList (old));
                                    };
                                Invoke (invoker);
                            }
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    return;
                }
                if (_option == 5)
                {
                    foreach (var path in _Messages)
                    {
                        try
                        {
                            MethodInvoker invoker = null;
                            MapiMessage old = MapiMessage.FromMailMessage (MailMessage.Load (path));
                            // Mode 5 keeps messages delivered strictly after the picker's value,
                            // including its time of day; equal times are left out.
                            if (old.DeliveryTime > _Picker.Value)
                            {
                                if (invoker == null)
                                    invoker = () => {
                                        ListViewItem item = _ListView.Items.Add (BuildList (old));
                                    };
                                Invoke (invoker);
                            }
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    return;
                }
                if (_option == 6)
                {
                    // Unlike the other modes, here the try wraps the whole loop. The first file
                    // that fails ends mode 6 with the matches found so far.
                    try
                    {
                        foreach (var path in _Messages)
                        {
                            MethodInvoker invoker = null;
                            MapiMessage old = MapiMessage.FromMailMessage (MailMessage.Load (path));
                            // Mode 6 keeps messages of high importance. No keyword or date is
                            // read.
                            if (old.Importance == MapiImportance.High)
                            {
                                if (invoker == null)
                                    invoker = () => {
                                        ListViewItem item = _ListView.Items.Add (BuildList (old));
                                    };
                                Invoke (invoker);
                            }
                        }
                    }
                    catch
                    {
                    }

                }

            }
            catch (Exception exp)
            {
            }
        }

        /// <summary>
        /// Nothing runs on load, so mode 0 applies until a selection is made or _Save_Click resets
        /// it.
        /// </summary>
        private void SearchMails_Load (object sender , EventArgs e)
        {
        }

        /// <summary>
        /// Aborts any running search, clears the rows and creates a new worker. Export is disabled
        /// while starting and enabled again right after Start returns, not when the search ends, so
        /// clicking it mid-search resets the form and aborts the search. Show File is enabled, which
        /// lets _ShowFile_Click stop the search and report the rows found so far. When _option is -1
        /// the thread is created but never started, and Export stays disabled.
        /// </summary>
        private void _Search_Click (object sender , EventArgs e)
        {
            // Thread.Abort raises ThreadAbortException in the worker. The runtime rethrows it at
            // the end of each catch block, so the worker's catch blocks cannot keep the search
            // going.
            if (_thread != null) _thread.Abort ();
            _Save.Enabled = false;
            _Show.Enabled = true;
            _ListView.Items.Clear ();
            _thread = new Thread (new ThreadStart (Search));
            if (_option != -1)
            {
                _thread.Start ();
                _Save.Enabled = true;
            }
        }

        /// <summary>
        /// Stores the index and shows the input that mode uses: the text box for 0 to 2, the date
        /// picker for 4 and 5, and neither for 3, 6 or -1. For example, picking the fifth item,
        /// index 4, shows the picker and keeps the "Search Words" label.
        /// </summary>
        private void _Option_SelectedIndexChanged (object sender , EventArgs e)
        {
            _option = _Option.SelectedIndex;
            _KeyWords.Visible = false;
            _Picker.Visible = false;
            label1.Visible = true;
            if (_option == 0 || _option == 1 || _option == 2)
            {
                _KeyWords.Visible = true;
                return;
            }
            else if (_option == 4 || _option == 5)
            {
                _Picker.Visible = true;
                return;
            }
            // Reached only for modes with no input (3, 6 or -1), so the "Search Words" label is
            // hidden as well.
            label1.Visible = false;
        }

        /// <summary>
        /// Runs on the UI thread. It stops the worker if one was set, reports how many rows the
        /// list holds at that moment, and disables Show File. Because the caller is already on the
        /// UI thread, Invoke here runs the lambda directly.
        /// </summary>
        private void _ShowFile_Click (object sender , EventArgs e)
        {
            if (_thread != null) _thread.Abort ();
            if (_ListView.Items.Count > 0)
            {
                MessageBox.Show ((_ListView.Items.Count).ToString () + " matching message(s) found");
            }
            else
                MessageBox.Show ("No match ");
            Invoke (new MethodInvoker (() => { _Show.Enabled = false; }));
        }

        /// <summary>
        /// Resets the form to mode 0 with an empty keyword, clears the rows and aborts any search.
        /// Setting SelectedIndex raises SelectedIndexChanged only when the index changes, which
        /// also restores the text box. The direct assignment to _option covers the case where it
        /// was already 0.
        /// </summary>
        private void _Save_Click (object sender , EventArgs e)
        {
            _Option.SelectedIndex = 0;
            _option = 0;
            _KeyWords.Text = "";
            _Picker.ResetText ();
            // Only the rows are cleared here; _MapiMessages keeps its entries until the next
            // Search clears both.
            _ListView.Items.Clear ();
            if (_thread != null) _thread.Abort ();
        }
    }
}
