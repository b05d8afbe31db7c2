/*
 * Builds the full list of document types. It picks the injected factories, optionally filtered by
 * configured type ids, and creates one type from each, rejecting duplicate ids. It then runs every
 * code configuration on every type and attaches part providers looked up by model type. Finally it
 * applies configurations loaded from the data service. Each step works on the same list of types,
 * so later steps see what earlier ones set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Demands.Core;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.DocumentTypes;
using Demands.Services.DocumentParts;
using Demands.Services.Extensions;
using Demands.Services.PostNames.Rules;
using Demands.Services.Types.Factories;

namespace Demands.Services.Types;

public class DocumentTypeCreator
{
    public DocumentTypeCreator(
        DemandsConfiguration config,
        IEnumerable<IDocumentTypeFactory> documentTypeFactories,
        IEnumerable<IDocumentTypeConfiguration> documentTypeConfigurations,
        DocumentTypePartFactory documentTypePartFactory,
        IDocumentTypeConfigurationDataService documentTypeConfigurationDataService)
    {
        _config = config;
        _documentTypeFactories = documentTypeFactories;
        _documentTypeConfigurations = documentTypeConfigurations;
        _documentTypePartFactory = documentTypePartFactory;
        _documentTypeConfigurationDataService = documentTypeConfigurationDataService;
    }

    public async Task<List<DocumentType>> CreateAllAsync(CancellationToken ct = default)
    {
        var factories = _documentTypeFactories.ToList();

        // Null DocumentTypeIds means no filter; an empty list leaves no factories and so no types.
        if (_config.DocumentTypeIds != null)
        {
            factories = factories.Where(x => _config.DocumentTypeIds.Contains(x.TypeId)).ToList();
        }

        var types = factories.Select(x => x.Create()).ToList();

        // Two factories producing the same Id, for example both returning one Guid, stop the whole
        // build with ArgumentOutOfRangeException.
        if (types.GroupBy(x => x.Id).Any(x => x.Count() > 1))
        {
            throw new ArgumentOutOfRangeException("documentTypeFactories");
        }

        var typeConfigurations = _documentTypeConfigurations.ToList();

        // Types form the outer loop, so each type receives all code configurations in their
        // enumeration order before the next type starts.
        types.ForEach(type =>
        {
            typeConfigurations.ForEach(typeConfiguration =>
            {
                typeConfiguration.Configure(type);
            });
        });

        // Part types are fetched in one call for all model types, then each type takes its
        // provider by its own ModelType.
        var partTypesByModelType =
            _documentTypePartFactory.GetPartTypesByModelType(types.Select(x => x.ModelType));

        types.ForEach(x =>
        {
            x.Parts = new DocumentTypePartProvider(partTypesByModelType[x.ModelType]);
        });

        // Stored configurations are applied last, after code configurations and parts, so
        // ApplyConfiguration sees fully built types.
        await ApplyConfigurationsOnTypes(types, ct);
        
        return types;
    }

    private async Task ApplyConfigurationsOnTypes(List<DocumentType> types, CancellationToken ct = default)
    {
        var configurations = (await _documentTypeConfigurationDataService.GetAllAsync(ct))
                             .Select(dto => dto.FromDataDTO())
                             .ToList();

        foreach (var configuration in configurations)
        {
            // Ids are unique after the earlier check, so SingleOrDefault here only ever returns
            // one match or null.
            var targetProcess = types.SingleOrDefault(x => x.Id == configuration.Id);

            //Из-за кэширования может возникнуть ситуация,
            //когда конфигурация типа документа есть в базе данных, но
            //в результате вызова _documentTypeFactories этот тип не найден
            
            if (targetProcess != null)
            {
                targetProcess.ApplyConfiguration(configuration);    
            }
        }
    }

    private DemandsConfiguration _config;
    private IEnumerable<IDocumentTypeFactory> _documentTypeFactories;
    private IEnumerable<IDocumentTypeConfiguration> _documentTypeConfigurations;
    private DocumentTypePartFactory _documentTypePartFactory;
    private IDocumentTypeConfigurationDataService _documentTypeConfigurationDataService;
}
