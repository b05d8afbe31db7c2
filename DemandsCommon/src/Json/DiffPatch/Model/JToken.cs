using System.Text.Json;
using System.Text.Json.Nodes;

namespace Demands.Common.Json.DiffPatch.Model;

/// <summary>
/// A JSON value for the differ: an object (<see cref="JObject"/>), an array, a string, a number, a boolean or null.
/// </summary>
public class JToken
{
    internal JToken(JsonNode node)
    {
        Node = node;
    }

    /// <summary>The value; null for JSON null.</summary>
    internal JsonNode Node { get; }

    public static JToken Parse(string json) => From(JsonNode.Parse(json));

    internal static JToken From(JsonNode node) => node is JsonObject obj ? new JObject(obj) : new JToken(node);

    /// <summary>The value as compact JSON text.</summary>
    public override string ToString() => Node?.ToJsonString(new JsonSerializerOptions { WriteIndented = false }) ?? "null";
}
