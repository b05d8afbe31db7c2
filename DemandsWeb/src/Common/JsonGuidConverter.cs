/*
 * Write-only Newtonsoft.Json converter for Guid and nullable Guid. A non-null value is written in
 * its default string form with the hyphens removed, giving 32 hex digits; a null is written as
 * JSON null.
 */
using Newtonsoft.Json;

namespace Demands.Web.Common;

internal class JsonGuidConverter : JsonConverter
{
    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        var guid = (Guid?)value;

        if (guid != null)
        {
            writer.WriteValue(guid.Value.ToString().Replace("-", ""));
        }
        else
        {
            writer.WriteValue(guid);
        }
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue,
        JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }

    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Guid) || objectType == typeof(Guid?);
    }

    /// <summary>
    /// With CanRead false the serializer does not call ReadJson, which would throw.
    /// </summary>
    public override bool CanRead => false;
    public override bool CanWrite => true;
}
