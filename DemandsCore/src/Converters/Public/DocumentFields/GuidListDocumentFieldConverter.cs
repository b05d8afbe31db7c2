/*
 * Keeps a list of identifiers as JSON text in storage; clients get the list unchanged.
 */
namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A field holding several identifiers.</summary>
public class GuidListDocumentFieldConverter : ValueDocumentFieldConverter<List<Guid>>
{
    /// <summary>
    /// An untyped client list is read back into List&lt;Guid&gt; through JSON.
    /// </summary>
    public GuidListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
