/*
 * Configures the DTO-to-Signature direction on top of the base conventions and ignores
 * ScratchList, Digital and Procuration, so mapping a mobile signature never sets those three
 * members.
 */
using AutoMapper;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Signatures;

namespace Demands.Core.Converters.Mobile
{
    public class SignatureMobileDTOConverter : AutomapperMobileDTOConverter<Model.Signatures.Signature, SignatureMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<SignatureMobileDTO, Model.Signatures.Signature> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.ScratchList, x => x.Ignore())
                .ForMember(x => x.Digital, x => x.Ignore())
                .ForMember(x => x.Procuration, x => x.Ignore());
        }
    }
}
