namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A field naming a registry by its identifier.</summary>
public class RegistryDocumentFieldConverter : ValueDocumentFieldConverter<Guid?>
{
    public RegistryDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
