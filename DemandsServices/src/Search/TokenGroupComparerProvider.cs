/*
 * Hands out the single injected default token group comparer on every call, so all callers share
 * one instance.
 */
using System.Collections.Generic;
using Demands.Core.Model.Search;

namespace Demands.Services.Search;

public class TokenGroupComparerProvider(DefaultTokenGroupComparer defaultTokenGroupComparer)
    : ITokenGroupComparerProvider
{
    public IComparer<TokenGroup> Get()
    {
        return defaultTokenGroupComparer;
    }
}
