/*
 * Handles search, suggestion and query building for the deadline definition. It follows the
 * date-range pattern but keeps its own preset table, which adds an overdue preset. A parsed period
 * that starts today also yields a "в течение N дней" token alongside the period's own text.
 * Suggestions replace the group's contents with all presets. Queries map a token back to a period
 * in this order: preset text, an exact parse of the token text, then a loose parse of prefixed "в
 * течение" text. Anything else falls through to the base query.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Demands.Common;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Demands.Services.PeriodParser;
using Demands.Services.Search;

using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Customization
{
    internal sealed class DeadlineCustomizer : TokenDefinitionCustomizer
    {
        #region Overrides

        public override TokenDefinition Definition => TokenDefinitions.Deadline;

        public override void OnSearchTokens(string term, TokenGroup tokenGroup)
        {
            // If the raw term does not parse, the Romanize() form of the term is tried.
            var deadline = _periodParser.Parse(term) ?? _periodParser.Parse(term.Romanize());

            if (deadline != default)
            {
                // Yields one token, or two when the period starts today and has a later finish.
                var tokensFromPeriod = GetTokensFromPeriod(deadline);
                tokenGroup.Tokens.AddRange(tokensFromPeriod);
            }

            var customTokens = _customTokens.Keys.Where(x => x.Text.StartsWith(term, StringComparison.InvariantCultureIgnoreCase)).ToList();

            // Presets are inserted at index 0, so they survive the factory's trimming to
            // countPerGroup.
            tokenGroup.Tokens.InsertRange(0, customTokens);
        }

        public override void OnGetSuggestedTokens(string text, TokenGroup tokenGroup)
        {
            // Indexed tokens are discarded and the text is ignored, so deadline suggestions are
            // always exactly the preset tokens.
            tokenGroup.Tokens.Clear();

            tokenGroup.Tokens.AddRange(_customTokens.Keys);
        }

        public override Query GetPositiveTokenQuery(IToken token, IReadOnlyCollection<IToken> allTokens)
        {
            // Presets are matched by exact text, as in DateRangeCustomizer.
            var customToken = _customTokens.Keys.SingleOrDefault(x => x.Text == token.Text);
            if (customToken != default)
            {
                var period = _customTokens[customToken]();
                return GetRangeQuery(period.StartDate, period.FinishDate);
            }

            var periodFromToken = GetPeriodFromToken(token);
            if (periodFromToken != default)
            {
                // Adds a day so the finish day is included, because the range excludes its end.
                return GetRangeQuery(periodFromToken.StartDate, periodFromToken.FinishDate?.AddDays(1));
            }

            return base.GetPositiveTokenQuery(token, allTokens);
        }

        #endregion

        #region Private

        /// <summary>
        /// Matches values with from &lt;= value &lt; to. A null bound is passed through unchanged.
        /// </summary>
        private Query GetRangeQuery(DateTime? from, DateTime? to) => Query.Build(doc => doc[Definition]
            .ValueInRange(from, to, RangeLimitsInclusion.IncludeStart));

        private IEnumerable<Token> GetTokensFromPeriod(Period period)
        {
            var textByPeriod = period.ToString();
            
            yield return CreateToken(textByPeriod);

            // The during-token is only offered for periods that start today and have a non-null
            // finish.
            if (period.StartDate == SystemTime.Today && period.FinishDate != default)
            {
                // The cast truncates partial days. Today to today+3 gives 3, producing the prefix
                // followed by the count formatted by ToQuantity with the given noun forms.
                var days = (int)(period.FinishDate - period.StartDate).Value.TotalDays;
                if (days > 0)
                {
                    yield return CreateToken($"{DuringPrefix}{days.ToQuantity("дня", "дней", "дней")}");
                }
            }
        }

        private Period GetPeriodFromToken(IToken token)
        {
            // Texts produced by period.ToString() are recognised here first.
            var deadline = _periodParser.ParseExact(token.Text);

            if (deadline != default)
            {
                return deadline;
            }

            // Only texts carrying the prefix get the loose parse. Other unparsed texts return
            // null, which sends the caller to the base query.
            if (!token.Text.StartsWith(DuringPrefix))
            {
                return default;
            }

            // The whole text, prefix included, goes to Parse, so this depends on the parser
            // accepting the phrase GetTokensFromPeriod builds.
            return _periodParser.Parse(token.Text);
        }

        #endregion

        #region Fields

        private readonly IReadOnlyDictionary<Token, Func<Period>> _customTokens;
        private readonly PeriodParser _periodParser;

        /// <summary>
        /// The same prefix is used to build during-tokens and to recognise them, so both must
        /// match.
        /// </summary>
        private static readonly string DuringPrefix = "в течение ";

        #endregion

        #region Constructors

        public DeadlineCustomizer(TokenDefinitionProvider tokenDefinitions, ITokenFactory tokens,
            PeriodParser periodParser)
            : base(tokenDefinitions, tokens)
        {
            _periodParser = periodParser;

            var today = CreateToken("Сегодня");
            var tomorrow = CreateToken("Завтра");
            var currentWeek = CreateToken("Текущая неделя");
            var currentMonth = CreateToken("Текущий месяц");
            // The overdue preset is the only one without a start date.
            var deadlined = CreateToken("Просрочено");

            _customTokens = new Dictionary<Token, Func<Period>>
            {
                {
                    today, () =>
                    {
                        var now = SystemTime.Today;
                        return new Period { StartDate = now, FinishDate = now.AddDays(1) };
                    }
                },
                {
                    tomorrow, () =>
                    {
                        var now = SystemTime.Today;
                        return new Period { StartDate = now, FinishDate = now.AddDays(2) };
                    }
                },
                {
                    currentWeek, () =>
                    {
                        var now = SystemTime.Today;
                        return new Period { StartDate = now, FinishDate = now.AddDays(7 - (int)now.DayOfWeek) };
                    }
                },
                {
                    currentMonth, () =>
                    {
                        var now = SystemTime.Today;
                        return new Period { StartDate = now, FinishDate = new DateTime(now.Year, now.Month, 1).AddMonths(1) };
                    }
                },
                {
                    deadlined, () =>
                    {
                        // With no StartDate the lower bound is null, so the query matches every
                        // deadline before today.
                        return new Period { FinishDate = SystemTime.Today };
                    }
                },
            };
        }
        #endregion
    }
}
