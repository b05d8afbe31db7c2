/*
 * Binds an action's single parameter from the raw JSON body into a concrete DocumentCommandViewDTO
 * chosen by its "requestName" value. The converter buffers the JSON object, resolves the request
 * type by name and gets an instance from the service provider. For edit commands it first builds
 * the CustomFields dictionary, typing each value through IDocumentFieldService for the document
 * type. It then strips custom fields, commands and queries from the JSON, and only after that does
 * Populate fill the remaining members. Any failure is tagged with the current JSON value and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Queries.Documents;
using Demands.Core;
using Demands.Core.Converters;
using Demands.Core.Model.Commands.Documents;
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Demands.Web.Common
{
    internal class DocumentCommandModelBinder : IModelBinder
    {
        public async Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var stream = new StreamReader(bindingContext.HttpContext.Request.Body);
            var json = await stream.ReadToEndAsync();
            // Single with no predicate counts every declared action parameter, so an action using
            // this binder must declare exactly one, or Single throws.
            var paramExpected = bindingContext.ActionContext.ActionDescriptor.Parameters.Single();
            var bindingResult = DeserializeObjectFromJson(json, paramExpected.ParameterType);
            bindingContext.Result = ModelBindingResult.Success(bindingResult);
        }

        private object DeserializeObjectFromJson(string json, Type type)
        {
            var jSettings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local, NullValueHandling = NullValueHandling.Ignore };
            jSettings.Converters.Add(new JsonDocumentCommandConverter(_documentFieldService, _serviceProvider, _requestResolver));
            return JsonConvert.DeserializeObject(json, type, jSettings);
        }

        /// <summary>
        /// JSON keys are derived from DTO property names, so renaming one of those properties
        /// changes the key the binder looks for.
        /// </summary>
        private static readonly string CustomFieldKey = nameof(EditDocumentCommand.CustomFields).ToCamelCase();
        private static readonly string DocumentTypeKey = nameof(EditDocumentCommand.DocumentType).ToCamelCase();
        private static readonly string IdKey = nameof(EditDocumentCommand.Id).ToCamelCase();
        private static readonly string RequestNameKey = nameof(DocumentCommandViewDTO.RequestName).ToCamelCase();

        private readonly IDocumentFieldService _documentFieldService;
        private readonly IServiceProvider _serviceProvider;
        private readonly IRequestResolver _requestResolver;

        public DocumentCommandModelBinder(IDocumentFieldService documentFieldService, IServiceProvider serviceProvider, IRequestResolver requestResolver)
        {
            _documentFieldService = documentFieldService;
            _serviceProvider = serviceProvider;
            _requestResolver = requestResolver;
        }

        private class JsonDocumentCommandConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(DocumentCommandViewDTO).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                try
                {
                    // The object is buffered so keys can be read and removed before Populate runs
                    // over what remains.
                    var jsonObject = JObject.Load(reader);
                    var target = Create(objectType, jsonObject);

                    // Only edit DTOs get custom-field handling and key removal; other commands are
                    // populated straight from the JSON.
                    if (target is EditDocumentCommandViewDTO editCommand)
                    {
                        this.PopulateCustomFields((JObject)jsonObject, editCommand, serializer);
                        // Removing the commands and queries keys keeps Populate from filling those
                        // members from the request, so they stay as the created instance has them.
                        ToExcludeFromEditCommand.ForEach(x =>
                        {
                            jsonObject.Remove(x);
                        });
                    }

                    // Populate runs last, on the pruned object, so removed keys are not
                    // deserialized again by the default rules.
                    serializer.Populate(jsonObject.CreateReader(), target);

                    return target;
                }
                catch (Exception ex)
                {
                    // The failing JSON value is attached under "jsonNode" and the exception is
                    // rethrown with its stack intact.
                    ex.Data.Add("jsonNode", reader.Value);
                    throw;
                }
            }

            private static readonly string[] ToExcludeFromEditCommand = new string[]
            {
                nameof(EditDocumentCommandViewDTO.Commands).ToCamelCase(),nameof(EditDocumentCommandViewDTO.Queries).ToCamelCase()

            };
            private void PopulateCustomFields<TCommand>(JObject jsonObject, EditBaseDocumentCommandViewDTO<TCommand> dto, JsonSerializer serializer) where TCommand : EditBaseDocumentCommand
            {
                // Both customFields and documentType.id are required. A missing one, or an id that
                // is not a Guid, ends in an exception that ReadJson tags and rethrows.
                var customFields = jsonObject[CustomFieldKey];
                var documentTypeId = Guid.Parse(jsonObject[DocumentTypeKey][IdKey].ToString());
                dto.CustomFields = ParseCustomFields(documentTypeId, customFields.Children<JProperty>(), serializer);
                // The key is removed so that Populate does not set CustomFields a second time from
                // the untyped JSON.
                jsonObject.Remove(CustomFieldKey);
            }

            /// <summary>
            /// Each property's target type is looked up by document type and field name. If the
            /// service gives a type for "priority" but null for "note", the result holds only
            /// "priority", converted to that type. Values go through the same serializer, so its
            /// settings and converters apply.
            /// </summary>
            private Dictionary<string, object> ParseCustomFields(Guid documentTypeId, JEnumerable<JProperty> jProperties, JsonSerializer serializer)
            {
                var customFields = new Dictionary<string, object>();

                foreach (var custom in jProperties)
                {
                    var name = custom.Name;
                    var type = _documentFieldService.GetViewDTOType(documentTypeId, name);

                    if (type == null)
                        continue;

                    var value = custom.Value.ToObject(type, serializer);
                    customFields.Add(name, value);
                }

                return customFields;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            private DocumentCommandViewDTO Create(Type objectType, JObject jsonObject)
            {
                // requestName must be present; its string value is what the resolver maps to a
                // request type.
                var type = jsonObject[RequestNameKey].ToString();
                var requestType = _requestResolver.GetRequestTypeByName(type);

                // The resolved request type must be registered in the container and must derive
                // from DocumentCommandViewDTO for the cast to succeed.
                return (DocumentCommandViewDTO)_serviceProvider.GetService(requestType);
            }

            private readonly IDocumentFieldService _documentFieldService;
            private readonly IServiceProvider _serviceProvider;
            private readonly IRequestResolver _requestResolver;

            public JsonDocumentCommandConverter(IDocumentFieldService documentFieldService, IServiceProvider serviceProvider, IRequestResolver requestResolver)
            {
                _documentFieldService = documentFieldService;
                _serviceProvider = serviceProvider;
                _requestResolver = requestResolver;
            }
        }
    }
}
