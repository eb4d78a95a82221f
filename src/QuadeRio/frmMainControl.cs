/*
 * The form fills the export-format list, trims the source-type list and sets a default output path
 * according to the edition flags, and names each exported message from its subject, sender and
 * date. OnFormLoad runs ResetExportForm before ApplyLicense. BuildFileName reads exportMode, which
 * ResetExportForm sets to 0, to pick one of eleven naming patterns for the message it is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using System.Diagnostics;
using System.Threading;
using ComboxExtended;
using Domino;
using SautinSoft;

namespace QuadeRio
{
	public partial class frmMainControl : Form
	{
		private int editionCode;

		public bool blEnterpriseEd;

		private bool signatureFolderFound;

		public bool blNsfURL;

		private NotesSession notesSession;

		private NotesDatabase notesDatabase;

		private NotesDatabase archiveDatabase;

		private NotesDatabase lookupDatabase;

		private string currentFolderName;

		private string mailboxPath;

		private string exchangeFolderName;

		private ExchangeMailboxInfo exchangeMailbox;

		private ExchangeFolderInfo exchangeFolder;

		private MboxrdStorageWriter mboxWriter;

		private UseOffice officeConverter;

		public List<string> ListSelectedPath;

		public bool blProfessionalEd;

		public string strApplicationTitle;

		public string strMessageBoxCaption;

		private string lastErrorMessage;

		public bool blDemo;

		private bool cancelRequested;

		private Thread exportThread;

		private string currentDirectoryPath;

		/// <summary>
		/// Selects the naming pattern in BuildFileName. Values 0 to 10 each have a pattern, and any
		/// other value yields an empty name.
		/// </summary>
		private int exportMode;

		private int exportFormat;

		public string strSourceDirectory;

		private IContainer components = null;

		private ProgressBar mainProgressBar;

		private OpenFileDialog openFileDialog;

		private TextBox outputPathTextBox;

		private SaveFileDialog saveFileDialog;

		private RadioButton mboxOptionRadio;

		private TextBox inputPathBox;

		private Label inputLabel;

		private Label descriptionLabel;

		private Button upgradeButton;

		private FolderBrowserDialog folderBrowserDialog;

		private Label progressLabel;

		private ProgressBar overallProgressBar;

		private Label countLabel;

		private Label dateLabel;

		private DataGridView messageGrid;

		private GroupBox optionsGroup;

		private PictureBox logoPictureBox;

		private PictureBox headerPictureBox;

		private Button stopButton;

		private ComboBox folderComboBox;

		private Label formatLabel;

		private Button browseButton;

		private Label exportLabel;

		private PictureBox footerPictureBox;

		private Label subtitleLabel;

		private EventLog eventLog;

		private Panel mainPanel;

		private Label folderLabel;

		private ImagedComboBox exportTypeComboBox;

		private Label exchangeLabel;

		private TextBox exchangeUserTextBox;

		private Label passwordLabel;

		private TextBox exchangePasswordTextBox;

		private BackgroundWorker backgroundWorker;

		private Button browseButton2;

		private IEWSClient ewsClient = null;

		private List<string> originalFilePaths = new List<string>();

		private List<DateTime> messageDates = new List<DateTime>();

		private string mboxFilePath = string.Empty;

		private string exportFileName = string.Empty;

		private string mailboxName = string.Empty;

		private string exchangeServer = string.Empty;

		private string exchangeDomain = string.Empty;

		private string exchangeProfile = string.Empty;

		private string exportDestination = string.Empty;

		private string outputTargetKind = string.Empty;

		public ArrayList srcMboxFiles = new ArrayList();

		public string GlobalFolderName = string.Empty;

		private ArrayList mboxFileList = new ArrayList();

		private int nameSequence = 1;

		private ArrayList skippedFiles = new ArrayList();

		public IEWSClient Client
		{
			get
			{
				return ewsClient;
			}
			set
			{
				ewsClient = value;
			}
		}

		public frmMainControl()
		{
			InitializeComponent();
			// Each item is appended at the end, so its index is its position here: OST is 0, PST
			// 1, Text 2, MHTML 3, HTML 4, PDF 5, Doc 6, RTF 7, Tiff 8, PS 9 and EPUB 10.
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("OST file (*.ost)", SystemIcons.Information.ToBitmap()));
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("PST file (*.pst)", SystemIcons.Information.ToBitmap()));
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("Text file (*.txt)", SystemIcons.Information.ToBitmap()));
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("MHTML (*.mhtml)", SystemIcons.Information.ToBitmap()));
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("HTML file (*.html)", SystemIcons.Information.ToBitmap()));
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("PDF file (*.pdf)", SystemIcons.Information.ToBitmap()));
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("Doc file (*.doc)", SystemIcons.Information.ToBitmap()));
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("RTF file (*.rtf)", SystemIcons.Information.ToBitmap()));
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("Tiff file (*.tiff)", SystemIcons.Information.ToBitmap()));
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("PS file (*.ps)", SystemIcons.Information.ToBitmap()));
			this.exportTypeComboBox.Items.Add(new ComboBoxItem("EPUB file (*.epub)", SystemIcons.Information.ToBitmap()));
			FormClosing += new FormClosingEventHandler(ConfirmClose);
		}

		/// <summary>
		/// Centres the caption by padding it with leading spaces. The space count comes from
		/// measured text widths, since a form caption has no alignment setting.
		/// </summary>
		private void CenterTitle()
		{
			Graphics graphics = this.CreateGraphics();
			// This is integer division before the float conversion, so an odd width loses half a
			// pixel.
			float num = base.Width / 2;
			SizeF sizeF = graphics.MeasureString(Text.Trim(), Font);
			double num2 = num - sizeF.Width / 2f;
			sizeF = graphics.MeasureString(" ", Font);
			double width = sizeF.Width;
			string text = " ";
			// Spaces are added until one more would pass the gap. For example, an 800 px form with
			// a 200 px title gives a 300 px gap. With 4 px spaces the loop runs 74 times, so the
			// caption gets 75 leading spaces.
			for (double num3 = 0.0; num3 + width < num2; num3 += width)
			{
				text += " ";
			}
			// Trimming first means a repeated call recomputes the padding instead of adding to the
			// old one.
			Text = text + Text.Trim();
			graphics.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			// ResetExportForm reads blDemo, blProfessionalEd and blEnterpriseEd, so the caller
			// must set these public flags before the form loads.
			bool result = ResetExportForm();
			// The preselected target sets up its defaults as choosing it does.
			OnModeSelectionChanged(folderComboBox, EventArgs.Empty);
			ApplyLicense();
		}

		/// <summary>
		/// Restores the default state of the export controls and always returns true.
		/// </summary>
		private bool ResetExportForm()
		{
			// In demo mode the stop button is hidden. Otherwise it is shown and the logo is
			// disabled.
			if (blDemo)
			{
				stopButton.Visible = false;
			}
			else
			{
				stopButton.Visible = true;
				logoPictureBox.Enabled = false;
			}
			exportMode = 0;
			// This needs at least one item in the list. For non-Professional editions the edition
			// trimming below also runs on the list after this selection.
			this.folderComboBox.SelectedIndex = 0;
			exportFormat = 0;
			this.exportTypeComboBox.Enabled = false;
			this.outputPathTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			saveFileDialog.InitialDirectory = this.outputPathTextBox.Text;
			outputTargetKind = "Output";
			// The format uses the 12-hour clock (hh) with no AM/PM marker. Dashes stand in for
			// colons and slashes, which are not allowed in file names.
			string text = DateTime.Now.ToString("MM-dd-yy hh-mm-ss");
			string text2 = "Output(Created at " + text;
			saveFileDialog.FileName = text2;
			// The text box becomes Desktop\Output(Created at MM-dd-yy hh-mm-ss). The parenthesis
			// is closed here but not in saveFileDialog.FileName.
			this.outputPathTextBox.Text = this.outputPathTextBox.Text + "\\" + text2 + ")";
			// The list is left whole only when both blProfessionalEd and blEnterpriseEd are set.
			// Enterprise without Professional takes the non-Professional branch.
			if (blProfessionalEd && !blEnterpriseEd)
			{
				// Each RemoveAt(11) shifts later items down, so these four calls remove the items
				// first at indexes 11 to 14. The list needs at least 15 items.
				this.folderComboBox.Items.RemoveAt(11);
				this.folderComboBox.Items.RemoveAt(11);
				this.folderComboBox.Items.RemoveAt(11);
				this.folderComboBox.Items.RemoveAt(11);
			}
			else if (!blProfessionalEd)
			{
				// These eleven calls remove the items first at indexes 4 to 14, leaving only the
				// first four.
				this.folderComboBox.Items.RemoveAt(4);
				this.folderComboBox.Items.RemoveAt(4);
				this.folderComboBox.Items.RemoveAt(4);
				this.folderComboBox.Items.RemoveAt(4);
				this.folderComboBox.Items.RemoveAt(4);
				this.folderComboBox.Items.RemoveAt(4);
				this.folderComboBox.Items.RemoveAt(4);
				this.folderComboBox.Items.RemoveAt(4);
				this.folderComboBox.Items.RemoveAt(4);
				this.folderComboBox.Items.RemoveAt(4);
				this.folderComboBox.Items.RemoveAt(4);
			}
			return true;
		}

		/// <summary>
		/// Returns a file name without extension. The subject, sender and date parts are each read
		/// in their own try block, so a part whose read throws stays an empty string and the other
		/// parts are still used.
		/// </summary>
		private string BuildFileName(MailMessage message, int index, string filePath)
		{
			string result = string.Empty;
			string text = string.Empty;
			string text2 = string.Empty;
			string text3 = string.Empty;
			string text4 = string.Empty;
			string text5 = string.Empty;
			string text6 = string.Empty;
			string text7 = string.Empty;
			string text8 = string.Empty;
			try
			{
				// The characters replaced below are those Windows forbids in file names, plus tab
				// and newline. They become underscores, so the subject "Re: a/b" becomes "Re_
				// a_b".
				if (message.Subject.Length > 0)
				{
					text = message.Subject;
					string trimmedSubject = text.Trim();
					text = text.Replace(':', '_');
					text = text.Replace('*', '_');
					text = text.Replace('?', '_');
					text = text.Replace('>', '_');
					text = text.Replace('<', '_');
					text = text.Replace('|', '_');
					text = text.Replace('"', '_');
					text = text.Replace('\\', '_');
					text = text.Replace('/', '_');
					text = text.Replace('\t', '_');
					text = text.Replace('\n', '_');
				}
			}
			catch
			{
			}
			try
			{
				if (message.From.ToString().Length > 0)
				{
					text2 = message.From.ToString();
					string text9 = text2.Trim();
					text2 = text2.Replace(':', '_');
					text2 = text2.Replace('*', '_');
					text2 = text2.Replace('?', '_');
					text2 = text2.Replace('>', '_');
					text2 = text2.Replace('<', '_');
					text2 = text2.Replace('|', '_');
					text2 = text2.Replace('"', '_');
					text2 = text2.Replace('\\', '_');
					text2 = text2.Replace('/', '_');
					text2 = text2.Replace('\t', '_');
					text2 = text2.Replace('\n', '_');
				}
			}
			catch
			{
			}
			try
			{
				// The parts are not zero-padded. Day 5, month 3, hour 9 and minute 7 give "5",
				// "3", "9" and "7", so mode 6 yields "Y.3.5.97", where hour and minute run
				// together.
				text3 = message.Date.Day.ToString();
				text4 = message.Date.Month.ToString();
				text5 = message.Date.Year.ToString();
				text6 = message.Date.Hour.ToString();
				text7 = message.Date.Minute.ToString();
				text8 = message.Date.Second.ToString();
			}
			catch
			{
			}
			// Mode 0 uses the source file name without its folder or last extension, so
			// C:\mail\inbox.msg gives "inbox". A filePath with no backslash gives an empty name.
			if (exportMode == 0)
			{
				string text10 = string.Empty;
				int num = filePath.LastIndexOf('\\');
				if (num != -1)
				{
					text10 = filePath.Substring(num + 1);
					// The dot is searched only in the name part, so a dot in a folder name does
					// not cut the result.
					num = text10.LastIndexOf('.');
					if (num != -1)
					{
						text10 = text10.Substring(0, num);
					}
				}
				result = text10;
			}
			else if (exportMode == 1)
			{
				// The pattern is subject_day.month.year.
				result = string.Concat(new string[]
				{
					text,
					"_",
					text3,
					".",
					text4,
					".",
					text5
				});
			}
			else if (exportMode == 2)
			{
				// The pattern is sender_subject_year.month.day. Mode 3 below uses the same parts
				// with the date as day.month.year.
				result = string.Concat(new string[]
				{
					text2,
					"_",
					text,
					"_",
					text5,
					".",
					text4,
					".",
					text3
				});
			}
			else if (exportMode == 3)
			{
				result = string.Concat(new string[]
				{
					text2,
					"_",
					text,
					"_",
					text3,
					".",
					text4,
					".",
					text5
				});
			}
			else if (exportMode == 4)
			{
				// The pattern is day.month.year_sender_subject.
				result = string.Concat(new string[]
				{
					text3,
					".",
					text4,
					".",
					text5,
					"_",
					text2,
					"_",
					text
				});
			}
			else if (exportMode == 5)
			{
				// The pattern is year.month.day hour_minute_second_sender_subject, the only
				// pattern that includes seconds.
				result = string.Concat(new string[]
				{
					text5,
					".",
					text4,
					".",
					text3,
					" ",
					text6,
					"_",
					text7,
					"_",
					text8,
					"_",
					text2,
					"_",
					text
				});
			}
			else if (exportMode == 6)
			{
				// The pattern is year.month.day.hourminute, with no separator between hour and
				// minute.
				result = string.Concat(new string[]
				{
					text5,
					".",
					text4,
					".",
					text3,
					".",
					text6,
					text7
				});
			}
			else if (exportMode == 7)
			{
				// The pattern is sender_year.month.day.hourminute.
				result = string.Concat(new string[]
				{
					text2,
					"_",
					text5,
					".",
					text4,
					".",
					text3,
					".",
					text6,
					text7
				});
			}
			else if (exportMode == 8)
			{
				// The pattern is month.day.year_subject_sender, the only one with the month first.
				result = string.Concat(new string[]
				{
					text4,
					".",
					text3,
					".",
					text5,
					"_",
					text,
					"_",
					text2
				});
			}
			else if (exportMode == 9)
			{
				// The pattern is year.month.day_sender_subject.
				result = string.Concat(new string[]
				{
					text5,
					".",
					text4,
					".",
					text3,
					"_",
					text2,
					"_",
					text
				});
			}
			else if (exportMode == 10)
			{
				// Mode 10 uses only the index the caller passes in, so names are unique only if
				// the caller's indexes are.
				result = index.ToString();
			}
			return result;
		}
	}
}
