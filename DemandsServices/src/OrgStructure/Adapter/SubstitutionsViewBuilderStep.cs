/*
 * Makes a view substitution from each substitution of the structure, linking the appointment and
 * the substitute already in the view, and registers it with AddSubstitution, keyed by id.
 */
using Substitution = Demands.Core.Model.Organization.Substitution;

namespace Demands.Services.OrgStructure.Adapter;

/// <summary>
/// Makes the substitutions of the view; one whose appointment or substitute is not in the view is
/// left out.
/// </summary>
public class SubstitutionsViewBuilderStep : DemandsOrganizationViewBuilderStep
{
    /// <summary>
    /// Both ends are looked up among the view's appointments and employees.
    /// </summary>
    protected override IReadOnlyCollection<Type> DependsOn => [typeof(AppointmentsViewBuilderStep)];

    public override Task Execute(DemandsOrganizationViewBuilderContext context)
    {
        var view = context.View;

        foreach (var source in context.Organization.Substitutions)
        {
            var appointment = view.Appointments.GetValueOrDefault(source.Appointment.Id);
            var substitute = view.Employees.GetValueOrDefault(source.Person.Id);
            if (appointment == null || substitute == null)
                continue;

            // A missing BatchId becomes Guid.Empty. AddSubstitution writes through the indexer, so
            // a repeated id replaces the earlier substitution.
            view.AddSubstitution(new Substitution(source.Id)
            {
                Appointment = appointment,
                Substitute = substitute,
                From = source.From,
                To = source.To,
                Reason = source.Reason,
                OrderNumber = source.OrderNumber,
                CreatorPersonId = source.CreatorPersonId,
                BatchId = source.BatchId ?? Guid.Empty,
                CanAccessSecurityClassificationDocuments = source.CanAccessSecurityClassificationDocuments
            });
        }

        return Task.CompletedTask;
    }
}
