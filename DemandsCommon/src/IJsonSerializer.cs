namespace Demands.Common;

/// <summary>
/// Turns objects into JSON text and back.
/// </summary>
public interface IJsonSerializer
{
    string Serialize(object obj);

    TResult Deserialize<TResult>(string serializeObj);

    object Deserialize(string serializeObj, Type type);
}
