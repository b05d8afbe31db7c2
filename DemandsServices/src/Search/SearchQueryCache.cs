/*
 * Holds saved search queries in memory, grouped per employee Id. Initialize loads them all from
 * the search query data service. AddOrUpdate and Remove keep each employee's list current as
 * queries change. Entries are stored as data DTOs and converted to model objects on every Get.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Demands.Core.Data.DTO.Search;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Search;
using Demands.Services;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Extensions;

namespace Demands.Services.Search;

public class SearchQueryCache(IServiceProvider serviceProvider) : BaseService
{
    private readonly ConcurrentDictionary<Guid, List<SearchQueryDataDTO>> _cache = new();
    private readonly IServiceProvider _serviceProvider = serviceProvider;

    /// <summary>
    /// An employee with no entry gets a new empty list rather than null.
    /// </summary>
    public List<SearchQuery> Get(Guid employeeId)
    {
        var queries = _cache.GetOrDefault(employeeId);
        if (queries != null)
        {
            return queries.Select(x => x.FromDataDTO()).ToList();
        }
        else
        {
            return [];
        }
    }

    public List<SearchQuery> Get(Employee employee)
        => Get(employee.Id);

    public void AddOrUpdate(SearchQuery query)
    {
        var queryDTO = query.ToDataDTO();
        // A first query for an employee creates a one-item list. Otherwise the stored query with
        // the same Id is filtered out and the new DTO is unioned in. Each update builds a new list
        // rather than mutating the stored one, which matters because ConcurrentDictionary may run
        // the update delegate more than once under contention.
        _cache.AddOrUpdate(
            queryDTO.EmployeeId,
            id => [queryDTO],
            (id, queries) =>
                EnumerableExtensions.Union(queries.Where(x => x.Id != queryDTO.Id), queryDTO).ToList());
    }

    public void Remove(SearchQuery query)
    {
        var queryDTO = query.ToDataDTO();
        // Removing for an employee with no entry adds an empty list under that employee's Id.
        _cache.AddOrUpdate(
            queryDTO.EmployeeId,
            id => [],
            (id, queries) => queries
                .Where(x => x.Id != queryDTO.Id)
                .ToList());
    }

    public async Task Initialize(CancellationToken ct)
    {
        // The scope pattern matches the registry cache: the data service is resolved per call and
        // released when loading finishes.
        using var scope = _serviceProvider.CreateScope();
        var queriesData = scope.ServiceProvider.GetRequiredService<ISearchQueryDataService>();
        var queryDTOs = await queriesData.GetAll(ct);

        _cache.Clear();

        // One cache entry is created per employee Id, holding that employee's queries in the order
        // returned by the data service.
        queryDTOs
            .GroupBy(x => x.EmployeeId)
            .ForEach(x => _cache.TryAdd(x.Key, x.ToList()));
    }
}
