/*
 * Maps contractor addresses to and from the mobile DTO through the shared AutoMapper base,
 * changing only the DTO-to-domain direction.
 */
using AutoMapper;
using Demands.Core.Model.Contractors;
using Demands.Mobile.DTO.Documents.Contractors;

namespace Demands.Core.Converters.Mobile.Contractors
{
    public class ContractorAddressMobileDTOConverter : AutomapperMobileDTOConverter<ContractorAddress, ContractorAddressMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<ContractorAddressMobileDTO, ContractorAddress> config)
        {
            base.ConfigureFromDTO(config);

            // The DTO's Id is never copied, so the mapped address keeps its own identity.
            config.ForMember(x => x.Id, x => x.Ignore());
        }
    }
}
