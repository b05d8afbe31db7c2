/*
 * Holds the constructor-injected OrgRelationTypeProvider for the rest of this partial builder. It
 * also offers a UserService that is fetched through Service<IUserService>.GetInstance() every time
 * it is read.
 */
using Demands.Core;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class AdminProfileContextBuilder : IProfileContextBuilder
{
    private readonly OrgRelationTypeProvider _orgRelationTypeProvider;

    private IUserService UserService => Service<IUserService>.GetInstance();

    public AdminProfileContextBuilder(OrgRelationTypeProvider orgRelationTypeProvider)
    {
        _orgRelationTypeProvider = orgRelationTypeProvider;
    }
}
