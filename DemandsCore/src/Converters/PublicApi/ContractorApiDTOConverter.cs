/*
 * Configures both AutoMapper directions between Contractor and its public API DTO on top of the
 * base converter's setup. In the model-to-DTO direction, four members are copied explicitly and
 * ContractorGlobalId is left unmapped. In the DTO-to-model direction, contacts, representatives,
 * bank accounts and the tax and registration numbers are never written from the DTO.
 */
using AutoMapper;
using Demands.Core.Model.Contractors;
using Demands.DTO;

namespace Demands.Core.Converters.PublicApi;

public class ContractorApiDTOConverter : AutomapperApiDTOConverter<Contractor, ContractorApiDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<Contractor, ContractorApiDTO> config)
    {
        base.ConfigureToDTO(config);
        // Each MapFrom reads the model property with the same name. Because ContractorGlobalId is
        // ignored, the DTO keeps its default value for it.
        config
            .ForMember(
                x => x.Id,
                x => x.MapFrom((contractor, _) => contractor.Id))
            .ForMember(
                x => x.Name,
                x => x.MapFrom((contractor, _) => contractor.Name))
            .ForMember(
                x => x.TaxpayerIdentificationNumber,
                x => x.MapFrom((contractor, _) => contractor.TaxpayerIdentificationNumber))
            .ForMember(
                x => x.ShortName,
                x => x.MapFrom((contractor, _) => contractor.ShortName))
            .ForMember(
                x => x.ContractorGlobalId,
                x => x.Ignore());
    }

    protected override void ConfigureFromDTO(IMappingExpression<ContractorApiDTO, Contractor> config)
    {
        base.ConfigureFromDTO(config);
        // TaxpayerIdentificationNumber is sent out in ConfigureToDTO but ignored here, so an
        // incoming DTO cannot change it on the model.
        config.ForMember(
                x => x.Contacts,
                x => x.Ignore())
            .ForMember(
                x => x.Representatives,
                x => x.Ignore())
            .ForMember(
                x => x.TaxpayerIdentificationNumber,
                x => x.Ignore())
            .ForMember(
                x => x.TaxRegistrationReasonCode,
                x => x.Ignore())
            .ForMember(
                x => x.PrimaryStateRegistrationNumber,
                x => x.Ignore())
            .ForMember(
                x => x.BankAccounts,
                x => x.Ignore());
    }
}
