using System.Collections.Concurrent;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services;

/// <summary>
/// The users' settings, loaded at start and kept by employee; a change is stored by the caller and
/// then put here.
/// </summary>
public class UserSettingsCache(IServiceScopeFactory scopeFactory)
{
    private readonly ConcurrentDictionary<Guid, UserSettingsDataDTO> _byEmployeeId = new();

    public async Task Initialize(CancellationToken ct)
    {
        using var scope = scopeFactory.CreateScope();
        var settings = await scope.ServiceProvider.GetRequiredService<IUserSettingsDataService>().GetAll(ct);
        _byEmployeeId.Clear();
        foreach (var item in settings)
            _byEmployeeId[item.EmployeeId] = item;
    }

    /// <summary>A copy of the employee's settings; null when he has never saved any.</summary>
    public UserSettings Get(Employee employee) =>
        employee != null && _byEmployeeId.TryGetValue(employee.Id, out var settings) ? settings.FromDataDTO() : null;

    public void AddOrUpdate(UserSettings settings)
    {
        var dto = settings.ToDataDTO();
        _byEmployeeId[dto.EmployeeId] = dto;
    }
}
