/*
 * Keeps a nullable decimal, such as a sum or quantity, as JSON text in storage and as the plain
 * value for clients.
 */
namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A decimal number field (sums, quantities).</summary>
public class DecimalDocumentFieldConverter : ValueDocumentFieldConverter<decimal?>
{
    public DecimalDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
