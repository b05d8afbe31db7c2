/*
 * Serializes and deserializes objects as JSON through Newtonsoft.Json's JsonConvert, passing no
 * custom settings or converters.
 */
using Demands.Common;
using Newtonsoft.Json;

namespace Demands.Application;

/// <summary>
/// Сервис сериализации объектов в JSON
/// </summary>
public sealed class JsonSerializeService : IJsonSerializer
{
    /// <inheritdoc />
    public string Serialize(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }

    /// <inheritdoc />
    public TResult Deserialize<TResult>(string serializeObj)
    {
        return JsonConvert.DeserializeObject<TResult>(serializeObj);
    }

    /// <inheritdoc />
    public object Deserialize(string serializeObj, Type type)
    {
        return JsonConvert.DeserializeObject(serializeObj, type);
    }
}
