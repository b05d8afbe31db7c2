/*
 * Removes an existing assistant relation chosen by id, after checking that it exists and that the
 * user may edit assistants. It then raises a roles-changed event for the relation's org unit and
 * returns null.
 */
using System.Linq;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Assistants;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Events.Domain;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers.Assistants
{
    public class RemoveAssistantCommandViewHandler : CommandHandler<RemoveAssistantCommandViewDTO>
    {
        private readonly IOrgRelationService _orgRelationService;
        private readonly AssistantService _assistantService;
        private readonly IDomainEventService _domainEventService;

        public override async System.Threading.Tasks.Task<object> ExecuteAsync(RemoveAssistantCommandViewDTO request, System.Threading.CancellationToken ct)
        {
            // An unknown id gives a ValidationException, and SingleOrDefault throws if two
            // relations share the id.
            var assistanceRelation = _orgRelationService.GetAllAssistanceRelations().SingleOrDefault(x => x.Id == request.AssistantId);
            if (assistanceRelation == null)
            {
                throw new ValidationException();
            }

            // Existence is checked before permission, so an unknown id is reported as a validation
            // error even to users without permission.
            if (!_assistantService.UserCanEditAssistants())
            {
                throw new LackPermissionException();
            }

            // The event is raised only after the removal completes.
            await _orgRelationService.RemoveRelation(assistanceRelation);
            await _domainEventService.RaiseRolesChanged(assistanceRelation.OrgUnit);

            return null;
        }

        public RemoveAssistantCommandViewHandler(IOrgRelationService orgRelationService, AssistantService assistantService, IDomainEventService domainEventService)
        {
            _orgRelationService = orgRelationService;
            _assistantService = assistantService;
            _domainEventService = domainEventService;
        }
    }
}
