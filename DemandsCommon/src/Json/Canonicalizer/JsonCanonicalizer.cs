/*
 * Produces a canonical text for a JSON document, so documents with equal content give equal text.
 * The constructor parses the input once into a node tree, and GetEncodedString walks that tree
 * recursively through Write. Write handles objects and arrays itself and passes scalar values to
 * WriteValue. For numbers, ToDigitsAndExponent splits the round-trip text of a double into its
 * significant digits and the position of the decimal point, and FormatNumber picks the ECMAScript
 * layout from those two values. Member names and string values are both written by WriteString.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Demands.Common.Json.Canonicalizer;

/// <summary>
/// Writes JSON text in the canonical form of RFC 8785 (JCS): no white space, object members sorted by the UTF-16
/// code units of their names, numbers as ECMAScript prints them and strings with the minimal escaping. Equal
/// documents give the same text whatever the order of their members.
/// </summary>
public class JsonCanonicalizer
{
    private readonly JsonNode _root;

    public JsonCanonicalizer(string json)
    {
        ArgumentNullException.ThrowIfNull(json);
        // A document that is just null gives a null root, which Write prints as "null".
        _root = JsonNode.Parse(json);
    }

    public string GetEncodedString()
    {
        var builder = new StringBuilder();
        Write(builder, _root);
        return builder.ToString();
    }

    private static void Write(StringBuilder builder, JsonNode node)
    {
        switch (node)
        {
            case null:
                builder.Append("null");
                break;
            case JsonObject obj:
                builder.Append('{');
                var first = true;
                // Ordinal comparison orders names by their UTF-16 code units, not by culture. The
                // sorting happens only while writing; the parsed tree keeps its original order.
                foreach (var member in obj.OrderBy(x => x.Key, StringComparer.Ordinal))
                {
                    if (!first)
                        builder.Append(',');
                    first = false;
                    WriteString(builder, member.Key);
                    builder.Append(':');
                    Write(builder, member.Value);
                }
                builder.Append('}');
                break;
            case JsonArray array:
                builder.Append('[');
                for (var i = 0; i < array.Count; i++)
                {
                    if (i > 0)
                        builder.Append(',');
                    Write(builder, array[i]);
                }
                builder.Append(']');
                break;
            default:
                WriteValue(builder, node.AsValue());
                break;
        }
    }

    private static void WriteValue(StringBuilder builder, JsonValue value)
    {
        // The scalar nodes of a parsed tree hold a JsonElement, so its ValueKind gives the JSON
        // type.
        var element = value.GetValue<JsonElement>();
        switch (element.ValueKind)
        {
            case JsonValueKind.String:
                WriteString(builder, element.GetString());
                break;
            case JsonValueKind.Number:
                builder.Append(FormatNumber(element.GetDouble()));
                break;
            case JsonValueKind.True:
                builder.Append("true");
                break;
            case JsonValueKind.False:
                builder.Append("false");
                break;
            default:
                builder.Append("null");
                break;
        }
    }

    /// <summary>A number the way ECMAScript's Number.prototype.toString writes it.</summary>
    private static string FormatNumber(double value)
    {
        if (double.IsNaN(value) || double.IsInfinity(value))
            throw new InvalidOperationException("NaN and Infinity are not valid JSON numbers.");
        // This check also catches negative zero, which is written as "0" with no sign.
        if (value == 0)
            return "0";

        // "R" gives the shortest digits that read back to the same double.
        var parts = ToDigitsAndExponent(value.ToString("R", CultureInfo.InvariantCulture));
        var digits = parts.Digits;
        var n = parts.Exponent; // value = 0.digits * 10^n
        var sign = value < 0 ? "-" : string.Empty;
        var k = digits.Length;

        // A worked trace for the three plain layouts: 100 gives digits "1" and n 3, so this branch
        // pads it to "100". 123.45 gives digits "12345" and n 3, so the next branch writes
        // "123.45". 0.001 gives digits "1" and n -2, so the branch after that writes "0.001".
        if (k <= n && n <= 21)
            return sign + digits + new string('0', n - k);
        if (0 < n && n <= 21)
            return sign + digits[..n] + "." + digits[n..];
        if (-6 < n && n <= 0)
            return sign + "0." + new string('0', -n) + digits;

        // Outside those ranges the number is written in scientific form. For example, 1e21 gives
        // digits "1" and n 22, so the exponent is 21 and the result is "1e+21". Likewise, 1e-7
        // gives n -6 and the result "1e-7".
        var exponent = n - 1;
        var mantissa = k == 1 ? digits : digits[..1] + "." + digits[1..];
        return sign + mantissa + "e" + (exponent >= 0 ? "+" : "-") + Math.Abs(exponent).ToString(CultureInfo.InvariantCulture);
    }

    private static (string Digits, int Exponent) ToDigitsAndExponent(string text)
    {
        // The sign is removed here; FormatNumber puts it back, taken from the value itself.
        text = text.TrimStart('-');
        var exponent = 0;
        var e = text.IndexOfAny(new[] { 'E', 'e' });
        if (e >= 0)
        {
            // AllowLeadingSign lets this read both forms, such as "E+21" and "E-07".
            exponent = int.Parse(text[(e + 1)..], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
            text = text[..e];
        }

        var point = text.IndexOf('.');
        var integerPart = point >= 0 ? text[..point] : text;
        var fraction = point >= 0 ? text[(point + 1)..] : string.Empty;
        var digits = integerPart + fraction;
        // n is the number of digits before the decimal point, after the point is shifted by the
        // exponent.
        var n = integerPart.Length + exponent;

        // Removing leading zeros moves the point. For example, "0.001" gives digits "0001" and n
        // 1, and dropping the three zeros leaves "1" and n -2. Trailing zeros are removed as well,
        // since they do not change 0.digits.
        var leading = digits.Length - digits.TrimStart('0').Length;
        digits = digits.TrimStart('0');
        n -= leading;
        digits = digits.TrimEnd('0');
        return (digits.Length == 0 ? "0" : digits, n);
    }

    private static void WriteString(StringBuilder builder, string value)
    {
        builder.Append('"');
        foreach (var c in value)
        {
            switch (c)
            {
                case '"': builder.Append("\\\""); break;
                case '\\': builder.Append("\\\\"); break;
                case '\b': builder.Append("\\b"); break;
                case '\f': builder.Append("\\f"); break;
                case '\n': builder.Append("\\n"); break;
                case '\r': builder.Append("\\r"); break;
                case '\t': builder.Append("\\t"); break;
                default:
                    if (c < 0x20)
                        builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                    else
                        builder.Append(c);
                    break;
            }
        }
        builder.Append('"');
    }
}
