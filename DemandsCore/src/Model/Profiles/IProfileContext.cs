namespace Demands.Core.Model.Profiles;

/// <summary>
/// What a profile may see and do, computed for the profile by the profile context service.
/// </summary>
public interface IProfileContext
{
    /// <summary>Ids of the access holders whose documents the profile may view.</summary>
    IPermissionsScope ViewDemandScope { get; }

    IReadOnlyCollection<ProfilePermission> Permissions { get; }

    /// <summary>Ids of the org relation types the profile may edit.</summary>
    IReadOnlyCollection<Guid> EditableOrgRelationTypesIds { get; }

    bool HasPermission(ProfilePermission permission) => Permissions.Contains(permission);
}
