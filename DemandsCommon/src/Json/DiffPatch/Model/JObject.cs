using System.Text.Json.Nodes;

namespace Demands.Common.Json.DiffPatch.Model;

/// <summary>
/// A JSON object.
/// </summary>
public class JObject : JToken
{
    internal JObject(JsonObject node) : base(node)
    {
    }

    /// <summary>A new object without members.</summary>
    public static JObject Empty => new(new JsonObject());
}
