namespace Demands.Application;

/// <summary>The notification channels enabled by the configuration.</summary>
public interface IExternalNotificationServiceProvider
{
	IEnumerable<IExternalNotificationService> GetAll();

	/// <summary>The enabled channel of that name; KeyNotFoundException when none.</summary>
	IExternalNotificationService Get(string name);
}
