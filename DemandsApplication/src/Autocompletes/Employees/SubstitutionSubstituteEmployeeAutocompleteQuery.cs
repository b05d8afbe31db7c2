/*
 * Produces substitute candidates for the absentee appointment AppointmentId. GetSourceItemsAsync
 * searches employees by Term, drops fired ones, and labels each with a post name taken from its
 * most relevant appointment. SetUnavailable then applies the base rules, then the substitute
 * validation error, checked against substitution responsibles, then a fired check. Each method
 * loads the appointment by AppointmentId on its own.
 */
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.PostNames;

namespace Demands.Application.Autocompletes.Employees;

public sealed class SubstitutionSubstituteEmployeeAutocompleteQuery : EmployeeAutocompleteQuery
{
    private readonly IOrgGroupService orgGroupService;
    private readonly IAppointmentService appointmentService;

    public SubstitutionSubstituteEmployeeAutocompleteQuery(IOrgGroupService orgGroupService, IAppointmentService appointmentService)
    {
        this.orgGroupService = orgGroupService;
        this.appointmentService = appointmentService;
    }

    private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();
    
    public Guid AppointmentId { get; set; }

    protected override async Task<List<AutocompleteItem<Employee>>> GetSourceItemsAsync(CancellationToken ct)
    {
        var absenteeAppointment = appointmentService.Get(AppointmentId);

        var employees = await OrgStructureSearch.SearchEmployees(Term);
        
        var result = employees
            .Where(e => !e.IsFired)
            .Select(e =>
            {
                // The label appointment is chosen in order. First comes an appointment supervised
                // by the absentee appointment. Next is one whose operation org unit, or any of its
                // ancestors, is the absentee's unit. Last is the main appointment. Example: with A
                // unrelated and B in a child unit of the absentee's unit, B is used.
                var subordinateAppointment =  e.Appointments.FirstOrDefault(a => appointmentService.GetSupervisors(a.Id).Any(s => s == absenteeAppointment))
                                              ?? e.Appointments.FirstOrDefault(a => a.OperationOrgUnit.GetOrgUnitAndAncestors().Any(u => u == absenteeAppointment.OperationOrgUnit))
                                              ?? e.MainAppointment;

                return ( e, additionalInfo: PostNameService.GetFullPostNameWithOrganization(subordinateAppointment) );
            })
            .Select(p => p.e.ToAutocompleteItem(p.additionalInfo))
            .ToList();

        return result;
    }

    protected override void SetUnavailable(ICollection<AutocompleteItem<Employee>> items)
    {
        base.SetUnavailable(items);

        var responsibles = orgGroupService.GetSubstitutionResponsibles();
        var appointment = appointmentService.Get(AppointmentId);

        // Only a non-null validation error disables an item, and that error text becomes the
        // reason.
        items
            .Select(x => (item: x, error: x.Value.GetSubstituteValidationError(appointment, UserService, responsibles)))
            .Where(x => x.error != null)
            .ForEach(x => x.item.SetUnavailable(x.error));

        items.Where(x => x.Value.IsFired).ForEach(x => x.SetUnavailable("Сотрудник уволен"));
    }
}
