/*
 * Serializes FieldControlMessageColor as a lowercase string, e.g. Danger as "danger", and reads it
 * back ignoring case.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZenleNia.Converters;

public class FieldControlMessageColorLowercaseConverter : JsonConverter<FieldControlMessageColor>
{
    public override FieldControlMessageColor Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options
    )
    {
        var value = reader.GetString();
        // Names that match no member throw, so "DANGER" parses but "red" makes deserialization
        // fail.
        return Enum.Parse<FieldControlMessageColor>(value, true);
    }

    public override void Write(
        Utf8JsonWriter writer,
        FieldControlMessageColor value,
        JsonSerializerOptions options
    )
    {
        writer.WriteStringValue(value.ToString().ToLowerInvariant());
    }
}
