using Demands.Core.Model.Organization;
using OrgStructure.Model;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Conversions of values between the Demands model and the org structure model.
/// </summary>
public static class OrgStructureModelConverters
{
    public static CertificateOwnerType Convert(this DigitalSignatureCertificateOwner self) => self switch
    {
        DigitalSignatureCertificateOwner.Person => CertificateOwnerType.Person,
        DigitalSignatureCertificateOwner.Organization => CertificateOwnerType.Organization,
        _ => throw new ArgumentOutOfRangeException(nameof(self), self, null)
    };

    public static DigitalSignatureCertificateOwner Convert(this CertificateOwnerType self) => self switch
    {
        CertificateOwnerType.Person => DigitalSignatureCertificateOwner.Person,
        CertificateOwnerType.Organization => DigitalSignatureCertificateOwner.Organization,
        _ => throw new ArgumentOutOfRangeException(nameof(self), self, null)
    };

    /// <summary>Both enums number the levels alike (the org structure's extra names are aliases).</summary>
    public static Demands.Core.Model.Organization.OrgUnitLevel Convert(this global::OrgStructure.Model.OrgUnitLevel self)
        => (Demands.Core.Model.Organization.OrgUnitLevel)(int)self;
}
