/*
 * Maps contractors to the mobile details DTO and back. Going out, the address is flattened to a
 * display string and IsNew is always false. Coming in, only the DTO's Id is used, and the
 * ToContractor extension turns it back into a contractor.
 */
using AutoMapper;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Contractors;
using Demands.Mobile.DTO.Documents.Contractors;

namespace Demands.Core.Converters.Mobile.Contractors
{
    public class ContractorDetailsMobileDTOConverter : AutomapperMobileDTOConverter<Model.Contractors.Contractor, ContractorDetailsMobileDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<Model.Contractors.Contractor, ContractorDetailsMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.AddressDisplayString, x => x.MapFrom((c, _) => c.Address.ToDisplayString()));
            config.ForMember(x => x.IsNew, x => x.MapFrom((_, _) => false));
        }

        protected override void ConfigureFromDTO(IMappingExpression<ContractorDetailsMobileDTO, Model.Contractors.Contractor> config)
        {
            base.ConfigureFromDTO(config);

            // A null DTO maps to null instead of being dereferenced.
            config.ConvertUsing((x, _) => x?.Id.ToContractor());
        }
    }
}
