/*
 * Holds the notification channels that configuration enables and looks them up by name. The
 * constructor keeps only the services whose Name matches a config.Providers entry, ignoring case.
 * GetAll returns that filtered set, and Get returns one service by name or throws.
 */
using System.Collections.Generic;
using System.Linq;

namespace Demands.Application;

using Core.Configurations;
using System;

/// <inheritdoc />
public class ExternalNotificationServiceProvider : IExternalNotificationServiceProvider
{
    private readonly IReadOnlyDictionary<string, IExternalNotificationService> _externalNotificationServiceByName;

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="services">Внешние сервисы</param>
    /// <param name="config">Конфигурация сервисов увидомлений</param>
    public ExternalNotificationServiceProvider(IEnumerable<IExternalNotificationService> services, NotificationConfiguration config)
    {
        // Matching ignores case, but the dictionary key is the exact Name under the default
        // comparer. With Providers ["email"], a service named "Email" is kept, yet only
        // Get("Email") finds it. Two enabled services with the same Name make ToDictionary throw.
        _externalNotificationServiceByName = services.Where(s => config.Providers.Any(p => p.Equals(s.Name, StringComparison.OrdinalIgnoreCase))).ToDictionary(x => x.Name);
    }

    /// <inheritdoc />
    public IEnumerable<IExternalNotificationService> GetAll()
    {
        return _externalNotificationServiceByName.Values;
    }

    /// <inheritdoc />
    public IExternalNotificationService Get(string name)
    {
        if (!_externalNotificationServiceByName.TryGetValue(name, out var externalNotificationService))
        {
            throw new KeyNotFoundException($"The given key '{name}' was not present in the FeedbackServices dictionary.");
        }

        return externalNotificationService;
    }
}
