/*
 * Stores the OrgRelationTypeProvider passed to the constructor as a read-only field for the rest
 * of this partial profile context builder.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class SubstituteProfileContextBuilder : IProfileContextBuilder
{
    private readonly OrgRelationTypeProvider _orgRelationTypeProvider;

    public SubstituteProfileContextBuilder(OrgRelationTypeProvider orgRelationTypeProvider)
    {
        _orgRelationTypeProvider = orgRelationTypeProvider;
    }
}
