/*
 * Gives two ways to get a notification center client. Build creates one directly from an
 * application name, a host and an optional API key. AddNotificationCenter registers that same
 * Build call as a singleton factory in a service collection.
 */
using Cyriren.Integration.Notifications;
using Cyriren.Integration.Notifications.Options;
using Microsoft.Extensions.DependencyInjection;

namespace Cyriren.Integration;

public static class NotificationCenter
{
    public static INotificationCenter Build(
        string application,
        string host,
        Guid? apiKey = null,
        Action<NotificationCenterOptions>? configure = null)
    {
        if (string.IsNullOrWhiteSpace(application)) throw new ArgumentNullException(nameof(application));

        var options = new NotificationCenterOptions(application)
        {
            Host = host,
            ApiKey = apiKey
        };
        // The callback runs after Host and ApiKey are assigned, so it can override either of them.
        configure?.Invoke(options);

        var client = options.BuildClient();
        return client;
    }

    public static IServiceCollection AddNotificationCenter(this IServiceCollection services,
        string application,
        string host,
        Guid? apiKey = null,
        Action<NotificationCenterOptions>? configure = null)
    {
        if (string.IsNullOrWhiteSpace(application)) throw new ArgumentNullException(nameof(application));
        
        // The factory runs on first resolution, so an empty host throws at that point rather than
        // at registration.
        services.AddSingleton<INotificationCenter>(_ => Build(application, host, apiKey, configure));
        return services;
    }
}
