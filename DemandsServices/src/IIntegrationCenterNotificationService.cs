using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>The notification agents of the integration center: subscriptions of employees and closing their notifications.</summary>
public interface IIntegrationCenterNotificationService
{
    /// <summary>Subscribes the employee's notification agent (one installed instance) to his notifications.</summary>
    Task Subscribe(Employee employee, string agentInstanceId, CancellationToken ct);
}
