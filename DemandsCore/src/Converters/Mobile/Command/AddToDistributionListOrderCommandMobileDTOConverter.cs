/*
 * Configures the command-to-DTO mapping for adding members to an order's distribution list. It
 * fills ExistingMembers by converting the whole document to its mobile form and reading that
 * form's distribution list.
 */
using System.Collections.Generic;
using AutoMapper;
using Demands.Core.Converters.Public;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Documents.Orders;
using Demands.Mobile.DTO.Employee;
using Demands.Application.Mobile;

namespace Demands.Core.Converters.Mobile.Command
{
public class AddToDistributionListOrderCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<AddToDistributionListOrderCommand, AddToDistributionListOrderCommandMobileDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<AddToDistributionListOrderCommand, AddToDistributionListOrderCommandMobileDTO> config)
    {
        base.ConfigureToDTO(config);
        
        config.ForMember(x => x.ExistingMembers, x => x.MapFrom(GetExistingMembers));
    }

    List<AppointmentMobileDTO> GetExistingMembers(AddToDistributionListOrderCommand command, AddToDistributionListOrderCommandMobileDTO dto)
    {
        if (command.Document == null)
            return [];

        // The cast through object succeeds only when the document's mobile form is an
        // OrderMobileDTO; any other result throws InvalidCastException.
        return ((OrderMobileDTO)(object)command.Document.ToMobileDTO()).DistributionList;
    }
}
}
