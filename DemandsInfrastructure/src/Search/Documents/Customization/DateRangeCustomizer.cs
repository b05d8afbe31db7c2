/*
 * Base for customizers whose token values are dates. OnSearchTokens turns typed text into tokens:
 * one token for a period the parser recognises, plus any preset tokens whose text starts with the
 * typed text. GetPositiveTokenQuery turns a chosen token back into a range query on the subclass's
 * Definition. It tries an exact preset text first, then an exact parse of the token text, and
 * otherwise falls back to the base query. Preset periods are computed when the query is built, so
 * they follow SystemTime.Today at that moment.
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
    public abstract class DateRangeCustomizer : TokenDefinitionCustomizer
    {
        #region Overrides

        public override void OnSearchTokens(string text, TokenGroup tokenGroup)
        {
            // If the raw text does not parse, the Romanize() form of the text is tried.
            var period = _periodParser.Parse(text) ?? _periodParser.Parse(text.Romanize());

            if (period != default)
            {
                // The token text is the period's ToString(), which ParseExact later reads back in
                // GetPositiveTokenQuery.
                var periodByText = period.ToString();
                tokenGroup.Tokens.Add(CreateToken(periodByText));
            }

            var customTokens = CustomTokens.Keys.Where(x => x.Text.StartsWith(text, StringComparison.InvariantCultureIgnoreCase)).ToList();

            // Matching presets go to the front, ahead of the parsed token and any indexed tokens.
            // The factory trims groups from the end, so presets survive that cut.
            tokenGroup.Tokens.InsertRange(0, customTokens);
        }

        public override Query GetPositiveTokenQuery(IToken token, IReadOnlyCollection<IToken> allTokens)
        {
            // Presets are matched by exact, case-sensitive text, unlike the case-insensitive
            // prefix match used when offering them.
            var customToken = CustomTokens.Keys.SingleOrDefault(x => x.Text == token.Text);
            if (customToken != default)
            {
                var period = CustomTokens[customToken]();
                return GetRangeQuery(period.StartDate, period.FinishDate);
            }

            var exactPeriod = _periodParser.ParseExact(token.Text);
            if (exactPeriod != default)
            {
                // A day is added because the range excludes its end. A period ending on the 10th
                // gives an upper bound of the 11th, which keeps the whole of the 10th. A null
                // finish leaves the upper bound open.
                return GetRangeQuery(exactPeriod.StartDate, exactPeriod.FinishDate?.AddDays(1));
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
        #endregion

        #region Fields

        private readonly PeriodParser _periodParser;

        /// <summary>
        /// Maps each preset token to a function that computes its period when the token is queried.
        /// </summary>
        protected readonly IReadOnlyDictionary<Token, Func<Period>> CustomTokens;

        #endregion

        #region Constructors

        protected DateRangeCustomizer(TokenDefinitionProvider tokenDefinitions, ITokenFactory tokens,
            PeriodParser periodParser)
            : base(tokenDefinitions, tokens)
        {
            _periodParser = periodParser;

            CustomTokens = new Dictionary<Token, Func<Period>>
            {
                {
                    CreateToken("Сегодня"), () =>
                    {
                        var now = SystemTime.Today;
                        // The range runs from the start of today up to the start of tomorrow.
                        return new Period { StartDate = now, FinishDate = now.AddDays(1) };
                    }
                },
                {
                    CreateToken("Завтра"), () =>
                    {
                        var now = SystemTime.Today;
                        // The range starts today, not tomorrow, and ends before the day after
                        // tomorrow, so it covers both days.
                        return new Period { StartDate = now, FinishDate = now.AddDays(2) };
                    }
                },
                {
                    CreateToken("Текущая неделя"), () =>
                    {
                        var now = SystemTime.Today;
                        // Sunday is 0 in DayOfWeek. On a Wednesday (3) this adds 4, giving Sunday
                        // as the exclusive end, so the range covers Wednesday through Saturday. On
                        // a Sunday it adds 7.
                        return new Period { StartDate = now, FinishDate = now.AddDays(7 - (int)now.DayOfWeek) };
                    }
                },
                {
                    CreateToken("Текущий месяц"), () =>
                    {
                        var now = SystemTime.Today;
                        // The exclusive end is the first day of the next month, e.g. 20 May gives
                        // 1 June.
                        return new Period { StartDate = now, FinishDate = new DateTime(now.Year, now.Month, 1).AddMonths(1) };
                    }
                },
            };

        }
        #endregion
    }
}
