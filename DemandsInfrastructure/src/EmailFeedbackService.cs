/*
 * Sends a user's support request by email to the recipient list in FeedbackConfiguration.Emails.
 * The subject combines the timestamp with the employee's full name. The body lists the name, then
 * the email only when present, then a blank line, then the raw message.
 */
using System.Text;
using Demands.Core.Configurations;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Infrastructure;

public class EmailFeedbackService : IFeedbackService
{
    private readonly FeedbackConfiguration _config;
    private readonly IEmailService _emailService;

    public EmailFeedbackService(FeedbackConfiguration config, IEmailService emailService)
    {
        _config = config;
        _emailService = emailService;
    }

    /// <summary>
    /// Used as the lookup key by FeedbackServiceProvider, so it must differ from every other
    /// registered IFeedbackService name.
    /// </summary>
    public string Name => "EmailFeedbackService";

    public async Task SendAsync(Employee employee, string message, DateTime time)
    {
        await SendEmailsToDevelopers(employee, message, time);
    }

    private async Task SendEmailsToDevelopers(Employee employee, string message, DateTime time)
    {
        await _emailService.SendMailAsync(_config.Emails, CreateSubject(employee, time), CreateBody(employee, message));
    }

    /// <summary>
    /// The timestamp is formatted with the default DateTime.ToString for the current culture.
    /// </summary>
    private string CreateSubject(Employee employee, DateTime time) =>
        $"[Solo] [{time}] {employee.GetFullName()}, обращение в техподдержку";

    private string CreateBody(Employee employee, string message)
    {
        var sb = new StringBuilder();
        sb.AppendLine($"Имя пользователя: {employee.GetFullName()}");
        // An employee whose Email is null, empty or whitespace gets no email line at all.
        if (!employee.Email.IsNullOrWhiteSpace())
        {
            sb.AppendLine($"Email пользователя: {employee.Email}");
        }

        // This blank line separates the user header from the message text.
        sb.AppendLine();
        sb.Append(message);

        return sb.ToString();
    }
}
