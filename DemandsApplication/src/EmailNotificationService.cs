/*
 * Delivers notifications to employees as email. SendAsync looks up the receiver's address through
 * the employee service and builds a subject that carries an urgency tag. It then renders the
 * title, text and link into HTML through the template renderer and passes the result to the email
 * service. The closing calls finish at once and change nothing, and the test message is sent as
 * plain text.
 */
namespace Demands.Application;

using Demands.Application.View.DTO.Push;
using Demands.Services;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services.Templates;

/// <summary>
/// Сервис работы с уведомлениями через Email
/// </summary>
public class EmailNotificationService : IExternalNotificationService
{
    private readonly IEmailService _email;
    private readonly IEmployeeService _employeeService;
    /// <summary>
    /// The property is expression-bodied, so the renderer is resolved from the service locator on
    /// every access and no instance is stored.
    /// </summary>
    private static ITemplateRenderer _templateRenderer => Service<ITemplateRenderer>.GetInstance();

    /// <summary>
    /// Конструктор
    /// </summary>
    public EmailNotificationService(IEmailService email, IEmployeeService employeeService)
    {
        _email = email;
        _employeeService = employeeService;
    }

    /// <inheritdoc />
    public string Name => "Email";

    /// <inheritdoc />
    public async Task SendAsync(PushMessageViewDTO message)
    {
        var receiverEmail = _employeeService.GetEmployee(message.ReceiverId).Email;
        // An urgent message titled X gets the subject "[Solo][ВАЖНО] X"; any other message gets
        // "[Solo] X".
        var subject = message.NotificationIsUrgent ? "[Solo][ВАЖНО] " + message.NotificationTitle : "[Solo] " + message.NotificationTitle;
        var htmlBody = await CreateHtmlBody(message);
        await _email.SendHtmlMailAsync(receiverEmail, subject, htmlBody);
    }

    /// <inheritdoc />
    public Task CloseAllAsync(Employee employee)
    {
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public Task CloseByDocumentAsync(Employee employee, Guid documentId)
    {
        return Task.CompletedTask;
    }
    
    /// <inheritdoc />
    public async Task SendTestMessageAsync(Employee employee)
    {
        await _email.SendMailAsync(employee.Email, "[Solo] Тестовое сообщение", "Тестовое сообщение для проверки отправки сообщений на почту");   
    }

    private async Task<string> CreateHtmlBody(PushMessageViewDTO dto)
    {
        var template = new NotificationTemplate()
        {
            Title = dto.NotificationTitle,
            Text = dto.NotificationText,
            Url = dto.Url
        };

        return await _templateRenderer.GetHTML(template);
    }
}
