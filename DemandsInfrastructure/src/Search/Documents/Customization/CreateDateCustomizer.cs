/*
 * Applies the inherited date-range search behaviour to the creation-date definition: period
 * parsing, the preset tokens and range queries. It adds nothing beyond choosing that definition.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Search;
using Demands.Services.PeriodParser;
using Demands.Services.Search;

namespace Demands.Infrastructure.Search.Documents.Customization
{
    internal sealed class CreateDateCustomizer : DateRangeCustomizer
    {
        #region Overrides

        public override TokenDefinition Definition => TokenDefinitions.CreateDate;

        #endregion

        #region Constructors

        public CreateDateCustomizer(TokenDefinitionProvider tokenDefinitions, ITokenFactory tokens, PeriodParser periodParser)
            : base(tokenDefinitions, tokens, periodParser)
        {

        }

        #endregion
    }
}
