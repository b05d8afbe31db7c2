/*
 * Maps a signature to its print form: after the base mappings it fills the signer employee, a flag
 * for a published scratch list, and the digital signature details.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

using Demands.Printing.DinkToDPF.DTO;



using Demands.Core.Model.Extensions;

namespace Demands.Core.Converters.Print.Signatures;

public class SignaturePrintDTOConverter : AutomapperPrintDTOConverter<Signature, SignaturePrintDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<Signature, SignaturePrintDTO> config)
    {
        base.ConfigureToDTO(config);

        config.ForMember(x => x.SignerEmployee,
            x => x.MapFrom(GetSignerEmployee));

        // The flag is true only when a scratch list exists and is published; a missing list gives
        // false.
        config.ForMember(x => x.HasScratch,
            x => x.MapFrom((s, _) => s.ScratchList is { IsPublished: true }));

        config.ForMember(x => x.Digital,
            x => x.MapFrom(GetDigitalSignature));
    }

    private static DigitalSignaturePrintDTO GetDigitalSignature(
        Signature signature,
        SignaturePrintDTO a)
    {
        // No digital signature leaves the print form without a digital block.
        if (signature.Digital == null)
            return null;

        var certificate = signature.GetSignCertificate();

        // Without a certificate, only the serial number stored on the digital signature is
        // printed, with no validity dates.
        if (certificate == null)
        {
            return new DigitalSignaturePrintDTO
            {
                SerialNumber = signature.Digital.SerialNumber,
            };
        }

        return new DigitalSignaturePrintDTO
        {
            SerialNumber = certificate.SerialNumber,
            ValidFromDate = certificate.ValidFromDate,
            ValidToDate = certificate.ValidToDate
        };
    }

    private EmployeePrintDTO GetSignerEmployee(Signature signature, SignaturePrintDTO a)
    {
        var signerProfile = signature.SignerProfile;
        // A representative body prints its Employee; every other profile type prints its
        // RealEmployee.
        if (!signerProfile.Type.In(ProfileType.RepresentativeBody))
            return signerProfile.RealEmployee.ToPrintDTO();
        return signerProfile.Employee.ToPrintDTO();
    }
}
