/*
 * Maps public API address DTOs onto ContractorAddress models using the shared base configuration.
 */
using AutoMapper;
using Demands.Core.Model.Contractors;
using Demands.DTO;

namespace Demands.Core.Converters.PublicApi;

public class ContractorAddressApiDTOConverter : AutomapperApiDTOConverter<ContractorAddress, ContractorAddressApiDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<ContractorAddressApiDTO, ContractorAddress> config)
    {
        base.ConfigureFromDTO(config);
        // Id is ignored, so no incoming DTO sets the model's Id.
        config.ForMember(
            x => x.Id,
            x => x.Ignore());
    }
}
