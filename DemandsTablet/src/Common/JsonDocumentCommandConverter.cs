using Demands.Tablet.DTO;
using Demands.Tablet.DTO.Command;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace Demands.Tablet.Common
{
    /// <summary>
    /// Reads a <see cref="DocumentCommandTabletDTO"/> as the concrete command class named by its
    /// "Type" property (the class name, see <see cref="DocumentCommandTabletDTO.Type"/>). A name no
    /// tablet command class carries gives a <see cref="NotSupportedCommandTabletDTO"/> holding that
    /// name. Writing is left to the default serializer, which already writes "Type".
    /// </summary>
    public class JsonDocumentCommandConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType) =>
            typeof(DocumentCommandTabletDTO).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var json = JObject.Load(reader);
            var typeName = json.GetValue(nameof(DocumentCommandTabletDTO.Type), StringComparison.OrdinalIgnoreCase)?.Value<string>();
            var commandType = typeof(DocumentCommandTabletDTO).Assembly.GetTypes()
                .FirstOrDefault(x => x.Name == typeName && !x.IsAbstract && typeof(DocumentCommandTabletDTO).IsAssignableFrom(x)
                                     && x != typeof(NotSupportedCommandTabletDTO));
            var command = commandType == null
                ? NotSupportedCommandTabletDTO.Create(typeName)
                : (DocumentCommandTabletDTO)Activator.CreateInstance(commandType);

            serializer.Populate(json.CreateReader(), command);
            return command;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
