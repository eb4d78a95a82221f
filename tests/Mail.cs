/*
 * Creates throwaway mail folders and writes single-message .mbox files into them. Each file gets
 * the same sender and Date header, plus the subject, recipient and body that the caller passes in.
 * Each method returns the path it created, and the tests feed that path to the windows under test.
 */
using System;
using System.IO;

namespace QuadeRio.Tests
{
    /// <summary>Writes small .mbox message files for the tests.</summary>
    public static class Mail
    {
        public static string NewFolder()
        {
            // A new Guid in "N" form keeps parallel or repeated runs from sharing a folder.
            string dir = Path.Combine(Path.GetTempPath(), "quaderio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Mbox(string dir, string name, string subject, string to, string body, string attachment = null)
        {
            // The leading "From " line is the mbox separator. The fixed Date header gives the
            // date-mode tests a known day to compare against.
            string text = "From alice@example.com Mon Mar  2 09:07:00 2020\n" +
                "From: Alice <alice@example.com>\nTo: " + to + "\nSubject: " + subject + "\n" +
                "Date: Mon, 02 Mar 2020 09:07:00 +0000\nMIME-Version: 1.0\n";
            // With an attachment, the message becomes multipart/mixed with an HTML part and a
            // plain-text part whose content is "attached text", which the save tests look for.
            if (attachment == null)
                text += "Content-Type: text/html; charset=utf-8\n\n<p>" + body + "</p>\n";
            else
                text += "Content-Type: multipart/mixed; boundary=b1\n\n--b1\nContent-Type: text/html; charset=utf-8\n\n<p>" + body +
                    "</p>\n--b1\nContent-Type: text/plain; name=" + attachment + "\nContent-Disposition: attachment; filename=" + attachment +
                    "\n\nattached text\n--b1--\n";
            // ".mbox" is appended to the name, and File.WriteAllText overwrites an existing file
            // with that name.
            string path = Path.Combine(dir, name + ".mbox");
            File.WriteAllText(path, text);
            return path;
        }
    }
}
