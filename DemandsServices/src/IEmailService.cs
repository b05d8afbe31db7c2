/*
 * Declares sending plain e-mail to one or many receivers, and HTML e-mail to one receiver.
 */
namespace Demands.Services;

/// <summary>Sends e-mail.</summary>
public interface IEmailService
{
    Task SendMailAsync(IEnumerable<string> receivers, string subject, string body);

    Task SendMailAsync(string receiver, string subject, string body);

    Task SendHtmlMailAsync(string receiver, string subject, string body);
}
