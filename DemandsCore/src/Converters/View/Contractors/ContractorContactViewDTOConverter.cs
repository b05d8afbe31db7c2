/*
 * Maps contractor contacts to and from view DTOs. The DTO-to-model direction builds a fresh
 * contact instead of filling an existing one.
 */
namespace Demands.Core.Converters.View.Contractors;

using AutoMapper;
using Model.Contractors;
using Application.View.DTO.Contractors;

public class ContractorContactViewDTOConverter : AutomapperViewDTOConverter<ContractorContact, ContractorContactViewDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<ContractorContactViewDTO, ContractorContact> config)
    {
        base.ConfigureFromDTO(config);
        config.ConvertUsing(Convert);
    }

    /// <summary>
    /// The destination argument is unused, and only Type and Value reach the new contact.
    /// </summary>
    private ContractorContact Convert(ContractorContactViewDTO self, ContractorContact contact) =>
        new(self.Type, self.Value);
}
