/*
 * Message text with a color; Color defaults to Default and is written as lowercase JSON.
 */
using System.Text.Json.Serialization;
using ZenleNia.Converters;

namespace ZenleNia;

public class FieldControlMessage
{
    public string Text { get; set; }

    [JsonConverter(typeof(FieldControlMessageColorLowercaseConverter))]
    public FieldControlMessageColor Color { get; set; } = FieldControlMessageColor.Default;
}
