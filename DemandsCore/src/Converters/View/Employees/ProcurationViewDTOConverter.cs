/*
 * Maps a Procuration to its view DTO and back. Going to the DTO, the nullable proof and
 * granter-signature file ids become attachment DTOs with fixed names and extensions ("xml" for the
 * proof, "sig" for the signature). Coming back, only the attachment ids are copied into the file
 * id fields, and the digital signature and manual access list are not set from the DTO.
 */
using System.Linq.Expressions;

using AutoMapper;

using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Settings;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.View.Employees;

public class ProcurationViewDTOConverter : AutomapperViewDTOConverter<Procuration, ProcurationViewDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<Procuration, ProcurationViewDTO> config)
    {
        base.ConfigureToDTO(config);
        config
            .ForMember(x => x.ProofFile, x => x.MapFrom(CreateProofAttachment))
            .ForMember(x => x.GranterSignatureFile, x => x.MapFrom(CreateGranterSignatureAttachment));
    }

    protected override void ConfigureFromDTO(IMappingExpression<ProcurationViewDTO, Procuration> config)
    {
        base.ConfigureFromDTO(config);
        config
            .ForMember(x => x.ProofFileId, x => x.MapFrom((p, _) => p.ProofFile?.Id))
            .ForMember(x => x.GranterSignatureFileId, x => x.MapFrom((p, _) => p.GranterSignatureFile?.Id))
            .ForMember(x => x.DigitalSignature, x => x.Ignore())
            .ForMember(x => x.ManualAccessList, x => x.Ignore());
    }

    private AttachmentViewDTO CreateProofAttachment(Procuration self, ProcurationViewDTO a)
    {
        // Without a stored file id the DTO gets no attachment at all, rather than one with an
        // empty id.
        if (!self.ProofFileId.HasValue)
        {
            return null;
        }

        // The name is a fixed display label, not the stored file's own name.
        return new AttachmentViewDTO
               {
                   Id = self.ProofFileId.Value,
                   Name = "Доверенность",
                   Extension = "xml"
               };
    }

    private AttachmentViewDTO CreateGranterSignatureAttachment(Procuration self, ProcurationViewDTO a)
    {
        if (!self.GranterSignatureFileId.HasValue)
        {
            return null;
        }

        return new AttachmentViewDTO
               {
                   Id = self.GranterSignatureFileId.Value,
                   Name = "Подпись доверенности",
                   Extension = "sig"
               };
    }
}
