using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Core.Data.Interfaces;

using App = Demands.Application.View;

namespace Demands.Application.View.QueryHandlers.Sections;

/// <summary>
/// Holds a token factory for building text tokens for a section.
/// </summary>
public class GetTextTokenQueryViewHandler : QueryHandler<GetSectionTextTokenQueryViewDTO>
{
    private ITokenFactory tokenFactory;

    public GetTextTokenQueryViewHandler(ITokenFactory tokenFactory)
    {
        this.tokenFactory = tokenFactory;
    }
}
