/*
 * Handles free text search. The token factory splits the typed text into text tokens, and each
 * positive token becomes a query that the text field contains that token's text.
 */
using Demands.Core.Model.Search;
using Demands.Services.Search;
using Demands.Core.Data.Interfaces;
using System.Collections.Generic;

namespace Demands.Infrastructure.Search.Documents.Customization
{
    internal sealed class TextCustomizer : TokenDefinitionCustomizer
    {
        public override TokenDefinition Definition => TokenDefinitions.Text;

        public override bool UseAndTokenQueryBehaviour => true;

        public override void OnSearchTokens(string term, TokenGroup tokenGroup)
        {
            // Every token the factory makes from the term is added, so one term can give several
            // tokens.
            tokenGroup.Tokens.AddRange(Tokens.CreateTextTokens(term));
        }

        public override Cyriren.SearchEngine.Query GetPositiveTokenQuery(IToken token, IReadOnlyCollection<IToken> allTokens)
        {
            // Matches on the token's own text, and allTokens is not used.
            return Cyriren.SearchEngine.Query.Build(doc => doc[Definition].ContainsText(token.Text));
        }

        public TextCustomizer(TokenDefinitionProvider tokenDefinitions, ITokenFactory tokens)
            : base(tokenDefinitions, tokens)
        {
        }
    }
}
