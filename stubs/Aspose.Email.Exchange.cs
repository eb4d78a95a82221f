/*
 * Stand-in for Aspose.Email's Exchange Web Services client (a paid library, not used here). No
 * Exchange server can be had, so the mailbox is a local folder: the EWS_MAILBOX_DIR environment
 * variable names it, and each user's mailbox is a subfolder. Folders are directories and each
 * appended message is an .eml file. It never reaches the network.
 */
using System;
using System.IO;
using System.Net;

namespace Aspose.Email.Clients
{
}

namespace Aspose.Email.Clients.Exchange
{
    public class ExchangeMailboxInfo
    {
        public string RootUri { get; internal set; }
    }

    public class ExchangeFolderInfo
    {
        public string Uri { get; internal set; }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    using Aspose.Email.Clients.Exchange;

    public interface IEWSClient
    {
        bool UseSlashAsFolderSeparator { get; set; }
        ExchangeMailboxInfo GetMailboxInfo(string mailbox);
        ExchangeFolderInfo CreateFolder(string parentUri, string folderName);
        string AppendMessage(string folderUri, MailMessage message);
    }

    public static class EWSClient
    {
        /// <summary>
        /// Connects to the mailbox folder of the credential's user. A blank user or password, or
        /// no mailbox folder, is refused as a server would refuse the login.
        /// </summary>
        public static IEWSClient GetEWSClient(string url, NetworkCredential credential)
        {
            string home = Environment.GetEnvironmentVariable("EWS_MAILBOX_DIR");
            if (string.IsNullOrWhiteSpace(credential.UserName) || string.IsNullOrWhiteSpace(credential.Password))
                throw new WebException("The server refused the credentials.");
            if (string.IsNullOrEmpty(home) || !Directory.Exists(home))
                throw new WebException("Unable to connect to " + url);
            return new FolderClient(Path.Combine(home, credential.UserName));
        }

        private class FolderClient : IEWSClient
        {
            private readonly string mailboxDir;

            internal FolderClient(string mailboxDir)
            {
                this.mailboxDir = mailboxDir;
            }

            public bool UseSlashAsFolderSeparator { get; set; }

            public ExchangeMailboxInfo GetMailboxInfo(string mailbox)
            {
                Directory.CreateDirectory(mailboxDir);
                return new ExchangeMailboxInfo { RootUri = mailboxDir };
            }

            public ExchangeFolderInfo CreateFolder(string parentUri, string folderName)
            {
                char separator = UseSlashAsFolderSeparator ? '/' : '\\';
                string dir = parentUri;
                foreach (string part in folderName.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
                    dir = Path.Combine(dir, part);
                Directory.CreateDirectory(dir);
                return new ExchangeFolderInfo { Uri = dir };
            }

            public string AppendMessage(string folderUri, MailMessage message)
            {
                string file = Path.Combine(folderUri, Guid.NewGuid().ToString("N") + ".eml");
                message.Mime.WriteTo(file);
                return file;
            }
        }
    }
}
