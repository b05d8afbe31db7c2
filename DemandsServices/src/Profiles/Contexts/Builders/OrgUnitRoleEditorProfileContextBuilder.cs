/*
 * Keeps the org relation service and the OrgRelationTypeProvider received through the constructor
 * as read-only fields for the rest of this partial builder.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class OrgUnitRoleEditorProfileContextBuilder : IProfileContextBuilder
{
    private readonly IOrgRelationService _orgRelationService;
    private readonly OrgRelationTypeProvider _orgRelationTypeProvider;

    public OrgUnitRoleEditorProfileContextBuilder(IOrgRelationService orgRelationService, OrgRelationTypeProvider orgRelationTypeProvider)
    {
        _orgRelationService = orgRelationService;
        _orgRelationTypeProvider = orgRelationTypeProvider;
    }
}
