/*
 * Paged digital signature search that also carries add and remove command templates. One object
 * thus holds the paging values and both signature actions.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Queries;

public class SearchDigitalSignaturesQueryViewDTO : QueryViewDTO
{
    public int Skip { get; set; }

    public int Count { get; set; }

    public AddDigitalSignatureCommandViewDTO AddDigitalSignatureCommand { get; set; }

    public RemoveDigitalSignatureCommandViewDTO RemoveDigitalSignatureCommand { get; set; }
}
