/*
 * Stand-in for the Lotus Notes (Domino) classes, which drive the Notes host program. A database
 * created from a template is kept as an XML file at the path given; each saved document is stored
 * there with its items, its MIME body and its embedded files, and the folders it was put in.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Domino
{
    public enum ACLLEVEL { ACLLEVEL_NOACCESS, ACLLEVEL_DEPOSITOR, ACLLEVEL_READER }
    public enum EOL_TYPE { EOL_NONE }
    public enum MIME_ENCODING { ENC_IDENTITY_8BIT }
    public enum EMBED_TYPE { EMBED_ATTACHMENT }

    public interface NotesSession
    {
        void Initialize(string password);
        string NotesVersion { get; }
        NotesDatabase GetDatabase(string server, string path, bool createOnFail);
        NotesStream CreateStream();
    }

    public class NotesSessionClass : NotesSession
    {
        /// <summary>
        /// The password is ignored and nothing starts, where a Notes session checks the password
        /// against the user ID.
        /// </summary>
        public void Initialize(string password)
        {
        }

        /// <summary>
        /// Fixed text in this stub; a Notes session reports the release that is installed.
        /// </summary>
        public string NotesVersion { get { return "Release 9.0.1"; } }

        /// <summary>Opens a database or template of the Notes installation.</summary>
        public NotesDatabase GetDatabase(string server, string path, bool createOnFail)
        {
            // Server and createOnFail are ignored and no file is read: the database is only an
            // in-memory element, where Notes opens the real database.
            return new NotesDatabase(path, new XElement("database", new XAttribute("template", path)));
        }

        public NotesStream CreateStream()
        {
            return new NotesStream();
        }
    }

    public class NotesDatabase
    {
        private readonly string path;
        internal readonly XElement Root;

        internal NotesDatabase(string path, XElement root)
        {
            this.path = path;
            Root = root;
        }

        /// <summary>
        /// Server, inherit and maxSize are ignored by this stub.
        /// </summary>
        public NotesDatabase CreateFromTemplate(string server, string path, bool inherit, int maxSize)
        {
            NotesDatabase database = new NotesDatabase(path, new XElement("database", new XAttribute("template", this.path)));
            database.Save();
            return database;
        }

        public void GrantAccess(string name, ACLLEVEL level)
        {
            Root.Add(new XElement("acl", new XAttribute("name", name), new XAttribute("level", level)));
            Save();
        }

        public NotesDocument CreateDocument()
        {
            return new NotesDocument(this);
        }

        internal void Save()
        {
            Root.Save(path);
        }
    }

    public class NotesStream
    {
        internal string Text = string.Empty;

        public int WriteText(string text, EOL_TYPE eol)
        {
            Text += text;
            return text.Length;
        }
    }

    public class NotesItem
    {
        internal readonly XElement Element;

        internal NotesItem(XElement element)
        {
            Element = element;
        }
    }

    public class NotesEmbeddedObject
    {
    }

    public class NotesRichTextItem : NotesItem
    {
        internal NotesRichTextItem(XElement element) : base(element)
        {
        }

        public NotesEmbeddedObject EmbedObject(EMBED_TYPE type, string className, string source, string name)
        {
            Element.Add(new XElement("file", new XAttribute("name", Path.GetFileName(source)), Convert.ToBase64String(File.ReadAllBytes(source))));
            return new NotesEmbeddedObject();
        }
    }

    public class NotesMIMEEntity
    {
        private readonly XElement element;

        internal NotesMIMEEntity(XElement element)
        {
            this.element = element;
        }

        public void SetContentFromText(NotesStream stream, string contentType, MIME_ENCODING encoding)
        {
            element.SetAttributeValue("type", contentType);
            element.Add(new XCData(stream.Text));
        }
    }

    public class NotesDocument
    {
        private readonly NotesDatabase database;
        private readonly XElement element = new XElement("document");

        internal NotesDocument(NotesDatabase database)
        {
            this.database = database;
        }

        public NotesMIMEEntity CreateMIMEEntity(string name)
        {
            XElement mime = new XElement("mime", new XAttribute("name", name));
            element.Add(mime);
            return new NotesMIMEEntity(mime);
        }

        public NotesItem ReplaceItemValue(string name, object value)
        {
            element.Elements("item").Where(i => (string)i.Attribute("name") == name).Remove();
            XElement item = new XElement("item", new XAttribute("name", name), Convert.ToString(value));
            element.Add(item);
            return new NotesItem(item);
        }

        public NotesRichTextItem CreateRichTextItem(string name)
        {
            XElement item = new XElement("richtext", new XAttribute("name", name));
            element.Add(item);
            return new NotesRichTextItem(item);
        }

        /// <summary>
        /// All three flags are ignored by this stub, and each call rewrites the whole XML file.
        /// </summary>
        public bool Save(bool force, bool makeResponse, bool markRead)
        {
            if (element.Parent == null)
                database.Root.Add(element);
            database.Save();
            return true;
        }

        public void PutInFolder(string folder, bool create)
        {
            element.Add(new XElement("folder", folder));
            database.Save();
        }
    }
}
