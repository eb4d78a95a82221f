/*
 * Stand-in for NReco.PdfGenerator (not served): the HTML-to-PDF work is handed to
 * HtmlRenderer.PdfSharp. PDFsharp reads fonts through Windows calls, so its fonts are read from
 * the system font files instead.
 */
using System;
using System.IO;
using System.Linq;
using PdfSharp;
using PdfSharp.Fonts;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        static HtmlToPdfConverter()
        {
            GlobalFontSettings.FontResolver = new FontFiles();
        }

        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, string outputPdfFilePath)
        {
            using (PdfSharp.Pdf.PdfDocument document = TheArtOfDev.HtmlRenderer.PdfSharp.PdfGenerator.GeneratePdf(File.ReadAllText(htmlFilePath), PageSize.A4))
                document.Save(outputPdfFilePath);
        }

        /// <summary>Gives each font family its .ttf file, or a common sans face when it has none.</summary>
        private class FontFiles : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                string bold = isBold ? "-Bold" : "";
                string file = Find(new string(familyName.Where(char.IsLetterOrDigit).ToArray()) + bold) ?? Find("DejaVuSans" + bold) ?? Find(isBold ? "arialbd" : "arial");
                return file == null ? null : new FontResolverInfo(file);
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(faceName);
            }

            private static string Find(string name)
            {
                foreach (string dir in new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts" })
                    if (dir.Length > 0 && Directory.Exists(dir))
                    {
                        string file = Directory.GetFiles(dir, name + ".ttf", SearchOption.AllDirectories).FirstOrDefault();
                        if (file != null)
                            return file;
                    }
                return null;
            }
        }
    }
}
