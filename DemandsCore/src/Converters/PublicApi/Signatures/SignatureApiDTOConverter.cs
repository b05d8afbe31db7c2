/*
 * Uses the base mapping in both directions. Inward, ScratchList, Digital and Procuration are
 * ignored, so mapping from an API object never sets them.
 */
using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.DTO.Signatures;

namespace Demands.Core.Converters.PublicApi.Signatures
{
	public class SignatureApiDTOConverter : AutomapperApiDTOConverter<Signature, SignatureApiDTO>
	{
		protected override void ConfigureFromDTO(IMappingExpression<SignatureApiDTO, Signature> config)
		{
			base.ConfigureFromDTO(config);
			config.ForMember(x => x.ScratchList, x => x.Ignore());
			config.ForMember(x => x.Digital, x => x.Ignore());
			config.ForMember(x => x.Procuration, x => x.Ignore());
		}
	}
}
