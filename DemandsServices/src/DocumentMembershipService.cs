/*
 * Works out which profiles take part in a document, may see it, or stand for a message's author.
 * Every path turns appointments into profiles through GetProfilesWithMe, which maps a null
 * appointment to no profiles, and then removes duplicates by profile id. The access scope starts
 * from the document scope and adds the profiles reached through the document's access permissions.
 */
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;

namespace Demands.Services;

public class DocumentMembershipService : IDocumentMembershipService
{
    private readonly IProfileService _profileService;
    private readonly IAppointmentService _appointmentService;

    public DocumentMembershipService(IProfileService profileService, IAppointmentService appointmentService)
    {
        _profileService = profileService;
        _appointmentService = appointmentService;
    }

    public List<Profile> GetDocumentScope(Document document) =>
        document.GetHolders()
            .SelectMany(GetProfilesWithMe)
            .DistinctBy(x => x.Id)
            .ToList();

    public List<Profile> GetDocumentAccessScope(Document document)
    {
        var profiles = GetDocumentScope(document);

        foreach (var permission in document.AccessPermissions)
        {
            if (permission.ReceiverEmployee != null)
                profiles.AddRange(_profileService.GetMyProfiles(permission.ReceiverEmployee));
            // Only the active appointments of the receiving org unit add profiles.
            if (permission.ReceiverOrgUnit != null)
                profiles.AddRange(_appointmentService.GetByOrgUnit(permission.ReceiverOrgUnit.Id)
                    .Where(x => x.IsActive)
                    .SelectMany(GetProfilesWithMe));
        }

        // HasAccess filters the holders' profiles as well as those reached through permissions,
        // and DistinctBy keeps the first profile with each id.
        return profiles
            .Where(document.HasAccess)
            .DistinctBy(x => x.Id)
            .ToList();
    }

    public List<Profile> GetDiscussionMessageAuthorScope(DiscussionMessage message)
    {
        var sender = message.SenderProfile;
        if (sender == null)
            return new List<Profile>();

        // Prepend puts the sender first, so DistinctBy keeps his own profile over any profile with
        // the same id that comes from his appointment.
        return GetProfilesWithMe(sender.Appointment)
            .Prepend(sender)
            .DistinctBy(x => x.Id)
            .ToList();
    }

    private IEnumerable<Profile> GetProfilesWithMe(Appointment appointment) =>
        appointment == null ? Enumerable.Empty<Profile>() : _profileService.GetProfilesWithMe(appointment);
}
