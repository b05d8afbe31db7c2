/*
 * Lists the assistants of one organisational unit as view DTOs. Execute loads every assistance
 * relation, keeps those whose unit id equals the request's OrgUnitId and whose appointment is
 * active, and converts each one with AssistantDTOConverter.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Assistants;
using Demands.Application.View.DTO.RolesConfiguration.Assistants;
using Demands.Services;
using Demands.Services.Extensions;
using System.Linq;

namespace Demands.Application.View.QueryHandlers.Assistants
{
    public class GetAssistantsQueryViewHandler : QueryHandler<GetAssistantsQueryViewDTO>
    {
        private readonly IOrgRelationService _orgRelationService;

        protected override object Execute(GetAssistantsQueryViewDTO request)
        {
            // Both filters run in memory after all relations are fetched, so an unknown unit id
            // gives an empty list rather than an error.
            return _orgRelationService.GetAllAssistanceRelations()
                .Where(x => x.OrgUnit.Id == request.OrgUnitId).Where(x => x.Appointment.IsActive).Select(x =>
                    AssistantDTOConverter.ToViewDTO(x)).ToList();
        }

        public GetAssistantsQueryViewHandler(IOrgRelationService orgRelationService)
        {
            _orgRelationService = orgRelationService;
        }
    }
}
