using Demands.Application.Requests;
using Demands.Application.View.DTO;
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

    /// <summary>The text token of the term as typed (the factory's last one); null for an empty term.</summary>
    protected override object Execute(GetSectionTextTokenQueryViewDTO request)
    {
        return tokenFactory.CreateTextTokens(request.Term).LastOrDefault()?.ToViewDTO();
    }
}
