/*
 * Maps contractors and their representatives to and from mobile DTOs with AutoMapper. Going to the
 * DTO, a contractor gains a display address and an IsNew flag. Coming from the DTO, the model id,
 * tax and registration numbers and bank accounts come from the contractor that Organization finds
 * by the DTO's Id, not from the DTO. A representative coming from a DTO skips only its Id.
 */
using AutoMapper;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO.Documents.Contractors;

namespace Demands.Core.Converters.Mobile.Contractors
{
    public class ContractorMobileDTOConverter : AutomapperMobileDTOConverter<Contractor, ContractorMobileDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<Contractor, ContractorMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.AddressDisplayString, x => x.MapFrom((c, _) => c.Address.ToDisplayString()))
                    .ForMember(x => x.IsNew, x => x.MapFrom((c, _) => !Organization.ContractorExists(c.Id)));
        }

        protected override void ConfigureFromDTO(IMappingExpression<ContractorMobileDTO, Contractor> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.ModelId, x => x.MapFrom(GetModelId))
                    .ForMember(x => x.TaxpayerIdentificationNumber, x => x.MapFrom((c, _) => Organization.ToContractor(c.Id)?.TaxpayerIdentificationNumber))
                    .ForMember(x => x.TaxRegistrationReasonCode, x => x.MapFrom((c, _) => Organization.ToContractor(c.Id)?.TaxRegistrationReasonCode))
                    .ForMember(x => x.PrimaryStateRegistrationNumber, x => x.MapFrom((c, _) => Organization.ToContractor(c.Id)?.PrimaryStateRegistrationNumber))
                    .ForMember(x => x.BankAccounts, x => x.MapFrom((c, _) => Organization.ToContractor(c.Id)?.BankAccounts ?? []));
        }

        /// <summary>
        /// Uses GetContractor rather than ToContractor and yields null when that lookup gives
        /// nothing.
        /// </summary>
        private Guid? GetModelId(ContractorMobileDTO dto, Contractor model) => Organization.GetContractor(dto.Id)?.ModelId;
    }


    public class ContractorRepresentativeMobileDTOConverter : AutomapperMobileDTOConverter<ContractorRepresentative, Demands.Mobile.DTO.Documents.Contractors.ContractorRepresentativeMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<Demands.Mobile.DTO.Documents.Contractors.ContractorRepresentativeMobileDTO, ContractorRepresentative> config)
        {
            base.ConfigureFromDTO(config);

            // The Id is not taken from the DTO, so the mapped representative keeps the Id it was
            // constructed with.
            config.ForMember(x => x.Id, x => x.Ignore());
        }
    }
}
