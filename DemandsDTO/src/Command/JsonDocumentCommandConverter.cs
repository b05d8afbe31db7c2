using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Demands.DTO.Command;

/// <summary>
/// Reads a <see cref="DocumentCommandApiDTO"/> as the concrete command class named by its "Type"
/// property (the class name, see <see cref="DocumentCommandApiDTO.Type"/>). Without "Type" a
/// concrete declared type is read as itself (e.g. a nested create command). A name no command class
/// of the declared type carries is refused. Writing is left to the default serializer, which
/// already writes "Type".
/// </summary>
public class JsonDocumentCommandConverter : JsonConverter
{
    private static readonly Lazy<Dictionary<string, Type>> CommandTypes = new(() =>
        LoadableTypes()
            .Where(x => !x.IsAbstract && !x.IsGenericTypeDefinition && typeof(DocumentCommandApiDTO).IsAssignableFrom(x))
            .GroupBy(x => x.Name)
            .ToDictionary(x => x.Key, x => x.First()));

    private static IEnumerable<Type> LoadableTypes()
    {
        try
        {
            return typeof(DocumentCommandApiDTO).Assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException ex)
        {
            return ex.Types.Where(x => x != null);
        }
    }

    public override bool CanWrite => false;

    public override bool CanConvert(Type objectType) =>
        typeof(DocumentCommandApiDTO).IsAssignableFrom(objectType);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
            return null;

        var json = JObject.Load(reader);
        var typeName = json.GetValue(nameof(DocumentCommandApiDTO.Type), StringComparison.OrdinalIgnoreCase)?.Value<string>();
        var commandType = GetCommandType(typeName, objectType);

        var command = (DocumentCommandApiDTO)Activator.CreateInstance(commandType);
        serializer.Populate(json.CreateReader(), command);
        return command;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
        throw new NotSupportedException();

    private static Type GetCommandType(string typeName, Type objectType)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            if (objectType.IsAbstract)
                throw new JsonSerializationException($"The command has no {nameof(DocumentCommandApiDTO.Type)}.");
            return objectType;
        }

        if (!CommandTypes.Value.TryGetValue(typeName, out var commandType) || !objectType.IsAssignableFrom(commandType))
            throw new JsonSerializationException($"Unknown command type '{typeName}'.");
        return commandType;
    }
}
