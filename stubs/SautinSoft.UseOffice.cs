/*
 * Stand-in for SautinSoft.UseOffice, which drives Microsoft Office (a host program, not rebuilt
 * here). It writes the output file from the input's own content: the text of the HTML page as an
 * RTF document for .doc, and as a WordprocessingML package for .docx. The serial grants nothing.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace SautinSoft
{
    public class UseOffice
    {
        public enum eDirection
        {
            HTML_to_DOC,
            HTML_to_DOCX
        }

        public string Serial { get; set; }

        /// <summary>
        /// Returns 0 without starting Word, which the library starts at this point.
        /// </summary>
        public int InitWord()
        {
            return 0;
        }

        public void CloseWord()
        {
        }

        /// <summary>Converts the HTML file; returns 0 when the output was written.</summary>
        public int ConvertFile(string source, string destination, eDirection direction)
        {
            // Only the page's text is kept. Scripts and styles are dropped, line-breaking tags
            // become line breaks and all other markup becomes spaces, so formatting, tables and
            // images are lost, unlike a document that Word writes.
            string html = File.ReadAllText(source);
            html = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<(br|/p|/tr|/div|/h\d)[^>]*>", "\n", RegexOptions.IgnoreCase);
            string[] lines = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")).Split('\n');
            if (direction == eDirection.HTML_to_DOC)
            {
                StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20 ");
                foreach (string line in lines)
                {
                    foreach (char c in line.Trim())
                        rtf.Append(c == '\\' || c == '{' || c == '}' ? "\\" + c : c > 127 ? "\\u" + (int)c + "?" : c.ToString());
                    rtf.Append("\\par\n");
                }
                File.WriteAllText(destination, rtf.Append("}").ToString(), Encoding.ASCII);
                return 0;
            }
            StringBuilder body = new StringBuilder();
            foreach (string line in lines)
                body.Append("<w:p><w:r><w:t xml:space=\"preserve\">" + SecurityElement.Escape(line.Trim()) + "</w:t></w:r></w:p>");
            using (ZipArchive zip = ZipFile.Open(destination, ZipArchiveMode.Create))
            {
                Entry(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                Entry(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                Entry(zip, "word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>" + body + "</w:body></w:document>");
            }
            return 0;
        }

        private static void Entry(ZipArchive zip, string name, string text)
        {
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                writer.Write(text);
        }
    }
}
