/*
 * Stand-in for NReco.PdfGenerator (not served): the HTML-to-PDF work is handed to
 * HtmlRenderer.PdfSharp.
 */
using System.IO;
using PdfSharp;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, string outputPdfFilePath)
        {
            using (PdfSharp.Pdf.PdfDocument document = TheArtOfDev.HtmlRenderer.PdfSharp.PdfGenerator.GeneratePdf(File.ReadAllText(htmlFilePath), PageSize.A4))
                document.Save(outputPdfFilePath);
        }
    }
}
