/*
 * Binds an IAutocompleteQuery action parameter from the raw JSON request body. BindModelAsync
 * reads the whole body and finds the one parameter declared as IAutocompleteQuery. It then
 * deserializes with Newtonsoft settings that carry the nested converter. The converter reads the
 * "type" property and has the request resolver map it to a concrete type. It gets an instance of
 * that type from the service provider and populates it from the same JSON. Binding is reported as
 * a success with whatever deserialization returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.Autocompletes;
using Demands.Application.Requests;
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Demands.Web.Common
{
    internal class AutocompleteQueryModelBinder : IModelBinder
    {
        public async Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var stream = new StreamReader(bindingContext.HttpContext.Request.Body);
            var json = await stream.ReadToEndAsync();
            // Single throws unless exactly one parameter is declared with the exact type
            // IAutocompleteQuery; a parameter of an implementing type does not match.
            var paramExpected = bindingContext.ActionContext.ActionDescriptor.Parameters.Single(x => x.ParameterType == typeof(IAutocompleteQuery));
            // The requested type is the interface itself, so CanConvert matches and the converter
            // picks the concrete type.
            var bindingResult = DeserializeObjectFromJson(json, paramExpected.ParameterType);
            bindingContext.Result = ModelBindingResult.Success(bindingResult);
        }

        private object DeserializeObjectFromJson(string json, Type type)
        {
            var jSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, DateTimeZoneHandling = DateTimeZoneHandling.Local };
            // Settings are built on each call, and the converter shares the binder's injected
            // resolver and service provider.
            jSettings.Converters.Add(new JsonDocumentCommandConverter(_serviceProvider, _requestResolver));
            return JsonConvert.DeserializeObject(json, type, jSettings);
        }

        private readonly IServiceProvider _serviceProvider;
        private readonly IRequestResolver _requestResolver;

        public AutocompleteQueryModelBinder(IServiceProvider serviceProvider, IRequestResolver requestResolver)
        {
            _serviceProvider = serviceProvider;
            _requestResolver = requestResolver;
        }

        private class JsonDocumentCommandConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(IAutocompleteQuery).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                try
                {
                    // Loading the whole object lets it be read twice: once for "type" in Create
                    // and again by Populate.
                    var jsonObject = JObject.Load(reader);
                    var target = Create(objectType, jsonObject);

                    serializer.Populate(jsonObject.CreateReader(), target);

                    return target;
                }
                catch (Exception ex)
                {
                    // The reader's current token value is attached under "jsonNode" before
                    // rethrowing, and the original stack trace is kept.
                    ex.Data.Add("jsonNode", reader.Value);
                    throw;
                }
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // The converter is only used for reading; serializing an IAutocompleteQuery with
                // these settings throws.
                throw new NotSupportedException();
            }

            private IAutocompleteQuery Create(Type objectType, JObject jsonObject)
            {
                // Interpolation turns a missing "type" into an empty string instead of throwing;
                // {"type":"X"} yields "X".
                var type = $"{jsonObject["type"]}";
                var requestType = _requestResolver.GetRequestTypeByName(type);

                // The resolved type must be registered in the container and must implement
                // IAutocompleteQuery for the cast to succeed.
                return (IAutocompleteQuery)_serviceProvider.GetService(requestType);
            }

            private readonly IServiceProvider _serviceProvider;
            private readonly IRequestResolver _requestResolver;

            public JsonDocumentCommandConverter(IServiceProvider serviceProvider, IRequestResolver requestResolver)
            {
                _serviceProvider = serviceProvider;
                _requestResolver = requestResolver;
            }
        }
    }
}
