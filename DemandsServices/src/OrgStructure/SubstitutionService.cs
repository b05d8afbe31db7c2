/*
 * Creates, removes and reads substitutions. Each write goes first to the organization's
 * Substitutions store and then to its Demands view, so that both stay in step. Reads go straight
 * to the organization's data on each call. Writes are logged with the real employee of the current
 * user, and creation checks batch consistency before it writes anything.
 */
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services.OrgStructure.Adapter;
using Microsoft.Extensions.Logging;
using OrgStructure.Model;
using Substitution = Demands.Core.Model.Organization.Substitution;
using Appointment = Demands.Core.Model.Organization.Appointment;

namespace Demands.Services.OrgStructure;

public sealed partial class SubstitutionService : BaseService, ISubstitutionService
{
    private readonly ILogger<SubstitutionService> _logger;
    private readonly IUserService _userService;

    public Substitution Get(Guid id)
        => OrgStructureOrganization.Get().GetDemandsView().Substitutions[id];

    /// <summary>
    /// Wraps a single substitution so that it goes through the same validation and logging as a
    /// batch.
    /// </summary>
    public async Task CreateAsync(Substitution substitution, CancellationToken ct)
        => await CreateAsync(new[] { substitution }, ct);

    public async Task CreateAsync(IEnumerable<Substitution> substitutions, CancellationToken ct)
    {
        // The input is materialized once so that it is enumerated only once. An empty input makes
        // First() throw before anything is created.
        var toCreate = substitutions.ToList();
        LogInformation($"{toCreate.First().OrderNumber} creating substitutions: {string.Join(", ", toCreate)}");

        // Validation comes before any write, so a bad batch leaves both the store and the view
        // unchanged.
        Validate(toCreate);

        var org = OrgStructureOrganization.Get();
        await org.Substitutions.Create(toCreate.Select(x => new CreateSubstitutionRequest
        {
            SubstitutionId = x.Id,
            PersonId = x.Substitute.Id,
            AppointmentId = x.Appointment.Id,
            From = x.From,
            To = x.To,
            OrderNumber = x.OrderNumber,
            Reason = x.Reason,
            CreatorPersonId = x.CreatorPersonId,
            BatchId = x.BatchId == Guid.Empty ? null : x.BatchId,
            CanAccessSecurityClassificationDocuments = x.CanAccessSecurityClassificationDocuments
        }));

        // The Demands view is updated only after the awaited store call succeeds. If that call
        // throws, the view is left unchanged.
        var demandsView = org.GetDemandsView();
        toCreate.ForEach(x => demandsView.AddSubstitution(x));

        LogInformation($"{toCreate.First().OrderNumber} created substitutions: {string.Join(", ", toCreate)}");
    }

    private void Validate(IEnumerable<Substitution> substitutions)
    {
        // Substitutions with an empty BatchId are not checked. In each batch, every member must
        // match the first member on From, To and Appointment.Employee. For example, if two entries
        // share a BatchId but have different To values, the batch is reported.
        var invalid = substitutions
            .Where(x => x.BatchId != Guid.Empty)
            .GroupBy(x => x.BatchId)
            .Where(x => !x.All(s => Equals(s, x)))
            .Select(x => $"BatchId: {x.Key}, Substitutions: {string.Join(", ", x)}")
            .ToList();

        if (invalid.Any())
        {
            _logger.LogError("Invalid batch: {InvalidBatch}", string.Join("; ", invalid));

            throw new Exception("Cannot create substitutions with invalid batch");
        }
    }

    /// <summary>
    /// This private two-argument overload, not object.Equals, is what the Validate lambda calls.
    /// </summary>
    private static bool Equals(Substitution substitution, IGrouping<Guid, Substitution> batch)
        => substitution.To == batch.First().To
           && substitution.From == batch.First().From
           && substitution.Appointment.Employee == batch.First().Appointment.Employee;

    public async Task RemoveAsync(IEnumerable<Substitution> substitutions, CancellationToken ct)
    {
        var toRemove = substitutions.ToList();
        var toRemoveIds = toRemove.Select(x => x.Id).ToList();

        LogInformation($"removing substitution with Ids: {string.Join(", ", toRemoveIds)}");

        var organization = OrgStructureOrganization.Get();
        // Each id is resolved to the store's own substitution object before removal.
        await organization.Substitutions.Remove(toRemoveIds.Select(x => organization.Substitutions[x]));

        var demandsView = organization.GetDemandsView();
        // The view is updated after the store removal is awaited, in the same order as creation.
        toRemove.ForEach(x => demandsView.RemoveSubstitution(x));

        LogInformation($"removed substitution with Ids: {string.Join(", ", toRemoveIds)}");
    }

    /// <summary>
    /// Substitutions whose appointment is no longer active are dropped.
    /// </summary>
    public List<Substitution> GetActualOnly() =>
        OrgStructureOrganization.Get().Substitutions.GetActualOnly().ToSubstitutionsSafe()
            .Where(x => x.Appointment.IsActive)
            .ToList();

    public List<Substitution> GetFor(Appointment absentee, DateOnly date) =>
        OrgStructureOrganization.Get().Substitutions
            .Where(x => x.Appointment.Id == absentee.Id)
            .Where(x => x.From.ToDateOnly() <= date && x.To.ToDateOnly() >= date)
            .ToSubstitutionsSafe()
            .ToList();

    public List<Substitution> GetAll() =>
        OrgStructureOrganization.Get().Substitutions.ToSubstitutionsSafe().ToList();

    /// <summary>
    /// If there is no current user or real employee, FullName is logged as null.
    /// </summary>
    private void LogInformation(string message) =>
        _logger.LogInformation("{FullName} {Message}",
            _userService.User?.RealEmployee?.GetLastNameWithInitials(), message);

    public SubstitutionService(ILogger<SubstitutionService> logger, IUserService userService)
    {
        _logger = logger;
        _userService = userService;
    }
}
