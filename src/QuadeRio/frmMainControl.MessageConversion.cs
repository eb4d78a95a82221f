/*
 * Converts one stored message file, named by strTreePath, into the output that iSavingType
 * selects. The outputs are a PST folder entry, an MSG, EML, MHTML or HTML file, a message in a
 * shared mbox, a PDF, a text or Word file, a message appended to an Exchange folder, or a Lotus
 * Notes document. Each call loads the message with Aspose.Email and names its output inside
 * folderPath. For the HTML, PDF, text and Word routes it first renders an HTML page that puts a
 * header table in front of the library's own HTML for the message. State kept in fields of the
 * form lasts between calls: the open mbox writer and its path, the Exchange client and folders,
 * the Notes session and database, and the lists of skipped sources and of EML paths with their
 * dates. Any exception that leaves a route adds strTreePath to skippedFiles instead of reaching
 * the caller.
 */
using System;
using System.Collections;
using System.IO;
using Aspose.Email;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Mapi;
using Aspose.Email.Printing;
using Aspose.Email.Storage.Mbox;
using Domino;
using iTextSharp.text.pdf;
using NReco.PdfGenerator;
using static SautinSoft.UseOffice;

namespace QuadeRio
{
	public partial class frmMainControl:System.Windows.Forms.Form
	{
        /// <summary>
        /// Output targets. ReadFolderStructure compares iSavingType against these values cast to
        /// int, so callers pass the numbers. A value not listed here matches no branch:
        /// UpdateItemStatus still runs and the message is still loaded, but nothing is written and
        /// nothing is added to skippedFiles.
        /// </summary>
        private enum SaveType
        {
            PST = 0,
            MSG = 1,
            EML = 2,
            MHT = 3,
            MBOX = 4,
            PDF = 5,
            TXT = 6,
            DOC = 7,
            DOCX = 8,
            /// <summary>
            /// LOTUS_NOTES only writes an EML file and records its path and date in two lists.
            /// LOTUS_NOTES_ONLY builds a document directly in the Notes database held by
            /// archiveDatabase.
            /// </summary>
            LOTUS_NOTES = 9,
            LOTUS_NOTES_ONLY = 10,
            EXCHANGE_SERVER = 11,
            /// <summary>
            /// LIST writes through the same mboxWriter field as MBOX, but this method opens that
            /// writer only on the MBOX route, so the field must already hold an open writer when
            /// LIST is used.
            /// </summary>
            LIST = 12
        }

        /// <summary>
        /// Keeps the part of name after the last backslash, slash or colon, so that a path-like
        /// attachment name becomes a bare file name before it is joined to a folder.
        /// </summary>
        private static string AttachmentFileName(string name)
        {
            // Null and empty input come back unchanged, so callers must deal with both. The TXT,
            // DOC and DOCX routes replace an empty result with a fixed name.
            if (string.IsNullOrEmpty(name))
                return name;
            // For example, "C:\tmp\a.pdf" gives "a.pdf" and "x/y:z.txt" gives "z.txt". A name that
            // ends in a separator, such as "dir\", gives an empty string because Substring starts
            // past the last character.
            int index = name.LastIndexOfAny(new char[] { '\\', '/', ':' });
            return index == -1 ? name : name.Substring(index + 1);
        }

