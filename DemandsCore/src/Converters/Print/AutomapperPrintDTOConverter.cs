namespace Demands.Core.Converters.Print;

/// <summary>
/// Base of the converters from the domain model to the data of printed forms; printing only reads
/// the model, so no reverse map is made.
/// </summary>
public class AutomapperPrintDTOConverter<TEntity, TPrintDTO> : AutomapperDTOConverter<TEntity, TPrintDTO>
{
    public override DTOConverterMark Mark => DTOConverterMark.Print;

    protected override bool OnlyConvertToDTO => true;
}
