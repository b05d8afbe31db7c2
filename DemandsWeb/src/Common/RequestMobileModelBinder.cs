/*
 * Binds an action parameter typed IAutocompleteQuery from the raw JSON request body.
 * BindModelAsync reads the whole body, finds the action's single parameter of that type and
 * deserializes it with Newtonsoft.Json through a nested converter. The converter reads the
 * object's "type" property, strips "MobileDTO" from it, asks IRequestResolver for the concrete
 * type by that name, resolves an instance from the service provider and fills it from the same
 * JSON.
 */
using Demands.Application.Autocompletes;
using Demands.Application.Requests;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Demands.Web.Common;

public class RequestMobileModelBinder : IModelBinder
{
    private readonly IServiceProvider _serviceProvider;
    private readonly IRequestResolver _requestResolver;

    public RequestMobileModelBinder(
        IServiceProvider serviceProvider,
        IRequestResolver requestResolver)
    {
        _serviceProvider = serviceProvider;
        _requestResolver = requestResolver;
    }

    public async Task BindModelAsync(ModelBindingContext bindingContext)
    {
        var body = await new StreamReader(bindingContext.HttpContext.Request.Body).ReadToEndAsync();
        // Single throws unless exactly one parameter is declared with exactly the
        // IAutocompleteQuery type; parameters of derived types don't match.
        var parameter = bindingContext.ActionContext.ActionDescriptor.Parameters.Single(x =>
            x.ParameterType == typeof(IAutocompleteQuery));
        var model = DeserializeObjectFromJson(body, parameter.ParameterType);
        // Success is reported whenever deserialization returns; a parse error surfaces as an
        // exception, not as a model-state error.
        bindingContext.Result = ModelBindingResult.Success(model);
    }

    private object DeserializeObjectFromJson(string json, Type type)
    {
        var jsonSerializerSettings = new JsonSerializerSettings()
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Local,
        };
        jsonSerializerSettings.Converters.Add(new JsonDocumentCommandConverter(_serviceProvider, _requestResolver));
        return JsonConvert.DeserializeObject(json, type, jsonSerializerSettings);
    }

    private class JsonDocumentCommandConverter : JsonConverter
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly IRequestResolver _requestResolver;

        public JsonDocumentCommandConverter(
            IServiceProvider serviceProvider,
            IRequestResolver requestResolver)
        {
            _serviceProvider = serviceProvider;
            _requestResolver = requestResolver;
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(IAutocompleteQuery).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
        {
            var jsonObject = JObject.Load(reader);
            // The JObject is loaded once so it can be read for the type name and then replayed
            // through CreateReader to populate the created instance.
            var requestDTO = Create(objectType, jsonObject);
            serializer.Populate(jsonObject.CreateReader(), requestDTO);
            return requestDTO;
        }

        private IAutocompleteQuery Create(Type objectType, JObject jsonObject)
        {
            var name = GetName(jsonObject);
            var concreteType = _requestResolver.GetRequestTypeByName(name);
            // The concrete type has to be registered with the service provider; otherwise
            // GetService returns null.
            return (IAutocompleteQuery)_serviceProvider.GetService(concreteType);
        }

        private string GetName(JObject jsonObject)
        {
            // The property name is matched case-insensitively. For example, "TaskMobileDTO" yields
            // "Task", and a missing property interpolates to an empty string.
            return $"{jsonObject.GetValue("type", StringComparison.InvariantCultureIgnoreCase)}".Replace("MobileDTO", "");
        }

        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
