/*
 * Suggests the people who hold active procurations from a granter appointment, offering each
 * through their main appointment. Fired proxies are dropped, and so are those whose full name does
 * not match the term when one is given. Relevance scores are then raised from the parts of the
 * term. The work is synchronous and returned as a completed task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands;
using Demands.Application.Autocompletes;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.Autocompletes.Appointments;

public class ProxyAppointmentAutocompleteQuery : AppointmentAutocompleteQuery
{
    protected IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();
    
    public Guid GranterAppointmentId { get; set; }
    
    protected override Task<List<AutocompleteItem<Appointment>>> GetSourceItemsAsync(CancellationToken ct = default)
    {
        var granter = AppointmentService.Get(GranterAppointmentId);
        
        
        List<AutocompleteItem<Appointment>> result = this.GetProxies(granter)
            .Where(x => !x.IsFired)
            .Where(x => Term == null || x.MatchesByFullName(Term))
            .Select(x => x.MainAppointment)
            .Select(x => x.ToAutocompleteItem())
            .ToList();
            

        // A whitespace-only term still filters by name above but adds no relevance. Otherwise the
        // term is split on spaces, commas and periods, lower-cased and collected into a set before
        // scoring.
        if (!Term.IsNullOrWhiteSpace())
        {
            var termParts = Term.Split(new[] { " ", ",", "." }, StringSplitOptions.RemoveEmptyEntries).Union(Term)
                .Select(x => x.ToLowerInvariant())
                .ToHashSet();
            result.ForEach(x => x.RelevanceScore += GetRelevanceScore(x.Title, x.Subtitle, termParts));
        }
        
        return result.AsTask();
    }
    
    private IEnumerable<Employee> GetProxies(Appointment granter)
    {
        // A null granter yields an empty sequence through the null-conditional chain. Distinct
        // keeps a proxy with several active procurations from appearing twice.
        return granter?.Employee.GranterProcurations
            .Where(x => x.IsActive)
            .Select(x => x.Proxy)
            .Distinct()
            ?? Array.Empty<Employee>();
    }
}
