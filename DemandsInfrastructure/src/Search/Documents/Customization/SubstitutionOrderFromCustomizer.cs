/*
 * Lets users search the substitution order start date with period text. OnSearchTokens parses the
 * typed text, first as it is and then romanized. It adds one token holding the period's own string
 * form. GetPositiveTokenQuery later parses that token text with ParseExact and turns it into a
 * date range query. Text that does not parse adds no token, and a token that does not parse goes
 * to the base query.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Search;
using Demands.Services.PeriodParser;
using Demands.Services.Search;
using System;
using System.Collections.Generic;

namespace Demands.Infrastructure.Search.Documents.Customization
{
    internal sealed class SubstitutionOrderFromCustomizer : TokenDefinitionCustomizer
    {
        private readonly PeriodParser _periodParser;

        public override TokenDefinition Definition => TokenDefinitions.SubstitutionOrderFrom;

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
                // A period from day 1 to day 10 becomes [day 1, day 11), which keeps all of day
                // 10. With no finish date, the upper end stays open.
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

        public SubstitutionOrderFromCustomizer(TokenDefinitionProvider tokenDefinitions, ITokenFactory tokens, PeriodParser periodParser) : base(tokenDefinitions, tokens)
        {
            _periodParser = periodParser;
        }
    }
}
