/*
 * A nullable identifier field: the value base stores its JSON and hands both clients the Guid
 * itself.
 */
namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A field holding an identifier.</summary>
public class GuidDocumentFieldConverter : ValueDocumentFieldConverter<Guid?>
{
    public GuidDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
