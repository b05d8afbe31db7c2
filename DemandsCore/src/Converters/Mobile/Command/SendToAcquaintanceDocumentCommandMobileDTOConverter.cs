/*
 * Maps the send-to-acquaintance command between its domain and mobile DTO forms, with two
 * resolvers that call application services. Toward the DTO, the nested follow-up commands and org
 * units are ignored, and suggested comments come from configuration only when the profile's
 * appointment is a top manager. From the DTO, the acquaintance appointments combine the explicitly
 * chosen appointments with the main, active appointments of each chosen org unit, gathered in a
 * set so repeats collapse.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Employee;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Core.Converters.Mobile.Command;

public class SendToAcquaintanceDocumentCommandMobileDTOConverter :
    DocumentCommandMobileDTOConverter<SendToAcquaintanceDocumentCommand, SendToAcquaintanceDocumentCommandMobileDTO>
{
    /// <summary>
    /// Looked up from the service locator on every access rather than stored, so each resolver call
    /// fetches it again.
    /// </summary>
    private IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

    private DemandsConfiguration Config => Service<DemandsConfiguration>.GetInstance();

    protected override void ConfigureToDTO(IMappingExpression<SendToAcquaintanceDocumentCommand, SendToAcquaintanceDocumentCommandMobileDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(x => x.SetOneselfImplementorCommand, x => x.Ignore());
        config.ForMember(x => x.SetResponsiblesCommand, x => x.Ignore());
        config.ForMember(x => x.ImplementCommand, x => x.Ignore());
        // Computed per mapping by GetSuggestedComments rather than copied from any source member.
        config.ForMember(x => x.SuggestedComments, x => x.MapFrom(GetSuggestedComments));
        config.ForMember(x => x.AcquaintanceOrgUnits, x => x.Ignore());
    }
    
    protected override void ConfigureFromDTO(IMappingExpression<SendToAcquaintanceDocumentCommandMobileDTO, SendToAcquaintanceDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.StartedAcquaintanceSlots, x => x.Ignore());
        // Built by GetAcquaintanceAppointments from both appointment ids and org units in the DTO.
        config.ForMember(x => x.AcquaintanceAppointments, x => x.MapFrom(GetAcquaintanceAppointments));
    }

    private List<Appointment> GetAcquaintanceAppointments(SendToAcquaintanceDocumentCommandMobileDTO dto, SendToAcquaintanceDocumentCommand command)
    {
        // Starts from the explicit appointment ids. A set is used so that an appointment also
        // reached through an org unit is kept only once, by Appointment equality.
        var appointments = dto.AcquaintanceAppointments.Select(x => Organization.ToAppointment(x.Id)).ToHashSet();
        // Each org unit contributes only appointments that are both main and active, fetched from
        // the appointment service.
        dto.AcquaintanceOrgUnits
            .SelectMany(x => AppointmentService.GetByOrgUnit(x.Id))
            .Where(x => x.IsMain)
            .Where(x => x.IsActive)
            .ForEach(x => appointments.Add(x));

        return appointments.ToList();
    }

    private List<string> GetSuggestedComments(SendToAcquaintanceDocumentCommand command, SendToAcquaintanceDocumentCommandMobileDTO dto)
    {
        // A command without a profile yields an empty list rather than null.
        if (command.Profile is null)
        {
            return new();
        }

        // Profiles whose appointment is not a top manager also get an empty list.
        if (!command.Profile.Appointment.IsTopManager())
        {
            return new();
        }

        // Copies the configured comments into a new list, so the DTO does not hold the
        // configuration's own collection.
        return Config.AcquaintanceSuggestedComments.ToList();
    }
}
