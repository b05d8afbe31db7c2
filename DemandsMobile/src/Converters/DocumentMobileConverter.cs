using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Demands.Mobile.DTO.Documents;

namespace Demands.Mobile.Converters
{
    /// <summary> Document converter </summary>
    internal class DocumentMobileConverter : JsonConverter<DocumentMobileDTO>
    {
        /// <summary> overriding ReadJson </summary>
        /// <param name="reader"> reader </param>
        /// <param name="objectType"> objectType </param>
        /// <param name="existingValue"> existingValue </param>
        /// <param name="hasExistingValue"> hasExistingValue </param>
        /// <param name="serializer"> serializer </param>
        /// <returns> request </returns>
        public override DocumentMobileDTO ReadJson(JsonReader reader, Type objectType, DocumentMobileDTO existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // As in the command converter, a JSON null is checked here before loading.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            JObject jo = JObject.Load(reader);
            if (!jo.ContainsKey("documentType"))
            {
                throw new JsonSerializationException($"Missing type information.");
            }
            // The concrete type comes from documentType.typeName. When that token is missing,
            // "Demand" is used, so Demand documents may omit it.
            var typeNameToken = jo["documentType"].SelectToken("typeName");
            // Example: a typeName of "Demand" resolves to the class DemandMobileDTO.
            string documentType = typeNameToken != null ? typeNameToken.Value<string>() : "Demand";

            var requestType = GetObject(documentType);

            serializer.Populate(jo.CreateReader(), requestType);

            return requestType;
        }

        /// <summary> overriding WriteJson </summary>
        /// <param name="writer"> writer</param>
        /// <param name="value"> value</param>
        /// <param name="serializer"> serializer</param>
        public override void WriteJson(JsonWriter writer, DocumentMobileDTO value, JsonSerializer serializer)
        {
            // These documents are only read; serializing one through this converter always throws.
            throw new NotSupportedException();
        }

        /// <summary> получить объект по имени </summary>
        /// <param name="name"> имя </param>
        /// <returns> объект </returns>
        protected virtual DocumentMobileDTO GetObject(string name)
        {
            // The suffix is appended because the server sends the domain name without the DTO
            // suffix. The method is virtual so a derived converter can map names differently.
            var dtoName = name + "MobileDTO";
            var requestContractType = typeof(DocumentMobileDTO);
            var requestContract = typeof(DocumentMobileDTO).Assembly
                .GetTypes()
                .Where(x => requestContractType.IsAssignableFrom(x))
                .FirstOrDefault(x => x.Name == dtoName);

            var requestType = (DocumentMobileDTO)Activator.CreateInstance(requestContract);
            return requestType;
        }
    }
}
