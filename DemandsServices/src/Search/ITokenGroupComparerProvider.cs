using Demands.Core.Model.Search;

namespace Demands.Services.Search;

/// <summary>The order of token groups in search suggestions.</summary>
public interface ITokenGroupComparerProvider
{
    IComparer<TokenGroup> Get();
}
