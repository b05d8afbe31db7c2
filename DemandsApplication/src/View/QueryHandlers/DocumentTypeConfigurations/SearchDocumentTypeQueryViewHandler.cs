/*
 * Answers a document type search with every type the provider returns, sorted by the injected
 * comparer and mapped to view DTOs. Permission comes from the save configuration handler, so
 * listing types needs the same rights as saving a type configuration.
 */
using Demands.Application.View.DTO;
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.DocumentTypeConfigurations;
using Demands.Application.View.DTO.Queries.DocumentTypeConfigurations;
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Profiles;
using Demands.Services.Types;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Application.View.QueryHandlers.DocumentTypeConfigurations
{
    public class SearchDocumentTypeQueryViewHandler :
        QueryHandler<SearchDocumentTypesQueryViewDTO>
    { 
        private readonly SaveDocumentTypeConfigurationCommandHandler _saveCommandHandler;
        private readonly IComparer<DocumentType> _comparer;
        private readonly IDocumentTypeProvider _typeProvider;

        public SearchDocumentTypeQueryViewHandler(SaveDocumentTypeConfigurationCommandHandler saveCommandHandler,
            IComparer<DocumentType> comparer, IDocumentTypeProvider typeProvider)
        {
            _saveCommandHandler = saveCommandHandler;
            _comparer = comparer;
            _typeProvider = typeProvider;
        }

        /// <summary>
        /// GetAllTypes runs immediately, but sorting and mapping are deferred until the caller
        /// enumerates the result; Order is a stable sort, so types the comparer ranks equal keep
        /// the provider's order.
        /// </summary>
        protected override object Execute(SearchDocumentTypesQueryViewDTO request)
            => _typeProvider.GetAllTypes()
                .Order(_comparer)
                .Select(x => x.ToViewDTO());
        
        public override bool CanExecute(Profile profile) => _saveCommandHandler.CanExecute(profile);
    }
}
