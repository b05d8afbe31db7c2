// Stand-in for Aspose.Email: an e-mail message (.eml, MIME) read with MimeKit (MIT): sender,
// date, subject, attachments, and its body written as HTML. Outlook .msg files are not read.
using System.Net;
using System.Text;
using MimeKit;

namespace Aspose.Email;

/// <summary>
/// This is the only member in this stub. Save ignores it along with the rest of its options
/// argument, whereas Aspose.Email has further HTML flags that change the output.
/// </summary>
public enum HtmlFormatOptions
{
    RenderCalendarEvent
}

public class HtmlSaveOptions
{
    public HtmlFormatOptions HtmlFormatOptions { get; set; }
}

public class MailAddress
{
    public string Address { get; }

    internal MailAddress(string address)
    {
        Address = address;
    }
}

public class Attachment
{
    public string Name { get; }
    public Stream ContentStream { get; }

    internal Attachment(string name, byte[] content)
    {
        Name = name;
        ContentStream = new MemoryStream(content, false);
    }
}

public class MailMessage : IDisposable
{
    private readonly MimeMessage _message;

    public MailAddress From { get; }
    public DateTime Date { get; }
    public string Subject => _message.Subject;
    public IReadOnlyList<Attachment> Attachments { get; }

    /// <summary>The charset the body came in (UTF-8 when it names none); the HTML is written in it.</summary>
    public Encoding PreferredTextEncoding { get; }

    private MailMessage(MimeMessage message)
    {
        _message = message;
        var from = message.From.Mailboxes.FirstOrDefault();
        From = from == null ? null : new MailAddress(from.Address);
        Date = message.Date.UtcDateTime;
        Attachments = message.Attachments.Select(ToAttachment).Where(x => x != null).ToList();
        var body = message.BodyParts.OfType<TextPart>().FirstOrDefault(x => !x.IsAttachment && x.IsHtml)
                   ?? message.BodyParts.OfType<TextPart>().FirstOrDefault(x => !x.IsAttachment);
        PreferredTextEncoding = GetEncoding(body?.ContentType.Charset);
    }

    public static MailMessage Load(Stream stream)
    {
        ArgumentNullException.ThrowIfNull(stream);
        return new MailMessage(MimeMessage.Load(stream));
    }

    /// <summary>The HTML body, or the text body in &lt;pre&gt;; calendar parts are not rendered.</summary>
    public void Save(Stream stream, HtmlSaveOptions options)
    {
        var html = _message.HtmlBody
                   ?? $"<html><body><pre>{WebUtility.HtmlEncode(_message.TextBody ?? string.Empty)}</pre></body></html>";
        if (!html.Contains("<html", StringComparison.OrdinalIgnoreCase)) html = $"<html><body>{html}</body></html>";
        stream.Write(PreferredTextEncoding.GetBytes(html));
    }

    public void Dispose() => _message.Dispose();

    private static Attachment ToAttachment(MimeEntity entity)
    {
        using var buffer = new MemoryStream();
        switch (entity)
        {
            case MimePart part:
                part.Content?.DecodeTo(buffer);
                return new Attachment(part.FileName ?? "attachment", buffer.ToArray());
            case MessagePart message:
                message.Message?.WriteTo(buffer);
                return new Attachment((message.Message?.Subject ?? "message") + ".eml", buffer.ToArray());
            default:
                return null;
        }
    }

    private static Encoding GetEncoding(string charset)
    {
        if (string.IsNullOrEmpty(charset)) return Encoding.UTF8;
        try
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(charset);
        }
        catch (ArgumentException)
        {
            return Encoding.UTF8;
        }
    }
}
