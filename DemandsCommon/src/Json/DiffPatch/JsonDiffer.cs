using System.Text.Json.Nodes;
using Demands.Common.Json.DiffPatch.Model;

namespace Demands.Common.Json.DiffPatch;

/// <summary>
/// Computes the difference of two JSON values in the delta format of jsondiffpatch:
/// an added value is <c>[new]</c>, a changed one <c>[old, new]</c>, a removed one <c>[old, 0, 0]</c>, and an object
/// holds the deltas of its changed members. Equal values give an empty object.
/// </summary>
public class JsonDiffer
{
    /// <param name="left">The earlier value.</param>
    /// <param name="right">The later value.</param>
    /// <param name="diffArrayItems">
    /// When true, arrays are compared item by item at the same index (<c>{"_t":"a", "0": delta, "_1": [old, 0, 0]}</c>);
    /// when false, a changed array is replaced as a whole.
    /// </param>
    public JToken Diff(JToken left, JToken right, bool diffArrayItems)
    {
        var delta = Diff(left?.Node, right?.Node, diffArrayItems);
        return delta == null ? JObject.Empty : JToken.From(delta);
    }

    private static JsonNode Diff(JsonNode left, JsonNode right, bool diffArrayItems)
    {
        if (JsonNode.DeepEquals(left, right))
            return null;

        if (left is JsonObject leftObject && right is JsonObject rightObject)
        {
            var result = new JsonObject();
            foreach (var member in leftObject)
            {
                if (rightObject.TryGetPropertyValue(member.Key, out var rightValue))
                {
                    var delta = Diff(member.Value, rightValue, diffArrayItems);
                    if (delta != null)
                        result[member.Key] = delta;
                }
                else
                {
                    result[member.Key] = Removed(member.Value);
                }
            }

            foreach (var member in rightObject.Where(x => !leftObject.ContainsKey(x.Key)))
                result[member.Key] = Added(member.Value);

            return result;
        }

        if (diffArrayItems && left is JsonArray leftArray && right is JsonArray rightArray)
        {
            var result = new JsonObject { ["_t"] = "a" };
            var common = Math.Min(leftArray.Count, rightArray.Count);
            for (var i = 0; i < common; i++)
            {
                var delta = Diff(leftArray[i], rightArray[i], true);
                if (delta != null)
                    result[i.ToString()] = delta;
            }

            for (var i = common; i < rightArray.Count; i++)
                result[i.ToString()] = Added(rightArray[i]);
            for (var i = common; i < leftArray.Count; i++)
                result["_" + i] = Removed(leftArray[i]);

            return result;
        }

        return new JsonArray(left?.DeepClone(), right?.DeepClone());
    }

    private static JsonArray Added(JsonNode value) => new(value?.DeepClone());

    private static JsonArray Removed(JsonNode value) => new(value?.DeepClone(), 0, 0);
}
