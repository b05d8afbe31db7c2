/*
 * Lets users search the substitution order end date with period text. It works like the start date
 * customizer: typed text is parsed, first as is and then romanized, into one token. That token's
 * text is parsed again with ParseExact to build a date range query. Text that does not parse adds
 * no token, and a token that does not parse goes to the base query.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Search;
using Demands.Services.PeriodParser;
using Demands.Services.Search;
using System;
using System.Collections.Generic;

namespace Demands.Infrastructure.Search.Documents.Customization
{
    internal sealed class SubstitutionOrderToCustomizer : TokenDefinitionCustomizer
    {
        private readonly PeriodParser _periodParser;

        public override TokenDefinition Definition => TokenDefinitions.SubstitutionOrderTo;

        public override void OnSearchTokens(string text, TokenGroup tokenGroup)
        {
            // The romanized text is tried only when the text as typed does not parse.
            var period = _periodParser.Parse(text) ?? _periodParser.Parse(text.Romanize());

            if (period != null)
            {
                // The stored token text is the period's ToString, so ParseExact in
                // GetPositiveTokenQuery must accept that form for the range query to be used.
                var formatted = period.ToString();
                tokenGroup.Tokens.Add(CreateToken(formatted));
            }
        }

        public override Cyriren.SearchEngine.Query GetPositiveTokenQuery(IToken token, IReadOnlyCollection<IToken> allTokens)
        {
            var period = _periodParser.ParseExact(token.Text);

            if (period != null)
            {
                var from = period.StartDate;
                // One day is added to the finish date, and the range is closed only at its start.
                // A period from day 3 to day 7 becomes [day 3, day 8), which keeps all of day 7.
                // With no finish date, the upper end stays open.
                var to = period.FinishDate?.AddDays(1);
                return GetRangeQuery(from, to);
            }
            else
            {
                return base.GetPositiveTokenQuery(token, allTokens);
            }
        }

        private Cyriren.SearchEngine.Query GetRangeQuery(DateTime? from, DateTime? to)
        {
            return Cyriren.SearchEngine.Query.Build(doc => doc[Definition].ValueInRange(from, to, Cyriren.SearchEngine.RangeLimitsInclusion.Start));
        }

        public SubstitutionOrderToCustomizer(TokenDefinitionProvider tokenDefinitions, ITokenFactory tokens, PeriodParser periodParser) : base(tokenDefinitions, tokens)
        {
            _periodParser = periodParser;
        }
    }
}
