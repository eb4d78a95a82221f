/*
 * Stand-in for Aspose.Email.Mapi (a paid library, not used here): the Outlook view of a parsed
 * message, taken from its MIME form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Aspose.Email.Mapi
{
    [Flags]
    public enum MapiMessageFlags
    {
        MSGFLAG_HASATTACH = 0x10
    }

    public enum MapiImportance
    {
        Low,
        Normal,
        High
    }

    public class MapiConversionOptions
    {
        public static MapiConversionOptions UnicodeFormat { get { return new MapiConversionOptions(); } }
    }

    public class MapiAttachment
    {
        private readonly MimePart part;

        internal MapiAttachment(MimePart part)
        {
            this.part = part;
        }

        public string LongFileName { get { return part.FileName; } }
        public string FileName { get { return part.FileName; } }
        public string DisplayName { get { return part.FileName; } }

        public void Save(string path)
        {
            using (FileStream stream = File.Create(path))
                part.Content.DecodeTo(stream);
        }
    }

    public class MapiAttachmentCollection : List<MapiAttachment>
    {
    }

    public class MapiMessage
    {
        internal readonly MailMessage Source;

        private MapiMessage(MailMessage source)
        {
            Source = source;
        }

        public static MapiMessage FromMailMessage(MailMessage message)
        {
            return new MapiMessage(message);
        }

        /// <summary>
        /// The options are ignored in this stub, while Aspose uses them to choose how strings are
        /// stored in the MAPI message.
        /// </summary>
        public static MapiMessage FromMailMessage(MailMessage message, MapiConversionOptions options)
        {
            return new MapiMessage(message);
        }

        private MimeMessage Mime { get { return Source.Mime; } }

        public MapiAttachmentCollection Attachments
        {
            get
            {
                MapiAttachmentCollection list = new MapiAttachmentCollection();
                list.AddRange(Mime.Attachments.OfType<MimePart>().Select(p => new MapiAttachment(p)));
                return list;
            }
        }

        public string BodyHtml { get { return Mime.HtmlBody ?? string.Empty; } }
        public string Subject { get { return Mime.Subject ?? string.Empty; } }
        public string DisplayTo { get { return Display(Mime.To); } }
        public string DisplayCc { get { return Display(Mime.Cc); } }
        public string DisplayBcc { get { return Display(Mime.Bcc); } }
        public DateTime DeliveryTime { get { return Mime.Date.LocalDateTime; } }

        public string SenderEmailAddress
        {
            get { MailboxAddress sender = Mime.From.Mailboxes.FirstOrDefault(); return sender == null ? string.Empty : sender.Address; }
        }

        public string SenderName
        {
            get { MailboxAddress sender = Mime.From.Mailboxes.FirstOrDefault(); return sender == null ? string.Empty : (sender.Name ?? sender.Address); }
        }

        public MapiImportance Importance
        {
            get { return (MapiImportance)(int)Mime.Importance; }
        }

        public MapiMessageFlags Flags
        {
            // Only the has-attachment bit is ever set here. The real flags property also carries
            // other MAPI message flags, such as whether the message has been read.
            get { return Mime.Attachments.Any() ? MapiMessageFlags.MSGFLAG_HASATTACH : 0; }
        }

        private static string Display(InternetAddressList list)
        {
            return string.Join("; ", list.Mailboxes.Select(m => string.IsNullOrEmpty(m.Name) ? m.Address : m.Name));
        }
    }
}
