/*
 * Keeps the OrgRelationTypeProvider received through the constructor in a read-only field for the
 * rest of this partial builder.
 */
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class BossProfileContextBuilder : IProfileContextBuilder
{
    private readonly OrgRelationTypeProvider _orgRelationTypeProvider;

    public BossProfileContextBuilder(OrgRelationTypeProvider orgRelationTypeProvider)
    {
        _orgRelationTypeProvider = orgRelationTypeProvider;
    }
}
