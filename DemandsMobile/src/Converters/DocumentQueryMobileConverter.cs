using System;
using System.Linq;
using Demands.Mobile.DTO.Queries;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Demands.Mobile.Converters
{
    /// <summary> Document query converter </summary>
    internal class DocumentQueryMobileConverter : JsonConverter<DocumentQueryMobileDTO>
    {
        /// <summary> overriding WriteJson </summary>
        /// <param name="writer"> writer</param>
        /// <param name="value"> value</param>
        /// <param name="serializer"> serializer</param>
        public override void WriteJson(JsonWriter writer, DocumentQueryMobileDTO value, JsonSerializer serializer)
        {
            // Same shape as the command converter: the runtime class name is written first under
            // "Type".
            var jo = JObject.FromObject(value);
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
        public override DocumentQueryMobileDTO ReadJson(JsonReader reader, Type objectType, DocumentQueryMobileDTO existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // As for commands, a JSON null yields null.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            JObject jo = JObject.Load(reader);
            var requestNameToken = jo.GetValue("requestName", StringComparison.OrdinalIgnoreCase);
            if (requestNameToken == null)
            {
                throw new JsonSerializationException($"Missing type information.");
            }

            // The name must equal the short class name of a DocumentQueryMobileDTO subclass in the
            // contract assembly.
            var requestName = requestNameToken.Value<string>();
            var requestType = GetObject(requestName);

            serializer.Populate(jo.CreateReader(), requestType);

            return requestType;
        }

        /// <summary>
        /// The first class by exact short name wins. A matching class needs a parameterless
        /// constructor for Activator.
        /// </summary>
        private DocumentQueryMobileDTO GetObject(string name)
        {
            var requestContractType = typeof(DocumentQueryMobileDTO);
            var requestContract = typeof(DocumentQueryMobileDTO).Assembly
                .GetTypes()
                .Where(x => requestContractType.IsAssignableFrom(x))
                .FirstOrDefault(x => x.Name == name);

            var requestType = (DocumentQueryMobileDTO)Activator.CreateInstance(requestContract);

            return requestType;
        }
    }
}
