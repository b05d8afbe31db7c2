using System.Linq;
using System.Net;
using System.Net.Mail;
using Demands;
using Demands.Core.Configurations;
using Demands.Services;
using Microsoft.Extensions.Logging;

namespace Demands.Application;

/// <summary>
/// Класс-сервис для работы с Email
/// </summary>
public class EmailService : IEmailService
{
    private readonly EmailConfiguration _config;
    private readonly ILogger _logger;

    /// <summary>
    /// Конструктор экземпляра класса
    /// </summary>
    /// <param name="config">Конфигурация по работе с почтой</param>
    /// <param name="logger">Логер</param>
    public EmailService(EmailConfiguration config, ILogger<EmailService> logger)
    {
        _config = config;
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task SendMailAsync(IEnumerable<string> receivers, string subject, string body)
    {
        await SendMailAsync(receivers, subject, body, false);
    }

    /// <inheritdoc />
    public async Task SendMailAsync(string receiver, string subject, string body)
    {
        await SendMailAsync(receiver, subject, body, false);
    }

    /// <inheritdoc />
    public async Task SendHtmlMailAsync(IEnumerable<string> receivers, string subject, string body)
    {
        await SendMailAsync(receivers, subject, body, true);
    }

    /// <inheritdoc />
    public async Task SendHtmlMailAsync(string receiver, string subject, string body)
    {
        await SendMailAsync(receiver, subject, body, true);
    }

    /// <summary>
    /// Отправить письма на указанные почтовые адреса
    /// </summary>
    /// <param name="receiversEmails">Адреса получателей</param>
    /// <param name="subject">Тема</param>
    /// <param name="body">Текст</param>
    /// <param name="isBodyHtml">Текст является Html</param>
    private async Task SendMailAsync(IEnumerable<string> receiversEmails, string subject, string body, bool isBodyHtml)
    {
        var receivers = receiversEmails.ToList();
        if (receivers.IsEmpty())
        {
            return;
        }

        // An empty white list means no restriction; a non-empty one silently drops every receiver
        // not on it, compared case-insensitively.
        if (_config.WhiteList.Any())
        {
            receivers = receivers.Intersect(_config.WhiteList, StringComparer.OrdinalIgnoreCase).ToList();
        }

        // All receivers are sent to in parallel, each with its own SMTP client; one failure faults
        // the combined task, but the other sends still run.
        await Task.WhenAll(receivers.Select(x => SendMailAsync(x, subject, body, isBodyHtml)).ToArray());
    }

    /// <summary>
    /// Отправить письмо на указанный почтовый адрес
    /// </summary>
    /// <param name="receiver">Адрес получателя</param>
    /// <param name="subject">Тема</param>
    /// <param name="body">Текст</param>
    /// <param name="isBodyHtml">Текст является Html</param>
    private async Task SendMailAsync(string receiver, string subject, string body, bool isBodyHtml)
    {
        // A null address is skipped rather than treated as an error.
        if (receiver is null)
        {
            return;
        }

        using var scope = _logger.BeginScope("{Email}", receiver);
        
        try
        {
            using var client = CreateSmtpClient();
            await client.SendMailAsync(CreateMessage(receiver, subject, body, isBodyHtml));
            _logger.LogInformation("Sending mail to {receiver} is successful", receiver);
        }
        catch (Exception ex)
        {
            // Only the message text is logged; the exception is rethrown so the caller still sees
            // the failure.
            _logger.LogError(ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Создать сообщение
    /// </summary>
    /// <param name="to">Адрес получателя</param>
    /// <param name="subject">Тема сообщения</param>
    /// <param name="body">Текст сообщения</param>
    /// <param name="isBodyHtml">Флаг формата сообщения</param>
    private MailMessage CreateMessage(string to, string subject, string body, bool isBodyHtml)
    {
        return new MailMessage
        {
            IsBodyHtml = isBodyHtml,
            From = new MailAddress(_config.From),
            To = { new MailAddress(to) },
            Subject = subject,
            Body = body,
        };
    }

    /// <summary>
    /// Получить SMTP клиента
    /// </summary>
    /// <returns></returns>
    private SmtpClient CreateSmtpClient()
    {
        var client = new SmtpClient();
        // A configured pickup directory takes precedence: messages are written as files there and
        // host, port, SSL and credentials are ignored.
        if (_config.PickupDirectoryLocation == null)
        {
            client.Host = _config.Host;
            client.Port = _config.Port;
            client.EnableSsl = _config.EnableSsl;
            // Credentials are set only when a user name is given; otherwise the client connects
            // without authentication.
            if (!_config.UserName.IsNullOrEmpty())
            {
                client.Credentials = new NetworkCredential(_config.UserName, _config.Password, _config.Domain);
            }
        }
        else
        {
            client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
            client.PickupDirectoryLocation = _config.PickupDirectoryLocation;
        }

        return client;
    }
}
