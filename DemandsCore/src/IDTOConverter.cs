using Demands.Core.Model.Documents;

namespace Demands.Core;

/// <summary>
/// Converts one model type to one DTO type of a family and back.
/// </summary>
public interface IDTOConverter
{
    DTOConverterMark Mark { get; }

    /// <summary>The model type.</summary>
    Type Type { get; }

    Type DTOType { get; }

    object ConvertToDTO(object entity);

    /// <summary>The model built from the DTO; <paramref name="document"/> is the document it belongs to, if any.</summary>
    object ConvertFromDTO(object dataDTO, Document document);
}
