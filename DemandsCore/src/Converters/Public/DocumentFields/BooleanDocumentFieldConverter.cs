/*
 * Keeps a nullable yes/no value, storing its JSON text and handing clients the value itself.
 */
namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A yes/no field.</summary>
public class BooleanDocumentFieldConverter : ValueDocumentFieldConverter<bool?>
{
    /// <summary>
    /// The two flags are only stored here, for callers to read.
    /// </summary>
    public BooleanDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
