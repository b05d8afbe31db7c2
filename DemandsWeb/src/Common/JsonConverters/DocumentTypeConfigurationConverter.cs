/*
 * Deserializes JSON into the concrete BaseDocumentTypeConfigurationViewDTO subclass picked by the
 * object's "type" property, using a map built from the configurations given to the constructor. A
 * missing or null "type" falls back to DocumentTypeConfigurationViewDTO.
 */
using Demands.Application.View.DTO.DocumentTypeConfigurations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Demands.Web.Common.JsonConverters;

public class DocumentTypeConfigurationConverter : JsonConverter<BaseDocumentTypeConfigurationViewDTO>
{
    /// <summary>
    /// Keys are assembly-qualified names from each configuration's Type property; values are that
    /// configuration object's own runtime class, which is what gets instantiated.
    /// </summary>
    private readonly Dictionary<string, Type> _typeMap;

    public override BaseDocumentTypeConfigurationViewDTO? ReadJson(JsonReader reader, Type objectType, BaseDocumentTypeConfigurationViewDTO existingValue,
        bool hasExistingValue, JsonSerializer serializer)
    {
        var jsonObject = JObject.Load(reader);

        var typeAssemblyName = GetTypeName(jsonObject);
        var type = _typeMap.GetValueOrDefault(typeAssemblyName);
        
        if (type == null)
        {
            throw new JsonSerializationException($"Unknown type '{typeAssemblyName}'");
        }

        // The mapped class needs a public parameterless constructor; Populate fills it from a
        // fresh reader over the loaded object.
        var target = Activator.CreateInstance(type);

        serializer.Populate(jsonObject.CreateReader(), target);

        return (BaseDocumentTypeConfigurationViewDTO) target;
    }

    private static string GetTypeName(JObject jsonObject)
    {
        var typeToken = jsonObject.GetValue("type", StringComparison.OrdinalIgnoreCase);
        if (typeToken == null || typeToken.Type == JTokenType.Null)
        {
            return typeof(DocumentTypeConfigurationViewDTO).AssemblyQualifiedName;
        }

        return typeToken.Value<string>();
    }

    /// <summary>
    /// With CanWrite false, Json.NET skips WriteJson and serializes these objects itself.
    /// </summary>
    public override bool CanWrite => false;

    public override void WriteJson(JsonWriter writer, BaseDocumentTypeConfigurationViewDTO? value, JsonSerializer serializer)
    {
        serializer.Serialize(writer, value);
    }

    public DocumentTypeConfigurationConverter(IEnumerable<BaseDocumentTypeConfigurationViewDTO> documentTypeConfigs)
    {
        // Configurations with a null Type are skipped; a repeated Type, or one equal to
        // DocumentTypeConfigurationViewDTO, makes the constructor throw ArgumentException.
        _typeMap = documentTypeConfigs.Where(x => x.Type != null).ToDictionary(x => x.Type.AssemblyQualifiedName, x => x.GetType());
        _typeMap.Add(typeof(DocumentTypeConfigurationViewDTO).AssemblyQualifiedName, typeof(DocumentTypeConfigurationViewDTO));
    }
}
