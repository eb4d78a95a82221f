/*
 * Stand-in for Aspose.Email.Storage (a paid library, not used here). Mbox writers append messages
 * in mboxrd form. No served package writes PST, so PersonalStorage is a plain store that keeps the
 * folders and messages it is given in one XML file at its path, each message as MIME text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Mbox
{
    public class MboxStorageWriter : IDisposable
    {
        private StreamWriter writer;

        protected MboxStorageWriter(string path, bool append)
        {
            writer = new StreamWriter(path, append, new UTF8Encoding(false));
            writer.NewLine = "\n";
        }

        public void WriteMessage(MailMessage message)
        {
            MemoryStream data = new MemoryStream();
            message.Mime.WriteTo(data);
            string sender = message.From == null ? "MAILER-DAEMON" : ((MimeKit.MailboxAddress)message.From.Address).Address;
            writer.WriteLine("From " + sender + " " + message.Date.ToUniversalTime().ToString("ddd MMM d HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture));
            foreach (string line in Encoding.UTF8.GetString(data.ToArray()).Replace("\r\n", "\n").TrimEnd('\n').Split('\n'))
                writer.WriteLine(Regex.IsMatch(line, "^>*From ") ? ">" + line : line);
            writer.WriteLine();
            writer.Flush();
        }

        public void Dispose()
        {
            if (writer != null)
                writer.Dispose();
            writer = null;
        }
    }

    public class MboxrdStorageWriter : MboxStorageWriter
    {
        public MboxrdStorageWriter(string path, bool append) : base(path, append)
        {
        }
    }
}

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Unicode
    }

    public enum StandardIpmFolder
    {
        Appointments,
        Inbox
    }

    public class FolderInfo
    {
        internal readonly XElement Element;
        private readonly PersonalStorage storage;

        internal FolderInfo(XElement element, PersonalStorage storage)
        {
            Element = element;
            this.storage = storage;
        }

        public void ChangeDisplayName(string name)
        {
            Element.SetAttributeValue("name", name);
            storage.Save();
        }

        public FolderInfo GetSubFolder(string name)
        {
            XElement folder = Element.Elements("folder").FirstOrDefault(f => (string)f.Attribute("name") == name);
            return folder == null ? null : new FolderInfo(folder, storage);
        }

        public FolderInfo AddSubFolder(string name)
        {
            XElement folder = new XElement("folder", new XAttribute("name", name));
            Element.Add(folder);
            storage.Save();
            return new FolderInfo(folder, storage);
        }

        public string AddMessage(MapiMessage message)
        {
            MemoryStream data = new MemoryStream();
            message.Source.Mime.WriteTo(data);
            string id = Guid.NewGuid().ToString("N");
            Element.Add(new XElement("message", new XAttribute("id", id), new XCData(Encoding.UTF8.GetString(data.ToArray()))));
            storage.Save();
            return id;
        }
    }

    public class PersonalStorage : IDisposable
    {
        private readonly string path;
        private readonly XElement root = new XElement("store");

        private PersonalStorage(string path)
        {
            this.path = path;
        }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            PersonalStorage storage = new PersonalStorage(path);
            // The version argument is ignored in this stub. Aspose uses it to choose the PST file
            // format.
            storage.Save();
            return storage;
        }

        public FolderInfo Store { get { return new FolderInfo(root, this); } }

        /// <summary>Gives the top folder of that name, adding it of the given kind the first time.</summary>
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder type)
        {
            XElement folder = root.Elements("folder").FirstOrDefault(f => (string)f.Attribute("name") == name);
            if (folder == null)
            {
                folder = Store.AddSubFolder(name).Element;
                folder.SetAttributeValue("kind", type);
                Save();
            }
            return new FolderInfo(folder, this);
        }

        public FolderInfo GetPredefinedFolder(StandardIpmFolder type)
        {
            // This stub ignores the type and gives the first top-level folder of any kind. Only
            // when there is none does it add a folder named after the type. Aspose gives the
            // predefined folder that matches the type.
            XElement folder = root.Elements("folder").FirstOrDefault();
            return folder == null ? Store.AddSubFolder(type.ToString()) : new FolderInfo(folder, this);
        }

        internal void Save()
        {
            root.Save(path);
        }

        public void Dispose()
        {
            Save();
        }
    }
}
