using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Search;
using Demands.Services.Search;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Customization
{
    /// <summary>
    /// Custom behaviour of one token definition: extra tokens offered for a search term or among
    /// the suggestions, and the index query a chosen token becomes. Without overrides a token
    /// matches documents holding its value id, and several tokens of the definition are ORed.
    /// </summary>
    public abstract class TokenDefinitionCustomizer
    {
        protected readonly TokenDefinitionProvider TokenDefinitions;
        protected readonly ITokenFactory Tokens;

        public abstract TokenDefinition Definition { get; }

        /// <summary>Whether several tokens of the definition must all match (AND) instead of any (OR).</summary>
        public virtual bool UseAndTokenQueryBehaviour => false;

        /// <summary>Adds tokens for the (trimmed, non-empty) search term to the definition's group.</summary>
        public virtual void OnSearchTokens(string term, TokenGroup tokenGroup)
        {
        }

        /// <summary>Adjusts the definition's group of suggested tokens.</summary>
        public virtual void OnGetSuggestedTokens(string text, TokenGroup tokenGroup)
        {
        }

        /// <summary>The query of the token, negated for a negative token.</summary>
        public virtual Query GetTokenQuery(IToken token, IReadOnlyCollection<IToken> allTokens)
        {
            var query = GetPositiveTokenQuery(token, allTokens);
            return token.IsNegative ? !query : query;
        }

        /// <summary>The query a token matches, without regard to its negation.</summary>
        public virtual Query GetPositiveTokenQuery(IToken token, IReadOnlyCollection<IToken> allTokens)
        {
            return Query.Build(doc => doc[Definition].HasTokenWithId(token.Id));
        }

        /// <summary>A token of this definition named by its text, its value id made from the text.</summary>
        protected Token CreateToken(string text)
        {
            return Tokens.Create(Definition, text, false, text);
        }

        protected TokenDefinitionCustomizer(TokenDefinitionProvider tokenDefinitions, ITokenFactory tokens)
        {
            TokenDefinitions = tokenDefinitions;
            Tokens = tokens;
        }
    }
}
