/*
 * Binds action parameters whose concrete type is chosen at runtime by a request name. A POST reads
 * the whole body and deserializes it with Json.NET into the declared parameter type; nested
 * IRequestDTO values are created from the container by the request name in the JSON, and
 * document-type configurations by their "type" property. Other methods read the name from the
 * query string, map it to a request type, hand binding to the binder and metadata prepared for
 * that type, then register validation against that type's metadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.DocumentTypeConfigurations;
using Demands.Request;
using Demands.Web.Common.JsonConverters;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Demands.Web.Common
{
    internal class RequestModelBinder : IModelBinder
    {
        /// <summary>
        /// Serves both as the query-string key and as the JSON property that carries the request
        /// name.
        /// </summary>
        private static readonly string RequestNameKey = nameof(IRequestDTO.RequestName).Decapitalize();

        private readonly IReadOnlyDictionary<Type, (ModelMetadata, IModelBinder)> _requestTypeModelBinderMap;
        /// <summary>
        /// Maps request name to request type, built from the descriptors in the constructor.
        /// </summary>
        private readonly IReadOnlyDictionary<string, Type> _nameRequestMap;
        private readonly IRequestResolver _requestResolver;
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<RequestModelBinder> _logger;
        private readonly IEnumerable<BaseDocumentTypeConfigurationViewDTO> _documentTypeConfigs;

        public async Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var request = bindingContext.HttpContext.Request;
            if (request.Method == HttpMethod.Post.Method)
            {
                var json = await new System.IO.StreamReader(request.Body).ReadToEndAsync();
                // Single throws unless exactly one action parameter matches the field name; its
                // declared type is the deserialization target.
                var param = bindingContext.ActionContext.ActionDescriptor.Parameters
                    .Single(x => x.Name == bindingContext.FieldName);
                var model = DeserializeObjectFromJson(json, param.ParameterType);
                // Success is reported even when the body deserializes to null, as a body of null
                // does.
                bindingContext.Result = ModelBindingResult.Success(model);
                return;
            }

            var requestName = request.Query[RequestNameKey].ToString();
            var requestType = _nameRequestMap.GetValueOrDefault(requestName);

            // A missing or unknown name ends binding as failed, with the name logged.
            if (requestType == null)
            {
                _logger.LogError("Cannot map Name: {RequestName} to any type", requestName);
                bindingContext.Result = ModelBindingResult.Failed();
                return;
            }

            // Every type in _nameRequestMap needs an entry here, otherwise the indexer throws
            // KeyNotFoundException instead of failing the binding.
            var (modelMetadata, modelBinder) = _requestTypeModelBinderMap[requestType];
            // The new context carries the concrete type's metadata but keeps the original value
            // provider and model name, so the delegated binder reads the same query values.
            var newBindingContext = DefaultModelBindingContext.CreateBindingContext(
                bindingContext.ActionContext,
                bindingContext.ValueProvider,
                modelMetadata,
                null,
                bindingContext.ModelName
            );

            await modelBinder.BindModelAsync(newBindingContext);

            bindingContext.Result = newBindingContext.Result;

            if (newBindingContext.Result.IsModelSet)
            {
                // Keying validation state by the model makes validation use the concrete type's
                // metadata rather than the declared parameter's.
                bindingContext.ValidationState[newBindingContext.Result.Model] = new ValidationStateEntry()
                {
                    Metadata = modelMetadata
                };
            }
        }

        private object DeserializeObjectFromJson(string json, Type type)
        {
            // Settings are rebuilt per call: dates are read as UTC, null JSON values leave
            // properties at their defaults, and the two converters handle IRequestDTO and
            // document-type configuration types.
            var settings = new JsonSerializerSettings()
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                NullValueHandling = NullValueHandling.Ignore
            };

            settings.Converters.Add(new JsonDocumentCommandConverter(_serviceProvider, _requestResolver));
            settings.Converters.Add(new DocumentTypeConfigurationConverter(_documentTypeConfigs));

            var value = JsonConvert.DeserializeObject(json, type, settings);

            return value;
        }

        public RequestModelBinder(
            IReadOnlyDictionary<Type, (ModelMetadata, IModelBinder)> requestTypeModelBinderMap,
            IEnumerable<RequestDescriptor> requestDescriptors,
            ILogger<RequestModelBinder> logger,
            IRequestResolver requestResolver,
            IServiceProvider serviceProvider,
            IEnumerable<BaseDocumentTypeConfigurationViewDTO> documentTypeConfigs)
        {
            _requestTypeModelBinderMap = requestTypeModelBinderMap;
            _logger = logger;
            _requestResolver = requestResolver;
            _serviceProvider = serviceProvider;
            _documentTypeConfigs = documentTypeConfigs;

            // DistinctBy keeps the first descriptor per name, so a repeated name does not make
            // ToDictionary throw; of two descriptors with the same name, the earlier one's type
            // wins.
            _nameRequestMap = requestDescriptors.DistinctBy(x => x.RequestName)
                .ToDictionary(x => x.RequestName, x => x.RequestType);
        }

        /// <summary>
        /// Creates request DTOs through the container, choosing the concrete type from the request
        /// name inside the JSON rather than from the declared type.
        /// </summary>
        private class JsonDocumentCommandConverter : JsonConverter
        {
            private readonly IServiceProvider _serviceProvider;
            private readonly IRequestResolver _requestResolver;

            public override bool CanConvert(Type objectType)
            {
                // Also matches the interface itself, so properties declared as IRequestDTO are
                // routed here.
                return typeof(IRequestDTO).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                JsonSerializer serializer)
            {
                var jsonObject = JObject.Load(reader);

                var target = Create(objectType, jsonObject);
                // Populate the object properties
                serializer.Populate(jsonObject.CreateReader(), target);

                return target;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotImplementedException();
            }

            private IRequestDTO Create(Type objectType, JObject jsonObject)
            {
                // The property is matched ignoring case; if it is absent, GetValue returns null
                // and ToString throws NullReferenceException.
                var requestName = jsonObject.GetValue(RequestModelBinder.RequestNameKey,
                        StringComparison.InvariantCultureIgnoreCase)
                    .ToString();

                var requestType = _requestResolver.GetRequestTypeByName(requestName);
                // The resolved type must be registered in the container, and the cast requires the
                // service to implement IRequestDTO.
                return (IRequestDTO)_serviceProvider.GetService(requestType);
            }

            public JsonDocumentCommandConverter(IServiceProvider serviceProvider, IRequestResolver requestResolver)
            {
                _serviceProvider = serviceProvider;
                _requestResolver = requestResolver;
            }
        }
    }
}
