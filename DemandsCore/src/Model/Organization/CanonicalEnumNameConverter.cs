using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Demands.Core.Model.Organization;

/// <summary>
/// Writes an enum value by the first name declared for it, so enums whose values carry alias
/// names are always written under their main name; reading accepts every name.
/// </summary>
public sealed class CanonicalEnumNameConverter : StringEnumConverter
{
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value is Enum e)
        {
            var type = e.GetType();
            var field = type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => Equals(f.GetValue(null), e));
            if (field != null)
            {
                writer.WriteValue(field.Name);
                return;
            }
        }

        base.WriteJson(writer, value, serializer);
    }
}
