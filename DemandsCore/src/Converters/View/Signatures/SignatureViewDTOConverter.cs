/*
 * Maps signatures in both directions with the base setup. Mapping back from a DTO leaves
 * ScratchList, Digital and Procuration untouched.
 */
using System.Linq.Expressions;

using AutoMapper;

using Demands.Core.Model.Signatures;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Core.Converters.View.Signatures
{
    public class SignatureViewDTOConverter : AutomapperViewDTOConverter<Signature, SignatureViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<SignatureViewDTO, Signature> config)
        {
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.ScratchList, x => x.Ignore()).ForMember(x => x.Digital, x => x.Ignore()).ForMember(x => x.Procuration, x => x.Ignore());
        }
    }
}
