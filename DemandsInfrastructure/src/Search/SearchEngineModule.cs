/*
 * Registers the search services as singletons, so each interface resolves to one shared instance
 * per container. It then registers token definition customizers and component definitions for the
 * assembly that contains TextCustomizer.
 */
using Demands.Common;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Infrastructure.Search.Documents;
using Demands.Infrastructure.Search.DocumentRelations;
using Demands.Infrastructure.Search.Extensions;
using Demands.Services;
using Microsoft.Extensions.DependencyInjection;
using SearchEngine = Demands.Infrastructure.Search.Documents.DocumentSearchEngine;

namespace Demands.Infrastructure.Search;

public class SearchEngineModule : IModule
{
    public void RegisterServices(IServiceCollection batch)
    {
        batch.AddSingleton<ISearchEngine, SearchEngine>();
        batch.AddSingleton<ISearchIndexProvider, SearchIndexProvider>();
        
        batch.AddSingleton<ITokenFactory, TokenFactory>();
        batch.AddSingleton<ITokensToQueryConverter, TokensToQueryConverter>();
        batch.AddSingleton<TokenGroupsFactory>();
        batch.AddSingleton<IDocumentListItemFactory, DocumentListItemFactory>();
        
        batch.AddSingleton<IDocumentRelationService, DocumentRelationService>();

        // TextCustomizer serves only to locate an assembly; the two calls below receive that
        // assembly, not the type itself.
        var assembly = typeof(Documents.Customization.TextCustomizer).Assembly;
        batch.AddTokenDefinitionCustomizersFrom(assembly);
        batch.AddComponentDefinitionsFrom(assembly);
    }
}
