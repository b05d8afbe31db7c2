/*
 * Produces assistant profiles from actual assistance relations, one for each appointment GetLinked
 * returns for the relation's appointment. Before that, it drops relations whose appointment has an
 * actual substitute, unless the assistant also assists one of those substitutes.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Providers;

internal class AssistantProfileProvider : IProfileProvider
{
    private readonly ISubstitutionService _substitutionService;
    private readonly IOrgRelationService _orgRelationService;

    public AssistantProfileProvider(ISubstitutionService substitutionService, IOrgRelationService orgRelationService)
    {
        _substitutionService = substitutionService;
        _orgRelationService = orgRelationService;
    }

    public List<Profile> GetMyProfiles(Employee employee)
    {
        return GetMyAssistance(employee)
            .SelectMany(x => x.Appointment.GetLinked().Select(a => Profile.CreateAssistant(employee, a)))
            .ToList();
    }

    public List<Profile> GetProfilesWithMe(Appointment appointment)
    {
        // Here the profile holder is the relation's Assistant, whereas GetMyProfiles uses the
        // employee passed in.
        return GetAssistanceWithMe(appointment)
            .SelectMany(x => x.Appointment.GetLinked().Select(a => Profile.CreateAssistant(x.Assistant, a)))
            .ToList();
    }

    private List<AssistanceRelation> GetMyAssistance(Employee employee)
    {
        var assistances = _orgRelationService.GetActualAssistantRelations(employee);

        assistances = ExcludeSubstituted(assistances);

        return assistances;
    }

    private List<AssistanceRelation> GetAssistanceWithMe(Appointment appointment)
    {
        var assistances = _orgRelationService.GetActualAssistantRelations(appointment);

        assistances = ExcludeSubstituted(assistances);

        return assistances;
    }

    private List<AssistanceRelation> ExcludeSubstituted(ICollection<AssistanceRelation> assistances)
    {
        // Removals go to a copy, so the loop can keep enumerating the input while entries are
        // removed.
        var result = assistances.ToList();
        var substitutions = _substitutionService.GetActualOnly();

        foreach (var assistance in assistances)
        {
            var appointmentSubstitutes = substitutions
                .Where(x => x.Appointment == assistance.Appointment)
                .Select(x => x.Substitute)
                .ToList();

            // A relation is kept when its appointment has no actual substitute, or when the
            // assistant also has an actual relation with an appointment held by one of those
            // substitutes. For example, if X assists appointment A and S substitutes on A, X keeps
            // A only while X also assists S.
            if (
                appointmentSubstitutes.Any() &&
                !_orgRelationService.GetActualAssistantRelations(assistance.Assistant).Any(x => appointmentSubstitutes.Contains(x.Appointment.Employee))
            )
            {
                result.Remove(assistance);
            }
        }

        return result;
    }
}
