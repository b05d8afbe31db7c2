/*
 * Supplies a binder for the abstract request DTO types. For those types it builds a table of
 * metadata and binders for every registered request type and hands it, with the descriptors, a
 * logger, a request resolver, the service provider and the document type configurations, to
 * RequestModelBinder. Other model types get null, leaving them to other providers. The descriptors
 * are captured once in the constructor, while services are resolved again on each GetBinder call.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.DocumentTypeConfigurations;
using Demands.Application.View.DTO.Queries;
using Demands.Request;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Web.Common
{
    public class RequestModelBinderProvider : IModelBinderProvider
    {
        private readonly IReadOnlyCollection<RequestDescriptor> _requestDescriptors;
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Kept as injected and passed unchanged to every binder this provider creates.
        /// </summary>
        private IEnumerable<BaseDocumentTypeConfigurationViewDTO> documentTypeConfigs;

        public RequestModelBinderProvider(IEnumerable<RequestDescriptor> requestDescriptors,
            IServiceProvider serviceProvider,
            System.Collections.Generic.IEnumerable<Demands.Application.View.DTO.DocumentTypeConfigurations.BaseDocumentTypeConfigurationViewDTO> documentTypeConfigs)
        {
            _serviceProvider = serviceProvider;
            this.documentTypeConfigs = documentTypeConfigs;
            // ToList enumerates the injected sequence once, so later GetBinder calls reuse the
            // same snapshot.
            _requestDescriptors = requestDescriptors.ToList();
        }

        /// <summary>
        /// Only the three base request types get this binder; every other type returns null so the
        /// next provider is tried.
        /// </summary>
        public IModelBinder GetBinder(ModelBinderProviderContext context)
        {
            var modelType = context.Metadata.ModelType;

            if (modelType != typeof(IRequestDTO) &&
                modelType != typeof(QueryViewDTO) &&
                modelType != typeof(CommandViewDTO))
            {
                return null;
            }

            // The table covers every known request type, so the concrete type can be chosen from
            // the payload when binding.
            var binders = new Dictionary<Type, (ModelMetadata, IModelBinder)>();
            foreach (var type in _requestDescriptors.Select(x => x.RequestType))
            {
                var modelMetadata = context.MetadataProvider.GetMetadataForType(type);
                // Indexer assignment means a type listed by two descriptors keeps the binder from
                // the last one instead of throwing.
                binders[type] = (modelMetadata, context.CreateBinder(modelMetadata));
            }

            // Resolved on each GetBinder call; GetRequiredService throws if either service is not
            // registered.
            var loggerFactory = _serviceProvider.GetRequiredService<ILogger<RequestModelBinder>>();
            var requestResolver = _serviceProvider.GetRequiredService<IRequestResolver>();

            return new RequestModelBinder(
                binders,
                _requestDescriptors,
                loggerFactory,
                requestResolver,
                _serviceProvider,
                documentTypeConfigs);
        }
    }
}
