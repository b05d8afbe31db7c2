/*
 * Maps delegations of document commands to view DTOs using only the inherited AutoMapper setup,
 * with nothing added.
 */
using Demands.Application.View.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.View.Documents;

public class DocumentCommandDelegationViewDTOConverter: AutomapperViewDTOConverter<DocumentCommandDelegation, DocumentCommandDelegationViewDTO>
{
    
}
