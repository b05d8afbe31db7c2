namespace Demands.Core.Model.Profiles;

/// <summary>
/// A read-only set of ids (org units, groups, document types...) a profile may see.
/// </summary>
public interface IPermissionsScope : IReadOnlyCollection<Guid>
{
}
