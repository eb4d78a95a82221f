/*
 * Stand-in for the Aspose.Email mail library (a paid library, not used here). Only the members
 * this program calls. Messages are parsed and written as MIME with MimeKit; .msg files are
 * written with MsgKit and read with MsgReader. The licence call grants nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email
{
    public class License
    {
        /// <summary>Reads the licence text and grants nothing: the library stays unlicensed.</summary>
        public void SetLicense(Stream stream)
        {
        }
    }

    public class SaveOptions
    {
        private readonly string kind;

        private SaveOptions(string kind)
        {
            this.kind = kind;
        }

        public static SaveOptions DefaultEml { get { return new SaveOptions("eml"); } }
        public static SaveOptions DefaultMsgUnicode { get { return new SaveOptions("msg"); } }
        public static SaveOptions DefaultMhtml { get { return new SaveOptions("mht"); } }
        public static SaveOptions DefaultHtml { get { return new SaveOptions("html"); } }

        internal string Kind { get { return kind; } }
    }

    public class MailAddress
    {
        internal readonly InternetAddress Address;

        internal MailAddress(InternetAddress address)
        {
            Address = address;
        }

        public override string ToString()
        {
            return Address.ToString();
        }
    }

    public class MailAddressCollection : List<MailAddress>
    {
        internal MailAddressCollection(InternetAddressList list)
        {
            AddRange(list.Select(a => new MailAddress(a)));
        }

        public override string ToString()
        {
            return string.Join(", ", this.Select(a => a.ToString()));
        }
    }

    public class Attachment
    {
        internal readonly MimePart Part;

        internal Attachment(MimePart part)
        {
            Part = part;
        }

        public string Name { get { return Part.FileName ?? Part.ContentType.Name; } }

        public void Save(string path)
        {
            using (FileStream stream = File.Create(path))
                Part.Content.DecodeTo(stream);
        }
    }

    public class AttachmentCollection : List<Attachment>
    {
    }

    public class LinkedResource : Attachment
    {
        internal LinkedResource(MimePart part) : base(part)
        {
        }

        public ContentType ContentType { get { return Part.ContentType; } }
    }

    public class LinkedResourceCollection : List<LinkedResource>
    {
    }

    public class MailMessage
    {
        internal MimeMessage Mime;

        internal MailMessage(MimeMessage mime)
        {
            Mime = mime;
        }

        /// <summary>
        /// Reads a message file: the first message of an mbox file, an Outlook .msg file, or a
        /// MIME (.eml) file.
        /// </summary>
        public static MailMessage Load(string path)
        {
            byte[] head = new byte[8];
            using (FileStream stream = File.OpenRead(path))
            {
                int read = stream.Read(head, 0, head.Length);
                stream.Position = 0;
                if (read == 8 && head[0] == 0xD0 && head[1] == 0xCF && head[2] == 0x11 && head[3] == 0xE0)
                    return new MailMessage(OutlookMsg.Read(path));
                MimeFormat format = Encoding.ASCII.GetString(head, 0, read).StartsWith("From ") ? MimeFormat.Mbox : MimeFormat.Entity;
                return new MailMessage(new MimeParser(stream, format).ParseMessage());
            }
        }

        public void Save(string path, SaveOptions options)
        {
            if (options.Kind == "msg")
                OutlookMsg.Write(Mime, path);
            else if (options.Kind == "html")
                File.WriteAllText(path, "<HTML><BODY>" + BodyAsHtml(), Encoding.UTF8);
            else if (options.Kind == "mht")
                Mhtml().WriteTo(path);
            else
                Mime.WriteTo(path);
        }

        private string BodyAsHtml()
        {
            if (Mime.HtmlBody != null)
                return Mime.HtmlBody;
            return "<PRE>" + System.Net.WebUtility.HtmlEncode(Mime.TextBody ?? string.Empty) + "</PRE>";
        }

        private MimeMessage Mhtml()
        {
            MimeMessage page = new MimeMessage(Mime.Headers.Where(h => h.Id != HeaderId.ContentType && h.Id != HeaderId.ContentTransferEncoding));
            Multipart related = new Multipart("related");
            related.Add(new TextPart("html") { Text = "<HTML><BODY>" + BodyAsHtml() + "</BODY></HTML>" });
            foreach (LinkedResource resource in LinkedResources)
                related.Add(resource.Part);
            page.Body = related;
            return page;
        }

        public string Subject
        {
            get { return Mime.Subject ?? string.Empty; }
        }

        public MailAddress From
        {
            get { return Mime.From.Count > 0 ? new MailAddress(Mime.From[0]) : null; }
        }

        public MailAddressCollection To { get { return new MailAddressCollection(Mime.To); } }

        public MailAddressCollection CC { get { return new MailAddressCollection(Mime.Cc); } }

        public MailAddressCollection Bcc { get { return new MailAddressCollection(Mime.Bcc); } }

        public DateTime Date { get { return Mime.Date.LocalDateTime; } }

        public string HtmlBody
        {
            get { return Mime.HtmlBody; }
            set
            {
                BodyBuilder builder = new BodyBuilder();
                builder.HtmlBody = value;
                builder.TextBody = Mime.TextBody;
                foreach (MimeEntity part in Mime.Attachments)
                    builder.Attachments.Add(part);
                foreach (LinkedResource resource in LinkedResources)
                    builder.LinkedResources.Add(resource.Part);
                Mime.Body = builder.ToMessageBody();
            }
        }

        public AttachmentCollection Attachments
        {
            get
            {
                AttachmentCollection list = new AttachmentCollection();
                list.AddRange(Mime.Attachments.OfType<MimePart>().Select(p => new Attachment(p)));
                return list;
            }
        }

        /// <summary>The parts of a multipart/related body other than its root: inline images and the like.</summary>
        public LinkedResourceCollection LinkedResources
        {
            get
            {
                LinkedResourceCollection list = new LinkedResourceCollection();
                foreach (MultipartRelated related in Related(Mime.Body))
                    for (int i = 0; i < related.Count; i++)
                        if (related[i] is MimePart && related[i] != related.Root && !related[i].IsAttachment)
                            list.Add(new LinkedResource((MimePart)related[i]));
                return list;
            }
        }

        private static IEnumerable<MultipartRelated> Related(MimeEntity entity)
        {
            MultipartRelated related = entity as MultipartRelated;
            if (related != null)
                yield return related;
            Multipart multipart = entity as Multipart;
            if (multipart != null)
                foreach (MimeEntity child in multipart)
                    foreach (MultipartRelated inner in Related(child))
                        yield return inner;
        }
    }

    /// <summary>Outlook .msg files: written with MsgKit, read with MsgReader.</summary>
    internal static class OutlookMsg
    {
        internal static void Write(MimeMessage mime, string path)
        {
            MailboxAddress from = mime.From.Mailboxes.FirstOrDefault() ?? new MailboxAddress("", "");
            using (MsgKit.Email email = new MsgKit.Email(new MsgKit.Sender(from.Address, from.Name), mime.Subject ?? string.Empty))
            {
                foreach (MailboxAddress to in mime.To.Mailboxes)
                    email.Recipients.AddTo(to.Address, to.Name);
                foreach (MailboxAddress cc in mime.Cc.Mailboxes)
                    email.Recipients.AddCc(cc.Address, cc.Name);
                foreach (MailboxAddress bcc in mime.Bcc.Mailboxes)
                    email.Recipients.AddBcc(bcc.Address, bcc.Name);
                email.SentOn = mime.Date.UtcDateTime;
                email.BodyText = mime.TextBody ?? string.Empty;
                if (mime.HtmlBody != null)
                    email.BodyHtml = mime.HtmlBody;
                foreach (MimePart part in mime.Attachments.OfType<MimePart>())
                {
                    MemoryStream data = new MemoryStream();
                    part.Content.DecodeTo(data);
                    data.Position = 0;
                    email.Attachments.Add(data, part.FileName ?? "attachment");
                }
                email.Save(path);
            }
        }

        internal static MimeMessage Read(string path)
        {
            using (MsgReader.Outlook.Storage.Message msg = new MsgReader.Outlook.Storage.Message(path))
            {
                MimeMessage mime = new MimeMessage();
                if (msg.Sender != null)
                    mime.From.Add(new MailboxAddress(msg.Sender.DisplayName ?? "", msg.Sender.Email ?? ""));
                foreach (MsgReader.Outlook.Storage.Recipient recipient in msg.Recipients)
                {
                    MailboxAddress address = new MailboxAddress(recipient.DisplayName ?? "", recipient.Email ?? "");
                    if (recipient.Type == MsgReader.Outlook.RecipientType.Cc)
                        mime.Cc.Add(address);
                    else if (recipient.Type == MsgReader.Outlook.RecipientType.Bcc)
                        mime.Bcc.Add(address);
                    else
                        mime.To.Add(address);
                }
                mime.Subject = msg.Subject ?? string.Empty;
                if (msg.SentOn.HasValue)
                    mime.Date = msg.SentOn.Value;
                BodyBuilder builder = new BodyBuilder();
                builder.TextBody = msg.BodyText;
                builder.HtmlBody = msg.BodyHtml;
                foreach (MsgReader.Outlook.Storage.Attachment attachment in msg.Attachments.OfType<MsgReader.Outlook.Storage.Attachment>())
                    builder.Attachments.Add(attachment.FileName, attachment.Data);
                mime.Body = builder.ToMessageBody();
                return mime;
            }
        }
    }
}
