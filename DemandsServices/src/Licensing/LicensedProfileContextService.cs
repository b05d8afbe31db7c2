/*
 * Wraps the plain profile context service and, whenever the license check fails for the profile's
 * real employee, removes the permission to authorize as other employees from the returned context;
 * everything else passes through unchanged.
 */
using Demands.Core;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;
using Demands.Services.Profiles.Contexts;

namespace Demands.Services.Licensing;

internal class LicensedProfileContextService : IProfileContextService
{
    private readonly ProfileContextService profileContextService;
    private readonly ILicenseStatus licenseStatus;

    public LicensedProfileContextService(ProfileContextService profileContextService, ILicenseStatus licenseStatus)
    {
        this.profileContextService = profileContextService;
        this.licenseStatus = licenseStatus;
    }

    public IProfileContext GetProfileContext(Profile profile)
    {
        var profileContext = profileContextService.GetProfileContext(profile);

        // The check is made for RealEmployee. Remove changes the context object that the inner
        // service just built.
        if (!licenseStatus.IsValid(profile.RealEmployee))
        {
            profileContext.Permissions.Remove(ProfilePermission.AuthorizeAsOtherEmployees);
        }

        return profileContext;
    }
}