        /// <summary>
        /// Works in two stages. A setup stage prepares the destination for the chosen target: it
        /// opens the mbox writer, derives the list path or creates the Exchange folder. A write
        /// stage then loads the message from strTreePath and writes it. num is the message's
        /// number, used for fallback names and working file names. folderInfo_Write is needed only
        /// for PST, and strCurrentFolder only for the Notes document route.
        /// </summary>
        public void ReadFolderStructure(int num, int iSavingType, Aspose.Email.Storage.Pst.FolderInfo folderInfo_Write, string folderPath, string strTreePath, string strCurrentFolder)
        {
            try
            {
                // This empty folder object is replaced only on the Exchange route. Every other
                // route leaves it unused.
                ExchangeFolderInfo folderInfo_Exchange = new ExchangeFolderInfo();

                // The mbox is named after the last segment of folderPath and placed inside that
                // folder. For example, "C:\Out\Inbox" gives "C:\Out\Inbox\Inbox.mbox". With no
                // backslash in folderPath, fileName stays empty and the path becomes folderPath
                // followed by "\.mbox".
                if (iSavingType == (int)SaveType.MBOX)
                {
                    string fileName = string.Empty;
                    int fi = folderPath.LastIndexOf(@"\");
                    if (fi != -1)
                        fileName = folderPath.Substring(fi + 1);
                    string mboxFile = folderPath + @"\" + fileName + ".mbox";
                    // The writer moves to this folder's mbox unless it is open on it already; an
                    // mbox that exists is added to.
                    if (mboxWriter == null || mboxFilePath != mboxFile)
                    {
                        // The writer for the previous folder is disposed before the field is
                        // replaced. Only one mbox is open at a time, and it changes whenever
                        // messages from another folder arrive.
                        if (mboxWriter != null)
                        {
                            ((MboxStorageWriter)mboxWriter).Dispose();
                            mboxWriter = null;
                        }
                        mboxFilePath = mboxFile;
                        // If this constructor throws, mboxWriter stays null while mboxFilePath
                        // already holds the new path. The next call still reopens the file because
                        // the null test comes first. This message goes to skippedFiles through the
                        // outer catch.
                        mboxWriter = new MboxrdStorageWriter(mboxFile, File.Exists(mboxFile));
                    }
                }
                else if (iSavingType == (int)SaveType.LIST)
                {
                    // Takes the last segment of folderPath, drops ".txt" from it and joins it to
                    // the parent folder. For example, "C:\Out\list.txt" gives "C:\Out\list".
                    string strFileName = string.Empty;
                    int nIndex = folderPath.LastIndexOf(@"\");
                    if (nIndex != -1)
                    {
                        strFileName = folderPath.Substring(nIndex + 1);
                        strFileName = strFileName.Replace(".txt", "");
                    }
                    // folderPath must contain a backslash here. With none, nFolderIndex is -1,
                    // Substring throws, and the message goes to skippedFiles without being
                    // written.
                    int nFolderIndex = folderPath.LastIndexOf(@"\");
                    string strNewPath = folderPath.Substring(0, nFolderIndex);
                    strNewPath = strNewPath + @"\" + strFileName;

                }
                else if (iSavingType == (int)SaveType.EXCHANGE_SERVER)
                {
                    // An empty currentFolderName means messages go straight into exchangeFolder.
                    if (currentFolderName.Length == 0)
                    {
                        folderInfo_Exchange = exchangeFolder;
                    }
                    else
                    {
                        // Otherwise the relative folder path is turned into a slash path under
                        // exchangeFolderName. For example, "Import" with "Inbox\Work" gives
                        // "Import/Inbox/Work". Client.CreateFolder is called under the mailbox
                        // root for every message of such a folder.
                        string nFolderNameExchange = currentFolderName;
                        string parseStringExchange = nFolderNameExchange.Replace(@"\", "/");
                        string concatenateFolderExchange = exchangeFolderName + "/" + parseStringExchange;
                        folderInfo_Exchange = Client.CreateFolder(exchangeMailbox.RootUri, concatenateFolderExchange);
                    }
                }

                try
                {
                    // Runs before the message is loaded, so it is called with num even for a
                    // message that then fails and is skipped.
                    UpdateItemStatus(num);

                    // msg1 is the source message. msg is its MAPI form in Unicode; the PST route
                    // stores it, and the Notes document route reads its HTML body and display
                    // recipients from it.
                    MailMessage msg1 = MailMessage.Load(strTreePath);
                    MapiMessage msg = MapiMessage.FromMailMessage(msg1, MapiConversionOptions.UnicodeFormat);
                    
                    // mailMessage1 refers to the same object as msg1, so a change made through
                    // either name is seen through the other.
                    MailMessage mailMessage1 = msg1;
                    if (iSavingType == (int)SaveType.PST)
                    {
                        // folderInfo_Write must be a PST folder. If it is null, the call throws,
                        // the catch below records the source in skippedFiles, and nothing is
                        // written.
                        folderInfo_Write.AddMessage(msg);
                    }
                    else if (iSavingType == (int)SaveType.MSG)
                    {
                        // Naming rule shared by the file routes: the base name comes from
                        // BuildFileName. If that name already exists in folderPath, the message
                        // number is added. For example, with num 12 and an existing "Report.msg",
                        // the target becomes "Report_12.msg".
                        string strIndexValue = string.Empty;
                        strIndexValue = BuildFileName(mailMessage1, num, strTreePath);
                        string finalPathList = folderPath + @"\" + strIndexValue + ".msg";

                        if (File.Exists(finalPathList))
                        {
                            finalPathList = string.Empty;
                            finalPathList = folderPath + @"\" + strIndexValue + "_" + num + ".msg";
                        }
                        // Creating the target file tests whether the chosen name can be written at
                        // all. Any exception here is ignored, because the existence check below
                        // decides what happens next.
                        try
                        {
                            using (FileStream fileStream = File.Create(finalPathList))
                            {
                                File.Create(finalPathList).Close();
                            }
                        }
                        catch
                        {

                        }
                        // If the test file exists, it is removed and the name is kept. If it could
                        // not be created, for example because the base name holds characters a
                        // path may not contain, the name falls back to the number alone, such as
                        // "12.msg".
                        if (File.Exists(finalPathList))
                            File.Delete(finalPathList);
                        else
                            finalPathList = folderPath + @"\" + num.ToString() + ".msg";
                        // The MSG is written in Unicode form under the final name. A failure here
                        // has no local catch and is recorded by the catch that ends the write
                        // stage.
                        mailMessage1.Save(finalPathList, SaveOptions.DefaultMsgUnicode);
                    }
                    else if (iSavingType == (int)SaveType.MHT)
                    {
                        // When exportFormat is 7, the message is written straight to an MHTML file
                        // under the usual naming rule. Any other value produces an HTML page with
                        // a header table.
                        if (exportFormat == 7)
                        {
                            string strIndexValue = string.Empty;
                            string strFile = string.Empty;
                            strIndexValue = BuildFileName(mailMessage1, num, strTreePath);
                            strFile = folderPath + @"\" + strIndexValue + ".mht";

                            if (File.Exists(strFile))
                            {
                                strFile = string.Empty;
                                strFile = folderPath + @"\" + strIndexValue + "_" + num + ".mht";
                            }

                            try
                            {
                                using (FileStream fileStream = File.Create(strFile))
                                {
                                    File.Create(strFile).Close();
                                }
                            }
                            catch
                            {

                            }
                            if (File.Exists(strFile))
                                File.Delete(strFile);
                            else
                                strFile = folderPath + @"\" + num.ToString() + ".mht";
                            mailMessage1.Save(strFile, SaveOptions.DefaultMhtml);
                        }
                        else
                        {
                            // A working MSG named by the number alone is written and loaded back.
                            // The reloaded message, msgLoaded, supplies both the HTML body and the
                            // header fields. The MSG is deleted once the HTML exists.
                            string strFile1 = folderPath + @"\" + num.ToString() + ".msg";
                            mailMessage1.Save(strFile1, SaveOptions.DefaultMsgUnicode);

                            try
                            {
                                // Everything from here to the end of the HTML route is inside a
                                // catch that discards the exception and does not add the source to
                                // skippedFiles. This differs from the PDF, TXT, DOC and DOCX
                                // routes.
                                MailMessage msgLoaded = MailMessage.Load(strFile1);

                                string strIndexValue = string.Empty;
                                string strFile = string.Empty;
                                strIndexValue = BuildFileName(mailMessage1, num, strTreePath);
                                // The HTML output follows the same rules as the MSG route: first
                                // the BuildFileName base, then base_num if that name exists, then
                                // the number alone if the name cannot be created.
                                strFile = folderPath + @"\" + strIndexValue + ".html";
                                if (File.Exists(strFile))
                                {
                                    strFile = string.Empty;
                                    strFile = folderPath + @"\" + strIndexValue + "_" + num + ".html";
                                }
                                try
                                {
                                    using (FileStream fileStream = File.Create(strFile))
                                    {
                                        File.Create(strFile).Close();
                                    }
                                }
                                catch
                                {

                                }
                                if (File.Exists(strFile))
                                    File.Delete(strFile);
                                else
                                    strFile = folderPath + @"\" + num.ToString() + ".html";
                                string path = strFile;

                                // The library writes its own HTML rendering of the message to
                                // path. The bytes are read back below and placed after the header
                                // table.
                                msgLoaded.Save(path, SaveOptions.DefaultHtml);

                                if (File.Exists(strFile1))
                                    File.Delete(strFile1);

                                //Load HTML data into string
                                byte[] fileData = File.ReadAllBytes(path);

                                //convert mapimessage object
                                MapiMessage msg2 = MapiMessage.FromMailMessage(msgLoaded, MapiConversionOptions.UnicodeFormat);

                                string attachment2 = string.Empty;

                                // Each attachment takes its name from LongFileName, then
                                // DisplayName, then FileName, whichever is set first. An
                                // attachment with none of the three adds nothing.
                                foreach (Aspose.Email.Mapi.MapiAttachment att in msg2.Attachments)
                                {
                                    string attName = string.Empty;

                                    if (att.LongFileName != null)
                                        attName = att.LongFileName;
                                    else if (att.DisplayName != null)
                                        attName = att.DisplayName;
                                    else if (att.FileName != null)
                                        attName = att.FileName;
                                    // Every collected name is followed by the same separator
                                    // character. For example, attachments "a.pdf" and "b.doc"
                                    // become "a.pdf", separator, "b.doc", separator, shown in a
                                    // single table cell.
                                    if (attName.Length > 0)
                                    {
                                        attachment2 += attName;
                                        attachment2 += "\xAF";
                                    }
                                }


                                string headerHtml = string.Empty;
                                string siteXml = string.Empty;
                                try
                                {
                                    // siteXml is a fixed address, used only as the link target of
                                    // the credit row in the header table.
                                    siteXml = "http://www.mailworks.example/";
                                }
                                catch
                                {
                                }

                                // The header table has fixed layout and break-word wrapping. Its
                                // first row is empty and only sets the 15% and 85% column widths.
                                // The second row holds the credit link.
                                headerHtml = "<TABLE class='tm_body' style=\"FONT-SIZE: 8pt; FONT-FAMILY: Tahoma; table-layout:fixed; WORD-WRAP: break-word\" cellSpacing=0 cellPadding=2 align=left border=0 width=\"100%\"> " +
                                                   "<TBODY>" +
                                                   "<TR><TD width='15%'></TD><TD width='85%'></TD>" +
                                                   "</TR>" +
                                                   "<TR><TD noWrap><B>By</B></TD><TD noWrap><A href='" + siteXml + "'>Mailworks MSG Converter</A></TD> " +
                                                   "</TR>";

                                // Each header row has its own try, so a property that throws, such
                                // as a null From or Subject, drops only its own row. Date is a
                                // DateTime, whose text is never empty, so the Date row appears
                                // whenever reading it succeeds.
                                try
                                {
                                    if (msgLoaded.Date.ToString().Length > 0)
                                        headerHtml += "<TR><TD noWrap><B>Date</B></TD><TD noWrap>" + msgLoaded.Date.ToString() + "</TD>" +
                                        "</TR>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (msgLoaded.From.ToString().Length > 0)
                                        headerHtml += "<TR><TD noWrap><B>From</B></TD><TD noWrap>" + msgLoaded.From.ToString() + "</TD>" +
                                        "</TR>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (msgLoaded.To.ToString().Length > 0)
                                        headerHtml += "<TR><TD noWrap><B>To</B></TD><TD noWrap>" + msgLoaded.To.ToString() + "</TD>" +
                                        "</TR>";
                                }
                                catch
                                {
                                }

                                // CC and Bcc rows depend on the address count rather than the text
                                // length, so a message with no copies shows no empty rows.
                                try
                                {
                                    if (msgLoaded.CC.Count > 0)
                                        headerHtml += "<TR><TD noWrap><B>CC</B></TD><TD noWrap>" + msgLoaded.CC.ToString() + "</TD>" +
                                        "</TR>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (msgLoaded.Bcc.Count > 0)
                                        headerHtml += "<TR><TD noWrap><B>Bcc</B></TD><TD noWrap>" + msgLoaded.Bcc.ToString() + 
                                        "</TD>" + "</TR>";
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (msgLoaded.Subject.Length > 0)
                                        headerHtml += "<TR><TD noWrap><B>Subject</B></TD><TD noWrap>" + msgLoaded.Subject + "</TD>" +
                                        "</TR>";
                                }
                                catch
                                {
                                }

                                // The Attached row appears only when at least one attachment name
                                // was collected above.
                                if (attachment2.Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>Attached</B></TD><TD noWrap>" + attachment2.ToString() + "</TD>" + "</TR>";

                                // The table is closed and followed by a paragraph break. The
                                // library's HTML, decoded as UTF-8, then follows, and closing body
                                // and html tags end the page.
                                headerHtml += "</TBODY>" +
                                "</TABLE>" + "<P><BR>";

                                headerHtml += System.Text.Encoding.UTF8.GetString(fileData);

                                headerHtml += "</BODY></HTML>";

                                // The combined page, encoded as UTF-8, replaces the library's
                                // output at the same path, so path holds the final HTML file.
                                File.WriteAllBytes(path, System.Text.Encoding.UTF8.GetBytes(headerHtml));
                            }
                            catch
                            {

                            }
                        }
                    }
                    else if (iSavingType == (int)SaveType.EML)
                    {
                        // The EML name follows the same rules as MSG: the BuildFileName base, then
                        // base_num if that name exists, then the number alone if the name cannot
                        // be created.
                        string strIndexValue = string.Empty;
                        string strFile = string.Empty;
                        strIndexValue = BuildFileName(mailMessage1, num, strTreePath);
                        strFile = folderPath + @"\" + strIndexValue + ".eml";
                        if (File.Exists(strFile))
                        {
                            strFile = string.Empty;
                            strFile = folderPath + @"\" + strIndexValue + "_" + num + ".eml";
                        }

                        try
                        {
                            using (FileStream fileStream = File.Create(strFile))
                            {
                                File.Create(strFile).Close();
                            }
                        }
                        catch
                        {

                        }
                        if (File.Exists(strFile))
                            File.Delete(strFile);
                        else
                            strFile = folderPath + @"\" + num.ToString() + ".eml";

                        // When exportFormat is 3, "f" is appended to the chosen name, so
                        // "Report.eml" becomes "Report.emlf". The content is still written with
                        // the default EML options. The existence and creation tests above checked
                        // the ".eml" name, not this one.
                        if (exportFormat == 3)
                            strFile = strFile + "f";

                        mailMessage1.Save(strFile, SaveOptions.DefaultEml);
                    }
                    else if (iSavingType == (int)SaveType.MBOX)
                    {
                        ((MboxStorageWriter)mboxWriter).WriteMessage(mailMessage1);
                    }
                    else if (iSavingType == (int)SaveType.PDF)
                    {
                        // PDF steps, in order: write a working MSG, reload it, render it to HTML
                        // with a header table, convert the HTML to PDF, copy the PDF through a
                        // stamper that embeds the attachments and may add a watermark, then remove
                        // the working files.
                        string strFile1 = folderPath + @"\" + num.ToString() + ".msg";

                        // This save is outside the route's try, so a failure here is recorded by
                        // the catch that ends the write stage.
                        mailMessage1.Save(strFile1, SaveOptions.DefaultMsgUnicode);

                        try
                        {
                            MailMessage msgLoaded = MailMessage.Load(strFile1);

                            // The working HTML is named by the number alone and is not tested for
                            // an existing file. The library's HTML save writes to this path
                            // whatever is there.
                            string strFile = folderPath + @"\" + num.ToString() + ".html";

                            msgLoaded.Save(strFile, SaveOptions.DefaultHtml);

                            if (File.Exists(strFile1))
                                File.Delete(strFile1);

                            //Load HTML data into string
                            byte[] fileData = File.ReadAllBytes(strFile);

                            //convert mapimessage object
                            MapiMessage msg2 = MapiMessage.FromMailMessage(msgLoaded, MapiConversionOptions.UnicodeFormat);

                            string attachment2 = string.Empty;

                            foreach (Aspose.Email.Mapi.MapiAttachment att in msg2.Attachments)
                            {
                                string attName = string.Empty;

                                if (att.LongFileName != null)
                                    attName = att.LongFileName;
                                else if (att.DisplayName != null)
                                    attName = att.DisplayName;
                                else if (att.FileName != null)
                                    attName = att.FileName;
                                if (attName.Length > 0)
                                {
                                    attachment2 += attName;
                                    attachment2 += "\xAF";
                                }
                            }


                            string headerHtml = string.Empty;
                            string siteXml = string.Empty;
                            try
                            {
                                siteXml = "http://www.mailworks.example/";
                            }
                            catch
                            {
                            }

                            headerHtml = "<TABLE class='tm_body' style=\"FONT-SIZE: 8pt; FONT-FAMILY: Tahoma; table-layout:fixed; WORD-WRAP: break-word\" cellSpacing=0 cellPadding=2 align=left border=0 width=\"100%\"> " +
                                               "<TBODY>" +
                                               "<TR><TD width='15%'></TD><TD width='85%'></TD>" +
                                               "</TR>" +
                                               "<TR><TD noWrap><B>By</B></TD><TD noWrap><A href='" + siteXml + "'>Mailworks MSG Converter</A></TD> " +
                                               "</TR>";

                            try
                            {
                                if (msgLoaded.Date.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>Date</B></TD><TD noWrap>" + msgLoaded.Date.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.From.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>From</B></TD><TD noWrap>" + msgLoaded.From.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.To.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>To</B></TD><TD noWrap>" + msgLoaded.To.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.CC.Count > 0)
                                    headerHtml += "<TR><TD noWrap><B>CC</B></TD><TD noWrap>" + msgLoaded.CC.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.Bcc.Count > 0)
                                    headerHtml += "<TR><TD noWrap><B>Bcc</B></TD><TD noWrap>" + msgLoaded.Bcc.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.Subject.Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>Subject</B></TD><TD noWrap>" + msgLoaded.Subject + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            if (attachment2.Length > 0)
                                headerHtml += "<TR><TD noWrap><B>Attached</B></TD><TD noWrap>" + attachment2.ToString() + "</TD>" + "</TR>";

                            headerHtml += "</TBODY>" +
                            "</TABLE>" + "<P><BR>";

                            headerHtml += System.Text.Encoding.UTF8.GetString(fileData);

                            headerHtml += "</BODY></HTML>";

                            File.WriteAllBytes(strFile, System.Text.Encoding.UTF8.GetBytes(headerHtml));
                            string strFilePDF = string.Empty;
                            string strIndexValue = string.Empty;

                            // The PDF name is built from the reloaded message and then follows the
                            // same existence and creation tests as the other routes.
                            strIndexValue = BuildFileName(msgLoaded, num, strTreePath);
                            strFilePDF = folderPath + @"\" + strIndexValue + ".pdf";
                            if (File.Exists(strFilePDF))
                            {
                                strFilePDF = string.Empty;
                                strFilePDF = folderPath + @"\" + strIndexValue + "_" + num + ".pdf";
                            }

                            try
                            {
                                using (FileStream fileStream = File.Create(strFilePDF))
                                {
                                    File.Create(strFilePDF).Close();
                                }
                            }
                            catch
                            {

                            }
                            if (File.Exists(strFilePDF))
                                File.Delete(strFilePDF);
                            else
                                strFilePDF = folderPath + @"\" + num.ToString() + ".pdf";

                            //with attachments the PDF is first written to a working file
                            string filePathPDF = strFilePDF;
                            // With attachments, the converter writes to temp.pdf in folderPath.
                            // The stamped copy that carries the attachments is later copied to the
                            // final name. Without attachments, the converter writes to the final
                            // name directly.
                            if (msg2.Attachments.Count > 0)
                                filePathPDF = folderPath + @"\" + "temp" + ".pdf";

                            // The first conversion reads the HTML from folderPath. Its exceptions
                            // are ignored, because only the existence of the output decides
                            // whether the second attempt runs.
                            var converterWord = new HtmlToPdfConverter();

                            try
                            {
                                converterWord.GeneratePdfFromFile(strFile, null, filePathPDF);
                            }
                            catch
                            {
                            }

                            // Second attempt: the HTML is copied to temp.html in the user's temp
                            // folder and converted there to temp.pdf. That PDF is copied over
                            // filePathPDF, and both temp files are deleted. An exception here
                            // leaves the route, and the source is recorded in skippedFiles.
                            if (!(File.Exists(filePathPDF)))
                            {
                                var CurDirectory = System.IO.Path.GetTempPath();
                                var CurDirectoryPath = System.IO.Path.GetTempPath();
                                CurDirectoryPath = CurDirectoryPath + "temp" + ".pdf";
                                CurDirectory = CurDirectory + "temp" + ".html";

                                if (File.Exists(strFile))
                                    File.Copy(strFile, CurDirectory, true);

                                converterWord.GeneratePdfFromFile(CurDirectory, null, CurDirectoryPath);

                                if (File.Exists(CurDirectoryPath))
                                    File.Copy(CurDirectoryPath, filePathPDF, true);

                                File.Delete(CurDirectory);
                                File.Delete(CurDirectoryPath);
                            }

                            // book.pdf is the stamper's output, a fixed name in folderPath that
                            // every message of this folder reuses.
                            string bookFilePath = folderPath + @"\" + "book" + ".pdf";

                            // PdfReader needs filePathPDF to exist. If neither conversion produced
                            // it, the reader throws and the message is skipped with its working
                            // HTML left in place.
                            PdfReader pdfReader = new PdfReader(filePathPDF);
                            FileStream pdfStamperFS = new FileStream(bookFilePath, FileMode.Create);
                            PdfStamper pdfStamper = new PdfStamper(pdfReader, pdfStamperFS);
                            PdfWriter writerIt = pdfStamper.Writer;

                            // Each attachment is embedded as a PDF file attachment through the
                            // stamper's writer. Its name is reduced by AttachmentFileName, it is
                            // saved to the temp folder, embedded, and deleted. Any exception drops
                            // only this attachment.
                            foreach (Aspose.Email.Mapi.MapiAttachment att in msg2.Attachments)
                            {
                                string attName = string.Empty;

                                if (att.LongFileName != null)
                                    attName = att.LongFileName;
                                else if (att.DisplayName != null)
                                    attName = att.DisplayName;
                                else if (att.FileName != null)
                                    attName = att.FileName;

                                try
                                {
                                    attName = AttachmentFileName(attName);
                                    if (attName != null)
                                    {
                                        // Saved in the temp folder, so that no exported or working
                                        // file of the same name is overwritten and then deleted.
                                        att.Save(Path.GetTempPath() + attName);
                                        string filePathAttach = (Path.GetTempPath() + attName);

                                        // With no byte array given, FileEmbedded takes the content
                                        // from filePathAttach, which therefore has to exist at
                                        // this point.
                                        PdfFileSpecification fileSpecification =
                                            PdfFileSpecification.FileEmbedded(writerIt, filePathAttach,
                                                filePathAttach, null);
                                        writerIt.AddFileAttachment(filePathAttach, fileSpecification);

                                        if (File.Exists(filePathAttach))
                                            File.Delete(filePathAttach);
                                    }
                                }
                                catch
                                {
                                    //skip this attachment
                                }

                            }

                            // When blDemo is true, each page gets centred text drawn under its
                            // content: Helvetica at 25 points, blue at 40% opacity, rotated 45
                            // degrees. For an A4 portrait page of 595 by 842 points, the centre is
                            // at 297.5, 421.
                            if (blDemo == true)
                            {
                                for (int pageNumber = 1;
                                pageNumber <= pdfReader.NumberOfPages;
                                ++pageNumber)
                                {
                                    // GetPageSizeWithRotation returns the size as the page is
                                    // shown, so a rotated or landscape page is centred on its own
                                    // width and height.
                                    iTextSharp.text.Rectangle pRect = pdfReader.GetPageSizeWithRotation(pageNumber);

                                    PdfContentByte pdfData = pdfStamper.GetUnderContent(pageNumber);
                                    pdfData.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), 25);
                                    PdfGState gState = new PdfGState();
                                    gState.FillOpacity = 0.4f;
                                    pdfData.SetGState(gState);

                                    pdfData.SetColorFill(iTextSharp.text.BaseColor.Blue);
                                    pdfData.BeginText();
                                    pdfData.ShowTextAligned(PdfContentByte.ALIGN_CENTER,
                                        "Trial version",
                                        pRect.Width / 2, pRect.Height / 2, 45);
                                    pdfData.EndText();
                                }
                            }

                            // Closing the stamper finishes book.pdf. This must happen before
                            // book.pdf is copied or deleted below.
                            pdfStamper.Close();

                            if (File.Exists(bookFilePath))
                            {
                                // With attachments, the working temp.pdf is deleted and the
                                // stamped copy becomes the final PDF under strFilePDF. File.Copy
                                // runs without overwrite, and the existence test earlier left
                                // strFilePDF absent.
                                if (msg2.Attachments.Count > 0)
                                {
                                    if (File.Exists(filePathPDF)) //remove the working file first
                                    {
                                        File.Delete(filePathPDF);
                                    }

                                    File.Copy(bookFilePath, strFilePDF);
                                    File.Delete(bookFilePath);
                                }
                                else
                                {
                                    // Without attachments, the converter already wrote strFilePDF,
                                    // so the stamped copy is deleted and the final file is the
                                    // converter's output as it stands.
                                    if (File.Exists(bookFilePath))
                                        File.Delete(bookFilePath);
                                }
                            }

                            // The working HTML is deleted only after the PDF steps above have
                            // finished.
                            if (File.Exists(strFile))
                                File.Delete(strFile);
                        }
                        catch
                        {
                            // Any failure after the working MSG was saved lands here, and the
                            // source is recorded as skipped. Working files left at that point stay
                            // in folderPath.
                            skippedFiles.Add(strTreePath);

                        }
                    }
                    else if (iSavingType == (int)SaveType.TXT)
                    {
                        // The text route works through a working EML rather than an MSG. The EML
                        // is named by the number alone and deleted once the HTML exists.
                        string strFile1 = folderPath + @"\" + num.ToString() + ".eml";

                        mailMessage1.Save(strFile1, SaveOptions.DefaultEml);

                        try
                        {
                            MailMessage msgLoaded = MailMessage.Load(strFile1);

                            string strFile = folderPath + @"\" + num.ToString() + ".html";

                            msgLoaded.Save(strFile, SaveOptions.DefaultHtml);

                            if (File.Exists(strFile1))
                                File.Delete(strFile1);

                            //Load HTML data into string
                            byte[] fileData = File.ReadAllBytes(strFile);

                            //convert mapimessage object
                            MapiMessage msg2 = MapiMessage.FromMailMessage(msgLoaded, MapiConversionOptions.UnicodeFormat);

                            string attachment2 = string.Empty;

                            foreach (Aspose.Email.Mapi.MapiAttachment att in msg2.Attachments)
                            {
                                string attName = string.Empty;

                                if (att.LongFileName != null)
                                    attName = att.LongFileName;
                                else if (att.DisplayName != null)
                                    attName = att.DisplayName;
                                else if (att.FileName != null)
                                    attName = att.FileName;

                                // Attachments are saved as real files into an Attachments folder
                                // under folderPath. All messages written to that folder share it,
                                // and it is created on first use.
                                string attachmentsFolder = folderPath + @"\" + @"Attachments";

                                if (!Directory.Exists(attachmentsFolder))
                                {
                                    Directory.CreateDirectory(attachmentsFolder);
                                }
								
                                // An empty or null-derived name, or one ending in a separator,
                                // reaches this point as an empty string and is replaced by
                                // "attachment".
                                attName = AttachmentFileName(attName);
                                // An attachment with no name is still saved, under a name of its own.
                                if (attName.Length == 0)
                                    attName = "attachment";
                                string path1 = attachmentsFolder + @"\" + attName;
                                // On a name clash, the message number is put in front. For
                                // example, num 12 with an existing "a.pdf" saves as "12_a.pdf".
                                // The Attached row then lists that changed name.
                                if (File.Exists(path1))
                                {
                                    attName = num.ToString() + "_" + attName;
                                    path1 = attachmentsFolder + @"\" + attName;
                                }

                                att.Save(path1);

                                // attName is never empty here because of the fallback above, so
                                // every attachment, named or not, is listed in the Attached row.
                                if (attName.Length > 0)
                                {
                                    attachment2 += attName;
                                    attachment2 += "\xAF";
                                }
                            }

                            string headerHtml = string.Empty;
                            string siteXml = string.Empty;
                            try
                            {
                                siteXml = "http://www.mailworks.example/";
                            }
                            catch
                            {
                            }

                            headerHtml = "<TABLE class='tm_body' style=\"FONT-SIZE: 8pt; FONT-FAMILY: Tahoma; table-layout:fixed; WORD-WRAP: break-word\" cellSpacing=0 cellPadding=2 align=left border=0 width=\"100%\"> " +
                                               "<TBODY>" +
                                               "<TR><TD width='15%'></TD><TD width='85%'></TD>" +
                                               "</TR>" +
                                               "<TR><TD noWrap><B>By</B></TD><TD noWrap><A href='" + siteXml + "'>Mailworks MSG Converter</A></TD> " +
                                               "</TR>";

                            try
                            {
                                if (msgLoaded.Date.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>Date</B></TD><TD noWrap>" + msgLoaded.Date.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.From.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>From</B></TD><TD noWrap>" + msgLoaded.From.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.To.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>To</B></TD><TD noWrap>" + msgLoaded.To.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.CC.Count > 0)
                                    headerHtml += "<TR><TD noWrap><B>CC</B></TD><TD noWrap>" + msgLoaded.CC.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.Bcc.Count > 0)
                                    headerHtml += "<TR><TD noWrap><B>Bcc</B></TD><TD noWrap>" + msgLoaded.Bcc.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.Subject.Length > 0)
                                {
                                    headerHtml += "<TR><TD noWrap><B>Subject</B></TD><TD noWrap>" + msgLoaded.Subject + "</TD>" +
                                    "</TR>";
                                }
                            }
                            catch
                            {
                            }

                            if (attachment2.Length > 0)
                                headerHtml += "<TR><TD noWrap><B>Attached</B></TD><TD noWrap>" + attachment2.ToString() + "</TD>" + "</TR>";

                            headerHtml += "</TBODY>" +
                            "</TABLE>" + "<P><BR>";

                            headerHtml += System.Text.Encoding.UTF8.GetString(fileData);

                            headerHtml += "</BODY></HTML>";

                            // The message body is replaced by the combined page, so the printer
                            // below renders the header table together with the original body.
                            msgLoaded.HtmlBody = headerHtml; 

                            File.WriteAllBytes(strFile, System.Text.Encoding.UTF8.GetBytes(headerHtml));
                            
                            string strFileTXT = string.Empty;
                            string strIndexValueTXT = string.Empty;

                            // The text file name follows the usual rules: the BuildFileName base,
                            // then base_num if that name exists, then the number alone if the name
                            // cannot be created.
                            strIndexValueTXT = BuildFileName(msgLoaded, num, strTreePath);
                            strFileTXT = folderPath + @"\" + strIndexValueTXT + ".txt";
                            if (File.Exists(strFileTXT))
                            {
                                strFileTXT = string.Empty;
                                strFileTXT = folderPath + @"\" + strIndexValueTXT + "_" + num + ".txt";
                            }

                            try
                            {
                                using (FileStream fileStream = File.Create(strFileTXT))
                                {
                                    File.Create(strFileTXT).Close();
                                }
                            }
                            catch
                            {

                            }
                            if (File.Exists(strFileTXT))
                                File.Delete(strFileTXT);
                            else
                                strFileTXT = folderPath + @"\" + num.ToString() + ".txt";

                            // MailPrinter writes msgLoaded to the text file with no formatting
                            // flags and with the default PrintFormat value.
                            MailPrinter printer = new MailPrinter();
                            printer.FormattingFlags = MessageFormattingFlags.None;
                            printer.Print(msgLoaded, strFileTXT, default(PrintFormat));

                            // The working HTML is removed after printing. On failure it stays, and
                            // the catch below records the source.
                            if (File.Exists(strFile))
                                File.Delete(strFile);
                        }
                        catch
                        {
                            skippedFiles.Add(strTreePath);

                        }
                    }
                    else if (iSavingType == (int)SaveType.DOC)
                    {
                        // The DOC route repeats the text route up to the combined HTML page,
                        // including saving attachments into the Attachments folder, then converts
                        // that page to a Word file.
                        string strFile1 = folderPath + @"\" + num.ToString() + ".eml";

                        mailMessage1.Save(strFile1, SaveOptions.DefaultEml);
                                               
                        try
                        {
                            MailMessage msgLoaded = MailMessage.Load(strFile1);

                            string strFile = folderPath + @"\" + num.ToString() + ".html";

                            msgLoaded.Save(strFile, SaveOptions.DefaultHtml);

                            if (File.Exists(strFile1))
                                File.Delete(strFile1);
                            
                            //Load HTML data into string
                            byte[] fileData = File.ReadAllBytes(strFile);
                            
                            //convert mapimessage object
                            MapiMessage msg2 = MapiMessage.FromMailMessage(msgLoaded, MapiConversionOptions.UnicodeFormat);

                            string attachment2 = string.Empty;
                            
                            foreach (Aspose.Email.Mapi.MapiAttachment att in msg2.Attachments)
                            {
                                string attName = string.Empty;

                                if (att.LongFileName != null)
                                    attName = att.LongFileName;
                                else if (att.DisplayName != null)
                                    attName = att.DisplayName;
                                else if (att.FileName != null)
                                    attName = att.FileName;

                                string attachmentsFolder = folderPath + @"\" + @"Attachments";

                                if (!Directory.Exists(attachmentsFolder))
                                {
                                    Directory.CreateDirectory(attachmentsFolder);
                                }
								
                                // Same name handling as the text route: the name is reduced to its
                                // last segment, an empty name becomes "attachment", and a clash
                                // gets the number in front.
                                attName = AttachmentFileName(attName);
                                // An attachment with no name is still saved, under a name of its own.
                                if (attName.Length == 0)
                                    attName = "attachment";
                                string path1 = attachmentsFolder + @"\" + attName;
                                if (File.Exists(path1))
                                {
                                    attName = num.ToString() + "_" + attName;
                                    path1 = attachmentsFolder + @"\" + attName;
                                }

                                att.Save(path1);

                                if (attName.Length > 0)
                                {
                                    attachment2 += attName;
                                    attachment2 += "\xAF";
                                }

                            }


                            string headerHtml = string.Empty;
                            string siteXml = string.Empty;
                            try
                            {
                                siteXml = "http://www.mailworks.example/";
                            }
                            catch
                            {
                            }

                            headerHtml = "<TABLE class='tm_body' style=\"FONT-SIZE: 8pt; FONT-FAMILY: Tahoma; table-layout:fixed; WORD-WRAP: break-word\" cellSpacing=0 cellPadding=2 align=left border=0 width=\"100%\"> " +
                                               "<TBODY>" +
                                               "<TR><TD width='15%'></TD><TD width='85%'></TD>" +
                                               "</TR>" +
                                               "<TR><TD noWrap><B>By</B></TD><TD noWrap><A href='" + siteXml + "'>Mailworks MSG Converter</A></TD> " +
                                               "</TR>";

                            try
                            {
                                if (msgLoaded.Date.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>Date</B></TD><TD noWrap>" + msgLoaded.Date.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.From.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>From</B></TD><TD noWrap>" + msgLoaded.From.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.To.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>To</B></TD><TD noWrap>" + msgLoaded.To.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.CC.Count > 0)
                                    headerHtml += "<TR><TD noWrap><B>CC</B></TD><TD noWrap>" + msgLoaded.CC.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.Bcc.Count > 0)
                                    headerHtml += "<TR><TD noWrap><B>Bcc</B></TD><TD noWrap>" + msgLoaded.Bcc.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }
                            
                            try
                            {
                                if (msgLoaded.Subject.Length > 0)
                                {
                                    headerHtml += "<TR><TD noWrap><B>Subject</B></TD><TD noWrap>" + msgLoaded.Subject + "</TD>" +
                                    "</TR>";
                                }
                            }
                            catch
                            {
                            }


                            if (attachment2.Length > 0)
                                headerHtml += "<TR><TD noWrap><B>Attached</B></TD><TD noWrap>" + attachment2.ToString() + "</TD>" + "</TR>";

                            headerHtml += "</TBODY>" +
                            "</TABLE>" + "<P><BR>";

                            headerHtml += System.Text.Encoding.UTF8.GetString(fileData);

                            headerHtml += "</BODY></HTML>";

                            msgLoaded.HtmlBody = headerHtml;

                            File.WriteAllBytes(strFile, System.Text.Encoding.UTF8.GetBytes(headerHtml));

                            //Word Saving
                            string strFileWord = string.Empty;
                            // The DOC name follows the usual rules: the BuildFileName base, then
                            // base_num if that name exists, then the number alone if the name
                            // cannot be created.
                            string strIndexValue = BuildFileName(msgLoaded, num, strTreePath);
                            strFileWord = folderPath + @"\" + strIndexValue + ".doc";
                            if (File.Exists(strFileWord))
                            {
                                strFileWord = string.Empty;
                                strFileWord = folderPath + @"\" + strIndexValue + "_" + num + ".doc";
                            }

                            try
                            {
                                using (FileStream fileStream = File.Create(strFileWord))
                                {
                                    File.Create(strFileWord).Close();
                                }
                            }
                            catch
                            {

                            }
                            if (File.Exists(strFileWord))
                                File.Delete(strFileWord);
                            else
                                strFileWord = folderPath + @"\" + num.ToString() + ".doc";

                            // officeConverter must already be set up. The working HTML file is
                            // converted to DOC, and an exception from the conversion sends the
                            // source to skippedFiles with the HTML left behind.
                            officeConverter.ConvertFile(strFile, strFileWord, eDirection.HTML_to_DOC);

                            //Now delete the temporary output html file
                            if (File.Exists(strFile))
                                File.Delete(strFile);

                        }
                        catch
                        {
                            skippedFiles.Add(strTreePath);
                        }
                    }
                    else if (iSavingType == (int)SaveType.DOCX)
                    {
                        // The DOCX route matches the DOC route step for step. Only the extension
                        // and the conversion direction differ.
                        string strFile1 = folderPath + @"\" + num.ToString() + ".eml";

                        mailMessage1.Save(strFile1, SaveOptions.DefaultEml);

                        try
                        {
                            MailMessage msgLoaded = MailMessage.Load(strFile1);

                            string strFile = folderPath + @"\" + num.ToString() + ".html";

                            msgLoaded.Save(strFile, SaveOptions.DefaultHtml);

                            if (File.Exists(strFile1))
                                File.Delete(strFile1);

                            //Load HTML data into string
                            byte[] fileData = File.ReadAllBytes(strFile);

                            //convert mapimessage object
                            MapiMessage msg2 = MapiMessage.FromMailMessage(msgLoaded, MapiConversionOptions.UnicodeFormat);

                            string attachment2 = string.Empty;

                            foreach (Aspose.Email.Mapi.MapiAttachment att in msg2.Attachments)
                            {
                                string attName = string.Empty;

                                if (att.LongFileName != null)
                                    attName = att.LongFileName;
                                else if (att.DisplayName != null)
                                    attName = att.DisplayName;
                                else if (att.FileName != null)
                                    attName = att.FileName;

                                string attachmentsFolder = folderPath + @"\" + @"Attachments";

                                if (!Directory.Exists(attachmentsFolder))
                                {
                                    Directory.CreateDirectory(attachmentsFolder);
                                }

                                attName = AttachmentFileName(attName);
                                // An attachment with no name is still saved, under a name of its own.
                                if (attName.Length == 0)
                                    attName = "attachment";
                                string path1 = attachmentsFolder + @"\" + attName;
                                if (File.Exists(path1))
                                {
                                    attName = num.ToString() + "_" + attName;
                                    path1 = attachmentsFolder + @"\" + attName;
                                }

                                att.Save(path1);

                                if (attName.Length > 0)
                                {
                                    attachment2 += attName;
                                    attachment2 += "\xAF";
                                }

                            }
                            
                            string headerHtml = string.Empty;
                            string siteXml = string.Empty;
                            try
                            {
                                siteXml = "http://www.mailworks.example/";
                            }
                            catch
                            {
                            }

                            headerHtml = "<TABLE class='tm_body' style=\"FONT-SIZE: 8pt; FONT-FAMILY: Tahoma; table-layout:fixed; WORD-WRAP: break-word\" cellSpacing=0 cellPadding=2 align=left border=0 width=\"100%\"> " +
                                               "<TBODY>" +
                                               "<TR><TD width='15%'></TD><TD width='85%'></TD>" +
                                               "</TR>" +
                                               "<TR><TD noWrap><B>By</B></TD><TD noWrap><A href='" + siteXml + "'>Mailworks MSG Converter</A></TD> " +
                                               "</TR>";

                            try
                            {
                                if (msgLoaded.Date.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>Date</B></TD><TD noWrap>" + msgLoaded.Date.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.From.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>From</B></TD><TD noWrap>" + msgLoaded.From.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.To.ToString().Length > 0)
                                    headerHtml += "<TR><TD noWrap><B>To</B></TD><TD noWrap>" + msgLoaded.To.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.CC.Count > 0)
                                    headerHtml += "<TR><TD noWrap><B>CC</B></TD><TD noWrap>" + msgLoaded.CC.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (msgLoaded.Bcc.Count > 0)
                                    headerHtml += "<TR><TD noWrap><B>Bcc</B></TD><TD noWrap>" + msgLoaded.Bcc.ToString() + "</TD>" +
                                    "</TR>";
                            }
                            catch
                            {
                            }
                            
                            try
                            {
                                if (msgLoaded.Subject.Length > 0)
                                {
                                    headerHtml += "<TR><TD noWrap><B>Subject</B></TD><TD noWrap>" + msgLoaded.Subject + "</TD>" +
                                    "</TR>";
                                }
                            }
                            catch
                            {
                            }


                            if (attachment2.Length > 0)
                                headerHtml += "<TR><TD noWrap><B>Attached</B></TD><TD noWrap>" + attachment2.ToString() + "</TD>" + "</TR>";

                            headerHtml += "</TBODY>" +
                            "</TABLE>" + "<P><BR>";

                            headerHtml += System.Text.Encoding.UTF8.GetString(fileData);

                            headerHtml += "</BODY></HTML>";

                            msgLoaded.HtmlBody = headerHtml;

                            File.WriteAllBytes(strFile, System.Text.Encoding.UTF8.GetBytes(headerHtml));

                            //Word Saving
                            string strFileWord = string.Empty;
                            string strIndexValue = BuildFileName(msgLoaded, num, strTreePath);
                            strFileWord = folderPath + @"\" + strIndexValue + ".docx";
                            if (File.Exists(strFileWord))
                            {
                                strFileWord = string.Empty;
                                strFileWord = folderPath + @"\" + strIndexValue + "_" + num + ".docx";
                            }

                            try
                            {
                                using (FileStream fileStream = File.Create(strFileWord))
                                {
                                    File.Create(strFileWord).Close();
                                }
                            }
                            catch
                            {

                            }
                            if (File.Exists(strFileWord))
                                File.Delete(strFileWord);
                            else
                                strFileWord = folderPath + @"\" + num.ToString() + ".docx";

                            // The conversion direction is HTML to DOCX, into the name chosen
                            // above.
                            officeConverter.ConvertFile(strFile, strFileWord, eDirection.HTML_to_DOCX);

                            //Now delete the temporary output html file
                            if (File.Exists(strFile))
                                File.Delete(strFile);

                        }
                        catch
                        {
                            skippedFiles.Add(strTreePath);
                        }
                    }
                    else if (iSavingType == (int)SaveType.EXCHANGE_SERVER)
                    {
                        // The message is appended to the Exchange folder chosen in the setup
                        // stage. A failure records the source as skipped without affecting later
                        // messages.
                        try
                        {
                            Client.AppendMessage(folderInfo_Exchange.Uri, mailMessage1);
                        }
                        catch
                        {
                            skippedFiles.Add(strTreePath);

                        }
                    }
                    else if (iSavingType == (int)SaveType.LOTUS_NOTES)
                    {
                        string strFileEML = string.Empty;
                        // This route only writes an EML file under the usual naming rules and
                        // records it. Nothing is written to Notes here.
                        string strIndexValue = BuildFileName(mailMessage1, num, strTreePath);
                        strFileEML = folderPath + @"\" + strIndexValue + ".eml";
                        if (File.Exists(strFileEML))
                        {
                            strFileEML = string.Empty;
                            strFileEML = folderPath + @"\" + strIndexValue + "_" + num + ".eml";
                        }

                        try
                        {
                            using (FileStream fileStream = File.Create(strFileEML))
                            {
                                File.Create(strFileEML).Close();
                            }
                        }
                        catch
                        {

                        }
                        if (File.Exists(strFileEML))
                            File.Delete(strFileEML);
                        else
                            strFileEML = folderPath + @"\" + num.ToString() + ".eml";

                        mailMessage1.Save(strFileEML, SaveOptions.DefaultEml);

                        // If the save left no file, the call ends without recording anything, and
                        // the source is not added to skippedFiles.
                        if (!File.Exists(strFileEML))
                        {
                            return;
                        }

                        try
                        {
                            // Date is read before either list is changed, so originalFilePaths and
                            // messageDates always grow together and the same index pairs a path
                            // with its date.
                            DateTime dateMSGFile = mailMessage1.Date;

                            originalFilePaths.Add(strFileEML);
                            messageDates.Add(dateMSGFile);
                        }
                        catch
                        {

                        }
                    }
                    else if (iSavingType == (int)SaveType.LOTUS_NOTES_ONLY)
                    {
                        // The working MSG and HTML go into the user's temp folder, named by the
                        // message number.
                        string pathMBOX = Path.GetTempPath();
                        string strFileMSG = pathMBOX + @"\" + num.ToString() + ".msg"; //.msg

                        mailMessage1.Save(strFileMSG, SaveOptions.DefaultMsgUnicode);

                        try
                        {
                            MailMessage msgLoaded = MailMessage.Load(strFileMSG);

                            string strFile = pathMBOX + @"\" + num.ToString() + ".html";
                            msgLoaded.Save(strFile, SaveOptions.DefaultHtml);

                            #region "notes codings"

                            // The Notes document is built only when the HTML rendering exists. The
                            // working files are deleted inside the same test.
                            if (File.Exists(strFile))
                            {
                                try
                                {
                                    // Linked resources are saved into a notesfiles folder under
                                    // the temp path, named from their content type name reduced by
                                    // AttachmentFileName. A resource that fails to save is
                                    // skipped.
                                    LinkedResourceCollection lrc = mailMessage1.LinkedResources;
                                    ArrayList savedLrcFilesList = new ArrayList();
                                    string noteDir = Path.GetTempPath() + "notesfiles" + Path.DirectorySeparatorChar;
                                    if (!Directory.Exists(noteDir))
                                    {
                                        Directory.CreateDirectory(noteDir);
                                    }
                                    foreach (LinkedResource lr in lrc)
                                    {
                                        try
                                        {
                                            string lrName = AttachmentFileName(lr.ContentType.Name);
                                            lr.Save(noteDir + lrName);
                                            savedLrcFilesList.Add(noteDir + lrName);
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // archiveDatabase and notesSession must be open before this
                                    // route runs. The new document is created in that database.
                                    Domino.NotesDocument doc = archiveDatabase.CreateDocument();

                                    Domino.NotesStream s = notesSession.CreateStream();
                                    // The body comes from the MAPI message's HTML when it has any.
                                    // Otherwise the library's HTML rendering, read from strFile as
                                    // UTF-8, is used.
                                    if (msg.BodyHtml.Length == 0) //use normal text body
                                    {
                                        byte[] fileDataNotes = File.ReadAllBytes(strFile);
                                        string htmlStringNotes = System.Text.Encoding.UTF8.GetString(fileDataNotes);

                                        s.WriteText(htmlStringNotes, EOL_TYPE.EOL_NONE);
                                    }
                                    else
                                    {
                                        s.WriteText(msg.BodyHtml, EOL_TYPE.EOL_NONE);
                                    }
                                    // The body is stored as a MIME entity of type text/html with
                                    // 8-bit identity encoding, written from the stream filled
                                    // above.
                                    doc.CreateMIMEEntity("Body").SetContentFromText(s, "text/html", MIME_ENCODING.ENC_IDENTITY_8BIT);

                                    // The form is set to Memo. Subject and the recipient fields
                                    // come from the MAPI display strings, the sender comes from
                                    // the reloaded message, and the posting date comes from the
                                    // source. Each field has its own try, so one failure leaves
                                    // the others set.
                                    doc.ReplaceItemValue("form", "Memo");

                                    try
                                    {
                                        doc.ReplaceItemValue("Subject", msg.Subject);
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        doc.ReplaceItemValue("sendTo", msg.DisplayTo);
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        doc.ReplaceItemValue("copyTo", msg.DisplayCc);
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        doc.ReplaceItemValue("blindCopyTo", msg.DisplayBcc);
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        doc.ReplaceItemValue("from", msgLoaded.From.ToString());
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        doc.ReplaceItemValue("PostedDate", mailMessage1.Date);
                                    }
                                    catch
                                    {
                                    }

                                    // Linked resource files are embedded first. The list is then
                                    // cleared, so from here on it holds only the saved attachment
                                    // files.
                                    Domino.NotesRichTextItem rtItem = doc.CreateRichTextItem("Attachment");
                                    
                                    foreach (string f in savedLrcFilesList)
                                    {
                                        try
                                        {
                                            //Embed attachment... for each attachment saved as above...
                                            rtItem.EmbedObject(EMBED_TYPE.EMBED_ATTACHMENT, "", f, "Attachment");
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    savedLrcFilesList.Clear();

                                    // Each attachment is saved under notesDir with its name
                                    // reduced to the last segment, added to the list, and
                                    // embedded. A failure skips only that attachment.
                                    foreach (Attachment att in mailMessage1.Attachments)
                                    {
                                        try
                                        {
                                            string lrFile = noteDir + AttachmentFileName(att.Name);

                                            att.Save(lrFile);

                                            savedLrcFilesList.Add(lrFile);

                                            rtItem.EmbedObject(EMBED_TYPE.EMBED_ATTACHMENT, "", lrFile, "Attachment");
                                            
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // The document is saved and then placed in the Notes folder
                                    // named by strCurrentFolder.
                                    doc.Save(true, true, false);
                                    doc.PutInFolder(strCurrentFolder, true);

                                    //Remove all temporary files...
                                    foreach (string savedLresource in savedLrcFilesList)
                                    {
                                        try
                                        {
                                            File.Delete(savedLresource);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    try
                                    {
                                        string noteDir1 = Path.GetTempPath() + "notesfiles" + Path.DirectorySeparatorChar;
                                        Directory.Delete(noteDir1, true);
                                    }
                                    catch
                                    {
                                    }
                                }
                                catch
                                {
                                }

                                // These deletions run even if the Notes block failed, because its
                                // catch discards the exception. Such a failure is not recorded in
                                // skippedFiles.
                                File.Delete(strFile);
                                File.Delete(strFileMSG);
                            }

                            #endregion
                        }
                        catch
                        {
                            // Failures in saving or reloading the working MSG, or in rendering the
                            // HTML, record the source as skipped.
                            skippedFiles.Add(strTreePath);
                        }
                    }
                    else if (iSavingType == (int)SaveType.LIST)
					{
						((MboxStorageWriter)mboxWriter).WriteMessage(mailMessage1);
					}

				}
				catch
				{
					// Catches any exception from loading the message or from a route without its
					// own catch, such as PST, MSG, EML, MBOX and LIST, and records the source as
					// skipped.
					skippedFiles.Add(strTreePath);
				}
                             
			}
			catch
			{
				// Catches failures in the setup stage, such as opening the mbox, deriving the list
				// path or creating the Exchange folder. In those cases the message is never
				// loaded.
				skippedFiles.Add(strTreePath);
			}
		}
    }
}
