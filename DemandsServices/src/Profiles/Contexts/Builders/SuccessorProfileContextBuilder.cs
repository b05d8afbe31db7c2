using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class SuccessorProfileContextBuilder : IProfileContextBuilder
{
}
