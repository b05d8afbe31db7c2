/*
 * Binds an action's only parameter by reading the whole request body as JSON and deserializing it
 * with Newtonsoft into that parameter's declared type. A nested converter handles any type
 * assignable to DocumentCommandMobileDTO. It reads the RequestName property, asks the request
 * resolver for the matching type, gets an instance of it from the service provider, then fills
 * that instance from the same JSON. So the concrete command class is chosen by the payload, not by
 * the declared parameter type.
 */
using Demands.Application.Requests;
using Demands.Mobile.DTO.Command;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Demands.Mobile.Common 
{
    public class DocumentCommandModelMobileBinder : IModelBinder 
    {
        private readonly IServiceProvider serviceProvider;
        private readonly IRequestResolver requestResolver;

        public DocumentCommandModelMobileBinder(IServiceProvider serviceProvider, IRequestResolver requestResolver)
        {
            this.serviceProvider = serviceProvider;  
            this.requestResolver = requestResolver;
        }
        
        public async Task BindModelAsync(ModelBindingContext bindingContext) 
        {

            // The body is read once, in full, as a string before any parsing.
            string content = await new StreamReader(bindingContext.HttpContext.Request.Body).ReadToEndAsync();

            var parameters = bindingContext.ActionContext.ActionDescriptor.Parameters;
            // Single() throws if the action has no parameters or more than one, so this binder
            // only suits single-argument actions.
            var argumenType = parameters.Single();
            object result = DeserializeObjectFromJson(content, argumenType.ParameterType);

            bindingContext.Result = ModelBindingResult.Success(result);
        }

        private object DeserializeObjectFromJson(string json,  Type type ) 
        {
            // Dates are converted to local time, and JSON nulls are skipped, so those properties
            // keep whatever value the created instance already had.
            var serializerSettings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local, NullValueHandling = NullValueHandling.Ignore};
            // A new converter is built on each call, carrying the binder's provider and resolver.
            serializerSettings.Converters.Add(new JsonDocumentCommandConverter(serviceProvider, requestResolver));
            var result = JsonConvert.DeserializeObject(json, type, serializerSettings);
            return result;
        }
        
        private static readonly string RequestNameKey = "RequestName";

        private class JsonDocumentCommandConverter : JsonConverter
        {
            private readonly IServiceProvider serviceProvider;
            private readonly IRequestResolver requestResolver;
            public JsonDocumentCommandConverter(IServiceProvider serviceProvider, IRequestResolver requestResolver)
            {
                this.serviceProvider = serviceProvider;
                this.requestResolver = requestResolver;
            }
            
            public override bool CanConvert(Type objectType) => typeof(DocumentCommandMobileDTO).IsAssignableFrom(objectType);
            
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Loading into a JObject buffers the object, so it can be read twice: once for
                // RequestName and once by Populate.
                var jsonObject = JObject.Load(reader);
                var target = Create(objectType, jsonObject);
                // Populate fills the instance that already exists instead of letting the
                // serializer construct one of objectType.
                serializer.Populate(jsonObject.CreateReader(), target);
                return target;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // We don't want this to be called since we are not going to serialize the source DTOCommand
                throw new NotSupportedException();
            }

            private DocumentCommandMobileDTO Create(Type objectType, JObject jsonObject) 
            {
                // The key match ignores case, so "requestName" or "REQUESTNAME" in the payload
                // also select the type.
                var requestName = jsonObject.GetValue(RequestNameKey, StringComparison.InvariantCultureIgnoreCase)?.ToString();
                var requestType = requestResolver.GetRequestTypeByName(requestName); 
                // objectType is not used here; the resolved request type decides the class, and
                // the instance comes from the service provider.
                return (DocumentCommandMobileDTO)serviceProvider.GetService(requestType);
            }
        }
    }
}
