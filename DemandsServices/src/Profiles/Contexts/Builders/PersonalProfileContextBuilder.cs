using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Contexts.Builders;

using Core.Model.Organization;
using Core.Model.Organization.OrgGroups;

partial class PersonalProfileContextBuilder : IProfileContextBuilder
{
}
