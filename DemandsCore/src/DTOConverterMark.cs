namespace Demands.Core;

/// <summary>
/// Which family of DTOs a converter serves; one model type may have a converter per family.
/// </summary>
public enum DTOConverterMark
{
    /// <summary>Commands stored in the document history.</summary>
    Default,
    /// <summary>Data contracts of the storage.</summary>
    DataDTOConvert,
    /// <summary>The web front end.</summary>
    View,
    /// <summary>The public API.</summary>
    Api,
    Mobile,
    Tablet,
    /// <summary>Data exchanged with integrated systems (master data files).</summary>
    Integration,
    /// <summary>Printed forms (one way: model to print DTO).</summary>
    Print
}
