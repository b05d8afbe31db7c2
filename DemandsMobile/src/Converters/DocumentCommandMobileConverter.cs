/*
 * Handles polymorphic Json.Net conversion for document commands. Writing puts the runtime class
 * name first as a Type property. Reading takes the concrete class name from a requestName
 * property, creates that class by reflection and fills it from the same JSON.
 */
using System;
using System.Linq;
using Demands.Mobile.DTO.Command;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Demands.Mobile.Converters
{
    /// <summary> Document command converter </summary>
    internal class DocumentCommandMobileConverter : JsonConverter<DocumentCommandMobileDTO>
    {
        /// <summary> overriding WriteJson </summary>
        /// <param name="writer"> writer</param>
        /// <param name="value"> value</param>
        /// <param name="serializer"> serializer</param>
        public override void WriteJson(JsonWriter writer, DocumentCommandMobileDTO value, JsonSerializer serializer)
        {
            var jo = JObject.FromObject(value);
            // For example, a SendToApprovementDocumentCommandMobileDTO is written as
            // {"Type":"SendToApprovementDocumentCommandMobileDTO", ...}.
            jo.AddFirst(new JProperty(nameof(value.Type), value.GetType().Name));

            jo.WriteTo(writer);
        }

        /// <summary> overriding ReadJson </summary>
        /// <param name="reader"> reader </param>
        /// <param name="objectType"> objectType </param>
        /// <param name="existingValue"> existingValue </param>
        /// <param name="hasExistingValue"> hasExistingValue </param>
        /// <param name="serializer"> serializer </param>
        /// <returns> request </returns>
        public override DocumentCommandMobileDTO ReadJson(JsonReader reader, Type objectType, DocumentCommandMobileDTO existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // The whole object is buffered so the discriminator can be read first and the same
            // JSON then replayed into the new instance.
            JObject jo = JObject.Load(reader);
            // The key is matched ignoring case, but its value must equal a class name exactly.
            var requestNameToken = jo.GetValue("requestName", StringComparison.OrdinalIgnoreCase);
            if (requestNameToken == null)
            {
                throw new JsonSerializationException($"Missing type information.");
            }

            var requestName = requestNameToken.Value<string>();
            var requestType = GetObject(requestName);

            // Fills the instance created by GetObject with the JSON's properties.
            serializer.Populate(jo.CreateReader(), requestType);

            return requestType;
        }

        private DocumentCommandMobileDTO GetObject(string name)
        {
            var requestContractType = typeof(DocumentCommandMobileDTO);
            // Takes the first type in this assembly that is assignable to DocumentCommandMobileDTO
            // and has exactly that name. With no match, null reaches Activator.CreateInstance,
            // which throws ArgumentNullException.
            var requestContract = typeof(DocumentCommandMobileDTO).Assembly
                .GetTypes()
                .Where(x => requestContractType.IsAssignableFrom(x))
                .FirstOrDefault(x => x.Name == name);

            var requestType = (DocumentCommandMobileDTO)Activator.CreateInstance(requestContract);

            return requestType;
        }
    }
}
