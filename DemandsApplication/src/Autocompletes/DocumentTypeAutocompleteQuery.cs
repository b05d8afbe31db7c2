/*
 * Supplies document type suggestions for an autocomplete query. When the term is blank, it asks
 * the document search service for up to PresetCount suggested document type tokens and keeps the
 * provider's types whose names match those tokens. Otherwise it starts from every type the
 * provider returns. ApplyTermToEntity then filters the items by the term's space-separated words,
 * and ApplyOrder sorts them by name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Search;
using Demands.Services.Search;
using Demands.Services.Types;
using System.Threading;
using Demands.Core;

namespace Demands.Application.Autocompletes
{
    public class DocumentTypeAutocompleteQuery : EntityAutocompleteQuery<DocumentType>
    {
        protected IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

        private DocumentSearchService DocumentSearchService =>
            Service<DocumentSearchService>.GetInstance();

        /// <summary>
        /// Also used as the cap on how many document type tokens the search service is asked to
        /// suggest.
        /// </summary>
        protected override int PresetCount => 30;

        private TokenDefinitionProvider TokenDefinitions =>
            Service<TokenDefinitionProvider>.GetInstance();

        protected override async Task<List<AutocompleteItem<DocumentType>>> GetSourceItemsAsync(
            CancellationToken ct)
        {
            IReadOnlyCollection<DocumentType> types;
            // A blank term shows only types that the search suggests, so the list is never the
            // full catalogue without input.
            if (Term.IsNullOrWhiteSpace())
            {
                types = await GetAccessibleDocumentTypes(ct);
            }
            else
            {
                // With a term present, every known type is a candidate and narrowing is left to
                // ApplyTermToEntity.
                types = DocumentTypeProvider.GetAllTypes();
            }

            return types.Select(x => new AutocompleteItem<DocumentType>(x)).ToList();
        }

        protected override IEnumerable<AutocompleteItem<DocumentType>> ApplyTermToEntity(
            IEnumerable<AutocompleteItem<DocumentType>> query)
        {
            // The term is split on single spaces and each part is passed to ContainsAll against
            // the type name.
            return query.Where(x => x.Value.Name.ContainsAll(Term.Split(' ')));
        }

        protected override IOrderedEnumerable<AutocompleteItem<DocumentType>> ApplyOrder(
            IEnumerable<AutocompleteItem<DocumentType>> query)
        {
            return query.OrderBy(x => x.Value.Name);
        }


        private async Task<List<DocumentType>> GetAccessibleDocumentTypes(CancellationToken ct)
        {
            // Starts from an empty token set and requests suggestions only for the document type
            // definition, limited to PresetCount.
            var tokenGroups = await DocumentSearchService.GetSuggestedTokens(Enumerable.Empty<IToken>(),
                new[] {TokenDefinitions.DocumentType}, PresetCount, ct);
            if (tokenGroups.Any())
            {
                // Only one token definition was requested, so one group is expected; Single throws
                // if the service returns more than one.
                var documentTypesNames = tokenGroups.Single().Tokens.Select(x => x.Text).ToList();
                // Tokens are matched to provider types by exact name, and types with no matching
                // token are dropped.
                return DocumentTypeProvider.GetAllTypes().Where(x => documentTypesNames.Contains(x.Name)).ToList();
            }
            else
            {
                return new List<DocumentType>();
            }
        }
    }
}
