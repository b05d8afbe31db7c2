/*
 * Maps contractors to view DTOs and back, consulting Converters.Organization for data the DTO
 * lacks. Going out, the address becomes a display string, and IsNew is true when no contractor
 * with that id exists there. Coming in, ModelId and the bank accounts come from the organization's
 * contractor with the DTO's id. If none is found, ModelId is null and the bank accounts are an
 * empty list.
 */
using System.Linq.Expressions;
using Demands.Application.View.DTO.Contractors;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Extensions;
using AutoMapper;
using System;
using System.Collections.Generic;

namespace Demands.Core.Converters.View.Contractors
{
    public class ContractorViewDTOConverter : AutomapperViewDTOConverter<Contractor, ContractorViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<Contractor, ContractorViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config
                .ForMember(x => x.AddressDisplayString, x => x.MapFrom((c, _) => c.Address.ToDisplayString()))
                .ForMember(x => x.IsNew, x => x.MapFrom((c, _) => !Converters.Organization.ContractorExists(c.Id)));
        }

        protected override void ConfigureFromDTO(IMappingExpression<ContractorViewDTO, Contractor> config)
        {
            base.ConfigureFromDTO(config);

            config
                .ForMember(x => x.ModelId, x => x.MapFrom(GetModelId))
                .ForMember(x => x.BankAccounts, x => x.MapFrom((c, _) => Converters.Organization.ToContractor(c.Id)?.BankAccounts ?? new List<ContractorBankAccount>()));
        }

        private Guid? GetModelId(ContractorViewDTO dto, Contractor model)
        {
            return Converters.Organization.GetContractor(dto.Id)?.ModelId;
        }
    }
}
