/*
 * Creates an assistant relation between an appointment and an employee from a view request. The
 * relation object is built first. It is then rejected if the employee already assists that
 * appointment, if the appointment is inactive, if the employee holds the appointment, or if the
 * user may not edit assistants. Only after all checks is it stored, a roles-changed event raised
 * for its org unit, and a view DTO returned.
 */
using System.Linq;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Assistants;
using Demands.Application.View.DTO.RolesConfiguration.Assistants;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Events.Domain;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers.Assistants
{
    public class CreateAssistantCommandViewHandler : CommandHandler<CreateAssistantCommandViewDTO>
    {
        private readonly IAppointmentService _appointmentService;
        private readonly IEmployeeService _employeeService;
        private readonly IOrgRelationService _orgRelationService;
        private readonly AssistantService _assistantService;
        private readonly IDomainEventService _domainEventService;

        public override async System.Threading.Tasks.Task<object> ExecuteAsync(CreateAssistantCommandViewDTO request, System.Threading.CancellationToken ct)
        {
            var appointment = _appointmentService.Get(request.Appointment.Id);
            var assistant = _employeeService.GetEmployee(request.Assistant.Id);
            var assistanceRelation = new AssistanceRelation
            {
                Type = _orgRelationService.GetType(OrgRelationType.AssistantEmployeeAndAppointmentId),
                Appointment = appointment,
                Assistant = assistant,
                CanAccessSecurityClassificationDocuments = request.CanAccessSecurityClassificationDocuments
            };

            // The check order decides which error a request sees: a duplicate assistant is
            // reported before inactivity, self-assistance and permission.
            if (_orgRelationService.GetAssistantRelations(appointment).Any(x => x.Assistant == assistant))
            {
                throw new ValidationException("Уже является ассистентом");
            }

            if (!appointment.IsActive)
            {
                throw new ValidationException();
            }

            // An employee cannot be made assistant to their own appointment.
            if (appointment.Employee == assistant)
            {
                throw new ValidationException();
            }

            if (!_assistantService.UserCanEditAssistants())
            {
                throw new LackPermissionException();
            }

            // The relation is stored before the event, so a failed add raises no roles-changed
            // event.
            await _orgRelationService.AddRelation(assistanceRelation);
            await _domainEventService.RaiseRolesChanged(assistanceRelation.OrgUnit);

            return AssistantDTOConverter.ToViewDTO(assistanceRelation);
        }

        public CreateAssistantCommandViewHandler(IAppointmentService appointmentService, IEmployeeService employeeService, IOrgRelationService orgRelationService, AssistantService assistantService, IDomainEventService domainEventService)
        {
            _appointmentService = appointmentService;
            _employeeService = employeeService;
            _orgRelationService = orgRelationService;
            _assistantService = assistantService;
            _domainEventService = domainEventService;
        }
    }
}
