/*
 * Stand-in for Aspose.Email.Printing (a paid library and a renderer, not rebuilt here): writes the
 * message as plain text, its headers and then its body with the HTML markup taken out.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Aspose.Email.Printing
{
    public enum MessageFormattingFlags
    {
        None
    }

    public enum PrintFormat
    {
        Text
    }

    public class MailPrinter
    {
        public MessageFormattingFlags FormattingFlags { get; set; }

        public void Print(MailMessage message, string path, PrintFormat format)
        {
            string body = message.HtmlBody ?? message.Mime.TextBody ?? string.Empty;
            if (message.HtmlBody != null)
            {
                body = Regex.Replace(body, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                body = Regex.Replace(body, @"<(br|/p|/tr|/div)[^>]*>", "\r\n", RegexOptions.IgnoreCase);
                body = WebUtility.HtmlDecode(Regex.Replace(body, "<[^>]*>", " "));
            }
            StringBuilder text = new StringBuilder();
            text.AppendLine("From: " + message.From);
            text.AppendLine("To: " + message.To);
            text.AppendLine("Subject: " + message.Subject);
            text.AppendLine("Date: " + message.Date);
            text.AppendLine();
            text.Append(body.Trim());
            File.WriteAllText(path, text.ToString(), Encoding.UTF8);
        }
    }
}
