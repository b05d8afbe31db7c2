using Demands.Application.View.DTO.Push;
using Demands.Core.Model.Organization;

namespace Demands.Application;

/// <summary>
/// A channel notifications leave the system by (e-mail, the notification center); Name is the
/// name the configuration enables it by.
/// </summary>
public interface IExternalNotificationService
{
	string Name { get; }

	Task SendAsync(PushMessageViewDTO message);

	/// <summary>Withdraws every notification the employee still has.</summary>
	Task CloseAllAsync(Employee employee);

	/// <summary>Withdraws the employee's notifications about one document.</summary>
	Task CloseByDocumentAsync(Employee employee, Guid documentId);

	Task SendTestMessageAsync(Employee employee);
}
